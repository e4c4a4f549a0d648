/*
 * Lets the user pick a source and a destination database for a transfer, and keeps a
 * DbTransferController's raw and display connection strings and provider names in step with what
 * is entered. IsBasic chooses between two panels. The basic panel takes the source from the
 * installed application's location and builds the destination from a server name plus a login. The
 * advanced panel lets the user edit both connections in an OLE DB data-link dialog. Input handlers
 * end in ValidateView, which raises EnableTransferButtonEvent with its result. TransferController
 * and IsBasic must be set before Init, since Init and the handlers read both.
 */
using System;
using System.Collections.Generic;
using ADODB;
using SyneRa.Exceptions;
using Dalladex.Database.RaldaVia.Controllers;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Desktop.Common.Services;
using Dalladex.Desktop.Common.Views;
using Dalladex.Desktop.Common.Views.Database;
using SyneRa;
using Dalladex.UiLocalization;
using MSDASC;

namespace Dalladex.Database.RaldaVia.Views
{
    public partial class ToggleView : System.Windows.Forms.UserControl, IView, IDbTransferView
    {
        #region Constants

        /// <summary>
        /// Passed to the server lookup. Its uppercased form is stripped from the location in
        /// HandleProductSelection, while the format strings write "\Dalladex" literally.
        /// </summary>
        private const string VeldaVioInstanceName = "Dalladex";
        /// <summary>
        /// Keys of the two destination connection-type items. ValidateView and the type-selected
        /// handler compare only against the standard key, so any other key takes the custom path.
        /// </summary>
        private const int DestinationConnectionTypeStandardKey = 1;
        private const int DestinationConnectionTypeNonStandardKey = 2;
        /// <summary>
        /// Set while HandleProductSelection runs, so a product event raised during the update
        /// returns at once instead of rewriting the controller state.
        /// </summary>
        private bool _isUpdatingUi;

        #endregion

        #region Variables

        /// <summary>
        /// Assigned directly here, so panel visibility only follows this value once the IsBasic
        /// setter has run.
        /// </summary>
        private bool _isBasic = true;
        /// <summary>
        /// Filled by the first drop-down or refresh that finds it null or empty, and reused after
        /// that.
        /// </summary>
        private List<string> _serverNames;
        /// <summary>
        /// Login used in every SqlClient connection string built here. ShowUserLoginForm replaces
        /// both values.
        /// </summary>
        private string _userId = "sa";
        private string _password = "<sa-password>";
        /// <summary>
        /// Gray used for the database text in normal states; the not-configured state uses red
        /// instead.
        /// </summary>
        private static readonly System.Drawing.Color DefaultTextColor = System.Drawing.Color.FromArgb(64, 64, 64);

        #endregion

        #region Event delegates

        public delegate void EnableTransferButtonDelegate(bool enable);

        #endregion

        #region Events

        /// <summary>
        /// Raised once per ValidateView pass. OnEnableTransferButtonEvent invokes it directly, so a
        /// handler must be attached before any validation runs.
        /// </summary>
        public event EnableTransferButtonDelegate EnableTransferButtonEvent;

        #endregion

