/*
 * Edits the S2 driver settings held by the DriverManager singleton. The settings constructor loads
 * the host's settings file into the singleton and copies its connection and field-mapping values
 * into the controls. Login copies the login fields back, checks them, then runs a BackgroundWorker
 * that logs in and fetches card formats and access levels while reporting progress to the UI
 * thread; its completion handler refills the two S2 boxes and re-enables the controls. Save copies
 * every control into the singleton, validates, writes the file and logs out. The Debug buttons
 * send one command built from the Debug tab and show the result XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Dalladex.AccessControl.Base;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.S2.Views
{
    /// <summary>
    ///     Interaction logic for AccessManagerUi.xaml: the S2 NetBox login, the card format, access level
    ///     and field mapping, and a Debug tab; Save writes the settings file that the host passed in.
    /// </summary>
    public partial class AccessManagerUi : Window, IAccessManagerUi
    {
        /// <summary>
        /// Its handlers and progress reporting are set up only in the constructor that takes the
        /// settings path.
        /// </summary>
        private readonly BackgroundWorker _loginToS2ServerWorker = new BackgroundWorker();
        private readonly string _settingsFileName;
        /// <summary>
        /// DoWork replaces these lists on the worker thread, and the UI thread reads them in the
        /// completed handler. A null from the driver becomes an empty list, so they are never null.
        /// </summary>
        private List<string> _s2CardFormats = new List<string>();
        private List<string> _s2AccessLevels = new List<string>();
        /// <summary>
        /// CmdLoginClick saves the cursor before switching to the wait cursor, and the completed
        /// handler restores it.
        /// </summary>
        private Cursor _originalCursor;

        public AccessManagerUi()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        public AccessManagerUi(string settingsXml)
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);

            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true.
            _loginToS2ServerWorker.WorkerReportsProgress = true;
            _loginToS2ServerWorker.DoWork += LoginToS2ServerDoWork;
            _loginToS2ServerWorker.ProgressChanged += LoginToS2ServerProgressChanged;
            _loginToS2ServerWorker.RunWorkerCompleted += LoginToS2ServerRunWorkerCompleted;

            // The host passes the path of its settings file; Save writes it back there.
            _settingsFileName = settingsXml;
            // This has to run before the Write methods below, because they read
            // DriverManager.Instance.Settings.
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);

            var parentApp = SystemUtils.GetParentProgramName();
            lblTitle.Text = parentApp + " <--> S2";
            lblSettingsDirections.Text = Localization.DescriptionLabelCaption.Translate(parentApp, parentApp);
            lblLobbyTrackFields.Content = parentApp + " " + DriverManager.Instance.CardSourceProps.CardSourceName + " " +
                                          Base.Localization.FieldsCaption.Translate();
            advancedOptionsControl1.InitializeControls("S2", DriverManager.Instance.Settings.AdvancedOptions);

            WriteValuesToConnectionUi();
            WriteValuesToFieldMappingUi();
        }

        /// <summary>
        ///     The UI has been closed from outside.
        /// </summary>
        public void ExitApp()
        {
            if (Base.Localization.ShowCloseAccessManagerMessage())
            {
                DriverManager.Instance.Logout();
                Close();
            }
        }

        /// <summary>
        /// Runs on a worker thread and reaches the UI only through ReportProgress. On success the
        /// bar moves 10, 25, 50, 100. Any failed login jumps straight to 100 with its message and
        /// returns without fetching, so the two lists keep their earlier contents.
        /// </summary>
        private void LoginToS2ServerDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            worker.ReportProgress(10);

            switch (DriverManager.Instance.Login())
            {
                case AcsCommandResultCodes.Success:
                    worker.ReportProgress(25, Localization.LoginSuccessMessage.Translate());
                    break;
                case AcsCommandResultCodes.Unauthorized:
                    worker.ReportProgress(100, Localization.LoginFailedMessage.Translate());
                    // Holds the message on screen for 4 s, because the completed handler hides the
                    // status panel as soon as DoWork returns.
                    System.Threading.Thread.Sleep(4000);
                    return;
                case AcsCommandResultCodes.ConnectionTimeout:
                    worker.ReportProgress(100, Localization.ErrorContactingServerMessage.Translate());
                    System.Threading.Thread.Sleep(4000);
                    return;
                default:
                    worker.ReportProgress(100, Localization.UnknownErrorOccuredMessage.Translate());
                    System.Threading.Thread.Sleep(4000);
                    return;
            }

            worker.ReportProgress(50, Localization.RetrievingS2GroupsMessage.Translate());
            _s2CardFormats = DriverManager.Instance.GetS2CardFormats() ?? new List<string>();
            _s2AccessLevels = DriverManager.Instance.GetS2AccessLevels() ?? new List<string>();

            // Only one problem is reported, and empty card formats win. For example, 0 formats and
            // 0 levels shows only the card-formats message. Success needs both lists to be
            // non-empty.
            var status = Localization.SuccessMessage;
            if (_s2CardFormats.Count < 1)
            {
                status = Localization.UnableToRetrieveS2CardFormatsMessage;
            }
            else if (_s2AccessLevels.Count < 1)
            {
                status = Localization.UnableToRetrieveS2AccessLevelsMessage;
            }
            worker.ReportProgress(100, status.Translate());
            // Holds the final status for 1 s before the completed handler hides the panel.
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Runs on the UI thread. A null or empty state leaves the label unchanged, so
        /// ReportProgress(10) moves only the bar.
        /// </summary>
        private void LoginToS2ServerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            if (e.UserState is string text && !string.IsNullOrEmpty(text))
            {
                lblProgressBar.Content = text;
            }
        }

        /// <summary>
        /// Runs on the UI thread whether DoWork returned or threw. When it threw, e.Error is set
        /// and shown, but the cleanup below still runs, so the controls are enabled again in every
        /// case.
        /// </summary>
        private void LoginToS2ServerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Base.Localization.ErrorTitle.Translate());
            }

            panS2ConnectionStatus.Visibility = Visibility.Hidden;
            FillS2Boxes();
            S2Control.IsEnabled = true;
            progressBar.Value = 0;
            Cursor = _originalCursor;
            // The Settings tab is selected only when at least one card format was fetched;
            // otherwise its IsSelected is set to false.
            tabSettings.IsSelected = _s2CardFormats.Count > 0;
        }

        private void CmdLoginClick(object sender, RoutedEventArgs e)
        {
            // Login settings go into the singleton first, so the Login call in the worker uses
            // what is typed now.
            ReadLoginSettingsFromUi();
            if (!AreConnectionSettingsValid())
            {
                MessageBox.Show(Localization.InvalidConnectionSettingsMessage.Translate(), Localization.InvalidConnectionSettingsTitle.Translate(),
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            _originalCursor = Cursor;
            Cursor = Cursors.Wait;
            // RunWorkerAsync throws if the worker is still busy. S2Control stays disabled until
            // the completed handler re-enables it.
            S2Control.IsEnabled = false;
            lblProgressBar.Content = Localization.ContactingServerMessage.Translate();
            panS2ConnectionStatus.Visibility = Visibility.Visible;
            _loginToS2ServerWorker.RunWorkerAsync();
        }

        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            // All controls are copied into the singleton before validation, so invalid edits
            // already sit in the in-memory settings when this returns early.
            ReadValuesFromUi();
            if (!AreSettingsValid())
            {
                return;
            }

            // The file is written before the confirmation. If ShowSettingsSavedMessage returns
            // false, the file has already been written, but the window stays open and no logout
            // happens.
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);
            if (Base.Localization.ShowSettingsSavedMessage())
            {
                DriverManager.Instance.Logout();
                DialogResult = true;
                Close();
            }
        }

        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            // Closes without writing the file. Values already copied into the singleton by Login
            // or the Debug buttons are not reverted.
            DriverManager.Instance.Logout();
            Close();
        }

        private void WriteValuesToConnectionUi()
        {
            var connectionSettings = DriverManager.Instance.Settings.ConnectionSettings;
            txtIpAddress.Text = connectionSettings.IpAddress;
            // Port is a long and is shown as text; ReadLoginSettingsFromUi parses it back.
            txtPort.Text = connectionSettings.Port.ToString();
            txtUsername.Text = connectionSettings.Username;
            txtPassword.Password = connectionSettings.Password;
        }

        private void WriteValuesToFieldMappingUi()
        {
            FillS2Boxes();

            var fields = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;
            // Sorted with the default string comparer, so every mapping box lists the fields in
            // the same order.
            fields.Sort();

            var fieldMappings = DriverManager.Instance.Settings.FieldMappings;
            Utilities.FillComboBox(cmbRecordId, fields, fieldMappings.S2RecordId);
            Utilities.FillComboBox(cmbEncodedNumber, fields, fieldMappings.EncodedCardNumber);
            Utilities.FillComboBox(cmbCardId, fields, fieldMappings.CardId);
            Utilities.FillComboBox(cmbFirstName, fields, fieldMappings.FirstName);
            Utilities.FillComboBox(cmbMiddleName, fields, fieldMappings.MiddleName);
            Utilities.FillComboBox(cmbLastName, fields, fieldMappings.LastName);
            Utilities.FillComboBox(cmbEnableDate, fields, fieldMappings.ActivationDate);
            Utilities.FillComboBox(cmbExpirationDate, fields, fieldMappings.ExpirationDate);
        }

        /// <summary>
        ///     Before a login the lists are empty and each box offers only the saved value.
        /// </summary>
        private void FillS2Boxes()
        {
            Utilities.FillComboBox(cmbS2CardFormats, _s2CardFormats, DriverManager.Instance.Settings.FieldMappings.S2CardFormat);
            Utilities.FillComboBox(cmbS2AccessLevels, _s2AccessLevels, DriverManager.Instance.Settings.FieldMappings.S2AccessLevel);
        }

        private void ReadValuesFromUi()
        {
            ReadLoginSettingsFromUi();

            var fieldMappings = DriverManager.Instance.Settings.FieldMappings;
            // Combo Text is read, so a typed value is kept as well as a selected one.
            fieldMappings.S2CardFormat = cmbS2CardFormats.Text;
            fieldMappings.S2AccessLevel = cmbS2AccessLevels.Text;
            fieldMappings.S2RecordId = cmbRecordId.Text;
            fieldMappings.EncodedCardNumber = cmbEncodedNumber.Text;
            fieldMappings.CardId = cmbCardId.Text;
            fieldMappings.FirstName = cmbFirstName.Text;
            fieldMappings.MiddleName = cmbMiddleName.Text;
            fieldMappings.LastName = cmbLastName.Text;
            fieldMappings.ActivationDate = cmbEnableDate.Text;
            fieldMappings.ExpirationDate = cmbExpirationDate.Text;

            DriverManager.Instance.Settings.AdvancedOptions = advancedOptionsControl1.GetAdvancedOptions();
        }

        private void ReadLoginSettingsFromUi()
        {
            var connectionSettings = DriverManager.Instance.Settings.ConnectionSettings;
            connectionSettings.IpAddress = txtIpAddress.Text.Trim();
            long port;
            // Text that does not parse as a long, for example "abc", becomes 0, which
            // AreConnectionSettingsValid rejects. The password is taken as typed, while the other
            // fields are trimmed.
            connectionSettings.Port = long.TryParse(txtPort.Text.Trim(), out port) ? port : 0;
            connectionSettings.Username = txtUsername.Text.Trim();
            connectionSettings.Password = txtPassword.Password;
        }

        private static bool AreConnectionSettingsValid()
        {
            var connectionSettings = DriverManager.Instance.Settings.ConnectionSettings;
            // All four values are required. The port must be positive, so "-5" parses to -5 and
            // fails.
            return !string.IsNullOrEmpty(connectionSettings.IpAddress) && connectionSettings.Port > 0 &&
                   !string.IsNullOrEmpty(connectionSettings.Username) && !string.IsNullOrEmpty(connectionSettings.Password);
        }

        /// <summary>
        ///     Middle name, card ID and end date may stay unmapped; all missing required mappings are
        ///     listed in one message.
        /// </summary>
        private static bool AreSettingsValid()
        {
            // Invalid connection settings stop the check here, and only the connection message is
            // shown.
            if (!AreConnectionSettingsValid())
            {
                MessageBox.Show(Localization.InvalidConnectionSettingsMessage.Translate(), Localization.InvalidConnectionSettingsTitle.Translate(),
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            var fieldMappings = DriverManager.Instance.Settings.FieldMappings;
            var msg = string.Empty;
            // S2AccessLevel is not checked, so it may also be left empty.
            if (string.IsNullOrEmpty(fieldMappings.S2CardFormat))
            {
                msg += Localization.MissingRequiredFieldsCardFormatCaption.Translate() + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(fieldMappings.S2RecordId))
            {
                msg += Localization.MissingRequiredFieldsRecordIdCaption.Translate() + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(fieldMappings.EncodedCardNumber))
            {
                msg += Localization.MissingRequiredFieldsCardNumber.Translate() + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(fieldMappings.FirstName))
            {
                msg += Localization.MissingRequiredFieldsFirstName.Translate() + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(fieldMappings.LastName))
            {
                msg += Localization.MissingRequiredFieldsLastName.Translate() + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(fieldMappings.ActivationDate))
            {
                msg += Localization.MissingRequiredFieldsStartDate.Translate() + Environment.NewLine;
            }
            if (msg.Length == 0)
            {
                return true;
            }

            // For example, with only first and last name missing, the message is the start text, a
            // blank line, the two captions on their own lines, a blank line and the end text.
            msg = Localization.MissingRequiredFieldsMessageStart.Translate() + Environment.NewLine + Environment.NewLine + msg +
                  Environment.NewLine + Localization.MissingRequiredFieldsMessageEnd.Translate();
            MessageBox.Show(msg, Localization.MissingRequiredFieldsTitle.Translate(), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return false;
        }

        /// <summary>
        ///     Record values come from the Debug tab; card format and access level from the Settings tab.
        /// </summary>
        private S2FieldMappings ReadDebugDataFromUi()
        {
            // Builds a fresh object and does not change the saved field mappings.
            return new S2FieldMappings
            {
                S2RecordId = txtRecordId.Text,
                EncodedCardNumber = txtEncodedNumber.Text,
                CardId = txtCardId.Text,
                FirstName = txtFirstname.Text,
                MiddleName = txtMiddlename.Text,
                LastName = txtLastname.Text,
                ActivationDate = txtStartDate.Text,
                ExpirationDate = txtEndDate.Text,
                S2AccessLevel = cmbS2AccessLevels.Text,
                S2CardFormat = cmbS2CardFormats.Text
            };
        }

        private void RunDebugCommand(AcsCommands command)
        {
            // ReadValuesFromUi runs first so the singleton's connection, mappings and advanced
            // options match the screen before the command is sent.
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), command);
            // The result is stamped with the local time in the current culture's format.
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdAddVisitorClick(object sender, RoutedEventArgs e)
        {
            RunDebugCommand(AcsCommands.AddVisitor);
        }

        private void CmdModifyVisitorClick(object sender, RoutedEventArgs e)
        {
            RunDebugCommand(AcsCommands.ModifyVisitor);
        }

        private void CmdDeleteVisitorClick(object sender, RoutedEventArgs e)
        {
            RunDebugCommand(AcsCommands.DeleteVisitor);
        }
    }
}
