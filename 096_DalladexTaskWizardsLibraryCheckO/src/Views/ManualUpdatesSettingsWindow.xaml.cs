/*
 * Lets the user edit the eight column names used for manual updates. The caller fills eight combo
 * boxes from one shared column list with WriteValuesToUi, shows the window, then reads the choices
 * back in slot order with ReadValuesFromUi. OK only succeeds when at least one box has text; then
 * DialogResult is set to true and the window is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dalladex.UiLocalization;

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    /// <summary>
    /// Interaction logic for ManualUpdatesSettingsWindow.xaml
    /// </summary>
    public partial class ManualUpdatesSettingsWindow
    {
        // Constructor
        public ManualUpdatesSettingsWindow()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeWindow(this);
        }

        // Write values to the Ui
        public void WriteValuesToUi(List<string> databaseColumns, string[] manualUpdateFields)
        {
            // Both inputs are read by fixed index 0 to 7, so manualUpdateFields must hold at least
            // eight entries, and every combo box is given the same databaseColumns list as its
            // items.
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField0, manualUpdateFields[0]);
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField1, manualUpdateFields[1]);
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField2, manualUpdateFields[2]);
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField3, manualUpdateFields[3]);
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField4, manualUpdateFields[4]);
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField5, manualUpdateFields[5]);
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField6, manualUpdateFields[6]);
            WriteDatabaseColumnsToUi(databaseColumns, ComboBoxField7, manualUpdateFields[7]);
        }

        // Read Values from the Ui
        public string[] ReadValuesFromUi()
        {
            // Slot order matches WriteValuesToUi, so index 3 here is ComboBoxField3. Empty boxes
            // still yield an entry, so the array always has eight elements.
            return new[]
            {
                ComboBoxField0.Text, ComboBoxField1.Text, ComboBoxField2.Text, ComboBoxField3.Text,
                ComboBoxField4.Text, ComboBoxField5.Text, ComboBoxField6.Text, ComboBoxField7.Text
            };
        }

        // Validate that at least one field is selected
        private bool AreSettingsValid()
        {
            // Validation fails only when all eight boxes are null or empty; one filled box, for
            // example ComboBoxField6 alone, is enough to pass.
            if (string.IsNullOrEmpty(ComboBoxField0.Text) && string.IsNullOrEmpty(ComboBoxField1.Text) && string.IsNullOrEmpty(ComboBoxField2.Text) && string.IsNullOrEmpty(ComboBoxField3.Text) && string.IsNullOrEmpty(ComboBoxField4.Text) && string.IsNullOrEmpty(ComboBoxField5.Text) && string.IsNullOrEmpty(ComboBoxField6.Text) && string.IsNullOrEmpty(ComboBoxField7.Text))
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("Please select at least one field."), UiLocalizationUtilities.Translate("No Field Mapped"), MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        // OK pressed
        private void ButtonOkClick(object sender, EventArgs e)
        {
            // On failure the message has already been shown, and the window stays open with
            // DialogResult unchanged.
            if (AreSettingsValid() == false)
            {
                return;
            }

            DialogResult = true;
            Hide();
        }

        // Write Database Fields to UI
        private static void WriteDatabaseColumnsToUi(IEnumerable<string> fieldList, Selector comboBox, string value)
        {
            comboBox.ItemsSource = fieldList;
            // A value that is not in fieldList leaves this box with no selection.
            comboBox.SelectedItem = value;
        }
    }
}
