/*
 * A modal Windows Forms dialog that edits database settings: the connection description, the
 * table, and the primary-key column. It gets table, view and column names from handlers of its
 * GetTables and GetColumns events, and it opens the connection editor through the
 * ShowConnectionSettingsForm event. The caller must call the public Init before showing the form,
 * because Init sets the working settings, the binding lists and the combo data sources, then fills
 * the UI, the tables and the columns in that order. Choosing a table reloads the columns. OK
 * copies both selections into the settings and keeps the dialog open until both are non-empty, and
 * GetConnectionSettings returns the edited settings object.
 */
using Dalladex.UiLocalization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Services;

namespace Dalladex.Database.Views
{
    public class DatabaseSettings : Form
    {
        #region Fields

        /// <summary>
        /// Set in Init from DeepClone of the caller's settings. Every read and write in the form
        /// goes through this field, and GetConnectionSettings returns it.
        /// </summary>
        private DalladexDatabaseSettings _dalladexDatabaseSettings;
        /// <summary>
        /// Bound as the table combo's DataSource. OnGetTables replaces this list and rebinds it
        /// rather than filling it in place.
        /// </summary>
        private BindingList<string> _tablesBindingList;
        /// <summary>
        /// Bound as the primary-key combo's DataSource and filled in place by OnGetColumns.
        /// </summary>
        private BindingList<string> _columnsBindingList;
        /// <summary>
        /// Passed to TableSourceUtils.IncludeTableInList to decide which table and view names are
        /// offered.
        /// </summary>
        private SampleDatabaseTableIncludeFlags _sampleDatabaseInludeTables;

        /// <summary>
        /// Cache flags. While they are true, OnGetTables and OnGetColumns return at once, so
        /// repeated clicks on the table combo raise no events. Init clears both flags, and a change
        /// of table selection clears the column flag.
        /// </summary>
        private bool _tablesRetrieved;
        private bool _columnsRetrieved;
        /// <summary>
        /// True while OnGetTables rebinds the table combo. Rebinding and setting SelectedIndex fire
        /// SelectedIndexChanged, and this flag stops that handler from writing a passing selection
        /// into TableName before the stored name is selected again.
        /// </summary>
        private bool _lockEvents;

        #endregion

        #region Constructor

        public DatabaseSettings()
        {
            InitializeComponent();
            // Caps the auto-sized description label at the layout panel's width so its text wraps
            // instead of widening the form.
            labelDescription.MaximumSize = new Size(tableLayoutPanel1.Width, labelDescription.MaximumSize.Height);
            this.LocalizeForm();
        }

        #endregion

        #region Public Interface

        public delegate void ShowConnectionSettingsFormEventHandler(ShowConnectionSettingsFormEventArgs e);

        public void Init(DalladexDatabaseSettings dalladexDatabaseSettings, SampleDatabaseTableIncludeFlags sampleDatabaseIncludeFlag)
        {
            _dalladexDatabaseSettings = dalladexDatabaseSettings.DeepClone();
            _tablesRetrieved = false;
            _columnsRetrieved = false;
            _tablesBindingList = new BindingList<string>();
            _columnsBindingList = new BindingList<string>();
            _sampleDatabaseInludeTables = sampleDatabaseIncludeFlag;
            comboBoxTable.DataSource = _tablesBindingList;
            comboBoxPrimaryKey.DataSource = _columnsBindingList;
            WriteValuesToUi();
        }

        /// <summary>
        /// Reload after the connection changes. It keeps the current settings and include flags,
        /// resets the caches and lists, and fetches everything again.
        /// </summary>
        private void Init()
        {
            _tablesRetrieved = false;
            _columnsRetrieved = false;
            _tablesBindingList = new BindingList<string>();
            _columnsBindingList = new BindingList<string>();
            comboBoxTable.DataSource = _tablesBindingList;
            comboBoxPrimaryKey.DataSource = _columnsBindingList;
            WriteValuesToUi();
        }

        public DalladexDatabaseSettings GetConnectionSettings()
        {
            return _dalladexDatabaseSettings;
        }

        #endregion

        #region UI Helpers

