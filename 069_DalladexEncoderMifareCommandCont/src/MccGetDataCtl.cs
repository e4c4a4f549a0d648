/*
 * Edits a MccGetData command in a form. FillUi casts the command to MccGetData and loads its P1,
 * P2 and Le bytes, plus the inherited response data, offset and length settings, into the matching
 * editors. ReadUi walks the same six editors in the same order to build a new MccGetData. It stops
 * at the first editor that throws: it shows a translated message naming that setting, passes the
 * exception to HandleException and returns null, so callers must treat null as rejected input.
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
    public class MccGetDataCtl : SmartCommandControls.SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private CompositeByteCtl LeField;
        private CompositeByteCtl P2Field;
        private Label labelP2;
        private Label labelP1;
        private Label labelLe;
        private CompositeByteCtl P1Field;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the child controls first, so the labels already exist when localization is
        /// applied to this control.
        /// </summary>
        public MccGetDataCtl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Methods (override SmartCommandCtl)
        public override void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames)
        {
            // The cast throws InvalidCastException for any other command type, so this control
            // only pairs with MccGetData.
            var localSmartCommand = (MccGetData) smartCommand;

            P1Field.FillUi(localSmartCommand.P1, fieldNames, null);
            P2Field.FillUi(localSmartCommand.P2, fieldNames, null);
            LeField.FillUi(localSmartCommand.Le, fieldNames, null);
            ResponseDataField.FillUi(localSmartCommand.ResponseData, fieldNames, null);
            ResponseDataOffset.FillUi(localSmartCommand.ResponseDataOffset, fieldNames, null);
            ResponseDataLength.FillUi(localSmartCommand.ResponseDataLength, fieldNames, null);
        }

        public override SmartCommand.SmartCommand ReadUi()
        {
            // A fresh command is built on each call rather than editing the one given to FillUi;
            // each editor is handed the matching property of this new command.
            var smartCommand = new MccGetData();

            // Each setting has its own try block so the message names the one that failed; once
            // one fails, the settings after it are not read.
            try
            {
                P1Field.ReadUi(smartCommand.P1);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages(
                    UiLocalizationUtilities.Translate("The P1 data configuration is not valid."));
                e.HandleException();
                return null;
            }

            try
            {
                P2Field.ReadUi(smartCommand.P2);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages(
                    UiLocalizationUtilities.Translate("The P2 data configuration is not valid."));
                e.HandleException();
                return null;
            }

            try
            {
                LeField.ReadUi(smartCommand.Le);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages(
                    UiLocalizationUtilities.Translate("The Le data configuration is not valid."));
                e.HandleException();
                return null;
            }

            try
            {
                ResponseDataField.ReadUi(smartCommand.ResponseData);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages(
                    UiLocalizationUtilities.Translate("The response data configuration is not valid."));
                e.HandleException();
                return null;
            }

            try
            {
                ResponseDataOffset.ReadUi(smartCommand.ResponseDataOffset);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages(
                    UiLocalizationUtilities.Translate("The response data offset is not valid."));
                e.HandleException();
                return null;
            }

            try
            {
                ResponseDataLength.ReadUi(smartCommand.ResponseDataLength);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages(
                    UiLocalizationUtilities.Translate("The response data length is not valid."));
                e.HandleException();
                return null;
            }

            // Reached only when all six editors read without error.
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
        /// P1Field shows the header row and spans rows 0 and 1, so the P1 label sits in row 1
        /// beside the value. P2 and Le take rows 2 and 3 at 30 pixels each, and the 85-pixel first
        /// column holds the labels.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            LeField = new CompositeByteCtl();
            P2Field = new CompositeByteCtl();
            labelP2 = new Label();
            labelP1 = new Label();
            labelLe = new Label();
            P1Field = new CompositeByteCtl();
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
            tableLayoutPanel1.Controls.Add(LeField, 1, 3);
            tableLayoutPanel1.Controls.Add(P2Field, 1, 2);
            tableLayoutPanel1.Controls.Add(labelP2, 0, 2);
            tableLayoutPanel1.Controls.Add(labelP1, 0, 1);
            tableLayoutPanel1.Controls.Add(labelLe, 0, 3);
            tableLayoutPanel1.Controls.Add(P1Field, 1, 0);
            tableLayoutPanel1.Location = new Point(10, 20);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.Size = new Size(484, 113);
            tableLayoutPanel1.TabIndex = 10;
            // 
            // LeField
            // 
            LeField.AutoSize = true;
            LeField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            LeField.Location = new Point(85, 83);
            LeField.Margin = new Padding(0);
            LeField.Name = "LeField";
            LeField.OnlyDatabase = false;
            LeField.ShowHeaderRow = false;
            LeField.Size = new Size(399, 30);
            LeField.TabIndex = 12;
            // 
            // P2Field
            // 
            P2Field.AutoSize = true;
            P2Field.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            P2Field.Location = new Point(85, 53);
            P2Field.Margin = new Padding(0);
            P2Field.Name = "P2Field";
            P2Field.OnlyDatabase = false;
            P2Field.ShowHeaderRow = false;
            P2Field.Size = new Size(399, 30);
            P2Field.TabIndex = 11;
            // 
            // labelP2
            // 
            labelP2.Anchor = AnchorStyles.Left;
            labelP2.AutoSize = true;
            labelP2.Location = new Point(3, 61);
            labelP2.Name = "labelP2";
            labelP2.Size = new Size(20, 13);
            labelP2.TabIndex = 3;
            labelP2.Text = "P2";
            // 
            // labelP1
            // 
            labelP1.Anchor = AnchorStyles.Left;
            labelP1.AutoSize = true;
            labelP1.Location = new Point(3, 31);
            labelP1.Name = "labelP1";
            labelP1.Size = new Size(20, 13);
            labelP1.TabIndex = 1;
            labelP1.Text = "P1";
            // 
            // labelLe
            // 
            labelLe.Anchor = AnchorStyles.Left;
            labelLe.AutoSize = true;
            labelLe.Location = new Point(3, 91);
            labelLe.Name = "labelLe";
            labelLe.Size = new Size(71, 13);
            labelLe.TabIndex = 5;
            labelLe.Text = "Buffer Length";
            // 
            // P1Field
            // 
            P1Field.AutoSize = true;
            P1Field.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            P1Field.Location = new Point(85, 0);
            P1Field.Margin = new Padding(0);
            P1Field.Name = "P1Field";
            P1Field.OnlyDatabase = false;
            tableLayoutPanel1.SetRowSpan(P1Field, 2);
            P1Field.ShowHeaderRow = true;
            P1Field.Size = new Size(399, 53);
            P1Field.TabIndex = 8;
            // 
            // MccGetDataCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "MccGetDataCtl";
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
