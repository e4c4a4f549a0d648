/*
 * Runs a modal dialog that edits the settings for one database connection. InitializeDialog stores
 * a clone of the given info, fills the type and DSN lists and writes the stored values into the
 * controls; RearrangeUi then shows only the rows the current type uses. Every handler shares
 * _databaseConnectionInfo. ReadValuesFromUi copies control values back into it before a connection
 * test, an OK check, or a server or database lookup, and a type change replaces it with a new
 * object from DalladexDatabaseFactory. Server and database names are fetched when their drop-downs
 * open and are cached by two flags until the type or the server changes. OK sets DialogResult only
 * after CreateDatabase and ReadSchemaTables succeed, except for the VeldaVio type; the caller then
 * reads the result through GetDatabaseConnectionInfo.
 */
using ADODB;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.Database.Extensions;

using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Services;

using MSDASC;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Win32;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using static Dalladex.UiLocalization.UiLocalizationUtilities;

namespace Dalladex.Database.Views
{
    /// <summary>
    /// Modal dialog that edits a private copy of the connection info. OK accepts the settings only
    /// when a connection opens and its schema tables can be read. Dalladex Server is the exception:
    /// it is accepted without a connection check.
    /// </summary>
    public class FormConnectionSettings : Form
    {

        #region Private Fields

        /// <summary>
        /// The object that every read, write and lookup works on. It starts as what DeepClone
        /// returns in InitializeDialog and is swapped for a new factory object whenever a different
        /// type is chosen.
        /// </summary>
        private ConnectionInfo.DatabaseConnectionInfo _databaseConnectionInfo;
        /// <summary>
        /// Set once the server combo has been bound to a search result, so later drop-downs reuse
        /// that list. Only InitializeDialog and a type change clear it; a failed search leaves it
        /// false, so the next drop-down tries again.
        /// </summary>
        private bool _retrievedDatabaseServerNames;
        /// <summary>
        /// Set after a successful database name lookup. It is cleared with the database combo, when
        /// a server is picked from the list or the PostgreSQL server box is left.
        /// </summary>
        private bool _retrievedDatabaseNames;

        #endregion

        public FormConnectionSettings()
        {
            InitializeComponent();

            // Set maximum label size so it wraps in the middle of a word correctly.
            labelDescription.MaximumSize = new Size(tableLayoutPanel1.Width, labelDescription.MaximumSize.Height);

            // Runs after InitializeComponent, when the controls that LocalizeForm works on already
            // exist.
            this.LocalizeForm();
        }

        /// <summary>
        /// Must be called before the dialog is shown. The steps run in order: flags are reset so
        /// the lookups run again, the combos are filled, and the server combo gets its hint text.
        /// Only then does WriteValuesToUi put stored values over the hint. RearrangeUi comes last
        /// so the visible rows follow the stored type.
        /// </summary>
        public void InitializeDialog(ConnectionInfo.DatabaseConnectionInfo databaseConnectionInfo)
        {
            // Reset flags.
            _retrievedDatabaseServerNames = false;
            _retrievedDatabaseNames = false;

            // Edits go to the object DeepClone returns, not to the argument, and
            // GetDatabaseConnectionInfo hands back this object.
            _databaseConnectionInfo = databaseConnectionInfo.DeepClone();

            FillDatabaseTypesCombo();
            FillDsnCombo();
            ClearServerComboBox();

            WriteValuesToUi();
            RearrangeUi();
        }

        /// <summary>
        /// Returns the object being edited, which after a type change is the one the factory made.
        /// Test Connection, the lookups and Browse also write into it, so it can hold changed
        /// values even when the dialog ends with Cancel.
        /// </summary>
        public ConnectionInfo.DatabaseConnectionInfo GetDatabaseConnectionInfo()
        {
            return _databaseConnectionInfo;
        }

        #region Private Methods

        #region UI Methods

        #region Reading/Writing From/To UI

        /// <summary>
        /// Writes the type first, then the data source, credentials and database. Each part
        /// switches on the stored type and leaves the controls of other types untouched.
        /// </summary>
        private void WriteValuesToUi()
        {
            WriteValuesToDatabaseTypeUi();
            WriteValuesToDataSourceUi();
            WriteValuesToAuthenticationUi();
            WriteValuesToDatabaseUi();
        }

        private void WriteValuesToDatabaseTypeUi()
        {
            // Dalladex Server is selected by key -1, the key FillDatabaseTypesCombo gives that
            // entry. Every other type uses its enum value as the key.
            int databaseTypeKey = _databaseConnectionInfo.IsVeldaVio ? (int)DatabaseType.VeldaVio : ((int)_databaseConnectionInfo.DatabaseType);
            comboBoxDatabaseType.SelectItemByKey(databaseTypeKey);
        }

        private void WriteValuesToDataSourceUi()
        {
            // File-based types share textBoxFileLocation. The OLE DB string type shows a display
            // form of its custom string rather than DataSource. Any type not listed here leaves
            // the controls as they are.
            switch (_databaseConnectionInfo.DatabaseType)
            {
                case DatabaseType.MsAccess:
                case DatabaseType.Excel:
                case DatabaseType.TextFile:
                case DatabaseType.OdbcDsnFile:
                case DatabaseType.OleDbUdlFile:
                case DatabaseType.Sqlite:
                    textBoxFileLocation.Text = _databaseConnectionInfo.DataSource;
                    break;
                case DatabaseType.MsSqlServer:
                case DatabaseType.MySql:
                    // An empty source keeps the hint text that ClearServerComboBox put in the
                    // combo.
                    if (!string.IsNullOrEmpty(_databaseConnectionInfo.DataSource))
                    {
                        comboBoxServer.InitializeWithDefaultValue(_databaseConnectionInfo.DataSource);
                    }
                    break;
                case DatabaseType.PostgreSql:
                    textBoxServer.Text = _databaseConnectionInfo.DataSource;
                    break;
                case DatabaseType.OleDbConnectionString:
                    textBoxOleDbConnectionString.Text = _databaseConnectionInfo.GetCustomConnectionStringForDisplay();
                    break;
                case DatabaseType.OdbcNamedDsn:
                    comboBoxDsnName.Text = _databaseConnectionInfo.DataSource;
                    break;
            }
        }