        /// <summary>
        /// Disabling clears the tables and the columns. Enabling only turns the combo back on and
        /// leaves filling it to OnGetTables.
        /// </summary>
        private void ToggleTableComboBox(bool enable)
        {
            if (!enable)
            {
                _tablesBindingList.Clear();
                DisablePrimaryKeyComboBox();
            }

            comboBoxTable.Enabled = enable;
        }

        private void DisablePrimaryKeyComboBox()
        {
            _columnsBindingList.Clear();
            comboBoxPrimaryKey.Enabled = false;
        }
        #endregion

        #region Read

        /// <summary>
        /// Order matters: the description step may disable the table combo, and columns can only be
        /// loaded once a table is selected.
        /// </summary>
        private void WriteValuesToUi()
        {
            WriteValuesToDatabaseUi();
            OnGetTables();
            OnGetColumns();
        }

        private void WriteValuesToDatabaseUi()
        {
            string description;
            // Sample databases show a translated "Internal". Other connections of this kind show
            // the fixed server label.
            if (_dalladexDatabaseSettings.DatabaseConnectionInfo.IsVeldaVio)
            {
                description = _dalladexDatabaseSettings.DatabaseConnectionInfo.DatabaseType == DatabaseType.SampleDatabase
                    ? "Internal".Translate()
                    : "Dalladex Server";
            }
            else
            {
                // A custom connection string is shown through its display method. Otherwise the
                // data source is shown.
                description = string.IsNullOrEmpty(_dalladexDatabaseSettings.DatabaseConnectionInfo.CustomConnectionString)
                    ? _dalladexDatabaseSettings.DatabaseConnectionInfo.DataSource
                    : _dalladexDatabaseSettings.DatabaseConnectionInfo.GetCustomConnectionStringForDisplay();
            }

            // An empty description means no connection is defined, so the table combo is disabled
            // and cleared. OnGetTables still runs afterwards.
            if (string.IsNullOrEmpty(description))
            {
                description = "Click Configure to define the database connection settings.".Translate();
                ToggleTableComboBox(false);
            }
            else
            {
                ToggleTableComboBox(true);
            }

            textBoxDatabaseDescription.Text = description;
        }
        #endregion

        #region Write

        private void ReadTableNameFromUi()
        {
            _dalladexDatabaseSettings.TableInfo.TableName = comboBoxTable.GetSelectedValueString();
        }

        private void ReadPrimaryKeyFromUi()
        {
            _dalladexDatabaseSettings.TableInfo.PrimaryKey = comboBoxPrimaryKey.GetSelectedValueString();
        }

        private void ReadValuesFromUi()
        {
            ReadTableNameFromUi();
            ReadPrimaryKeyFromUi();
        }

        #endregion
        #region Events

        /// <summary>
        /// The designer gives buttonOk DialogResult.Cancel, so this handler must set OK explicitly.
        /// Setting None keeps the dialog open after a failed check.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            if (!IsInputValid())
            {
                DialogResult = DialogResult.None;
                return;
            }

            DialogResult = DialogResult.OK;
        }

