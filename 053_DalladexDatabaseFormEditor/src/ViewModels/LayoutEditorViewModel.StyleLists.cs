using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements;
using Dalladex.Database.FormEditor.Converters;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using CanvasPanel = Dalladex.Database.FormEditor.Controls.DrawingCanvas.Panel;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Fills the choice lists of the field properties. The names and codes are the ones
        /// Adapter stores: font styles, caption positions, text formats, decimal places, boolean
        /// styles and the date and time format codes.
        /// </summary>
        private void CreateStyleLists()
        {
            FontStyleList = new ObservableCollection<string> { "Normal", "Bold", "Italic" };
            DataFontStyleList = new ObservableCollection<string> { "Normal", "Bold", "Italic" };
            PositionStyleList = new ObservableCollection<string> { "Left", "Left(R)", "Above", "Bellow" };
            TextFormatStyleList = new ObservableCollection<string> { "None", "Capitalize", "All Uppercase", "All Lowercase", "Masked" };
            NumericFormatStyleList = new ObservableCollection<string> { "0", "1", "2", "3", "4" };
            BooleanFormatStyleList = new ObservableCollection<string> { "True/False", "Yes/No" };
            DateStyleList = new ObservableCollection<string> { "0", "1", "2", "3" };
            TimeStyleList = new ObservableCollection<string> { "0", "1", "2" };
            DefaultValueList = new ObservableCollection<string>();
            DropDownListDatas = DropDownListDatas ?? new ObservableCollection<DropDownListData>();
            RefreshDropDownList(DropDownListDatas);
        }

        /// <summary>
        /// Gives each field without a date or time style the style of its stored format code.
        /// </summary>
        private static ObservableCollection<ColumnData> ConvertIntToTime(ObservableCollection<ColumnData> columnDatas)
        {
            foreach (ColumnData columnData in columnDatas)
            {
                if (string.IsNullOrEmpty(columnData.DateStyle))
                {
                    columnData.DateStyle = Adapter.ConvertDateTimeFotmatToString(columnData.DateFormat);
                }

                if (string.IsNullOrEmpty(columnData.TimeStyle))
                {
                    columnData.TimeStyle = Adapter.ConvertDateTimeFotmatToString(columnData.TimeFormat);
                }
            }

            return columnDatas;
        }

        /// <summary>
        /// The default values a field of the given format can take: the entries of its drop-down
        /// list, Yes or No, or a blank; an ID number is always numbered by the database.
        /// </summary>
        private void RefreshDefaultValueList(string format)
        {
            var defaultValues = new ObservableCollection<string>();
            if (SelectedColumnData != null && SelectedColumnData.Type == "IDNumber")
            {
                defaultValues.Add("(AutoNumber)");
            }
            else if (format == "Drop-Down List")
            {
                DropDownListData dropDownListData = DropDownListDatas == null ? null : DropDownListDatas.FirstOrDefault(list => list.ListName == SelectedDropDownList);
                defaultValues.Add("");
                if (dropDownListData != null)
                {
                    foreach (string item in dropDownListData.Items)
                    {
                        defaultValues.Add(item);
                    }
                }
            }
            else if (format == "Boolean")
            {
                defaultValues.Add("");
                defaultValues.Add("Yes");
                defaultValues.Add("No");
            }
            else
            {
                defaultValues.Add("");
            }

            DefaultValueList = defaultValues;
        }

        private void RefreshDropDownList(ObservableCollection<DropDownListData> dropDownListDatas)
        {
            DropDownList = new ObservableCollection<string>(dropDownListDatas.Select(list => list.ListName));
        }

        /// <summary>
        /// The formats a field of the given type can be shown in.
        /// </summary>
        private void RefreshFormatList(string type)
        {
            switch (type)
            {
                case "Binary":
                    FormatList = new ObservableCollection<string> { "Binary image" };
                    break;
                case "Date":
                    FormatList = new ObservableCollection<string> { "No Format", "Date and time" };
                    break;
                case "IDNumber":
                    FormatList = new ObservableCollection<string> { "No Format" };
                    break;
                default:
                    FormatList = new ObservableCollection<string> { "No Format", "Text", "Numeric", "Date and time", "Boolean", "Drop-Down List", "Image Path", "Barcode" };
                    break;
            }
        }

        /// <summary>
        /// The brush of a colour button; a field with no colour gives no brush.
        /// </summary>
        private static SolidColorBrush GetSolidColorBrush(string color)
        {
            return string.IsNullOrEmpty(color) ? null : new SolidColorBrush(ColorHexConverter.HexToColor(color));
        }

        /// <summary>
        /// Puts a field added by hand on the selected panel, as the constructor does for the
        /// stored fields, and keeps it in the field lists; its adding can be undone.
        /// </summary>
        private void AddTextField(ColumnData columnData)
        {
            ManualyAddedFields.Add(columnData.ActualColumnName);
            ColumnDataList.Add(columnData);
            RealBoundsColumnData.Add(CloneColumndata(columnData));

            var panel = (CanvasPanel)PanelsManager.Instance.SelectedPanel;
            var textElement = new GraphicsRectangleText(columnData.X, columnData.Y, columnData.X + columnData.Width, columnData.Y + columnData.Height, 1,
                panel.BorderStyle, panel.BorderColor, panel.BackgroundColor, panel.BackgroundPatternBrushType, columnData)
            {
                Clip = new RectangleGeometry(new Rect(0, 0, panel.ActualWidth, panel.ActualHeight))
            };
            panel.GraphicsList.Add(textElement);
            textElement.Normalize();
            textElement.IsCreated = true;
            panel.UndoManager.AddCommandToHistory(new AddCommand(textElement));
        }
    }
}