        private void WriteValuesToAuthenticationUi()
        {
            switch (_databaseConnectionInfo.DatabaseType)
            {
                case DatabaseType.MsSqlServer:
                    // The cast expects the info for this type to be a MsSqlServerConnectionInfo;
                    // any other class throws InvalidCastException here.
                    ConnectionInfo.MsSqlServerConnectionInfo connectionInfo = (ConnectionInfo.MsSqlServerConnectionInfo)_databaseConnectionInfo;

                    radioButtonUseWindowsAuthentication.Checked = connectionInfo.UseWindowsAuthentication;
                    radioButtonUseSqlServerAuthentication.Checked = !connectionInfo.UseWindowsAuthentication;
                    textBoxUserId.Enabled = !connectionInfo.UseWindowsAuthentication;
                    textBoxPassword.Enabled = !connectionInfo.UseWindowsAuthentication;
                    // Under Windows authentication the stored credentials are not shown, and the
                    // text boxes keep whatever text they already had.
                    if (!connectionInfo.UseWindowsAuthentication)
                    {
                        textBoxUserId.Text = _databaseConnectionInfo.UserId;
                        textBoxPassword.Text = _databaseConnectionInfo.Password;
                    }

                    break;
                // These types show both stored credentials. Any other type falls through and
                // leaves the boxes unchanged.
                case DatabaseType.MsAccess:
                case DatabaseType.MySql:
                case DatabaseType.PostgreSql:
                case DatabaseType.OleDbConnectionString:
                case DatabaseType.OdbcNamedDsn:
                case DatabaseType.OdbcDsnFile:
                case DatabaseType.OleDbUdlFile:
                    textBoxUserId.Text = _databaseConnectionInfo.UserId;
                    textBoxPassword.Text = _databaseConnectionInfo.Password;
                    break;
            }
        }

        private void WriteValuesToDatabaseUi()
        {
            // An empty name leaves the database combo in whatever state the designer or an earlier
            // ClearDatabaseComboBox left it.
            if (string.IsNullOrEmpty(_databaseConnectionInfo.DatabaseName))
            {
                return;
            }

            // The stored name is prefilled and the combo enabled, so the name shows before any
            // lookup; opening the list replaces it with the names the server returns.
            comboBoxDatabase.InitializeWithDefaultValue(_databaseConnectionInfo.DatabaseName);
            comboBoxDatabase.Enabled = true;
        }

        /// <summary>
        /// Mirrors WriteValuesToUi, except for the type, which the type combo's handler sets. OK,
        /// Test Connection and both lookups call this first, so each of them works with what is
        /// currently typed.
        /// </summary>
        private void ReadValuesFromUi()
        {
            ReadDataSourceFromUi();
            ReadAuthenticationFromUi();
            ReadDatabaseFromUi();
        }

        private void ReadDataSourceFromUi()
        {
            // Text values are trimmed; combo values come from GetSelectedValueString. The OLE DB
            // string type writes CustomConnectionString and leaves DataSource alone.
            // SampleDatabase forces an empty source.
            switch (_databaseConnectionInfo.DatabaseType)
            {
                case DatabaseType.MsAccess:
                case DatabaseType.Excel:
                case DatabaseType.TextFile:
                case DatabaseType.OdbcDsnFile:
                case DatabaseType.OleDbUdlFile:
                case DatabaseType.Sqlite:
                    _databaseConnectionInfo.DataSource = textBoxFileLocation.Text.Trim();
                    break;
                case DatabaseType.SampleDatabase:
                    _databaseConnectionInfo.DataSource = string.Empty;
                    break;
                case DatabaseType.MsSqlServer:
                case DatabaseType.MySql:
                    _databaseConnectionInfo.DataSource = comboBoxServer.GetSelectedValueString();
                    break;
                case DatabaseType.PostgreSql:
                    _databaseConnectionInfo.DataSource = textBoxServer.Text.Trim();
                    break;
                case DatabaseType.OleDbConnectionString:
                    _databaseConnectionInfo.CustomConnectionString = textBoxOleDbConnectionString.Text.Trim();
                    break;
                case DatabaseType.OdbcNamedDsn:
                    _databaseConnectionInfo.DataSource = comboBoxDsnName.GetSelectedValueString();
                    break;
            }
        }

        private void ReadAuthenticationFromUi()
        {
            // SampleDatabase clears both fields, MsAccess keeps only the password, and MsSqlServer
            // with Windows authentication clears both. Types not listed, such as Excel, TextFile
            // and Sqlite, keep their current values.
            switch (_databaseConnectionInfo.DatabaseType)
            {
                case DatabaseType.SampleDatabase:
                    _databaseConnectionInfo.UserId = string.Empty;
                    _databaseConnectionInfo.Password = string.Empty;
                    break;
                case DatabaseType.MsAccess:
                    _databaseConnectionInfo.UserId = string.Empty;
                    _databaseConnectionInfo.Password = textBoxPassword.Text.Trim();
                    break;
                case DatabaseType.MsSqlServer:
                    ConnectionInfo.MsSqlServerConnectionInfo connectionInfo = (ConnectionInfo.MsSqlServerConnectionInfo)_databaseConnectionInfo;

                    // Example: with SQL Server authentication checked and " user1 " typed, UserId
                    // becomes "user1" and UseWindowsAuthentication becomes false.
                    if (radioButtonUseWindowsAuthentication.Checked)
                    {
                        connectionInfo.UseWindowsAuthentication = true;
                        connectionInfo.UserId = string.Empty;
                        connectionInfo.Password = string.Empty;
                    }
                    else
                    {
                        connectionInfo.UseWindowsAuthentication = false;
                        connectionInfo.UserId = textBoxUserId.Text.Trim();
                        connectionInfo.Password = textBoxPassword.Text.Trim();
                    }

                    break;
                case DatabaseType.MySql:
                case DatabaseType.PostgreSql:
                case DatabaseType.OleDbConnectionString:
                case DatabaseType.OdbcNamedDsn:
                case DatabaseType.OdbcDsnFile:
                case DatabaseType.OleDbUdlFile:
                    _databaseConnectionInfo.UserId = textBoxUserId.Text.Trim();
                    _databaseConnectionInfo.Password = textBoxPassword.Text.Trim();
                    break;
            }
        }

