using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using Dalladex.AccessControl.Base;
using Dalladex.Desktop.Wpf.Controls.Extensions;

namespace Dalladex.KantechConnector.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUI.xaml
    /// </summary>
    public partial class AccessManagerUI : IAccessManagerUi
    {
        private readonly BackgroundWorker _loginToKantechServerWorker = new BackgroundWorker();
        private readonly string _settingsFileName;
        private List<KantechAccessLevel> _kantechAccessLevels = new List<KantechAccessLevel>();
        private List<DalladexKeyValuePair<string, string>> _kantechCardTypes = new List<DalladexKeyValuePair<string, string>>();
        
        #region Construction and Declarations

        public AccessManagerUI()
        {
            InitializeComponent();

            // The progress and completion handlers run on the thread that called RunWorkerAsync,
            // which is the UI thread. That is why they can touch controls directly.
            _loginToKantechServerWorker.WorkerReportsProgress = true;
            _loginToKantechServerWorker.WorkerSupportsCancellation = true;
            _loginToKantechServerWorker.DoWork += LoginToKantechServerDoWork;
            _loginToKantechServerWorker.ProgressChanged += LoginToKantechServerProgressChanged;
            _loginToKantechServerWorker.RunWorkerCompleted += LoginToKantechServerRunWorkerCompleted;

            //--------------------
            //get the tmp xml settings file name 
            //--------------------
            _settingsFileName = GetSettingsFileName();
            
            //--------------------
            //load the driver manager
            //--------------------
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);
            
            // Read the parent pgm name from xml
            string parentPgmName = SystemUtils.GetParentProgramName();

            // Update window title bar
            lblTitle.Text = parentPgmName + " <--> Kantech";
            
            //--------------------
            //set params of the Settings tab
            //--------------------
            lblSettingsDirections.Text = "Enter the Kantech Access Level that cardholders will be assigned and map the Kantech group fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the Kantech system.".Translate(parentPgmName, parentPgmName);
            // The two arguments fill the two placeholders in order: first the parent program name,
            // then the card source name.
            lblLobbyTrackFields.Content = "<ST> <ST> Fields".Translate(parentPgmName, DriverManager.Instance.CardSourceProps.CardSourceName);

            //Load our connector's UI from our settings
            WriteValuesToConnectionUi();
            
            //Fill the field mapping combo boxes with the card source's database fields
            WriteValuesToFieldMappingsUi();

            //---------------------
            //Advanced options
            //---------------------
            advancedOptionsControl1.InitializeControls("Kantech", DriverManager.Instance.Settings.AdvancedOptions);
        }

        #endregion

        #region Utilities and Event Handling

        public void ExitApp()
        {
            // Shutdown happens without logging out of the server, unlike Save and Cancel.
            MessageBoxResult mboxResult = MessageBox.Show("Close Access Manager and discard any changes made to the settings?".Translate(),
                "Abandon Changes".Translate(), MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (mboxResult == MessageBoxResult.Yes)
            {
                // Any unsaved edits are dropped, because the settings file is written only from
                // the Save handler.
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Get the settings file name from the command line arguments
        /// </summary>
        private static string GetSettingsFileName()
        {
            try
            {
                string[] cmds = Environment.GetCommandLineArgs();
                // The settings file path is the third command-line argument, since index 0 is the
                // executable itself. With two or fewer arguments this returns an empty string and
                // the driver manager is given an empty file name.
                return cmds.Count() > 2 ? cmds[2] : string.Empty;

            }catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        #region Login to the Kantech Server

        /// <summary>
        /// Method to log in to the server
        /// </summary>
        private void LoginToKantechServer()
        {
            ReadLoginSettingsFromUi();
            
            //check to see if user did not fill in the settings windows completely
            if (!AreConnectionSettingsValid()) return;

            // The whole control is disabled so the Login button cannot start the worker again
            // while it is busy. The completed handler re-enables it and restores this cursor.
            originalCursor = Cursor;
            Cursor = Cursors.Wait;
            KantechControl.IsEnabled = false;

            this.lblProgressBar.Content = "Attempting to contact Kantech server...".Translate();
            this.panKantechConnectionStatus.Visibility = Visibility.Visible;
            this._loginToKantechServerWorker.RunWorkerAsync(this);
        }

        private Cursor originalCursor;

        private void LogoutOfKantechServer()
        {
            DriverManager.Instance.Logout();
        }

        #endregion

        #region WriteValues To the UI

        /// <summary>
        /// Take the settings from the file and present the correct values to the user
        /// </summary>
        private void WriteValuesToConnectionUi()
        {
            //Populates the Kantech connection details
            txtServer.Text = DriverManager.Instance.Settings.ConnectionSettings.Server;
            txtPort.Text = DriverManager.Instance.Settings.ConnectionSettings.Port;
            txtUserName.Text = DriverManager.Instance.Settings.ConnectionSettings.Username;
            KantechPasswordBox.Password = DriverManager.Instance.Settings.ConnectionSettings.Password;
            chkUseSecureSession.IsChecked = DriverManager.Instance.Settings.ConnectionSettings.UseSecureMode;
        }



        /// <summary>
        /// populate the comboboxes in the field mapping tage
        /// </summary>
        private void WriteValuesToFieldMappingsUi()
        {
            //Populate the Kantech's configured Access Level Option
            FillKantechAccessLevelsBox();

            //Populate the Kantech's configured Card Type Option
            FillKantechCardTypesBox();

            //Populate the Kantech's card fields mapping settings
            List<string> lobbytrackFields = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;
            // Sort works in place on the list held by CardSourceProps, so the sorted order is also
            // what other readers of that list see.
            if (lobbytrackFields != null)
            {
                lobbytrackFields.Sort();
            }

            KantechFieldMappings fieldMappings = DriverManager.Instance.Settings.FieldMappings;

            Utilities.FillComboBox(cmbRecordId, lobbytrackFields, fieldMappings.KantechRecordId);
            Utilities.FillComboBox(cmbCardNumber, lobbytrackFields, fieldMappings.CardNumber);
            Utilities.FillComboBox(cmbKantechUsername, lobbytrackFields, fieldMappings.KantechUserName);
            Utilities.FillComboBox(cmbStartDate, lobbytrackFields, fieldMappings.StartDate);
            Utilities.FillComboBox(cmbEndDate, lobbytrackFields, fieldMappings.EndDate);

            Utilities.FillComboBox(cmbCardInfo1, lobbytrackFields, fieldMappings.CardInfo1);
            Utilities.FillComboBox(cmbCardInfo2, lobbytrackFields, fieldMappings.CardInfo2);
            Utilities.FillComboBox(cmbCardInfo3, lobbytrackFields, fieldMappings.CardInfo3);
            Utilities.FillComboBox(cmbCardInfo4, lobbytrackFields, fieldMappings.CardInfo4);
            Utilities.FillComboBox(cmbCardInfo5, lobbytrackFields, fieldMappings.CardInfo5);
            Utilities.FillComboBox(cmbCardInfo6, lobbytrackFields, fieldMappings.CardInfo6);
        }

        /// <summary>
        /// Fill the access levels in the drop down menu
        /// </summary>
        private void FillKantechAccessLevelsBox()
        {
            // The box is cleared first because this runs at start-up and again after every login
            // attempt.
            cmbAccessLevel.Items.Clear();
            KantechAccessLevel selectedLevel = DriverManager.Instance.Settings.FieldMappings.AccessLevel;

            // Server data takes precedence once a login has succeeded. The saved level is then
            // only used to choose the selection.
            if (_kantechAccessLevels.Count > 0)
            {
                for (int i = 0; i < _kantechAccessLevels.Count(); i++)
                {
                    KantechAccessLevel aLevel = _kantechAccessLevels[i];
                    if (aLevel != null)
                    {
                        ComboBoxItem aLvl = new ComboBoxItem
                        {
                            Content = aLevel.Description,
                            Tag = aLevel.AccessLevelId
                        };

                        cmbAccessLevel.Items.Add(aLvl);
                    }
                }

            }
            else if (selectedLevel.AccessLevelId != "0" && !string.IsNullOrEmpty(selectedLevel.Description))
            {
                // In case the call to retrieve the list of access levels failed, and the user does not
                // log in and get a new list, but clicks the Save button (so that the Ok Cancel Settings)
                // menu comes up, to restore the settings that were just read from the settings XML file.
                ComboBoxItem aLvl = new ComboBoxItem
                {
                    Content = selectedLevel.Description,
                    Tag = selectedLevel.AccessLevelId
                };

                cmbAccessLevel.Items.Add(aLvl);

            }

            // The same "0"/empty rule decides whether to select the first item or look up the
            // saved id by tag.
            if (selectedLevel.AccessLevelId == "0" || string.IsNullOrEmpty(selectedLevel.Description))
            {
                cmbAccessLevel.SelectedIndex = 0;

            }
            else
            {
                cmbAccessLevel.SelectIndexByItemTag(selectedLevel.AccessLevelId);

            }
        }

        /// <summary>
        /// Fill the card types in the drop down menu
        /// </summary>
        private void FillKantechCardTypesBox()
        {
            // The box is cleared so repeated logins do not duplicate card type entries.
            cmbCardType.Items.Clear();
            string selectedCardType = DriverManager.Instance.Settings.FieldMappings.CardType;

            // Keys are the card type ids and values are the display text, so the Tag holds what
            // gets saved back.
            if (_kantechCardTypes.Count > 0)
            {
                foreach (var aTypePair in _kantechCardTypes)
                {
                    ComboBoxItem cardtypeItem = new ComboBoxItem
                    {
                        Content = aTypePair.Value,
                        Tag = aTypePair.Key
                    };

                    cmbCardType.Items.Add(cardtypeItem);
                }

            }
            else if (!string.IsNullOrEmpty(selectedCardType))
            {
                // In case the call to retrieve the list of card types failed, and the user does not
                // log in and get a new list, but clicks the Save button (so that the Ok Cancel Settings)
                // menu comes up, to restore the settings that were just read from the settings XML file.
                ComboBoxItem cardtypeItem = new ComboBoxItem
                {
                    Content = selectedCardType,
                    Tag = selectedCardType
                };

                cmbCardType.Items.Add(cardtypeItem);
            }

            // An empty saved card type selects the first item. Otherwise the saved value is
            // matched against each item's Tag.
            if (string.IsNullOrEmpty(selectedCardType))
            {
                cmbCardType.SelectedIndex = 0;

            }
            else
            {
                cmbCardType.SelectIndexByItemTag(selectedCardType);
            }
        }

        /// <summary>
        /// Initialize the card information fields with labels from the Kantech system.
        /// </summary>
        private void InitializeCardInfoFields()
        {
            Dictionary<String, String> labels = DriverManager.Instance.CardInfoFieldLabels;

            // If no labels are found in the Kantech system, then just show the defaults "Card Info X".
            if (null == labels || labels.Count < 1) return;

            // All configured cards info fields will be returned from the Kantech server in the
            // card record. They show up in our dictionary with the key such as LabelCardInfo1.
            // We need to iterate from 1 to 6 and get the corresponding label from the
            // dictionary and write it into the user interface screen.
            for (int index = 1; index <= Constants.NumberOfCardInfoFields; index++)
            {
                // Construct the key to the dictionary to get the label.
                string key = Constants.XmlNodeLabelCardInfoBase + index;

                // If the corresponding label key is found in the dictionary, grab it
                // and set it on the corresponding card info field label attribute.
                string label;
                // Keys are the base plus the field number. For example, index 3 looks up
                // "LABELCARDINFO3". Missing keys leave the default label in place.
                if (labels.TryGetValue(key, out label))
                {
                    // A label that is only whitespace trims to empty and is then ignored by
                    // SetCardInfoLabel.
                    label = label.Trim();

                    // Set the corresponding label.
                    SetCardInfoLabel(index, label);
                }
            }
        }

        /// <summary>
        /// Indexes outside 1 to 6 match no case and change nothing. Empty labels keep the XAML
        /// default text.
        /// </summary>
        private void SetCardInfoLabel(int index, string label)
        {
            // If the label is empty we will just use whatever
            // default label appears on the came control.
            if (string.IsNullOrEmpty(label)) return;

            // We know the kantech api of the default sizes declared in our
            // constants class, therefore the "switch" statement works as well as "if-elseif".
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

        #endregion

        #region ReadValues From the UI

        /// <summary>
        /// Read the values from the screen into the settings
        /// </summary>
        private void ReadValuesFromUi()
        {
            // The login fields are read first so the connection check in AreSettingsValid sees
            // what is on screen now, not what was loaded from the file.
            ReadLoginSettingsFromUi();
            ReadFieldMappingSettingsFromUi();
            DriverManager.Instance.Settings.AdvancedOptions = advancedOptionsControl1.GetAdvancedOptions();
        }

        private void ReadLoginSettingsFromUi()
        {
            //Saves the Kantech connection details 
            DriverManager.Instance.Settings.ConnectionSettings.Server = txtServer.Text.Trim();
            DriverManager.Instance.Settings.ConnectionSettings.Port = txtPort.Text.Trim();
            DriverManager.Instance.Settings.ConnectionSettings.Username = txtUserName.Text.Trim();
            // The password is trimmed like the other fields, so leading or trailing spaces are
            // never stored or sent.
            DriverManager.Instance.Settings.ConnectionSettings.Password = KantechPasswordBox.Password.Trim();
            // IsChecked is a nullable bool; a null (indeterminate) state converts to false.
            DriverManager.Instance.Settings.ConnectionSettings.UseSecureMode = Convert.ToBoolean(chkUseSecureSession.IsChecked);
        }

        private void ReadFieldMappingSettingsFromUi()
        {
            //selected card type
            DriverManager.Instance.Settings.FieldMappings.CardType = cmbCardType.GetTagFromSelectedItem();

            //selected access level
            DriverManager.Instance.Settings.FieldMappings.AccessLevel.AccessLevelId = cmbAccessLevel.GetTagFromSelectedItem();
            // The combo's Text is the description of the selected item. Both id and description
            // must be set before UpdateAccessLevelInformation runs.
            DriverManager.Instance.Settings.FieldMappings.AccessLevel.Description = cmbAccessLevel.Text;
            DriverManager.Instance.UpdateAccessLevelInformation();
            
            //saves the Kantech field mappings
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

        #endregion

        #region Validation of UI Settings

        /// <summary>
        /// same as validateSettings except it checks to see if the settings use before they 
        /// attempt to login 
        /// </summary>
        /// <returns></returns>
        private static bool AreConnectionSettingsValid()
        {
            var connSettings = DriverManager.Instance.Settings.ConnectionSettings;

            if (connSettings == null) return false;

            // All four values are required. A null settings object is also treated as invalid.
            return !(string.IsNullOrEmpty(connSettings.Username) |
                     string.IsNullOrEmpty(connSettings.Password) |
                     string.IsNullOrEmpty(connSettings.Server) |
                     string.IsNullOrEmpty(connSettings.Port));
        }

        /// <summary>
        /// Returns the settings based on if the values have been effectively set by the user or
        /// not.  Used to determine whether to display the MessageBox confirmation and the error
        /// message about the required fields not being mapped yet, etc.
        /// </summary>
        private static bool AreSettingsValid()
        {
            // First check the connection settings.
            var areSettingsValid = AreConnectionSettingsValid();
            if (!areSettingsValid)
            {
                MessageBox.Show(("Please enter the incomplete connection settings.").Translate(),
                    ("Incomplete Connection Settings.").Translate(), MessageBoxButton.OK,MessageBoxImage.Exclamation);
                
                return false;
            }

            var missingFields = string.Empty;

            // Then check to see if all the required fields are mapped by the user.
            var fieldMappings = DriverManager.Instance.Settings.FieldMappings;
            if (fieldMappings == null) return false;

            // Access level, card type, record id, card number, user name and start date are
            // required. End date and the six card info fields may be left blank.
            if (string.IsNullOrEmpty(fieldMappings.AccessLevel.AccessLevelId))
            {
                // This is an assignment rather than an append because this is the first check and
                // the text is still empty.
                missingFields = " - Kantech Access Level cannot be blank".Translate() + Environment.NewLine;
                areSettingsValid = false;
            }

            if (string.IsNullOrEmpty(fieldMappings.CardType))
            {
                missingFields = missingFields + " - Kantech Card Type cannot be blank".Translate() + Environment.NewLine;
                areSettingsValid = false;
            }

            if (string.IsNullOrEmpty(fieldMappings.KantechRecordId))
            {
                missingFields = missingFields + " - Kantech Record Id cannot be blank".Translate() + Environment.NewLine;
                areSettingsValid = false;
            }

            if (string.IsNullOrEmpty(fieldMappings.CardNumber))
            {
                missingFields = missingFields + " - Card Number cannot be blank".Translate() + Environment.NewLine;
                areSettingsValid = false;
            }

            if (string.IsNullOrEmpty(fieldMappings.KantechUserName))
            {
                missingFields = missingFields + " - Kantech Username cannot be blank:".Translate() + Environment.NewLine;
                areSettingsValid = false;
            }

            if (string.IsNullOrEmpty(fieldMappings.StartDate))
            {
                missingFields = missingFields + " - Start Date cannot be blank:".Translate() + Environment.NewLine;
                areSettingsValid = false;
            }

            // The connection message and the mapping message are never shown together, because a
            // connection failure returns earlier.
            if (areSettingsValid) return true;

            //--------------------------------------------------------
            //inform that they didn't fill everything that needed to 
            //--------------------------------------------------------
            missingFields = "At least one required field is not mapped.".Translate() + Environment.NewLine + Environment.NewLine + missingFields +
                            Environment.NewLine + "Please map the missing fields and try again.";
            MessageBox.Show(missingFields, "Required Field(s) Missing".Translate(), MessageBoxButton.OK,
                MessageBoxImage.Exclamation);
            
            return false;
        }

        #endregion

        #endregion

        #region Login Background Worker

        /// <summary>
        /// try to login to the kantech server
        /// </summary>
        private void LoginToKantechServerDoWork(object sender, DoWorkEventArgs e)
        {
            var bgWorker = sender as BackgroundWorker;
            if (bgWorker == null) return;

            // The first report shows movement before the potentially slow Login call blocks this
            // thread.
            bgWorker.ReportProgress(10);

            // first attempt to login to the server
            var loginResult = DriverManager.Instance.Login();
            switch (loginResult)
            {
                case AcsCommandResultCodes.ConnectionTimeout:
                    bgWorker.ReportProgress(100, "Unable to constact server, check server name and port".Translate());
                    // Each failure branch reports 100 and then pauses so the message stays
                    // readable. The completed handler hides the status panel straight away once
                    // DoWork returns.
                    Thread.Sleep(4000);
                    return;

                case AcsCommandResultCodes.Unauthorized:
                    bgWorker.ReportProgress(100, "Unable to login to server, check user name and password".Translate());
                    Thread.Sleep(4000);
                    return;

                case AcsCommandResultCodes.Success:
                    bgWorker.ReportProgress(25, "Login successful...".Translate());
                    Thread.Sleep(500);
                    break;

                default:
                    bgWorker.ReportProgress(100, "An unknown error occured, see log file for details".Translate());
                    Thread.Sleep(4000);
                    return;
            }
            

            // get the access levels based on our settings file
            bgWorker.ReportProgress(50, "Retrieving Access Levels...".Translate());
            Thread.Sleep(500);
            // These lists are replaced on the worker thread. The completed handler reads them only
            // after DoWork has returned, so the combo boxes are never filled from a half-finished
            // login.
            _kantechAccessLevels = DriverManager.Instance.GetKantechAccessLevels();
            // An empty list stops here, before card types are requested, so the card type list
            // keeps whatever it held before this attempt.
            if (_kantechAccessLevels.Count < 1)
            {
                bgWorker.ReportProgress(100, "Unable to retrieve Kantech Access Levels".Translate());
                Thread.Sleep(4000);
                return;
            }

            // Get the card types based on our settings file.
            bgWorker.ReportProgress(75, "Retieving Card Types...".Translate());
            Thread.Sleep(500);
            _kantechCardTypes = DriverManager.Instance.GetKantechCardTypes();
            if (_kantechCardTypes.Count < 1)
            {
                bgWorker.ReportProgress(100, "Unable to retrieve Kantech Card Types".Translate());
                Thread.Sleep(4000);
                return;
            }

            // Success!
            bgWorker.ReportProgress(100, "Success".Translate());
            Thread.Sleep(1000);
        }

        /// <summary>
        /// task completed after a login attempt
        /// </summary>
        private void LoginToKantechServerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork shows up here rather than crashing the app. The
            // handler still goes on to refill the boxes and re-enable the control.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Error".Translate());
            }

            // Hiding the panel and refilling the boxes happens on success and on failure alike, so
            // the screen always reflects the current lists.
            this.panKantechConnectionStatus.Visibility = Visibility.Hidden;

            //lookup the Kantech Access Levels for this Kantech Account 
            FillKantechAccessLevelsBox();

            //Populate the Kantech's configured Card Type Option
            FillKantechCardTypesBox();

            // Use the actual labels specified in the Kantech system
            // rather than the default ones such as "Card Info 1".
            InitializeCardInfoFields();

            KantechControl.IsEnabled = true;
            // The bar is reset so the next login attempt starts from zero rather than from the
            // last value reached.
            progressBar.Value = 0;

            Cursor = originalCursor;

            //if they entered wrong setup for the connection, don't switch to the next tab
            tabSettings.IsSelected = _kantechAccessLevels.Count > 0; 
        }

        /// <summary>
        /// reports current state of the background worker
        /// </summary>
        private void LoginToKantechServerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;

            // ReportProgress(10) carries no message, so the label keeps its previous text and only
            // the bar moves.
            if (!string.IsNullOrEmpty((string)e.UserState))
            {
                lblProgressBar.Content = e.UserState.ToString();
            }
        }

        #endregion

        #region UI Control Events

        /// <summary>
        /// Closes the app and saves all the settings to the config file
        /// </summary>
        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            //get all the settings from the UI
            ReadValuesFromUi(); 

            //validate the setttings before we attempt to save
            if (!AreSettingsValid()) return;

            //write out our final settings
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);

            if (MessageBox.Show(("The configuration has been saved. <NL><NL>Do you want to close Access Manager?").Translate(), ("Success").Translate(),
                 MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The session is closed before shutdown only when the user chooses to close.
                // Answering No keeps the session for further edits.
                LogoutOfKantechServer();
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Closes the app without saving the configuration to the file
        /// </summary>
        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            //cancelling the settings window means they are also canceling the server session
            //allowing the Kantech server, so that we don't timeout on our session
            LogoutOfKantechServer(); 
            Application.Current.Shutdown();
        }
        #endregion

        private void BtnLoginClick(object sender, RoutedEventArgs e)
        {
            LoginToKantechServer();
        }
    }
}
