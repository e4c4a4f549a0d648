/*
 * A WPF settings window that maps P2000 fields to record fields. It loads an XML settings file
 * into a SettingsMapping and a card-source field list and shows them in the controls. The user can
 * log into the "pegasys" SQL database, which fills the access group, timezone and facility code
 * lists. Saving then writes the checked values back to the same file. Control flows from the
 * string constructor (InitData, WriteSettingsToUi, ToggleConnectionUi) to CmdLoginClick, which
 * sets _isP2000LoginSuccess, and then to CmdSaveClick, which requires that flag before calling
 * ReadValuesFromUi and writing the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.JohnsonControls.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : IAccessManagerUi
    {
        /// <summary>
        /// Path of the settings XML; only the string constructor sets it, InitData reads it, and
        /// CmdSaveClick reads it again and overwrites it.
        /// </summary>
        private readonly string _settingsFileName;

        /// <summary>
        /// Holds two kinds of entries: record fields picked in the mapping combos
        /// (GetRecordField/SetRecordField) and plain values such as connection data, login and
        /// database picks (GetRecordValue/SetRecordValue).
        /// </summary>
        private readonly SettingsMapping _settingsMapping = new SettingsMapping();
        /// <summary>
        /// Supplies the card-source field names offered in every mapping combo.
        /// </summary>
        private readonly CardSourceProperties _cards = new CardSourceProperties();

        /// <summary>
        /// Becomes true only after CmdLoginClick queries the database successfully; CmdSaveClick
        /// refuses to save until then, so the database-filled combos have been populated.
        /// </summary>
        private bool _isP2000LoginSuccess;

        /// <summary>
        /// Only localizes the window; no settings file is loaded.
        /// </summary>
        public AccessManagerUi()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>
        /// The order matters: InitData must fill the mapping and field list before
        /// WriteSettingsToUi reads them, and ToggleConnectionUi comes last because the
        /// Windows-account box is set from the loaded credentials.
        /// </summary>
        public AccessManagerUi(string settingsXml)
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);

            _settingsFileName = settingsXml;
            InitData();

            var parentProgramName = SystemUtils.GetParentProgramName();
            // The title's existing text is used as a format string whose placeholder receives the
            // parent program name; Trim removes leftover spacing.
            lblTitle.Text = string.Format(lblTitle.Text, parentProgramName).Trim();

            lblSettingsDirections.Text = UiLocalizationUtilities.Translate(
                "Map the P2000 fields to <ST> record fields.  When a record is saved in <ST>, the mapped values will be sent to the P2000 system.",
                parentProgramName, parentProgramName);

            WriteSettingsToUi();
            ToggleConnectionUi();
        }

        /// <summary>
        /// If the file cannot be loaded, the method returns early, so the mapping keeps its
        /// defaults and the advanced options control is never initialized.
        /// </summary>
        private void InitData()
        {
            var xmlDoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            if (xmlDoc == null) return;

            var xmlNode = xmlDoc.SelectSingleNode("/accessmanager/cardsourceproperties");
            if (xmlNode != null) _cards.ReadXml(new XmlNodeReader(xmlNode));

            // The mapping is read from settings/data, where Save writes it.
            xmlNode = xmlDoc.SelectSingleNode("/accessmanager/settings/data");
            if (xmlNode != null) _settingsMapping.LoadSettings(xmlNode);

            var advancedOptions = new AcsAdvancedOptions();
            // Advanced options are looked up under settings/data by their own XmlTag, the same
            // place CmdSaveClick writes advancedOptions.WriteXml().
            xmlNode = xmlDoc.SelectSingleNode("/accessmanager/settings/data/" + advancedOptions.XmlTag);
            if (xmlNode != null) advancedOptions.ReadXml(xmlNode.OuterXml);

            AdvancedOptionsControl1.InitializeControls("Johnson Controls", advancedOptions);
        }

        private void WriteSettingsToUi()
        {
            txtDBServerName.Text = _settingsMapping.GetRecordValue("DBServerName");
            txtDBUsername.Text = _settingsMapping.GetRecordValue("DBUsername");
            txtDBPassword.Password = _settingsMapping.GetRecordValue("DBPassword");
            // The Windows-account choice is not stored; it is derived as checked only when both
            // the saved DB username and password are empty.
            chkUseWindowsAccount.IsChecked = string.IsNullOrEmpty(txtDBUsername.Text) &&
                                             string.IsNullOrEmpty(txtDBPassword.Password);

            txtLoginName.Text = _settingsMapping.GetRecordValue("LoginName");
            txtPassword.Password = _settingsMapping.GetRecordValue("Password");

            // The field list is sorted so the combo choices appear in order; a null list skips
            // sorting and goes to FillComboBox as is.
            var sortedFields = _cards.CardSourceDatabaseFields;
            if (sortedFields != null) sortedFields.Sort();

            // Every mapping combo gets the same field list and preselects the record field saved
            // for its key.
            Utilities.FillComboBox(cmbID, sortedFields, _settingsMapping.GetRecordField("ID"));
            Utilities.FillComboBox(cmbFirstName, sortedFields, _settingsMapping.GetRecordField("FirstName"));
            Utilities.FillComboBox(cmbMiddleName, sortedFields, _settingsMapping.GetRecordField("MiddleName"));
            Utilities.FillComboBox(cmbLastName, sortedFields, _settingsMapping.GetRecordField("LastName"));
            Utilities.FillComboBox(cmbBadge, sortedFields, _settingsMapping.GetRecordField("Badge"));
            Utilities.FillComboBox(cmbPinCode, sortedFields, _settingsMapping.GetRecordField("PinCode"));
            Utilities.FillComboBox(cmbStartDate, sortedFields, _settingsMapping.GetRecordField("StartDate"));
            Utilities.FillComboBox(cmbEndDate, sortedFields, _settingsMapping.GetRecordField("EndDate"));
        }

        /// <summary>
        /// Text boxes are trimmed and combo texts are stored as they are; DB credentials are stored
        /// even while the Windows-account box is checked, so on reload the box comes back checked
        /// only if both were empty.
        /// </summary>
        private void ReadValuesFromUi()
        {
            _settingsMapping.SetRecordValue("DBServerName", txtDBServerName.Text.Trim());
            _settingsMapping.SetRecordValue("DBUsername", txtDBUsername.Text.Trim());
            _settingsMapping.SetRecordValue("DBPassword", txtDBPassword.Password.Trim());

            _settingsMapping.SetRecordValue("LoginName", txtLoginName.Text.Trim());
            _settingsMapping.SetRecordValue("Password", txtPassword.Password.Trim());

            _settingsMapping.SetRecordField("ID", cmbID.Text);
            _settingsMapping.SetRecordField("FirstName", cmbFirstName.Text);
            _settingsMapping.SetRecordField("MiddleName", cmbMiddleName.Text);
            _settingsMapping.SetRecordField("LastName", cmbLastName.Text);
            _settingsMapping.SetRecordField("Badge", cmbBadge.Text);
            _settingsMapping.SetRecordField("PinCode", cmbPinCode.Text);
            _settingsMapping.SetRecordField("StartDate", cmbStartDate.Text);
            _settingsMapping.SetRecordField("EndDate", cmbEndDate.Text);

            // Access group, timezone and facility code come from database lists rather than record
            // fields, so they are stored as plain values.
            _settingsMapping.SetRecordValue("AccessGrp", cmbAccessGrp.Text);
            _settingsMapping.SetRecordValue("Timezone", cmbTimezone.Text);
            _settingsMapping.SetRecordValue("FacilityCode", cmbFacilityCode.Text);
        }

        /// <summary>
        /// Collects every missing required field into one brace-delimited list and shows a single
        /// message. For example, an empty server and username with the box unchecked gives "{DB
        /// Server} {DB Username} ". With isLoginOnly set, only the DB connection fields are
        /// checked; MiddleName, PinCode, StartDate and EndDate are never required.
        /// </summary>
        private bool AreSettingsValid(bool isLoginOnly = false)
        {
            var errMsgStr = string.Empty;

            if (string.IsNullOrEmpty(txtDBServerName.Text.Trim())) errMsgStr += "{DB Server} ";
            if (!Convert.ToBoolean(chkUseWindowsAccount.IsChecked))
            {
                if (string.IsNullOrEmpty(txtDBUsername.Text.Trim())) errMsgStr += "{DB Username} ";
                if (string.IsNullOrEmpty(txtDBPassword.Password.Trim())) errMsgStr += "{DB Password} ";
            }

            if (!isLoginOnly)
            {
                // Unlike the DB fields, the P2000 login name and password are not trimmed, so
                // whitespace alone passes.
                if (string.IsNullOrEmpty(txtLoginName.Text)) errMsgStr += "{P2000 LoginName} ";
                if (string.IsNullOrEmpty(txtPassword.Password)) errMsgStr += "{P2000 Password} ";

                if (string.IsNullOrEmpty(cmbID.Text)) errMsgStr += "{ID} ";
                if (string.IsNullOrEmpty(cmbFirstName.Text)) errMsgStr += "{FirstName} ";
                if (string.IsNullOrEmpty(cmbLastName.Text)) errMsgStr += "{LastName} ";
                if (string.IsNullOrEmpty(cmbBadge.Text)) errMsgStr += "{Badge} ";

                if (string.IsNullOrEmpty(cmbAccessGrp.Text)) errMsgStr += "{AccessGrp} ";
                if (string.IsNullOrEmpty(cmbTimezone.Text)) errMsgStr += "{Timezone} ";
                if (string.IsNullOrEmpty(cmbFacilityCode.Text)) errMsgStr += "{FacilityCode} ";
            }

            if (!string.IsNullOrEmpty(errMsgStr))
            {
                errMsgStr = UiLocalizationUtilities.Translate("Please specify these required fields:") + " " + errMsgStr;

                MessageBox.Show(errMsgStr, UiLocalizationUtilities.Translate("Unable to Save"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);

                return false;
            }

            return true;
        }

        /// <summary>
        /// IsChecked is a nullable bool; Convert.ToBoolean turns null into false, which enables the
        /// credential fields.
        /// </summary>
        private void ToggleConnectionUi()
        {
            var isChecked = Convert.ToBoolean(chkUseWindowsAccount.IsChecked);

            lblDBUsername.IsEnabled = !isChecked;
            txtDBUsername.IsEnabled = !isChecked;

            lblDBPassword.IsEnabled = !isChecked;
            txtDBPassword.IsEnabled = !isChecked;
        }

        /// <summary>
        /// A blank first item lets the selection be cleared. Rows without the column are skipped
        /// and values are trimmed. Text is set last, after the items exist, so the saved value can
        /// match one of them.
        /// </summary>
        private static void FillComboBoxFromRows(ComboBox comboBox,
            IEnumerable<Dictionary<string, object>> mapRows, string column, string selectedValue)
        {
            comboBox.Items.Clear();
            var item = new ComboBoxItem { Content = "" };
            comboBox.Items.Add(item);

            foreach (var mapRow in mapRows.Where(mapRow => mapRow.ContainsKey(column)))
            {
                item = new ComboBoxItem { Content = Convert.ToString(mapRow[column]).Trim() };
                comboBox.Items.Add(item);
            }

            comboBox.Text = selectedValue;
        }

        /// <summary>
        /// Flattens every value of every row (all eight code columns) into integers and keeps
        /// distinct non-negative ones. It returns them sorted as single-column "FacilityCode" rows.
        /// For example, rows {1, 5, 0, -1, …} and {5, 3, …} become 0, 1, 3, 5.
        /// </summary>
        private static Dictionary<string, object>[] RejiggerFacilityCode(
            IEnumerable<Dictionary<string, object>> amapFacilityCode)
        {
            // Zero is seeded into both collections, so it is always present and first after
            // sorting, and it is never added twice.
            var hashSetFacilityCode = new HashSet<int> { 0 };
            var distinctIntegers = new List<int> { 0 };

            foreach (var facilityCode in amapFacilityCode.SelectMany(mapFacilityCode => mapFacilityCode.Select(
                keyValuePair => Convert.ToInt32(keyValuePair.Value)).Where(
                    facilityCode => facilityCode >= 0 && !hashSetFacilityCode.Contains(facilityCode))))
            {
                hashSetFacilityCode.Add(facilityCode);
                distinctIntegers.Add(facilityCode);
            }

            var rows = new List<Dictionary<string, object>>();
            distinctIntegers.Sort();
            foreach (var facilityCode in distinctIntegers)
            {
                var dict = new Dictionary<string, object>();
                dict["FacilityCode"] = facilityCode;
                rows.Add(dict);
            }
            return rows.ToArray();
        }

        /// <summary>
        /// Checks only the connection fields, opens the database with a wait cursor, and runs the
        /// three list queries. It reports failures by result code, and on success fills the three
        /// combos and marks the login as done.
        /// </summary>
        private void CmdLoginClick(object sender, RoutedEventArgs e)
        {
            if (!AreSettingsValid(true)) return;

            var cursor = Cursor;
            Cursor = Cursors.Wait;

            var result = new CommandResult();
            var successFlag = false;

            Dictionary<string, object>[] accessGrpRows = null;
            Dictionary<string, object>[] timezoneRows = null;
            Dictionary<string, object>[] facilityCodeRows = null;

            using (var dbAccess = new DatabaseAccess(result))
            {
                var isCheckWindowsUser = Convert.ToBoolean(chkUseWindowsAccount.IsChecked);
                // With the Windows account in use, null credentials are passed to
                // GetConnectString; otherwise the trimmed username and password are passed.
                dbAccess.ConnectString = DatabaseAccess.GetConnectString(
                    txtDBServerName.Text.Trim(), "pegasys",
                    isCheckWindowsUser ? null : txtDBUsername.Text.Trim(),
                    isCheckWindowsUser ? null : txtDBPassword.Password.Trim());

                successFlag = dbAccess.Open();
                if (successFlag)
                {
                    accessGrpRows = dbAccess.GetRows("SELECT ag_name FROM accgroup");
                    timezoneRows = dbAccess.GetRows("SELECT tz_name FROM timezone");
                    // UNION removes only duplicate whole rows across site and terminal_ck;
                    // duplicates of single codes are removed later in RejiggerFacilityCode.
                    facilityCodeRows = dbAccess.GetRows(
                        @"SELECT s_site_codes_0, s_site_codes_1, s_site_codes_2, s_site_codes_3, s_site_codes_4, s_site_codes_5, s_site_codes_6, s_site_codes_7
                      FROM [site]
                      UNION
                      SELECT tp_fac_code_0, tp_fac_code_1, tp_fac_code_2, tp_fac_code_3,tp_fac_code_4,tp_fac_code_5,tp_fac_code_6,tp_fac_code_7
                      FROM [terminal_ck]");
                }
            }
            // The cursor is restored only after the DatabaseAccess is disposed and before any
            // message box is shown.
            Cursor = cursor;

            var caption = UiLocalizationUtilities.Translate("Login to Johnson P2000 Server");
            if (!successFlag)
            {
                string errorMsgStr;
                // DatabaseAccess records the failure in result; only Unauthorized and
                // ConnectionTimeout get specific messages.
                switch (result.ResultCode)
                {
                    case AcsCommandResultCodes.Unauthorized:
                        errorMsgStr = UiLocalizationUtilities.Translate("Login failed: check username and password");
                        break;
                    case AcsCommandResultCodes.ConnectionTimeout:
                        errorMsgStr = UiLocalizationUtilities.Translate("Unable to contact server: check server name");
                        break;
                    default:
                        errorMsgStr = UiLocalizationUtilities.Translate("Login failed: reason unknown");
                        break;
                }

                MessageBox.Show(errorMsgStr, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // rejigger FacilityCodeRows
            facilityCodeRows = RejiggerFacilityCode(facilityCodeRows);

            // The selections come from the saved mapping, not the current combo text, so logging
            // in again resets them to the last saved values.
            FillComboBoxFromRows(cmbAccessGrp, accessGrpRows, "ag_name", _settingsMapping.GetRecordValue("AccessGrp"));
            FillComboBoxFromRows(cmbTimezone, timezoneRows, "tz_name", _settingsMapping.GetRecordValue("Timezone"));
            FillComboBoxFromRows(cmbFacilityCode, facilityCodeRows, "FacilityCode", _settingsMapping.GetRecordValue("FacilityCode"));

            _isP2000LoginSuccess = true;
            MessageBox.Show(UiLocalizationUtilities.Translate("Login successful"), caption, MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Keeps the DB credential fields enabled or disabled in step with the checkbox.
        /// </summary>
        private void ChkUseWindowsAccountChecked(object sender, RoutedEventArgs e)
        {
            ToggleConnectionUi();
        }

        /// <summary>
        /// The checks run in order: login flag, full validation, then copying the UI into the
        /// mapping. Only then is the new file built, with settings/data holding the mapping
        /// followed by the advanced options, which matches the paths InitData reads.
        /// </summary>
        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            if (!_isP2000LoginSuccess)
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("You must log into the database before saving"),
                    UiLocalizationUtilities.Translate("Unable to Save"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);

                return;
            }

            if (!AreSettingsValid()) return;

            ReadValuesFromUi();

            var advancedOptions = AdvancedOptionsControl1.GetAdvancedOptions();
            // The file's cardsourceproperties element, which InitData reads, is written back
            // unchanged.
            var existingDoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            // If the existing file cannot be loaded, the cardsourceproperties element is left out
            // of the new file.
            var cardsNode = existingDoc == null ? null : existingDoc.SelectSingleNode("/accessmanager/cardsourceproperties");

            var newSettingsXml = "<accessmanager><settings><data>" +
                                 _settingsMapping.ToSettingsXml() + advancedOptions.WriteXml() +
                                 "</data></settings>" +
                                 (cardsNode != null ? cardsNode.OuterXml : string.Empty) + "</accessmanager>";


            // Indents the XML and drops the declaration before it is written.
            newSettingsXml = XmlUtilities.ReformatXml(newSettingsXml,
                new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });

            try
            {
                // If reformatting returns an empty string, nothing is written, but the window
                // still closes with DialogResult true.
                if (!string.IsNullOrEmpty(newSettingsXml))
                    File.WriteAllText(_settingsFileName, newSettingsXml);
            }
            catch (Exception exception)
            {
                // A failed write is shown and the window stays open with the changes.
                exception.HandleException();
                MessageBox.Show(exception.Message, lblTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Setting DialogResult true makes ShowDialog return true to the caller; Cancel and
            // Exit close without it, so ShowDialog returns false.
            DialogResult = true;
            Close();
        }

        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes only when ShowCloseAccessManagerMessage returns true; Cancel closes without
        /// asking.
        /// </summary>
        public void ExitApp()
        {
            if (Base.Localization.ShowCloseAccessManagerMessage()) Close();
        }

        /// <summary>
        /// Lets the custom title bar move the window; DragMove must be called while the left button
        /// is down.
        /// </summary>
        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Exit goes through ExitApp, so it uses the same close check.
        /// </summary>
        private void CmdExitClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }
    }
}
