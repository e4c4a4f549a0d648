/*
 * Provides the WPF configuration window that edits the S2 connector settings held by the shared
 * DriverManager instance. The constructor loads the settings file named on the command line and
 * copies its values into the controls. Login reads the connection fields back, then a
 * BackgroundWorker logs in and fetches card formats and access levels, reporting progress to a
 * status panel and refilling the two S2 combo boxes when it finishes. Save and the debug buttons
 * first copy every control back into DriverManager.Instance.Settings, the one state all handlers
 * share; the debug buttons then run a single command and show its result XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.S2;

namespace Dalladex.S2Connector.Views
{
    public partial class AccessManagerUi : IAccessManagerUi
    {
        private const string MsgContactingServer = "Attempting to contact S2 NetBox...";
        private const string MsgLoginSuccess = "Login successful...";
        private const string MsgLoginFailed = "Unable to login to NetBox, check user name and password";
        private const string MsgErrorContactingServer = "Unable to contact NetBox, check IP Address";
        private const string MsgUnknownErrorOccured = "An unknown error occured, see log file for details";
        private const string MsgRetrievingS2Groups = "Retrieving data...";
        private const string MsgUnableToRetrieveS2CardFormats = "Unable to retrieve S2 card formats.";
        private const string MsgUnableToRetrieveS2AccessLevels = "Unable to retrieve S2 access levels.";
        private const string MsgCloseAccessManager = "Close Access Manager and discard any changes made to the settings?";
        private const string MsgSettingsSaved = "The configuration has been saved.\n\nDo you want to close Access Manager?";
        private const string MsgSuccess = "Success";

        /// <summary>
        /// Path taken from the command line in the constructor; both loading and saving use it, and
        /// it cannot change for the life of the window.
        /// </summary>
        private readonly string _settingsFileName;
        private readonly BackgroundWorker _loginToS2ServerWorker = new BackgroundWorker();
        /// <summary>
        /// Cursor saved by LoginToS2Server before it switches to the wait cursor, and put back by
        /// LoginToS2ServerRunWorkerCompleted.
        /// </summary>
        private System.Windows.Input.Cursor _originalCursor;
        /// <summary>
        /// These two lists are filled on the worker thread after a successful login and read on the
        /// UI thread when the worker completes. Until then they stay empty, so the combo boxes can
        /// only show the saved selection.
        /// </summary>
        private List<string> _s2CardFormats = new List<string>();
        private List<string> _s2AccessLevels = new List<string>();

        public AccessManagerUi()
        {
            InitializeComponent();

            // Progress reporting must be on because LoginToS2ServerDoWork calls ReportProgress,
            // which throws when this is false.
            _loginToS2ServerWorker.WorkerReportsProgress = true;
            _loginToS2ServerWorker.WorkerSupportsCancellation = true;
            _loginToS2ServerWorker.DoWork += LoginToS2ServerDoWork;
            _loginToS2ServerWorker.ProgressChanged += LoginToS2ServerProgressChanged;
            _loginToS2ServerWorker.RunWorkerCompleted += LoginToS2ServerRunWorkerCompleted;

            var parentProgramName = SystemUtils.GetParentProgramName();
            lblTitle.Text = parentProgramName + " <--> S2";
            lblSettingsDirections.Text = "Select the S2 Card Format and Access Level that visitors will be assigned and map the S2 group fields to " +
                                          parentProgramName + " record fields. When a record is saved in " + parentProgramName +
                                          ", the mapped values will be sent to the S2 NetBox.";

            // The file name must be known and the file loaded before anything below reads
            // DriverManager.Instance, because the title label, advanced options and all controls
            // are filled from the loaded settings.
            _settingsFileName = GetSettingsFileName();
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);

            lblLobbyTrackFields.Content = parentProgramName + " " + DriverManager.Instance.CardSourceProps.CardSourceName + " Fields";
            advancedOptionsControl1.InitializeControls("S2", DriverManager.Instance.Settings.AdvancedOptions);

            WriteValuesToConnectionUi();
            // Runs before any login, so the card format and access level lists are still empty and
            // each S2 box holds at most its saved value.
            WriteValuesToFieldMappingUi();
        }

        public void ExitApp()
        {
            var result = MessageBox.Show(MsgCloseAccessManager,
                                         "Abandon Changes",
                                         MessageBoxButton.YesNo,
                                         MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
            {
                return;
            }
            // Only an explicit Yes gets here; No returns with the window and its unsaved edits
            // intact. The S2 session is logged out before the application shuts down.
            DriverManager.Instance.Logout();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Returns the command-line entry at index 2 as the settings file path (index 0 is the
        /// executable). Any exception while reading it yields an empty string.
        /// </summary>
        private static string GetSettingsFileName()
        {
            try
            {
                var commandLineArgs = Environment.GetCommandLineArgs();
                return commandLineArgs.Count() > 1 ? commandLineArgs[2] : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls; all status text goes through
        /// ReportProgress to the UI thread. It logs in, and only on Success goes on to fetch card
        /// formats and access levels. Every failure code reports 100 percent with its message and
        /// returns early, leaving both lists unchanged. Each Sleep holds the worker so the last
        /// message stays visible before RunWorkerCompleted hides the panel: four seconds after a
        /// failed login, one second after fetching.
        /// </summary>
        private void LoginToS2ServerDoWork(object sender, DoWorkEventArgs e)
        {
            var bgw = sender as BackgroundWorker;
            if (bgw == null)
            {
                return;
            }

            bgw.ReportProgress(10);
            var s2CommStatus = DriverManager.Instance.Login();
            switch (s2CommStatus)
            {
                case AcsCommandResultCodes.ConnectionTimeout:
                    {
                        bgw.ReportProgress(100, MsgErrorContactingServer);
                        System.Threading.Thread.Sleep(4000);
                        return;
                    }
                case AcsCommandResultCodes.Unauthorized:
                    {
                        bgw.ReportProgress(100, MsgLoginFailed);
                        System.Threading.Thread.Sleep(4000);
                        return;
                    }
                case AcsCommandResultCodes.Success:
                    {
                        bgw.ReportProgress(25, MsgLoginSuccess);
                        System.Threading.Thread.Sleep(500);
                        break;
                    }
                // UnknownError and any code not listed above share the same message and early
                // return.
                case AcsCommandResultCodes.UnknownError:
                default:
                    {
                        bgw.ReportProgress(100, MsgUnknownErrorOccured);
                        System.Threading.Thread.Sleep(4000);
                        return;
                    }
            }

            bgw.ReportProgress(50, MsgRetrievingS2Groups);
            System.Threading.Thread.Sleep(500);
            // Written here and read by LoginToS2ServerRunWorkerCompleted on the UI thread, which
            // runs only after this method has returned.
            _s2CardFormats = DriverManager.Instance.GetS2CardFormats();
            _s2AccessLevels = DriverManager.Instance.GetS2AccessLevels();

            string status;
            // Card formats are checked first, so when both lists are empty only the card format
            // message appears. Success is reported only when both lists hold at least one entry.
            if (_s2CardFormats.Count() < 1)
            {
                status = MsgUnableToRetrieveS2CardFormats;
            }
            else if (_s2AccessLevels.Count < 1)
            {
                status = MsgUnableToRetrieveS2AccessLevels;
            }
            else
            {
                status = MsgSuccess;
            }

            bgw.ReportProgress(100, status);
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns or throws. An exception from DoWork arrives
        /// in e.Error and is shown, but the window is restored either way: the panel is hidden,
        /// both combo boxes are refilled from whatever the lists now hold, the controls are
        /// re-enabled, the progress bar is reset and the cursor is restored.
        /// </summary>
        private void LoginToS2ServerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Error");
            }

            panS2ConnectionStatus.Visibility = Visibility.Hidden;
            FillS2CardFormatsBox();
            FillS2AccessLevelsBox();
            S2Control.IsEnabled = true;
            progressBar.Value = 0;
            Cursor = _originalCursor;
            // The settings tab is selected only when more than one card format was retrieved; with
            // zero or one format it is deselected.
            tabSettings.IsSelected = (_s2CardFormats.Count > 1);
        }

        /// <summary>
        /// Raised on the UI thread for each ReportProgress call. The bar always moves, but the
        /// label changes only when a non-empty string is passed. The first ReportProgress(10)
        /// therefore keeps the "contacting server" text set by LoginToS2Server.
        /// </summary>
        private void LoginToS2ServerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            if (!string.IsNullOrEmpty((e.UserState as string)))
            {
                lblProgressBar.Content = e.UserState.ToString();
            }
        }

        /// <summary>
        /// Copies the connection boxes into the shared settings first, because the validity check
        /// reads DriverManager.Instance.Settings, not the controls. Invalid settings make it return
        /// silently, with no message. S2Control stays disabled while the worker runs, so a second
        /// click cannot call RunWorkerAsync, which throws while the worker is busy.
        /// </summary>
        private void LoginToS2Server()
        {
            ReadLoginSettingsFromUi();

            if (!AreConnectionSettingsValid())
            {
                return;
            }

            _originalCursor = Cursor;
            Cursor = System.Windows.Input.Cursors.Wait;
            S2Control.IsEnabled = false;
            lblProgressBar.Content = MsgContactingServer;
            panS2ConnectionStatus.Visibility = Visibility.Visible;
            _loginToS2ServerWorker.RunWorkerAsync(this);
        }

        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            // Every control is copied into the shared settings before validation, since
            // AreSettingsValid checks those settings. Invalid input returns before the settings
            // file is written.
            ReadValuesFromUi();

            if (!AreSettingsValid())
            {
                return;
            }

            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);
            var result = MessageBox.Show(MsgSettingsSaved, MsgSuccess, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            // The file is already written at this point; only Yes logs out and closes Access
            // Manager, while No and Cancel keep it open for further edits.
            if (result == MessageBoxResult.Yes)
            {
                DriverManager.Instance.Logout();
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Logs out and closes at once, without saving and without the confirmation that ExitApp
        /// asks for.
        /// </summary>
        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            DriverManager.Instance.Logout();
            Application.Current.Shutdown();
        }

        private void WriteValuesToConnectionUi()
        {
            txtIpAddrss.Text = DriverManager.Instance.Settings.ConnectionSettings.IpAddress;
            txtPort.Text = DriverManager.Instance.Settings.ConnectionSettings.Port.ToString();
            txtUsername.Text = DriverManager.Instance.Settings.ConnectionSettings.Username;
            txtPassword.Password = DriverManager.Instance.Settings.ConnectionSettings.Password;
        }

        /// <summary>
        /// Fills each mapping combo box with the card source's database field names, sorted, and
        /// passes the name already saved for that mapping. A null list is passed on unsorted.
        /// </summary>
        private void WriteValuesToFieldMappingUi()
        {
            FillS2CardFormatsBox();
            FillS2AccessLevelsBox();

            // Example for the S2 box fillers below: no levels retrieved and a saved value "Lobby"
            // gives the single item "Lobby", chosen through Text. Retrieved levels with an empty
            // saved value select the first item.
            var listColumns = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;
            if (listColumns != null)
            {
                listColumns.Sort();
            }

            Utilities.FillComboBox(cmbRecordId, listColumns, DriverManager.Instance.Settings.FieldMappings.S2RecordId);
            Utilities.FillComboBox(cmbEncodedNumber, listColumns, DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber);
            Utilities.FillComboBox(cmbCardId, listColumns, DriverManager.Instance.Settings.FieldMappings.CardId);
            Utilities.FillComboBox(cmbFirstName, listColumns, DriverManager.Instance.Settings.FieldMappings.FirstName);
            Utilities.FillComboBox(cmbMiddleName, listColumns, DriverManager.Instance.Settings.FieldMappings.MiddleName);
            Utilities.FillComboBox(cmbLastName, listColumns, DriverManager.Instance.Settings.FieldMappings.LastName);
            Utilities.FillComboBox(cmbEnableDate, listColumns, DriverManager.Instance.Settings.FieldMappings.ActivationDate);
            Utilities.FillComboBox(cmbExpirationDate, listColumns, DriverManager.Instance.Settings.FieldMappings.ExpirationDate);
        }

        /// <summary>
        /// Offers the access levels retrieved at login. If none were retrieved, the saved value
        /// alone is added, so the box still has an item matching it; with nothing retrieved and
        /// nothing saved, the box stays empty.
        /// </summary>
        private void FillS2AccessLevelsBox()
        {
            cmbS2AccessLevels.Items.Clear();
            var paramValue = DriverManager.Instance.Settings.FieldMappings.S2AccessLevel;
            ComboBoxItem item;
            if (_s2AccessLevels.Count > 0)
            {
                for (var i = 0; i < _s2AccessLevels.Count(); i++)
                {
                    item = new ComboBoxItem {Content = _s2AccessLevels[i]};
                    cmbS2AccessLevels.Items.Add(item);
                }
            }
            else if (!string.IsNullOrEmpty(paramValue))
            {
                item = new ComboBoxItem {Content = paramValue};
                cmbS2AccessLevels.Items.Add(item);
            }

            if (string.IsNullOrEmpty(paramValue))
            {
                cmbS2AccessLevels.SelectedIndex = 0;
            }
            else
            {
                cmbS2AccessLevels.Text = paramValue;
            }
        }

        /// <summary>
        /// Follows the same rules as FillS2AccessLevelsBox, applied to the retrieved card formats
        /// and FieldMappings.S2CardFormat.
        /// </summary>
        private void FillS2CardFormatsBox()
        {
            cmbS2CardFormats.Items.Clear();
            var paramValue = DriverManager.Instance.Settings.FieldMappings.S2CardFormat;
            if (_s2CardFormats.Count > 0)
            {
                for (var i = 0; i < _s2CardFormats.Count(); i++)
                {
                    ComboBoxItem item;
                    item = new ComboBoxItem {Content = _s2CardFormats[i]};
                    cmbS2CardFormats.Items.Add(item);
                }
            }
            else if (!string.IsNullOrEmpty(paramValue))
            {
                ComboBoxItem item;
                item = new ComboBoxItem {Content = paramValue};
                cmbS2CardFormats.Items.Add(item);
            }
            if (string.IsNullOrEmpty(paramValue))
            {
                cmbS2CardFormats.SelectedIndex = 0;
            }
            else
            {
                cmbS2CardFormats.Text = paramValue;
            }
        }

        /// <summary>
        /// Gathers the connection fields, the field mappings and the advanced options into
        /// DriverManager.Instance.Settings. Save and the three debug buttons call it before using
        /// those settings.
        /// </summary>
        private void ReadValuesFromUi()
        {
            ReadLoginSettingsFromUi();
            ReadFieldMappingSettingsFromUi();
            DriverManager.Instance.Settings.AdvancedOptions = advancedOptionsControl1.GetAdvancedOptions();
        }

        private void ReadLoginSettingsFromUi()
        {
            DriverManager.Instance.Settings.ConnectionSettings.IpAddress = txtIpAddrss.Text.Trim();
            long tmpLong;
            // An unparsable port, such as "abc" or an empty box, becomes 0, which
            // AreConnectionSettingsValid rejects; " 8080 " is trimmed and parsed to 8080.
            DriverManager.Instance.Settings.ConnectionSettings.Port = long.TryParse(txtPort.Text.Trim(), out tmpLong) ? tmpLong : 0;
            DriverManager.Instance.Settings.ConnectionSettings.Username = txtUsername.Text.Trim();
            // The password is trimmed like the other fields, so leading or trailing spaces typed
            // into it are dropped.
            DriverManager.Instance.Settings.ConnectionSettings.Password = txtPassword.Password.Trim();
        }

        /// <summary>
        /// Stores each combo box's Text, the column name it displays. A box with nothing chosen
        /// stores an empty string, which AreSettingsValid reports for the required mappings.
        /// </summary>
        private void ReadFieldMappingSettingsFromUi()
        {
            DriverManager.Instance.Settings.FieldMappings.S2CardFormat = cmbS2CardFormats.Text;
            DriverManager.Instance.Settings.FieldMappings.S2AccessLevel = cmbS2AccessLevels.Text;
            DriverManager.Instance.Settings.FieldMappings.S2RecordId = cmbRecordId.Text;
            DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber = cmbEncodedNumber.Text;
            DriverManager.Instance.Settings.FieldMappings.CardId = cmbCardId.Text;
            DriverManager.Instance.Settings.FieldMappings.FirstName = cmbFirstName.Text;
            DriverManager.Instance.Settings.FieldMappings.MiddleName = cmbMiddleName.Text;
            DriverManager.Instance.Settings.FieldMappings.LastName = cmbLastName.Text;
            DriverManager.Instance.Settings.FieldMappings.ActivationDate = cmbEnableDate.Text;
            DriverManager.Instance.Settings.FieldMappings.ExpirationDate = cmbExpirationDate.Text;
        }

        /// <summary>
        /// Builds a separate mapping object for the debug commands and leaves the shared settings
        /// unchanged. The name, card, record and date values come from the test text boxes, while
        /// access level and card format are the same selections used on the settings tab.
        /// </summary>
        private S2FieldMappings ReadDebugDataFromUi()
        {
            var fm = new S2FieldMappings
                     {
                         FirstName = txtFirstname.Text,
                         MiddleName = txtMiddlename.Text,
                         LastName = txtLastname.Text,
                         EncodedCardNumber = txtEncodedNumber.Text,
                         CardId = txtCardId.Text,
                         S2RecordId = txtRecordId.Text,
                         S2AccessLevel = cmbS2AccessLevels.Text,
                         S2CardFormat = cmbS2CardFormats.Text,
                         ActivationDate = txtStartDate.Text,
                         ExpirationDate = txtEndDate.Text
                     };
            return fm;
        }

        /// <summary>
        /// Requires username, password and IP address to be non-empty and Port to be positive. It
        /// shows no message and leaves that to the caller.
        /// </summary>
        private static bool AreConnectionSettingsValid()
        {
            if (DriverManager.Instance.Settings.ConnectionSettings == null)
            {
                return false;
            }

            var isValid = !string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.Username) &&
                          !string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.Password) &&
                          !string.IsNullOrEmpty(DriverManager.Instance.Settings.ConnectionSettings.IpAddress) &&
                          (DriverManager.Instance.Settings.ConnectionSettings.Port > 0);
            return isValid;
        }

        /// <summary>
        /// Checks the connection first and stops with a single message if that fails. Otherwise it
        /// collects one line for each blank required mapping into one dialog. Card ID, middle name,
        /// expiration date and access level are not required. Example: a blank FirstName and a
        /// blank ActivationDate give a dialog listing the First Name and Start Date lines.
        /// </summary>
        private static bool AreSettingsValid()
        {
            if (DriverManager.Instance.Settings.ConnectionSettings == null)
            {
                return false;
            }

            var msg = string.Empty;
            var isValid = AreConnectionSettingsValid();
            if (!isValid)
            {
                msg = "Please enter a valid Login ID and Password.";
                MessageBox.Show(msg, "Login ID / Password Missing", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.S2CardFormat))
            {
                msg = msg + "  - S2 Card Format cannot be blank" + Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.S2RecordId))
            {
                msg = msg + "  - S2 Record ID field cannot be blank" + Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber))
            {
                msg = msg + "  - Encoded Card Number field cannot be blank" + Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.FirstName))
            {
                msg = msg + "  - First Name field cannot be blank" + Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LastName))
            {
                msg = msg + "  - Last Name field cannot be blank" + Environment.NewLine;
                isValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.ActivationDate))
            {
                msg = msg + "  - Start Date field cannot be blank" + Environment.NewLine;
                isValid = false;
            }
            if (!isValid)
            {
                // The header and footer are added around the collected lines only here, after
                // every mapping has been checked.
                msg = "At least one required field is not mapped." + Environment.NewLine + Environment.NewLine +
                       msg + Environment.NewLine + "Please map the missing fields and try again.";
                MessageBox.Show(msg, "Required Field(s) Missing", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        private void CmdLoginClick(object sender, RoutedEventArgs e)
        {
            LoginToS2Server();
        }

        /// <summary>
        /// Runs AddVisitor once with the debug values, using the settings as they currently stand
        /// in the controls. It then shows the result XML under a timestamp.
        /// </summary>
        private void CmdAddVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.AddVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        /// <summary>
        /// Does the same steps as CmdAddVisitorClick, with ModifyVisitor as the command.
        /// </summary>
        private void CmdModifyVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.ModifyVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        /// <summary>
        /// Does the same steps as CmdAddVisitorClick, with DeleteVisitor as the command.
        /// </summary>
        private void CmdDeleteVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.DeleteVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

    }
}