        private bool IsInputValid()
        {
            // The selections are copied into the settings before checking, so they change even
            // when validation fails.
            ReadValuesFromUi();

            if (string.IsNullOrEmpty(_dalladexDatabaseSettings.TableInfo.TableName))
            {
                MessageBox.Show("Select the database table.".Translate(),
                    "Invalid Settings".Translate(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(_dalladexDatabaseSettings.TableInfo.PrimaryKey))
            {
                MessageBox.Show("Select the primary key column for the database.".Translate(),
                    "Invalid Settings".Translate(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        public event ShowConnectionSettingsFormEventHandler ShowConnectionSettingsForm;

        private void OnShowConnectionSettingsForm()
        {
            // With no handler attached, Configure does nothing.
            if (ShowConnectionSettingsForm == null) return;
            var eventArgs = new ShowConnectionSettingsFormEventArgs
            {
                DatabaseConnectionInfo = _dalladexDatabaseSettings.DatabaseConnectionInfo
            };
            ShowConnectionSettingsForm(eventArgs);

            // The form reloads only when the handler reports a change.
            if (!eventArgs.SettingsChanged) return;

            // For VeldaVio the handler's connection object is not kept. The linked group-tables
            // connection from ApplicationServices is stored instead.
            _dalladexDatabaseSettings.DatabaseConnectionInfo =
                eventArgs.DatabaseConnectionInfo.DatabaseType == DatabaseType.VeldaVio
                    ? ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo()
                    : eventArgs.DatabaseConnectionInfo;
            // Init clears both caches so tables and columns are fetched for the new connection.
            Init();
        }

        public event GetTablesEventHandler GetTables;

        private void OnGetTables()
        {
            if (_tablesRetrieved) return;

            try
            {
                // The lock is set before Clear because clearing the bound list can change the
                // combo's selection.
                _lockEvents = true;
                _tablesBindingList.Clear();

                // With no handler the method returns with an empty list. The finally block still
                // releases the lock, and _tablesRetrieved stays false, so the next click tries
                // again.
                if (GetTables == null) return;
                var eventArgs = new TablesEventArgs
                {
                    DatabaseConnectionInfo = _dalladexDatabaseSettings.DatabaseConnectionInfo
                };
                GetTables(eventArgs);

                List<string> tableComboBoxItems = new List<string>();

                if (eventArgs.Tables != null)
                {
                    foreach (string table in eventArgs.Tables)
                    {
                        // Tables and views are filtered by the same rule into one list. A name
                        // present in both is added twice.
                        if (TableSourceUtils.IncludeTableInList(table, _dalladexDatabaseSettings.DatabaseConnectionInfo.DatabaseType, Features.Instance().Product, _sampleDatabaseInludeTables))
                        {
                            tableComboBoxItems.Add(table);
                        }
                    }
                }

                if (eventArgs.Views != null)
                {
                    foreach (string view in eventArgs.Views)
                    {
                        if (TableSourceUtils.IncludeTableInList(view, _dalladexDatabaseSettings.DatabaseConnectionInfo.DatabaseType, Features.Instance().Product, _sampleDatabaseInludeTables))
                        {
                            tableComboBoxItems.Add(view);
                        }
                    }
                }

                // Sorting the merged list puts tables and views together in one alphabetical
                // order.
                tableComboBoxItems.Sort();

                _tablesBindingList = new BindingList<string>(tableComboBoxItems);
                comboBoxTable.DataSource = _tablesBindingList;
                // FindStringExact returns -1 when the stored name is empty or not in the list (for
                // example a stored "Orders" on a connection without it), which leaves nothing
                // selected.
                comboBoxTable.SelectedIndex = comboBoxTable.FindStringExact(_dalladexDatabaseSettings.TableInfo.TableName);
                // This flag is set only after success, so after an exception the next click
                // retries.
                _tablesRetrieved = true;
            }
            catch (Exception ex)
            {
                // The error text is shown with a hint to reconfigure, then passed to
                // HandleException. The key combo is cleared because no table can be chosen.
                MessageBox.Show(
                    ex.Message + Environment.NewLine + Environment.NewLine +
                    "Click Configure and update the connection settings.".Translate(),
                    "Unable to Connect To Database".Translate(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                ex.HandleException();
                DisablePrimaryKeyComboBox();
            }
            finally
            {
                _lockEvents = false;
            }
        }

        public event GetColumnsEventHandler GetColumns;

        private void OnGetColumns()
        {
            // The method skips when the columns are cached or no table is selected, because
            // GetColumns needs a table.
            if (_columnsRetrieved || string.IsNullOrEmpty(comboBoxTable.GetSelectedValueString())) return;

            try
            {
                _columnsBindingList.Clear();

                // With no handler the column list stays empty and the combo's enabled state is
                // unchanged.
                if (GetColumns == null) return;
                var eventArgs = new ColumnsEventArgs
                {
                    DalladexDatabaseSettings = _dalladexDatabaseSettings
                };
                GetColumns(eventArgs);
                foreach (string columnName in eventArgs.Columns)
                {
                    _columnsBindingList.Add(columnName);
                }

                // A key supplied by the handler wins and locks the combo. Otherwise the stored key
                // is selected, or -1 if absent, and the user may choose one.
                if (!string.IsNullOrEmpty(eventArgs.PrimaryKey))
                {
                    comboBoxPrimaryKey.SelectedIndex = comboBoxPrimaryKey.FindStringExact(eventArgs.PrimaryKey);
                    comboBoxPrimaryKey.Enabled = false;
                }
                else
                {
                    comboBoxPrimaryKey.SelectedIndex =
                        comboBoxPrimaryKey.FindStringExact(_dalladexDatabaseSettings.TableInfo.PrimaryKey);
                    comboBoxPrimaryKey.Enabled = true;
                }

                _columnsRetrieved = true;
            }
            catch (Exception ex)
            {
                // Unlike table loading, column failures show no message box of their own, and
                // _columnsRetrieved stays false.
                ex.HandleException();
            }
        }

        /// <summary>
        /// Tables load lazily when the combo is clicked, unless they are already cached.
        /// </summary>
        private void ComboBoxTableClick(object sender, EventArgs e)
        {
            OnGetTables();
        }

        private void ComboBoxTableSelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of table makes the loaded columns stale.
            _columnsRetrieved = false;

            // While OnGetTables holds the lock, the selection is a side effect of rebinding and is
            // not stored.
            if (!_lockEvents)
            {
                ReadTableNameFromUi();
            }

            OnGetColumns();
        }

        private void ButtonConfigureClick(object sender, EventArgs e)
        {
            OnShowConnectionSettingsForm();
        }

        private void ButtonHelpClick(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.DatabaseSettings);
        }
        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private Panel panelBottom;
        private Button buttonHelp;
        private Label label6;
        private Button buttonCancel;
        private Button buttonOk;
        private Label labelDescription;
        protected Panel panelFormContent;
        protected TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel TableLayoutPanelSettings;
        private Label label5;
        private ComboBox comboBoxTable;
        private Label label3;
        private Label label1;
        private ComboBox comboBoxPrimaryKey;
        private Button buttonConfigure;
        private TextBox textBoxDatabaseDescription;

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.labelDescription = new Label();
            this.panelBottom = new Panel();
            this.buttonHelp = new Button();
            this.label6 = new Label();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.panelFormContent = new Panel();
            this.TableLayoutPanelSettings = new TableLayoutPanel();
            this.label5 = new Label();
            this.comboBoxTable = new ComboBox();
            this.label3 = new Label();
            this.label1 = new Label();
            this.comboBoxPrimaryKey = new ComboBox();
            this.buttonConfigure = new Button();
            this.textBoxDatabaseDescription = new TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelFormContent.SuspendLayout();
            this.TableLayoutPanelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelDescription, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelBottom, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelFormContent, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(584, 282);
            this.tableLayoutPanel1.TabIndex = 18;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Dock = DockStyle.Top;
            this.labelDescription.Location = new Point(3, 0);
            this.labelDescription.MinimumSize = new Size(12, 0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Padding = new Padding(0, 12, 0, 12);
            this.labelDescription.Size = new Size(578, 39);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Configure the database settings.";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonHelp);
            this.panelBottom.Controls.Add(this.label6);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOk);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(3, 216);
            this.panelBottom.MinimumSize = new Size(292, 63);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(578, 63);
            this.panelBottom.TabIndex = 1;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonHelp.Location = new Point(479, 21);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(89, 35);
            this.buttonHelp.TabIndex = 3;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.ButtonHelpClick);
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label6.BorderStyle = BorderStyle.Fixed3D;
            this.label6.Location = new Point(6, 13);
            this.label6.Name = "label6";
            this.label6.Size = new Size(567, 2);
            this.label6.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(386, 21);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(89, 35);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.Cancel;
            this.buttonOk.Location = new Point(293, 21);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(89, 35);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.ButtonOkClick);
            // 
            // panelFormContent
            // 
            this.panelFormContent.AutoSize = true;
            this.panelFormContent.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelFormContent.Controls.Add(this.TableLayoutPanelSettings);
            this.panelFormContent.Dock = DockStyle.Fill;
            this.panelFormContent.Location = new Point(3, 42);
            this.panelFormContent.MinimumSize = new Size(12, 12);
            this.panelFormContent.Name = "panelFormContent";
            this.panelFormContent.Size = new Size(578, 130);
            this.panelFormContent.TabIndex = 0;
            // 
            // TableLayoutPanelSettings
            // 
            this.TableLayoutPanelSettings.AutoSize = true;
            this.TableLayoutPanelSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanelSettings.ColumnCount = 3;
            this.TableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanelSettings.Controls.Add(this.label5, 0, 2);
            this.TableLayoutPanelSettings.Controls.Add(this.comboBoxTable, 1, 1);
            this.TableLayoutPanelSettings.Controls.Add(this.label3, 0, 1);
            this.TableLayoutPanelSettings.Controls.Add(this.label1, 0, 0);
            this.TableLayoutPanelSettings.Controls.Add(this.comboBoxPrimaryKey, 1, 2);
            this.TableLayoutPanelSettings.Controls.Add(this.buttonConfigure, 2, 0);
            this.TableLayoutPanelSettings.Controls.Add(this.textBoxDatabaseDescription, 1, 0);
            this.TableLayoutPanelSettings.Dock = DockStyle.Top;
            this.TableLayoutPanelSettings.Location = new Point(0, 0);
            this.TableLayoutPanelSettings.Name = "TableLayoutPanelSettings";
            this.TableLayoutPanelSettings.RowCount = 3;
            this.TableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.TableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.TableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.TableLayoutPanelSettings.Size = new Size(578, 130);
            this.TableLayoutPanelSettings.TabIndex = 24;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 95);
            this.label5.MinimumSize = new Size(0, 35);
            this.label5.Name = "label5";
            this.label5.Padding = new Padding(0, 6, 0, 0);
            this.label5.Size = new Size(75, 35);
            this.label5.TabIndex = 5;
            this.label5.Text = "Primary Key:";
            // 
            // comboBoxTable
            // 
            this.comboBoxTable.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTable.FormattingEnabled = true;
            this.comboBoxTable.Location = new Point(131, 63);
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.Size = new Size(259, 23);
            this.comboBoxTable.TabIndex = 4;
            this.comboBoxTable.SelectedIndexChanged += new EventHandler(this.ComboBoxTableSelectedIndexChanged);
            this.comboBoxTable.Click += new EventHandler(this.ComboBoxTableClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 60);
            this.label3.MinimumSize = new Size(0, 35);
            this.label3.Name = "label3";
            this.label3.Padding = new Padding(0, 6, 0, 0);
            this.label3.Size = new Size(40, 35);
            this.label3.TabIndex = 3;
            this.label3.Text = "Table:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 0);
            this.label1.MinimumSize = new Size(122, 35);
            this.label1.Name = "label1";
            this.label1.Padding = new Padding(0, 6, 0, 0);
            this.label1.Size = new Size(122, 35);
            this.label1.TabIndex = 0;
            this.label1.Text = "Database:";
            // 
            // comboBoxPrimaryKey
            // 
            this.comboBoxPrimaryKey.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPrimaryKey.FormattingEnabled = true;
            this.comboBoxPrimaryKey.Location = new Point(131, 98);
            this.comboBoxPrimaryKey.Name = "comboBoxPrimaryKey";
            this.comboBoxPrimaryKey.Size = new Size(259, 23);
            this.comboBoxPrimaryKey.TabIndex = 6;
            // 
            // buttonConfigure
            // 
            this.buttonConfigure.Location = new Point(457, 3);
            this.buttonConfigure.MinimumSize = new Size(87, 35);
            this.buttonConfigure.Name = "buttonConfigure";
            this.buttonConfigure.Size = new Size(106, 35);
            this.buttonConfigure.TabIndex = 2;
            this.buttonConfigure.Text = "Configure";
            this.buttonConfigure.UseVisualStyleBackColor = true;
            this.buttonConfigure.Click += new EventHandler(this.ButtonConfigureClick);
            // 
            // textBoxDatabaseDescription
            // 
            this.textBoxDatabaseDescription.BackColor = SystemColors.Control;
            this.textBoxDatabaseDescription.Location = new Point(131, 3);
            this.textBoxDatabaseDescription.Multiline = true;
            this.textBoxDatabaseDescription.Name = "textBoxDatabaseDescription";
            this.textBoxDatabaseDescription.ReadOnly = true;
            this.textBoxDatabaseDescription.Size = new Size(320, 54);
            this.textBoxDatabaseDescription.TabIndex = 1;
            // 
            // DatabaseSettings
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(584, 282);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DatabaseSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Database Settings";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelFormContent.ResumeLayout(false);
            this.panelFormContent.PerformLayout();
            this.TableLayoutPanelSettings.ResumeLayout(false);
            this.TableLayoutPanelSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
