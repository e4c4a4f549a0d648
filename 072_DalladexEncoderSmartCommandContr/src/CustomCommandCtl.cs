/*
 * A user control for editing a custom card command made of Class, Instruction, P1, P2, Lc, Data
 * and Le values plus response-data settings. FillUi copies an existing command's values into one
 * child editor per value. ReadUi does the reverse: it gets a fresh command from the factory chosen
 * by the family code given at construction, then has each editor write into it. The parameterless
 * constructor leaves the family code at 0 and localizes the control instead.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Encoder.ProximityCardCommands;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.SmartCommand;

namespace Dalladex.Encoder.SmartCommandControls {
    public class CustomCommandCtl : SmartCommandCtl {
        /// <summary>
        /// Compared against the SmartCommandFamily values to choose a factory; it stays 0 when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly int _family;

        #region constructor
        /// <summary>
        /// Only this constructor runs the localization step; Localization.LoadObjects calls it.
        /// </summary>
        public CustomCommandCtl() {
            InitializeComponent();
            Dalladex.UiLocalization.UiLocalizationUtilities.LocalizeControl(this);
        }

        public CustomCommandCtl(int family) {
            InitializeComponent();
            _family = family;
        }
        #endregion constructor

        #region CommandUi methods
        public override void FillUi(SmartCommand.SmartCommand smartCommand,
            List<string> fieldNames)
        {
            // The cast throws InvalidCastException if the command is not a CustomCommand.
            CustomCommand command = (CustomCommand)smartCommand;

            ClassField.FillUi(command.Class, fieldNames);
            InstructionField.FillUi(command.Instruction, fieldNames);
            P1Field.FillUi(command.P1, fieldNames);
            P2Field.FillUi(command.P2, fieldNames);
            LcField.FillUi(command.Lc, fieldNames);
            DataField.FillUi(command.Data, fieldNames);
            LeField.FillUi(command.Le, fieldNames);
            ResponseDataField.FillUi(command.ResponseData, fieldNames);
            ResponseDataOffset.FillUi(command.ResponseDataOffset, fieldNames);
            ResponseDataLength.FillUi(command.ResponseDataLength, fieldNames);
        }

        public override SmartCommand.SmartCommand ReadUi() {
            // The family code must match one of the three known families, or no command is created
            // to read into.
            CustomCommand command = CreateNewCustomCommand();

            ClassField.ReadUi(command.Class);
            InstructionField.ReadUi(command.Instruction);
            P1Field.ReadUi(command.P1);
            P2Field.ReadUi(command.P2);
            LcField.ReadUi(command.Lc);
            DataField.ReadUi(command.Data);
            LeField.ReadUi(command.Le);
            ResponseDataField.ReadUi(command.ResponseData);
            ResponseDataOffset.ReadUi(command.ResponseDataOffset);
            ResponseDataLength.ReadUi(command.ResponseDataLength);

            return command;
        }

        private CustomCommand CreateNewCustomCommand() {
            CustomCommand command;
            // Proximity card, iClass and Mifare each get their own CustomCommand factory.
            switch (_family) {
                case (int)SmartCommand.SmartCommand.SmartCommandFamily.ProximityCard:
                    command = GenericProximityCardCommand.CreateCustomCommand();
                    break;
                case (int)SmartCommand.SmartCommand.SmartCommandFamily.IClass:
                    command = GenericIClassCommand.CreateCustomCommand();
                    break;
                case (int)SmartCommand.SmartCommand.SmartCommandFamily.Mifare:
                    command = MifareClassicCommand.CreateCustomCommand();
                    break;
                // Any other family code yields null.
                default:
                    command = null;
                    break;
            }

            return command;
        }
        #endregion CommandUi methods

        #region control management
        protected override void Dispose(bool disposing) {
            // Releases the designer component container, if one exists, before the base control is
            // disposed.
            if (disposing && (components != null))  { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column table with labels in column 0 (85 px) and editors in column 1.
        /// ClassField spans rows 0 and 1 and alone shows a header row. The other rows are 30 px
        /// high.
        /// </summary>
        private void InitializeComponent() {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.LabelLe = new Label();
            this.LeField = new CompositeByteCtl();
            this.labelLc = new Label();
            this.LcField = new CompositeByteCtl();
            this.labelData = new Label();
            this.P1Field = new CompositeByteCtl();
            this.labelInstruction = new Label();
            this.labelClass = new Label();
            this.labelP1 = new Label();
            this.InstructionField = new CompositeByteCtl();
            this.ClassField = new CompositeByteCtl();
            this.labelP2 = new Label();
            this.P2Field = new CompositeByteCtl();
            this.DataField = new CompositeByteArrayCtl();
            this.groupBoxParameters.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBoxResponseData
            //
            this.groupBoxResponseData.Location = new System.Drawing.Point(0, 272);
            //
            // groupBoxParameters
            //
            this.groupBoxParameters.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxParameters.Size = new System.Drawing.Size(505, 272);
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(
                new ColumnStyle(SizeType.Absolute, 85F));
            this.tableLayoutPanel1.ColumnStyles.Add(
                new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.LabelLe, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.LeField, 1, 7);
            //
            // LabelLe
            //
            this.LabelLe.Anchor = AnchorStyles.Left;
            this.LabelLe.AutoSize = true;
            this.LabelLe.Location = new System.Drawing.Point(3, 211);
            this.LabelLe.Name = "LabelLe";
            this.LabelLe.Size = new System.Drawing.Size(19, 13);
            this.LabelLe.TabIndex = 12;
            this.LabelLe.Text = "Le";
            //
            // LeField
            //
            this.LeField.AutoSize = true;
            this.LeField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.LeField.Location = new System.Drawing.Point(85, 203);
            this.LeField.Margin = new Padding(0);
            this.LeField.Name = "LeField";
            this.LeField.OnlyDatabase = false;
            this.LeField.ShowHeaderRow = false;
            this.LeField.Size = new System.Drawing.Size(399, 30);
            this.LeField.TabIndex = 13;
            this.tableLayoutPanel1.Controls.Add(this.labelLc, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.LcField, 1, 5);
            //
            // labelLc
            //
            this.labelLc.Anchor = AnchorStyles.Left;
            this.labelLc.AutoSize = true;
            this.labelLc.Location = new System.Drawing.Point(3, 151);
            this.labelLc.Name = "labelLc";
            this.labelLc.Size = new System.Drawing.Size(19, 13);
            this.labelLc.TabIndex = 8;
            this.labelLc.Text = "Lc";
            //
            // LcField
            //
            this.LcField.AutoSize = true;
            this.LcField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.LcField.Location = new System.Drawing.Point(85, 143);
            this.LcField.Margin = new Padding(0);
            this.LcField.Name = "LcField";
            this.LcField.OnlyDatabase = false;
            this.LcField.ShowHeaderRow = false;
            this.LcField.Size = new System.Drawing.Size(399, 30);
            this.LcField.TabIndex = 9;
            this.tableLayoutPanel1.Controls.Add(this.labelData, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.P1Field, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelInstruction, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelClass, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelP1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.InstructionField, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.ClassField, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelP2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.P2Field, 1, 4);
            //
            // labelData
            //
            this.labelData.Anchor = AnchorStyles.Left;
            this.labelData.AutoSize = true;
            this.labelData.Location = new System.Drawing.Point(3, 181);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(42, 13);
            this.labelData.TabIndex = 10;
            this.labelData.Text = "Data In";
            //
            // P1Field
            //
            this.P1Field.AutoSize = true;
            this.P1Field.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.P1Field.Location = new System.Drawing.Point(85, 83);
            this.P1Field.Margin = new Padding(0);
            this.P1Field.Name = "P1Field";
            this.P1Field.OnlyDatabase = false;
            this.P1Field.ShowHeaderRow = false;
            this.P1Field.Size = new System.Drawing.Size(399, 30);
            this.P1Field.TabIndex = 5;
            //
            // labelInstruction
            //
            this.labelInstruction.Anchor = AnchorStyles.Left;
            this.labelInstruction.AutoSize = true;
            this.labelInstruction.Location = new System.Drawing.Point(3, 61);
            this.labelInstruction.Name = "labelInstruction";
            this.labelInstruction.Size = new System.Drawing.Size(56, 13);
            this.labelInstruction.TabIndex = 2;
            this.labelInstruction.Text = "Instruction";
            //
            // labelClass
            //
            this.labelClass.Anchor = AnchorStyles.Left;
            this.labelClass.AutoSize = true;
            this.labelClass.Location = new System.Drawing.Point(3, 31);
            this.labelClass.Name = "labelClass";
            this.labelClass.Size = new System.Drawing.Size(32, 13);
            this.labelClass.TabIndex = 0;
            this.labelClass.Text = "Class";
            //
            // labelP1
            //
            this.labelP1.Anchor = AnchorStyles.Left;
            this.labelP1.AutoSize = true;
            this.labelP1.Location = new System.Drawing.Point(3, 91);
            this.labelP1.Name = "labelP1";
            this.labelP1.Size = new System.Drawing.Size(20, 13);
            this.labelP1.TabIndex = 4;
            this.labelP1.Text = "P1";
            //
            // InstructionField
            //
            this.InstructionField.AutoSize = true;
            this.InstructionField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.InstructionField.Location = new System.Drawing.Point(85, 53);
            this.InstructionField.Margin = new Padding(0);
            this.InstructionField.Name = "InstructionField";
            this.InstructionField.OnlyDatabase = false;
            this.InstructionField.ShowHeaderRow = false;
            this.InstructionField.Size = new System.Drawing.Size(399, 30);
            this.InstructionField.TabIndex = 3;
            //
            // ClassField
            //
            this.ClassField.AutoSize = true;
            this.ClassField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClassField.Location = new System.Drawing.Point(85, 0);
            this.ClassField.Margin = new Padding(0);
            this.ClassField.Name = "ClassField";
            this.ClassField.OnlyDatabase = false;
            this.tableLayoutPanel1.SetRowSpan(this.ClassField, 2);
            this.ClassField.ShowHeaderRow = true;
            this.ClassField.Size = new System.Drawing.Size(399, 53);
            this.ClassField.TabIndex = 1;
            //
            // labelP2
            //
            this.labelP2.Anchor = AnchorStyles.Left;
            this.labelP2.AutoSize = true;
            this.labelP2.Location = new System.Drawing.Point(3, 121);
            this.labelP2.Name = "labelP2";
            this.labelP2.Size = new System.Drawing.Size(20, 13);
            this.labelP2.TabIndex = 6;
            this.labelP2.Text = "P2";
            //
            // P2Field
            //
            this.P2Field.AutoSize = true;
            this.P2Field.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.P2Field.Location = new System.Drawing.Point(85, 113);
            this.P2Field.Margin = new Padding(0);
            this.P2Field.Name = "P2Field";
            this.P2Field.OnlyDatabase = false;
            this.P2Field.ShowHeaderRow = false;
            this.P2Field.Size = new System.Drawing.Size(399, 30);
            this.P2Field.TabIndex = 7;
            this.tableLayoutPanel1.Controls.Add(this.DataField, 1, 6);
            //
            // DataField
            //
            this.DataField.AutoSize = true;
            this.DataField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.DataField.Location = new System.Drawing.Point(85, 173);
            this.DataField.Margin = new Padding(0);
            this.DataField.Name = "DataField";
            this.DataField.OnlyDatabase = false;
            this.DataField.ShowHeaderRow = false;
            this.DataField.Size = new System.Drawing.Size(399, 30);
            this.DataField.TabIndex = 11;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute,30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(484, 233);
            this.tableLayoutPanel1.TabIndex = 8;
            //
            // CustomCommandCtl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "CustomCommandCtl";
            this.ShowResponseUi = true;
            this.Size = new System.Drawing.Size(505, 427);
            this.groupBoxParameters.ResumeLayout(false);
            this.groupBoxParameters.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion control management

        #region control fields
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label LabelLe;
        private CompositeByteCtl LeField;
        private Label labelLc;
        private CompositeByteCtl LcField;
        private Label labelData;
        private CompositeByteCtl P1Field;
        private Label labelInstruction;
        private Label labelClass;
        private Label labelP1;
        private CompositeByteCtl InstructionField;
        private CompositeByteCtl ClassField;
        private Label labelP2;
        private CompositeByteCtl P2Field;
        private CompositeByteArrayCtl DataField;
        #endregion control fields
    }
}
