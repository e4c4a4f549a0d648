using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Services;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.AmberRoad;
using Dalladex.WatchListManager.AmberRoad.Views;
using Dalladex.WatchListManager.Database;
using Dalladex.WatchListManager.DataDiver;
using Dalladex.WatchListManager.DataDiver.Views;
using Dalladex.WatchListManager.FirstAdvantage;
using Dalladex.WatchListManager.FirstAdvantage.Views;
using Dalladex.WatchListManager.MKDenial;
using Dalladex.WatchListManager.MKDenial.Views;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Configuration
{
    /// <summary>
    /// represents the ElneVan Dialog
    /// </summary>
    public class WatchListConfigurationDialog : Form
    {

        #region private member properties

        /// <summary>
        /// Elnevan
        /// </summary>
        private WatchListConfiguration _watchListConfiguration;

        /// <summary>
        /// card source properties
        /// </summary>
        private Utilities.CardSourceProperties _cardSourceProperties;

        #endregion



        #region public constructors


        /// <summary>
        /// Constructor
        /// </summary>
        public WatchListConfigurationDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //localize the labels
            UiLocalizationUtilities.LocalizeForm(this);

            // These defaults keep both fields non-null before InitializeDialog runs; if that call
            // never happens, GetWatchListConfiguration returns this freshly constructed object.
            _watchListConfiguration = new WatchListConfiguration();
            _cardSourceProperties = new Utilities.CardSourceProperties();

            // Replaces the icon that InitializeComponent loaded from the form's resources.
            Icon = DalladexResources.GetIcon(DalladexResources.Icons.DalladexLogo);

        }





        #endregion




        #region public methods


        /// <summary>
        /// initializes the dialog
        /// </summary>
        /// <param name="watchListConfig"></param>
        public void InitializeDialog(WatchListConfiguration watchListConfig, Utilities.CardSourceProperties cardSourceProperties)
        {
            // From here on the dialog works only with the objects DeepClone returned and never
            // refers to the arguments again, so the caller sees the edits only through
            // GetWatchListConfiguration.
            _watchListConfiguration = watchListConfig.DeepClone();
            _cardSourceProperties = cardSourceProperties.DeepClone();

            // The combo must be filled before WriteValuesToUi, because
            // WriteOnlineWatchListTypeToUi looks for the configured type among its items and falls
            // back to index 0, which needs at least one item. Items are appended without clearing,
            // so each call of InitializeDialog adds another four entries.
            FillWatchListTypeCombo();

            // Each provider panel gets the card source properties before
            // WriteValuesToOnlineWatchListUi writes any search data into it.
            jFirstAdvantageSettings1.InitializeControl(_cardSourceProperties);
            jmkDenialSettings1.InitializeControl(_cardSourceProperties);
            jAmberRoadSettings1.InitializeControl(_cardSourceProperties);
            jDataDiverSettings1.InitializeControl(_cardSourceProperties);

            //set UI from values
            WriteValuesToUi();

            //enable/disable UI
            ToggleUi();

            //arrange UI
            RearrangeUi();

        }

        /// <summary>
        /// gets the elnevan
        /// </summary>
        public WatchListConfiguration GetWatchListConfiguration()
        {
            // Returns the working object itself. After OK it holds the values read from the
            // controls. After Cancel it still carries any connection settings stored by the
            // Configure buttons and any online type change made through the combo, so the caller
            // should check DialogResult before using it.
            return _watchListConfiguration;
        }


        #endregion






        #region private methods

        /// <summary>
        /// write values to user interface
        /// </summary>
        private void WriteValuesToUi()
        {
            // Database settings are written first. The online step then sets the combo selection,
            // which raises SelectedIndexChanged when the index changes and updates the online type
            // and panel visibility before that step's switch runs.
            WriteValuesToDbWatchListUi();
            WriteValuesToOnlineWatchListUi();
            WriteValuesToEmailUi();
        }


        /// <summary>
        /// read values from user interface
        /// </summary>
        private void ReadValuesFromUi()
        {
            // Each part reads on its own, so an early return inside the online reader does not
            // stop the e-mail values from being read.
            ReadValuesFromDbWatchListUi();
            ReadValuesFromOnlineWatchListUi();
            ReadValuesFromEmailUi();
        }




        /// <summary>
        /// write values to ui
        /// </summary>
        private void WriteValuesToDbWatchListUi()
        {
            //db watch list
            chkCheckDbWatchList.Checked = _watchListConfiguration.CheckDatabaseWatchList;
            // Refreshes the read-only summary box before the settings control is filled.
            WriteValuesToDatabaseTextUi();

            // The settings control receives the working DatabaseWatchListSetup object itself,
            // together with the card source properties.
            jDbWatchListSettings1.InitializeControl(_watchListConfiguration.DatabaseWatchListSetup, _cardSourceProperties);
        }


        /// <summary>
        /// write the database data to the ui
        /// </summary>
        private void WriteValuesToDatabaseTextUi()
        {
            // Any exception raised while walking the settings chain, such as a
            // NullReferenceException from a missing WatchListDatabaseSettings or
            // DatabaseConnectionInfo, leaves the box empty and goes to HandleException instead of
            // reaching the caller.
            try
            {
                //clear text
                txtDatabase.Text = String.Empty;


                //get the settings
                var watchListDatabaseSettings = _watchListConfiguration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings;


                //get the database
                var databaseName = watchListDatabaseSettings.DatabaseConnectionInfo.GetDatabaseNameForDisplay();
                // Without a database name the box stays empty, and the table name is not shown
                // either.
                if (String.IsNullOrEmpty(databaseName))
                    return;

                txtDatabase.Text = databaseName;

                var tableSchema = watchListDatabaseSettings.TableInfo;
                // With no table schema the box shows only the database name.
                if (tableSchema == null)
                    return;

                var tableName = tableSchema.TableName;

                // The table name is appended after a colon; for example, database Main and table
                // Names give "Main : Names".
                if (!String.IsNullOrEmpty(tableName))
                    txtDatabase.Text = txtDatabase.Text + " : " + tableName;
            }
            catch (Exception exc)
            {
                txtDatabase.Text = String.Empty;
                exc.HandleException();

            }




        }


        /// <summary>
        /// write values to online watch list Ui
        /// </summary>
        private void WriteValuesToOnlineWatchListUi()
        {
            chkCheckOnlineWatchList.Checked = _watchListConfiguration.CheckOnlineWatchList;

            //write the online watch list type
            WriteOnlineWatchListTypeToUi();


            //get the online watch list setup
            switch (_watchListConfiguration.OnlineWatchListType)
            {
                // This switch uses OnlineWatchListType after WriteOnlineWatchListTypeToUi may
                // already have changed it through the combo event. If the configured type had no
                // combo entry, index 0 was selected, and the event passed FirstAdvantage to
                // UpdateOnlineWatchListType.
                case WatchListTypes.FirstAdvantage:

                    // The as-cast yields null when the setup is of another class, and that null is
                    // handed to the panel as it is.
                    var onlineSetup = _watchListConfiguration.OnlineWatchListSetup as FirstAdvantageSetup;
                    jFirstAdvantageSettings1.SetWatchListSettings(onlineSetup);
                    break;

                case WatchListTypes.MkDenial:

                    var mkDenialSetup = _watchListConfiguration.OnlineWatchListSetup as MkDenialSetup;
                    jmkDenialSettings1.SetWatchListSettings(mkDenialSetup);
                    break;

                case WatchListTypes.AmberRoad:

                    var amberRoadSetup = _watchListConfiguration.OnlineWatchListSetup as AmberRoadSetup;
                    // Unlike the other branches, this one passes only SearchData, so it
                    // dereferences the cast result and needs the setup to be an AmberRoadSetup.
                    jAmberRoadSettings1.SetWatchListSettings(amberRoadSetup.SearchData);
                    break;

                case WatchListTypes.DataDiver:

                    var dataDiverSetup = _watchListConfiguration.OnlineWatchListSetup as DataDiverSetup;
                    jDataDiverSettings1.SetWatchListSettings(dataDiverSetup);
                    break;
            }
        }


        /// <summary>
        /// write the email watch list values to the ui
        /// </summary>
        private void WriteValuesToEmailUi()
        {
            // Setting Checked raises CheckedChanged when the value changes, which already runs
            // ToggleNotificationUi. InitializeDialog still calls ToggleUi afterwards, which covers
            // boxes whose value did not change.
            chkShowMatches.Checked = _watchListConfiguration.ShowMatches;
            chkShowResultsInKiosk.Checked = _watchListConfiguration.ShowMatchesInKioskMode;
            chkSendEmail.Checked = _watchListConfiguration.SendEmailNotifications;

            // Address strings are shown as stored. The label asks for a comma separated list, but
            // nothing in this dialog splits or checks the format.
            ToAddressTextBox.Text = _watchListConfiguration.ToAddresses;
            CcAddressTextBox.Text = _watchListConfiguration.CcAddresses;
            BccAddressTextBox.Text = _watchListConfiguration.BccAddresses;
        }


        /// <summary>
        /// read the db watch list ui
        /// </summary>
        private void ReadValuesFromDbWatchListUi()
        {
            // The flag and the search data are stored whether or not the database list is checked,
            // because validation skips an unchecked section but this reader does not.
            _watchListConfiguration.CheckDatabaseWatchList = chkCheckDbWatchList.Checked;
            // Search data is replaced on every OK. Connection settings are not read here because
            // ConfigureDbConnectionClick stored them when they were confirmed.
            _watchListConfiguration.DatabaseWatchListSetup.SearchData = jDbWatchListSettings1.GetSearchData();
        }


        /// <summary>
        /// read the online watch list data from the ui
        /// </summary>
        private void ReadValuesFromOnlineWatchListUi()
        {
            _watchListConfiguration.CheckOnlineWatchList = chkCheckOnlineWatchList.Checked;

            // Pushes the combo's choice into the configuration first, so that the casts in the
            // switch below line up with the provider panel the user saw.
            _watchListConfiguration.UpdateOnlineWatchListType(ReadOnlineWatchListTypeFromUi());


            //read from the online ui controls
            switch (_watchListConfiguration.OnlineWatchListType)
            {
                case WatchListTypes.FirstAdvantage:
                    var onlineSetup = _watchListConfiguration.OnlineWatchListSetup as FirstAdvantageSetup;
                    var firstAdvantage = jFirstAdvantageSettings1.GetSearchData();

                    // A null from the panel keeps the earlier SearchData. The return ends this
                    // method, which has nothing after the switch, so it acts like break.
                    if (firstAdvantage == null)
                        return;

                    onlineSetup.SearchData = firstAdvantage;
                    break;

                case WatchListTypes.MkDenial:
                    var mkDenialSetup = _watchListConfiguration.OnlineWatchListSetup as MkDenialSetup;
                    var mkDenial = jmkDenialSettings1.GetSearchData();

                    if (mkDenial == null)
                        return;

                    mkDenialSetup.SearchData = mkDenial;
                    break;

                case WatchListTypes.AmberRoad:
                    var amberRoadSetup = _watchListConfiguration.OnlineWatchListSetup as AmberRoadSetup;
                    var amberRoad = jAmberRoadSettings1.GetSearchData();

                    if (amberRoad == null)
                        return;

                    amberRoadSetup.SearchData = amberRoad;
                    break;

                case WatchListTypes.DataDiver:
                    var dataDiverSetup = _watchListConfiguration.OnlineWatchListSetup as DataDiverSetup;
                    var dataDiver = jDataDiverSettings1.GetSearchData();

                    if (dataDiver == null)
                        return;

                    dataDiverSetup.SearchData = dataDiver;
                    break;
            }
        }


        /// <summary>
        /// read values from email ui
        /// </summary>
        private void ReadValuesFromEmailUi()
        {
            // ShowMatchesInKioskMode is saved from the check box even while that box is disabled
            // because Display watch list matches is unchecked.
            _watchListConfiguration.ShowMatches = chkShowMatches.Checked;
            _watchListConfiguration.ShowMatchesInKioskMode = chkShowResultsInKiosk.Checked;
            _watchListConfiguration.SendEmailNotifications = chkSendEmail.Checked;

            // Text is copied as it is, even when e-mail is off and the boxes are disabled.
            _watchListConfiguration.ToAddresses = ToAddressTextBox.Text;
            _watchListConfiguration.CcAddresses = CcAddressTextBox.Text;
            _watchListConfiguration.BccAddresses = BccAddressTextBox.Text;

        }




        /// <summary>
        /// toggles the enable/disable state for the ui
        /// </summary>
        private void ToggleUi()
        {
            ToggleDbWatchListUi();
            ToggleOnlineWatchListUi();
            ToggleNotificationUi();
        }


        /// <summary>
        /// toggles the db watch list ui
        /// </summary>
        private void ToggleDbWatchListUi()
        {
            // Every control on the local tab except its own check box follows that check box;
            // txtDatabase also starts disabled in the designer.
            lblWatchListDatabase.Enabled = chkCheckDbWatchList.Checked;
            txtDatabase.Enabled = chkCheckDbWatchList.Checked;
            cmdConfigureDBConnection.Enabled = chkCheckDbWatchList.Checked;

            //match condition
            lblDbMatchCondition.Enabled = chkCheckDbWatchList.Checked;
            lblDbWatchListDesc.Enabled = chkCheckDbWatchList.Checked;
            jDbWatchListSettings1.Enabled = chkCheckDbWatchList.Checked;
        }


        /// <summary>
        /// toggles the online watch list ui
        /// </summary>
        private void ToggleOnlineWatchListUi()
        {
            //online watch list
            lblOlWatchListType.Enabled = chkCheckOnlineWatchList.Checked;
            cboOnlineWatchListType.Enabled = chkCheckOnlineWatchList.Checked;
            cmdConfigureOnlineConnections.Enabled = chkCheckOnlineWatchList.Checked;

            //match condition
            lblOlMatchCondition.Enabled = chkCheckOnlineWatchList.Checked;
            lblOlDesc.Enabled = chkCheckOnlineWatchList.Checked;

            // All four provider panels share one enabled state. Which one the user sees is decided
            // by visibility in RearrangeUi, not here.
            jFirstAdvantageSettings1.Enabled = chkCheckOnlineWatchList.Checked;
            jmkDenialSettings1.Enabled = chkCheckOnlineWatchList.Checked;
            jDataDiverSettings1.Enabled = chkCheckOnlineWatchList.Checked;
            jAmberRoadSettings1.Enabled = chkCheckOnlineWatchList.Checked;
        }



        /// <summary>
        /// toggles the email watch list ui
        /// </summary>
        private void ToggleNotificationUi()
        {
            // The kiosk option is enabled only while Display watch list matches is checked;
            // chkShowMatches_CheckedChanged reruns this method so that this stays true.
            chkShowResultsInKiosk.Enabled = chkShowMatches.Checked;

            // Every e-mail label and box follows the Send e-mail notifications check box.
            lblEmailAddresses.Enabled = chkSendEmail.Checked;
            ToAddressLabel.Enabled = chkSendEmail.Checked;
            ToAddressTextBox.Enabled = chkSendEmail.Checked;
            CcAddressLabel.Enabled = chkSendEmail.Checked;
            CcAddressTextBox.Enabled = chkSendEmail.Checked;
            BccAddressLabel.Enabled = chkSendEmail.Checked;
            BccAddressTextBox.Enabled = chkSendEmail.Checked;

        }



        /// <summary>
        /// rearrange ui
        /// </summary>
        private void RearrangeUi()
        {
            //read the ui
            var onlineWatchListType = ReadOnlineWatchListTypeFromUi();


            //check which one is selected
            jFirstAdvantageSettings1.Visible = onlineWatchListType == WatchListTypes.FirstAdvantage;
            // Exactly one panel is visible when the type is one of the four listed. With no combo
            // selection the reader returns FirstAdvantage, so that panel shows.
            jmkDenialSettings1.Visible = onlineWatchListType == WatchListTypes.MkDenial;
            jAmberRoadSettings1.Visible = onlineWatchListType == WatchListTypes.AmberRoad;
            jDataDiverSettings1.Visible = onlineWatchListType == WatchListTypes.DataDiver;

        }



        /// <summary>
        /// write the online watch list type to the UI
        /// </summary>
        private void WriteOnlineWatchListTypeToUi()
        {
            // Walks the combo items in order and selects the first one whose key, parsed as an
            // integer, equals the configured type's numeric value.
            for (var i = 0; i < cboOnlineWatchListType.Items.Count; i++)
            {
                // Items of any other type are skipped.
                if (!(cboOnlineWatchListType.Items[i] is DalladexKeyValuePair<string, string> onlineWatchListTypeItem))
                    continue;
                if (!(int.Parse(onlineWatchListTypeItem.Key) == (int)_watchListConfiguration.OnlineWatchListType)) continue;
                // Setting SelectedIndex raises SelectedIndexChanged when the index changes, which
                // runs OnlineWatchListTypeSelectedIndexChanged before this method returns.
                cboOnlineWatchListType.SelectedIndex = i;
                return;
            }

            // With no match the first item is selected, which is FirstAdvantage under the fill
            // order. On an empty combo this assignment throws ArgumentOutOfRangeException, so
            // FillWatchListTypeCombo must have run first.
            cboOnlineWatchListType.SelectedIndex = 0;
        }

        /// <summary>
        /// read the online watch list type from the ui
        /// </summary>
        /// <returns></returns>
        private WatchListTypes ReadOnlineWatchListTypeFromUi()
        {
            //read from the ui
            var selectedOnlineWatchListItem = cboOnlineWatchListType.SelectedItem as DalladexKeyValuePair<string, string>;
            // The key string is parsed and cast to WatchListTypes without a range check. When
            // nothing is selected, FirstAdvantage is returned.
            return selectedOnlineWatchListItem != null ? (WatchListTypes)(int.Parse(selectedOnlineWatchListItem.Key)) : WatchListTypes.FirstAdvantage;
        }

        /// <summary>
        /// validate data input
        /// </summary>
        /// <returns></returns>
        private bool IsInputValid()
        {
            // Sections are checked in tab order, and the first failure stops the rest, so the user
            // sees at most one message per OK click.
            if (!IsDbWatchListInputValid())
                return false;

            if (!IsOnlineWatchListInputValid())
                return false;

            return IsEmailNotificationInputValid();
        }



        /// <summary>
        /// validate db watch list entries
        /// </summary>
        /// <returns></returns>
        private bool IsDbWatchListInputValid()
        {
            //if the db watch list is not checked
            if (!chkCheckDbWatchList.Checked)
                return true;

            //we need to have setup the connection
            if (String.IsNullOrEmpty(_watchListConfiguration.DatabaseWatchListSetup.ConnectionSettings.BuildConnectionString()))
            {
                // The connection counts as missing when BuildConnectionString returns null or an
                // empty string.
                MessageServices.ShowMessages(string.Format("{0}", "A connection to a watch list database has not yet been configured.".Translate()), "Incomplete Configuration".Translate(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }


            // Once a connection exists, the search settings control decides the rest.
            if (!jDbWatchListSettings1.IsInputValid())
                return false;

            return true;
        }


        /// <summary>
        /// validate online watch list input
        /// </summary>
        /// <returns></returns>
        private bool IsOnlineWatchListInputValid()
        {
            //if the online watch list is not checked
            if (!chkCheckOnlineWatchList.Checked)
                return true;


            //check connection data
            if (!_watchListConfiguration.OnlineWatchListSetup.AreConnectionSettingsConfigured())
            {
                // The check runs on the setup the configuration holds after the combo event passed
                // the selected type to UpdateOnlineWatchListType. This message call passes no
                // buttons or icon, unlike the database one.
                MessageServices.ShowMessages(string.Format("{0}", "The login data for the Online Watch List has not been configured.".Translate()), "Incomplete Configuration".Translate());
                return false;
            }

            switch (_watchListConfiguration.OnlineWatchListType)
            {
                case WatchListTypes.FirstAdvantage:
                    if (!jFirstAdvantageSettings1.IsInputValid())
                        return false;
                    break;

                case WatchListTypes.MkDenial:
                    if (!jmkDenialSettings1.IsInputValid())
                        return false;
                    break;

                case WatchListTypes.AmberRoad:
                    if (!jAmberRoadSettings1.IsInputValid())
                        return false;
                    break;

                case WatchListTypes.DataDiver:
                    if (!jDataDiverSettings1.IsInputValid())
                        return false;
                    break;

                default:
                    // A type outside the four cases fails validation, and this method shows no
                    // message for it.
                    return false;
            }


            return true;
        }

        /// <summary>
        /// validate email watch list entries
        /// </summary>
        /// <returns></returns>
        private bool IsEmailNotificationInputValid()
        {
            //if the notifications are not checked
            if (!chkSendEmail.Checked)
                return true;


            //we need a recipient address
            if (String.IsNullOrEmpty(ToAddressTextBox.Text))
            {
                // Only an empty To box fails this check: a box holding only spaces passes, and Cc
                // and Bcc are never required.
                MessageServices.ShowMessages(string.Format("{0}", "Enter e-mail addresses or uncheck Send E-mail Notification".Translate()), "E-mail Addresses Missing".Translate(), MessageBoxButtons.OK, true);
                return false;
            }

            return true;
        }


        /// <summary>
        /// fill the online watch list type combo
        /// </summary>
        private void FillWatchListTypeCombo()
        {
            // Keys are fixed numbers 0, 1, 3 and 4, with no entry for 2.
            // ReadOnlineWatchListTypeFromUi casts a key straight to WatchListTypes, and
            // WriteOnlineWatchListTypeToUi compares it with the enum's numeric value, so each key
            // must equal the numeric value of the member whose name is its display text.
            var key = 0;
            AddComboItem(key, WatchListTypes.FirstAdvantage.ToString());

            key = 1;
            AddComboItem(key, WatchListTypes.MkDenial.ToString());

            key = 3;
            AddComboItem(key, WatchListTypes.AmberRoad.ToString());

            key = 4;
            AddComboItem(key, WatchListTypes.DataDiver.ToString());
        }


        /// <summary>
        /// add a combo item
        /// </summary>
        /// <param name="key"></param>
        /// <param name="displayText"></param>
        private void AddComboItem(int key, string displayText)
        {
            // The key is written with the invariant culture, so int.Parse in the readers gets a
            // plain digit string such as "3".
            var item = new DalladexKeyValuePair<string, string>
            {
                Key = key.ToString(CultureInfo.InvariantCulture),
                Value = displayText
            };

            cboOnlineWatchListType.Items.Add(item);
        }


        #endregion




        #region Ui Events



        /// <summary>
        /// configure the datbase setup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigureDbConnectionClick(object sender, EventArgs e)
        {
            // ShowDatabaseWatchListConnectionDialog returns null when the database dialog is not
            // confirmed, and the working settings then stay as they are.
            var connectionSettings = ShowDatabaseWatchListConnectionDialog(_watchListConfiguration.DatabaseWatchListSetup.ConnectionSettings);

            if (connectionSettings == null)
                return;

            //write the connection info
            var sameSource = _watchListConfiguration.DatabaseWatchListSetup.ConnectionSettings.IsSameAs(connectionSettings);
            _watchListConfiguration.DatabaseWatchListSetup.ConnectionSettings = connectionSettings;

            // Fields are auto mapped against the card source fields only when the source changed,
            // so confirming the same source again keeps the existing mapping.
            if (!sameSource)
            {
                //auto map
                _watchListConfiguration.DatabaseWatchListSetup.AutoMapFields(_cardSourceProperties.CardSourceDatabaseFields);
            }


            // The settings control is initialized again so it shows the new connection and any new
            // mapping.
            jDbWatchListSettings1.InitializeControl(_watchListConfiguration.DatabaseWatchListSetup, _cardSourceProperties);


            //write the database info
            WriteValuesToDatabaseTextUi();
        }


        /// <summary>
        /// show the database connection data dialog
        /// </summary>
        private static DbWatchListConnectionSettings ShowDatabaseWatchListConnectionDialog(DbWatchListConnectionSettings connectionSettings)
        {
            // The result is assembled on the DeepClone result rather than on the passed settings
            // object.
            var connectionSettingsCopy = (DbWatchListConnectionSettings)connectionSettings.DeepClone();

            var watchListDatabaseSettings = connectionSettings.WatchListDatabaseSettings;

            // Passing by ref lets the database dialog hand back a different settings object; false
            // means it was not confirmed, and null is returned.
            if (!Controller.ShowDatabaseConfigurationDialog(ref watchListDatabaseSettings))
                return null;

            // The returned settings go onto the copy, and the copy is what the caller stores.
            connectionSettingsCopy.WatchListDatabaseSettings = watchListDatabaseSettings;

            return connectionSettingsCopy;
        }


        /// <summary>
        /// enable/disable the db watch list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckDbWatchListCheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when WriteValuesToDbWatchListUi changes the box, so the
            // enabled state follows changes made in code too.
            ToggleDbWatchListUi();
        }

        /// <summary>
        /// enable/disable the online watch list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckOnlineWatchListCheckedChanged(object sender, EventArgs e)
        {
            ToggleOnlineWatchListUi();
        }

        /// <summary>
        /// enable disable the notifications
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendEmailCheckedChanged(object sender, EventArgs e)
        {
            ToggleNotificationUi();
        }

        /// <summary>
        /// save the values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkClick(object sender, EventArgs e)
        {
            // An invalid section leaves the dialog open. Validation uses the check boxes and the
            // working configuration, not values read back from the controls.
            if (!IsInputValid())
                return;

            // Reading happens only after every check has passed.
            ReadValuesFromUi();

            // Setting DialogResult on a form shown with ShowDialog ends the modal loop. The form
            // is hidden rather than disposed, so the caller can still call
            // GetWatchListConfiguration.
            DialogResult = DialogResult.OK;
            Hide();
        }


        /// <summary>
        /// cancel dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelClick(object sender, EventArgs e)
        {
            // The designer gives cmdCancel the DialogResult Cancel, so that is the modal result.
            // The controls are not read back, but changes stored by the Configure buttons remain
            // in the working configuration.
            Hide();
        }




        /// <summary>
        /// on the watch list type changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnlineWatchListTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            //update the online source
            _watchListConfiguration.UpdateOnlineWatchListType(ReadOnlineWatchListTypeFromUi());

            //rearrange
            RearrangeUi();
        }



        /// <summary>
        /// configure the online connections
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigureOnlineConnectionsClick(object sender, EventArgs e)
        {
            // The type is read from the combo and pushed into the configuration again, so the
            // casts below match the selection before any provider dialog opens.
            var watchListType = ReadOnlineWatchListTypeFromUi();

            _watchListConfiguration.UpdateOnlineWatchListType(watchListType);

            switch (watchListType)
            {
                case WatchListTypes.FirstAdvantage:
                    var firstAdvantageSetup = _watchListConfiguration.OnlineWatchListSetup as FirstAdvantageSetup;
                    // A null result leaves the existing connection settings in place, and the
                    // return ends the handler.
                    var connectionSettings = ShowFirstAdvantageConfigurationDialog(firstAdvantageSetup.ConnectionSettings);

                    if (connectionSettings == null)
                        return;

                    firstAdvantageSetup.ConnectionSettings = connectionSettings;
                    break;

                case WatchListTypes.MkDenial:
                    var mkDenialSetup = _watchListConfiguration.OnlineWatchListSetup as MkDenialSetup;
                    var mkConnectionSettings = ShowMkDenialConfigurationDialog(mkDenialSetup.ConnectionSettings);

                    if (mkConnectionSettings == null)
                        return;

                    mkDenialSetup.ConnectionSettings = mkConnectionSettings;
                    break;


                case WatchListTypes.AmberRoad:
                    var amberRoadSetup = _watchListConfiguration.OnlineWatchListSetup as AmberRoadSetup;
                    // The AmberRoad dialog also receives the card source field names.
                    var amberRoadConnectionSettings = ShowAmberRoadConfigurationDialog(amberRoadSetup.ConnectionSettings, _cardSourceProperties.CardSourceDatabaseFields);

                    if (amberRoadConnectionSettings == null)
                        return;

                    amberRoadSetup.ConnectionSettings = amberRoadConnectionSettings;
                    break;

                case WatchListTypes.DataDiver:
                    var dataDiverSetup = _watchListConfiguration.OnlineWatchListSetup as DataDiverSetup;
                    var dataDiverConnectionSettings = ShowDataDiverConfigurationDialog(dataDiverSetup.ConnectionSettings);

                    // Has the same effect as the early return in the other branches, written as a
                    // conditional assignment.
                    if (dataDiverConnectionSettings != null)
                        dataDiverSetup.ConnectionSettings = dataDiverConnectionSettings;

                    break;

            }

        }

        /// <summary>
        /// show the FirstAdvantage wizard
        /// </summary>
        /// <param name="connectionSettings"></param>
        private static FirstAdvantageConnectionSettings ShowFirstAdvantageConfigurationDialog(FirstAdvantageConnectionSettings connectionSettings)
        {
            // Stays null unless the dialog ends with OK, and the caller treats null as
            // cancellation.
            FirstAdvantageConnectionSettings connectionSettingsCopy = null;

            using (var connectionSettingsDlg = new FirstAdvantageConfigurationDialog())
            {
                connectionSettingsDlg.InitializeDialog(connectionSettings);
                connectionSettingsDlg.ShowDialog();

                if (connectionSettingsDlg.DialogResult == DialogResult.OK)
                    connectionSettingsCopy = (FirstAdvantageConnectionSettings)connectionSettingsDlg.GetConnectionSettings().DeepClone();

                connectionSettingsDlg.Dispose();

                return connectionSettingsCopy;
            }
        }

        /// <summary>
        /// show the amberRoad settings wizard
        /// </summary>
        /// <param name="connectionSettings"></param>
        /// <param name="cardFields"></param>
        private static AmberRoadConnectionSettings ShowAmberRoadConfigurationDialog(AmberRoadConnectionSettings connectionSettings, List<string> cardFields)
        {

            AmberRoadConnectionSettings connectionSettingsCopy = null;

            using (var connectionSettingsDlg = new AmberRoadConfigurationDialog())
            {
                connectionSettingsDlg.InitializeDialog(connectionSettings, cardFields);
                connectionSettingsDlg.ShowDialog();

                if (connectionSettingsDlg.DialogResult == DialogResult.OK)
                    connectionSettingsCopy = (AmberRoadConnectionSettings)connectionSettingsDlg.GetConnectionSettings().DeepClone();

                connectionSettingsDlg.Dispose();

                return connectionSettingsCopy;
            }
        }


        /// <summary>
        /// Displays the MK Denial Configuration Dialog
        /// </summary>
        /// <param name="connectionSettings"></param>
        /// <returns></returns>
        private static MkDenialConnectionSettings ShowMkDenialConfigurationDialog(MkDenialConnectionSettings connectionSettings)
        {
            MkDenialConnectionSettings connectionSettingsCopy = null;

            using (var connectionSettingsDlg = new MkDenialConfigurationDialog())
            {
                connectionSettingsDlg.InitializeDialog(connectionSettings);
                connectionSettingsDlg.ShowDialog();

                if (connectionSettingsDlg.DialogResult == DialogResult.OK)
                    connectionSettingsCopy = (MkDenialConnectionSettings)connectionSettingsDlg.GetConnectionSettings().DeepClone();


                connectionSettingsDlg.Dispose();

                return connectionSettingsCopy;
            }

        }




        /// <summary>
        /// Shows the Datadiver Configuration Dialog
        /// </summary>
        /// <param name="connectionSettings"></param>
        /// <returns></returns>
        private static DataDiverConnectionSettings ShowDataDiverConfigurationDialog(DataDiverConnectionSettings connectionSettings)
        {
            // Follows the same steps as the other provider dialogs: initialize, show modally, and
            // keep a clone of the settings only on OK.
            DataDiverConnectionSettings connectionSettingsCopy = null;

            using (var connectionSettingsDlg = new DataDiverConfigurationDialog())
            {
                connectionSettingsDlg.InitializeDialog(connectionSettings);
                connectionSettingsDlg.ShowDialog();

                if (connectionSettingsDlg.DialogResult == DialogResult.OK)
                    connectionSettingsCopy = (DataDiverConnectionSettings)connectionSettingsDlg.GetConnectiongSettings().DeepClone();


                connectionSettingsDlg.Dispose();

                return connectionSettingsCopy;
            }

        }



        /// <summary>
        /// open help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpClick(object sender, EventArgs e)
        {
            // Opens the help topic registered for this dialog's context id.
            DalladexHelp.OpenHelp(HelpContextId.AddWatchListManager);
        }

        #endregion

        private void chkShowMatches_CheckedChanged(object sender, EventArgs e)
        {
            // Runs the whole notification toggle so that the kiosk box follows Display watch list
            // matches.
            ToggleNotificationUi();
        }



        #region Windows.Forms

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components only on explicit disposal, then lets the
            // base form dispose its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.CheckBox chkCheckDbWatchList;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.CheckBox chkCheckOnlineWatchList;
        private System.Windows.Forms.TextBox ToAddressTextBox;
        private System.Windows.Forms.CheckBox chkSendEmail;
        private System.Windows.Forms.Button cmdConfigureOnlineConnections;
        private System.Windows.Forms.Label lblOlWatchListType;
        private System.Windows.Forms.ComboBox cboOnlineWatchListType;
        private System.Windows.Forms.Label lblEmailAddresses;
        private System.Windows.Forms.Label lblWatchListDatabase;
        private System.Windows.Forms.Button cmdConfigureDBConnection;
        private System.Windows.Forms.TextBox txtDatabase;
        /// <summary>
        /// This control is initialized on each InitializeDialog call and again each time a new
        /// database connection is confirmed.
        /// </summary>
        private Database.Views.JDbWatchListSettings jDbWatchListSettings1;






        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatchListConfigurationDialog));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblDbMatchCondition = new System.Windows.Forms.Label();
            this.lblDbWatchListDesc = new System.Windows.Forms.Label();
            this.jDbWatchListSettings1 = new Dalladex.WatchListManager.Database.Views.JDbWatchListSettings();
            this.cmdConfigureDBConnection = new System.Windows.Forms.Button();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblWatchListDatabase = new System.Windows.Forms.Label();
            this.chkCheckDbWatchList = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.jDataDiverSettings1 = new Dalladex.WatchListManager.DataDiver.Views.JDataDiverSettings();
            this.lblOlMatchCondition = new System.Windows.Forms.Label();
            this.lblOlDesc = new System.Windows.Forms.Label();
            this.cmdConfigureOnlineConnections = new System.Windows.Forms.Button();
            this.lblOlWatchListType = new System.Windows.Forms.Label();
            this.cboOnlineWatchListType = new System.Windows.Forms.ComboBox();
            this.chkCheckOnlineWatchList = new System.Windows.Forms.CheckBox();
            this.jAmberRoadSettings1 = new Dalladex.WatchListManager.AmberRoad.Views.JAmberRoadSettings();
            this.jFirstAdvantageSettings1 = new Dalladex.WatchListManager.FirstAdvantage.Views.JFirstAdvantageSettings();
            this.jmkDenialSettings1 = new Dalladex.WatchListManager.MKDenial.Views.JMkDenialSettings();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.chkShowResultsInKiosk = new System.Windows.Forms.CheckBox();
            this.ToAddressLabel = new System.Windows.Forms.Label();
            this.BccAddressTextBox = new System.Windows.Forms.TextBox();
            this.CcAddressTextBox = new System.Windows.Forms.TextBox();
            this.BccAddressLabel = new System.Windows.Forms.Label();
            this.CcAddressLabel = new System.Windows.Forms.Label();
            this.chkShowMatches = new System.Windows.Forms.CheckBox();
            this.lblEmailAddresses = new System.Windows.Forms.Label();
            this.ToAddressTextBox = new System.Windows.Forms.TextBox();
            this.chkSendEmail = new System.Windows.Forms.CheckBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Font = new System.Drawing.Font("Arial", 9F);
            this.tabControl1.Location = new System.Drawing.Point(14, 13);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(653, 526);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lblDbMatchCondition);
            this.tabPage1.Controls.Add(this.lblDbWatchListDesc);
            this.tabPage1.Controls.Add(this.jDbWatchListSettings1);
            this.tabPage1.Controls.Add(this.cmdConfigureDBConnection);
            this.tabPage1.Controls.Add(this.txtDatabase);
            this.tabPage1.Controls.Add(this.lblWatchListDatabase);
            this.tabPage1.Controls.Add(this.chkCheckDbWatchList);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(645, 498);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Local Watch List";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lblDbMatchCondition
            // 
            this.lblDbMatchCondition.AutoSize = true;
            this.lblDbMatchCondition.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblDbMatchCondition.Location = new System.Drawing.Point(6, 91);
            this.lblDbMatchCondition.Name = "lblDbMatchCondition";
            this.lblDbMatchCondition.Size = new System.Drawing.Size(165, 15);
            this.lblDbMatchCondition.TabIndex = 7;
            this.lblDbMatchCondition.Text = "Watch List Match Condition:";
            // 
            // lblDbWatchListDesc
            // 
            this.lblDbWatchListDesc.Font = new System.Drawing.Font("Arial", 9F);
            this.lblDbWatchListDesc.Location = new System.Drawing.Point(6, 111);
            this.lblDbWatchListDesc.Name = "lblDbWatchListDesc";
            this.lblDbWatchListDesc.Size = new System.Drawing.Size(639, 50);
            this.lblDbWatchListDesc.TabIndex = 6;
            this.lblDbWatchListDesc.Text = resources.GetString("lblDbWatchListDesc.Text");
            // 
            // jDbWatchListSettings1
            // 
            this.jDbWatchListSettings1.Font = new System.Drawing.Font("Arial", 9F);
            this.jDbWatchListSettings1.Location = new System.Drawing.Point(8, 165);
            this.jDbWatchListSettings1.Name = "jDbWatchListSettings1";
            this.jDbWatchListSettings1.Size = new System.Drawing.Size(639, 272);
            this.jDbWatchListSettings1.TabIndex = 5;
            // 
            // cmdConfigureDBConnection
            // 
            this.cmdConfigureDBConnection.Font = new System.Drawing.Font("Arial", 9F);
            this.cmdConfigureDBConnection.Location = new System.Drawing.Point(430, 30);
            this.cmdConfigureDBConnection.Name = "cmdConfigureDBConnection";
            this.cmdConfigureDBConnection.Size = new System.Drawing.Size(177, 32);
            this.cmdConfigureDBConnection.TabIndex = 4;
            this.cmdConfigureDBConnection.Text = "Configure";
            this.cmdConfigureDBConnection.UseVisualStyleBackColor = true;
            this.cmdConfigureDBConnection.Click += new System.EventHandler(this.ConfigureDbConnectionClick);
            // 
            // txtDatabase
            // 
            this.txtDatabase.Enabled = false;
            this.txtDatabase.Font = new System.Drawing.Font("Arial", 9F);
            this.txtDatabase.Location = new System.Drawing.Point(143, 35);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.ReadOnly = true;
            this.txtDatabase.Size = new System.Drawing.Size(277, 21);
            this.txtDatabase.TabIndex = 2;
            // 
            // lblWatchListDatabase
            // 
            this.lblWatchListDatabase.AutoSize = true;
            this.lblWatchListDatabase.Font = new System.Drawing.Font("Arial", 9F);
            this.lblWatchListDatabase.Location = new System.Drawing.Point(12, 39);
            this.lblWatchListDatabase.Name = "lblWatchListDatabase";
            this.lblWatchListDatabase.Size = new System.Drawing.Size(124, 15);
            this.lblWatchListDatabase.TabIndex = 1;
            this.lblWatchListDatabase.Text = "Watch List Database:";
            // 
            // chkCheckDbWatchList
            // 
            this.chkCheckDbWatchList.AutoSize = true;
            this.chkCheckDbWatchList.Font = new System.Drawing.Font("Arial", 9F);
            this.chkCheckDbWatchList.Location = new System.Drawing.Point(10, 10);
            this.chkCheckDbWatchList.Name = "chkCheckDbWatchList";
            this.chkCheckDbWatchList.Size = new System.Drawing.Size(154, 19);
            this.chkCheckDbWatchList.TabIndex = 0;
            this.chkCheckDbWatchList.Text = "Check Local Watch List";
            this.chkCheckDbWatchList.UseVisualStyleBackColor = true;
            this.chkCheckDbWatchList.CheckedChanged += new System.EventHandler(this.CheckDbWatchListCheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.jDataDiverSettings1);
            this.tabPage2.Controls.Add(this.lblOlMatchCondition);
            this.tabPage2.Controls.Add(this.lblOlDesc);
            this.tabPage2.Controls.Add(this.cmdConfigureOnlineConnections);
            this.tabPage2.Controls.Add(this.lblOlWatchListType);
            this.tabPage2.Controls.Add(this.cboOnlineWatchListType);
            this.tabPage2.Controls.Add(this.chkCheckOnlineWatchList);
            this.tabPage2.Controls.Add(this.jAmberRoadSettings1);
            this.tabPage2.Controls.Add(this.jFirstAdvantageSettings1);
            this.tabPage2.Controls.Add(this.jmkDenialSettings1);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(645, 498);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Online Watch List";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // jDataDiverSettings1
            // 
            this.jDataDiverSettings1.Font = new System.Drawing.Font("Arial", 9F);
            this.jDataDiverSettings1.Location = new System.Drawing.Point(8, 165);
            this.jDataDiverSettings1.Name = "jDataDiverSettings1";
            this.jDataDiverSettings1.Size = new System.Drawing.Size(633, 326);
            this.jDataDiverSettings1.TabIndex = 9;
            // 
            // lblOlMatchCondition
            // 
            this.lblOlMatchCondition.AutoSize = true;
            this.lblOlMatchCondition.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblOlMatchCondition.Location = new System.Drawing.Point(6, 91);
            this.lblOlMatchCondition.Name = "lblOlMatchCondition";
            this.lblOlMatchCondition.Size = new System.Drawing.Size(165, 15);
            this.lblOlMatchCondition.TabIndex = 8;
            this.lblOlMatchCondition.Text = "Watch List Match Condition:";
            // 
            // lblOlDesc
            // 
            this.lblOlDesc.Font = new System.Drawing.Font("Arial", 9F);
            this.lblOlDesc.Location = new System.Drawing.Point(6, 111);
            this.lblOlDesc.Name = "lblOlDesc";
            this.lblOlDesc.Size = new System.Drawing.Size(639, 50);
            this.lblOlDesc.TabIndex = 4;
            this.lblOlDesc.Text = resources.GetString("lblOlDesc.Text");
            // 
            // cmdConfigureOnlineConnections
            // 
            this.cmdConfigureOnlineConnections.Font = new System.Drawing.Font("Arial", 9F);
            this.cmdConfigureOnlineConnections.Location = new System.Drawing.Point(430, 30);
            this.cmdConfigureOnlineConnections.Name = "cmdConfigureOnlineConnections";
            this.cmdConfigureOnlineConnections.Size = new System.Drawing.Size(177, 32);
            this.cmdConfigureOnlineConnections.TabIndex = 3;
            this.cmdConfigureOnlineConnections.Text = "Configure";
            this.cmdConfigureOnlineConnections.UseVisualStyleBackColor = true;
            this.cmdConfigureOnlineConnections.Click += new System.EventHandler(this.ConfigureOnlineConnectionsClick);
            // 
            // lblOlWatchListType
            // 
            this.lblOlWatchListType.AutoSize = true;
            this.lblOlWatchListType.Font = new System.Drawing.Font("Arial", 9F);
            this.lblOlWatchListType.Location = new System.Drawing.Point(12, 39);
            this.lblOlWatchListType.Name = "lblOlWatchListType";
            this.lblOlWatchListType.Size = new System.Drawing.Size(95, 15);
            this.lblOlWatchListType.TabIndex = 2;
            this.lblOlWatchListType.Text = "Watch List Type:";
            // 
            // cboOnlineWatchListType
            // 
            this.cboOnlineWatchListType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOnlineWatchListType.Font = new System.Drawing.Font("Arial", 9F);
            this.cboOnlineWatchListType.FormattingEnabled = true;
            this.cboOnlineWatchListType.Location = new System.Drawing.Point(143, 35);
            this.cboOnlineWatchListType.Name = "cboOnlineWatchListType";
            this.cboOnlineWatchListType.Size = new System.Drawing.Size(257, 23);
            this.cboOnlineWatchListType.TabIndex = 1;
            this.cboOnlineWatchListType.SelectedIndexChanged += new System.EventHandler(this.OnlineWatchListTypeSelectedIndexChanged);
            // 
            // chkCheckOnlineWatchList
            // 
            this.chkCheckOnlineWatchList.AutoSize = true;
            this.chkCheckOnlineWatchList.Font = new System.Drawing.Font("Arial", 9F);
            this.chkCheckOnlineWatchList.Location = new System.Drawing.Point(10, 10);
            this.chkCheckOnlineWatchList.Name = "chkCheckOnlineWatchList";
            this.chkCheckOnlineWatchList.Size = new System.Drawing.Size(160, 19);
            this.chkCheckOnlineWatchList.TabIndex = 0;
            this.chkCheckOnlineWatchList.Text = "Check Online Watch List";
            this.chkCheckOnlineWatchList.UseVisualStyleBackColor = true;
            this.chkCheckOnlineWatchList.CheckedChanged += new System.EventHandler(this.CheckOnlineWatchListCheckedChanged);
            // 
            // jAmberRoadSettings1
            // 
            this.jAmberRoadSettings1.Font = new System.Drawing.Font("Arial", 9F);
            this.jAmberRoadSettings1.Location = new System.Drawing.Point(8, 165);
            this.jAmberRoadSettings1.Name = "jAmberRoadSettings1";
            this.jAmberRoadSettings1.Size = new System.Drawing.Size(633, 327);
            this.jAmberRoadSettings1.TabIndex = 7;
            // 
            // jFirstAdvantageSettings1
            // 
            this.jFirstAdvantageSettings1.Font = new System.Drawing.Font("Arial", 9F);
            this.jFirstAdvantageSettings1.Location = new System.Drawing.Point(8, 165);
            this.jFirstAdvantageSettings1.Name = "jFirstAdvantageSettings1";
            this.jFirstAdvantageSettings1.Size = new System.Drawing.Size(631, 286);
            this.jFirstAdvantageSettings1.TabIndex = 5;
            // 
            // jmkDenialSettings1
            // 
            this.jmkDenialSettings1.Font = new System.Drawing.Font("Arial", 9F);
            this.jmkDenialSettings1.Location = new System.Drawing.Point(8, 165);
            this.jmkDenialSettings1.Name = "jmkDenialSettings1";
            this.jmkDenialSettings1.Size = new System.Drawing.Size(633, 327);
            this.jmkDenialSettings1.TabIndex = 6;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.chkShowResultsInKiosk);
            this.tabPage3.Controls.Add(this.ToAddressLabel);
            this.tabPage3.Controls.Add(this.BccAddressTextBox);
            this.tabPage3.Controls.Add(this.CcAddressTextBox);
            this.tabPage3.Controls.Add(this.BccAddressLabel);
            this.tabPage3.Controls.Add(this.CcAddressLabel);
            this.tabPage3.Controls.Add(this.chkShowMatches);
            this.tabPage3.Controls.Add(this.lblEmailAddresses);
            this.tabPage3.Controls.Add(this.ToAddressTextBox);
            this.tabPage3.Controls.Add(this.chkSendEmail);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(645, 498);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Notifications";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // chkShowResultsInKiosk
            // 
            this.chkShowResultsInKiosk.AutoSize = true;
            this.chkShowResultsInKiosk.Location = new System.Drawing.Point(30, 31);
            this.chkShowResultsInKiosk.Name = "chkShowResultsInKiosk";
            this.chkShowResultsInKiosk.Size = new System.Drawing.Size(231, 19);
            this.chkShowResultsInKiosk.TabIndex = 28;
            this.chkShowResultsInKiosk.Text = "Display matches when in kiosk mode";
            this.chkShowResultsInKiosk.UseVisualStyleBackColor = true;
            // 
            // ToAddressLabel
            // 
            this.ToAddressLabel.AutoSize = true;
            this.ToAddressLabel.Location = new System.Drawing.Point(37, 115);
            this.ToAddressLabel.Name = "ToAddressLabel";
            this.ToAddressLabel.Size = new System.Drawing.Size(93, 15);
            this.ToAddressLabel.TabIndex = 27;
            this.ToAddressLabel.Text = "To Address(es):";
            // 
            // BccAddressTextBox
            // 
            this.BccAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BccAddressTextBox.Location = new System.Drawing.Point(163, 168);
            this.BccAddressTextBox.Name = "BccAddressTextBox";
            this.BccAddressTextBox.Size = new System.Drawing.Size(436, 21);
            this.BccAddressTextBox.TabIndex = 26;
            // 
            // CcAddressTextBox
            // 
            this.CcAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CcAddressTextBox.Location = new System.Drawing.Point(163, 140);
            this.CcAddressTextBox.Name = "CcAddressTextBox";
            this.CcAddressTextBox.Size = new System.Drawing.Size(436, 21);
            this.CcAddressTextBox.TabIndex = 25;
            // 
            // BccAddressLabel
            // 
            this.BccAddressLabel.AutoSize = true;
            this.BccAddressLabel.Location = new System.Drawing.Point(37, 171);
            this.BccAddressLabel.Name = "BccAddressLabel";
            this.BccAddressLabel.Size = new System.Drawing.Size(100, 15);
            this.BccAddressLabel.TabIndex = 24;
            this.BccAddressLabel.Text = "Bcc Address(es):";
            // 
            // CcAddressLabel
            // 
            this.CcAddressLabel.AutoSize = true;
            this.CcAddressLabel.Location = new System.Drawing.Point(37, 143);
            this.CcAddressLabel.Name = "CcAddressLabel";
            this.CcAddressLabel.Size = new System.Drawing.Size(95, 15);
            this.CcAddressLabel.TabIndex = 23;
            this.CcAddressLabel.Text = "Cc Address(es):";
            // 
            // chkShowMatches
            // 
            this.chkShowMatches.AutoSize = true;
            this.chkShowMatches.Location = new System.Drawing.Point(10, 7);
            this.chkShowMatches.Name = "chkShowMatches";
            this.chkShowMatches.Size = new System.Drawing.Size(172, 19);
            this.chkShowMatches.TabIndex = 0;
            this.chkShowMatches.Text = "Display watch list matches";
            this.chkShowMatches.UseVisualStyleBackColor = true;
            this.chkShowMatches.CheckedChanged += new System.EventHandler(this.chkShowMatches_CheckedChanged);
            // 
            // lblEmailAddresses
            // 
            this.lblEmailAddresses.AutoSize = true;
            this.lblEmailAddresses.Location = new System.Drawing.Point(37, 84);
            this.lblEmailAddresses.Name = "lblEmailAddresses";
            this.lblEmailAddresses.Size = new System.Drawing.Size(336, 15);
            this.lblEmailAddresses.TabIndex = 2;
            this.lblEmailAddresses.Text = "Enter a comma separated list of recipient e-mail addresses.";
            // 
            // ToAddressTextBox
            // 
            this.ToAddressTextBox.Location = new System.Drawing.Point(163, 112);
            this.ToAddressTextBox.Name = "ToAddressTextBox";
            this.ToAddressTextBox.Size = new System.Drawing.Size(436, 21);
            this.ToAddressTextBox.TabIndex = 3;
            // 
            // chkSendEmail
            // 
            this.chkSendEmail.AutoSize = true;
            this.chkSendEmail.Location = new System.Drawing.Point(10, 54);
            this.chkSendEmail.Name = "chkSendEmail";
            this.chkSendEmail.Size = new System.Drawing.Size(162, 19);
            this.chkSendEmail.TabIndex = 1;
            this.chkSendEmail.Text = "Send e-mail notifications";
            this.chkSendEmail.UseVisualStyleBackColor = true;
            this.chkSendEmail.CheckedChanged += new System.EventHandler(this.SendEmailCheckedChanged);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(386, 543);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(87, 32);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "Ok";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.OkClick);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(481, 543);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(87, 32);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.CancelClick);
            // 
            // cmdHelp
            // 
            this.cmdHelp.Location = new System.Drawing.Point(575, 543);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(87, 32);
            this.cmdHelp.TabIndex = 3;
            this.cmdHelp.Text = "Help";
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.HelpClick);
            // 
            // WatchListConfigurationDialog
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(675, 583);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Arial", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WatchListConfigurationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Watch List Manager";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Label lblOlDesc;
        /// <summary>
        /// The designer places all four provider panels at the same point on the online tab, so the
        /// visibility switching in RearrangeUi is what keeps them from overlapping.
        /// </summary>
        private FirstAdvantage.Views.JFirstAdvantageSettings jFirstAdvantageSettings1;
        private MKDenial.Views.JMkDenialSettings jmkDenialSettings1;
        private System.Windows.Forms.Label lblDbWatchListDesc;
        private System.Windows.Forms.CheckBox chkShowMatches;
        private AmberRoad.Views.JAmberRoadSettings jAmberRoadSettings1;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Label lblDbMatchCondition;
        private System.Windows.Forms.Label lblOlMatchCondition;
        private System.Windows.Forms.Label ToAddressLabel;
        private System.Windows.Forms.TextBox BccAddressTextBox;
        private System.Windows.Forms.TextBox CcAddressTextBox;
        private System.Windows.Forms.Label BccAddressLabel;
        private System.Windows.Forms.Label CcAddressLabel;
        private DataDiver.Views.JDataDiverSettings jDataDiverSettings1;
        /// <summary>
        /// Its value is saved on OK even while it is disabled.
        /// </summary>
        private System.Windows.Forms.CheckBox chkShowResultsInKiosk;


        #endregion
    }
}
