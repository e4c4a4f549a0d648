/*
 * WPF code-behind for a window that configures the Brivo connector. The constructor loads the
 * settings file named on the command line into the DriverManager singleton, then fills the
 * connection, field-mapping and advanced-option controls from it. Login runs a BackgroundWorker
 * that signs in and fetches groups off the UI thread; progress reports and completion refill the
 * group combo and decide whether the Settings tab opens. The worker thread writes _brivoGroups and
 * _loginSuccessful, and the UI-thread handlers read them. Save copies the controls back into
 * DriverManager, validates them and writes the temp settings file. The debug tab's buttons send
 * one command built from its text boxes and show the returned XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Brivo;

namespace Dalladex.BrivoConnector.Views
{
    public partial class AccessManagerUi : IAccessManagerUi
    {
        #region Constants/Member Variables

        private const string MsgContactingServer = ("Contacting Brivo Server...");
        private const string MsgRetrievingGroups = ("Retrieving Brivo Groups...");
        private const string MsgLoginFailed = ("Unable to login to server, check username and password");
        private const string MsgSuccess = ("Success");
        private const string MsgUnableToRetrieveGroups = ("Unable to retrieve Brivo Groups");
        private const string MsgCloseAccessManager = "Close Access Manager and discard any changes made to the settings?";

        /// <summary>
        /// Zero-based position of the debug tab in tabsContainer.Items; RemoveAt uses this index,
        /// so reordering the tabs in the markup changes which tab is removed.
        /// </summary>
        private const int DebugTab = 3;

        private readonly BackgroundWorker _retrieveBrivoGroupsWorker = new BackgroundWorker();
        private readonly BrivoGroupFieldMappings _brivoGroupFieldMappings;
        private readonly string _settingsFileName;

        /// <summary>
        /// Cleared on the UI thread before each login, replaced on the worker thread by the fetched
        /// list, and read by FillBrivoGroupsBox; while it is empty, the combo shows only the saved
        /// group.
        /// </summary>
        private List<StructGroup> _brivoGroups;

        /// <summary>
        /// Set on the worker thread and read in the completion handler, where it decides whether
        /// the Settings tab is selected; an exception in DoWork forces it back to false.
        /// </summary>
        private bool _loginSuccessful;

        #endregion

        #region Methods

        public AccessManagerUi()
        {
            InitializeComponent();
            // The settings file has to be loaded before any DriverManager value below is read,
            // since they all come from it; an empty name is passed when no argument was given.
            _settingsFileName = GetSettingsFileName();
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);
            _brivoGroupFieldMappings = new BrivoGroupFieldMappings();
            _brivoGroups = new List<StructGroup>();
            _retrieveBrivoGroupsWorker.WorkerReportsProgress = true;
            _retrieveBrivoGroupsWorker.WorkerSupportsCancellation = true;
            _retrieveBrivoGroupsWorker.DoWork += RetrieveBrivoGroupsDoWork;
            _retrieveBrivoGroupsWorker.ProgressChanged += RetrieveBrivoGroupsProgressChanged;
            _retrieveBrivoGroupsWorker.RunWorkerCompleted += RetrieveBrivoGroupsRunWorkerCompleted;

            var parentProgramName = SystemUtils.GetParentProgramName();
            lblTitle.Text = parentProgramName + " <--> Brivo";

            lblSettingsDirections.Text = ("Select the Brivo Group to which " + parentProgramName
                + " cardholders will be added and map the Brivo record fields to " + parentProgramName +
                                          " record fields. When a record is saved in " + parentProgramName + ", the" +
                                          " cardholder will be added to the selected Group and the mapped values will be sent to the Brivo server.");
            lblLobbyTrackFields.Content = parentProgramName + " " + DriverManager.Instance.CardSourceName + " Fields";

            // Replaces the instance created above with the loaded mappings, which
            // WriteValuesToFieldMappingUi uses to preselect each combo.
            _brivoGroupFieldMappings = DriverManager.Instance.GetBrivoGroupFieldMappings();
            advancedOptionsControl1.InitializeControls("Brivo" , DriverManager.Instance.AdvancedOptions);
            this.WriteValuesToConnectionUi();
            this.WriteValuesToFieldMappingUi();

            if (!IsDebugEnabled())
            {
                tabsContainer.Items.RemoveAt(DebugTab);
            }

            // FillBrivoGroupsBox always adds at least one item, so this enables the Settings tab
            // but does not select it.
            _loginSuccessful = false;
            this.ToggleSettingsUi(false);
        }

        public void ExitApp()
        {
            // Shutdown discards everything not yet saved with CmdSaveClick; answering No leaves
            // the window running.
            MessageBoxResult result = MessageBox.Show(MsgCloseAccessManager, "Abandon Changes", 
                                                        MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Element 0 of GetCommandLineArgs is the executable, so the file name is the third
        /// element; for "app.exe /x settings.tmp" it returns "settings.tmp". With exactly two
        /// elements cla[2] is out of range, and the catch returns an empty string.
        /// </summary>
        private static string GetSettingsFileName()
        {
            try
            {
                string[] cla = Environment.GetCommandLineArgs();
                return cla.Count() > 1 ? cla[2] : string.Empty;
            }
            catch (Exception) { return string.Empty;}
        }
      
        /// <summary>
        /// Runs on a thread-pool thread, so it touches no controls; the UI is updated only through
        /// ReportProgress, which raises ProgressChanged on the UI thread.
        /// </summary>
        private void RetrieveBrivoGroupsDoWork(object sender, DoWorkEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            if (bw == null) return;
            bw.ReportProgress(10);
            // On failure it reports 100 with the message and sleeps, so the text stays visible
            // before the completion handler hides the status panel.
            if (!DriverManager.Instance.LoginToBrivoServer())
            {
                bw.ReportProgress(100, MsgLoginFailed);
                _loginSuccessful = false;
                System.Threading.Thread.Sleep(2000);
                return;
            }
            bw.ReportProgress(50, MsgRetrievingGroups);
            _brivoGroups = DriverManager.Instance.GetAllBrivoGroups();
            // Login counts as successful only when at least one group comes back. A count of 0
            // reports failure and leaves the Settings tab unselected.
            _loginSuccessful = _brivoGroups.Count > 0;
            // ProgressChanged treats the value 80 as the signal that groups are ready, so the two
            // methods must use the same number.
            bw.ReportProgress(80, _loginSuccessful ? MsgSuccess : MsgUnableToRetrieveGroups);
            System.Threading.Thread.Sleep(1500);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends; e.Error holds any exception DoWork threw. It
        /// restores the controls disabled in RetrieveBrivoGroupsFromServer and clears the wait
        /// cursor set there.
        /// </summary>
        private void RetrieveBrivoGroupsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Error");
                _loginSuccessful = false;
            }
            panBrivoConnectionStatus.Visibility = Visibility.Hidden;
            FillBrivoGroupsBox();
            BrivoControl.IsEnabled = true;
            progressBar.Value = 0;
            ToggleSettingsUi(_loginSuccessful);
            Mouse.OverrideCursor = null;
        }

        private void RetrieveBrivoGroupsProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            // The first report (10) carries no state, so the cast yields null and the label keeps
            // the "contacting" text.
            if (!string.IsNullOrEmpty((string)e.UserState)) 
                lblProgressBar.Content = e.UserState.ToString();
            // At 80 the groups are already stored, so the combo is filled early and the bar jumps
            // to 100 during the final sleep.
            if (e.ProgressPercentage != 80) return;
            FillBrivoGroupsBox();
            progressBar.Value = 100;
        }

        /// <summary>
        /// Sets the wait cursor and validates the typed credentials; on invalid input it clears the
        /// cursor and does not start the worker.
        /// </summary>
        private void RetrieveBrivoGroupsFromServer()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            ReadLoginSettingsFromUi();
            if (!AreLoginSettingsValid())
            {
                Mouse.OverrideCursor = null;
                return;
            }
            BrivoControl.IsEnabled = false;
            // Emptying the list means a failed login leaves the combo holding only the saved
            // group, not groups from an earlier run.
            _brivoGroups.Clear();
            lblProgressBar.Content = MsgContactingServer;
            panBrivoConnectionStatus.Visibility = Visibility.Visible;
            // BrivoControl stays disabled until the completion handler re-enables it.
            _retrieveBrivoGroupsWorker.RunWorkerAsync(this);
        }

        private void ToggleSettingsUi(bool moveToSettingsTab)
        {
            // The tab is usable whenever the combo has items, but it is selected only when
            // moveToSettingsTab is true, which after a login means at least one group came back.
            tabSettings.IsEnabled = cmbBrivoGroup.Items.Count > 0;
            if (tabSettings.IsEnabled)
            {
                if (moveToSettingsTab) tabSettings.IsSelected = true;
            }
        }

        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            // The order matters: values are read from the UI, then validated, then the mappings
            // are pushed to DriverManager before the file is written; a failed check writes
            // nothing.
            ReadValuesFromUi();
            if (!AreSettingsValid())
            {
                return;
            }
            DriverManager.Instance.SetBrivoGroupFieldMappings(_brivoGroupFieldMappings);
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);
            var reply = MessageBox.Show("The configuration has been saved.\n\nDo you want to close Access Manager?",
                MsgSuccess, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (reply == MessageBoxResult.Yes)
            {
                Application.Current.Shutdown();
            }
        }

        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void WriteValuesToConnectionUi()
        {
            txtUsername.Text = DriverManager.Instance.BrivoConnSettings.Username;
            txtPassword.Password = DriverManager.Instance.BrivoConnSettings.Password;
            FillBrivoGroupsBox();
        }

        private void WriteValuesToFieldMappingUi()
        {
            // Sorted so each mapping combo lists the fields alphabetically; FillComboBox is given
            // the saved field name for each combo.
            List<string> fields = DriverManager.Instance.CardSourceDatabaseFields;
            fields.Sort();
            Utilities.FillComboBox(cmbRecordId, fields, _brivoGroupFieldMappings.LobbyTrackRecordId);
            Utilities.FillComboBox(cmbCardNumber, fields, _brivoGroupFieldMappings.CardNumber);
            Utilities.FillComboBox(cmbFirstName, fields, _brivoGroupFieldMappings.FirstName);
            Utilities.FillComboBox(cmbLastName, fields, _brivoGroupFieldMappings.LastName);
            Utilities.FillComboBox(cmbStartDate, fields, _brivoGroupFieldMappings.StartDate);
            Utilities.FillComboBox(cmbEndDate, fields, _brivoGroupFieldMappings.EndDate);
            Utilities.FillComboBox(cmbPin, fields, _brivoGroupFieldMappings.Pin);
        }

        /// <summary>
        /// Each fetched group becomes an item with its name as Content and its numeric id as Tag;
        /// an empty id becomes 0. A non-numeric id makes Convert.ToInt32 throw.
        /// </summary>
        private void FillBrivoGroupsBox()
        {
            cmbBrivoGroup.Items.Clear();
            string code;
            if (_brivoGroups.Count > 0)
            {
                for (var i = 0; i < _brivoGroups.Count(); i++)
                {
                    code = _brivoGroups[i].BrivoId.IdValue;
                    var comboBoxItem = new ComboBoxItem
                    {
                        Content = _brivoGroups[i].Name,
                        Tag = code.Length > 0 ? Convert.ToInt32(code) : 0
                    };
                    cmbBrivoGroup.Items.Add(comboBoxItem);
                }
            }
            else
            {
                code = DriverManager.Instance.BrivoConnSettings.BrivoGroup.Id;
                var comboBoxItem = new ComboBoxItem
                {
                    Content = DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name,
                    Tag = code.Length > 0 ? Convert.ToInt32(code) : 0
                };
                cmbBrivoGroup.Items.Add(comboBoxItem);
            }
            string groupName = DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name;
            // An empty saved name selects the first item; otherwise the saved name is assigned to
            // Text to pick that group.
            if (string.IsNullOrEmpty(groupName)) cmbBrivoGroup.SelectedIndex = 0;
            else cmbBrivoGroup.Text = groupName;
        }

        private void ReadLoginSettingsFromUi()
        {
            // Trimming means a password made only of spaces is stored as empty and fails
            // validation.
            DriverManager.Instance.BrivoConnSettings.Username = txtUsername.Text.Trim();
            DriverManager.Instance.BrivoConnSettings.Password = txtPassword.Password.Trim();
        }

        private void ReadValuesFromUi()
        {
            ReadLoginSettingsFromUi();
            // The Tag is an int, so the stored Id is its decimal text; with no selection both Id
            // and Name become empty, which AreSettingsValid rejects.
            DriverManager.Instance.BrivoConnSettings.BrivoGroup.Id =
                cmbBrivoGroup.SelectedItem == null ? String.Empty :
                    ((ComboBoxItem) cmbBrivoGroup.SelectedItem).Tag.ToString();

            DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name =
                cmbBrivoGroup.SelectedItem == null ? string.Empty :
                    ((ComboBoxItem) cmbBrivoGroup.SelectedItem).Content.ToString();

            // Advanced options
            DriverManager.Instance.AdvancedOptions = advancedOptionsControl1.GetAdvancedOptions();

            // Mappings take each combo's Text, so a combo with nothing selected yields an empty
            // string.
            _brivoGroupFieldMappings.LobbyTrackRecordId = cmbRecordId.Text;
            _brivoGroupFieldMappings.CardNumber = cmbCardNumber.Text;
            _brivoGroupFieldMappings.FirstName = cmbFirstName.Text;
            _brivoGroupFieldMappings.LastName = cmbLastName.Text;
            _brivoGroupFieldMappings.StartDate = cmbStartDate.Text;
            _brivoGroupFieldMappings.EndDate = cmbEndDate.Text;
            _brivoGroupFieldMappings.Pin = cmbPin.Text;
        }

        private static bool AreLoginSettingsValid()
        {
            // Missing settings return false without a message, unlike missing credentials.
            if (DriverManager.Instance.BrivoConnSettings == null)
            {
                return false;
            }
            bool result = !string.IsNullOrEmpty(DriverManager.Instance.BrivoConnSettings.Username) &&
                          !string.IsNullOrEmpty(DriverManager.Instance.BrivoConnSettings.Password);

            if (!result)
            {
                MessageBox.Show("Please enter a valid Login ID and Password.",
                    "Login ID / Password Missing", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Credentials are checked first with their own message. Then every missing required field
        /// is collected into one message, so with a blank group and card number both lines are
        /// listed together. EndDate and Pin are not required.
        /// </summary>
        private bool AreSettingsValid()
        {
            string strMsg = string.Empty;
            if (DriverManager.Instance.BrivoConnSettings == null) return false;
            var result = !string.IsNullOrEmpty(DriverManager.Instance.BrivoConnSettings.Username) &&
                          !string.IsNullOrEmpty(DriverManager.Instance.BrivoConnSettings.Password);
            if (!result)
            {
                strMsg = "Please enter a valid Login ID and Password.";
                MessageBox.Show(strMsg,
                    "Login ID / Password Missing", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name))
            {
                strMsg = strMsg + "  - Brivo Group cannot be blank" + Environment.NewLine;
                result = false;
            }
            if (string.IsNullOrEmpty(_brivoGroupFieldMappings.LobbyTrackRecordId))
            {
                strMsg = strMsg + "  - Record ID field cannot be blank" + Environment.NewLine;
                result = false;
            }
            if (string.IsNullOrEmpty(_brivoGroupFieldMappings.CardNumber))
            {
                strMsg = strMsg + "  - Card Number field cannot be blank" + Environment.NewLine;
                result = false;
            }
            if (string.IsNullOrEmpty(_brivoGroupFieldMappings.FirstName))
            {
                strMsg = strMsg + "  - First Name field cannot be blank" + Environment.NewLine;
                result = false;
            }
            if (string.IsNullOrEmpty(_brivoGroupFieldMappings.LastName))
            {
                strMsg = strMsg + "  - Last Name field cannot be blank" + Environment.NewLine;
                result = false;
            }
            if (string.IsNullOrEmpty(_brivoGroupFieldMappings.StartDate))
            {
                strMsg = strMsg + "  - Start Date field cannot be blank" + Environment.NewLine;
                result = false;
            }
            if (!result)
            {
                strMsg = "At least one required field is not mapped." + Environment.NewLine + Environment.NewLine
                         + strMsg + Environment.NewLine + "Please map the missing fields and try again.";
                MessageBox.Show(strMsg, "Required Field(s) Missing",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        private void CmdLoginClick(object sender, RoutedEventArgs e)
        {
            RetrieveBrivoGroupsFromServer();
        }

        /// <summary>
        /// Reuses the mapping type, but fills it with test record values typed into the debug tab,
        /// not with field names.
        /// </summary>
        private BrivoGroupFieldMappings ReadDebugDataFromUi()
        {
            return new BrivoGroupFieldMappings
            {
                FirstName = txtFirstname.Text,
                LastName = txtLastname.Text,
                CardNumber = txtCardNo.Text,
                LobbyTrackRecordId = txtRecordId.Text,
                Pin = txtPIN.Text,
                StartDate = txtStartDate.Text,
                EndDate = txtEndDate.Text
            };
        }

        /// <summary>
        /// ReadValuesFromUi runs first, so the command uses the connection, group and options
        /// currently shown; the result is stamped with local time. The modify and delete handlers
        /// below follow the same steps.
        /// </summary>
        private void CmdAddVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.AddVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdModifyVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.ModifyVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdDeleteVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();
            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.DeleteVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();

        }

        /// <summary>
        /// The debug tab appears only when the "debug" app setting is exactly "1"; any exception
        /// while reading it counts as disabled.
        /// </summary>
        private static bool IsDebugEnabled()
        {
            try
            {
                return SyneRa.ConfigurationHelper.GetAppSettingsItem("debug") == "1";
            }
            catch
            {
                return false;
            }
        }

        #endregion

    }
}