        private void ReadDatabaseFromUi()
        {
            // Types without a database combo keep their stored DatabaseName.
            if (!_databaseConnectionInfo.IsDatabaseSelectionSupported())
            {
                return;
            }

            string databaseName = comboBoxDatabase.GetSelectedValueString();
            // The "Select..." prompt from ClearDatabaseComboBox is not a real name, so it is
            // stored as an empty name. The comparison uses the same Translate call that produced
            // the prompt, so it matches in any language.
            if (databaseName == Translate("Select..."))
            {
                databaseName = string.Empty;
            }

            _databaseConnectionInfo.DatabaseName = databaseName;
        }

        private bool IsInputValid()
        {
            return true;
        }

        #endregion

        #region Hide/Show UI Controls

        /// <summary>
        /// Each row is shown or hidden by looking up the row its input control sits in.
        /// ToggleSqlServerAuthentication then sets the Enabled state of the credential boxes for
        /// the new type.
        /// </summary>
        private void RearrangeUi()
        {
            DatabaseType databaseType = _databaseConnectionInfo.DatabaseType;

            ToggleRow(tableLayoutPanelSettings.GetRow(textBoxFileLocation), _databaseConnectionInfo.IsFileSelectionSupported());
            // Only MsSqlServer and MySql use the server combo; PostgreSql uses a plain text box in
            // its own row.
            ToggleRow(tableLayoutPanelSettings.GetRow(comboBoxServer), databaseType == DatabaseType.MsSqlServer || databaseType == DatabaseType.MySql);
            ToggleRow(tableLayoutPanelSettings.GetRow(textBoxServer), databaseType == DatabaseType.PostgreSql);
            ToggleRow(tableLayoutPanelSettings.GetRow(textBoxOleDbConnectionString), databaseType == DatabaseType.OleDbConnectionString);
            ToggleRow(tableLayoutPanelSettings.GetRow(comboBoxDsnName), databaseType == DatabaseType.OdbcNamedDsn);
            // The two authentication radios each sit in their own row and appear only for
            // MsSqlServer.
            ToggleRow(tableLayoutPanelSettings.GetRow(radioButtonUseSqlServerAuthentication), databaseType == DatabaseType.MsSqlServer);
            ToggleRow(tableLayoutPanelSettings.GetRow(radioButtonUseWindowsAuthentication), databaseType == DatabaseType.MsSqlServer);
            ToggleRow(tableLayoutPanelSettings.GetRow(textBoxUserId), _databaseConnectionInfo.IsLoginIdSupported());
            ToggleRow(tableLayoutPanelSettings.GetRow(textBoxPassword), _databaseConnectionInfo.IsPasswordSupported());
            ToggleRow(tableLayoutPanelSettings.GetRow(comboBoxDatabase), _databaseConnectionInfo.IsDatabaseSelectionSupported());

            ToggleSqlServerAuthentication();
        }

        /// <summary>
        /// Sets Visible on the control in each column of the row, so the label, input and button of
        /// one setting appear or vanish together. Empty cells return null and are skipped.
        /// </summary>
        private void ToggleRow(int rowPosition, bool showRow)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (int i = 0; i < tableLayoutPanelSettings.ColumnCount; i++)
            {
                Control control = tableLayoutPanelSettings.GetControlFromPosition(i, rowPosition);
                if (control != null)
                {
                    control.Visible = showRow;
                }
            }
        }

        private void ToggleSqlServerAuthentication()
        {
            // Example: PostgreSql gives true whatever the radios say; MsSqlServer with Windows
            // authentication checked gives false.
            bool enable = _databaseConnectionInfo.DatabaseType != DatabaseType.MsSqlServer || !radioButtonUseWindowsAuthentication.Checked;

            textBoxUserId.Enabled = enable;
            textBoxPassword.Enabled = enable;
        }

        #endregion

        #region ComboBoxes

        /// <summary>
        /// Appends six entries, each keyed by the int value of its type, without clearing the combo
        /// first.
        /// </summary>
        private void FillDatabaseTypesCombo()
        {
            // The first entry depends on the linked system database. It is Internal (key 0) for
            // Internal or ProgressMeOpenEdgeRdbms, otherwise Dalladex Server (key -1).
            DatabaseType linkedSystemDatabaseType = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo().DatabaseType;
            comboBoxDatabaseType.Items.Add((linkedSystemDatabaseType == DatabaseType.SampleDatabase ||
                                            linkedSystemDatabaseType == DatabaseType.ProgressMeOpenEdgeRdbms)
                                              ? new SyneRa.DalladexKeyValuePair<int, string>((int)DatabaseType.SampleDatabase, Translate("Internal"))
                                              : new SyneRa.DalladexKeyValuePair<int, string>((int)DatabaseType.VeldaVio, "Dalladex Server"));
            // The other five entries are the same in every case; the MS Access label is not passed
            // through Translate.
            comboBoxDatabaseType.Items.Add(new SyneRa.DalladexKeyValuePair<int, string>((int)DatabaseType.MsAccess, @"MS Access (*.mdb, *.accdb)"));
            comboBoxDatabaseType.Items.Add(new SyneRa.DalladexKeyValuePair<int, string>((int)DatabaseType.OleDbConnectionString, Translate("OLE DB Connection String")));
            comboBoxDatabaseType.Items.Add(new SyneRa.DalladexKeyValuePair<int, string>((int)DatabaseType.OleDbUdlFile, Translate("OLE DB UDL File (*.udl)")));
            comboBoxDatabaseType.Items.Add(new SyneRa.DalladexKeyValuePair<int, string>((int)DatabaseType.OdbcNamedDsn, Translate("ODBC Data Source Name")));
            comboBoxDatabaseType.Items.Add(new SyneRa.DalladexKeyValuePair<int, string>((int)DatabaseType.OdbcDsnFile, Translate("ODBC DSN File (*.dsn)")));
        }

