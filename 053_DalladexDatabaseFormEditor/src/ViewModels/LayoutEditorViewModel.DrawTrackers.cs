/*
 * Hover tracking for the selected panel's items. Each item whose rectangle strictly contains the
 * point is marked as mouse-captured, and every other item is unmarked.
 */
using System.Windows;
using Dalladex.Database.FormEditor.Helpers;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Sets tracker for column. Pint coordinates needed for determining the column.
        /// </summary>
        /// <param name="p">Location of point</param>
        public void DrawTrackers(Point p)
        {
            for (var i = 0; i < PanelsManager.Instance.SelectedPanel.Count; i++)
            {
                // The bounds are strict, so a point exactly on an edge counts as outside. An item
                // at X 100 with width 300 covers X strictly between 100 and 400. Overlapping items
                // can all be captured at once.
                if (PanelsManager.Instance.SelectedPanel[i].ColumnData.X < p.X
                    && PanelsManager.Instance.SelectedPanel[i].ColumnData.X
                    + PanelsManager.Instance.SelectedPanel[i].ColumnData.Width > p.X
                    && PanelsManager.Instance.SelectedPanel[i].ColumnData.Y < p.Y
                    && PanelsManager.Instance.SelectedPanel[i].ColumnData.Y
                    + PanelsManager.Instance.SelectedPanel[i].ColumnData.Height > p.Y)
                {
                    // ChangeState is called only when the flag actually flips, so repeated moves
                    // inside or outside an item make no extra calls.
                    if (!PanelsManager.Instance.SelectedPanel[i].IsMouseCapture)
                    {
                        PanelsManager.Instance.SelectedPanel[i].IsMouseCapture = true;
                        PanelsManager.Instance.SelectedPanel[i].ChangeState();
                    }
                }
                else
                {
                    if (PanelsManager.Instance.SelectedPanel[i].IsMouseCapture)
                    {
                        PanelsManager.Instance.SelectedPanel[i].IsMouseCapture = false;
                        PanelsManager.Instance.SelectedPanel[i].ChangeState();
                    }
                }
            }
        }
    }
}
