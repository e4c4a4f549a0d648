/*
 * Edits an MccLoadKey smart command in three fields: key location, key index and key value. FillUi
 * shows an existing command's values. ReadUi builds a new MccLoadKey from the fields and returns
 * null at the first field that fails.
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
    /// Editor panel for an MccLoadKey command: the key location and index in the reader, and the key value.
    /// </summary>
    public class MccLoadKeyCtl : SmartCommandControls.SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelKeyLocation;
        private Label labelKeyIndex;
        private Label labelKeyValue;
        /// <summary>
        /// In ReadUi, each Composite control writes its input into the matching value object of the
        /// new command.
        /// </summary>
        private CompositeByteCtl KeyLocationField;
        private CompositeByteCtl KeyIndexField;
        private CompositeByteArrayCtl KeyValueField;
        #endregion

        #region Constructor
        public MccLoadKeyCtl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Methods (override SmartCommandCtl)
        public override void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames)
        {
            // A direct cast: passing any other SmartCommand type throws InvalidCastException.
            var localSmartCommand = (MccLoadKey) smartCommand;

            KeyLocationField.FillUi(localSmartCommand.KeyLocation, fieldNames);
            KeyIndexField.FillUi(localSmartCommand.KeyIndex, fieldNames);
            KeyValueField.FillUi(localSmartCommand.KeyValue, fieldNames);
        }

        /// <summary>
        /// Fields are read in order; the first that fails shows its message and null is returned.
        /// </summary>
        public override SmartCommand.SmartCommand ReadUi()
        {
            // A fresh command on each call, so a failed read changes no command that FillUi was
            // given.
            var smartCommand = new MccLoadKey();

            try
            {
                KeyLocationField.ReadUi(smartCommand.KeyLocation);
            }
            catch (Exception e)
            {
                // Each message names the field at fault, and the exception is also passed to
                // HandleException.
                MessageServices.ShowMessages("The key location is not valid. Please enter a valid number.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                KeyIndexField.ReadUi(smartCommand.KeyIndex);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The key index is not valid. Please enter a valid number.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                KeyValueField.ReadUi(smartCommand.KeyValue);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The key value is not valid. Please enter valid data.".Translate());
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
        /// groupBoxParameters belongs to the SmartCommandCtl base. The key location field shows the
        /// header row and spans rows 0 and 1 (53 px tall, against 30 px for the others). Its label
        /// therefore sits in row 1 beside the field's lower part, and the other labels line up with
        /// their fields in rows 2 and 3.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            labelKeyLocation = new Label();
            labelKeyIndex = new Label();
            labelKeyValue = new Label();
            KeyLocationField = new CompositeByteCtl();
            KeyIndexField = new CompositeByteCtl();
            KeyValueField = new CompositeByteArrayCtl();
            groupBoxParameters.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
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
            tableLayoutPanel1.Controls.Add(KeyLocationField, 1, 0);
            tableLayoutPanel1.Controls.Add(labelKeyLocation, 0, 1);
            tableLayoutPanel1.Controls.Add(labelKeyIndex, 0, 2);
            tableLayoutPanel1.Controls.Add(KeyIndexField, 1, 2);
            tableLayoutPanel1.Controls.Add(labelKeyValue, 0, 3);
            tableLayoutPanel1.Controls.Add(KeyValueField, 1, 3);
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
            // labelKeyLocation
            // 
            labelKeyLocation.Anchor = AnchorStyles.Left;
            labelKeyLocation.AutoSize = true;
            labelKeyLocation.Name = "labelKeyLocation";
            labelKeyLocation.TabIndex = 0;
            labelKeyLocation.Text = "Key Location";
            // 
            // labelKeyIndex
            // 
            labelKeyIndex.Anchor = AnchorStyles.Left;
            labelKeyIndex.AutoSize = true;
            labelKeyIndex.Name = "labelKeyIndex";
            labelKeyIndex.TabIndex = 2;
            labelKeyIndex.Text = "Key Index";
            // 
            // labelKeyValue
            // 
            labelKeyValue.Anchor = AnchorStyles.Left;
            labelKeyValue.AutoSize = true;
            labelKeyValue.Name = "labelKeyValue";
            labelKeyValue.TabIndex = 4;
            labelKeyValue.Text = "Key Value";
            // 
            // KeyLocationField
            // 
            KeyLocationField.AutoSize = true;
            KeyLocationField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            KeyLocationField.Margin = new Padding(0);
            KeyLocationField.Name = "KeyLocationField";
            KeyLocationField.OnlyDatabase = false;
            tableLayoutPanel1.SetRowSpan(KeyLocationField, 2);
            KeyLocationField.ShowHeaderRow = true;
            KeyLocationField.Size = new Size(399, 53);
            KeyLocationField.TabIndex = 1;
            // 
            // KeyIndexField
            // 
            KeyIndexField.AutoSize = true;
            KeyIndexField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            KeyIndexField.Margin = new Padding(0);
            KeyIndexField.Name = "KeyIndexField";
            KeyIndexField.OnlyDatabase = false;
            KeyIndexField.ShowHeaderRow = false;
            KeyIndexField.Size = new Size(399, 30);
            KeyIndexField.TabIndex = 3;
            // 
            // KeyValueField
            // 
            KeyValueField.AutoSize = true;
            KeyValueField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            KeyValueField.Margin = new Padding(0);
            KeyValueField.Name = "KeyValueField";
            KeyValueField.OnlyDatabase = false;
            KeyValueField.ShowHeaderRow = false;
            KeyValueField.Size = new Size(399, 30);
            KeyValueField.TabIndex = 5;
            // 
            // MccLoadKeyCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "MccLoadKeyCtl";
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
