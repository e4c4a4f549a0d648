/*
 * Edits an iClass block read: BlockNumberField and LeField map to the command's BlockNumberLsb and
 * Le, and the inherited response fields cover the returned data. FillUi copies a command into the
 * fields. ReadUi builds a new IccRead from them and stops with a message and null at the first
 * field that fails.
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
    /// Editor panel for an IccRead command: the block to read and the length of the reply; the block's data is saved
    /// through the response fields inherited from SmartCommandCtl.
    /// </summary>
    public class IccReadCtl : SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelBlockNumber;
        private Label labelLe;
        private CompositeByteCtl BlockNumberField;
        private CompositeByteCtl LeField;
        #endregion

        #region Constructor
        public IccReadCtl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Methods (override SmartCommandCtl)
        public override void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames)
        {
            // Throws InvalidCastException when given any command other than an IccRead.
            var localSmartCommand = (IccRead) smartCommand;

            BlockNumberField.FillUi(localSmartCommand.BlockNumberLsb, fieldNames);
            LeField.FillUi(localSmartCommand.Le, fieldNames);
            // The base fills the response fields after the two parameters.
            base.FillUi(smartCommand, fieldNames);
        }

        /// <summary>
        /// Fields are read in order; the first that fails shows its message and null is returned.
        /// </summary>
        public override SmartCommand.SmartCommand ReadUi()
        {
            var smartCommand = new IccRead();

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
                // Reached only when the block number was read. ResponseUi.Read reads the response
                // fields last and returns the command or null.
                LeField.ReadUi(smartCommand.Le);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The Le data configuration is not valid.".Translate());
                e.HandleException();
                return null;
            }

            return ResponseUi.Read(smartCommand, ResponseDataField, ResponseDataOffset, ResponseDataLength);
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
        /// BlockNumberField shows a header row, so it spans rows 0 and 1, and its label sits in row
        /// 1 beside its value row; LeField has no header and fits in row 2. The response group
        /// starts at 122, under the 122-high parameter group, so the total height of 277 is 122
        /// plus the 155 of a response-only panel.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            labelBlockNumber = new Label();
            labelLe = new Label();
            BlockNumberField = new CompositeByteCtl();
            LeField = new CompositeByteCtl();
            groupBoxParameters.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxResponseData
            // 
            groupBoxResponseData.Location = new Point(0, 122);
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
            tableLayoutPanel1.Controls.Add(labelLe, 0, 2);
            tableLayoutPanel1.Controls.Add(LeField, 1, 2);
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
            // labelLe
            // 
            labelLe.Anchor = AnchorStyles.Left;
            labelLe.AutoSize = true;
            labelLe.Name = "labelLe";
            labelLe.TabIndex = 2;
            labelLe.Text = "Buffer Length";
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
            // LeField
            // 
            LeField.AutoSize = true;
            LeField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            LeField.Margin = new Padding(0);
            LeField.Name = "LeField";
            LeField.OnlyDatabase = false;
            LeField.ShowHeaderRow = false;
            LeField.Size = new Size(399, 30);
            LeField.TabIndex = 3;
            // 
            // IccReadCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "IccReadCtl";
            ShowResponseUi = true;
            Size = new Size(505, 277);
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
