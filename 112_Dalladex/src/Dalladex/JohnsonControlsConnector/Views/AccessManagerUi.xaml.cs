/*
 * Settings editor for this connector. The constructor takes the settings file path from the
 * command line, loads the card-source properties, the field mapping and the advanced options, and
 * copies them into the controls. Login connects to the database and fills the access group, time
 * zone and facility code lists. Save is refused until a login has succeeded; it then validates,
 * reads the controls back into the mapping, writes the rebuilt XML over the settings file and
 * shuts the application down. Cancel asks for confirmation before shutting down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Dalladex.AccessConnector.Base;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Base.Views;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.JohnsonControlsConnector.Properties;

namespace Dalladex.JohnsonControlsConnector.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : IAccessManagerUi
    {
        /// <summary>
        /// Third command-line argument, since element 0 is the program path; with fewer arguments
        /// it is empty, and InitData then loads nothing because the file check fails.
        /// </summary>
        private readonly string _settingsFileName;
        private readonly SettingsMapping _settingsMapping = new SettingsMapping();
        private readonly CardSourceProperties _cards = new CardSourceProperties();
        /// <summary>
        /// Set only by a successful login and never cleared, so a later failed login still leaves
        /// saving allowed.
        /// </summary>
        private bool _isP2000LoginSuccess = false;

        public AccessManagerUi()
        {
            InitializeComponent();

            var arrArgs = Environment.GetCommandLineArgs();
            _settingsFileName = arrArgs.Length > 2 ? arrArgs[2] : string.Empty;
            InitData();

            var parentName = SystemUtils.GetParentProgramName();
            // Any {0} in the label texts defined in the markup is replaced with the parent
            // program's name.
            lblTitle.Text = string.Format(lblTitle.Text, parentName).Trim();
            lblSettingsDirections.Text = string.Format(lblSettingsDirections.Text, parentName);

            // Runs after InitData so the mapping is loaded, and ToggleConnectionUi runs after it
            // so the credential boxes match the checkbox it set.
            WriteSettingsToUi();
            ToggleConnectionUi();
        }

        private void InitData()
        {
            var settingsDoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            if (settingsDoc != null)
            {
                _cards.ReadXml(settingsDoc.SelectSingleNode("/accessmanager/cardsourceproperties")?.OuterXml);

                var node = settingsDoc.SelectSingleNode("/accessmanager/settings/data");
                _settingsMapping.LoadSettings(node);

                // advanced options
                var acsAdvancedOptions = new AcsAdvancedOptions();
                // The advanced options are a child of settings/data under the options object's own
                // tag; when that element is absent, the new object's defaults go to the control.
                node = settingsDoc.SelectSingleNode("/accessmanager/settings/data/" + acsAdvancedOptions.XmlTag);
                if (node != null)
                {
                    acsAdvancedOptions.ReadXml(node.OuterXml);
                }

                advancedOptionsControl1.InitializeControls("Johnson Controls", acsAdvancedOptions);
            }
        }

        private void WriteSettingsToUi()
        {
            // database settings
            txtDBServerName.Text = _settingsMapping.GetRecordValue("DBServerName");
            txtDBUsername.Text = _settingsMapping.GetRecordValue("DBUsername");
            txtDBPassword.Password = _settingsMapping.GetRecordValue("DBPassword");
            // Whether to use the Windows account is not stored; it is inferred as checked only
            // when both the stored database user name and password are empty.
            chkUseWindowsAccount.IsChecked = string.IsNullOrEmpty(txtDBUsername.Text) && string.IsNullOrEmpty(txtDBPassword.Password);

            txtLoginName.Text = _settingsMapping.GetRecordValue("LoginName");
            txtPassword.Password = _settingsMapping.GetRecordValue("Password");

            // mapping settings
            Utilities.FillComboBox(cmbID, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("ID"));
            Utilities.FillComboBox(cmbFirstName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("FirstName"));
            Utilities.FillComboBox(cmbMiddleName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("MiddleName"));
            Utilities.FillComboBox(cmbLastName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("LastName"));
            Utilities.FillComboBox(cmbBadge, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("Badge"));
            Utilities.FillComboBox(cmbPinCode, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("PinCode"));
            Utilities.FillComboBox(cmbStartDate, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("StartDate"));
            Utilities.FillComboBox(cmbEndDate, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("EndDate"));
        }

        private void ReadValuesFromUi()
        {
            // database settings
            _settingsMapping.SetRecordValue("DBServerName", txtDBServerName.Text.Trim());
            _settingsMapping.SetRecordValue("DBUsername", txtDBUsername.Text.Trim());
            // The database user name and password are saved from their boxes even when the Windows
            // account box is checked.
            _settingsMapping.SetRecordValue("DBPassword", txtDBPassword.Password.Trim());

            _settingsMapping.SetRecordValue("LoginName", txtLoginName.Text.Trim());
            _settingsMapping.SetRecordValue("Password", txtPassword.Password.Trim());

            // mapping settings
            _settingsMapping.SetRecordField("ID", cmbID.Text);
            _settingsMapping.SetRecordField("FirstName", cmbFirstName.Text);
            _settingsMapping.SetRecordField("MiddleName", cmbMiddleName.Text);
            _settingsMapping.SetRecordField("LastName", cmbLastName.Text);
            _settingsMapping.SetRecordField("Badge", cmbBadge.Text);
            _settingsMapping.SetRecordField("PinCode", cmbPinCode.Text);
            _settingsMapping.SetRecordField("StartDate", cmbStartDate.Text);
            _settingsMapping.SetRecordField("EndDate", cmbEndDate.Text);
            // These three hold values chosen from the database lists, so they are stored as record
            // values rather than as field mappings.
            _settingsMapping.SetRecordValue("AccessGrp", cmbAccessGrp.Text);
            _settingsMapping.SetRecordValue("Timezone", cmbTimezone.Text);
            _settingsMapping.SetRecordValue("FacilityCode", cmbFacilityCode.Text);
        }

        /// <summary>
        /// Gathers the label of every missing entry into one string, such as "{DB Server} {DB
        /// Username} ", and shows them all in a single warning. With isLoginOnly, only the database
        /// connection entries are checked. Middle name, PIN code and start and end dates are never
        /// required.
        /// </summary>
        private bool AreSettingsValid(bool isLoginOnly = false)
        {
            var stringErrors = string.Empty;
            
            if (string.IsNullOrEmpty(txtDBServerName.Text.Trim()))
            {
                stringErrors += "{DB Server} ";
            }

            // Convert.ToBoolean turns a null IsChecked into false, so an indeterminate box
            // requires credentials.
            if (!Convert.ToBoolean(chkUseWindowsAccount.IsChecked))
            {
                if (string.IsNullOrEmpty(txtDBUsername.Text.Trim()))
                {
                    stringErrors += "{DB Username} ";
                }

                if (string.IsNullOrEmpty(txtDBPassword.Password.Trim()))
                {
                    stringErrors += "{DB Password} ";
                }
            }

            if (!isLoginOnly)
            {
                if (string.IsNullOrEmpty(txtLoginName.Text))
                {
                    stringErrors += "{P2000 LoginName} ";
                }

                if (string.IsNullOrEmpty(txtPassword.Password))
                {
                    stringErrors += "{P2000 Password} ";
                }

                if (string.IsNullOrEmpty(cmbID.Text))
                {
                    stringErrors += "{ID} ";
                }

                if (string.IsNullOrEmpty(cmbFirstName.Text))
                {
                    stringErrors += "{FirstName} ";
                }

                if (string.IsNullOrEmpty(cmbLastName.Text))
                {
                    stringErrors += "{LastName} ";
                }

                if (string.IsNullOrEmpty(cmbBadge.Text))
                {
                    stringErrors += "{Badge} ";
                }

                if (string.IsNullOrEmpty(cmbAccessGrp.Text))
                {
                    stringErrors += "{AccessGrp} ";
                }

                if (string.IsNullOrEmpty(cmbTimezone.Text))
                {
                    stringErrors += "{Timezone} ";
                }

                if (string.IsNullOrEmpty(cmbFacilityCode.Text))
                {
                    stringErrors += "{FacilityCode} ";
                }
            }

            if (!string.IsNullOrEmpty(stringErrors))
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.StringMissingMessage, stringErrors),
                    Properties.Resources.StringUnableToSaveCaption,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);

                return false;
            }

            return true;
        }

        private void ToggleConnectionUi()
        {
            var useWindowsAccount = Convert.ToBoolean(chkUseWindowsAccount.IsChecked);

            lblDBUsername.IsEnabled = !useWindowsAccount;
            txtDBUsername.IsEnabled = !useWindowsAccount;

            lblDBPassword.IsEnabled = !useWindowsAccount;
            txtDBPassword.IsEnabled = !useWindowsAccount;
        }

        /// <summary>
        /// The empty first item lets the user pick no value. Rows without the column are skipped,
        /// and setting Text afterwards restores the stored choice.
        /// </summary>
        private void FillComboBoxFromRows(ComboBox comboBox, Dictionary<string, object>[] mapRows, string column, string selectedValue)
        {
            comboBox.Items.Clear();
            comboBox.Items.Add(new ComboBoxItem { Content = "" });

            foreach (var row in mapRows)
            {
                if (row.ContainsKey(column))
                {
                    comboBox.Items.Add(new ComboBoxItem { Content = Convert.ToString(row[column]).Trim() });
                }
            }

            comboBox.Text = selectedValue;
        }

        /// <summary>
        /// Flattens every value in every row into distinct non-negative integers, always including
        /// 0, sorted, as one-column rows under "FacilityCode" that FillComboBoxFromRows can read.
        /// For example, rows {3, 0, -1, 5} and {5, 2} give 0, 2, 3, 5.
        /// </summary>
        private Dictionary<string, object>[] RejiggerFacilityCode(Dictionary<string, object>[] amapFacilityCode)
        {
            // The set rejects duplicates and the list keeps the values for sorting; both start
            // with 0 so 0 is always offered.
            var set = new HashSet<int>() { 0 };
            var lst = new List<int>() { 0 };
            int fc;
            foreach (Dictionary<string, object> dict in amapFacilityCode)
            {
                foreach (KeyValuePair<string, object> item in dict)
                {
                    fc = Convert.ToInt32(item.Value);
                    if (fc >= 0 && !set.Contains(fc))
                    {
                        set.Add(fc);
                        lst.Add(fc);
                    }
                }
            }
            var rows = new List<Dictionary<string, object>>();
            lst.Sort();
            Dictionary<string, object> newdict;
            foreach (var facility in lst) {
                newdict = new Dictionary<string, object>();
                newdict["FacilityCode"] = facility;
                rows.Add(newdict);
            }
            return rows.ToArray();
        }
        private void CmdLoginClick(object sender, RoutedEventArgs e)
        {
            // A login needs only the database connection entries; the remaining checks wait until
            // save.
            var isLoginOnly = true;
            if (!AreSettingsValid(isLoginOnly))
            {
                return;
            }

            var cursor = Cursor;
            Cursor = Cursors.Wait;

            var commandResult = new CommandResult();
            Dictionary<string, object>[] mapAccessGroup = null;
            Dictionary<string, object>[] mapTimezone = null;
            Dictionary<string, object>[] mapFacilityCode = null;
            bool result;
            // The using block closes the database access before the lists are filled and any
            // message box is shown.
            using (var databaseAccess = new DatabaseAccess(commandResult))
            {
                var useWindowsAccount = Convert.ToBoolean(chkUseWindowsAccount.IsChecked);
                // A fixed database name is used, and with the Windows account box checked, null is
                // passed for the user name and password.
                databaseAccess.ConnectString = DatabaseAccess.GetConnectString(
                    txtDBServerName.Text.Trim(),
                    "pegasys",
                    useWindowsAccount ? null : txtDBUsername.Text.Trim(),
                    useWindowsAccount ? null : txtDBPassword.Password.Trim());

                result = databaseAccess.Open();
                if (result)
                {
                    mapAccessGroup = databaseAccess.GetRows("SELECT ag_name FROM accgroup");
                    mapTimezone = databaseAccess.GetRows("SELECT tz_name FROM timezone");
                    // Reads eight site code columns and eight terminal facility code columns;
                    // UNION drops duplicate rows, and because RejiggerFacilityCode ignores column
                    // names, both sources merge into one list.
                    mapFacilityCode = databaseAccess.GetRows(
                      @"SELECT s_site_codes_0, s_site_codes_1, s_site_codes_2, s_site_codes_3, s_site_codes_4, s_site_codes_5, s_site_codes_6, s_site_codes_7
                      FROM [site]
                      UNION
                      SELECT tp_fac_code_0, tp_fac_code_1, tp_fac_code_2, tp_fac_code_3,tp_fac_code_4,tp_fac_code_5,tp_fac_code_6,tp_fac_code_7
                      FROM [terminal_ck]");
                }
            }

            Cursor = cursor;

            var caption = Properties.Resources.StringLoginCaption;
            if (!result)
            {
                string message;
                // Unauthorized and connection timeout each get their own message, and every other
                // failure code gets the general failure text.
                if (commandResult.ResultCode == AcsCommandResultCodes.Unauthorized)
                {
                    
                    message = Properties.Resources.StringLoginFailedCredentails;
                }
                else if (commandResult.ResultCode == AcsCommandResultCodes.ConnectionTimeout)
                {
                   
                    message = Properties.Resources.StringLoginFailedServer;
                }
                else
                {
                    message = Properties.Resources.StringLoginFailed;
                }

                MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            // Must run before the facility code list is filled, because that call looks for the
            // "FacilityCode" column.
            mapFacilityCode = RejiggerFacilityCode(mapFacilityCode);
            // The preselected values come from the settings loaded at startup, since the controls
            // are read back into the mapping only on save.
            FillComboBoxFromRows(cmbAccessGrp, mapAccessGroup, "ag_name", _settingsMapping.GetRecordValue("AccessGrp"));
            FillComboBoxFromRows(cmbTimezone, mapTimezone, "tz_name", _settingsMapping.GetRecordValue("Timezone"));
            FillComboBoxFromRows(cmbFacilityCode, mapFacilityCode, "FacilityCode", _settingsMapping.GetRecordValue("FacilityCode"));
            
            _isP2000LoginSuccess = true;

            MessageBox.Show(Properties.Resources.StringLoginSuccess, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void ChkUseWindowsAccountChecked(object sender, RoutedEventArgs e)
        {
            ToggleConnectionUi();
        }

        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            if (!_isP2000LoginSuccess)
            {
                MessageBox.Show(string.Format(Properties.Resources.StringMustLoginMessage),
                    Properties.Resources.StringUnableToSaveCaption,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return;
            }

            // Validate 
            var isLoginOnly = false;
            if (!AreSettingsValid(isLoginOnly))
            {
                return;
            }

            ReadValuesFromUi();
            var acsAdvancedOptions = advancedOptionsControl1.GetAdvancedOptions();
            // The file's cardsourceproperties element, which InitData reads, is written back
            // unchanged.
            var existingDoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            // Null when the file is missing or does not parse, and then no cardsourceproperties
            // element is written.
            var cardsNode = existingDoc?.SelectSingleNode("/accessmanager/cardsourceproperties");

            var sb = new StringBuilder();

            // accessmanager settings
            sb.Append("<accessmanager><settings><data>");
            sb.Append(_settingsMapping.ToSettingsXml());

            sb.Append(acsAdvancedOptions.WriteXml());
            sb.Append("</data></settings>");
            if (cardsNode != null)
            {
                sb.Append(cardsNode.OuterXml);
            }
            sb.Append("</accessmanager>");

            // Parsing and rewriting with indentation also checks that the joined fragments form
            // well-formed XML; if they do not, the result is empty and the write below is skipped.
            var settingsXml = XmlUtilities.ReformatXml(sb.ToString(), new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });
            try
            {
                if (!string.IsNullOrEmpty(settingsXml))
                {
                    // Replaces the whole settings file with the rebuilt document.
                    File.WriteAllText(_settingsFileName, settingsXml);
                }
            }
            catch (Exception ex)
            {
                // A failed write is shown and the application stays open with the changes.
                ex.HandleException();
                MessageBox.Show(ex.Message, lblTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // A failed write returns above, so the application closes only when the write did
            // not fail (or was skipped because the XML did not parse).
            Application.Current.Shutdown();
        }

        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }

        public void ExitApp()
        {
            var message = Properties.Resources.StringWarnOnClose;
            var caption = Properties.Resources.StringAbandonChanges;
            // Choosing No leaves the window open with its edits intact.
            var result = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                Application.Current.Shutdown();
            }
        }
    }
}
