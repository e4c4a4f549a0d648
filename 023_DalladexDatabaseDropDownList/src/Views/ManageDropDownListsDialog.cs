/*
 * Edits a database's drop-down lists through a working copy. The full constructor builds _tmpLists
 * from the given lists; Add, Edit and Delete change only that copy, and each change ends in
 * WriteValuesToUi, which rebuilds the list box and the Edit and Delete states. On closing, the
 * copy is assigned back to the original lists only when the result is OK. The lists are read with
 * indexes from 1 to their count.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Database.DropDownList.Properties;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.UiLocalization;
using Localization = Dalladex.Database.DropDownList.Localization;
#endregion

namespace Dalladex.Database.DropDownList.Views
{
    /// <summary>
    /// Lists the drop-down lists of a database and adds, edits and deletes them. The edits go to a
    /// working copy, which is copied onto the given lists on OK.
    /// </summary>
    public sealed class ManageDropDownListsDialog : DialogView
    {
        /// <summary>
        /// Receives the edits only when the dialog closes with OK.
        /// </summary>
        private DropDownLists _origLists;
        /// <summary>
        /// Passed by ref to the properties dialog, which may replace it.
        /// </summary>
        private DropDownLists _tmpLists;
        private readonly DatabaseType _dbType;
        private readonly string _connectionString;
        private readonly string _selectedTable;
        private readonly string _primaryField;

        private IContainer components;
        private Label lblDropDownLists;
        private ListBox lstDropDownLists;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button AddButton;
        private Button EditButton;
        private Button DeleteButton;

        /// <summary>
        /// This constructor leaves both list fields null and fills nothing into the list box.
        /// </summary>
        public ManageDropDownListsDialog()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        public ManageDropDownListsDialog(DropDownLists lists, DatabaseType dbType, string connectionString, string selectedTable, string primaryField)
        {
            InitializeComponent();

            HelperButton.Click += HelperButtonClick;

            // A null argument gets an empty set, so the dialog still opens on no lists.
            _origLists = lists ?? new DropDownLists();
            _tmpLists = new DropDownLists(_origLists);
            _dbType = dbType;
            _connectionString = connectionString;
            _selectedTable = selectedTable;
            _primaryField = primaryField;

            // Null means no wanted name, so the first list, if any, is selected.
            WriteValuesToUi(null);
            UiLocalizationUtilities.LocalizeForm(this);
        }

        #region Private methods

        private void WriteValuesToUi(string selectedListName)
        {
            lstDropDownLists.Items.Clear();

            // The indexes are 1-based; with three lists i takes 1, 2 and 3.
            for (var i = 1; i <= _tmpLists.GetNumberOfDropDownListDescs(); i++)
                lstDropDownLists.Items.Add(_tmpLists.GetDropDownListDescAtIndex(i).Name);

            // A name not in the box leaves SelectedIndex at -1, which the next test turns into the
            // first item.
            if (selectedListName != null)
                lstDropDownLists.SelectedItem = selectedListName;

            // An empty box keeps nothing selected, which disables Edit and Delete.
            if (lstDropDownLists.SelectedIndex < 0 && lstDropDownLists.Items.Count > 0)
                lstDropDownLists.SelectedIndex = 0;

            RefreshToolbar();
        }

        private void RefreshToolbar()
        {
            EditButton.Enabled = lstDropDownLists.SelectedIndex >= 0;
            DeleteButton.Enabled = lstDropDownLists.SelectedIndex >= 0;
        }

        private string GetSelectedListName()
        {
            // Returns null when nothing is selected; callers test for that before editing or
            // deleting.
            return lstDropDownLists.SelectedIndex < 0 ? null : lstDropDownLists.SelectedItem.ToString();
        }

        /// <summary>
        /// An empty name opens the properties dialog on a new list.
        /// </summary>
        private void EditList(string listName)
        {
            // Anything but OK leaves the list box and selection as they were.
            if (ShowDialogs.ShowDropDownListPropertiesDialog(ref _tmpLists, listName, _dbType, _connectionString,
                    _primaryField, _selectedTable) != DialogResult.OK)
                return;

            // A new or renamed list is the one whose name is not in the list box yet.
            var selectedName = listName;
            // If the box shows A and B and B is renamed C, only C is missing from the box, so C is
            // selected; with no new name the edited name stays selected, and with several the last
            // found wins.
            for (var i = 1; i <= _tmpLists.GetNumberOfDropDownListDescs(); i++)
            {
                var name = _tmpLists.GetDropDownListDescAtIndex(i).Name;
                if (!lstDropDownLists.Items.Contains(name))
                    selectedName = name;
            }

            WriteValuesToUi(selectedName);
        }

        private void DeleteList(string listName)
        {
            // Only a Yes answer removes the list.
            if (Localization.ShowDropDownListDeleteConfirmationMsg(listName) != DialogResult.Yes)
                return;

            _tmpLists.RemoveDropDownList(listName);
            WriteValuesToUi(null);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// All three buttons share this handler and are told apart by sender; Edit and Delete do
        /// nothing without a selection.
        /// </summary>
        private void ToolbarButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (sender == AddButton)
                    EditList(string.Empty);
                else if (sender == EditButton && GetSelectedListName() != null)
                    EditList(GetSelectedListName());
                else if (sender == DeleteButton && GetSelectedListName() != null)
                    DeleteList(GetSelectedListName());
            }
            catch (Exception ex)
            {
                // When HandleException returns true the exception is rethrown with its stack;
                // otherwise only its message is shown.
                if (ex.HandleException())
                {
                    throw;
                }

                MessageBox.Show(ex.Message, "ManageDropDownLists");
            }
        }

        private void LstDropDownListsDoubleClick(object sender, EventArgs e)
        {
            // A double-click takes the same path as the Edit button, including its selection test.
            ToolbarButtonClick(EditButton, e);
        }

        private void LstDropDownListsSelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshToolbar();
        }

        /// <summary>
        /// This runs on every close, but only an OK result copies the working lists back.
        /// </summary>
        private void ManageDropDownListsFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only OK hands the edits on to the lists the dialog was given.
            if (DialogResult == DialogResult.OK && _origLists != null)
                _origLists.AssignObject(_tmpLists);
        }

        private void HelperButtonClick(object sender, EventArgs e)
        {
            try
            {
                DalladexHelp.OpenHelp(HelpContextId.FrmDropDownListsSetupHelpId);
            }
            catch (Exception ex)
            {
                // A failure opening help is rethrown only when HandleException returns true;
                // otherwise it is dropped.
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// All three toolbar buttons are wired to ToolbarButtonClick, and OkButton, which is not
        /// declared in this class, becomes the accept button.
        /// </summary>
        private void InitializeComponent()
        {
            lblDropDownLists = new Label();
            lstDropDownLists = new ListBox();
            flowLayoutPanel1 = new FlowLayoutPanel();
            AddButton = new Button();
            EditButton = new Button();
            DeleteButton = new Button();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // lblDropDownLists
            // 
            lblDropDownLists.AutoSize = true;
            lblDropDownLists.Location = new Point(6, 10);
            lblDropDownLists.Name = "lblDropDownLists";
            lblDropDownLists.TabIndex = 1;
            lblDropDownLists.Text = "&Drop-Down Lists:";
            // 
            // lstDropDownLists
            // 
            lstDropDownLists.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstDropDownLists.FormattingEnabled = true;
            lstDropDownLists.ItemHeight = 15;
            lstDropDownLists.Location = new Point(6, 32);
            lstDropDownLists.Name = "lstDropDownLists";
            lstDropDownLists.Size = new Size(334, 214);
            lstDropDownLists.TabIndex = 2;
            lstDropDownLists.Tag = "DNT";
            lstDropDownLists.DoubleClick += LstDropDownListsDoubleClick;
            lstDropDownLists.SelectedIndexChanged += LstDropDownListsSelectedIndexChanged;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            flowLayoutPanel1.Controls.Add(AddButton);
            flowLayoutPanel1.Controls.Add(EditButton);
            flowLayoutPanel1.Controls.Add(DeleteButton);
            flowLayoutPanel1.Location = new Point(3, 252);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(340, 41);
            flowLayoutPanel1.TabIndex = 3;
            // 
            // AddButton
            // 
            AddButton.Image = Resources.add;
            AddButton.ImageAlign = ContentAlignment.MiddleLeft;
            AddButton.Name = "AddButton";
            AddButton.Size = new Size(87, 35);
            AddButton.TabIndex = 0;
            AddButton.Text = "&New";
            AddButton.TextAlign = ContentAlignment.MiddleRight;
            AddButton.UseVisualStyleBackColor = true;
            AddButton.Click += ToolbarButtonClick;
            // 
            // EditButton
            // 
            EditButton.Name = "EditButton";
            EditButton.Size = new Size(87, 35);
            EditButton.TabIndex = 1;
            EditButton.Text = "&Edit";
            EditButton.UseVisualStyleBackColor = true;
            EditButton.Click += ToolbarButtonClick;
            // 
            // DeleteButton
            // 
            DeleteButton.Image = Resources.delete;
            DeleteButton.ImageAlign = ContentAlignment.MiddleLeft;
            DeleteButton.Name = "DeleteButton";
            DeleteButton.Size = new Size(87, 35);
            DeleteButton.TabIndex = 2;
            DeleteButton.Text = "De&lete";
            DeleteButton.TextAlign = ContentAlignment.MiddleRight;
            DeleteButton.UseVisualStyleBackColor = true;
            DeleteButton.Click += ToolbarButtonClick;
            // 
            // ManageDropDownListsDialog
            // 
            AcceptButton = OkButton;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(349, 340);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(lstDropDownLists);
            Controls.Add(lblDropDownLists);
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "ManageDropDownListsDialog";
            Text = "Drop-Down Lists";
            FormClosing += ManageDropDownListsFormClosing;
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
