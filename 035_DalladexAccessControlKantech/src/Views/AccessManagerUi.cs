/*
 * A WPF window that edits the Kantech connection and field mapping settings held in
 * DriverManager.Instance. The settings constructor loads the settings file and fills the controls
 * from it. The login button copies the connection fields back, then runs a BackgroundWorker that
 * logs in and fetches access levels and card types, reporting its progress as it goes. The fetched
 * lists are assigned on the worker thread but are read by the UI only after RunWorkerCompleted,
 * which refills the combo boxes and card info labels. Save reads every control into the settings,
 * validates them, writes the settings file, and on confirmation logs out and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Threading;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Wpf.Controls.Extensions;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Kantech.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : IAccessManagerUi
    {
        /// <summary>
        /// Path passed to the settings constructor. It is loaded at startup and written back on
        /// save; the parameterless constructor leaves it unset.
        /// </summary>
        private readonly string _settingsFileName;
        /// <summary>
        /// Handlers are attached only in the settings constructor. Progress runs from 10 to 100,
        /// and an optional message string travels in UserState.
        /// </summary>
        private readonly BackgroundWorker _loginToKantechServerWorker = new BackgroundWorker();
        /// <summary>
        /// Saved just before login starts and restored in RunWorkerCompleted.
        /// </summary>
        private Cursor _origninalCursor;
        /// <summary>
        /// Empty until a login fetches levels. While empty, FillKantechAccessLevelsBox falls back
        /// to the single saved access level.
        /// </summary>
        private List<KantechAccessLevel> _kantechAccessLevels = new List<KantechAccessLevel>();
        /// <summary>
        /// Key is the card type tag stored in settings; Value is the text shown in the combo box.
        /// </summary>
        private List<DalladexKeyValuePair<string,string>> _kantechCardTypes = new List<DalladexKeyValuePair<string, string>>();

        public AccessManagerUi()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }


        /// <summary>
        /// LoadSettingsFile must run before the later reads of DriverManager.Instance.Settings and
        /// CardSourceProps here. An exception from InitializeComponent is handed to
        /// HandleException, and construction carries on.
        /// </summary>
        public AccessManagerUi(string settingsXmlFileName)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
            UiLocalizationUtilities.LocalizeWindow(this);
            // save the xml file name. we will need it to update the configuration file when we save
            _settingsFileName = settingsXmlFileName;
            _loginToKantechServerWorker.WorkerReportsProgress = true;
            _loginToKantechServerWorker.WorkerSupportsCancellation = true;
            _loginToKantechServerWorker.DoWork += LoginToKantechServerDoWork;
            _loginToKantechServerWorker.ProgressChanged += LoginToKantechServerProgressChanged;
            _loginToKantechServerWorker.RunWorkerCompleted += LoginToKantechServerRunWorkerCompleted;
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);
            var parentName = SystemUtils.GetParentProgramName();
            lblTitle.Text = parentName + " <--> Kantech";
            // The text contains two <ST> markers, and the parent program name is supplied twice.
            lblSettingsDirections.Text = UiLocalizationUtilities.Translate(
                "Enter the Kantech Access Level that cardholders will be assigned and map the Kantech group fields to " +
                "<ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the Kantech system.",
                new[] { parentName, parentName });
            lblLobbyTrackFields.Content = parentName + " " + DriverManager.Instance.CardSourceProps.CardSourceName +
                                          " " + UiLocalizationUtilities.Translate("Fields");
            WriteValuesToConnectionUi();
            WriteValuesToFieldMappingsUi();
            // The options given here are read back through GetAdvancedOptions in ReadValuesFromUi.
            advancedOptionsControl1.InitializeControls("Kantech", DriverManager.Instance.Settings.AdvancedOptions);
        }

        /// <summary>
        /// Closes only if the user confirms. Unlike Cancel, this path does not call Logout and does
        /// not set DialogResult.
        /// </summary>
        public void ExitApp()
        {
            if (Base.Localization.ShowCloseAccessManagerMessage())
            {
                Close();
            }
        }

        /// <summary>
        /// The typed values are copied into the settings first, so the check sees them. Invalid
        /// input returns silently, because AreConnectionSettingsValid shows no message.
        /// KantechControl stays disabled until the worker completes, which keeps RunWorkerAsync
        /// from being called while the worker is busy.
        /// </summary>
        private void LoginToKantechServer()
        {
            ReadLoginSettingsFromUi();
            if (!AreConnectionSettingsValid()) return;
            _origninalCursor = Cursor;
            Cursor = Cursors.Wait;
            KantechControl.IsEnabled = false;
            lblProgressBar.Content = UiLocalizationUtilities.Translate("Attempting to contact Kantech server...");
            panKantechConnectionStatus.Visibility = Visibility.Visible;
            // DoWork takes the worker from sender and ignores this argument.
            _loginToKantechServerWorker.RunWorkerAsync(this);
        }

        private void LogoutOfKantechServer()
        {
            DriverManager.Instance.Logout();
        }

        private void WriteValuesToConnectionUi()
        {
            txtServer.Text = DriverManager.Instance.Settings.ConnectionSettings.Server;
            txtPort.Text = DriverManager.Instance.Settings.ConnectionSettings.Port;
            txtUserName.Text = DriverManager.Instance.Settings.ConnectionSettings.Username;
            KantechPasswordBox.Password = DriverManager.Instance.Settings.ConnectionSettings.Password;
            chkUseSecureSession.IsChecked = DriverManager.Instance.Settings.ConnectionSettings.UseSecureMode;
        }

        private void WriteValuesToFieldMappingsUi()
        {
            FillKantechAccessLevelsBox();
            FillKantechCardTypesBox();
            var lobbyTrackFields = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;
            // Sorts the card source's list in place before it fills all eleven combo boxes; a null
            // list is passed on unchanged.
            if (lobbyTrackFields != null) lobbyTrackFields.Sort();
            var fieldMappings = DriverManager.Instance.Settings.FieldMappings;
            Utilities.FillComboBox(cmbRecordId, lobbyTrackFields, fieldMappings.KantechRecordId);
            Utilities.FillComboBox(cmbCardNumber, lobbyTrackFields, fieldMappings.CardNumber);
            Utilities.FillComboBox(cmbKantechUsername, lobbyTrackFields, fieldMappings.KantechUserName);
            Utilities.FillComboBox(cmbStartDate, lobbyTrackFields, fieldMappings.StartDate);
            Utilities.FillComboBox(cmbEndDate, lobbyTrackFields, fieldMappings.EndDate);
            Utilities.FillComboBox(cmbCardInfo1, lobbyTrackFields, fieldMappings.CardInfo1);
            Utilities.FillComboBox(cmbCardInfo2, lobbyTrackFields, fieldMappings.CardInfo2);
            Utilities.FillComboBox(cmbCardInfo3, lobbyTrackFields, fieldMappings.CardInfo3);
            Utilities.FillComboBox(cmbCardInfo4, lobbyTrackFields, fieldMappings.CardInfo4);
            Utilities.FillComboBox(cmbCardInfo5, lobbyTrackFields, fieldMappings.CardInfo5);
            Utilities.FillComboBox(cmbCardInfo6, lobbyTrackFields, fieldMappings.CardInfo6);
        }

        /// <summary>
        /// Rebuilds the access level combo box. If levels were fetched, each non-null level becomes
        /// an item with its description as the text and its id as the tag. Otherwise only the saved
        /// level is shown. For example, before any login, a saved id "12" with description "Main"
        /// gives one item, "Main", tagged "12", and it is selected by that tag. A saved id of "0"
        /// or an empty description counts as no saved level, so index 0 is selected.
        /// </summary>
        private void FillKantechAccessLevelsBox()
        {
            cmbAccessLevel.Items.Clear();
            var currentAccessLevel = DriverManager.Instance.Settings.FieldMappings.AccessLevel;
            if (_kantechAccessLevels.Count > 0)
            {
                for (var i = 0; i < _kantechAccessLevels.Count(); i++)
                {
                    var kantechAccessLevel = _kantechAccessLevels[i];
                    if (kantechAccessLevel == null) continue;
                    var item = new ComboBoxItem
                    {
                        Content = kantechAccessLevel.Description,
                        Tag = kantechAccessLevel.AccessLevelId
                    };
                    cmbAccessLevel.Items.Add(item);
                }
            }
            else if ((currentAccessLevel.AccessLevelId != "0") && (!string.IsNullOrEmpty(currentAccessLevel.Description)))
            {
                var item = new ComboBoxItem
                {
                    Content = currentAccessLevel.Description,
                    Tag = currentAccessLevel.AccessLevelId
                };
                cmbAccessLevel.Items.Add(item);
            }
            if ((currentAccessLevel.AccessLevelId != "0") && (!string.IsNullOrEmpty(currentAccessLevel.Description)))
            {
                cmbAccessLevel.SelectIndexByItemTag(currentAccessLevel.AccessLevelId);
            }
            else cmbAccessLevel.SelectedIndex = 0;

        }

        /// <summary>
        /// Works the same way as the access level box. Fetched card types become items tagged with
        /// their key. Before login, the saved card type string is used as both the text and the tag
        /// of a single item.
        /// </summary>
        private void FillKantechCardTypesBox()
        {
            cmbCardType.Items.Clear();
            var selectedCardType = DriverManager.Instance.Settings.FieldMappings.CardType;
            if (_kantechCardTypes.Count > 0)
            {
                foreach (var cardType in _kantechCardTypes)
                {
                    var item = new ComboBoxItem
                    {
                        Content = cardType.Value,
                        Tag = cardType.Key
                    };
                    cmbCardType.Items.Add(item);
                }
            }
            else if (!string.IsNullOrEmpty(selectedCardType))
            {
                var item = new ComboBoxItem
                {
                    Content = selectedCardType,
                    Tag = selectedCardType
                };
                cmbCardType.Items.Add(item);
            }
            if (!string.IsNullOrEmpty(selectedCardType))
            {
                cmbCardType.SelectIndexByItemTag(selectedCardType);
            }
            else cmbCardType.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs after each login attempt. Keys that are missing are skipped, so those labels keep
        /// their current text. A null or empty dictionary leaves all six labels as they are.
        /// </summary>
        private void InitializeCardInfoFields()
        {
            var cardInfoFieldLabels = DriverManager.Instance.CardInfoFieldLabels;
            if ((cardInfoFieldLabels == null) || (cardInfoFieldLabels.Count < 1)) return;
            for (var i = 1; i <= Constants.NumberOfCardInfoFields; i++)
            {
                if (!cardInfoFieldLabels.TryGetValue(Constants.XmlNodeLabelCardInfoBase + i, out var cardInfoName)) continue;
                // A label that is empty after Trim is ignored by SetCardInfoLabel.
                SetCardInfoLabel(i, cardInfoName.Trim());
            }
        }

        /// <summary>
        /// Index values outside 1 to 6 fall through the switch and change nothing.
        /// </summary>
        private void SetCardInfoLabel(int index, string label)
        {
            if (string.IsNullOrEmpty(label)) return;
            switch (index)
            {
                case 1:
                    lblCardInfo1.Content = label;
                    break;
                case 2:
                    lblCardInfo2.Content = label;
                    break;
                case 3:
                    lblCardInfo3.Content = label;
                    break;
                case 4:
                    lblCardInfo4.Content = label;
                    break;
                case 5:
                    lblCardInfo5.Content = label;
                    break;
                case 6:
                    lblCardInfo6.Content = label;
                    break;
            }
        }

        private void ReadValuesFromUi()
        {
            ReadLoginSettingsFromUi();
            ReadFieldMappingSettingsFromUi();
            DriverManager.Instance.Settings.AdvancedOptions = advancedOptionsControl1.GetAdvancedOptions();
        }

        /// <summary>
        /// Values are trimmed, so leading or trailing spaces typed into the password are dropped as
        /// well.
        /// </summary>
        private void ReadLoginSettingsFromUi()
        {
            DriverManager.Instance.Settings.ConnectionSettings.Server = txtServer.Text.Trim();
            DriverManager.Instance.Settings.ConnectionSettings.Port = txtPort.Text.Trim();
            DriverManager.Instance.Settings.ConnectionSettings.Username = txtUserName.Text.Trim();
            DriverManager.Instance.Settings.ConnectionSettings.Password = KantechPasswordBox.Password.Trim();
            // IsChecked is a nullable bool; Convert.ToBoolean turns a null state into false.
            DriverManager.Instance.Settings.ConnectionSettings.UseSecureMode = Convert.ToBoolean(chkUseSecureSession.IsChecked);
        }

        private void ReadFieldMappingSettingsFromUi()
        {
            // The tags come from the selected items, so the stored card type and access level id
            // are the tags built in the Fill methods. UpdateAccessLevelInformation is called only
            // after both the id and the description are set.
            DriverManager.Instance.Settings.FieldMappings.CardType = cmbCardType.GetTagFromSelectedItem();
            DriverManager.Instance.Settings.FieldMappings.AccessLevel.AccessLevelId = cmbAccessLevel.GetTagFromSelectedItem();
            DriverManager.Instance.Settings.FieldMappings.AccessLevel.Description = cmbAccessLevel.Text;
            DriverManager.Instance.UpdateAccessLevelInformation();
            // The mapped field names come from each combo box's Text, which is empty when nothing
            // is selected and so fails the required-field checks.
            DriverManager.Instance.Settings.FieldMappings.KantechRecordId = cmbRecordId.Text;
            DriverManager.Instance.Settings.FieldMappings.CardNumber = cmbCardNumber.Text;
            DriverManager.Instance.Settings.FieldMappings.KantechUserName = cmbKantechUsername.Text;
            DriverManager.Instance.Settings.FieldMappings.StartDate = cmbStartDate.Text;
            DriverManager.Instance.Settings.FieldMappings.EndDate = cmbEndDate.Text;
            DriverManager.Instance.Settings.FieldMappings.CardInfo1 = cmbCardInfo1.Text;
            DriverManager.Instance.Settings.FieldMappings.CardInfo2 = cmbCardInfo2.Text;
            DriverManager.Instance.Settings.FieldMappings.CardInfo3 = cmbCardInfo3.Text;
            DriverManager.Instance.Settings.FieldMappings.CardInfo4 = cmbCardInfo4.Text;
            DriverManager.Instance.Settings.FieldMappings.CardInfo5 = cmbCardInfo5.Text;
            DriverManager.Instance.Settings.FieldMappings.CardInfo6 = cmbCardInfo6.Text;
        }

        /// <summary>
        /// All four of username, password, server and port must be non-empty. UseSecureMode is not
        /// checked, and no message is shown.
        /// </summary>
        private static bool AreConnectionSettingsValid()
        {
            var kantechConnectionSettings = DriverManager.Instance.Settings.ConnectionSettings;
            if (kantechConnectionSettings == null) return false;
            return !string.IsNullOrEmpty(kantechConnectionSettings.Username) && !string.IsNullOrEmpty(kantechConnectionSettings.Password)
                   && !String.IsNullOrEmpty(kantechConnectionSettings.Server) && !String.IsNullOrEmpty(kantechConnectionSettings.Port);
        }

        /// <summary>
        /// A connection failure shows its own message box and stops there. After that, six mappings
        /// are checked and every failure is collected into a single message, with
        /// connectionSettingsValid reused as the overall flag. For example, if both card type and
        /// start date are empty, the box lists two lines. End date and the six card info fields are
        /// optional. Null mappings return false with no message.
        /// </summary>
        private static bool AreSettingsValid()
        {
            var connectionSettingsValid = AreConnectionSettingsValid();
            if (!connectionSettingsValid)
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("Please enter the incomplete connection settings."),
                    UiLocalizationUtilities.Translate("Incomplete Connection Settings."), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            var missingFields = string.Empty;
            var mappings = DriverManager.Instance.Settings.FieldMappings;
            if (mappings == null) return false;
            if (string.IsNullOrEmpty(mappings.AccessLevel.AccessLevelId))
            {
                missingFields = UiLocalizationUtilities.Translate(" - Kantech Access Level cannot be blank") + Environment.NewLine;
                connectionSettingsValid = false;
            }
            if (String.IsNullOrEmpty(mappings.CardType))
            {
                missingFields += UiLocalizationUtilities.Translate(" - Kantech Card Type cannot be blank") + Environment.NewLine;
                connectionSettingsValid = false;
            }
            if (String.IsNullOrEmpty(mappings.KantechRecordId))
            {
                missingFields += UiLocalizationUtilities.Translate(" - Kantech Record Id cannot be blank") + Environment.NewLine;
                connectionSettingsValid = false;
            }
            if (string.IsNullOrEmpty(mappings.CardNumber))
            {
                missingFields += UiLocalizationUtilities.Translate(" - Card Number cannot be blank") + Environment.NewLine;
                connectionSettingsValid = false;
            }
            if (String.IsNullOrEmpty(mappings.KantechUserName))
            {
                missingFields += UiLocalizationUtilities.Translate(" - Kantech Username cannot be blank:") + Environment.NewLine;
                connectionSettingsValid = false;
            }
            if (String.IsNullOrEmpty(mappings.StartDate))
            {
                missingFields += UiLocalizationUtilities.Translate(" - Start Date cannot be blank:") + Environment.NewLine;
                connectionSettingsValid = false;
            }
            if (connectionSettingsValid) return true;
            missingFields = UiLocalizationUtilities.Translate("At least one required field is not mapped.") + Environment.NewLine +
                Environment.NewLine + missingFields + Environment.NewLine + "Please map the missing fields and try again.";
            MessageBox.Show(missingFields, UiLocalizationUtilities.Translate("Required Field(s) Missing"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return false;
        }


        #region Kantech server login thread

        /// <summary>
        /// Runs on a pool thread, so it touches no controls; progress and text reach the UI through
        /// ReportProgress. Each step sleeps so its message stays readable. A failure reports 100,
        /// waits 4 seconds and returns normally, so RunWorkerCompleted sees no error.
        /// </summary>
        private void LoginToKantechServerDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (worker == null) return;
            worker.ReportProgress(10);
            var result = DriverManager.Instance.Login();
            switch (result)
            {
                case AcsCommandResultCodes.ConnectionTimeout:
                    worker.ReportProgress(100, UiLocalizationUtilities.Translate("Unable to constact server, check server name and port"));
                    Thread.Sleep(4000);
                    return;
                case AcsCommandResultCodes.Unauthorized:
                    worker.ReportProgress(100, UiLocalizationUtilities.Translate("Unable to login to server, check user name and password"));
                    Thread.Sleep(4000);
                    return;
                case AcsCommandResultCodes.Success:
                    worker.ReportProgress(25, UiLocalizationUtilities.Translate("Login successful..."));
                    Thread.Sleep(500);
                    break;
                default:
                    worker.ReportProgress(100, UiLocalizationUtilities.Translate("An unknown error occured, see log file for details"));
                    Thread.Sleep(4000);
                    return;
            }
            // Retrieve the Kantech Access Levels
            worker.ReportProgress(50, UiLocalizationUtilities.Translate("Retrieving Access Levels..."));
            Thread.Sleep(500);
            // Replaces the list even when the result is empty, which clears levels fetched by an
            // earlier login.
            _kantechAccessLevels = DriverManager.Instance.GetKantechAccessLevels();
            if (_kantechAccessLevels.Count < 1)
            {
                worker.ReportProgress(100, UiLocalizationUtilities.Translate("Unable to retrieve Kantech Access Levels"));
                Thread.Sleep(4000);
                return;
            }
            // Retrieve the Kantech Card Types
            worker.ReportProgress(75, UiLocalizationUtilities.Translate("Retieving Card Types..."));
            Thread.Sleep(500);
            // Card types are fetched only after at least one access level came back.
            _kantechCardTypes = DriverManager.Instance.GetKantechCardTypes();
            if (_kantechCardTypes.Count < 1)
            {
                worker.ReportProgress(100, UiLocalizationUtilities.Translate("Unable to retrieve Kantech Card Types"));
                Thread.Sleep(4000);
                return;
            }
            worker.ReportProgress(100, UiLocalizationUtilities.Translate("Success"));
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Runs on the UI thread. e.Error is set only when DoWork threw. The boxes are refilled,
        /// the control is re-enabled and the cursor restored on every outcome, using whatever the
        /// two lists now hold.
        /// </summary>
        private void LoginToKantechServerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, UiLocalizationUtilities.Translate("Error"));
            }
            panKantechConnectionStatus.Visibility = Visibility.Hidden;
            FillKantechAccessLevelsBox();
            FillKantechCardTypesBox();
            InitializeCardInfoFields();
            KantechControl.IsEnabled = true;
            progressBar.Value = 0;
            Cursor = _origninalCursor;
            // The settings tab is selected only when more than one level was fetched; with exactly
            // one level, the current tab stays.
            tabSettings.IsSelected = (_kantechAccessLevels.Count > 1);
        }

        /// <summary>
        /// Calls made without a message, such as ReportProgress(10), move only the bar and leave
        /// the previous text in place.
        /// </summary>
        private void LoginToKantechServerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            if (!String.IsNullOrEmpty(e.UserState as string))
            {
                lblProgressBar.Content = e.UserState.ToString();
            }
        }

        #endregion



        /// <summary>
        /// Controls are copied into the settings before validation. If validation fails, the
        /// in-memory settings are already changed, but nothing is written.
        /// </summary>
        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            ReadValuesFromUi();
            if (!AreSettingsValid()) return;
            // Settings are written before the confirmation; answering No to closing keeps the
            // window open and still logged in.
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);
            if (!Base.Localization.ShowSettingsSavedMessage()) return;
            LogoutOfKantechServer();
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Logs out whether or not a login happened, and writes nothing. Values copied in by an
        /// earlier login attempt remain in memory.
        /// </summary>
        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            LogoutOfKantechServer();
            DialogResult = false;
            Close();
        }

        private void BtnLoginClick(object sender, RoutedEventArgs e)
        {
            LoginToKantechServer();
        }

        /// <summary>
        /// DragMove requires the left button to be down, which is why it is called from the
        /// MouseLeftButtonDown handler; it lets the window be dragged by its custom title bar.
        /// </summary>
        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void CmdExitClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }
    }
}
