/*
 * Snap checks for a single field being moved near others. For each other field,
 * CheckHorizontalPosition compares the selected field's top with that field's top and bottom
 * edges. CheckVerticalPosition does the same with the selected field's left edge against the other
 * field's left and right edges. On the first edge within 7 units, the method stores it in
 * CursorLineTop or CursorLineLeft and returns true. A match is possible only when exactly one
 * field is selected. Fields are told apart by ColumnName, so a field sharing the selected field's
 * name is never a target.
 */
using Dalladex.Database.FormEditor.Helpers;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Checks for the first (up) coordinate position for attachment.
        /// </summary>
        /// <returns>True if attachment is verified.</returns>
        public bool CheckHorizontalPosition()
        {
            foreach (var item in ColumnDataList)
            {
                if (PanelsManager.Instance.SelectedPanel.CurrentSelection.Count == 1
                    && item.ColumnName !=
                    PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.ColumnName)
                {
                    // The range is open on both sides. For example, a selected Y of 103 against an
                    // item at Y 100 gives 107 > 103 and 93 < 103, so the line goes to 100. A
                    // difference of exactly 7 does not snap.
                    if (item.Y + 7 > PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.Y
                        && item.Y - 7 < PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.Y)
                    {
                        CursorLineTop = item.Y;
                        return true;
                    }

                    // Tested only when the top edges don't match. For an item at Y 100 with height
                    // 50, a selected Y strictly between 143 and 157 snaps to the bottom edge at
                    // 150.
                    if (item.Y + item.Height + 7
                        > PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.Y
                        && item.Y - 7 + item.Height
                        < PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.Y)
                    {
                        CursorLineTop = item.Y + item.Height;
                        return true;
                    }
                }
            }

            // The order of ColumnDataList decides which item wins when several are in range. On
            // false, CursorLineTop keeps its previous value.
            return false;
        }

        /// <summary>
        /// Checks for the second (left) coordinate position for attachment.
        /// </summary>
        /// <returns>True if attachment is verified.</returns>
        public bool CheckVerticalPosition()
        {
            foreach (var item in ColumnDataList)
            {
                if (PanelsManager.Instance.SelectedPanel.CurrentSelection.Count == 1
                    && item.ColumnName !=
                    PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.ColumnName)
                {
                    if (item.X + 7 > PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.X
                        && item.X - 7 < PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.X)
                    {
                        CursorLineLeft = item.X;
                        return true;
                    }

                    // Same open 7-unit test against the item's right edge, X plus Width.
                    if (item.X + item.Width + 7
                        > PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.X
                        && item.X + item.Width - 7
                        < PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.X)
                    {
                        CursorLineLeft = item.X + item.Width;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
