/*
 * Shows a column's value in a single 25-high text box, with the caption and font styled from the
 * column's settings, and returns the box's current text from GetData.
 */
namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    using System.Windows.Controls;

    using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
    using Dalladex.Database.FormEditor.Models.DataAcess;

    /// <summary>
    /// Form field that edits a column's value as text.
    /// </summary>
    internal class EditRecordFormText : FormCanvasBase
    {
        private readonly TextBox _dataTextBox;

        public EditRecordFormText(ColumnData columnData, string formData) : base(columnData)
        {
            // Null becomes empty and surrounding spaces are dropped, so " 42 " shows as "42".
            FormData = formData == null ? string.Empty : formData.Trim();
            ColumnNameTextBlock = new TextBlock();
            // Read-only columns still show their value but cannot be typed into.
            _dataTextBox = new TextBox { Text = FormData, Height = 25, FontSize = 15, IsReadOnly = columnData.IsReadOnly };
            SetTextBlockColor(ColumnNameTextBlock, columnData.ColumnNameBackground);
            SetFontStyle(_dataTextBox, columnData.DataFontStyle);
            DrawTextDataControls(_dataTextBox);
        }

        public override object GetData()
        {
            // Returns the text as typed, without trimming it again.
            return _dataTextBox.Text;
        }
    }
}
