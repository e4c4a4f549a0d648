/*
 * Fills the property panel when several fields are selected. The selected item under the mouse
 * becomes active; if no selected item is under it, the first selected item does. That item's font,
 * position, visibility and color settings are copied into the editor properties, and caption
 * editing is disabled.
 */
using System.Windows;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Groups selected columns.
        /// </summary>
        /// <param name="currentPosition">Current position of mouse.</param>
        public void GroupSelection(Point currentPosition)
        {
            // _isGrouped stays true only while the bound properties below are assigned. It is
            // cleared before the method returns.
            _isGrouped = true;

            IsCaptionEnabled = false;
            IsFontStyleListEnabled = true;
            IsPositionListEnabled = true;
            IsDataFontStyleEnabled = true;
            IsDataFontStyleVisible = true;
            IsVisibleVisibilityCheckBox = true;
            IsReadOnlyFieldsVisible = true;

            var findingResult = false;

            // Clears every active flag first, so that at most one item ends up active.
            foreach (ISelectableAndVisible item in PanelsManager.SelectedPanel.CurrentSelection)
            {
                item.IsActive = false;
            }

            foreach (ISelectableAndVisible panelItem in PanelsManager.SelectedPanel.CurrentSelection)
            {
                if (currentPosition.X > panelItem.ColumnData.X
                    && currentPosition.X < panelItem.ColumnData.X + panelItem.ColumnData.Width
                    && currentPosition.Y > panelItem.ColumnData.Y
                    && currentPosition.Y < panelItem.ColumnData.Y + panelItem.ColumnData.Height)
                {
                    panelItem.IsActive = true;
                    findingResult = true;
                    break;
                }
            }

            // Requires at least one selected item; indexing [0] throws on an empty selection.
            if (!findingResult)
            {
                PanelsManager.SelectedPanel.CurrentSelection[0].IsActive = true;
            }

            SetActiveItem();
            // ActiveItem is set by SetActiveItem, which keeps the last selected item with IsActive
            // set. The loops above make that exactly one item.
            SelectedFontStyle = ActiveItem.ColumnData.FontStyle;

            SelectedDataFontStyle = ActiveItem.ColumnData.DataFontStyle;

            SelectedPositionStyle = ActiveItem.ColumnData.PositionStyle;

            IsVisible = ActiveItem.ColumnData.IsVisible;
            IsRequired = ActiveItem.ColumnData.IsRequiredField;
            IsReadOnly = ActiveItem.ColumnData.IsReadOnly;
            
            ButtonCRBBackground = GetSolidColorBrush(ActiveItem.ColumnData.ColumnNameBackground);
            ButtonCRFBackground = GetSolidColorBrush(ActiveItem.ColumnData.ColumnNameFontColor);
            ButtonDRBBackground = GetSolidColorBrush(ActiveItem.ColumnData.DataRowBackground);
            ButtonDRFBackground = GetSolidColorBrush(ActiveItem.ColumnData.DataRowFontColor);

            _isGrouped = false;
        }
    }
}
