using System;
using System.Windows;
using System.Windows.Controls;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    /// <summary>
    /// Class used to build a dataEditorCanvas for ONE PARTICULAR RECORD or entry.
    /// </summary>
    internal class EditRecordFormDropDown : FormCanvasBase
    {
        #region Instance Variables

        /// <summary>
        /// The instance of a comboBox that will hold all the data retrided from the database.
        /// </summary>
        private readonly ComboBox _dropDownListComboBox;

        #endregion

        #region Constructors

        /// <summary>
        /// The main constructor, calls DrawForm() to compute all the data elements
        /// and represent them in a GUI.
        /// </summary>
        public EditRecordFormDropDown(ColumnData columnData, string formData) : base(columnData)
        {
            // The combo box is created first because DrawForm subscribes to it and places it.
            _dropDownListComboBox = new ComboBox();
            // formData is trimmed with no null check, so a null value throws here.
            FormData = formData.Trim();
            ColumnNameTextBlock = new TextBlock();
            SetTextBlockColor(ColumnNameTextBlock, columnData.ColumnNameBackground);
            DrawForm();
        }
        #endregion

        #region Methods

        /// <summary>
        /// OVERRIDDEN  - Retrieves the text of the combobox.
        /// </summary>
        /// <returns></returns>
        public override object GetData()
        {
            // The combo text is returned, not FormData, so typed or displayed text is what gets
            // saved.
            return _dropDownListComboBox.Text;
        }
        /// <summary>
        /// Adds the comboBox to the canvaqs and subsribes an event.
        /// </summary>
        private void DrawForm()
        {
            _dropDownListComboBox.SelectionChanged += _dropDownListComboBox_SelectionChanged;
            DrawTextDataControls(_dropDownListComboBox, false);
        }

        /// <summary>
        /// Holds the DropDownValue for the comboBox.
        /// </summary>
        private void _dropDownListComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (null) keeps the previous FormData.
            if (_dropDownListComboBox.SelectedValue != null) FormData = _dropDownListComboBox.SelectedValue.ToString();
        }
        #endregion

    }
}
