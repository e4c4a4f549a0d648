/*
 * Switches the property panel's format-specific control groups to match a format name. Each
 * recognised name turns on at most one of the six visibility flags and clears the other five.
 * After that, the default value list is rebuilt from the selected field's stored format and the
 * selected panel's selection service is told to refresh its state. OneSelection calls this after
 * loading a field.
 */
using System;
using Dalladex.Database.FormEditor.Helpers;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Sets control's visibility from sent format
        /// </summary>
        /// <param name="format">Format</param>
        public void ChangeFormat(string format)
        {
            // Names are matched exactly and case-sensitively. Any other string, null included,
            // leaves all six flags as they were, but the refresh steps after the switch still run.
            switch (format)
            {
                // No Format hides every format-specific group.
                case "No Format":
                    {
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = false;
                        IsDateTypeControlVisible = false;
                        IsBooleanControlsVisible = false;
                        IsBinaryTypeControlVisible = false;
                        IsDropDownControlsVisible = false;
                        break;
                    }

                case "Text":
                    {
                        IsTextTypeControlVisible = true;
                        IsNumericControlsVisible = false;
                        IsDateTypeControlVisible = false;
                        IsBooleanControlsVisible = false;
                        IsBinaryTypeControlVisible = false;
                        IsDropDownControlsVisible = false;
                        break;
                    }
                case "Numeric":
                    {
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = true;
                        IsDateTypeControlVisible = false;
                        IsBooleanControlsVisible = false;
                        IsBinaryTypeControlVisible = false;
                        IsDropDownControlsVisible = false;
                        break;
                    }
                case "Date and time":
                    {
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = false;
                        IsDateTypeControlVisible = true;
                        IsBooleanControlsVisible = false;
                        IsBinaryTypeControlVisible = false;
                        IsDropDownControlsVisible = false;
                        break;
                    }
                case "Boolean":
                    {
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = false;
                        IsDateTypeControlVisible = false;
                        IsBooleanControlsVisible = true;
                        IsBinaryTypeControlVisible = false;
                        IsDropDownControlsVisible = false;
                        break;
                    }
                // Image Path and Binary image both show the binary controls group and nothing
                // else.
                case "Image Path":
                    {
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = false;
                        IsDateTypeControlVisible = false;
                        IsBooleanControlsVisible = false;
                        IsBinaryTypeControlVisible = true;
                        IsDropDownControlsVisible = false;
                        break;
                    }
                case "Drop-Down List":
                    {
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = false;
                        IsDateTypeControlVisible = false;
                        IsBooleanControlsVisible = false;
                        IsBinaryTypeControlVisible = false;
                        IsDropDownControlsVisible = true;
                        break;
                    }

                case "Binary image":
                    {
                        IsTextTypeControlVisible = false;
                        IsNumericControlsVisible = false;
                        IsDateTypeControlVisible = false;
                        IsBooleanControlsVisible = false;
                        IsBinaryTypeControlVisible = true;
                        IsDropDownControlsVisible = false;
                        break;
                    }
            }

            // The list is rebuilt from SelectedColumnData.CurrentFormat, not from the format
            // argument. When no field is selected, the list is left alone.
            if (SelectedColumnData != null)
            {
                RefreshDefaultValueList(SelectedColumnData.CurrentFormat);
            }

            // Runs on every call, whatever the format, so a selected panel must exist.
            PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
        }
    }
}
