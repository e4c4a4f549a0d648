/*
 * Backs a settings dialog that picks where record lookup data comes from: an Active Directory /
 * LDAP connection list or a database. WriteValuesToUi loads a deep clone of the caller's settings
 * and wires the radio buttons; those buttons and the configure buttons then edit that clone, and
 * ToggleUi re-enables controls after each change. Field lists come from GetHostFields, either the
 * default LDAP fields or the columns supplied by a GetColumns subscriber. The connection test asks
 * for connection settings through GetVeldaVioConnectionSettings, which a subscriber must answer.
 * OK checks the clone, and the caller then reads it back with ReadValuesFromUi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.Desktop.Wpf.Controls.Extensions;
using Dalladex.Ldap;
using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;
using Dalladex.UiLocalization;
using ShowDialogs = Dalladex.Ldap.ShowDialogs;

namespace Dalladex.RecordLookup.SettingsWindows
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : DalladexWindow
    {
        /// <summary>
        /// The settings being edited; set by WriteValuesToUi, and every other member assumes it is
        /// not null.
        /// </summary>
        RecordLookupSettings _recordLookupSettings;
        /// <summary>
        /// Set by WriteValuesToUi; chooses captions, visible buttons, database table type, help
        /// topic and whether import mappings exist.
        /// </summary>
        RecordLookupSettings.UsageOptions _usage;

        /// <summary>
        /// Gets the columns (i.e., field names) to use in the borrower or source table.
        /// </summary>
        public event GetColumnsEventHandler GetColumns;

        /// <summary>
        /// Wires up the event to get ST connection settings.
        /// </summary>
        /// <param name="databaseConnectionInfo"></param>
        void OnGetVeldaVioConnectionSettings(ref Dalladex.Database.ConnectionInfo.DatabaseConnectionInfo databaseConnectionInfo)
        {
            // New, empty args are raised to the window's own subscriber; the caller's value is
            // never placed in them.
            GetVeldaVioConnectionSettingsEventArgs e = new GetVeldaVioConnectionSettingsEventArgs();

            GetVeldaVioConnectionSettings(e);

            // A subscriber that leaves the info null keeps the value already passed in by ref.
            if (e.VeldaVioConnectionInfo != null)
            {
                databaseConnectionInfo = e.VeldaVioConnectionInfo;
            }
        }

        /// <summary>
        /// Gets the settings from ST.
        /// </summary>
        public event GetVeldaVioConnectionSettingsEventHandler GetVeldaVioConnectionSettings;

        /// <summary>
        /// Localization runs after InitializeComponent, because the controls it touches are created
        /// there.
        /// </summary>
        public SettingsWindow()
        {
            this.InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>
        /// Loads the settings to the UI.
        /// </summary>
        /// <param name="originalRecordLookupSettings"></param>
        /// <param name="usage"></param>
        public void WriteValuesToUi(RecordLookupSettings originalRecordLookupSettings, RecordLookupSettings.UsageOptions usage)
        {
            // Usage is stored first, because InitializeUiForUsage reads it.
            this._usage = usage;
            this.InitializeUiForUsage();
            // Handlers are detached before the radio buttons are set; otherwise
            // HostDatasourceOptionChanged would fire and ResetRecordLookupSettings would wipe the
            // search and log fields just loaded, or dereference a null settings field on the first
            // call.
            this.UnsubscribeEventHandlers();

            // Edits go to the DeepClone result, not to the object passed in, so cancelling leaves
            // the caller's instance as it was.
            _recordLookupSettings = originalRecordLookupSettings.DeepClone();

            // Any option other than Ldap selects the database button.
            if (this._recordLookupSettings.DataSourceOption == RecordLookupSettings.DataSourceOptions.Ldap)
            {
                this.ActiveDirectoryRadioButton.IsChecked = true;
            }
            else
            {
                this.HostDatabaseRadioButton.IsChecked = true;
            }
            // Reattached only after both buttons hold their loaded state.
            this.SubscribeEventHandlers();

            this.ToggleUi();
        }

        /// <summary>
        /// Returns the settings form the UI.
        /// </summary>
        /// <returns></returns>
        public RecordLookupSettings ReadValuesFromUi()
        {
            // Settings for the source not selected are discarded: choosing the database empties
            // the LDAP list, and choosing LDAP replaces the database settings with a new default
            // instance. The same internal instance is returned, not a copy.
            this._recordLookupSettings.DataSourceOption = this.ReadDataSourceOptionFromUi();
            this._recordLookupSettings.LdapSettingsList = this.ActiveDirectoryRadioButton.IsChecked == true ? this._recordLookupSettings.LdapSettingsList : new List<LdapSettings>();
            this._recordLookupSettings.DatabaseSettings = this.HostDatabaseRadioButton.IsChecked == true ? this._recordLookupSettings.DatabaseSettings : new DalladexDatabaseSettings();
            this._recordLookupSettings.PrimaryKey = HostPrimaryKeyComboBox.GetSelectedValueString();
            return this._recordLookupSettings;
        }

        RecordLookupSettings.DataSourceOptions ReadDataSourceOptionFromUi()
        {
            // A null (indeterminate) or false state counts as Database, so only an explicit check
            // selects Ldap.
            if (this.ActiveDirectoryRadioButton.IsChecked != true)
            {
                return RecordLookupSettings.DataSourceOptions.Database;
            }
            else
            {
                return RecordLookupSettings.DataSourceOptions.Ldap;
            }
        }

        void InitializeUiForUsage()
        {
            switch (this._usage)
            {
                // Borrower mode shows the log-fields button and hides field mappings; import mode
                // does the reverse.
                case RecordLookupSettings.UsageOptions.BorrowerLookup:
                    this.LoadBorrowerLookupCaptions();
                    this.ButtonConfigureLogFields.Visibility = Visibility.Visible;
                    this.buttonFieldMappings.Visibility = Visibility.Hidden;
                    break;
                case RecordLookupSettings.UsageOptions.ImportLookup:
                    this.LoadImportLookupCaptions();
                    this.ButtonConfigureLogFields.Visibility = Visibility.Hidden;
                    this.buttonFieldMappings.Visibility = Visibility.Visible;
                    break;
                // HostLookup and any other value land here; no captions are loaded, and only the
                // log description text is replaced.
                default:
                    this.ButtonConfigureLogFields.Visibility = Visibility.Visible;
                    this.buttonFieldMappings.Visibility = Visibility.Hidden;
                    this.AdditionalLogFieldsDescTextBlock.Text = UiLocalizationUtilities.Translate("<ST> includes all of the host lookup fields in the log. However, you can select up to eight additional host fields to be included in the log.", Features.Instance().GetProductTitle());
                    break;
            }
        }

        /// <summary>
        /// Initializes the host lookup primary key combobox.
        /// </summary>
        void WriteValuesToHostPrimaryKeyComboBox()
        {
            // Both flags are read once, before the combo box is rebuilt.
            bool isActiveDirectoryChecked = ActiveDirectoryRadioButton.IsChecked == true;
            bool isActiveDirectoryConfigured = this.IsActiveDirectoryConfigured();
            // Items are the key/value pairs of GetHostFields: Key is what SelectedValue matches,
            // and Value is what the list shows.
            this.HostPrimaryKeyComboBox.ItemsSource = this.GetHostFields(false);
            this.HostPrimaryKeyComboBox.SelectedValuePath = "Key";
            this.HostPrimaryKeyComboBox.DisplayMemberPath = "Value";
            // Editable only for LDAP, so a user can type an attribute name that is not in the
            // default list.
            this.HostPrimaryKeyComboBox.IsEditable = isActiveDirectoryChecked;

            if (isActiveDirectoryChecked)
            {
                // With at least one LDAP connection and no key yet, sAMAccountName becomes the
                // default key, and it is written into the settings themselves.
                if (string.IsNullOrEmpty(_recordLookupSettings.PrimaryKey) && isActiveDirectoryConfigured)
                {
                    _recordLookupSettings.PrimaryKey = "sAMAccountName";
                }

                this.HostPrimaryKeyComboBox.SelectedValue = _recordLookupSettings.PrimaryKey;
                // If the key matches no item (for example, a typed custom attribute),
                // SelectedValue leaves the text empty, so the raw key is placed in the editable
                // text instead.
                if (string.IsNullOrEmpty(this.HostPrimaryKeyComboBox.Text))
                {
                    HostPrimaryKeyComboBox.Text = _recordLookupSettings.PrimaryKey;
                }

                this.HostPrimaryKeyComboBox.IsEnabled = isActiveDirectoryConfigured;
            }
            else
            {
                // In database mode the stored key is lowercased before selection, and the box is
                // always disabled, so the key is shown but cannot be changed here.
                if (!string.IsNullOrEmpty(this._recordLookupSettings.PrimaryKey))
                {
                    this.HostPrimaryKeyComboBox.SelectedValue = this._recordLookupSettings.PrimaryKey.ToLower();
                }
                this.HostPrimaryKeyComboBox.IsEnabled = false;
            }
        }


        /// <summary>
        /// Gets a list of fields that are available from the host data source.
        /// </summary>
        /// <param name="retrieveBinaryColumns">true to retrieve the binary columns</param>
        /// <returns>A list of host fields</returns>
        Dictionary<string, string> GetHostFields(bool retrieveBinaryColumns)
        {
            try
            {
                Dictionary<string, string> availableHostFields;
                // LDAP mode returns the shared DefaultLdapFields dictionary and ignores
                // retrieveBinaryColumns.
                if (this.ActiveDirectoryRadioButton.IsChecked == true)
                {
                    availableHostFields = LdapUtilities.DefaultLdapFields;
                }
                else
                {
                    List<string> availableColumns = new List<string>();
                    ColumnsEventArgs e = new ColumnsEventArgs
                    {
                        DalladexDatabaseSettings = (_recordLookupSettings.DatabaseSettings as DalladexDatabaseSettings),
                        Columns = availableColumns,
                        RetrieveBinaryColumns = retrieveBinaryColumns
                    };

                    // With no subscriber, the list stays empty and only the blank entry below is
                    // added.
                    if (this.GetColumns != null) this.GetColumns(e);
                    // A blank first entry lets the user pick no field. Example: columns
                    // ["id","name"] become {"":"", "id":"id", "name":"name"}.
                    e.Columns.Insert(0, string.Empty);
                    // ToDictionary throws on a duplicate key, such as a column that is already
                    // empty; the catch below then yields an empty dictionary.
                    availableHostFields = e.Columns.ToDictionary(item => item, item => item);
                }

                return availableHostFields;
            }

            catch (Exception ex)
            {
                // Any failure is passed to HandleException and reported as no available fields,
                // rather than thrown to the caller.
                ex.HandleException();
                return new Dictionary<string, string>();
            }
        }

        void SubscribeEventHandlers()
        {
            // Both Checked and Unchecked go to the same handler, so one switch between the grouped
            // buttons runs it twice.
            this.HostDatabaseRadioButton.Checked += this.HostDatasourceOptionChanged;
            this.HostDatabaseRadioButton.Unchecked += this.HostDatasourceOptionChanged;
            this.ActiveDirectoryRadioButton.Checked += this.HostDatasourceOptionChanged;
            this.ActiveDirectoryRadioButton.Unchecked += this.HostDatasourceOptionChanged;
        }

        void UnsubscribeEventHandlers()
        {
            this.HostDatabaseRadioButton.Checked -= this.HostDatasourceOptionChanged;
            this.HostDatabaseRadioButton.Unchecked -= this.HostDatasourceOptionChanged;
            this.ActiveDirectoryRadioButton.Checked -= this.HostDatasourceOptionChanged;
            this.ActiveDirectoryRadioButton.Unchecked -= this.HostDatasourceOptionChanged;
        }

        /// <summary>
        /// Called whenever the data source changes, because fields chosen for one source do not
        /// carry over to the other.
        /// </summary>
        void ResetRecordLookupSettings()
        {
            _recordLookupSettings.PrimaryKey = "";
            // The combo text is cleared as well, since IsHostIdFieldMapped reads the text rather
            // than the settings.
            this.HostPrimaryKeyComboBox.Text = "";

            // Each slot gets a new empty field, so the collections keep their fixed sizes of
            // NumSearchFields and NumLogFields.
            for (int i = 0; i < RecordLookupSettings.NumSearchFields; i++)
            {
                _recordLookupSettings.SearchFields[i] = new RecordLookupField();
            }

            for (int i = 0; i < RecordLookupSettings.NumLogFields; i++)
            {
                _recordLookupSettings.LogFields[i] = new RecordLookupField();
            }

            // Only import settings carry field mappings, so only they are cleared.
            if (_usage == RecordLookupSettings.UsageOptions.ImportLookup)
            {
                (_recordLookupSettings as ImportLookupSettings).ClearMappedFields();
            }
        }

        void ToggleUi()
        {
            // The combo box is rebuilt first, so its items match the source currently selected.
            WriteValuesToHostPrimaryKeyComboBox();
            ButtonConfigureActiveDirectory.IsEnabled = ActiveDirectoryRadioButton.IsChecked == true;
            ButtonConfigureDatabase.IsEnabled = HostDatabaseRadioButton.IsChecked == true;
            // Validity depends on the source: for LDAP, at least one connection; for a database, a
            // live TestConnection call.
            bool isHostLookupValid = (ActiveDirectoryRadioButton.IsChecked == true) ? this.IsActiveDirectoryConfigured() : this.IsHostDatabaseConfigured();
            // The record identifier can only be edited for LDAP; in database mode the group stays
            // disabled even when the connection is valid.
            this.HostIdGroupBox.IsEnabled = isHostLookupValid && (ActiveDirectoryRadioButton.IsChecked == true);
            this.SearchFieldsGroupBox.IsEnabled = isHostLookupValid;
            this.AdditionalLogFieldsGroupBox.IsEnabled = isHostLookupValid;
        }

        /// <summary>
        /// Removes fields that are no longer available from the data source.
        /// </summary>
        void ValidateFields()
        {
            // LDAP fields come from a fixed default list, so only database columns, which can
            // change, are checked.
            if (this._recordLookupSettings.DataSourceOption == RecordLookupSettings.DataSourceOptions.Ldap)
            {
                return;
            }
            Dictionary<string, string> availableHostFields = this.GetHostFields(false);
            // Example: a log field named "phone" when the columns are ["id","name"] has its name
            // and caption cleared.
            RemoveInvalidFieldsFromFieldCollection(_recordLookupSettings.SearchFields, availableHostFields);
            RemoveInvalidFieldsFromFieldCollection(_recordLookupSettings.LogFields, availableHostFields);
        }

        /// <summary>
        /// Applies several validation tests to ensure that the settings are not malformed.
        /// </summary>
        /// <returns></returns>
        bool AreSettingsValid()
        {
            // The checks run in order, and the first failure shows its message and returns false.
            // The first two pass automatically when the other source is selected, because each
            // helper returns true when its own radio button is not checked.
            if (!IsActiveDirectoryConfigured())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("At least one Active Directory or LDAP connection must be configured."), UiLocalizationUtilities.Translate("Active Directory / LDAP Connection Not Configured"), MessageBoxButton.OK);
                return false;
            }
            if (!this.IsHostDatabaseConfigured())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("You must configure the database connection."), UiLocalizationUtilities.Translate("Database Connection Not Configured"), MessageBoxButton.OK);
                return false;
            }
            if (!this.IsHostIdFieldMapped())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("You must select the field that represents the record ID."), UiLocalizationUtilities.Translate("ID Field Missing"), MessageBoxButton.OK);
                // Focus moves to the control that needs fixing.
                this.HostPrimaryKeyComboBox.Focus();
                return false;
            }
            if (!this.IsAtLeastOneSearchFieldMapped())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("You must configure at least one search field."), UiLocalizationUtilities.Translate("No Search Fields Configured"), MessageBoxButton.OK);
                this.ButtonConfigureHostLookupFields.Focus();
                return false;
            }
            return true;
        }

        bool IsHostIdFieldMapped()
        {
            // Reads the combo box text, so a typed LDAP attribute counts even when it matches no
            // list item.
            return !string.IsNullOrEmpty(this.HostPrimaryKeyComboBox.Text);
        }

        bool IsAtLeastOneSearchFieldMapped()
        {
            // A field holding only whitespace counts as unmapped.
            return this._recordLookupSettings.SearchFields.Any(field => !string.IsNullOrWhiteSpace(field.FieldName));
        }

        bool IsActiveDirectoryConfigured()
        {
            // A null or indeterminate radio state also counts as not checked, so this returns
            // true.
            return this.ActiveDirectoryRadioButton.IsChecked != true || this._recordLookupSettings.LdapSettingsList.Count > 0;
        }

        bool IsHostDatabaseConfigured()
        {
            // The handler is attached only for the duration of the test, so TestConnection can ask
            // this window for connection settings and handlers do not pile up across calls.
            _recordLookupSettings.DatabaseSettings.GetVeldaVioConnectionSettings += this.HostDatabaseSettingsGetVeldaVioConnectionSettings;
            // Short-circuit: when the database is not selected, no connection is attempted.
            bool isValid = this.HostDatabaseRadioButton.IsChecked != true || this._recordLookupSettings.DatabaseSettings.TestConnection();
            _recordLookupSettings.DatabaseSettings.GetVeldaVioConnectionSettings -= this.HostDatabaseSettingsGetVeldaVioConnectionSettings;
            return isValid;
        }

        void HostDatabaseSettingsGetVeldaVioConnectionSettings(GetVeldaVioConnectionSettingsEventArgs e)
        {
            // The property is copied to a local, because a property cannot be passed by ref; the
            // result is written back afterwards.
            var tempConnectionInfo = e.VeldaVioConnectionInfo;
            OnGetVeldaVioConnectionSettings(ref tempConnectionInfo);
            e.VeldaVioConnectionInfo = tempConnectionInfo;
        }


        static void RemoveInvalidFieldsFromFieldCollection(IEnumerable<RecordLookupField> list, IDictionary<string, string> availableFields)
        {
            // A null collection is left alone; the items of a non-null one are changed in place
            // rather than replaced.
            if (null == list)
            {
                return;
            }

            // Empty names are skipped, so only fields that name a column missing from
            // availableFields are cleared. Clearing FieldName while the filter is being enumerated
            // is fine, because each item is tested before it is changed.
            foreach (RecordLookupField field in list.Where(field => !string.IsNullOrEmpty(field.FieldName) && !availableFields.ContainsKey(field.FieldName)))
            {
                field.FieldName = string.Empty;
                field.Caption = string.Empty;
            }
        }

        void LoadBorrowerLookupCaptions()
        {
            this.Title = UiLocalizationUtilities.Translate("Borrower Lookup Settings");
            this.DescriptionTextBlock.Text = UiLocalizationUtilities.Translate("Assets can be checked out to a borrower. The borrower's information can be retrieved from Active Directory / LDAP or from a database.");

            // In borrower mode the log-fields group keeps the header it already had; only import
            // mode renames it.
            this.HostIdGroupBox.Header = UiLocalizationUtilities.Translate("Borrower Record Identifier");
            this.HostIdDescriptionTextBlock.Text = UiLocalizationUtilities.Translate("Select the record field that uniquely identifies a borrower record.");

            this.SearchFieldsGroupBox.Header = UiLocalizationUtilities.Translate("Record Search Fields");
            this.SearchFieldsDescTextBlock.Text = UiLocalizationUtilities.Translate("Select up to four record search fields that the user can enter to search for a borrower record; This data will be recorded in the logs. If set, the field's caption will be displayed on the search form.");

            this.AdditionalLogFieldsDescTextBlock.Text = UiLocalizationUtilities.Translate("<ST> includes all of the record search fields in the log. However, you can select up to eight additional borrower fields to be included in the log.", Features.Instance().GetProductTitle());

            this.HostDatabaseRadioButton.Content = UiLocalizationUtilities.Translate("Borrower Database");
        }

        void LoadImportLookupCaptions()
        {
            this.Title = UiLocalizationUtilities.Translate("Record Import Settings");
            this.DescriptionTextBlock.Text = UiLocalizationUtilities.Translate("Data from another data source can be imported into a new record during the enrollment process. The data can be retrieved from Active Directory / LDAP or from a database.");
            this.HostDatabaseRadioButton.Content = UiLocalizationUtilities.Translate("Source Database");

            this.HostIdGroupBox.Header = UiLocalizationUtilities.Translate("Source Database Record Identifier");
            this.HostIdDescriptionTextBlock.Text = UiLocalizationUtilities.Translate("Select the record field that uniquely identifies the record to be imported.");

            this.SearchFieldsGroupBox.Header = UiLocalizationUtilities.Translate("Source Fields");
            this.SearchFieldsDescTextBlock.Text = UiLocalizationUtilities.Translate("Select up to four fields from the source database that the user can enter to search for a record to import. If set, the field's caption will be displayed on the search form.");

            // In import mode the log-fields group holds field mappings instead, matching the
            // button switch in InitializeUiForUsage.
            this.AdditionalLogFieldsGroupBox.Header = UiLocalizationUtilities.Translate("Field Mappings");
            this.AdditionalLogFieldsDescTextBlock.Text = UiLocalizationUtilities.Translate("Map the fields from the source database that you want to be imported into your destination database.");
        }

        /// <summary>
        /// Automatically maps primary key fields if possible.
        /// </summary>
        void AutomapKeyFields()
        {
            // Four placeholder keys are set up, one for each search slot, and each starts with an
            // empty value.
            var keyFieldNames = new List<string>() { "searchfield1", "searchfield2", "searchfield3", "searchfield4" };
            var filteredDictionary = keyFieldNames.ToDictionary(x => x, x => "");
            var availableFields = this.GetHostFields(false);

            // AutoMapItems is given the available field names and works on filteredDictionary;
            // slot i then reads whatever it left under searchfield{i+1}.
            Database.AutoMapper.AutoMapItems(filteredDictionary, new List<string>(availableFields.Keys));
            // A null collection is replaced by a new one sized to the four keys.
            var fieldCollection = _recordLookupSettings.SearchFields ?? new RecordLookupFieldCollection(keyFieldNames.Count);

            for (int i = 0; i < keyFieldNames.Count; i++)
            {
                var hostLookupField = fieldCollection[i];
                // Only empty slots, or slots naming a field no longer available, are overwritten;
                // valid existing choices stay. The caption is set to the field name.
                if (string.IsNullOrEmpty(hostLookupField.FieldName) || !availableFields.ContainsKey(hostLookupField.FieldName))
                {
                    hostLookupField.FieldName = filteredDictionary[keyFieldNames[i]];
                    hostLookupField.Caption = hostLookupField.FieldName;
                }
            }
            _recordLookupSettings.SearchFields = fieldCollection;
        }

        void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // The UI state is read into the settings first, so pruning and checks see the current
            // source and key.
            this.ReadValuesFromUi();
            this.ValidateFields();

            // On failure the dialog stays open so the user can correct it.
            if (!this.AreSettingsValid())
            {
                return;
            }
            // DialogResult true reports acceptance to a ShowDialog caller; Hide keeps the window
            // instance.
            this.DialogResult = true;
            this.Hide();
        }

        void ButtonConfigureActiveDirectoryClick(object sender, RoutedEventArgs e)
        {
            // Syncing first also replaces the database settings with a default instance, because
            // LDAP is selected here.
            this.ReadValuesFromUi();
            List<LdapSettings> ldapSettingsList = this._recordLookupSettings.LdapSettingsList ?? new List<LdapSettings>();
            // If the connection list form returns false, nothing is changed.
            if (!ShowDialogs.ShowConnectionListForm(ref ldapSettingsList))
            {
                return;
            }
            this._recordLookupSettings.LdapSettingsList = ldapSettingsList;
            // New connections may expose different fields, so the search slots are re-mapped
            // against the LDAP field names.
            this.AutomapKeyFields();

            if (_usage == RecordLookupSettings.UsageOptions.ImportLookup)
            {
                var mappedFields = (_recordLookupSettings as ImportLookupSettings).ImportFieldMappings;
                // Import mappings are mapped against the same non-binary field list.
                Controller.AutoMapFields(ref mappedFields, GetHostFields(false).Keys.ToList());
            }
            this.ToggleUi();
        }

        void ButtonConfigureDatabaseClick(object sender, RoutedEventArgs e)
        {
            this.ReadValuesFromUi();
            DalladexDatabaseSettings dalladexDatabaseSettings = this._recordLookupSettings.DatabaseSettings ?? new DalladexDatabaseSettings();

            SampleDatabaseTableIncludeFlags tableType;
            // Chooses which table kind the database settings form offers; ImportLookup and any
            // unknown usage both use ProductSpecificTables.
            switch (_usage)
            {
                case RecordLookupSettings.UsageOptions.BorrowerLookup:
                    tableType = SampleDatabaseTableIncludeFlags.BorrowerTable;
                    break;
                case RecordLookupSettings.UsageOptions.HostLookup:
                    tableType = SampleDatabaseTableIncludeFlags.HostTable;
                    break;
                case RecordLookupSettings.UsageOptions.ImportLookup:
                    tableType = SampleDatabaseTableIncludeFlags.ProductSpecificTables;
                    break;
                default:
                    tableType = SampleDatabaseTableIncludeFlags.ProductSpecificTables;
                    break;
            }

            // The settings are passed by ref; they are stored back only when the form returns
            // true.
            bool result = Database.Views.Controller.ShowDatabaseSettingsForm(ref dalladexDatabaseSettings, tableType);
            if (!result)
            {
                return;
            }
            this._recordLookupSettings.DatabaseSettings = dalladexDatabaseSettings;
            this.AutomapKeyFields();
            if (_usage == RecordLookupSettings.UsageOptions.ImportLookup)
            {
                var mappedFields = (_recordLookupSettings as ImportLookupSettings).ImportFieldMappings;
                // Unlike the LDAP path, import mappings here are mapped against columns that
                // include binary ones.
                Controller.AutoMapFields(ref mappedFields, GetHostFields(true).Keys.ToList());
            }
            this.ToggleUi();
        }

        void HostDatasourceOptionChanged(object sender, RoutedEventArgs e)
        {
            // The option is stored before the reset, so the next ToggleUi and GetHostFields calls
            // use the new source.
            this._recordLookupSettings.DataSourceOption = this.ReadDataSourceOptionFromUi();
            this.ResetRecordLookupSettings();
            this.ToggleUi();
        }

        void ButtonConfigureHostLookupFieldsClick(object sender, RoutedEventArgs e)
        {
            // A null collection is replaced by an empty one of NumSearchFields slots; the result
            // is stored back after the form closes.
            var hostLookupFieldCollection = _recordLookupSettings.SearchFields ?? new RecordLookupFieldCollection(RecordLookupSettings.NumSearchFields);
            // The source passed to the form follows the radio button, not the stored option, so
            // null or indeterminate counts as Database.
            Controller.ShowRecordLookupSearchFieldsForm(this.GetHostFields(false), ref hostLookupFieldCollection, (this.ActiveDirectoryRadioButton.IsChecked == true) ? RecordLookupSettings.DataSourceOptions.Ldap : RecordLookupSettings.DataSourceOptions.Database, this._usage);
            _recordLookupSettings.SearchFields = hostLookupFieldCollection;
        }

        void ButtonConfigureLogFieldsClick(object sender, RoutedEventArgs e)
        {
            // Stale database columns are cleared first, so the log form does not show fields that
            // no longer exist.
            this.ValidateFields();
            var recordLookupFieldCollection = _recordLookupSettings.LogFields ?? new RecordLookupFieldCollection(RecordLookupSettings.NumLogFields);
            Controller.ShowRecordLookupLogFieldsForm(this.GetHostFields(false), ref recordLookupFieldCollection, (this.ActiveDirectoryRadioButton.IsChecked == true) ? RecordLookupSettings.DataSourceOptions.Ldap : RecordLookupSettings.DataSourceOptions.Database);
            _recordLookupSettings.LogFields = recordLookupFieldCollection;
        }

        private void DalladexWindowContentRendered(object sender, EventArgs e)
        {

        }

        private void ButtonHelpClick(object sender, RoutedEventArgs e)
        {
            // Every usage other than BorrowerLookup opens the import help topic, including
            // HostLookup.
            DalladexHelp.OpenHelp(this._usage == RecordLookupSettings.UsageOptions.BorrowerLookup ? HelpContextId.BorrowerLookup : HelpContextId.ImportLookup);
        }

        private void ButtonFieldMappingsClick(object sender, RoutedEventArgs e)
        {
            // Field mappings exist only on import settings, so other usages do nothing.
            if (_usage != RecordLookupSettings.UsageOptions.ImportLookup)
                return;

            var importSettings = _recordLookupSettings as ImportLookupSettings;
            var mappedFields = importSettings.ImportFieldMappings;
            // Both lists come from the same host source; in database mode the source list also
            // holds binary columns, and in LDAP mode both are the default LDAP fields.
            var destinationFields = GetHostFields(false);
            var sourceFields = GetHostFields(true);
            var isActiveDirectoryChecked = ActiveDirectoryRadioButton.IsChecked == true;

            Controller.ShowImportFieldMappingsForm(ref mappedFields, destinationFields, sourceFields, isActiveDirectoryChecked == true);


            // The mappings edited by the form, passed by ref, are stored back on the settings.
            importSettings.ImportFieldMappings = mappedFields;
        }
    }
}
