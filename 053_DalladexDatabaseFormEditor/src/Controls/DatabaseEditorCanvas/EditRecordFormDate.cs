/*
 * Edits a date-time column with a date text box, an editable hour combo box and a button that
 * opens a date picker. The caller sets CurrentDateTime and then calls RefreshDate, which formats
 * that value into date and time strings, rebuilds the controls and draws them. GetDateTime reads
 * the two boxes back and parses them. Using the picker updates CurrentDateTime and the date text
 * only, and leaves the time box as the user left it.
 */
namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
    using Dalladex.Database.FormEditor.Models.DataAcess;
    using Dalladex.Database.FormEditor.Views;

    internal class EditRecordFormDate : FormCanvasBase
    {
        private TextBox _dateTextbox;
        private ComboBox _timeCombobox;
        private Button _datePickerButton;
        /// <summary>
        /// When true, RefreshDate leaves both boxes empty, so GetDateTime returns DateTime.Now
        /// unless the user types something.
        /// </summary>
        private readonly bool _isNewRecord;
        private DatePickerWindow _datePickerWindow;
        private string _date;
        private string _time;
        /// <summary>
        /// InitializeHourList fills this with 22 labels, "1:00 AM" through "11:00 PM" without the
        /// two 12:00 entries, which go only into the combo box.
        /// </summary>
        private List<string> _hoursList;

        public DateTime CurrentDateTime { get; set; }

        public EditRecordFormDate(ColumnData columnData, bool isNewRecord) : base(columnData)
        {
            // The constructor builds the hour combo box, but only RefreshDate creates the date
            // text box, so GetDateTime and the picker's Closed handler need RefreshDate to have
            // run first.
            _isNewRecord = isNewRecord;
            InitializeHourList();
        }

        private void DrawForm()
        {
            SetDataControls();
            DrawTextDataControls(_dateTextbox, _timeCombobox, _datePickerButton);
        }

        public void SetDataControls()
        {
            _datePickerButton = new Button { Height = 25, Width = 25 };
            _datePickerButton.Click += _datePickerButton_Click;
            // A new button is created on each call, so every RefreshDate attaches its Click
            // handler to a fresh button instead of adding another handler to an old one.
            SetDataTextBlockStyle(ColumnNameTextBlock, ColumnData.TextFormatStyle, _date);
        }

        private void _datePickerButton_Click(object sender, RoutedEventArgs e)
        {
            _datePickerWindow = new DatePickerWindow(CurrentDateTime);
            _datePickerWindow.Closed += _datePickerWindow_Closed;
            // ShowDialog blocks until the window closes, and Closed fires before it returns, so
            // the text box has been updated by then.
            _datePickerWindow.ShowDialog();
        }

        private void _datePickerWindow_Closed(object sender, EventArgs e)
        {
            // CurrentDateTime keeps the picker's full value, but the text box shows only the date
            // part, and the time combo box is not touched.
            CurrentDateTime = _datePickerWindow.GetDate();
            _dateTextbox.Text = _datePickerWindow.GetDate().Date.ToString("d");
        }

        public void ParseDateTime(DateTime dateTime)
        {
            // "d" and "t" are the culture's short date and time, such as "3/7/2024" and "2:30 PM",
            // so GetDateTime reads them back in the same culture.
            _date = dateTime.Date.ToString("d");
            // The short time pattern normally has no seconds, so a value sent through here and
            // back through GetDateTime loses them.
            _time = dateTime.ToString("t");
        }

        public void RefreshDate()
        {
            ParseDateTime(CurrentDateTime);
            ColumnNameTextBlock = new TextBlock();
            _dateTextbox = new TextBox
            {
                Height = 25, 
                FontSize = 15
            };
            // This rebuilds the time combo box too, so a time typed before a refresh is discarded;
            // it is replaced by _time only when the record is not new.
            InitializeHourList();

            if (!_isNewRecord)
            {
                _dateTextbox.Text = _date;
                _timeCombobox.Text = _time;
            }

            SetFontStyle(_dateTextbox, _timeCombobox);
            DrawForm();
        }

        public void InitializeHourList()
        {
            _hoursList = new List<string>();
            _timeCombobox = new ComboBox
            {
                Height = 25, 
                FontSize = 15,
                Width = 90, 
                IsEditable = true
            };

            // There are 24 entries in all: "12:00 AM", 1 to 11 AM, "12:00 PM", then 1 to 11 PM.
            // Because the box is editable, a time such as "2:30 PM" can also be typed.
            _timeCombobox.Items.Add("12:00 AM");

            for (int i = 1; i <= 11; i++)
            {
                var item = new ComboBoxItem
                {
                    Content = i.ToString(CultureInfo.InvariantCulture) + ":00 AM",
                    Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush
                };

                _timeCombobox.Items.Add(item);
                _hoursList.Add(i.ToString(CultureInfo.InvariantCulture) + ":00 AM");
            }

            _timeCombobox.Items.Add("12:00 PM");

            for (int i = 1; i <= 11; i++)
            {
                var item = new ComboBoxItem
                {
                    Content = i.ToString(CultureInfo.InvariantCulture) + ":00 PM",
                    Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush
                };

                _timeCombobox.Items.Add(item);
                _hoursList.Add(i.ToString(CultureInfo.InvariantCulture) + ":00 PM");
            }
        }

        public override DateTime GetDateTime()
        {
            // Joins date and time, e.g. "3/7/2024 2:00 PM", and parses with the current culture.
            // Both left blank give the current time; other text that does not parse throws
            // FormatException, which Save shows.
            return (_dateTextbox.Text + " " + _timeCombobox.Text).Trim().Length > 0 ?
                DateTime.Parse((_dateTextbox.Text + " " + _timeCombobox.Text).Trim()) : DateTime.Now;
        }

        public void SetFontStyle(TextBox textBox, ComboBox comboBox)
        {
            // Bold sets only the weight. The default branch resets the style but not the weight,
            // which is enough for the freshly created controls that RefreshDate passes in.
            switch (ColumnData.DataFontStyle)
            {
                case "Bold":
                    textBox.FontWeight = FontWeights.Bold;
                    comboBox.FontWeight = FontWeights.Bold;
                    break;
                case "Italic":
                    textBox.FontStyle = FontStyles.Italic;
                    comboBox.FontStyle = FontStyles.Italic;
                    break;
                default:
                    textBox.FontStyle = FontStyles.Normal;
                    comboBox.FontStyle = FontStyles.Normal;
                    break;
            }
        }
    }
}
