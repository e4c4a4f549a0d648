/*
 * Edits a MccUpdateBinary command. FillUi casts the command to MccUpdateBinary and loads its block
 * number, data bytes and data length into three editors. ReadUi reads those editors back, in the
 * same order, into a new MccUpdateBinary.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommandControls
{
    public class MccUpdateBinaryCtl : SmartCommandControls.SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private CompositeByteCtl DataLengthField;
        private Label label1;
        private Label labelData;
        private Label labelBlockNumber;
        private CompositeByteArrayCtl DataField;
        private CompositeByteCtl BlockNumberField;
        #endregion

        #region Constructor
        public MccUpdateBinaryCtl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Methods (override SmartCommandCtl)
        public override void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames)
        {
            var localSmartCommand = (MccUpdateBinary) smartCommand;

            BlockNumberField.FillUi(localSmartCommand.BlockNumber, fieldNames, null);
            DataField.FillUi(localSmartCommand.Data, fieldNames, null);
            DataLengthField.FillUi(localSmartCommand.DataLength, fieldNames, null);
        }

        public override SmartCommand.SmartCommand ReadUi()
        {
            // There are no try blocks here, so an editor that throws passes the exception on to
            // the caller instead of showing a message and returning null.
            var smartCommand = new MccUpdateBinary();

            BlockNumberField.ReadUi(smartCommand.BlockNumber);
            DataField.ReadUi(smartCommand.Data);
            DataLengthField.ReadUi(smartCommand.DataLength);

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
        /// Uses the same grid as the get-data control. The block number editor shows the header row
        /// and spans rows 0 and 1, with Data and Data Length below it. ShowResponseUi is not set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            DataLengthField = new CompositeByteCtl();
            label1 = new Label();
            labelData = new Label();
            labelBlockNumber = new Label();
            DataField = new CompositeByteArrayCtl();
            BlockNumberField = new CompositeByteCtl();
            groupBoxParameters.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxResponseData
            // 
            groupBoxResponseData.Location = new Point(0, 152);
            // 
            // groupBoxParameters
            // 
            groupBoxParameters.Controls.Add(tableLayoutPanel1);
            groupBoxParameters.Size = new Size(505, 152);
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(DataLengthField, 1, 3);
            tableLayoutPanel1.Controls.Add(label1, 0, 3);
            tableLayoutPanel1.Controls.Add(labelData, 0, 2);
            tableLayoutPanel1.Controls.Add(labelBlockNumber, 0, 1);
            tableLayoutPanel1.Controls.Add(DataField, 1, 2);
            tableLayoutPanel1.Controls.Add(BlockNumberField, 1, 0);
            tableLayoutPanel1.Location = new Point(10, 20);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.Size = new Size(484, 113);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // DataLengthField
            // 
            DataLengthField.AutoSize = true;
            DataLengthField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DataLengthField.Location = new Point(85, 83);
            DataLengthField.Margin = new Padding(0);
            DataLengthField.Name = "DataLengthField";
            DataLengthField.OnlyDatabase = false;
            DataLengthField.ShowHeaderRow = false;
            DataLengthField.Size = new Size(399, 30);
            DataLengthField.TabIndex = 5;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new Point(3, 91);
            label1.Name = "label1";
            label1.Size = new Size(66, 13);
            label1.TabIndex = 4;
            label1.Text = "Data Length";
            // 
            // labelData
            // 
            labelData.Anchor = AnchorStyles.Left;
            labelData.AutoSize = true;
            labelData.Location = new Point(3, 61);
            labelData.Name = "labelData";
            labelData.Size = new Size(30, 13);
            labelData.TabIndex = 2;
            labelData.Text = "Data";
            // 
            // labelBlockNumber
            // 
            labelBlockNumber.Anchor = AnchorStyles.Left;
            labelBlockNumber.AutoSize = true;
            labelBlockNumber.Location = new Point(3, 31);
            labelBlockNumber.Name = "labelBlockNumber";
            labelBlockNumber.Size = new Size(74, 13);
            labelBlockNumber.TabIndex = 0;
            labelBlockNumber.Text = "Block Number";
            // 
            // DataField
            // 
            DataField.AutoSize = true;
            DataField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DataField.Location = new Point(85, 53);
            DataField.Margin = new Padding(0);
            DataField.Name = "DataField";
            DataField.OnlyDatabase = false;
            DataField.ShowHeaderRow = false;
            DataField.Size = new Size(399, 30);
            DataField.TabIndex = 3;
            // 
            // BlockNumberField
            // 
            BlockNumberField.AutoSize = true;
            BlockNumberField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BlockNumberField.Location = new Point(85, 0);
            BlockNumberField.Margin = new Padding(0);
            BlockNumberField.Name = "BlockNumberField";
            BlockNumberField.OnlyDatabase = false;
            tableLayoutPanel1.SetRowSpan(BlockNumberField, 2);
            BlockNumberField.ShowHeaderRow = true;
            BlockNumberField.Size = new Size(399, 53);
            BlockNumberField.TabIndex = 1;
            // 
            // MccUpdateBinaryCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "MccUpdateBinaryCtl";
            Size = new Size(505, 307);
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
