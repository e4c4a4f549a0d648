using System.Windows.Controls;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas
{
    /// <summary>
    /// A subclass from <see cref="GroupFormCanvasBase"/> that creates a Cavas with two dataRow TextBlocks.
    /// </summary>
    internal class GroupEditFormText : GroupFormCanvasBase
    {
        #region Instance Variables

        private readonly TextBox _dataTextBox;

        #endregion

        #region Constructor

        public GroupEditFormText(ColumnData columnData, string dataField) : base(columnData)
        {
            ColumnData = columnData;
            ColumnNameTextBlock = new TextBlock();
            // A null value leaves FormData as the base default.
            if (dataField != null) FormData = dataField.Trim();
            _dataTextBox = new TextBox { Text = FormData };
            // The handler is attached before DrawForm, so the "(AutoNumber)" text set there goes
            // through the numeric check below.
            _dataTextBox.TextChanged += _dataTextBox_TextChanged;
            DrawForm();
            // Editing is off until the group edit checkbox enables the box.
            AllowEditControls(false);
        }

        #endregion


        #region Methods

        /// <summary>
        /// OVERRIDDEN - Can be used to control the dataTextbox
        /// </summary>
        /// <param name="checkBoxStatus"></param>
        public sealed override void AllowEditControls(bool checkBoxStatus)
        {
            _dataTextBox.IsEnabled = checkBoxStatus;
        }


        /// <summary>
        /// Sets the component(s) and adds it to the canvas.
        /// </summary>
        public void DrawForm()
        {
            SetDataTextBox();

            DrawTextDataControls(_dataTextBox);
        }

        /// <summary>
        /// Sets up the dataTextBox '<see cref="_dataTextBox"/>' so that no AutoNumbers are entered into the textBox.
        /// </summary>
        public void SetDataTextBox()
        {
            _dataTextBox.Height = 25;
            _dataTextBox.FontSize = 15;
            SetFontStyle(_dataTextBox, ColumnData.DataFontStyle);
            // IDNumber columns show a read-only placeholder instead of the value.
            if (ColumnData.Type == "IDNumber")
            {
                _dataTextBox.Text = "(AutoNumber)";
                _dataTextBox.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Sets the FormData from any text that the client puts in.
        /// </summary>
        private void _dataTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The listed ColumnType codes are treated as numeric. Text in these columns that does
            // not parse as a number is reverted to the last accepted FormData, while empty text and
            // the IDNumber placeholder are allowed.
            if (ColumnData.ColumnType == 20 || ColumnData.ColumnType == 14 || ColumnData.ColumnType == 6 ||
                ColumnData.ColumnType == 5 || ColumnData.ColumnType == 3 || ColumnData.ColumnType == 131 ||
                ColumnData.ColumnType == 2 || ColumnData.ColumnType == 16 || ColumnData.ColumnType == 21
                || ColumnData.ColumnType == 19 || ColumnData.ColumnType == 18 || ColumnData.ColumnType == 17 ||
                ColumnData.ColumnType == 139)
            {
                if (ColumnData.Type == "IDNumber" || double.TryParse(_dataTextBox.Text, out _) ||
                    string.IsNullOrEmpty(_dataTextBox.Text))
                {
                    FormData = _dataTextBox.Text;
                }
                else
                {
                    // Writing the text back raises TextChanged again. This time the text is the
                    // last accepted value, so the handler takes the accept branch and stops.
                    _dataTextBox.Text = FormData;
                }
            }
            else
            {
                FormData = _dataTextBox.Text;
            }
        }
        #endregion
    }
}
