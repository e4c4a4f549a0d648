/*
 * Edits an IccUpdate command in a WinForms panel. FillUi copies the block number and the data into
 * a byte editor and a byte-array editor. ReadUi reads them back into a new command and stops at
 * the first field that throws, showing a translated message and returning null. Unlike
 * IccSelectPageCtl, it reads no response fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.IClassCommandControls
{
    /// <summary>
    /// Editor panel for an IccUpdate command: the block to write and the data written to it. The command returns no
    /// data, so the response fields stay hidden.
    /// </summary>
    public class IccUpdateCtl : SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelBlockNumber;
        private Label labelData;
        private CompositeByteCtl BlockNumberField;
        private CompositeByteArrayCtl DataField;
        #endregion

        #region Constructor
        public IccUpdateCtl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Methods (override SmartCommandCtl)
        public override void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames)
        {
            var localSmartCommand = (IccUpdate) smartCommand;

            // The single byte editor maps to BlockNumberLsb. FillUi ends without calling
            // base.FillUi, so the inherited response fields are not filled.
            BlockNumberField.FillUi(localSmartCommand.BlockNumberLsb, fieldNames);
            DataField.FillUi(localSmartCommand.Data, fieldNames);
        }

        /// <summary>
        /// Fields are read in order; the first that fails shows its message and null is returned.
        /// </summary>
        public override SmartCommand.SmartCommand ReadUi()
        {
            var smartCommand = new IccUpdate();

            try
            {
                BlockNumberField.ReadUi(smartCommand.BlockNumberLsb);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The block number is not valid. Please enter a valid number.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                DataField.ReadUi(smartCommand.Data);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The data to write is invalid".Translate());
                e.HandleException();
                return null;
            }

            // The command is returned without going through ResponseUi.Read, so its response
            // members keep whatever a new IccUpdate holds.
            return smartCommand;
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This uses the same table layout as the select-page panel: BlockNumberField spans rows 0
        /// and 1 so its header sits above the Block Number label's row, and DataField takes row 2.
        /// The panel's height of 122 equals that of the parameters box, and ShowResponseUi is never
        /// set here.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            labelBlockNumber = new Label();
            labelData = new Label();
            BlockNumberField = new CompositeByteCtl();
            DataField = new CompositeByteArrayCtl();
            groupBoxParameters.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxParameters
            // 
            groupBoxParameters.Controls.Add(tableLayoutPanel1);
            groupBoxParameters.Size = new Size(505, 122);
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(BlockNumberField, 1, 0);
            tableLayoutPanel1.Controls.Add(labelBlockNumber, 0, 1);
            tableLayoutPanel1.Controls.Add(labelData, 0, 2);
            tableLayoutPanel1.Controls.Add(DataField, 1, 2);
            tableLayoutPanel1.Location = new Point(10, 20);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.Size = new Size(484, 83);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // labelBlockNumber
            // 
            labelBlockNumber.Anchor = AnchorStyles.Left;
            labelBlockNumber.AutoSize = true;
            labelBlockNumber.Name = "labelBlockNumber";
            labelBlockNumber.TabIndex = 0;
            labelBlockNumber.Text = "Block Number";
            // 
            // labelData
            // 
            labelData.Anchor = AnchorStyles.Left;
            labelData.AutoSize = true;
            labelData.Name = "labelData";
            labelData.TabIndex = 2;
            labelData.Text = "Data";
            // 
            // BlockNumberField
            // 
            BlockNumberField.AutoSize = true;
            BlockNumberField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BlockNumberField.Margin = new Padding(0);
            BlockNumberField.Name = "BlockNumberField";
            BlockNumberField.OnlyDatabase = false;
            tableLayoutPanel1.SetRowSpan(BlockNumberField, 2);
            BlockNumberField.ShowHeaderRow = true;
            BlockNumberField.Size = new Size(399, 53);
            BlockNumberField.TabIndex = 1;
            // 
            // DataField
            // 
            DataField.AutoSize = true;
            DataField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DataField.Margin = new Padding(0);
            DataField.Name = "DataField";
            DataField.OnlyDatabase = false;
            DataField.ShowHeaderRow = false;
            DataField.Size = new Size(399, 30);
            DataField.TabIndex = 3;
            // 
            // IccUpdateCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "IccUpdateCtl";
            Size = new Size(505, 122);
            groupBoxParameters.ResumeLayout(false);
            groupBoxParameters.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
