/*
 * Resets the property panel when nothing is selected. The caption is cleared, the format list is
 * emptied, and the selected field and style choices become null. The editing and format-specific
 * groups are hidden or disabled.
 */
using System.Collections.ObjectModel;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Updates panel and view when no one columns are selected. 
        /// </summary>
        public void NoSelection()
        {
            _isGrouped = false;
            IsCaptionEnabled = false;
            Caption = "";
            // The old format list is replaced by a new empty one rather than cleared.
            FormatList = new ObservableCollection<string>();
            IsFormatListEnabled = false;
            SelectedColumnData = null;
            IsVisibleVisibilityCheckBox = false;
            IsReadOnlyFieldsVisible = false;
            IsFontStyleListEnabled = false;
            IsPositionListEnabled = false;
            IsDateTypeControlVisible = false;
            IsDefaultValueEnabled = false;
            IsDataFontStyleEnabled = false;
            IsTextTypeControlVisible = false;
            IsNumericControlsVisible = false;
            IsSaveFormattedDataVisible = false;
            SelectedColumnData = null;
            SelectedDataFontStyle = null;
            SelectedFontStyle = null;
            SelectedPositionStyle = null;
            IsBinaryTypeControlVisible = false;
            IsBooleanControlsVisible = false;
            IsDropDownControlsVisible = false;
            // The default value list itself is kept. Its first entry becomes the selection, and a
            // null or empty list leaves the selection as it was.
            if (DefaultValueList != null && DefaultValueList.Count > 0)
            {
                SelectedDefaultValue = DefaultValueList[0];
            }
        }
    }
}
