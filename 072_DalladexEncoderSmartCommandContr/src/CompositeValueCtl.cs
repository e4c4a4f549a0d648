using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Dalladex.Encoder.DataObjects;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.SmartCommandControls {
    /// <summary>
    /// Editor of one composite value (004): its source, a fixed value or a record field, the value or the field,
    /// the format of the data and, for a value saved to the record, whether it is assigned or appended. T is the
    /// value's raw type: byte for CompositeByte, byte[] for CompositeByteArray.
    /// </summary>
    public class CompositeValueCtl<T> : UserControl {
        private bool _onlyDatabase;
        private bool _showHeaderRow = true;

        #region constructor
        public CompositeValueCtl() {
            InitializeComponent();
            this.LocalizeControl();

            // Indexed by CompositeValueType and UpdateMethod.
            this.comboBoxValueType.Items.AddRange(new object[] { "Fixed Value".Translate(), "Record Field".Translate() });
            this.comboBoxUpdateMethod.Items.AddRange(new object[] { "Assign".Translate(), "Append".Translate() });
            this.comboBoxValueType.SelectedIndex = (int)CompositeValueType.Fixed;
            this.comboBoxUpdateMethod.SelectedIndex = (int)UpdateMethod.Assign;

            this.toolTip.SetToolTip(this.comboBoxValueType, Common.Localization.ValueTypesComboToolTip.Translate());
            this.toolTip.SetToolTip(this.textBoxFixedValue, Common.Localization.FixedValueTextToolTip.Translate());
            this.toolTip.SetToolTip(this.comboBoxField, Common.Localization.DatabaseFieldComboToolTip.Translate());
            this.toolTip.SetToolTip(this.comboBoxDataType, Common.Localization.DataTypesComboToolTip.Translate());
            this.toolTip.SetToolTip(this.comboBoxUpdateMethod, Common.Localization.UpdateMethodsComboToolTip.Translate());
        }
        #endregion constructor

        #region properties
        /// <summary>
        /// The value can only be a record field (a response saved to the record): no fixed value is offered, and
        /// the update method is shown.
        /// </summary>
        [DefaultValue(false)]
        public bool OnlyDatabase {
            get { return _onlyDatabase; }
            set {
                _onlyDatabase = value;
                if (value) { this.comboBoxValueType.SelectedIndex = (int)CompositeValueType.Database; }
                this.comboBoxValueType.Enabled = !value;
                this.comboBoxUpdateMethod.Visible = value;
                this.labelUpdateMethod.Visible = value && _showHeaderRow;
                if (value) { this.toolTip.SetToolTip(this.comboBoxField, Common.Localization.ResponseDataToolTip.Translate()); }
            }
        }

        /// <summary>
        /// Whether the captions of the columns are shown above the fields.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowHeaderRow {
            get { return _showHeaderRow; }
            set {
                _showHeaderRow = value;
                this.labelValueType.Visible = value;
                this.labelValue.Visible = value;
                this.labelDataType.Visible = value;
                this.labelUpdateMethod.Visible = value && _onlyDatabase;
            }
        }
        #endregion properties

        #region CommandUi methods
        /// <summary>
        /// Shows the value. fieldNames are the record fields offered; a record field the value takes that is not
        /// among them is offered too, so it is kept. dataTypes are the formats offered, by default the value's own.
        /// </summary>
        public void FillUi(CompositeValue<T> value, List<string> fieldNames, ArrayList dataTypes = null) {
            this.comboBoxField.Items.Clear();
            if (fieldNames != null) {
                foreach (string fieldName in fieldNames) { this.comboBoxField.Items.Add(fieldName); }
            }
            // FieldName names a record field only when that is the source.
            string fieldNameShown = value.ValueType == CompositeValueType.Database ? value.FieldName : null;
            if (!string.IsNullOrEmpty(fieldNameShown) && !this.comboBoxField.Items.Contains(fieldNameShown)) {
                this.comboBoxField.Items.Add(fieldNameShown);
            }
            this.comboBoxField.SelectedItem = fieldNameShown;

            this.comboBoxDataType.Items.Clear();
            foreach (object dataType in dataTypes ?? value.GetSupportedDataTypes()) { this.comboBoxDataType.Items.Add(dataType); }
            this.comboBoxDataType.SelectedItem = value.DataType;
            if (this.comboBoxDataType.SelectedIndex < 0 && this.comboBoxDataType.Items.Count > 0) {
                this.comboBoxDataType.SelectedIndex = 0;
            }

            this.textBoxFixedValue.Text = value.FixedString;
            this.comboBoxValueType.SelectedIndex = (int)(_onlyDatabase ? CompositeValueType.Database : value.ValueType);
            this.comboBoxUpdateMethod.SelectedIndex = (int)value.UpdateMethod;
        }

        /// <summary>
        /// Writes what the fields show into target. Throws, leaving target as it was, when the fixed value does not
        /// fit the format or when a record field is the source and none is chosen. A response may have none: its
        /// source stays as it was, and it is saved to no record field.
        /// </summary>
        public void ReadUi(CompositeValue<T> target) {
            var valueType = _onlyDatabase ? CompositeValueType.Database : (CompositeValueType)this.comboBoxValueType.SelectedIndex;
            var dataType = this.comboBoxDataType.SelectedItem is DataType ? (DataType)this.comboBoxDataType.SelectedItem : target.DataType;
            var fixedString = this.textBoxFixedValue.Text.Trim();
            var fieldName = this.comboBoxField.SelectedItem as string;

            if (valueType == CompositeValueType.Fixed) {
                CheckFixedString(fixedString, dataType);
            }
            else if (fieldName == null && !_onlyDatabase) {
                throw new FormatException("No record field is chosen.");
            }

            target.DataType = dataType;
            if (valueType == CompositeValueType.Fixed) {
                target.ValueType = valueType;
                target.FixedString = fixedString;
            }
            else if (fieldName != null) {
                target.ValueType = valueType;
                target.FieldName = fieldName;
            }
            if (_onlyDatabase) {
                target.UpdateMethod = (UpdateMethod)this.comboBoxUpdateMethod.SelectedIndex;
            }
        }

        /// <summary>
        /// Throws when text is no fixed value of the given format. The value classes themselves turn bad text into
        /// zero or nothing, so the panels check it here.
        /// </summary>
        protected virtual void CheckFixedString(string text, DataType dataType) {
        }
        #endregion CommandUi methods

        #region control management
        private void ComboBoxValueTypeSelectedIndexChanged(object sender, EventArgs e) {
            bool isFixed = this.comboBoxValueType.SelectedIndex == (int)CompositeValueType.Fixed;
            this.textBoxFixedValue.Visible = isFixed;
            this.comboBoxField.Visible = !isFixed;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.labelValueType = new Label();
            this.labelValue = new Label();
            this.labelDataType = new Label();
            this.labelUpdateMethod = new Label();
            this.comboBoxValueType = new ComboBox();
            this.panelValue = new Panel();
            this.textBoxFixedValue = new TextBox();
            this.comboBoxField = new ComboBox();
            this.comboBoxDataType = new ComboBox();
            this.comboBoxUpdateMethod = new ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelValue.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanel1: the captions in row 0, the fields in row 1.
            //
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 74F));
            this.tableLayoutPanel1.Controls.Add(this.labelValueType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDataType, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelUpdateMethod, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxValueType, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxDataType, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxUpdateMethod, 3, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.TabIndex = 0;
            //
            // labelValueType
            //
            this.labelValueType.AutoSize = true;
            this.labelValueType.Name = "labelValueType";
            this.labelValueType.Text = "Source";
            //
            // labelValue
            //
            this.labelValue.AutoSize = true;
            this.labelValue.Name = "labelValue";
            this.labelValue.Text = "Value";
            //
            // labelDataType
            //
            this.labelDataType.AutoSize = true;
            this.labelDataType.Name = "labelDataType";
            this.labelDataType.Text = "Format";
            //
            // labelUpdateMethod
            //
            this.labelUpdateMethod.AutoSize = true;
            this.labelUpdateMethod.Name = "labelUpdateMethod";
            this.labelUpdateMethod.Text = "Update";
            this.labelUpdateMethod.Visible = false;
            //
            // comboBoxValueType
            //
            this.comboBoxValueType.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxValueType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxValueType.Name = "comboBoxValueType";
            this.comboBoxValueType.TabIndex = 0;
            this.comboBoxValueType.SelectedIndexChanged += new EventHandler(this.ComboBoxValueTypeSelectedIndexChanged);
            //
            // panelValue: the fixed value or the record field, whichever the source is.
            //
            this.panelValue.Controls.Add(this.textBoxFixedValue);
            this.panelValue.Controls.Add(this.comboBoxField);
            this.panelValue.Dock = DockStyle.Fill;
            this.panelValue.Name = "panelValue";
            this.panelValue.TabIndex = 1;
            //
            // textBoxFixedValue
            //
            this.textBoxFixedValue.Dock = DockStyle.Top;
            this.textBoxFixedValue.Name = "textBoxFixedValue";
            this.textBoxFixedValue.TabIndex = 0;
            //
            // comboBoxField
            //
            this.comboBoxField.Dock = DockStyle.Top;
            this.comboBoxField.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxField.Name = "comboBoxField";
            this.comboBoxField.TabIndex = 1;
            this.comboBoxField.Visible = false;
            //
            // comboBoxDataType
            //
            this.comboBoxDataType.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDataType.Name = "comboBoxDataType";
            this.comboBoxDataType.TabIndex = 2;
            //
            // comboBoxUpdateMethod
            //
            this.comboBoxUpdateMethod.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxUpdateMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxUpdateMethod.Name = "comboBoxUpdateMethod";
            this.comboBoxUpdateMethod.TabIndex = 3;
            this.comboBoxUpdateMethod.Visible = false;
            //
            // CompositeValueCtl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new Padding(0);
            this.Name = "CompositeValueCtl";
            this.Size = new System.Drawing.Size(399, 53);
            this.panelValue.ResumeLayout(false);
            this.panelValue.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion control management

        #region control fields
        private IContainer components;
        private ToolTip toolTip;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelValueType;
        private Label labelValue;
        private Label labelDataType;
        private Label labelUpdateMethod;
        private ComboBox comboBoxValueType;
        private Panel panelValue;
        private TextBox textBoxFixedValue;
        private ComboBox comboBoxField;
        private ComboBox comboBoxDataType;
        private ComboBox comboBoxUpdateMethod;
        #endregion control fields
    }
}
