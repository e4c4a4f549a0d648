/*
 * Edits an IccSelectPage command in a WinForms panel. FillUi copies the command's page number and
 * Le into two byte editors, then lets the base class fill the response fields. ReadUi does the
 * reverse on a new command and stops at the first field that throws, showing a translated message
 * and returning null. The designer code lays the two editors out in a two-column table inside the
 * inherited parameters box and turns on the inherited response box below it.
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
    /// Editor panel for an IccSelectPage command: the page to select and the length of the reply; the page's
    /// configuration block is saved through the response fields inherited from SmartCommandCtl.
    /// </summary>
    public class IccSelectPageCtl : SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelPageNumber;
        private Label labelLe;
        private CompositeByteCtl PageNumberField;
        private CompositeByteCtl LeField;
        #endregion

        #region Constructor
        public IccSelectPageCtl()
        {
            InitializeComponent();
            // Localization runs after InitializeComponent, so the labels and fields it works on
            // already exist.
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Methods (override SmartCommandCtl)
        public override void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames)
        {
            var localSmartCommand = (IccSelectPage) smartCommand;

            PageNumberField.FillUi(localSmartCommand.PageNumber, fieldNames);
            LeField.FillUi(localSmartCommand.Le, fieldNames);
            // The base call comes last and fills the inherited response fields that ReadUi later
            // passes to ResponseUi.Read.
            base.FillUi(smartCommand, fieldNames);
        }

        /// <summary>
        /// Fields are read in order; the first that fails shows its message and null is returned.
        /// </summary>
        public override SmartCommand.SmartCommand ReadUi()
        {
            // Values go into a new command, not into the one that was passed to FillUi.
            var smartCommand = new IccSelectPage();

            try
            {
                PageNumberField.ReadUi(smartCommand.PageNumber);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The Page Number data is invalid".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                LeField.ReadUi(smartCommand.Le);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The Le data configuration is not valid.".Translate());
                e.HandleException();
                return null;
            }

            // The parameters are set by this point. ResponseUi.Read adds the response fields and
            // returns this same command, or null after showing its own message.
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
        /// PageNumberField spans rows 0 and 1 with its header row on, so the header lines up with
        /// row 0 and its input sits beside the Page Number label in row 1. LeField sits in row 2
        /// without a header. The response box is moved to y 122, just under the 122-high parameters
        /// box.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            labelPageNumber = new Label();
            labelLe = new Label();
            PageNumberField = new CompositeByteCtl();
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
            tableLayoutPanel1.Controls.Add(PageNumberField, 1, 0);
            tableLayoutPanel1.Controls.Add(labelPageNumber, 0, 1);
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
            // labelPageNumber
            // 
            labelPageNumber.Anchor = AnchorStyles.Left;
            labelPageNumber.AutoSize = true;
            labelPageNumber.Name = "labelPageNumber";
            labelPageNumber.TabIndex = 0;
            labelPageNumber.Text = "Page Number";
            // 
            // labelLe
            // 
            labelLe.Anchor = AnchorStyles.Left;
            labelLe.AutoSize = true;
            labelLe.Name = "labelLe";
            labelLe.TabIndex = 2;
            labelLe.Text = "Buffer Length";
            // 
            // PageNumberField
            // 
            PageNumberField.AutoSize = true;
            PageNumberField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            PageNumberField.Margin = new Padding(0);
            PageNumberField.Name = "PageNumberField";
            PageNumberField.OnlyDatabase = false;
            tableLayoutPanel1.SetRowSpan(PageNumberField, 2);
            PageNumberField.ShowHeaderRow = true;
            PageNumberField.Size = new Size(399, 53);
            PageNumberField.TabIndex = 1;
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
            // IccSelectPageCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "IccSelectPageCtl";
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