        private void FillDsnCombo()
        {
            // Clearing first lets CommandButtonOdbcAdminClick call this again without doubling the
            // list.
            comboBoxDsnName.Items.Clear();

            // Fill in User DSN.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources");
            // A missing key is skipped. Each value name under the key is one DSN, and the empty
            // default value name is left out.
            if (key != null)
            {
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (string age in key.GetValueNames())
                {
                    if (!string.IsNullOrEmpty(age))
                    {
                        comboBoxDsnName.Items.Add(age);
                    }
                }
            }

            // Fill in System DSN.
            key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources");
            // Machine-wide DSNs are added after the user ones, so a name defined in both places is
            // listed twice.
            if (key != null)
            {
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (string age in key.GetValueNames())
                {
                    if (!string.IsNullOrEmpty(age))
                    {
                        comboBoxDsnName.Items.Add(age);
                    }
                }
            }
        }

        #endregion

        #region Button Click Events

        /// <summary>
        /// Opens the OLE DB Data Link dialog: PromptNew when the box is empty, otherwise PromptEdit
        /// on an ADODB connection that holds the current text. The connection string of the result
        /// goes back into the box.
        /// </summary>
        private void ButtonBuildStringClick(object sender, EventArgs e)
        {
            try
            {
                Connection objADO = new Connection();
                objADO.ConnectionString = textBoxOleDbConnectionString.Text;

                object oMDB = objADO;

                DataLinks commonDialog = new DataLinks();

                if (string.IsNullOrEmpty(textBoxOleDbConnectionString.Text))
                {
                    // PromptNew returns null when the dialog is cancelled, and the box then stays
                    // unchanged.
                    oMDB = commonDialog.PromptNew();

                    if (oMDB == null)
                    {
                        return;
                    }
                }
                else
                {
                    object objADODB = oMDB;
                    // PromptEdit edits the object passed by reference and returns false on cancel.
                    // objADODB and oMDB point at the same connection, so the cast below reads the
                    // edited string.
                    if (!commonDialog.PromptEdit(ref objADODB))
                    {
                        return;
                    }
                }

                objADO = (Connection)oMDB;

                textBoxOleDbConnectionString.Text = objADO.ConnectionString;
            }
            catch (Exception ex)
            {
                // The result of HandleException is ignored here, so errors from this handler are
                // never rethrown.
                ex.HandleException();
            }
        }

        private void ButtonBrowseClick(object sender, EventArgs e)
        {
            try
            {
                string filter;

                // Picks the filter for the file type. Any other type throws, and the catch below
                // passes that exception to HandleException.
                switch (_databaseConnectionInfo.DatabaseType)
                {
                    case DatabaseType.MsAccess:
                        filter = @"MS Access (*.mdb, *.accdb)|*.mdb;*.accdb";
                        break;
                    case DatabaseType.Excel:
                        filter = @"MS Excel (*.xls, *.xlsx)|*.xls;*.xlsx";
                        break;
                    case DatabaseType.TextFile:
                        filter = Translate("Text (*.csv, *.tab, *.txt)") + @"|*.txt;*.csv;*.tab";
                        break;
                    case DatabaseType.OdbcDsnFile:
                        filter = Translate("ODBC DSN File (*.dsn)") + @"|*.dsn";
                        break;
                    case DatabaseType.OleDbUdlFile:
                        filter = Translate("OLE DB UDL File (*.udl)") + @"|*.udl";
                        break;
                    case DatabaseType.Sqlite:
                        filter = @"SQLite (*.sqlite)|*.sqlite";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                openFileDialog.Filter = filter;
                openFileDialog.Multiselect = false;
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                textBoxFileLocation.Text = openFileDialog.FileName;
                // This clears the credentials on the info object only. The text boxes keep their
                // text, and ReadAuthenticationFromUi later reads them back for the types that use
                // them.
                _databaseConnectionInfo.UserId = string.Empty;
                _databaseConnectionInfo.Password = string.Empty;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    // The exception is rethrown only when HandleException returns true.
                    throw;
                }
            }
        }

        #endregion

        #region UI Events

        /// <summary>
        /// Picking the same type again returns early and keeps the values. Any other type replaces
        /// the edited info with a new factory object, so values entered for the old type are
        /// dropped.
        /// </summary>
        private void ComboBoxDatabaseTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            DatabaseType databaseType = (DatabaseType)((SyneRa.DalladexKeyValuePair<int, string>)comboBoxDatabaseType.SelectedItem).Key;
            if (_databaseConnectionInfo.DatabaseType == databaseType)
            {
                return;
            }

            _databaseConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(databaseType);

            // Reset flags.
            _retrievedDatabaseServerNames = false;
            // The cached lists belonged to the old type, so both lookups must run again.
            _retrievedDatabaseNames = false;

