/*
 * Shows a column's boolean value in a drop-down and turns the chosen text back into a value for
 * saving. The constructor trims the incoming value into FormData and hands the combo box to the
 * shared drawing helper. Later selection changes overwrite FormData, while GetData reads the combo
 * box's current text.
 */
namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    using System.Windows.Controls;

    using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
    using Dalladex.Database.FormEditor.Models.DataAcess;

    internal class EditRecordFormBoolean : FormCanvasBase
    {
        private readonly ComboBox _dropDownListComboBox;

        public EditRecordFormBoolean(ColumnData columnData, string formData) : base(columnData)
        {
            _dropDownListComboBox = new ComboBox();
            // Trim throws NullReferenceException when formData is null, so callers must pass at
            // least an empty string.
            FormData = formData.Trim();
            ColumnNameTextBlock = new TextBlock();

            SetTextBlockColor(ColumnNameTextBlock, columnData.ColumnNameBackground);
            DrawForm();
        }

        public override object GetData()
        {
            // "Yes" and "No" become "True" and "False". Any other text, including empty text, is
            // returned unchanged.
            switch (_dropDownListComboBox.Text)
            {
                case "Yes":
                    return "True";
                case "No":
                    return "False";
                default:
                    return _dropDownListComboBox.Text;
            }
        }

        private void DrawForm()
        {
            _dropDownListComboBox.SelectionChanged += _dropDownListComboBox_SelectionChanged;
            DrawTextDataControls(_dropDownListComboBox, true);
        }

        private void _dropDownListComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection leaves SelectedValue null, and FormData then keeps its
            // previous value.
            if (_dropDownListComboBox.SelectedValue != null)
            {
                FormData = _dropDownListComboBox.SelectedValue.ToString();
            }
        }
    }
}
