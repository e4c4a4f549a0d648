/*
 * Edits one named drop-down list in a dialog. The constructor looks the list up in the supplied
 * collection, or starts a new one, and copies its entries and flags into a list box and two check
 * boxes. Toolbar buttons add, delete and reorder rows, and a floating text box edits the selected
 * row in place. _activeRow is the shared cursor: SelectRow, the edit box and the toolbar
 * enablement all read it, and text typed in the edit box is written straight back into the row it
 * names. Nothing is stored until the form closes with OK, when ReadValuesFromUi validates the
 * input and either writes it into the collection or cancels the close.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Database.DropDownList.Properties;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Views.Database;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.UiLocalization;
using Localization = Dalladex.Database.DropDownList.Localization;
#endregion

namespace Dalladex.Database.DropDownList.Views
{
    /// <summary>
    /// Drop Down List properties dialog class.
    /// </summary>
    public sealed class DropDownListPropertiesDialog : DialogView
    {
        /// <summary>
        /// Toolbar keys: each one is also the Tag of its button in InitializeComponent, so the
        /// click handler can switch on the Tag string.
        /// </summary>
        private const string KeyLower = "LOWER";
        private const string KeyRaise = "RAISE";
        private const string KeyAdd = "ADD";
        private const string KeyDelete = "DELETE";
        /// <summary>
        /// Text of each row inserted by the Add button; the edit box opens on it straight away.
        /// </summary>
        private const string NewEntryText = "New";

        /// <summary>
        /// Working copy of the list's settings, rebuilt from the list box rows in ReadValuesFromUi
        /// before it is assigned to the stored list.
        /// </summary>
        private DropDownListProperties _tmpListProperties;
        private DropDownLists _origLists;
        private readonly string _origListName;
        /// <summary>
        /// Index of the row that the toolbar, the edit box and typed text act on; DeleteListItem
        /// can take it to -1 when the last row is removed.
        /// </summary>
        private int _activeRow;
        private readonly bool _isNewList;
        private readonly DatabaseType _dbType;
        private readonly string _connectionString;
        private readonly string _primaryField;
        private readonly string _selectedtable;

        private IContainer components;
        private TextBox txtName;
        private ListBox grdDropDownListValues;
        private FlowLayoutPanel flowLayoutPanel2;
        private Button AddButton;
        private Button DeleteButton;
        private Button AllowUpButton;
        private Button AllowDownButton;
        private Button cmdbuildFromDB;
        private CheckBox chkAllowNonListEntries;
        private CheckBox chkSortListAlphabetically;
        private Label lblDropDownLists;
        private Label label1;
        private TextBox txtListValue;

        /// <summary>
        /// Maps the toolbar keys to buttons so that RefreshDropDownListToolbar can enable them by
        /// key; KeyLower maps to the down arrow and KeyRaise to the up arrow.
        /// </summary>
        private readonly Dictionary<string, Button> _buttons = new Dictionary<string, Button>();

        /// <summary>
        /// Public class constructor.
        /// </summary>
        public DropDownListPropertiesDialog()
        {
            // Builds and localizes the layout only: the button map stays empty and the list
            // objects stay unset.
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownListPropertiesDialog"/> class.
        /// </summary>
        /// <param name="lists">List of drop-down lists.</param>
        /// <param name="dropDownListName">Name of a list to edit. </param>
        /// <param name="dbType">Db Type</param>
        /// <param name="connectionString">Connection String</param>
        /// <param name="primaryField">Primary Field</param>
        /// <param name="selectedTable">Selected Table Name</param>
        public DropDownListPropertiesDialog(DropDownLists lists, string dropDownListName, DatabaseType dbType, string connectionString, string primaryField, string selectedTable)
        {
            InitializeComponent();
            // Gives both list fields an empty object first, so they are set even when the early
            // return below skips the lookup.
            InitializeObject();

            HelperButton.Click += HelperButtonClick;

            _buttons[KeyAdd] = AddButton;
            _buttons[KeyDelete] = DeleteButton;
            _buttons[KeyLower] = AllowDownButton;
            _buttons[KeyRaise] = AllowUpButton;

            _dbType = dbType;
            _connectionString = connectionString;
            _selectedtable = selectedTable;
            _primaryField = primaryField;

            // With no collection the dialog keeps the designer state: Initialize is not called,
            // the rows stay empty and all four toolbar buttons stay disabled.
            if (lists == null)
            {
                return;
            }

            _origLists = lists;

            _origListName = dropDownListName;
            // A null result means no list has this name, so the dialog edits a new, empty list and
            // marks it new for the save step.
            _tmpListProperties = _origLists.GetDropDownListProperties(_origListName);

            if (_tmpListProperties == null)
            {
                _tmpListProperties = new DropDownListProperties();
                _isNewList = true;
            }

            Initialize();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        private void InitializeObject()
        {
            _origLists = new DropDownLists();
            _tmpListProperties = new DropDownListProperties();
        }

        #region Private methods

        /// <summary>
        /// Starts the cursor on the first row with the editor hidden, then fills the controls and
        /// sets the toolbar from the loaded rows.
        /// </summary>
        private void Initialize()
        {
            _activeRow = 0;
            txtListValue.Visible = false;
            WriteValuesToUi();
            RefreshDropDownListToolbar();
        }

        private void WriteValuesToUi()
        {
            txtName.Text = _origListName;
            WriteValuesToListValuesGrid();
            chkAllowNonListEntries.Checked = _tmpListProperties.AllowNonListEntries;
            chkSortListAlphabetically.Checked = _tmpListProperties.SortListAlphabetically;
        }

        /// <summary>
        /// Refills the list box from the working copy in entry order. The wait cursor is reset only
        /// on the success path.
        /// </summary>
        private void WriteValuesToListValuesGrid()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                grdDropDownListValues.Items.Clear();

                if (grdDropDownListValues.Items.Count > 0)
                {
                    grdDropDownListValues.SelectedIndex = 0;
                }

                var totalEntries = _tmpListProperties.EntryList.Count;
                for (var idx = 0; idx < totalEntries; idx++)
                {
                    var entry = _tmpListProperties.GetListEntry(idx);
                    grdDropDownListValues.Items.Add(entry);
                }

                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // A true result from HandleException rethrows the exception; otherwise the error
                // is shown in a message box titled with the method name.
                if (ex.HandleException())
                {
                    throw;
                }

                ShowErrorMessage("writeValuesToListValuesGrid", ex);
            }
        }

        private void HideListValueEditBox()
        {
            txtListValue.Visible = false;
        }

        /// <summary>
        /// Swaps the two rows' text rather than moving items, then selects the destination so that
        /// _activeRow follows the moved entry.
        /// </summary>
        private void MoveRow(int row, int newRow)
        {
            if (row == newRow)
            {
                return;
            }

            SwapRow(row, newRow);
            SelectRow(newRow);
        }

        /// <summary>
        /// Hides the edit box when the cursor moves to another row; if it stayed open, further
        /// typing would be written into the newly selected row.
        /// </summary>
        private void SelectRow(int row)
        {
            if (grdDropDownListValues.Items.Count == 0)
            {
                return;
            }

            if (_activeRow != row)
            {
                HideListValueEditBox();
            }

            _activeRow = row;
            grdDropDownListValues.SelectedIndex = row;
            RefreshDropDownListToolbar();
        }

        private void SwapRow(int rowOne, int rowTwo)
        {
            if (rowOne == rowTwo)
            {
                return;
            }

            var tempLabel = GetGridCellValue(grdDropDownListValues, rowOne);
            FillRowValue(rowOne, GetGridCellValue(grdDropDownListValues, rowTwo));
            FillRowValue(rowTwo, tempLabel);
        }

        private void FillRowValue(int row, string data)
        {
            grdDropDownListValues.Items[row] = data;
        }

        private static string GetGridCellValue(ListBox grid, int rowOne)
        {
            return grid.Items[rowOne].ToString();
        }

        /// <summary>
        /// Clamped at 0: on the first row newRow equals row, so MoveRow does nothing.
        /// </summary>
        private void RaiseListItem()
        {
            MoveRow(_activeRow, Math.Max(_activeRow - 1, 0));
        }

        private void LowerListItem()
        {
            // Clamped at the last index. For example, with 3 rows and the cursor on row 2, Min(3,
            // 2) gives 2, so nothing moves.
            MoveRow(_activeRow, Math.Min(_activeRow + 1, (grdDropDownListValues.Items.Count - 1)));
        }

        private static void ShowErrorMessage(string methodName, Exception ex)
        {
            MessageBox.Show(ex.Message, methodName);
        }

        /// <summary>
        /// Add stays enabled while the row count is below the list's maximum. Delete needs at least
        /// two rows, so the last row cannot be removed. For example, with 3 rows and the cursor on
        /// row 2, Lower is disabled and Raise is enabled.
        /// </summary>
        private void RefreshDropDownListToolbar()
        {
            _buttons[KeyAdd].Enabled = grdDropDownListValues.Items.Count < _tmpListProperties.GetMaxListEntries();
            _buttons[KeyDelete].Enabled = grdDropDownListValues.Items.Count > 1;
            _buttons[KeyLower].Enabled = _activeRow < (grdDropDownListValues.Items.Count - 1);
            _buttons[KeyRaise].Enabled = _activeRow > 0;
        }

        private void DeleteListItem()
        {
            // Removing the last row moves the cursor back one so it stays in range. For example,
            // with 3 rows and the cursor on 2, the cursor becomes 1. Otherwise the next row slides
            // into the cursor's index.
            if (_activeRow == (grdDropDownListValues.Items.Count - 1))
            {
                grdDropDownListValues.Items.RemoveAt(_activeRow);
                _activeRow--;
            }
            else
            {
                grdDropDownListValues.Items.RemoveAt(_activeRow);
            }

            SelectRow(_activeRow);
        }

        /// <summary>
        /// Inserts above the current row. While sorting is on, the row is found again by IndexOf,
        /// which returns the first row with equal text, before the editor opens on it.
        /// </summary>
        private void AddListItem(string entryText)
        {
            if (_activeRow < 0)
            {
                _activeRow = 0;
            }

            grdDropDownListValues.Items.Insert(_activeRow, entryText);
            SelectRow(chkSortListAlphabetically.Checked ? grdDropDownListValues.Items.IndexOf(entryText) : _activeRow);
            ShowListValueEditBox();
        }

        /// <summary>
        /// Places the edit box over the selected row. For example, with the list top at 59, an
        /// ItemHeight of 23 and index 2, Top is 59 + 46 + 3 = 108.
        /// </summary>
        private void ShowListValueEditBox()
        {
            if (grdDropDownListValues.Items.Count == 0)
            {
                return;
            }

            txtListValue.Left = grdDropDownListValues.Left + 4;
            txtListValue.Top = grdDropDownListValues.Top + (grdDropDownListValues.SelectedIndex * grdDropDownListValues.ItemHeight) + 3;
            // Assigning Text raises TextChanged, whose handler writes the value back into the row
            // at _activeRow; the Trim below therefore also trims the stored row.
            txtListValue.Text = GetGridCellValue(grdDropDownListValues, _activeRow);
            txtListValue.Size = new Size
            {
                Width = grdDropDownListValues.Width - 8,
                Height = (grdDropDownListValues.ItemHeight)
            };

            txtListValue.Text = txtListValue.Text.Trim();
            txtListValue.Visible = true;

            // An empty row leaves the box visible but does not focus it or select its text.
            if (txtListValue.Text.Length <= 0)
            {
                return;
            }

            txtListValue.Focus();
            txtListValue.SelectAll();
        }

        /// <summary>
        /// Validates and saves the dialog. It returns false after showing a message when the name
        /// is blank, is already used by another list, or when two rows have equal text.
        /// </summary>
        private bool ReadValuesFromUi()
        {
            txtName.Text = txtName.Text.Trim();

            if (txtName.Text.Length == 0)
            {
                Localization.ShowDropDownListBlankNameMsg();
                txtName.Focus();
                return false;
            }

            // The name is checked only for a new or renamed list, so an unchanged name does not
            // clash with its own entry.
            if (_isNewList || _origListName != txtName.Text)
            {
                var tempDropDownListProperties = _origLists.GetDropDownListProperties(txtName.Text);

                if (tempDropDownListProperties != null)
                {
                    Localization.ShowDropDownListNameExistsMsg(txtName.Text);
                    return false;
                }
            }

            // An edited list is updated in place through AssignObject; a new list gets a fresh
            // object.
            var listProperties = _isNewList ? new DropDownListProperties() : _origLists.GetDropDownListProperties(_origListName);

            _tmpListProperties = new DropDownListProperties();

            for (var i = 0; i <= grdDropDownListValues.Items.Count - 1; i++)
            {
                var data = grdDropDownListValues.Items[i].ToString();
                // The first repeat stops the save and opens the editor on it. For example, the
                // rows A, B, A fail at row 2, which is selected.
                if (_tmpListProperties.DoesListEntryExist(data))
                {
                    Localization.ShowDropDownListDuplicateEntryMsg(data);
                    SelectRow(i);
                    ShowListValueEditBox();
                    return false;
                }

                _tmpListProperties.AddListEntry(data);
            }

            if (chkSortListAlphabetically.Checked)
            {
                _tmpListProperties.SortList();
            }

            _tmpListProperties.AllowNonListEntries = chkAllowNonListEntries.Checked;
            _tmpListProperties.SortListAlphabetically = chkSortListAlphabetically.Checked;
            _tmpListProperties.AddNonListEntriesBackCompatOnly = false;
            // Name is set after AssignObject, so the stored name always comes from the text box.
            listProperties.AssignObject(_tmpListProperties);
            listProperties.Name = txtName.Text;

            // Only a new or renamed list is handed to AddDropDownListDesc, together with the name
            // it was opened under.
            if (_isNewList || _origListName != listProperties.Name)
            {
                _origLists.AddDropDownListDesc(_origListName, listProperties);
            }

            return true;
        }

        private void LoadWithDatabaseEntries()
        {
            // The field picker lists the selected table's character fields; an empty or null
            // answer leaves the rows unchanged.
            var field = ChooseDbFieldForm.ShowDialogView(DatabaseUtilities.GetCharacterFieldNames(_dbType, _connectionString, _selectedtable), DatabaseFieldListMode.Select);
            
            if (String.IsNullOrEmpty(field))
            {
                return;
            }
            
            var fieldValues = DatabaseUtilities.GetUniqueFieldValues(_dbType, _connectionString, _selectedtable, _primaryField, field);
            grdDropDownListValues.Items.Clear();
            // Each value is inserted at the cursor, which stays at 0 while sorting is off, so the
            // values end up in reverse order. For example, A, B, C becomes C, B, A.
            _activeRow = 0;
            
            foreach (var idx in fieldValues)
            {
                AddListItem(idx);
            }
        }

        #endregion

        #region Event handlers
        
        /// <summary>
        /// Closes the editor before any button acts, because every action can change which row
        /// _activeRow names.
        /// </summary>
        private void TlbDropDownListButtonClick(object sender, EventArgs e)
        {
            try
            {
                HideListValueEditBox();

                switch (((Button)sender).Tag.ToString())
                {

                    case KeyRaise:
                        RaiseListItem();
                        break;
                    case KeyLower:
                        LowerListItem();
                        break;
                    case KeyAdd:
                        AddListItem(NewEntryText);
                        break;
                    case KeyDelete:
                        DeleteListItem();
                        break;
                }

                RefreshDropDownListToolbar();
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }

                ShowErrorMessage("tlbDropDownList_ButtonClick", ex);
            }
        }

        /// <summary>
        /// Validation runs only when the dialog result is OK. A failed check cancels the close, so
        /// the user can correct the input; any other result closes without saving.
        /// </summary>
        private void FrmDropDownListPropertiesFormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (ReadValuesFromUi() == false)
                {
                    e.Cancel = true;
                }
            }
        }

        private void GrdDropDownListValuesMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Sets the cursor directly instead of through SelectRow, so the toolbar is not
            // refreshed here.
            _activeRow = grdDropDownListValues.SelectedIndex;
            ShowListValueEditBox();
        }

        private void TxtListValueTextChanged(object sender, EventArgs e)
        {
            // Replacing the list box item at _activeRow keeps the row in step with every
            // keystroke.
            FillRowValue(_activeRow, txtListValue.Text);
            txtListValue.Focus();
        }

        private void TxtListValueEnter(object sender, EventArgs e)
        {
            txtListValue.SelectAll();
        }

        private void TxtNameEnter(object sender, EventArgs e)
        {
            HideListValueEditBox();
        }

        /// <summary>
        /// The list box is owner-drawn, so each row's text is painted here, offset 3 pixels right
        /// and 4 down inside its bounds.
        /// </summary>
        private void GrdDropDownListValuesDrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                e.DrawBackground();

                var locationRect = e.Bounds;
                locationRect.Offset(3, 4);

                e.Graphics.DrawString(grdDropDownListValues.Items[e.Index].ToString(), e.Font, Brushes.Black, locationRect, StringFormat.GenericDefault);
                e.DrawFocusRectangle();
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        private void SortListAlphabeticallyCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                HideListValueEditBox();
                // Setting Sorted to true reorders the existing rows, which is why the editor is
                // closed first.
                grdDropDownListValues.Sorted = chkSortListAlphabetically.Checked;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        private void DropDownListPropertiesShown(object sender, EventArgs e)
        {
            try
            {
                txtName.Focus();
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Routes clicks through SelectRow so that the cursor, the editor and the toolbar follow
        /// the selection.
        /// </summary>
        private void DropDownListValuesMouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                SelectRow(grdDropDownListValues.SelectedIndex);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        private void BuildFromDbClick(object sender, EventArgs e)
        {
            try
            {
                LoadWithDatabaseEntries();
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        private void HelperButtonClick(object sender, EventArgs e)
        {
            try
            {
                DalladexHelp.OpenHelp(HelpContextId.GenerallistMaintSetupGeneralMaintenanceOptWghtTabDropdownlistsDropdownlist);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The four toolbar buttons start disabled and carry the key constants as Tags; the
        /// constructor's Initialize call enables them according to the rows.
        /// </summary>
        private void InitializeComponent()
        {
            lblDropDownLists = new Label();
            grdDropDownListValues = new ListBox();
            flowLayoutPanel2 = new FlowLayoutPanel();
            AddButton = new Button();
            DeleteButton = new Button();
            AllowUpButton = new Button();
            AllowDownButton = new Button();
            cmdbuildFromDB = new Button();
            chkAllowNonListEntries = new CheckBox();
            chkSortListAlphabetically = new CheckBox();
            txtName = new TextBox();
            label1 = new Label();
            txtListValue = new TextBox();
            flowLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // HelperButton
            // 
            HelperButton.Location = new Point(192, 2);
            HelperButton.Margin = new Padding(3, 4, 3, 4);
            HelperButton.Size = new Size(87, 35);
            // 
            // CancelDialogButton
            // 
            CancelDialogButton.Location = new Point(98, 2);
            CancelDialogButton.Margin = new Padding(3, 4, 3, 4);
            CancelDialogButton.Size = new Size(87, 35);
            // 
            // OkButton
            // 
            OkButton.Margin = new Padding(3, 4, 3, 4);
            OkButton.Size = new Size(87, 35);
            // 
            // lblDropDownLists
            // 
            lblDropDownLists.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblDropDownLists.AutoSize = true;
            lblDropDownLists.Location = new Point(6, 37);
            lblDropDownLists.Name = "lblDropDownLists";
            lblDropDownLists.Size = new Size(72, 15);
            lblDropDownLists.TabIndex = 3;
            lblDropDownLists.Text = "List &Entries:";
            lblDropDownLists.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // grdDropDownListValues
            // 
            grdDropDownListValues.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdDropDownListValues.DrawMode = DrawMode.OwnerDrawFixed;
            grdDropDownListValues.FormattingEnabled = true;
            grdDropDownListValues.ItemHeight = 23;
            grdDropDownListValues.Location = new Point(6, 59);
            grdDropDownListValues.Margin = new Padding(3, 4, 3, 4);
            grdDropDownListValues.Name = "grdDropDownListValues";
            grdDropDownListValues.Size = new Size(334, 211);
            grdDropDownListValues.TabIndex = 6;
            grdDropDownListValues.Tag = "DNT";
            grdDropDownListValues.DrawItem += GrdDropDownListValuesDrawItem;
            grdDropDownListValues.MouseDoubleClick += GrdDropDownListValuesMouseDoubleClick;
            grdDropDownListValues.MouseDown += DropDownListValuesMouseDown;
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            flowLayoutPanel2.Controls.Add(AddButton);
            flowLayoutPanel2.Controls.Add(DeleteButton);
            flowLayoutPanel2.Controls.Add(AllowUpButton);
            flowLayoutPanel2.Controls.Add(AllowDownButton);
            flowLayoutPanel2.Location = new Point(9, 285);
            flowLayoutPanel2.Margin = new Padding(3, 4, 3, 4);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new Size(317, 34);
            flowLayoutPanel2.TabIndex = 6;
            // 
            // AddButton
            // 
            AddButton.Enabled = false;
            AddButton.Image = Resources.add;
            AddButton.Location = new Point(3, 4);
            AddButton.Margin = new Padding(3, 4, 3, 4);
            AddButton.Name = "AddButton";
            AddButton.Size = new Size(27, 26);
            AddButton.TabIndex = 0;
            AddButton.Tag = KeyAdd;
            AddButton.UseVisualStyleBackColor = true;
            AddButton.Click += TlbDropDownListButtonClick;
            // 
            // DeleteButton
            // 
            DeleteButton.Enabled = false;
            DeleteButton.Image = Resources.delete;
            DeleteButton.Location = new Point(36, 4);
            DeleteButton.Margin = new Padding(3, 4, 3, 4);
            DeleteButton.Name = "DeleteButton";
            DeleteButton.Size = new Size(27, 26);
            DeleteButton.TabIndex = 1;
            DeleteButton.Tag = KeyDelete;
            DeleteButton.UseVisualStyleBackColor = true;
            DeleteButton.Click += TlbDropDownListButtonClick;
            // 
            // AllowUpButton
            // 
            AllowUpButton.Enabled = false;
            AllowUpButton.Image = Resources.arrow_up;
            AllowUpButton.Location = new Point(69, 4);
            AllowUpButton.Margin = new Padding(3, 4, 3, 4);
            AllowUpButton.Name = "AllowUpButton";
            AllowUpButton.Size = new Size(27, 26);
            AllowUpButton.TabIndex = 2;
            AllowUpButton.Tag = KeyRaise;
            AllowUpButton.UseVisualStyleBackColor = true;
            AllowUpButton.Click += TlbDropDownListButtonClick;
            // 
            // AllowDownButton
            // 
            AllowDownButton.Enabled = false;
            AllowDownButton.Image = Resources.arrow_down;
            AllowDownButton.Location = new Point(102, 4);
            AllowDownButton.Margin = new Padding(3, 4, 3, 4);
            AllowDownButton.Name = "AllowDownButton";
            AllowDownButton.Size = new Size(27, 26);
            AllowDownButton.TabIndex = 3;
            AllowDownButton.Tag = KeyLower;
            AllowDownButton.UseVisualStyleBackColor = true;
            AllowDownButton.Click += TlbDropDownListButtonClick;
            // 
            // cmdbuildFromDB
            // 
            cmdbuildFromDB.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdbuildFromDB.Location = new Point(9, 326);
            cmdbuildFromDB.Margin = new Padding(3, 4, 3, 4);
            cmdbuildFromDB.Name = "cmdbuildFromDB";
            cmdbuildFromDB.Size = new Size(281, 35);
            cmdbuildFromDB.TabIndex = 7;
            cmdbuildFromDB.Text = "Populate from database";
            cmdbuildFromDB.UseVisualStyleBackColor = true;
            cmdbuildFromDB.Click += BuildFromDbClick;
            // 
            // chkAllowNonListEntries
            // 
            chkAllowNonListEntries.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkAllowNonListEntries.AutoSize = true;
            chkAllowNonListEntries.Location = new Point(9, 365);
            chkAllowNonListEntries.Margin = new Padding(3, 4, 3, 4);
            chkAllowNonListEntries.Name = "chkAllowNonListEntries";
            chkAllowNonListEntries.Size = new Size(140, 19);
            chkAllowNonListEntries.TabIndex = 8;
            chkAllowNonListEntries.Text = "Allo&w non-list entries";
            chkAllowNonListEntries.UseVisualStyleBackColor = true;
            // 
            // chkSortListAlphabetically
            // 
            chkSortListAlphabetically.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkSortListAlphabetically.AutoSize = true;
            chkSortListAlphabetically.Location = new Point(9, 391);
            chkSortListAlphabetically.Margin = new Padding(3, 4, 3, 4);
            chkSortListAlphabetically.Name = "chkSortListAlphabetically";
            chkSortListAlphabetically.Size = new Size(145, 19);
            chkSortListAlphabetically.TabIndex = 9;
            chkSortListAlphabetically.Text = "&Sort list alphabetically";
            chkSortListAlphabetically.UseVisualStyleBackColor = true;
            chkSortListAlphabetically.CheckedChanged += SortListAlphabeticallyCheckedChanged;
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtName.Location = new Point(79, 10);
            txtName.Margin = new Padding(3, 4, 3, 4);
            txtName.Name = "txtName";
            txtName.Size = new Size(206, 21);
            txtName.TabIndex = 2;
            txtName.Enter += TxtNameEnter;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(6, 10);
            label1.Name = "label1";
            label1.Size = new Size(67, 15);
            label1.TabIndex = 1;
            label1.Text = "List &Name:";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtListValue
            // 
            txtListValue.Location = new Point(10, 64);
            txtListValue.Margin = new Padding(3, 4, 3, 4);
            txtListValue.Name = "txtListValue";
            txtListValue.Size = new Size(116, 21);
            txtListValue.TabIndex = 5;
            txtListValue.TextChanged += TxtListValueTextChanged;
            txtListValue.Enter += TxtListValueEnter;
            // 
            // DropDownListPropertiesDialog
            // 
            AcceptButton = OkButton;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(349, 469);
            Controls.Add(chkSortListAlphabetically);
            Controls.Add(chkAllowNonListEntries);
            Controls.Add(cmdbuildFromDB);
            Controls.Add(flowLayoutPanel2);
            Controls.Add(txtListValue);
            Controls.Add(lblDropDownLists);
            Controls.Add(grdDropDownListValues);
            Controls.Add(label1);
            Controls.Add(txtName);
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(3, 4, 3, 4);
            Name = "DropDownListPropertiesDialog";
            Text = "Drop-Down List Properties";
            FormClosing += FrmDropDownListPropertiesFormClosing;
            Shown += DropDownListPropertiesShown;
            Controls.SetChildIndex(txtName, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(grdDropDownListValues, 0);
            Controls.SetChildIndex(lblDropDownLists, 0);
            Controls.SetChildIndex(txtListValue, 0);
            Controls.SetChildIndex(flowLayoutPanel2, 0);
            Controls.SetChildIndex(cmdbuildFromDB, 0);
            Controls.SetChildIndex(chkAllowNonListEntries, 0);
            Controls.SetChildIndex(chkSortListAlphabetically, 0);
            flowLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
