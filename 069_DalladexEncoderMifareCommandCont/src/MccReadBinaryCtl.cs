/*
 * Edits an MccReadBinary smart command. The block number, data length and buffer length sit in
 * this control's own table. Where the read block's data goes is set through the response data,
 * offset and length controls of the SmartCommandCtl base. FillUi copies an existing command into
 * all six controls. ReadUi fills a new MccReadBinary in the same order and returns null, with a
 * message, at the first field that fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommandControls
{
    /// <summary>
    /// Editor panel for an MccReadBinary command: the block number, the length of the block's data and of the
    /// reader's buffer; the block's data is saved through the response fields inherited from SmartCommandCtl.
    /// </summary>
    public class MccReadBinaryCtl : SmartCommandControls.SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelBlockNumber;
        private Label labelDataLength;
        private Label labelBufferLength;
        /// <summary>
        /// Three command fields in the parameters box; the response controls are not declared here
        /// and come from the base.
        /// </summary>
        private CompositeByteCtl BlockNumberField;
        private CompositeByteCtl DataLengthField;
        private CompositeByteCtl BufferLengthField;
        #endregion

        #region Constructor
        public MccReadBinaryCtl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Methods (override SmartCommandCtl)
        public override void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames)
        {
            // A cast without a check: any other command type throws InvalidCastException.
            var localSmartCommand = (MccReadBinary) smartCommand;

            BlockNumberField.FillUi(localSmartCommand.BlockNumber, fieldNames);
            DataLengthField.FillUi(localSmartCommand.DataLength, fieldNames);
            BufferLengthField.FillUi(localSmartCommand.BufferLength, fieldNames);
            // The response controls get the same record field names as the parameters.
            ResponseDataField.FillUi(localSmartCommand.ResponseData, fieldNames);
            ResponseDataOffset.FillUi(localSmartCommand.ResponseDataOffset, fieldNames);
            ResponseDataLength.FillUi(localSmartCommand.ResponseDataLength, fieldNames);
        }

        /// <summary>
        /// Fields are read in order; the first that fails shows its message and null is returned.
        /// </summary>
        public override SmartCommand.SmartCommand ReadUi()
        {
            // A new command on each call. If a field fails, only the fields read before it are
            // set, and the partial command is dropped by returning null.
            var smartCommand = new MccReadBinary();

            try
            {
                BlockNumberField.ReadUi(smartCommand.BlockNumber);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The block number is not valid. Please enter a valid number.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                DataLengthField.ReadUi(smartCommand.DataLength);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The data length is not valid.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                BufferLengthField.ReadUi(smartCommand.BufferLength);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The Buffer Length data is invalid".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                // The response settings are checked after the three parameters, so a bad block
                // number is reported before any response error.
                ResponseDataField.ReadUi(smartCommand.ResponseData);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data configuration is not valid.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                ResponseDataOffset.ReadUi(smartCommand.ResponseDataOffset);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data offset is not valid.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                ResponseDataLength.ReadUi(smartCommand.ResponseDataLength);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data length is not valid.".Translate());
                e.HandleException();
                return null;
            }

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
        /// groupBoxParameters and groupBoxResponseData belong to the base. The response box is
        /// placed at y 152, right under the parameters box of height 152, and ShowResponseUi is
        /// switched on for this command. The block number field shows the header row and spans rows
        /// 0 and 1, so its label sits in row 1.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            labelBlockNumber = new Label();
            labelDataLength = new Label();
            labelBufferLength = new Label();
            BlockNumberField = new CompositeByteCtl();
            DataLengthField = new CompositeByteCtl();
            BufferLengthField = new CompositeByteCtl();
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
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(BlockNumberField, 1, 0);
            tableLayoutPanel1.Controls.Add(labelBlockNumber, 0, 1);
            tableLayoutPanel1.Controls.Add(labelDataLength, 0, 2);
            tableLayoutPanel1.Controls.Add(DataLengthField, 1, 2);
            tableLayoutPanel1.Controls.Add(labelBufferLength, 0, 3);
            tableLayoutPanel1.Controls.Add(BufferLengthField, 1, 3);
            tableLayoutPanel1.Location = new Point(10, 20);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.Size = new Size(484, 113);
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
            // labelDataLength
            // 
            labelDataLength.Anchor = AnchorStyles.Left;
            labelDataLength.AutoSize = true;
            labelDataLength.Name = "labelDataLength";
            labelDataLength.TabIndex = 2;
            labelDataLength.Text = "Data Length";
            // 
            // labelBufferLength
            // 
            labelBufferLength.Anchor = AnchorStyles.Left;
            labelBufferLength.AutoSize = true;
            labelBufferLength.Name = "labelBufferLength";
            labelBufferLength.TabIndex = 4;
            labelBufferLength.Text = "Buffer Length";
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
            // DataLengthField
            // 
            DataLengthField.AutoSize = true;
            DataLengthField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DataLengthField.Margin = new Padding(0);
            DataLengthField.Name = "DataLengthField";
            DataLengthField.OnlyDatabase = false;
            DataLengthField.ShowHeaderRow = false;
            DataLengthField.Size = new Size(399, 30);
            DataLengthField.TabIndex = 3;
            // 
            // BufferLengthField
            // 
            BufferLengthField.AutoSize = true;
            BufferLengthField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BufferLengthField.Margin = new Padding(0);
            BufferLengthField.Name = "BufferLengthField";
            BufferLengthField.OnlyDatabase = false;
            BufferLengthField.ShowHeaderRow = false;
            BufferLengthField.Size = new Size(399, 30);
            BufferLengthField.TabIndex = 5;
            // 
            // MccReadBinaryCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "MccReadBinaryCtl";
            ShowResponseUi = true;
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
