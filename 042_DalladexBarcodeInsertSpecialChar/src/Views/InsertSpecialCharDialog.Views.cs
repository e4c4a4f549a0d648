using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.UiLocalization;

namespace Dalladex.Barcode.InsertSpecialCharacter.Views
{
    /// <summary>
    /// Dialog for selecting and inserting special characters
    /// </summary>
    [ComVisible(false)]
    public sealed class InsertSpecialCharDialog : DialogView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertSpecialCharDialog"/> class.
        /// </summary>
        public InsertSpecialCharDialog()
        {
            // HelperButton is wired after InitializeComponent so the designer-built controls exist
            // first.
            InitializeComponent();
            HelperButton.Click += HelperButton_Click;
            // Reads the XML file here, so a missing or unreadable file makes the constructor
            // throw.
            PopulateScGrid();
            this.LocalizeForm();
        }

        /// <summary>
        /// Returns the special char selected in the grid
        /// </summary>
        public string GetSelectedChar()
        {
            return ReadSelectedChar();
        }

        #region private functions

        /// <summary>
        ///  Reads the data grid view row and returns it
        /// </summary>
        /// <returns>the char in the selected row</returns>
        private string ReadSelectedChar()
        {
            // With full-row selection the first selected row is the chosen row; with none (an empty
            // list) nothing is chosen. A row without a Character value holds DBNull, which gives an
            // empty string.
            if (msgInsertSpecialChar.SelectedRows.Count == 0)
            {
                return string.Empty;
            }
            var selChar =
                msgInsertSpecialChar.SelectedRows[0].Cells[0].Value.ToString();
            return selChar;
        }

        /// <summary>
        /// Reads the special characters XML file next to the assembly and binds its rows to the grid.
        /// </summary>
        private void PopulateScGrid()
        {
            // The dataset name, namespace and table name must match the file's root element,
            // namespace and row elements; elements that don't match the schema are not loaded into
            // the table.
            var receivedDataSet = new DataSet("Rows")
            {
                Namespace = "NetFrameWork"
            };
            var scFilePath = SystemUtils.AssemblyDirectory() + "\\SpecialCharacters.xml";

            var scDt = new DataTable("Row");

            // Column names must equal the child element names of each row in the file.
            var charColumn = new DataColumn("Character") { Caption = "Character".Translate() };
            var descColumn = new DataColumn("Description") { Caption = "Description".Translate() };

            scDt.Columns.Add(charColumn);
            scDt.Columns.Add(descColumn);
            receivedDataSet.Tables.Add(scDt);
            receivedDataSet.ReadXml(scFilePath);
            msgInsertSpecialChar.DataSource = scDt;
            // Widths are set by index after binding, since the grid creates its columns when
            // DataSource is assigned; index 0 is Character, 1 is Description.
            msgInsertSpecialChar.Columns[0].Width = 60;
            msgInsertSpecialChar.Columns[1].Width = 170;
        }

        /// <summary>
        /// double-click event for the insert special characters data grid view
        /// </summary>
        /// <param name="sender">the object</param>
        /// <param name="e">any additional args</param>
        private void MsgInsertSpecialCharDoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog as if OK were pressed, so the caller
            // then reads the selected row.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Helper button click event
        /// </summary>
        /// <param name="sender">the object</param>
        /// <param name="e">any additional params</param>
        void HelperButton_Click(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(Desktop.Common.HelpContextId.InsertSpecialCharacterAndHicCode39);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.msgInsertSpecialChar = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.msgInsertSpecialChar)).BeginInit();
            this.SuspendLayout();
            // 
            // msgInsertSpecialChar
            // 
            this.msgInsertSpecialChar.AllowUserToAddRows = false;
            this.msgInsertSpecialChar.AllowUserToDeleteRows = false;
            this.msgInsertSpecialChar.AllowUserToResizeColumns = false;
            this.msgInsertSpecialChar.AllowUserToResizeRows = false;
            this.msgInsertSpecialChar.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.msgInsertSpecialChar.Dock = System.Windows.Forms.DockStyle.Top;
            this.msgInsertSpecialChar.Location = new System.Drawing.Point(2, 2);
            this.msgInsertSpecialChar.Name = "msgInsertSpecialChar";
            this.msgInsertSpecialChar.ReadOnly = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.msgInsertSpecialChar.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.msgInsertSpecialChar.RowHeadersVisible = false;
            this.msgInsertSpecialChar.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.msgInsertSpecialChar.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.msgInsertSpecialChar.ShowCellErrors = false;
            this.msgInsertSpecialChar.ShowCellToolTips = false;
            this.msgInsertSpecialChar.ShowEditingIcon = false;
            this.msgInsertSpecialChar.ShowRowErrors = false;
            this.msgInsertSpecialChar.Size = new System.Drawing.Size(250, 267);
            this.msgInsertSpecialChar.TabIndex = 1;
            this.msgInsertSpecialChar.DoubleClick += new System.EventHandler(this.MsgInsertSpecialCharDoubleClick);
            // 
            // InsertSpecialCharDialog
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 317);
            this.Controls.Add(this.msgInsertSpecialChar);
            this.Name = "InsertSpecialCharDialog";
            this.Text = "Insert Special Char";
            this.Controls.SetChildIndex(this.msgInsertSpecialChar, 0);
            ((System.ComponentModel.ISupportInitialize)(this.msgInsertSpecialChar)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// DataGridView for the Special Characters
        /// </summary>
        private DataGridView msgInsertSpecialChar;
    }
}