        #region Constructor
        // Constructor for designer support
        public ToggleView()
        {
            InitializeComponent();
            // Runs after InitializeComponent because localization needs the child controls to
            // exist.
            UiLocalizationUtilities.LocalizeControl(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter shows exactly one of the two panels and hides the other.
        /// </summary>
        public bool IsBasic
        {
            get { return _isBasic; }
            set
            {
                _isBasic = value;
                BasicPanel.Visible = _isBasic;
                AdvancedPanel.Visible = !_isBasic;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// In basic mode this subscribes to the product events, fills the source through
        /// HandleProductSelection, and then loads and selects the destination connection types. In
        /// advanced mode it copies the controller's display strings into the two connection views.
        /// </summary>
        public void Init()
        {
            if (IsBasic)
            {
                ProductSelectorView.Init();

                ProductSelectorView.ProductChangedEvent += ProductSelectorViewProductChangedEvent;
                ProductSelectorView.ProductSelectedEvent += ProductSelectorViewProductSelectedEvent;

                // Runs before the connection-type list is loaded, so the ValidateView inside it
                // finds no selected type and reports false.
                HandleProductSelection();

                List<DalladexKeyValuePair<int, string>> connTypeList = new List<DalladexKeyValuePair<int, string>>
                {
                    new DalladexKeyValuePair<int, string>(DestinationConnectionTypeStandardKey, "Standard Dalladex Server Connection".Translate()),
                    new DalladexKeyValuePair<int, string>(DestinationConnectionTypeNonStandardKey, "Custom Dalladex Server Connection".Translate()),
                };
                VeldaVioConnectionView.LoadConnectionTypeList(connTypeList);

                // Selects by display text, which matches the first item's translated text, so the
                // standard type becomes the shown choice.
                VeldaVioConnectionView.ConnectionTypeComboBoxText = "Standard Dalladex Server Connection".Translate();
            }
            else
            {
                SourceDbConnectionView.ConnectionText = TransferController.DisplaySourceConnectionString;
                DestinationDbConnectionView.ConnectionText = TransferController.DisplayDestinationConnectionString;
            }

            // Runs last, and LocalizeView sets the connection texts to empty, replacing the
            // strings set just above in advanced mode.
            LocalizeView();
        }

        /// <summary>
        /// Sets translated titles, labels and help text only for the panel of the current mode, and
        /// clears that mode's connection texts.
        /// </summary>
        public void LocalizeView()
        {
            if (IsBasic)
            {
                ProductSelectorView.Title = "Source Internal Dalladex Server".Translate();
                ProductSelectorView.DatabaseLabelText = "Database:".Translate();
                ProductSelectorView.LocationLabelText = "Location:".Translate();

                VeldaVioConnectionView.Title = "Destination Dalladex Server".Translate();
                VeldaVioConnectionView.ConnectionTypeLabelText = "Connection Type:".Translate();
                VeldaVioConnectionView.ServerAddressLabelText = "Server:".Translate();
                VeldaVioConnectionView.ServerLoginLinkText = "Set Login / Password".Translate();
                VeldaVioConnectionView.StandardHelpText = "Click to retrieve server list...".Translate();
                VeldaVioConnectionView.ConnectionText = string.Empty;
                VeldaVioConnectionView.ConnectionLabelText = "Connection:".Translate();
                VeldaVioConnectionView.ConfigureButtonText = "Configure".Translate();
            }
            else
            {
                SourceDbConnectionView.Title = "Source Db Connection".Translate();
                SourceDbConnectionView.Instructions = "Select the source data connection you wish to transfer.".Translate();
                SourceDbConnectionView.ConnectionText = string.Empty;
                DestinationDbConnectionView.Title = "Destination Db Connection".Translate();
                DestinationDbConnectionView.Instructions = "Configure the connection to the destination database.".Translate();
                DestinationDbConnectionView.ConnectionText = string.Empty;
            }
        }

        /// <summary>
        /// Only the panel of the current mode is changed; the hidden panel keeps its state.
        /// </summary>
        public void EnableControls(bool enable)
        {
            if (IsBasic)
            {
                BasicPanel.Enabled = enable;
            }
            else
            {
                AdvancedPanel.Enabled = enable;
            }
        }

        /// <summary>
        /// Publicly write-only. Init, validation and every handler read it, so it must be assigned
        /// first.
        /// </summary>
        public DbTransferController TransferController { private get; set; }

        /// <summary>
        /// In basic mode, validity depends on the installed database type, the selected connection
        /// type and which fields are filled. In advanced mode it depends on the controller's checks
        /// of both strings. For example, custom type, location "C:\a.mdb", type text filled and
        /// ConnectionText empty gives false.
        /// </summary>
        public bool ValidateView()
        {
            if (IsBasic)
            {
                // The control is re-enabled on each pass so it comes back once the database type
                // is the internal server's (Access) again.
                VeldaVioConnectionView.Enabled = true;

                // If the connection type of the currently installed Dalladex is not the Internal Dalladex Server (Access), then don't bother with this page at all.
                if (ApplicationServices.GetVeldaVioDatabaseType() != DatabaseType.MsAccess)
                {
                    VeldaVioConnectionView.Enabled = false;
                    OnEnableTransferButtonEvent(false);
                    return false;
                }

                // Null when no item is selected, as on the first pass from Init.
                var connectionTypeItem = (DalladexKeyValuePair<int, string>)VeldaVioConnectionView.ConnectionTypeComboBoxSelectedItem;
                if (connectionTypeItem == null)
                {
                    OnEnableTransferButtonEvent(false);
                    return false;
                }

                // The standard type needs a server name; the custom type needs a configured
                // connection text. Both also need a source location and connection type text.
                var enable = connectionTypeItem.Key == DestinationConnectionTypeStandardKey ?
                             ProductSelectorView.LocationText.Length > 0 &&
                             VeldaVioConnectionView.ConnectionTypeComboBoxText.Length > 0 &&
                             VeldaVioConnectionView.ServerAddressComboBoxText.Length > 0 :
                             ProductSelectorView.LocationText.Length > 0 &&
                             VeldaVioConnectionView.ConnectionTypeComboBoxText.Length > 0 &&
                             VeldaVioConnectionView.ConnectionText.Length > 0;

                OnEnableTransferButtonEvent(enable);
                return enable;
            }

            // Reached only in advanced mode.
            var isDestinationServerValid = IsDestinationServerValid();

            OnEnableTransferButtonEvent(isDestinationServerValid);

            return isDestinationServerValid;
        }

        /// <summary>
        /// True only when the controller accepts both the source and the destination string.
        /// </summary>
        public bool IsDestinationServerValid()
        {
            return TransferController.IsValidSourceString() && TransferController.IsValidDestinationString();
        }

        /// <summary>
        /// Queries only while the cache is empty, so once a list is loaded, refresh and drop-down
        /// reuse it. The cursor is reset in finally even if the lookup throws.
        /// </summary>
        private void GetServerList()
        {
            try
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                if (_serverNames == null || _serverNames.Count == 0)
                {
                    _serverNames = ApplicationServices.GetServers(VeldaVioInstanceName);
                    VeldaVioConnectionView.LoadServerAddressList(_serverNames);
                }
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// The dialog result is not checked. Whatever the form holds on close becomes the login,
        /// and the destination string is rebuilt from it.
        /// </summary>
        private void ShowUserLoginForm()
        {
            var loginForm = new UserLoginForm();
            loginForm.Init();
            loginForm.Instructions = "Please provider the login and password for the database.".Translate();
            loginForm.UserId = _userId;
            loginForm.Password = _password;
            loginForm.ShowDialog();

            _userId = loginForm.UserId;
            _password = loginForm.Password;

            SetDestinationInfo();
        }

        private void SetDestinationInfo()
        {
            var serverName = VeldaVioConnectionView.ServerAddressComboBoxText;
            // An empty server name gives an empty destination string, so validation sees no
            // destination. For example, server "db01" gives "Data Source=db01\Dalladex;Initial
            // Catalog=Dalladex;..." with the current login.
            TransferController.RawDestinationConnectionString = serverName.Length > 0 ? string.Format("Data Source={0}\\Dalladex;Initial Catalog=Dalladex;User ID={1};Password={2}", serverName, _userId, _password) : string.Empty;
            // Basic mode always targets SqlClient here. The configure link can later replace this
            // with OleDb.
            TransferController.DestinationProviderName = "System.Data.SqlClient";
            // Re-validates so the transfer button follows the new destination string.
            ValidateView();
        }

        /// <summary>
        /// The ref values change only when the result is OK. It returns Cancel if the user
        /// dismisses the prompt, and Abort if an exception was caught and not rethrown.
        /// </summary>
        private System.Windows.Forms.DialogResult ShowCommonConnectionDialog(ref string rawConnectionString, ref string displayConnectionString, ref string providerName)
        {
            var result = System.Windows.Forms.DialogResult.Abort;
            ADODB.Connection connection;
            try
            {
                connection = new ADODB.Connection { ConnectionString = rawConnectionString };
                object connObj = connection;
                var dataLinks = new DataLinks();

                // With no existing string a new data link is prompted. Otherwise the prompt edits
                // a connection prefilled with the current string.
                if (string.IsNullOrEmpty(rawConnectionString))
                {
                    connObj = dataLinks.PromptNew();
                    if (connObj == null)
                    {
                        return System.Windows.Forms.DialogResult.Cancel;
                    }
                }
                else
                {
                    if (!dataLinks.PromptEdit(ref connObj))
                    {
                        return System.Windows.Forms.DialogResult.Cancel;
                    }
                }

                connection = (Connection)connObj;

                rawConnectionString = connection.ConnectionString;
                // A ";" is appended before the string is cleaned for display.
                displayConnectionString = DatabaseConnectionInfo.CleanConnectionStringForDisplay(rawConnectionString + ";");
                // Any connection chosen through this dialog is used with the OleDb provider.
                providerName = "System.Data.OleDb";
                result = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(this, "Unable to load connection dialog, please check the log for details.".Translate());
                // Rethrows only when HandleException returns true; otherwise Abort is returned
                // after the message.
                if (e.HandleException()) throw;
            }
            return result;
        }

        #endregion
    

        #region Private methods

        /// <summary>
        /// Reads the installed location, database type and product, then updates the source display
        /// and the controller's source settings. It finishes with a validation pass.
        /// </summary>
        private void HandleProductSelection()
        {
            //Only set the state of the Transfer Controller if it's not already in the middle of that.
            if (_isUpdatingUi) { return; }
            _isUpdatingUi = true;

            var path = ApplicationServices.GetVeldaVioLocation();

            // A null location ends the update without validating or touching the controller.
            if(path == null) { _isUpdatingUi = false; return;}

            if(ApplicationServices.GetVeldaVioDatabaseType() == DatabaseType.Unknown)
            {
                // This only runs when the database type is Unknown. Replace is case-sensitive, so
                // only an uppercase suffix is removed. For example, "HOST\DALLADEX" becomes
                // "HOST", which keeps the instance from being doubled when the SqlClient format
                // below appends "\Dalladex" again.
                path = path.Replace("\\" + VeldaVioInstanceName.ToUpper(), string.Empty);
            }
            
            // This is true only when the database type is the internal server's (Access), and in
            // that case the source gets the Jet OleDb format.
            var isSourceSqlAnywhere11 = ApplicationServices.GetVeldaVioDatabaseType() == DatabaseType.MsAccess;
            // Three display states follow. An unknown product shows "Not Available", the Access
            // type shows "Internal", and any other type shows a red not-configured message.
            var product = ApplicationServices.GetDesktopProduct();

            if (product == Product.Unknown)
            {
                ProductSelectorView.DatabaseText = "Not Available".Translate();
                ProductSelectorView.DatabaseTextForeColor = DefaultTextColor;
                ProductSelectorView.LocationText = "Not Available".Translate();
            }
            else if (isSourceSqlAnywhere11)
            {
                ProductSelectorView.DatabaseText = "Internal".Translate();
                ProductSelectorView.DatabaseTextForeColor = DefaultTextColor;

            }
            else
            {
                ProductSelectorView.DatabaseText = "Not configured for Internal Dalladex Server".Translate();
                ProductSelectorView.DatabaseTextForeColor = System.Drawing.Color.Red;
                ProductSelectorView.LocationText = "Not Available".Translate();
                _isUpdatingUi = false;
            }

            // Source settings are written only for an unknown product or an Access (internal server) database
            // type. In the other case the controller keeps whatever source values it had before.
            if (product == Product.Unknown || isSourceSqlAnywhere11)
            {
                TransferController.SourceProviderName = isSourceSqlAnywhere11
                                                            ? "System.Data.OleDb"
                                                            : "System.Data.SqlClient";
                string connFormat = isSourceSqlAnywhere11
                                        ? "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1}"
                                        : "Data Source={0}\\Dalladex;Initial Catalog=Dalladex;User ID={1};Password={2}";

                // Access locations are quoted, so "C:\a.mdb" becomes Data Source="C:\a.mdb". An
                // empty path gives an empty string in both formats.
                TransferController.RawSourceConnectionString = isSourceSqlAnywhere11
                        ? (path.Length > 0 ? string.Format(connFormat, ("\"" + path + "\""), "<source-database-password>") : string.Empty)
                        : (path.Length > 0 ? string.Format(connFormat, path, _userId, _password) : string.Empty);

                // Shows the location after any instance suffix was removed.
                ProductSelectorView.LocationText = path;
            }

            ValidateView();
            // Cleared only after validation, so events raised during ValidateView cannot re-enter.
            _isUpdatingUi = false;
        }

        /// <summary>
        /// Selection and change events both rebuild the source the same way.
        /// </summary>
        private void ProductSelectorViewProductSelectedEvent(object sender, EventArgs e)
        {
            HandleProductSelection();
        }

        private void ProductSelectorViewProductChangedEvent(object sender, EventArgs e)
        {
            HandleProductSelection();
        }

        /// <summary>
        /// Central raise point used by every ValidateView branch.
        /// </summary>
        private void OnEnableTransferButtonEvent(bool enable)
        {
            EnableTransferButtonEvent(enable);
        }

        /// <summary>
        /// The standard key switches the connection view to its basic layout; any other key
        /// switches it to the custom layout.
        /// </summary>
        private void VeldaVioConnectionViewConnectionTypeSelectedEvent(object sender, EventArgs e)
        {
            var connectionTypeItem = (DalladexKeyValuePair<int, string>)VeldaVioConnectionView.ConnectionTypeComboBoxSelectedItem;
            VeldaVioConnectionView.IsBasic = connectionTypeItem.Key == DestinationConnectionTypeStandardKey;
            ValidateView();
        }

        /// <summary>
        /// Clearing the text also clears the selected index, so no old server stays selected. The
        /// destination is then rebuilt, which empties the string.
        /// </summary>
        private void VeldaVioConnectionViewServerAddressTextChangedEvent(object sender, EventArgs e)
        {
            if (VeldaVioConnectionView.ServerAddressComboBoxText.Length == 0)
            {
                VeldaVioConnectionView.ServerAddressComboBoxSelectedIndex = -1;
            }
            SetDestinationInfo();
        }

        private void VeldaVioConnectionViewServerAddressSelectedEvent(object sender, EventArgs e)
        {
            SetDestinationInfo();
        }

        /// <summary>
        /// Loads the server list before the drop-down opens, then re-validates.
        /// </summary>
        private void VeldaVioConnectionViewServerAddressDropDownEvent(object sender, EventArgs e)
        {
            GetServerList();
            ValidateView();
        }

        private void VeldaVioConnectionViewSecurityLinkEvent(object sender, EventArgs e)
        {
            ShowUserLoginForm();
        }

        /// <summary>
        /// Does nothing once a list is cached.
        /// </summary>
        private void VeldaVioConnectionViewRefreshLinkEvent(object sender, EventArgs e)
        {
            GetServerList();
        }

        /// <summary>
        /// Opens the data-link dialog for the destination in basic mode. On OK the provider becomes
        /// OleDb, replacing SqlClient from SetDestinationInfo. The shown text then follows the
        /// controller's display string.
        /// </summary>
        private void VeldaVioConnectionViewConfigLinkEvent(object sender, EventArgs e)
        {
            HandleDestinationConfigEvent();
            VeldaVioConnectionView.ConnectionText = TransferController.DisplayDestinationConnectionString;
            ValidateView();
        }

        /// <summary>
        /// Edits the source through the data-link dialog. The controller and the view change only
        /// on OK, but validation runs either way.
        /// </summary>
        private void SourceDbConnectionViewConfigLinkEvent(object sender, EventArgs e)
        {
            var rawConnectionString = TransferController.RawSourceConnectionString;
            var displayConnectionString = TransferController.DisplaySourceConnectionString;
            var providerName = TransferController.SourceProviderName;

            if (ShowCommonConnectionDialog(ref rawConnectionString, ref displayConnectionString, ref providerName) == System.Windows.Forms.DialogResult.OK)
            {
                TransferController.RawSourceConnectionString = rawConnectionString;
                TransferController.DisplaySourceConnectionString = displayConnectionString;
                TransferController.SourceProviderName = providerName;
                SourceDbConnectionView.ConnectionText = TransferController.DisplaySourceConnectionString;
            }

            ValidateView();
        }

        private void DestinationDbConnectionViewConfigLinkEvent(object sender, EventArgs e)
        {
            HandleDestinationConfigEvent();
        }

        /// <summary>
        /// Shared by both destination config links. On OK it writes the three values back to the
        /// controller and to the advanced destination view, then re-validates.
        /// </summary>
        private void HandleDestinationConfigEvent()
        {
            var rawConnectionString = TransferController.RawDestinationConnectionString;
            var displayConnectionString = TransferController.DisplayDestinationConnectionString;
            var providerName = TransferController.DestinationProviderName;

            if (ShowCommonConnectionDialog(ref rawConnectionString, ref displayConnectionString, ref providerName) == System.Windows.Forms.DialogResult.OK)
            {
                TransferController.RawDestinationConnectionString = rawConnectionString;
                TransferController.DisplayDestinationConnectionString = displayConnectionString;
                TransferController.DestinationProviderName = providerName;
                DestinationDbConnectionView.ConnectionText = TransferController.DisplayDestinationConnectionString;
            }

            ValidateView();
        }

        #endregion
    }
}
