/*
 * Edits up to four search fields, slots 0 to 3, each made of a combo box for the field name and a
 * text box for its caption. WriteValuesToUi sets the title and description for the usage, fills
 * every combo box with the host's fields, and writes the current settings into each slot.
 * ReadValuesFromUi builds a new collection from the same controls. OK keeps the window open until
 * at least one field is chosen and every chosen field has a caption. Once content has rendered,
 * typing in or selecting from a combo box copies its text or value into the matching caption.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyneRa.Exceptions;
using Dalladex.RecordLookup.Settings;
using Dalladex.UiLocalization;

namespace Dalladex.RecordLookup.SettingsWindows
{
    /// <summary>
    /// Interaction logic for SearchFieldsWindow.xaml
    /// </summary>
    public partial class RecordLookupSearchFieldsWindow
    {
        #region Methods

        #region Constructors

        public RecordLookupSearchFieldsWindow()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        #endregion

        /// <summary>
        /// Each slot index pairs one combo box with one caption box, and ReadValuesFromUi reads
        /// back through the same pairs.
        /// </summary>
        public void WriteValuesToUi(Dictionary<string, string> hostFields, RecordLookupFieldCollection searchFields, RecordLookupSettings.DataSourceOptions hostDataSourceOption, RecordLookupSettings.UsageOptions usage)
        {
            InitializeUiForUsage(usage);
            FillComboBoxesWithFieldsList(hostFields, hostDataSourceOption);
            UiHelpers.WriteRecordLookupFieldToUi(searchFields, 0, SearchField0ComboBox, TextBoxSearchFieldCaption0);
            UiHelpers.WriteRecordLookupFieldToUi(searchFields, 1, SearchField1ComboBox, TextBoxSearchFieldCaption1);
            UiHelpers.WriteRecordLookupFieldToUi(searchFields, 2, SearchField2ComboBox, TextBoxSearchFieldCaption2);
            UiHelpers.WriteRecordLookupFieldToUi(searchFields, 3, SearchField3ComboBox, TextBoxSearchFieldCaption3);
        }

        public RecordLookupFieldCollection ReadValuesFromUi()
        {
            // Every slot up to NumSearchFields gets a fresh field first, so no slot is left null;
            // the four controls then fill slots 0 to 3.
            var fields = new RecordLookupFieldCollection(RecordLookupSettings.NumSearchFields);
            for (int index = 0; index < RecordLookupSettings.NumSearchFields; index++)
            {
                fields[index] = new RecordLookupField();
            }
            UiHelpers.ReadRecordLookupFieldFromUi(fields, 0, SearchField0ComboBox, TextBoxSearchFieldCaption0);
            UiHelpers.ReadRecordLookupFieldFromUi(fields, 1, SearchField1ComboBox, TextBoxSearchFieldCaption1);
            UiHelpers.ReadRecordLookupFieldFromUi(fields, 2, SearchField2ComboBox, TextBoxSearchFieldCaption2);
            UiHelpers.ReadRecordLookupFieldFromUi(fields, 3, SearchField3ComboBox, TextBoxSearchFieldCaption3);
            return fields;
        }

        #region Helper Methods

        private void InitializeUiForUsage(RecordLookupSettings.UsageOptions usage)
        {
            // Any usage other than these two keeps the title and description the window already
            // has.
            switch (usage)
            {
                case RecordLookupSettings.UsageOptions.BorrowerLookup:
                    {
                        Title = UiLocalizationUtilities.Translate("Borrower Record Search Fields");
                        TextBoxDescription.Text =
                            UiLocalizationUtilities.Translate("Select up to four record search fields that the user can enter to search for a borrower record; This data will be recorded in the logs. If set, the field's caption will be displayed on the search form.");
                        break;
                    }
                case RecordLookupSettings.UsageOptions.ImportLookup:
                    {
                        Title = UiLocalizationUtilities.Translate("Record Import Fields");
                        TextBoxDescription.Text = UiLocalizationUtilities.Translate(
                            "Select up to four fields from the source database that the user can enter to search for a record to import. If set, the field's caption will be displayed on the search form.");
                        break;
                    }
            }
        }

        /// <summary>
        /// All four combo boxes receive the same field list and data source option.
        /// </summary>
        private void FillComboBoxesWithFieldsList(Dictionary<string, string> fields, RecordLookupSettings.DataSourceOptions hostDataSourceOption)
        {
            UiHelpers.FillComboBoxWithField(fields, SearchField0ComboBox, hostDataSourceOption);
            UiHelpers.FillComboBoxWithField(fields, SearchField1ComboBox, hostDataSourceOption);
            UiHelpers.FillComboBoxWithField(fields, SearchField2ComboBox, hostDataSourceOption);
            UiHelpers.FillComboBoxWithField(fields, SearchField3ComboBox, hostDataSourceOption);
        }

        #region Validations

        /// <summary>
        /// The checks run in order and stop at the first failure, which shows one message and
        /// focuses the control to correct.
        /// </summary>
        private bool AreSettingsValid()
        {
            if (!IsAtLeastOneSearchFieldMapped())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("You must configure at least one search field."), UiLocalizationUtilities.Translate("No Search Fields Configured"), MessageBoxButton.OK);
                // Focus goes to the first slot because filling any one slot satisfies this rule.
                SearchField0ComboBox.Focus();
                return false;
            }
            return AreSearchFieldCaptionsValid();
        }

        private bool IsAtLeastOneSearchFieldMapped()
        {
            // A slot counts as mapped when it has a selected value or any non-blank typed text.
            string searchField1Mapped = GetFieldNameFromComboBox(SearchField0ComboBox);
            string searchField2Mapped = GetFieldNameFromComboBox(SearchField1ComboBox);
            string searchField3Mapped = GetFieldNameFromComboBox(SearchField2ComboBox);
            string searchField4Mapped = GetFieldNameFromComboBox(SearchField3ComboBox);

            return !string.IsNullOrEmpty(searchField1Mapped) || !string.IsNullOrEmpty(searchField2Mapped) || !string.IsNullOrEmpty(searchField3Mapped) || !string.IsNullOrEmpty(searchField4Mapped);
        }

        // if a search field has a mapped field associated with it then its caption must not be empty
        private bool AreSearchFieldCaptionsValid()
        {
            // check the search caption textbox controls to see if they are empty
            TextBox control = null;
            // Slots are checked from 0 to 3, and only the first mapped slot with an empty or
            // whitespace-only caption is reported; a caption without a field is allowed.
            if (!string.IsNullOrEmpty(GetFieldNameFromComboBox(SearchField0ComboBox)) && string.IsNullOrEmpty(TextBoxSearchFieldCaption0.Text.Trim()))
            {
                control = TextBoxSearchFieldCaption0;
            }
            else if (!string.IsNullOrEmpty(GetFieldNameFromComboBox(SearchField1ComboBox)) && string.IsNullOrEmpty(TextBoxSearchFieldCaption1.Text.Trim()))
            {
                control = TextBoxSearchFieldCaption1;
            }
            else if (!string.IsNullOrEmpty(GetFieldNameFromComboBox(SearchField2ComboBox)) && string.IsNullOrEmpty(TextBoxSearchFieldCaption2.Text.Trim()))
            {
                control = TextBoxSearchFieldCaption2;
            }
            else if (!string.IsNullOrEmpty(GetFieldNameFromComboBox(SearchField3ComboBox)) && string.IsNullOrEmpty(TextBoxSearchFieldCaption3.Text.Trim()))
            {
                control = TextBoxSearchFieldCaption3;
            }

            if (control != null)
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("Each selected search field must have a caption."), UiLocalizationUtilities.Translate("Search Field Caption Missing"), MessageBoxButton.OK);
                control.Focus();
                return false;
            }

            // all actions succeeded- return a true flag
            return true;
        }

        private static string GetFieldNameFromComboBox(ComboBox comboBox)
        {
            // A selected item takes priority; otherwise the typed text is trimmed, so "  Barcode "
            // yields "Barcode" and text made only of spaces counts as empty.
            return comboBox.SelectedValue == null
                ? comboBox.Text.Trim()
                : comboBox.SelectedValue.ToString();
        }

        #endregion Validations

        #endregion Helper Methods

        #region Event Handlers

        /// <summary>
        /// ComboBox has no TextChanged event of its own, so AddHandler catches the routed
        /// TextBox.TextChangedEvent that bubbles up from its editable text box.
        /// </summary>
        private void AddEventHandlers()
        {
            // combo box text change handlers
            SearchField0ComboBox.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(ComboBoxSearchField0TextChanged));
            SearchField1ComboBox.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(ComboBoxSearchField1TextChanged));
            SearchField2ComboBox.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(ComboBoxSearchField2TextChanged));
            SearchField3ComboBox.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(ComboBoxSearchField3TextChanged));
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // verify that the settings are valid
            if (!AreSettingsValid())
            {
                // settings are not valid- stay in this window
                return;
            }

            // close the window with an OK result
            DialogResult = true;
            Hide();
        }

        #region Window Event Handlers

        /// <summary>
        /// Handlers are attached only after content renders, so if WriteValuesToUi runs before the
        /// window is shown, the text it writes does not overwrite the stored captions.
        /// </summary>
        private void DalladexWindowContentRendered(object sender, EventArgs e)
        {
            // attach event handlers to certain controls
            AddEventHandlers();
        }
        #endregion
        #region Combo Box Event Handlers

        private void ComboBoxSearchField0TextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // Every text change in the combo box replaces the caption, discarding any caption
            // typed before the field name was edited.
            TextBoxSearchFieldCaption0.Text = SearchField0ComboBox.Text;
        }

        private void ComboBoxSearchField1TextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            TextBoxSearchFieldCaption1.Text = SearchField1ComboBox.Text;
        }

        private void ComboBoxSearchField2TextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            TextBoxSearchFieldCaption2.Text = SearchField2ComboBox.Text;
        }

        private void ComboBoxSearchField3TextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            TextBoxSearchFieldCaption3.Text = SearchField3ComboBox.Text;
        }

        private void ComboBoxSearchField0SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the selected value as a string, which can differ from the displayed text, or
            // clears the caption when the selection is cleared.
            TextBoxSearchFieldCaption0.Text = SearchField0ComboBox.SelectedValue?.ToString() ?? string.Empty;
        }

        private void ComboBoxSearchField1SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TextBoxSearchFieldCaption1.Text = SearchField1ComboBox.SelectedValue?.ToString() ?? string.Empty;
        }

        private void ComboBoxSearchField2SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TextBoxSearchFieldCaption2.Text = SearchField2ComboBox.SelectedValue?.ToString() ?? string.Empty;
        }

        private void ComboBoxSearchField3SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TextBoxSearchFieldCaption3.Text = SearchField3ComboBox.SelectedValue?.ToString() ?? string.Empty;
        }
        #endregion Combo Box Event Handlers

        #endregion Event Handlers

        #endregion
    }
}