            WriteValuesToUi();
            RearrangeUi();
        }

        /// <summary>
        /// WaitForExit blocks this dialog until the ODBC administrator is closed.
        /// </summary>
        private void CommandButtonOdbcAdminClick(object sender, EventArgs e)
        {
            // The list is refilled once the administrator closes, so DSNs made there are listed.
            using (Process process = Process.Start(@"odbcad32.exe"))
            {
                process.WaitForExit();
            }
            FillDsnCombo();
        }

        /// <summary>
        /// Reads the controls, then checks the settings by creating the database and reading its
        /// schema tables. On failure a message is shown and the dialog stays open; DialogResult is
        /// set only on success.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            ReadValuesFromUi();

            if (!IsInputValid())
            {
                return;
            }

            // Connect.
            if (_databaseConnectionInfo.DatabaseType != DatabaseType.VeldaVio)
            {
                try
                {
                    Microsoft.Practices.EnterpriseLibrary.Data.Database database = _databaseConnectionInfo.CreateDatabase();
                    // A null result from CreateDatabase is reported like a failed connection, and
                    // the dialog stays open.
                    if (database == null)
                    {
                        MessageBox.Show(Translate("Check your settings and try again."), Translate("Unable to Connect To Database"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Errors from CreateDatabase or ReadSchemaTables land in the catch, which
                    // shows their message followed by the hint to check the settings.
                    database.ReadSchemaTables();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message + Environment.NewLine + Environment.NewLine + Translate("Check your settings and try again."), Translate("Unable to Connect To Database"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            DialogResult = DialogResult.OK;
            // The form is hidden rather than disposed, so the caller can still read
            // GetDatabaseConnectionInfo afterwards.
            Hide();
        }

        private void ButtonHelpClick(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.DatabaseConnectionSetting);
        }

        /// <summary>
        /// Both radios call the same toggle, so a change reported by either one keeps the
        /// credential boxes in step.
        /// </summary>
        private void RadioButtonUseSqlServerAuthenticationCheckedChanged(object sender, EventArgs e)
        {
            ToggleSqlServerAuthentication();
        }

        private void RadioButtonUseWindowsAuthenticationCheckedChanged(object sender, EventArgs e)
        {
            ToggleSqlServerAuthentication();
        }

        /// <summary>
        /// Runs the same steps as OK but leaves the dialog open. Values read here stay in the info
        /// object even if the test fails. For the VeldaVio type nothing is tested, and the success
        /// message is shown.
        /// </summary>
        private void ButtonTestConnectionClick(object sender, EventArgs e)
        {
            // Read from UI.
            ReadValuesFromUi();

            // Validate.
            if (!IsInputValid())
            {
                return;
            }

            // Connect.
            if (_databaseConnectionInfo.DatabaseType != DatabaseType.VeldaVio)
            {
                try
                {
                    Microsoft.Practices.EnterpriseLibrary.Data.Database database = _databaseConnectionInfo.CreateDatabase();
                    database.ReadSchemaTables();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, Translate("Connection Test Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            MessageBox.Show(Translate("Connection test was successful!"), Translate("Success"), MessageBoxButtons.OK);
        }

        private void ComboBoxServerDropDown(object sender, EventArgs e)
        {
            FillDatabaseServerNamesComboBox();
        }

        /// <summary>
        /// Nothing happens while the text still equals the hint. Once other text appears and the
        /// hint is still one of the items, Reset is called on the combo.
        /// </summary>
        private void ComboBoxDatabaseServerTextChanged(object sender, EventArgs e)
        {
            if (comboBoxServer.GetSelectedValueString() == Translate("Enter server name or expand to search..."))
            {
                return;
            }

            if (comboBoxServer.Items.Contains(Translate("Enter server name or expand to search...")))
            {
                comboBoxServer.Reset();
            }
        }

        /// <summary>
        /// The PostgreSQL server is typed rather than picked, so leaving the box is where the
        /// database list is invalidated.
        /// </summary>
        private void TextBoxServerLeave(object sender, EventArgs e)
        {
            ClearDatabaseComboBox(false);
        }

        /// <summary>
        /// Picking another server makes any cached database names out of date.
        /// </summary>
        private void ComboBoxDatabaseServerSelectedIndexChanged(object sender, EventArgs e)
        {
            ClearDatabaseComboBox(true);
        }

        private void ComboBoxDatabaseNameDropDown(object sender, EventArgs e)
        {
            FillDatabaseNamesComboBox();
        }

        #endregion

        #region Populate ComboBox

        private void FillDatabaseServerNamesComboBox()
        {
            // The search runs at most once until InitializeDialog or a type change clears the
            // flag.
            if (_retrievedDatabaseServerNames)
            {
                return;
            }

            // The cursor is restored in finally, also when the search throws.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Reading the controls first makes the search use the current type and
                // credentials.
                ReadValuesFromUi();

                List<string> servers = _databaseConnectionInfo.SearchForDatabaseServers();
                // When nothing is found, a "No Servers Found" item is added so the bound list is
                // never empty.
                if (servers.Count < 1)
                {
                    servers.Add(Translate("No Servers Found"));
                }

                BindingSource bindingSource = new BindingSource();

                bindingSource.DataSource = servers;
                comboBoxServer.DataSource = bindingSource;

                // Set flag.
                _retrievedDatabaseServerNames = true;
            }
            catch (Exception exception)
            {
                // The flag is set only after binding, so an exception leaves it false and the next
                // drop-down searches again.
                if (exception.HandleException())
                {
                    throw;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Follows the same pattern as the server lookup, but errors are shown in a message box and
        /// never rethrown. The flag then stays false, so the next drop-down asks again.
        /// </summary>
        private void FillDatabaseNamesComboBox()
        {
            if (_retrievedDatabaseNames)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                ReadValuesFromUi();

                BindingSource bindingSource = new BindingSource();

                // GetDatabaseNames runs with the server and credentials just read from the
                // controls.
                bindingSource.DataSource = _databaseConnectionInfo.GetDatabaseNames();
                comboBoxDatabase.DataSource = bindingSource;

                // Set flag.
                _retrievedDatabaseNames = true;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, Translate("Unable to Connect to Server"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ClearServerComboBox()
        {
            // Puts the hint text into the server combo; ComboBoxDatabaseServerTextChanged and
            // ClearDatabaseComboBox compare against the same translated text.
            comboBoxServer.InitializeWithDefaultValue(Translate("Enter server name or expand to search..."));
        }

        /// <summary>
        /// isComboBox picks the server source: the combo for MsSqlServer and MySql, the text box
        /// for PostgreSql. Example: leaving the PostgreSQL box with "dbhost" enables the database
        /// combo and shows "Select..."; an empty value or the hint resets and disables it. The name
        /// cache is cleared in every case.
        /// </summary>
        private void ClearDatabaseComboBox(bool isComboBox)
        {
            string text = isComboBox ? comboBoxServer.GetSelectedValueString() : textBoxServer.Text;
            _retrievedDatabaseNames = false;

            if (string.IsNullOrEmpty(text) || text == Translate("Enter server name or expand to search..."))
            {
                comboBoxDatabase.Reset();
                comboBoxDatabase.Enabled = false;
            }
            else
            {
                comboBoxDatabase.InitializeWithDefaultValue(Translate("Select..."));
                comboBoxDatabase.Enabled = true;
            }
        }

        #endregion

        #endregion

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; base.Dispose disposes the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Eleven rows and three columns. Labels sit in column 0, inputs in column 1 and action
        /// buttons in column 2. Rows 0 to 10 hold the type, DSN, OLE DB string, server combo,
        /// server box, file, the two radios, login, password and database. RearrangeUi hides rows
        /// by the row of their input.
        /// </summary>
        private TableLayoutPanel tableLayoutPanelSettings;
        /// <summary>
        /// Drop-down list style, so no free text can be typed.
        /// </summary>
        private ComboBox comboBoxDatabase;
        private Label label10;
        private Button buttonBrowseForDatabaseFile;
        private Button buttonBuildOleDbConnectionString;
        private TextBox textBoxFileLocation;
        private Button buttonOdbcAdmin;
        private Label label2;
        private TextBox textBoxOleDbConnectionString;
        private Label label1;
        private Label label4;
        private ComboBox comboBoxDsnName;
        private ComboBox comboBoxDatabaseType;
        private Label label7;
        /// <summary>
        /// Its filter is set again on every Browse.
        /// </summary>
        private OpenFileDialog openFileDialog;
        private Label label8;
        private Label label9;
        private TextBox textBoxUserId;
        private TextBox textBoxPassword;
        private Button buttonTestConnection;
        private Label label3;
        private TextBox textBoxServer;
        private Label label5;
        /// <summary>
        /// Not a drop-down list, so a server name can be typed as well as picked.
        /// </summary>
        private ComboBox comboBoxServer;
        private RadioButton radioButtonUseWindowsAuthentication;
        private RadioButton radioButtonUseSqlServerAuthentication;
        private Label labelDescription;
        private Panel panelBottom;
        private Button buttonHelp;
        private Label label6;
        /// <summary>
        /// Closes the dialog with Cancel through its own DialogResult and the form's CancelButton.
        /// </summary>
        private Button buttonCancel;
        /// <summary>
        /// Has no DialogResult of its own; ButtonOkClick sets the form's result only after the
        /// check passes.
        /// </summary>
        private Button buttonOk;
        private Label labelTopDivider;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanelSettings = new TableLayoutPanel();
            comboBoxDatabase = new ComboBox();
            label10 = new Label();
            buttonBrowseForDatabaseFile = new Button();
            buttonBuildOleDbConnectionString = new Button();
            textBoxFileLocation = new TextBox();
            buttonOdbcAdmin = new Button();
            label2 = new Label();
            textBoxOleDbConnectionString = new TextBox();
            label1 = new Label();
            label4 = new Label();
            comboBoxDsnName = new ComboBox();
            comboBoxDatabaseType = new ComboBox();
            label7 = new Label();
            label8 = new Label();
            textBoxUserId = new TextBox();
            label3 = new Label();
            textBoxServer = new TextBox();
            label5 = new Label();
            comboBoxServer = new ComboBox();
            label9 = new Label();
            textBoxPassword = new TextBox();
            radioButtonUseWindowsAuthentication = new RadioButton();
            radioButtonUseSqlServerAuthentication = new RadioButton();
            labelDescription = new Label();
            panelBottom = new Panel();
            buttonTestConnection = new Button();
            buttonHelp = new Button();
            label6 = new Label();
            buttonCancel = new Button();
            buttonOk = new Button();
            labelTopDivider = new Label();
            openFileDialog = new OpenFileDialog();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanelSettings.SuspendLayout();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(tableLayoutPanelSettings, 0, 2);
            tableLayoutPanel1.Controls.Add(labelDescription, 0, 0);
            tableLayoutPanel1.Controls.Add(panelBottom, 0, 3);
            tableLayoutPanel1.Controls.Add(labelTopDivider, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 12F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 231F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(547, 352);
            tableLayoutPanel1.TabIndex = 18;
            // 
            // tableLayoutPanelSettings
            // 
            tableLayoutPanelSettings.AutoSize = true;
            tableLayoutPanelSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelSettings.ColumnCount = 3;
            tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelSettings.Controls.Add(comboBoxDatabase, 1, 10);
            tableLayoutPanelSettings.Controls.Add(label10, 0, 10);
            tableLayoutPanelSettings.Controls.Add(buttonBrowseForDatabaseFile, 2, 5);
            tableLayoutPanelSettings.Controls.Add(buttonBuildOleDbConnectionString, 2, 2);
            tableLayoutPanelSettings.Controls.Add(textBoxFileLocation, 1, 5);
            tableLayoutPanelSettings.Controls.Add(buttonOdbcAdmin, 2, 1);
            tableLayoutPanelSettings.Controls.Add(label2, 0, 5);
            tableLayoutPanelSettings.Controls.Add(textBoxOleDbConnectionString, 1, 2);
            tableLayoutPanelSettings.Controls.Add(label1, 0, 0);
            tableLayoutPanelSettings.Controls.Add(label4, 0, 2);
            tableLayoutPanelSettings.Controls.Add(comboBoxDsnName, 1, 1);
            tableLayoutPanelSettings.Controls.Add(comboBoxDatabaseType, 1, 0);
            tableLayoutPanelSettings.Controls.Add(label7, 0, 1);
            tableLayoutPanelSettings.Controls.Add(label8, 0, 8);
            tableLayoutPanelSettings.Controls.Add(textBoxUserId, 1, 8);
            tableLayoutPanelSettings.Controls.Add(label3, 0, 4);
            tableLayoutPanelSettings.Controls.Add(textBoxServer, 1, 4);
            tableLayoutPanelSettings.Controls.Add(label5, 0, 3);
            tableLayoutPanelSettings.Controls.Add(comboBoxServer, 1, 3);
            tableLayoutPanelSettings.Controls.Add(label9, 0, 9);
            tableLayoutPanelSettings.Controls.Add(textBoxPassword, 1, 9);
            tableLayoutPanelSettings.Controls.Add(radioButtonUseWindowsAuthentication, 0, 6);
            tableLayoutPanelSettings.Controls.Add(radioButtonUseSqlServerAuthentication, 0, 7);
            tableLayoutPanelSettings.Dock = DockStyle.Fill;
            tableLayoutPanelSettings.Location = new Point(3, 54);
            tableLayoutPanelSettings.Name = "tableLayoutPanelSettings";
            tableLayoutPanelSettings.RowCount = 11;
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            tableLayoutPanelSettings.Size = new Size(541, 225);
            tableLayoutPanelSettings.TabIndex = 3;
            // 
            // comboBoxDatabase
            // 
            comboBoxDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxDatabase.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDatabase.FormattingEnabled = true;
            comboBoxDatabase.Location = new Point(131, 383);
            comboBoxDatabase.Name = "comboBoxDatabase";
            comboBoxDatabase.Size = new Size(287, 23);
            comboBoxDatabase.TabIndex = 13;
            comboBoxDatabase.DropDown += ComboBoxDatabaseNameDropDown;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(3, 380);
            label10.MinimumSize = new Size(0, 35);
            label10.Name = "label10";
            label10.Padding = new Padding(0, 6, 0, 0);
            label10.Size = new Size(64, 35);
            label10.TabIndex = 21;
            label10.Text = "Database:";
            // 
            // buttonBrowseForDatabaseFile
            // 
            buttonBrowseForDatabaseFile.Location = new Point(424, 206);
            buttonBrowseForDatabaseFile.MinimumSize = new Size(89, 35);
            buttonBrowseForDatabaseFile.Name = "buttonBrowseForDatabaseFile";
            buttonBrowseForDatabaseFile.Size = new Size(104, 35);
            buttonBrowseForDatabaseFile.TabIndex = 8;
            buttonBrowseForDatabaseFile.Text = "Browse";
            buttonBrowseForDatabaseFile.UseVisualStyleBackColor = true;
            buttonBrowseForDatabaseFile.Click += ButtonBrowseClick;
            // 
            // buttonBuildOleDbConnectionString
            // 
            buttonBuildOleDbConnectionString.Location = new Point(424, 79);
            buttonBuildOleDbConnectionString.MinimumSize = new Size(89, 35);
            buttonBuildOleDbConnectionString.Name = "buttonBuildOleDbConnectionString";
            buttonBuildOleDbConnectionString.Size = new Size(104, 35);
            buttonBuildOleDbConnectionString.TabIndex = 4;
            buttonBuildOleDbConnectionString.Text = "Build";
            buttonBuildOleDbConnectionString.UseVisualStyleBackColor = true;
            buttonBuildOleDbConnectionString.Click += ButtonBuildStringClick;
            // 
            // textBoxFileLocation
            // 
            textBoxFileLocation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxFileLocation.Location = new Point(131, 206);
            textBoxFileLocation.Multiline = true;
            textBoxFileLocation.Name = "textBoxFileLocation";
            textBoxFileLocation.Size = new Size(287, 51);
            textBoxFileLocation.TabIndex = 7;
            // 
            // buttonOdbcAdmin
            // 
            buttonOdbcAdmin.AutoSize = true;
            buttonOdbcAdmin.Location = new Point(424, 38);
            buttonOdbcAdmin.MinimumSize = new Size(89, 35);
            buttonOdbcAdmin.Name = "buttonOdbcAdmin";
            buttonOdbcAdmin.Size = new Size(104, 35);
            buttonOdbcAdmin.TabIndex = 2;
            buttonOdbcAdmin.Text = "Configure";
            buttonOdbcAdmin.UseVisualStyleBackColor = true;
            buttonOdbcAdmin.Click += CommandButtonOdbcAdminClick;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(3, 203);
            label2.MinimumSize = new Size(0, 35);
            label2.Name = "label2";
            label2.Padding = new Padding(0, 6, 0, 0);
            label2.Size = new Size(80, 35);
            label2.TabIndex = 0;
            label2.Text = "File Location:";
            // 
            // textBoxOleDbConnectionString
            // 
            textBoxOleDbConnectionString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxOleDbConnectionString.Location = new Point(131, 79);
            textBoxOleDbConnectionString.Multiline = true;
            textBoxOleDbConnectionString.Name = "textBoxOleDbConnectionString";
            textBoxOleDbConnectionString.Size = new Size(287, 51);
            textBoxOleDbConnectionString.TabIndex = 3;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(3, 0);
            label1.MinimumSize = new Size(122, 35);
            label1.Name = "label1";
            label1.Padding = new Padding(0, 6, 0, 0);
            label1.Size = new Size(122, 35);
            label1.TabIndex = 0;
            label1.Text = "Database Type:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(3, 76);
            label4.MinimumSize = new Size(0, 35);
            label4.Name = "label4";
            label4.Padding = new Padding(0, 6, 0, 0);
            label4.Size = new Size(111, 35);
            label4.TabIndex = 0;
            label4.Text = "Connection String: ";
            // 
            // comboBoxDsnName
            // 
            comboBoxDsnName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxDsnName.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDsnName.FormattingEnabled = true;
            comboBoxDsnName.Location = new Point(131, 38);
            comboBoxDsnName.Name = "comboBoxDsnName";
            comboBoxDsnName.Size = new Size(287, 23);
            comboBoxDsnName.TabIndex = 1;
            // 
            // comboBoxDatabaseType
            // 
            comboBoxDatabaseType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxDatabaseType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDatabaseType.FormattingEnabled = true;
            comboBoxDatabaseType.Location = new Point(131, 3);
            comboBoxDatabaseType.Name = "comboBoxDatabaseType";
            comboBoxDatabaseType.Size = new Size(287, 23);
            comboBoxDatabaseType.TabIndex = 0;
            comboBoxDatabaseType.SelectedIndexChanged += ComboBoxDatabaseTypeSelectedIndexChanged;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(3, 35);
            label7.MinimumSize = new Size(0, 35);
            label7.Name = "label7";
            label7.Padding = new Padding(0, 6, 0, 0);
            label7.Size = new Size(73, 35);
            label7.TabIndex = 0;
            label7.Text = "DSN Name:";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(3, 310);
            label8.MinimumSize = new Size(0, 35);
            label8.Name = "label8";
            label8.Padding = new Padding(0, 6, 0, 0);
            label8.Size = new Size(56, 35);
            label8.TabIndex = 11;
            label8.Text = "Login ID:";
            // 
            // textBoxUserId
            // 
            textBoxUserId.Location = new Point(131, 313);
            textBoxUserId.Name = "textBoxUserId";
            textBoxUserId.Size = new Size(170, 21);
            textBoxUserId.TabIndex = 11;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(3, 168);
            label3.MinimumSize = new Size(0, 35);
            label3.Name = "label3";
            label3.Padding = new Padding(0, 6, 0, 0);
            label3.Size = new Size(45, 35);
            label3.TabIndex = 15;
            label3.Text = "Server:";
            // 
            // textBoxServer
            // 
            textBoxServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxServer.Location = new Point(131, 171);
            textBoxServer.Name = "textBoxServer";
            textBoxServer.Size = new Size(287, 21);
            textBoxServer.TabIndex = 6;
            textBoxServer.Leave += TextBoxServerLeave;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(3, 133);
            label5.MinimumSize = new Size(0, 35);
            label5.Name = "label5";
            label5.Padding = new Padding(0, 6, 0, 0);
            label5.Size = new Size(45, 35);
            label5.TabIndex = 17;
            label5.Text = "Server:";
            // 
            // comboBoxServer
            // 
            comboBoxServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxServer.FormattingEnabled = true;
            comboBoxServer.Location = new Point(131, 136);
            comboBoxServer.Name = "comboBoxServer";
            comboBoxServer.Size = new Size(287, 23);
            comboBoxServer.TabIndex = 5;
            comboBoxServer.DropDown += ComboBoxServerDropDown;
            comboBoxServer.SelectedIndexChanged += ComboBoxDatabaseServerSelectedIndexChanged;
            comboBoxServer.TextChanged += ComboBoxDatabaseServerTextChanged;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(3, 345);
            label9.MinimumSize = new Size(0, 35);
            label9.Name = "label9";
            label9.Padding = new Padding(0, 6, 0, 0);
            label9.Size = new Size(66, 35);
            label9.TabIndex = 12;
            label9.Text = "Password:";
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new Point(131, 348);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new Size(170, 21);
            textBoxPassword.TabIndex = 12;
            // 
            // radioButtonUseWindowsAuthentication
            // 
            radioButtonUseWindowsAuthentication.AutoSize = true;
            radioButtonUseWindowsAuthentication.Checked = true;
            tableLayoutPanelSettings.SetColumnSpan(radioButtonUseWindowsAuthentication, 3);
            radioButtonUseWindowsAuthentication.Location = new Point(3, 263);
            radioButtonUseWindowsAuthentication.Name = "radioButtonUseWindowsAuthentication";
            radioButtonUseWindowsAuthentication.Size = new Size(291, 19);
            radioButtonUseWindowsAuthentication.TabIndex = 9;
            radioButtonUseWindowsAuthentication.TabStop = true;
            radioButtonUseWindowsAuthentication.Text = "Use Windows Authentication / Integrated Security";
            radioButtonUseWindowsAuthentication.UseVisualStyleBackColor = true;
            radioButtonUseWindowsAuthentication.CheckedChanged += RadioButtonUseWindowsAuthenticationCheckedChanged;
            // 
            // radioButtonUseSqlServerAuthentication
            // 
            radioButtonUseSqlServerAuthentication.AutoSize = true;
            tableLayoutPanelSettings.SetColumnSpan(radioButtonUseSqlServerAuthentication, 3);
            radioButtonUseSqlServerAuthentication.Location = new Point(3, 288);
            radioButtonUseSqlServerAuthentication.Name = "radioButtonUseSqlServerAuthentication";
            radioButtonUseSqlServerAuthentication.Size = new Size(192, 19);
            radioButtonUseSqlServerAuthentication.TabIndex = 10;
            radioButtonUseSqlServerAuthentication.Text = "Use SQL Server Authentication";
            radioButtonUseSqlServerAuthentication.UseVisualStyleBackColor = true;
            radioButtonUseSqlServerAuthentication.CheckedChanged += RadioButtonUseSqlServerAuthenticationCheckedChanged;
            // 
            // labelDescription
            // 
            labelDescription.AutoSize = true;
            labelDescription.Dock = DockStyle.Top;
            labelDescription.Location = new Point(3, 0);
            labelDescription.MinimumSize = new Size(12, 0);
            labelDescription.Name = "labelDescription";
            labelDescription.Padding = new Padding(0, 12, 0, 12);
            labelDescription.Size = new Size(541, 39);
            labelDescription.TabIndex = 22;
            labelDescription.Text = "Configure the connection to the visitor database.";
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(buttonTestConnection);
            panelBottom.Controls.Add(buttonHelp);
            panelBottom.Controls.Add(label6);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Controls.Add(buttonOk);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Location = new Point(3, 286);
            panelBottom.MinimumSize = new Size(292, 63);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(541, 63);
            panelBottom.TabIndex = 20;
            // 
            // buttonTestConnection
            // 
            buttonTestConnection.Location = new Point(7, 21);
            buttonTestConnection.Name = "buttonTestConnection";
            buttonTestConnection.Size = new Size(127, 35);
            buttonTestConnection.TabIndex = 0;
            buttonTestConnection.Text = "Test Connection";
            buttonTestConnection.UseVisualStyleBackColor = true;
            buttonTestConnection.Click += ButtonTestConnectionClick;
            // 
            // buttonHelp
            // 
            buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonHelp.Location = new Point(442, 21);
            buttonHelp.Name = "buttonHelp";
            buttonHelp.Size = new Size(89, 35);
            buttonHelp.TabIndex = 3;
            buttonHelp.Text = "Help";
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += ButtonHelpClick;
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label6.BorderStyle = BorderStyle.Fixed3D;
            label6.Location = new Point(6, 13);
            label6.Name = "label6";
            label6.Size = new Size(529, 2);
            label6.TabIndex = 18;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(349, 21);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(89, 35);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(255, 21);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(89, 35);
            buttonOk.TabIndex = 1;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += ButtonOkClick;
            // 
            // labelTopDivider
            // 
            labelTopDivider.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelTopDivider.BorderStyle = BorderStyle.Fixed3D;
            labelTopDivider.Location = new Point(6, 44);
            labelTopDivider.Margin = new Padding(6, 0, 3, 0);
            labelTopDivider.Name = "labelTopDivider";
            labelTopDivider.Size = new Size(538, 2);
            labelTopDivider.TabIndex = 0;
            // 
            // FormConnectionSettings
            // 
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            CancelButton = buttonCancel;
            ClientSize = new Size(547, 352);
            Controls.Add(tableLayoutPanel1);
            Font = new Font("Arial", 9F);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MinimumSize = new Size(318, 173);
            Name = "FormConnectionSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Database Connection Settings";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanelSettings.ResumeLayout(false);
            tableLayoutPanelSettings.PerformLayout();
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion
    }
}
