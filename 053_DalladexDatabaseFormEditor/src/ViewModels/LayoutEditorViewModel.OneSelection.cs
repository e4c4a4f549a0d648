/*
 * Loads the single selected field into the property panel. It marks that item active and copies
 * the field's caption, flags, styles and colors into the editor properties. Any empty style values
 * on the field itself are filled with the first entry of each list. ChangeFormat then applies the
 * format's control groups. A switch on the field's Type adjusts which controls are enabled and
 * visible; Types other than Text, Binary, Date and IDNumber keep the settings made before it.
 */
using System;
using Dalladex.Database.FormEditor.Helpers;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Updates panel and view when selection counts is 1. 
        /// </summary>
        public void OneSelection()
        {
            _isGrouped = false;

            // Assumes exactly one selected item; CurrentSelection[0] throws when the selection is
            // empty.
            SelectedColumnData = PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData;
            PanelsManager.SelectedPanel.CurrentSelection[0].IsActive = true;
            IsCaptionEnabled = true;
            SetActiveItem();

            IsVisible = SelectedColumnData.IsVisible;
            Caption = SelectedColumnData.ColumnName;
            IsReadOnly = SelectedColumnData.IsReadOnly;
            IsRequired = SelectedColumnData.IsRequiredField;
            IsVisibleVisibilityCheckBox = true;
            IsFontStyleListEnabled = true;
            SelectedFontStyle = SelectedColumnData.FontStyle;
            SelectedPositionStyle = SelectedColumnData.PositionStyle;
            IsDataFontStyleEnabled = true;
            SelectedDataFontStyle = SelectedColumnData.DataFontStyle;

            // Empty values are written back to the field itself, so merely selecting a field can
            // change its ColumnData.
            if (string.IsNullOrEmpty(SelectedColumnData.CurrentFormat))
            {
                // Uses FormatList as it stands before RefreshFormatList in the type switch below,
                // so that list must already hold at least one entry.
                SelectedColumnData.CurrentFormat = FormatList[0];
            }

            SelectedFormat = SelectedColumnData.CurrentFormat;

            if (string.IsNullOrEmpty(SelectedColumnData.TextFormatStyle))
            {
                SelectedColumnData.TextFormatStyle = TextFormatStyleList[0];
            }

            SelectedTextFormatStyle = SelectedColumnData.TextFormatStyle;

            if (string.IsNullOrEmpty(SelectedColumnData.NumericFormatStyle))
            {
                SelectedColumnData.NumericFormatStyle = NumericFormatStyleList[0];
            }

            SelectedNumericFormatStyle = SelectedColumnData.NumericFormatStyle;

            if (string.IsNullOrEmpty(SelectedColumnData.BooleanFormatStyle))
            {
                SelectedColumnData.BooleanFormatStyle = BooleanFormatStyleList[0];
            }

            SelectedBooleanFormatStyle = SelectedColumnData.BooleanFormatStyle;

            if (string.IsNullOrEmpty(SelectedColumnData.DateStyle))
            {
                SelectedColumnData.DateStyle = DateStyleList[0];
            }

            SelectedDateStyle = SelectedColumnData.DateStyle;

            if (string.IsNullOrEmpty(SelectedColumnData.TimeStyle))
            {
                SelectedColumnData.TimeStyle = TimeStyleList[0];
            }

            SelectedTimeStyle = SelectedColumnData.TimeStyle;
            IsDateStyleEnabled = SelectedColumnData.IsDateAvailable;
            IsTimeStyleEnabled = SelectedColumnData.IsTimeAvailable;
      
            // ChangeFormat sets the format visibility flags from SelectedFormat and also rebuilds
            // the default value list, which RefreshDefaultValueList does once more below.
            ChangeFormat(SelectedFormat);

            ButtonCRBBackground = GetSolidColorBrush(SelectedColumnData.ColumnNameBackground);
            ButtonCRFBackground = GetSolidColorBrush(SelectedColumnData.ColumnNameFontColor);
            ButtonDRBBackground = GetSolidColorBrush(SelectedColumnData.DataRowBackground);
            ButtonDRFBackground = GetSolidColorBrush(SelectedColumnData.DataRowFontColor);

            DataRowBackground = SelectedColumnData.DataRowBackground;
            DataRowFontColor = SelectedColumnData.DataRowFontColor;

            ColumnNameRowBackground = SelectedColumnData.ColumnNameBackground;

            ColumnNameRowFontColor = SelectedColumnData.ColumnNameFontColor;

            // A null default leaves the previous SelectedDefaultValue in place.
            if (SelectedColumnData.DefaultValue != null)
            {
                SelectedDefaultValue = SelectedColumnData.DefaultValue;
            }

            SelectedSaveFormattedData = SelectedColumnData.SaveFormattedData;

            // Filled only when drop-down lists exist; otherwise an empty name stays empty.
            if (string.IsNullOrEmpty(SelectedColumnData.DropDownListName) && DropDownList.Count > 0)
            {
                SelectedColumnData.DropDownListName = DropDownList[0];
            }

            SelectedDropDownList = SelectedColumnData.DropDownListName;
            RefreshDefaultValueList(SelectedFormat);

            // Reads Type through the selection, which holds the same ColumnData as
            // SelectedColumnData.
            switch (PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.Type)
            {
                case "Text":
                    {
                        IsDefaultValueControlsVisible = true;
                        IsReadOnlyFieldsVisible = true;
                        RefreshFormatList("Text");
                        IsFormatListEnabled = true;
                        IsDefaultValueEnabled = true;
                        IsPositionListEnabled = true;
                        IsDataFontStyleVisible = true;
                        IsDataFontStyleEnabled = true;
                        break;
                    }

                // Binary shows the binary controls whatever format ChangeFormat applied, and hides
                // the default value and position controls.
                case "Binary":
                    {
                        IsBinaryTypeControlVisible = true;
                        IsDateTypeControlVisible = false;
                        IsDefaultValueControlsVisible = false;
                        IsReadOnlyFieldsVisible = true;
                        RefreshFormatList("Binary");
                        IsFormatListEnabled = true;
                        IsPositionListEnabled = false;
                        IsDataFontStyleVisible = false;
                        IsSaveFormattedDataVisible = false;
                        IsDefaultValueControlsVisible = false;
                        break;  
                    }

                case "Date":
                    {
                        IsDefaultValueControlsVisible = true;
                        IsReadOnlyFieldsVisible = true;
                        RefreshFormatList("Date");
                        IsFormatListEnabled = true;
                        IsDefaultValueEnabled = true;
                        IsPositionListEnabled = true;
                        IsDataFontStyleVisible = true;
                        IsDataFontStyleEnabled = true;
                        break;
                    }

                // IDNumber disables format and default value editing, hides every format group,
                // and selects the first default value when there is one.
                case "IDNumber":
                    {
                        IsBinaryTypeControlVisible = false;
                        IsDateTypeControlVisible = false;
                        IsReadOnlyFieldsVisible = false;
                        RefreshFormatList("IDNumber");
                        IsFormatListEnabled = false;
                        IsDefaultValueControlsVisible = true;
                        IsDefaultValueEnabled = false;
                        IsPositionListEnabled = true;
                        IsDataFontStyleVisible = true;
                        IsDataFontStyleEnabled = true;
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = false;
                        IsBooleanControlsVisible = false;
                        IsDropDownControlsVisible = false;
                        IsSaveFormattedDataVisible = false;
                        if (DefaultValueList.Count > 0)
                            SelectedDefaultValue = DefaultValueList[0];
                        break;
                    }
            }

            // Checked after the switch, so a null format hides every group that ChangeFormat or
            // the type cases turned on.
            if (SelectedColumnData.CurrentFormat == null)
            {
                SelectedFormat = "No Format";
                IsTextTypeControlVisible = false;
                IsNumericControlsVisible = false;
                IsDateTypeControlVisible = false;
                IsBooleanControlsVisible = false;
                IsBinaryTypeControlVisible = false;
                IsDropDownControlsVisible = false;
            }
        }
    }
}
