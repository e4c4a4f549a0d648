/*
 * A WPF settings window for an AMAG access-control link. It loads a settings file into the shared
 * DriverManager.Instance, shows its connection and field-mapping values, and writes edits back
 * into those same Settings before validating or using them. The login button runs a
 * BackgroundWorker that signs in, fetches the AMAG card types and access codes into two list
 * fields, and then refills the combo boxes on the UI thread. Save validates the Settings and
 * writes them to the file named at construction. The test buttons send one add, modify or delete
 * command built from typed test values and show the resulting XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Base.Views;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using Text = Dalladex.UiLocalization.UiLocalizationUtilities;

namespace Dalladex.AccessControl.Amag.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
// ReSharper disable once RedundantExtendsListEntry
    public partial class AccessManagerUi : Window, IAccessManagerUi
    {
        /// <summary>
        /// Set only by the settings constructor and used both to load the settings and, on save, as
        /// the target of the write.
        /// </summary>
        private readonly string _settingsFileName;
        /// <summary>
        /// Its handlers are attached only in the settings constructor; it is started by
        /// LoginToAmagServer and reports back through ProgressChanged and RunWorkerCompleted.
        /// </summary>
        private readonly BackgroundWorker _loginToAmagServerWorker = new BackgroundWorker();
        /// <summary>
        /// Saved just before a login starts and restored in the completion handler, so the wait
        /// cursor lasts exactly as long as the worker runs.
        /// </summary>
        private Cursor _originalCursor;
        /// <summary>
        /// Display-name/value pairs whose value is an integer string; WriteAmagCardTypeToUi and
        /// ReadAmagCardTypeFromUi parse it as an AmagCardTypes value. It is empty until a login has
        /// run, which makes FillAmagCardTypesBox fall back to the saved type.
        /// </summary>
        private List<DalladexKeyValuePair<string, string>> _amagCardTypes = new List<DalladexKeyValuePair<string,string>>();
        /// <summary>
        /// Filled by the login worker, and empty until then; while empty, FillAmagAccessCodeBox
        /// shows only the saved access code.
        /// </summary>
        private List<DalladexKeyValuePair<string, string>> _amagAccessCodes = new List<DalladexKeyValuePair<string, string>>();

        #region Constructor

        /// <summary>
        /// Only builds and localizes the window: it loads no settings, attaches no worker handlers
        /// and fills no controls.
        /// </summary>
        public AccessManagerUi()
        {
            InitializeComponent();
            // Translates the window's text before the constructor overwrites some labels with text
            // that includes the program name.
            this.LocalizeWindow();
        }

        /// <summary>
        /// Create instance and set properties with the user interface
        /// </summary>
        public AccessManagerUi(string settingsXml)
        {
            InitializeComponent();
            this.LocalizeWindow();

            // setup login worker
            _loginToAmagServerWorker.WorkerReportsProgress = true;
            _loginToAmagServerWorker.WorkerSupportsCancellation = true;
            // DoWork runs on a pool thread, while ProgressChanged and RunWorkerCompleted are
            // raised back on the thread that started the worker, so only those two handlers may
            // touch controls.
            _loginToAmagServerWorker.DoWork += LoginToAmagServerDoWork;
            _loginToAmagServerWorker.ProgressChanged += LoginToAmagServerProgressChanged;
            _loginToAmagServerWorker.RunWorkerCompleted += LoginToAmagServerRunWorkerCompleted;

            _settingsFileName = settingsXml;

            // Must come before the Write* calls below, which read DriverManager.Instance.Settings
            // and CardSourceProps.
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);
            var parentProgramName = SystemUtils.GetParentProgramName();
            lblTitle.Text = parentProgramName + " <--> AMAG";

            //
            // Re-wire text to accommodate program name
            //
            lblSettingsDirections.Text = Text.Translate(@"Select the AMAG Badge Type and Access Code then map the AMAG fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the AMAG server.", parentProgramName, parentProgramName);
            // The program name is passed once for each <ST> marker in the text, twice in the
            // directions above and once here.
            lblEmployeeReference.Text = Text.Translate(@"* Employee Reference, available only when the Cardholder Badge Type is selected, can be used to store the <ST> ID number.", parentProgramName);
            lblLobbyTrackFields.Content = parentProgramName + " " + DriverManager.Instance.CardSourceProps.CardSourceName + " " + Text.Translate(@"Fields");

            // The "Amag" key and the saved advanced options seed the control; ReadValuesFromUi
            // reads its state back with GetAdvancedOptions.
            AdvancedOptionsControl1.InitializeControls("Amag", DriverManager.Instance.Settings.AdvancedOptions);

            // Order matters: connection fields first, then the mapping combos, which show only the
            // saved card type and access code because no login has run yet, and finally the
            // credential fields, enabled to match the restored checkbox.
            WriteValuesToConnectionUi();
            WriteValuesToFieldMappingUi();
            ToggleConnectionUi();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Closes the window only when the shared confirmation prompt returns true; otherwise the
        /// window stays open.
        /// </summary>
        public void ExitApp()
        {
            if (Dalladex.AccessControl.Base.Localization.ShowCloseAccessManagerMessage())
            {
                Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread and touches the UI only through ReportProgress. The sleeps
        /// hold each status message on screen before the completion handler hides the panel. Any
        /// failed login reports 100 with a message and returns before the fetch, so both lists keep
        /// whatever they held before.
        /// </summary>
        private void LoginToAmagServerDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;

            if (worker == null)
            {
                return;
            }

            worker.ReportProgress(10);
            // Login uses the connection settings that LoginToAmagServer copied from the controls
            // just before starting the worker.
            var loginResult = DriverManager.Instance.Login();

            // Each login failure waits 4 seconds so its message can be read. Success reports 25
            // and carries on to the data fetch.
            switch (loginResult)
            {
                case (AcsCommandResultCodes.ConnectionTimeout):

                    worker.ReportProgress(100, Text.Translate(@"Unable to contact server, check server name"));
                    System.Threading.Thread.Sleep(4000);
                    return;
                case (AcsCommandResultCodes.Unauthorized):

                    worker.ReportProgress(100, Text.Translate(@"Unable to login to server, check user name and password"));
                    System.Threading.Thread.Sleep(4000);
                    return;
                case (AcsCommandResultCodes.Success):

                    worker.ReportProgress(25, Text.Translate(@"Login successful..."));
                    System.Threading.Thread.Sleep(500);
                    break;
                default:

                    worker.ReportProgress(100, Text.Translate(@"An unknown error occured, see log file for details"));
                    System.Threading.Thread.Sleep(4000);
                    return;
            }

            worker.ReportProgress(50, Text.Translate(@"Retrieving data..."));
            System.Threading.Thread.Sleep(500);
            // Both fields are replaced here on the worker thread. They are read again only in
            // RunWorkerCompleted, after this method returns.
            _amagCardTypes   = DriverManager.Instance.GetAmagCardTypes();
            _amagAccessCodes = DriverManager.Instance.GetAmagAccessCodes();

            string progressDescription;
            // Card types are checked first, so if both lists are empty only the card-type message
            // is shown.
            if (_amagCardTypes.Count() < 1)
            {
                progressDescription = Text.Translate("Unable to retrieve AMAG groups.");
            }
            else if (_amagAccessCodes.Count < 1)
            {
                progressDescription = Text.Translate("Unable to retrieve AMAG Access Codes.");
            }
            else
            {
                progressDescription = Text.Translate("Success");
            }

            worker.ReportProgress(100, progressDescription);
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// e.Error is set when DoWork threw. The error is shown, but the panel is still hidden and
        /// the controls are still re-enabled and refilled afterwards.
        /// </summary>
        private void LoginToAmagServerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Text.Translate("Error"));
            }

            panAmagConnectionStatus.Visibility = Visibility.Hidden;

            // Refilling from the newly fetched lists also reselects the saved card type and access
            // code when they appear among the fetched values.
            FillAmagCardTypesBox();
            FillAmagAccessCodeBox();

            AmagControl.IsEnabled = true;
            progressBar.Value = 0;
            Cursor = _originalCursor;

            // True only when more than one card type was fetched; zero or exactly one sets it
            // false.
            tabSettings.IsSelected = _amagCardTypes.Count > 1;
        }

        /// <summary>
        /// Only string states are passed here, and the percentage-only report at 10 has none. In
        /// that case the label keeps its earlier text, for example "Attempting to contact AMAG
        /// server...".
        /// </summary>
        private void LoginToAmagServerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;

            if (!String.IsNullOrEmpty((string)e.UserState))
            {
                lblProgressBar.Content = e.UserState.ToString();
            }
        }

        /// <summary>
        /// Convert.ToBoolean turns an unset (null) IsChecked into false, so the credential fields
        /// are enabled in that case.
        /// </summary>
        private void ToggleConnectionUi()
        {
            var useCurrentUser = Convert.ToBoolean(chkUseWindowsAccount.IsChecked);

            lblUsername.IsEnabled = !useCurrentUser;
            txtUsername.IsEnabled = !useCurrentUser;
            lblPassword.IsEnabled = !useCurrentUser;
            txtPassword.IsEnabled = !useCurrentUser;
        }

        /// <summary>
        /// The controls are copied into Settings before validating, because both the validation and
        /// the worker's Login read Settings rather than the controls. Disabling AmagControl stops a
        /// second click while the worker is busy; RunWorkerAsync throws if it is already running.
        /// The argument passed to it is not read by DoWork.
        /// </summary>
        private void LoginToAmagServer()
        {
            ReadLoginSettingsFromUi();
            if (!AreConnectionSettingsValid())
            {
                return;
            }

            _originalCursor = Cursor;
            Cursor = Cursors.Wait;
            AmagControl.IsEnabled = false;
            lblProgressBar.Content = Text.Translate(@"Attempting to contact AMAG server...");
            panAmagConnectionStatus.Visibility = Visibility.Visible;

            _loginToAmagServerWorker.RunWorkerAsync(this);
        }

        /// <summary>
        /// Values are copied from the controls into Settings first, because AreSettingsValid and
        /// the file write both work from Settings. The window closes with DialogResult true only
        /// when the saved-message prompt returns true.
        /// </summary>
        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            ReadValuesFromUi();
            if (!AreSettingsValid())
            {
                return;
            }

            // save settings
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);

            if (Dalladex.AccessControl.Base.Localization.ShowSettingsSavedMessage())
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Writes nothing to the file. Settings already copied into DriverManager by a login or
        /// test click stay changed in memory.
        /// </summary>
        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WriteValuesToConnectionUi()
        {
            txtServerName.Text   = DriverManager.Instance.Settings.ConnectionSettings.ServerName;
            chkUseWindowsAccount.IsChecked = DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUserCredentials;
            txtUsername.Text     = DriverManager.Instance.Settings.ConnectionSettings.UserName;
            // The password goes into a PasswordBox, so it is set through Password rather than
            // Text.
            txtPassword.Password = DriverManager.Instance.Settings.ConnectionSettings.Password;
        }

        /// <summary>
        /// The same sorted list of card-source field names fills every mapping combo, and each
        /// combo is given its saved field name as the selection.
        /// </summary>
        private void WriteValuesToFieldMappingUi()
        {
            FillAmagCardTypesBox();
            FillAmagAccessCodeBox();

            var cardSourceFields = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;

            if (cardSourceFields != null)
            {
                cardSourceFields.Sort();
            }
            Utilities.FillComboBox(cmbCardNumber, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.CardNumber);
            Utilities.FillComboBox(cmbEmployeeReference, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.EmployeeReference);
            Utilities.FillComboBox(cmbFirstName, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.FirstName);
            Utilities.FillComboBox(cmbMiddleName, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.MiddleName);
            Utilities.FillComboBox(cmbLastName, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.LastName);
            Utilities.FillComboBox(cmbEnableDate, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.ActivateDate);
            Utilities.FillComboBox(cmbExpirationDate, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.ExpireDate);
            Utilities.FillComboBox(cmbPIN, cardSourceFields, DriverManager.Instance.Settings.FieldMappings.Pin);
        }

        /// <summary>
        /// Linear search on the pair's Value; the first match is selected. If nothing matches, the
        /// current selection is left as it is.
        /// </summary>
        private void WriteAccessCodeToUi(string amagAccessCode)
        {
            for (var i = 0; i < cmbAmagAccessCode.Items.Count; i++)
            {
                if (cmbAmagAccessCode.Items[i] is DalladexKeyValuePair<string, string> && ((DalladexKeyValuePair<string, string>)(cmbAmagAccessCode.Items[i])).Value == amagAccessCode)
                {
                    cmbAmagAccessCode.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Each item's Value is parsed as an integer and compared with the enum's integer value;
        /// the first match is selected. A parse failure goes to HandleException and is rethrown
        /// only when that returns true; otherwise the loop moves on to the next item.
        /// </summary>
        private void WriteAmagCardTypeToUi(AmagCardTypes amagCardType)
        {
            for (int i = 0; i < cmbAmagCardTypes.Items.Count; i++)
            {
                if (cmbAmagCardTypes.Items[i] is DalladexKeyValuePair<string, string>)
                {
                    try
                    {
                        if(int.Parse(((DalladexKeyValuePair<string, string>)(cmbAmagCardTypes.Items[i])).Value) == (int) amagCardType)
                        {
                            cmbAmagCardTypes.SelectedIndex = i;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex.HandleException()) throw;
                    }   
                }
            }
        }
        /// <summary>
        /// With fetched types the combo holds all of them. Without them it holds only the saved
        /// type, as a pair of its enum name and its integer value in invariant format, so
        /// WriteAmagCardTypeToUi can find and select it.
        /// </summary>
        private void FillAmagCardTypesBox()
        {
            // empty and load card types
            cmbAmagCardTypes.Items.Clear();
            var amagCardType = DriverManager.Instance.Settings.FieldMappings.AmagCardType;

            if (_amagCardTypes.Count > 0)
            {
                for (var i = 0; i < _amagCardTypes.Count(); i++)
                {
                    cmbAmagCardTypes.Items.Add(_amagCardTypes[i]);
                }
            }
            else if(!string.IsNullOrEmpty(amagCardType.ToString()))
            {
                cmbAmagCardTypes.Items.Add(new DalladexKeyValuePair<string, string>(amagCardType.ToString(), ((int)amagCardType).ToString(CultureInfo.InvariantCulture)));
            }

            if (string.IsNullOrEmpty(amagCardType.ToString()))
            {
                cmbAmagCardTypes.SelectedIndex = 0;
            }
            else
            {
                WriteAmagCardTypeToUi(amagCardType);
            }
        }

        /// <summary>
        /// With fetched codes the combo lists them all. Otherwise a saved code is added as a pair
        /// whose key and value are both the code. An empty saved code selects the first item; a
        /// non-empty one is matched by value.
        /// </summary>
        private void FillAmagAccessCodeBox()
        {
            // empty and load access codes
            cmbAmagAccessCode.Items.Clear();
            var amagAccessCode = DriverManager.Instance.Settings.FieldMappings.AmagAccessCode;

            if (_amagAccessCodes.Count > 0)
            {
                for (var i = 0; i < _amagAccessCodes.Count(); i++)
                {
                    cmbAmagAccessCode.Items.Add(_amagAccessCodes[i]);
                }
            }
            else if(!string.IsNullOrEmpty(amagAccessCode))
            {
                cmbAmagAccessCode.Items.Add(new DalladexKeyValuePair<string, string>(amagAccessCode, amagAccessCode));    
            }

            if (string.IsNullOrEmpty(amagAccessCode))
            {
                cmbAmagAccessCode.SelectedIndex = 0;
            }
            else
            {
                WriteAccessCodeToUi(amagAccessCode);
            }
        }

        /// <summary>
        /// Values are trimmed. With current-user credentials on, the user name and password are
        /// cleared in Settings instead of being kept from the text boxes.
        /// </summary>
        private void ReadLoginSettingsFromUi()
        {
            DriverManager.Instance.Settings.ConnectionSettings.ServerName   = txtServerName.Text.Trim();
            DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUserCredentials = Convert.ToBoolean(chkUseWindowsAccount.IsChecked);

            if (DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUserCredentials)
            {
                DriverManager.Instance.Settings.ConnectionSettings.UserName = String.Empty;
                DriverManager.Instance.Settings.ConnectionSettings.Password = String.Empty;
            }
            else
            {
                DriverManager.Instance.Settings.ConnectionSettings.UserName = txtUsername.Text.Trim();
                DriverManager.Instance.Settings.ConnectionSettings.Password = txtPassword.Password.Trim();
            }
        }

        /// <summary>
        /// For the mapping combos, the text read here is the chosen card-source field name, not a
        /// value. Card type and access code come from the selected pairs.
        /// </summary>
        private void ReadFieldMappingSettingsFromUi()
        {
            DriverManager.Instance.Settings.FieldMappings.AmagCardType      = ReadAmagCardTypeFromUi();
            DriverManager.Instance.Settings.FieldMappings.AmagAccessCode    = ReadAccessCodeFromUi();
            DriverManager.Instance.Settings.FieldMappings.CardNumber        = cmbCardNumber.Text;
            DriverManager.Instance.Settings.FieldMappings.EmployeeReference = cmbEmployeeReference.Text;
            DriverManager.Instance.Settings.FieldMappings.FirstName         = cmbFirstName.Text;
            DriverManager.Instance.Settings.FieldMappings.MiddleName        = cmbMiddleName.Text;
            DriverManager.Instance.Settings.FieldMappings.LastName          = cmbLastName.Text;
            DriverManager.Instance.Settings.FieldMappings.ActivateDate      = cmbEnableDate.Text;
            DriverManager.Instance.Settings.FieldMappings.ExpireDate        = cmbExpirationDate.Text;
            DriverManager.Instance.Settings.FieldMappings.Pin               = cmbPIN.Text;
        }

        /// <summary>
        /// Login fields, then mappings, then advanced options, so Settings fully reflects the
        /// window before Save or a test command uses it.
        /// </summary>
        private void ReadValuesFromUi()
        {
            ReadLoginSettingsFromUi();
            ReadFieldMappingSettingsFromUi();
            DriverManager.Instance.Settings.AdvancedOptions = AdvancedOptionsControl1.GetAdvancedOptions();
        }

        /// <summary>
        /// Reuses the mapping type to carry literal test values typed into the test fields rather
        /// than field names. Only the card type and access code come from the shared combos.
        /// </summary>
        private AmagFieldMappings ReadDebugDataFromUi()
        {
            return new AmagFieldMappings() 
            {
                AmagCardType      = ReadAmagCardTypeFromUi(),
                AmagAccessCode    = ReadAccessCodeFromUi(),
                FirstName         = txtFirstname.Text,
                MiddleName        = txtMiddlename.Text,
                LastName          = txtLastname.Text,
                EmployeeReference = txtEmployeeReference.Text,
                CardNumber        = txtCardNo.Text,
                ActivateDate      = txtStartDate.Text,
                ExpireDate        = txtEndDate.Text,
                Pin               = txtPIN.Text,
            };
        }

        private string ReadAccessCodeFromUi()
        {
            var selectedItem = cmbAmagAccessCode.SelectedItem as DalladexKeyValuePair<string, string>;

            // With no selection, or a selected item that is not a pair, the result is an empty
            // string.
            return selectedItem != null ? selectedItem.Value : "";
        }

        private AmagCardTypes ReadAmagCardTypeFromUi()
        {
            var selectedItem = cmbAmagCardTypes.SelectedItem as DalladexKeyValuePair<string, string>;

            // With no selection the result is Cardholder. A selected Value that is not an integer
            // makes int.Parse throw.
            return selectedItem != null ? (AmagCardTypes)(int.Parse(selectedItem.Value)) : AmagCardTypes.Cardholder;
        }

        /// <summary>
        /// A null ConnectionSettings fails without any message. Because &amp;&amp; binds tighter
        /// than ||, the settings are invalid when the server name is empty, or when current-user
        /// mode is off and either the user name or the password is empty. For example, server "srv"
        /// with current-user mode on and no user name passes.
        /// </summary>
        private static Boolean AreConnectionSettingsValid()
        {
            if (DriverManager.Instance.Settings.ConnectionSettings == null)
            {
                return false;
            }
            
            if ((string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.UserName)
                || string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.Password))
                && !DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUserCredentials ||
                string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.ServerName))
            {
                MessageBox.Show(Text.Translate("Please enter a valid server, User Name, and Password."), Text.Translate("Server or Login / Password Missing"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scan through settings to verify no sections are blank
        /// </summary>
        private static Boolean AreSettingsValid()
        {  
            if (DriverManager.Instance.Settings.ConnectionSettings == null)
            {
                return false;
            }

            var missingSettings = String.Empty;
            var inputIsValid = AreConnectionSettingsValid();

            if (!inputIsValid)
            {
                MessageBox.Show(Text.Translate("Please enter a valid Login ID and Password."), Text.Translate("Login ID / Password Missing"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                return false;
            }

            if (String.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.AmagCardType.ToString()))
            {
                missingSettings = missingSettings + Text.Translate("  - AMAG Badge Type cannot be blank") + Environment.NewLine;
                inputIsValid = false;
            }
            if (String.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.CardNumber))
            {
                missingSettings = missingSettings + Text.Translate("  - Card Number field cannot be blank") + Environment.NewLine;
                inputIsValid = false;
            }
            if (String.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.FirstName))
            {
                missingSettings = missingSettings + Text.Translate("  - First Name field cannot be blank") + Environment.NewLine;
                inputIsValid = false;
            }
            if (String.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LastName))
            {
                missingSettings = missingSettings + Text.Translate("  - Last Name field cannot be blank") + Environment.NewLine;
                inputIsValid = false;
            }
            if (String.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.ActivateDate))
            {
                missingSettings = missingSettings + Text.Translate("  - Start Date field cannot be blank") + Environment.NewLine;
                inputIsValid = false;
            }

            if (!inputIsValid)
            {
                // The heading and closing line wrap the collected list, for example a single "  -
                // Last Name field cannot be blank" line when only that mapping is empty.
                missingSettings = Text.Translate("At least one required field is not mapped.") + Environment.NewLine 
                                  + Environment.NewLine 
                                  + missingSettings 
                                  + Environment.NewLine 
                                  + Text.Translate("Please map the missing fields and try again.");
                MessageBox.Show(missingSettings, @"Required Field(s) Missing", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                
                return false;
            }
            
            return true;
        }
        #endregion
  
        #region Events
        private void CmdLoginClick(object sender, RoutedEventArgs e)
        {
            LoginToAmagServer();
        }

        private void ChkUseWindowsAccountChecked(object sender, RoutedEventArgs e)
        {
            ToggleConnectionUi();
        }

        /// <summary>
        /// Neither these handlers nor the ones below validate anything. Settings are read first so
        /// the command runs with the current connection and options. The output is the current time
        /// followed by the XML from GetResultXml.
        /// </summary>
        private void CmdAddVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.AddVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        /// <summary>
        /// Same flow as the add button, but sends ModifyVisitor with the typed test values.
        /// </summary>
        private void CmdModifyVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.ModifyVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        /// <summary>
        /// Same flow as the add button, but sends DeleteVisitor with the typed test values.
        /// </summary>
        private void CmdDeleteVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.DeleteVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdExitClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }

        /// <summary>
        /// Lets the user drag the window by its title area. DragMove needs the left button held
        /// down, which this mouse-down event provides.
        /// </summary>
        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion
    }
}
