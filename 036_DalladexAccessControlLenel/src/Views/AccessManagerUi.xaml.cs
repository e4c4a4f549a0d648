/*
 * Lets a user configure and test a link between the host program and a Lenel server: connection
 * details, badge type, access level and field mappings are loaded from a settings file into the
 * window, edited, validated, and written back on save. Login runs on a BackgroundWorker.
 * LoginToLenelServer reads and checks the connection fields, disables the UI and starts the
 * worker. DoWork logs in and fetches card types and access levels into shared lists,
 * ProgressChanged drives the status bar, and RunWorkerCompleted refills the combo boxes from those
 * lists and restores the UI. The debug buttons send add, modify and delete visitor commands built
 * from test text boxes and show the resulting XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Base.Views;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Lenel.Views
{
    /// <summary>
    ///     Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : Window, IAccessManagerUi
    {
        #region private variable declarations

        /// <summary>
        /// Runs the login and the card type and access level lookups off the UI thread. It is only
        /// configured in the settings constructor, so the parameterless constructor leaves it
        /// without handlers.
        /// </summary>
        private readonly BackgroundWorker _loginToLenelServerWorker = new BackgroundWorker();
        /// <summary>
        /// Path passed to the settings constructor. It is loaded into DriverManager there and
        /// written back to by CmdSaveClick.
        /// </summary>
        private readonly string _settingsFileName;
        /// <summary>
        /// Badge types returned by the server. The list stays empty until a login succeeds, so the
        /// combo box falls back to the saved value. It is replaced on the worker thread and read on
        /// the UI thread after completion.
        /// </summary>
        private List<string> _lenelCardTypes = new List<string>();
        /// <summary>
        /// Access levels returned by the server, with the same lifecycle as _lenelCardTypes.
        /// </summary>
        private List<string> _lenelAccessLevels = new List<string>();
        /// <summary>
        /// Cursor saved by LoginToLenelServer before it shows the wait cursor, and restored by
        /// RunWorkerCompleted.
        /// </summary>
        private Cursor _originalCursor;

        #endregion

        #region class constructors

        /// <summary>
        /// Only builds and localizes the window; it loads no settings and leaves the login worker
        /// unwired.
        /// </summary>
        public AccessManagerUi()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>
        /// The order matters: the settings file must be loaded into DriverManager before the Write
        /// methods copy its values into the controls. At this point both server lists are still
        /// empty, so the badge and access level boxes show only the saved values.
        /// </summary>
        public AccessManagerUi(string settingsXml)
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);

            //--------------------- login to lenel server setup -------------------------
            _loginToLenelServerWorker.WorkerReportsProgress = true;
            // Cancellation is enabled, but DoWork never checks CancellationPending, so a login
            // that has started always runs to the end.
            _loginToLenelServerWorker.WorkerSupportsCancellation = true;
            _loginToLenelServerWorker.DoWork += LoginToLenelServerDoWork;
            _loginToLenelServerWorker.ProgressChanged += LoginToLenelServerProgressChanged;
            _loginToLenelServerWorker.RunWorkerCompleted += LoginToLenelServerRunWorkerCompleted;

            //--------------------- initialize the xml settings ui -------------------------
            _settingsFileName = settingsXml; // save the settings file name for saving
            // Every later read of DriverManager.Instance.Settings in this window works on the
            // values this call loads.
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);
            var parentApp = SystemUtils.GetParentProgramName();

            // The title pairs the host program's name, as reported by SystemUtils, with Lenel.
            lblTitle.Text = parentApp + " <--> Lenel";

            // parentApp is passed twice as arguments to the translated directions text.
            lblSettingsDirections.Text = UiLocalizationUtilities.Translate(
                "Select the Lenel Badge Type and Access Level that cardholders will be assigned and map the Lenel group fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the Lenel server.",
                parentApp, parentApp);

            // The label combines the host program name, the card source name and the translated
            // word for fields.
            lblLobbyTrackFields.Content = parentApp + " " + DriverManager.Instance.CardSourceProps.CardSourceName +
                                          " " + UiLocalizationUtilities.Translate("Fields");

            // Connection values go in first. ToggleConnectionUi, called below, reads the Windows
            // account checkbox that this call sets.
            WriteValuesToConnectionUi();
            WriteValuesToFieldMappingUi();

            // The advanced options control gets the loaded options here, and ReadValuesFromUi
            // reads them back through GetAdvancedOptions.
            AdvancedOptionsControl1.InitializeControls("Lenel", DriverManager.Instance.Settings.AdvancedOptions);

            // Sets the credential fields' enabled state to match the loaded checkbox value before
            // the user interacts.
            ToggleConnectionUi();
        }

        #endregion

        #region public methods

        /// <summary>
        ///     The UI has been closed from outside (such as LobbyTrack selecting the 'X' button on the form).
        /// </summary>
        public void ExitApp()
        {
            // The window closes only when the localization helper returns true; otherwise it stays
            // open.
            if (Dalladex.AccessControl.Base.Localization.ShowCloseAccessManagerMessage())
            {
                Close();
            }
        }

        #endregion

        #region login to server background worker methods

        /// <summary>
        ///     Handle the main body of work for connecting to the Lenel server.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void LoginToLenelServerDoWork(object sender, DoWorkEventArgs e)
        {
            // If the sender is not a BackgroundWorker, nothing can be reported, so the method
            // returns with no status shown.
            var worker = sender as BackgroundWorker;
            if (worker == null)
            {
                return;
            }

            // No status text is passed, so ProgressChanged only moves the bar and leaves the label
            // as it is.
            worker.ReportProgress(10);

            // declare the result type so we can determine exactly what error occurred.
            AcsCommandResultCodes loginResultCode = DriverManager.Instance.Login();

            // parse the result to determine the error message
            if (loginResultCode == AcsCommandResultCodes.ConnectionTimeout)
            {
                // Each failure path reports 100 percent with its message, then sleeps on the
                // worker thread. The message stays visible because RunWorkerCompleted hides the
                // status panel.
                worker.ReportProgress(100, UiLocalizationUtilities.Translate("Unable to contact server, check server name"));
                // sleep so the user can see the error message
                System.Threading.Thread.Sleep(4000);
                return;
            }

            // Unauthorized is tested after ConnectionTimeout. Any other result that is not Success
            // falls through to the generic message below.
            if (loginResultCode == AcsCommandResultCodes.Unauthorized)
            {
                worker.ReportProgress(100, UiLocalizationUtilities.Translate("Unable to login to server, check user name and password"));
                // sleep so the user can see the error message
                System.Threading.Thread.Sleep(4000);
                return;
            }

            // When the method returns early here, the two lists keep their earlier contents, and
            // RunWorkerCompleted refills the boxes from them.
            if (loginResultCode != AcsCommandResultCodes.Success)
            {
                worker.ReportProgress(100, UiLocalizationUtilities.Translate("An unknown error occured, see log file for details"));
                // sleep so the user can see the error message
                System.Threading.Thread.Sleep(4000);
                return;
            }

            worker.ReportProgress(25, UiLocalizationUtilities.Translate("Login successful..."));
            // These short sleeps only pace the status messages; the data requests start after the
            // second one.
            System.Threading.Thread.Sleep(500);

            worker.ReportProgress(50, UiLocalizationUtilities.Translate("Retrieving data..."));
            System.Threading.Thread.Sleep(500);
            // Both lists are replaced on the worker thread. RunWorkerCompleted reads them only
            // after DoWork has finished.
            _lenelCardTypes = DriverManager.Instance.GetLenelCardTypes();
            _lenelAccessLevels = DriverManager.Instance.GetLenelAccessLevels();
            string finalStatus;
            // A missing badge type list takes priority. If both lists are empty, only the badge
            // type message is shown.
            if (_lenelCardTypes.Count < 1)
            {
                finalStatus = UiLocalizationUtilities.Translate("Unable to retrieve Lenel Badge Types");
            }
            else if (_lenelAccessLevels.Count < 1)
            {
                finalStatus = UiLocalizationUtilities.Translate("Unable to retrieve Lenel Access Levels");
            }
            else
            {
                finalStatus = UiLocalizationUtilities.Translate("Success");
            }

            worker.ReportProgress(100, finalStatus);
            // Holds the final status on screen for a second before completion hides the panel.
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        ///     Complete the login work.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Completed arguments</param>
        private void LoginToLenelServerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork appears here as e.Error. Even then the UI is restored
            // below, so the window never stays disabled.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, UiLocalizationUtilities.Translate("Error"));
            }

            panLenelConnectionStatus.Visibility = Visibility.Hidden;
            // Refilling rebuilds both boxes from the lists the worker produced. It keeps the saved
            // selections when those values match an item.
            FillLenelCardTypesBox();
            FillLenelAccessLevelsBox();
            LenelControl.IsEnabled = true;
            progressBar.Value = 0;
            Cursor = _originalCursor;
            // The settings tab is selected only when both lists came back non-empty. Otherwise the
            // user stays on the current tab to see what failed.
            tabSettings.IsSelected = _lenelCardTypes.Count > 0 && _lenelAccessLevels.Count > 0;
        }

        /// <summary>
        /// Runs on the UI thread, so controls can be updated directly.
        /// </summary>
        private void LoginToLenelServerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            // The cast is a null-safe conversion when no state was passed. For example,
            // ReportProgress(10) gives a null UserState, so only the bar moves to 10. Every shown
            // call passes either a string or nothing.
            if (!string.IsNullOrEmpty((string) e.UserState))
            {
                lblProgressBar.Content = e.UserState.ToString();
            }
        }

        #endregion

        #region private methods

        /// <summary>
        ///     Toggle the enable status of the controls on the connection UI.
        /// </summary>
        private void ToggleConnectionUi()
        {
            // Convert.ToBoolean of a null IsChecked gives false, so an indeterminate checkbox
            // counts as unchecked and the credential fields stay enabled.
            bool useCurrentUser = Convert.ToBoolean(chkUseWindowsAccount.IsChecked);
            lblUsername.IsEnabled = !useCurrentUser;
            txtUsername.IsEnabled = !useCurrentUser;
            lblPassword.IsEnabled = !useCurrentUser;
            txtPassword.IsEnabled = !useCurrentUser;
        }

        /// <summary>
        ///     Pass the username and password to the Lenel login service.
        /// </summary>
        private void LoginToLenelServer()
        {
            // The typed values must reach DriverManager first, because AreConnectionSettingsValid
            // checks DriverManager's settings rather than the controls.
            ReadLoginSettingsFromUi();

            // When validation fails, nothing is disabled or started; the validator has already
            // shown its own message.
            if (!AreConnectionSettingsValid())
            {
                return;
            }

            // The current cursor is saved before the wait cursor is set, so RunWorkerCompleted can
            // restore whatever was in use.
            _originalCursor = Cursor;
            Cursor = Cursors.Wait;
            // LenelControl stays disabled until RunWorkerCompleted sets it back to enabled.
            LenelControl.IsEnabled = false;

            lblProgressBar.Content = UiLocalizationUtilities.Translate("Attempting to contact Lenel server...");
            panLenelConnectionStatus.Visibility = Visibility.Visible;
            // DoWork does not read the argument passed here.
            _loginToLenelServerWorker.RunWorkerAsync(this);
        }

        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            // All controls are copied into DriverManager before validation, so AreSettingsValid
            // checks what will be written.
            ReadValuesFromUi();
            if (!AreSettingsValid())
            {
                return;
            }
            // Runs only after validation passes, so an invalid configuration is never written to
            // the settings file.
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);

            // DialogResult can only be set on a window opened with ShowDialog, and setting it also
            // closes such a window.
            if (Dalladex.AccessControl.Base.Localization.ShowSettingsSavedMessage())
            {
                DialogResult = true;
                Close();
            }
        }

        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            // Closes without reading the controls, so edits are not written back to DriverManager
            // settings or to the file.
            Close();
        }

        #region Read/Write Settings To/From Ui

        /// <summary>
        ///     Reads the current driver settings, writes values to access manager login controls.
        /// </summary>
        private void WriteValuesToConnectionUi()
        {
            // Copies the four connection values from the loaded settings into their controls.
            txtServerName.Text = DriverManager.Instance.Settings.ConnectionSettings.ServerName;
            chkUseWindowsAccount.IsChecked = DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUsersCredentials;
            txtUsername.Text = DriverManager.Instance.Settings.ConnectionSettings.Username;
            txtPassword.Password = DriverManager.Instance.Settings.ConnectionSettings.Password;
        }

        /// <summary>
        ///     Reads the current driver settings, writes values to access manager access manager combo boxes and controls.
        /// </summary>
        private void WriteValuesToFieldMappingUi()
        {
            // The badge type and access level boxes are filled from the server lists when present,
            // otherwise from the saved values.
            FillLenelCardTypesBox();
            FillLenelAccessLevelsBox();

            // The host's field names are the choices for every mapping combo box below.
            var driverFields = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;
            if (driverFields != null)
            {
                // A null field list skips sorting and is still passed to FillComboBox.
                driverFields.Sort();
            }

            // Each combo box receives the full field list plus the field currently mapped for that
            // property.
            Utilities.FillComboBox(cmbRecordId, driverFields, DriverManager.Instance.Settings.FieldMappings.LenelRecordId);
            Utilities.FillComboBox(cmbCardNumber, driverFields, DriverManager.Instance.Settings.FieldMappings.CardNumber);
            Utilities.FillComboBox(cmbFirstName, driverFields, DriverManager.Instance.Settings.FieldMappings.FirstName);
            Utilities.FillComboBox(cmbMiddleName, driverFields, DriverManager.Instance.Settings.FieldMappings.MiddleName);
            Utilities.FillComboBox(cmbLastName, driverFields, DriverManager.Instance.Settings.FieldMappings.LastName);
            Utilities.FillComboBox(cmbSocialSecurityNumber, driverFields, DriverManager.Instance.Settings.FieldMappings.SocialSecurityNumber);
            Utilities.FillComboBox(cmbEnableDate, driverFields, DriverManager.Instance.Settings.FieldMappings.EnableDate);
            Utilities.FillComboBox(cmbExpirationDate, driverFields, DriverManager.Instance.Settings.FieldMappings.ExpirationDate);
            Utilities.FillComboBox(cmbPIN, driverFields, DriverManager.Instance.Settings.FieldMappings.Pin);
        }

        /// <summary>
        ///     Fills the Lenel Access Levels combo box.
        /// </summary>
        private void FillLenelAccessLevelsBox()
        {
            // Clearing first makes the fill safe to repeat. It runs at construction and again
            // after each login.
            cmbLenelAccessLevels.Items.Clear();

            // add the blank item
            var item = new ComboBoxItem
                           {
                               Content = UiLocalizationUtilities.Translate("<only badge default>")
                           };
            // This default entry always stays at index 0. ReadFieldMappingSettingsFromUi turns its
            // text back into an empty access level.
            cmbLenelAccessLevels.Items.Add(item);

            // get the current value
            string currentValue = DriverManager.Instance.Settings.FieldMappings.LenelAccessLevel;

            // Server results, when present, replace the saved-value fallback. The saved value is
            // then selected only if it matches one of the server entries.
            if (_lenelAccessLevels.Count > 0)
            {
                // add the access levels
                for (var i = 0; i < _lenelAccessLevels.Count(); i++)
                {
                    item = new ComboBoxItem {Content = _lenelAccessLevels[i]};
                    cmbLenelAccessLevels.Items.Add(item);
                }
            }
            else if (!string.IsNullOrEmpty(currentValue))
            {
                // we didn't get any access levels from the Lenel server, but we did gather an access level from the Settings file
                item = new ComboBoxItem { Content = currentValue };
                // Keeps the saved level selectable before any login. Example: saved "Lobby" with
                // no server list gives the items default and "Lobby", and "Lobby" is selected.
                cmbLenelAccessLevels.Items.Add(item);
            }

            if (string.IsNullOrEmpty(currentValue))
            {
                // With no saved level, the default entry at index 0 is selected.
                cmbLenelAccessLevels.SelectedIndex = 0;
            }
            else
            {
                // Setting Text selects the item whose content matches the saved value.
                cmbLenelAccessLevels.Text = currentValue;
            }
        }

        /// <summary>
        ///     Fills the Lenel Card Types combo box.
        /// </summary>
        private void FillLenelCardTypesBox()
        {
            // Unlike the access level box, this one has no default entry, because a badge type is
            // required by AreSettingsValid.
            cmbLenelCardTypes.Items.Clear();

            // get the current value
            string currentValue = DriverManager.Instance.Settings.FieldMappings.LenelCardType;

            // add the card types
            if (_lenelCardTypes.Count > 0)
            {
                for (var i = 0; i < _lenelCardTypes.Count(); i++)
                {
                    var item = new ComboBoxItem {Content = _lenelCardTypes[i]};
                    cmbLenelCardTypes.Items.Add(item);
                }
            }
            else if (!string.IsNullOrEmpty(currentValue))
            {
                // we didn't get any card types from the Lenel server, but we did gather a card type from the Settings file
                var item = new ComboBoxItem { Content = currentValue };
                // Before login, this is the only item, so the saved badge type stays selectable
                // and saving keeps it.
                cmbLenelCardTypes.Items.Add(item);
            }

            if (string.IsNullOrEmpty(currentValue))
            {
                // With no saved badge type and no server list, the box has no items, and saving
                // fails the badge type check.
                cmbLenelCardTypes.SelectedIndex = 0;
            }
            else
            {
                // Selects the saved badge type by its text.
                cmbLenelCardTypes.Text = currentValue;
            }
        }

        /// <summary>
        ///     Persist the login UI values into the DriverManager.
        /// </summary>
        private void ReadLoginSettingsFromUi()
        {
            // Trimming removes leading and trailing spaces from the server name, user name and
            // password before validation and login.
            DriverManager.Instance.Settings.ConnectionSettings.ServerName = txtServerName.Text.Trim();
            DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUsersCredentials =
                Convert.ToBoolean(chkUseWindowsAccount.IsChecked);

            // reset the credentials
            if (DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUsersCredentials)
            {
                // With Windows credentials selected, stored credentials are cleared, so a saved
                // file never keeps a user name or password that is not in use.
                DriverManager.Instance.Settings.ConnectionSettings.Username = string.Empty;
                DriverManager.Instance.Settings.ConnectionSettings.Password = string.Empty;
            }
            else
            {
                DriverManager.Instance.Settings.ConnectionSettings.Username = txtUsername.Text.Trim();
                DriverManager.Instance.Settings.ConnectionSettings.Password = txtPassword.Password.Trim();
            }
        }

        /// <summary>
        ///     Persist the field mapping UI values into the DriverManager.
        /// </summary>
        private void ReadFieldMappingSettingsFromUi()
        {
            // Text is read rather than SelectedItem, so whatever text the box shows is saved as
            // the badge type.
            DriverManager.Instance.Settings.FieldMappings.LenelCardType = cmbLenelCardTypes.Text;
            // Maps the default entry back to an empty string, the same form
            // FillLenelAccessLevelsBox treats as no saved access level.
            DriverManager.Instance.Settings.FieldMappings.LenelAccessLevel =
                (cmbLenelAccessLevels.Text == UiLocalizationUtilities.Translate("<only badge default>")) ? "" : cmbLenelAccessLevels.Text;

            // The nine mapping boxes store field names from the host, not data values.
            DriverManager.Instance.Settings.FieldMappings.LenelRecordId = cmbRecordId.Text;
            DriverManager.Instance.Settings.FieldMappings.CardNumber = cmbCardNumber.Text;
            DriverManager.Instance.Settings.FieldMappings.FirstName = cmbFirstName.Text;
            DriverManager.Instance.Settings.FieldMappings.MiddleName = cmbMiddleName.Text;
            DriverManager.Instance.Settings.FieldMappings.LastName = cmbLastName.Text;
            DriverManager.Instance.Settings.FieldMappings.SocialSecurityNumber = cmbSocialSecurityNumber.Text;
            DriverManager.Instance.Settings.FieldMappings.EnableDate = cmbEnableDate.Text;
            DriverManager.Instance.Settings.FieldMappings.ExpirationDate = cmbExpirationDate.Text;
            DriverManager.Instance.Settings.FieldMappings.Pin = cmbPIN.Text;
        }
         
        /// <summary>
        /// Read both the Connection settings and Field Mapping Settings from the UI into the Driver Manager file.
        /// </summary>
        private void ReadValuesFromUi()
        {
            // Login, then field mappings, then advanced options. Save and the debug commands both
            // call this so DriverManager holds the current screen values.
            ReadLoginSettingsFromUi();
            ReadFieldMappingSettingsFromUi();
            DriverManager.Instance.Settings.AdvancedOptions = AdvancedOptionsControl1.GetAdvancedOptions();
        }

        /// <summary>
        ///     Reads the values from the debug UI.
        /// </summary>
        /// <returns>LenelFieldMappings.</returns>
        private LenelFieldMappings ReadDebugDataFromUi()
        {
            // Unlike the settings mappings, these properties carry literal test values typed in
            // the debug tab. Badge type and access level are not set here.
            var fieldMappings = new LenelFieldMappings
                                    {
                                        FirstName = txtFirstname.Text,
                                        MiddleName = txtMiddlename.Text,
                                        LastName = txtLastname.Text,
                                        SocialSecurityNumber = txtSocialSecurityNumber.Text,
                                        CardNumber = txtCardNo.Text,
                                        LenelRecordId = txtRecordId.Text,
                                        Pin = txtPIN.Text,
                                        EnableDate = txtStartDate.Text,
                                        ExpirationDate = txtEndDate.Text
                                    };

            return fieldMappings;
        }
        #endregion
        #region Ui Validation methods

        /// <summary>
        ///     Validates the connection settings.
        /// </summary>
        /// <returns>true if the server, user name, and password are valid, false otherwise.</returns>
        private static bool AreConnectionSettingsValid()
        {
            // A null settings object fails without any message.
            if (DriverManager.Instance.Settings.ConnectionSettings == null)
            {
                return false;
            }

            // Passes only when the server name is set and either both user name and password are
            // set or Windows credentials are used. Example: Windows credentials with a server name
            // of "" fails, and so does a user name without a password.
            if (!((!string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.Username) &&
                   !string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.Password)) ||
                  DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUsersCredentials) ||
                string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.ServerName))
            {
                // One combined message covers every failing case, so it does not say which value
                // is missing.
                MessageBox.Show(
                    UiLocalizationUtilities.Translate("Please enter a valid Server, User Name, and Password."),
                    UiLocalizationUtilities.Translate("Server or Login / Password Missing"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        ///     Validates the driver settings.
        /// </summary>
        /// <returns>true if the settings are valid, false otherwise</returns>
        private static bool AreSettingsValid()
        {
            // A null settings object fails silently, the same way AreConnectionSettingsValid
            // handles it.
            if (DriverManager.Instance.Settings.ConnectionSettings == null)
            {
                return false;
            }

            var missingFields = string.Empty;
            // The connection check comes first and shows its own message. When it fails, the field
            // mapping checks are skipped.
            var isValid = AreConnectionSettingsValid();
            if (!isValid)
            {
                return false;
            }

            // Every required mapping is checked, not only the first missing one, so one message
            // can list them all. Middle name, social security number, expiration date, PIN and
            // access level are not required.
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LenelCardType))
            {
                missingFields += UiLocalizationUtilities.Translate("  - Lenel Badge Type cannot be blank") +
                                 Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LenelRecordId))
            {
                missingFields += UiLocalizationUtilities.Translate("  - Lenel Record ID field cannot be blank") +
                                 Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.CardNumber))
            {
                missingFields += UiLocalizationUtilities.Translate("  - Card Number field cannot be blank") +
                                 Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.FirstName))
            {
                missingFields += UiLocalizationUtilities.Translate("  - First Name field cannot be blank") +
                                 Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LastName))
            {
                missingFields += UiLocalizationUtilities.Translate("  - Last Name field cannot be blank") +
                                 Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.EnableDate))
            {
                missingFields += UiLocalizationUtilities.Translate("  - Start Date field cannot be blank") +
                                 Environment.NewLine;
                isValid = false;
            }

            if (!isValid)
            {
                // The header and footer wrap the collected lines. Example: missing First Name and
                // Start Date produce two indented lines between them.
                missingFields = UiLocalizationUtilities.Translate("At least one required field is not mapped.") +
                                Environment.NewLine +
                                Environment.NewLine
                                + missingFields + Environment.NewLine +
                                UiLocalizationUtilities.Translate("Please map the missing fields and try again.");

                MessageBox.Show(missingFields, UiLocalizationUtilities.Translate("Required Field(s) Missing"),
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        #endregion

        #endregion

        #region UI Event Handlers

        private void CmdLoginClick(object sender, RoutedEventArgs e)
        {
            // The Login button only forwards to LoginToLenelServer, which runs validation before
            // anything else.
            LoginToLenelServer();
        }

        private void ChkUseWindowsAccountChecked(object sender, RoutedEventArgs e)
        {
            // Refreshes the enabled state of the credential fields whenever this handler fires for
            // the checkbox.
            ToggleConnectionUi();
        }


        private void CmdAddVisitorClick(object sender, RoutedEventArgs e)
        {
            // The result box is cleared before the command runs, so any earlier output is removed
            // before new output appears.
            txtResult.Clear();
            // The current settings are loaded into DriverManager first, but not validated, so the
            // debug command runs with whatever the screen holds.
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.AddVisitor);
            // Output is the local time followed by the driver's result XML for this command.
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdModifyVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            // Same flow as adding a visitor, but sends the modify command.
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.ModifyVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdDeleteVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            // Same flow as adding a visitor, but sends the delete command.
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.DeleteVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdExitClick(object sender, RoutedEventArgs e)
        {
            // Uses the same close check as an external close request.
            ExitApp();
        }

        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, which holds here because
            // the handler is wired to MouseLeftButtonDown.
            DragMove();
        }

        #endregion

    }
}
