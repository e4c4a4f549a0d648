using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas
{
    /// <summary>
    /// Creates a Canvas with two textblock representing the data Column on the left, and one texblock with data on the right.
    /// </summary>
    internal class GroupEditFormDate : GroupFormCanvasBase
    {
        #region Instance Variables

        /// <summary>
        /// Container for the date text of the record.
        /// </summary>
        private TextBox _dateTextbox;

        /// <summary>
        /// Container for holding all the hour options for client to choose.
        /// </summary>
        private ComboBox _timeCombobox;

        /// <summary>
        /// Button that gets pressed to open the <see cref="DatePickerWindow"/>.
        /// </summary>
        private Button _datePickerButton;

        /// <summary>
        /// Bool to check if <see cref="GroupEditFormDate"/> is currently inserting a new record.
        /// </summary>
        private readonly bool _isNewRecord;

        /// <summary>
        /// Holds our <see cref="DatePickerWindow"/> instance.
        /// </summary>
        private DatePickerWindow _datePickerWindow;

        /// <summary>
        /// General container for date.
        /// </summary>
        private string _date;

        /// <summary>
        /// General container for time.
        /// </summary>
        private string _time;

        /// <summary>
        /// Container for all possible hour choices.
        /// </summary>
        private List<string> _hoursList;

        /// <summary>
        /// Container for the current DateTime.
        /// </summary>
        public DateTime CurrentDateTime { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the framework. Initializes the hour list.
        /// </summary>
        public GroupEditFormDate(ColumnData columnData, bool isNewRecord) : base(columnData)
        {
            // The constructor draws nothing. RefreshDate must be called, after CurrentDateTime is
            // set, to build and place the controls.
            _isNewRecord = isNewRecord;
            InitializeHourList();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Sets the TextBoxes, comboBoxes, later GroupFormBaseDate that have been
        /// initialized with <see cref="RefreshDate"/>
        /// </summary>
        private void DrawForm()
        {
            // Controls are created and then placed. AllowEditControls needs the button, the
            // textbox and the combo box to already exist.
            SetDataControls();
            DrawTextDataControls(_dateTextbox, _timeCombobox, _datePickerButton);
            AllowEditControls(false);
        }

        /// <summary>
        /// Draws the default data block onto the Canvas if passed in data doesn't come with an input.
        /// </summary>
        public void SetDataControls()
        {
            _datePickerButton = new Button() { Height = 25, Width = 25 };
            _datePickerButton.Click += _datePickerButton_Click;
            // The column name block is styled with the date string.
            SetDataTextBlockStyle(ColumnNameTextBlock, ColumnData.TextFormatStyle, _date);
        }





        /// <summary>
        /// Subscribes to the event in the picker window.
        /// </summary>
        private void _datePickerButton_Click(object sender, RoutedEventArgs e)
        {
            // A new picker opens each time, starting at CurrentDateTime. It is modal, so Closed
            // runs before the click returns.
            _datePickerWindow = new DatePickerWindow(CurrentDateTime);
            _datePickerWindow.Closed += _datePickerWindow_Closed;
            _datePickerWindow.ShowDialog();
        }

        /// <summary>
        /// Error catching of the data picked, and
        ///  parsing the data so that the date can be used in the SQL statement.
        /// </summary>
        private void _datePickerWindow_Closed(object sender, EventArgs e)
        {
            // The full value from the picker is kept, but the textbox shows only the date. The
            // typed time stays in the combo box.
            CurrentDateTime = _datePickerWindow.GetDate();
            _dateTextbox.Text = _datePickerWindow.GetDate().Date.ToString("d");
        }

        /// <summary>
        /// Parses the <see cref="DateTime"/> and sets it into <see cref="_date"/> & <see cref="_time"/>.
        /// </summary>
        public void ParseDateTime(DateTime dateTime)
        {
            // The "d" short date pattern and the "t" time pattern both depend
            // on the current culture.
            _date = dateTime.Date.ToString("d");
            _time = dateTime.ToString("t");
        }

        /// <summary>
        /// Initialized what needs to be intialized, sets it, and then draws it to the Canvas.
        /// </summary>
        public void RefreshDate()
        {
            ParseDateTime(CurrentDateTime);
            // A new name block and new input controls replace the old ones on each call, so
            // calling this again adds fresh controls to the canvas.
            ColumnNameTextBlock = new TextBlock();
            _dateTextbox = new TextBox() { Height = 25, FontSize = 15 };
            // This rebuilds the time combo box so it is not null before its text is set below.
            InitializeHourList();
            // New records start with empty date and time. Existing records show the parsed
            // CurrentDateTime.
            if (_isNewRecord == false)
            {
                _dateTextbox.Text = _date;
                _timeCombobox.Text = _time;
            }
            SetFontStyle(_dateTextbox, _timeCombobox);
            DrawForm();
        }

        /// <summary>
        /// Initializes the hour list.
        /// </summary>
        public void InitializeHourList()
        {
            _hoursList = new List<string>();
            _timeCombobox = new ComboBox()
            {
                Height = 25,
                FontSize = 15,
                Width = 90,
                IsEditable = true
            };
            // The list runs 12 AM, 1 AM to 11 AM, 12 PM, then 1 PM to 11 PM, 24 entries in all.
            // The two 12:00 entries are plain strings without the row background and are not in
            // _hoursList.
            _timeCombobox.Items.Add("12:00 AM");
            for (var i = 1; i <= 11; i++)
            {
                ComboBoxItem someItem = new ComboBoxItem();
                someItem.Content = i.ToString(CultureInfo.InvariantCulture) + ":00" + " AM";
                // DataRowBackground is parsed for every item, so an invalid colour string throws
                // while the list is built.
                someItem.Background = (new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush);
                _timeCombobox.Items.Add(someItem);
                _hoursList.Add(i.ToString(CultureInfo.InvariantCulture) + ":00" + " AM");
            }

            _timeCombobox.Items.Add("12:00 PM");

            for (var i = 1; i <= 11; i++)
            {
                ComboBoxItem someItem = new ComboBoxItem();
                someItem.Content = i.ToString(CultureInfo.InvariantCulture) + ":00" + " PM";
                someItem.Background = (new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush);
                _timeCombobox.Items.Add(someItem);

                _hoursList.Add(i.ToString(CultureInfo.InvariantCulture) + ":00" + " PM");
            }
        }

        public override DateTime GetDateTime()
        {
            // The date and time texts are combined before parsing, for example "3/7/2024 1:00 PM".
            // Trim handles an empty time. Both left blank give the current time; other input that
            // cannot be parsed throws FormatException, which Save shows.
            if ((_dateTextbox.Text + " " + _timeCombobox.Text).Trim().Length == 0)
            {
                return DateTime.Now;
            }

            return DateTime.Parse((_dateTextbox.Text + " " + _timeCombobox.Text).Trim());
        }


        /// <summary>
        /// Sets the fontstyle and fontweight to the two fields that have the date and day
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="comboBox"></param>
        public void SetFontStyle(TextBox textBox, ComboBox comboBox)
        {
            // Bold changes only the weight, so the font style stays at its default.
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

        /// <summary>
        /// Used to control the elemetns enabled or disabled status. Used in conjunction with the check box
        /// which will enable the elements to be edited or will not allow the user to touch it.
        /// </summary>
        /// <param name="checkBoxStatus"></param>
        public override void AllowEditControls(bool checkBoxStatus)
        {
            // All three controls are dereferenced, so this must not run before SetDataControls and
            // RefreshDate.
            _datePickerButton.IsEnabled = checkBoxStatus;
            _dateTextbox.IsEnabled = checkBoxStatus;
            _timeCombobox.IsEnabled = checkBoxStatus;
        }
        #endregion
    }
}
