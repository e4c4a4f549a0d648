/*
 * Adds a new text field to the layout through a modal dialog. The command handler builds the
 * dialog, gives its view model the ActualColumnName of each field on the layout, hooks the close
 * handler and shows the dialog. When the window closes, the handler checks the dialog's OK flag.
 * If it is set, the handler builds a ColumnData to the right of the existing fields and passes it
 * to AddTextField. The dialog is kept in the _addNewFieldDialog field so that the close handler
 * can read its view model afterwards.
 */
using System.Linq;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    // Inside the namespace, so that these win over Dalladex.Database's classes of the same names.
    using BoundingBox = Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList.BoundingBox;
    using ImageAttributes = Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList.ImageAttributes;

    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Shows <see cref="AddNewFieldDialog"/> window.
        /// </summary>
        /// <param name="obj">Object for implementation.</param>
        private void AddFieldCommandExecute(object obj)
        {
            _addNewFieldDialog = new AddNewFieldDialog()
            {
                ShowInTaskbar = false,
                Owner = LayoutEditorWindow
            };
            // A fresh list on every opening, so names from an earlier dialog don't carry over. It
            // receives one entry per field, duplicates included.
            _addNewFieldDialog.AddNewFieldViewModel.ExistedFields = new System.Collections.Generic.List<string>();

            foreach (var item in ColumnDataList)
            {
                _addNewFieldDialog.AddNewFieldViewModel.ExistedFields.Add(item.ActualColumnName);
            }

            // Subscribed before ShowDialog, which blocks until the window closes; attaching the
            // handler afterwards would miss the Closed event.
            _addNewFieldDialog.Closed += addFieldWindow_Closed;
            _addNewFieldDialog.ShowDialog();
        }

        /// <summary>
        /// Occurs when <see cref="AddNewFieldDialog"/> is closed.
        /// </summary>
        /// <param name="sender">An instance of <see cref="AddNewFieldDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void addFieldWindow_Closed(object sender, System.EventArgs e)
        {
            // Reads the dialog through the field rather than through sender. Closing the window
            // without OK leaves the layout unchanged.
            if (_addNewFieldDialog.AddNewFieldViewModel.IsOkPressed)
            {
                // The new field goes 50 to the right of the rightmost edge; fields ending at 300
                // and 750 give X 800. With no fields yet the rightmost edge counts as 0, giving
                // X 50.
                var lastColumnDataX = ColumnDataList.Select(m => m.X + m.Width).DefaultIfEmpty(0).Max() + 50;

                // Each new field starts as a 400 by 50 Text field at Y 25 with No Format. The
                // dialog's Caption becomes both ActualColumnName and ColumnName. The date, text
                // and time styles take index 0 of their lists, so those lists must not be empty.
                var columnData = new ColumnData
                {
                    X = lastColumnDataX,
                    Y = 25,
                    Width = 400,
                    Height = 50,
                    ActualColumnName = _addNewFieldDialog.AddNewFieldViewModel.Caption,
                    FontStyle = _addNewFieldDialog.AddNewFieldViewModel.FontStyle,
                    ColumnNameBackground = _addNewFieldDialog.AddNewFieldViewModel.BackgroundColor,
                    ColumnNameFontColor = _addNewFieldDialog.AddNewFieldViewModel.ForegroundColor,
                    Type = "Text",
                    CurrentFormat = "No Format",
                    ColumnName = _addNewFieldDialog.AddNewFieldViewModel.Caption,
                    ColumnType = 1,
                    AutomaticallySaveImageFormat = "",
                    AutomaticallySaveImagePath = "",
                    BooleanFormatStyle = "",
                    CaptureDevice = "",
                    CompressionFormat = "",
                    DataFontStyle = "Normal",
                    DataRowBackground = "#333333",
                    DataRowFontColor = "#000000",
                    DefaultValue = "",
                    DropDownListName = "",
                    IsDateAvailable = true,
                    IsTimeAvailable = true,
                    IsAutomalicallySaveImage = false,
                    ImageFormat = "",
                    DateStyle = DateStyleList[0],
                    DateFormat = 0,
                    NumericFormatStyle = "",
                    PositionStyle = "Left",
                    TextFormatStyle = TextFormatStyleList[0],
                    TimeStyle = TimeStyleList[0],
                    ImageAttributes = new ImageAttributes
                    {
                        BoundingBox = new BoundingBox()
                    },
                    PathOptions = new PathOptions
                    {
                        OptionsImagePath = new OptionsImagePath()
                    }
                };

                // The ColumnData handed over has empty ImageAttributes and PathOptions objects
                // rather than null ones.
                AddTextField(columnData);
            }
        }
    }
}
