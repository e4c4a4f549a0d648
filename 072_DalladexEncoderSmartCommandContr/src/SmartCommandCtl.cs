/*
 * Gives each command's parameter panel a shared response section. A derived panel fills
 * groupBoxParameters and overrides FillUi and ReadUi, and calls this FillUi for the response
 * values. The response editor only takes a record field, while the offset and length can each be a
 * fixed byte or a record field. The response group stays hidden until ShowResponseUi is set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.SmartCommandControls {
    /// <summary>
    /// Base of the parameter panels that 064's SmartCommandPropertiesDialog shows for a command. A panel lays its
    /// own fields out in groupBoxParameters; the record field that takes the card's response, with its offset and
    /// length, is laid out here in groupBoxResponseData, which is shown only when ShowResponseUi is set.
    /// </summary>
    public class SmartCommandCtl : UserControl {
        private bool _showResponseUi;

        #region constructor
        public SmartCommandCtl() {
            InitializeComponent();
            this.LocalizeControl();
        }
        #endregion constructor

        /// <summary>
        /// Whether the response group is shown; the panels of commands that return data set it.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowResponseUi {
            get { return _showResponseUi; }
            set {
                _showResponseUi = value;
                this.groupBoxResponseData.Visible = value;
            }
        }

        #region CommandUi methods
        /// <summary>
        /// Shows the command's values; fieldNames are the record fields a value can be taken from or saved to.
        /// This base shows the response fields only.
        /// </summary>
        public virtual void FillUi(SmartCommand.SmartCommand smartCommand, List<string> fieldNames) {
            // smartCommand must not be null. All three editors are offered the same fieldNames;
            // the response editor always shows the record field choice.
            ResponseDataField.FillUi(smartCommand.ResponseData, fieldNames);
            ResponseDataOffset.FillUi(smartCommand.ResponseDataOffset, fieldNames);
            ResponseDataLength.FillUi(smartCommand.ResponseDataLength, fieldNames);
        }

        /// <summary>
        /// A new command built from what the panel shows, or null when there is none. This base knows no command
        /// type and returns null.
        /// </summary>
        public virtual SmartCommand.SmartCommand ReadUi() {
            // Derived panels override this to build their own command; this base has no command
            // type to build.
            return null;
        }
        #endregion CommandUi methods

        #region control management
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ResponseDataField spans rows 0 and 1 with its own caption row in row 0, so its fields
        /// line up with labelResponseData in row 1; the offset and length editors hide their
        /// captions and sit in rows 2 and 3.
        /// </summary>
        private void InitializeComponent() {
            this.groupBoxParameters = new GroupBox();
            this.groupBoxResponseData = new GroupBox();
            this.tableLayoutPanelResponse = new TableLayoutPanel();
            this.labelResponseData = new Label();
            this.labelResponseDataOffset = new Label();
            this.labelResponseDataLength = new Label();
            this.ResponseDataField = new CompositeByteArrayCtl();
            this.ResponseDataOffset = new CompositeByteCtl();
            this.ResponseDataLength = new CompositeByteCtl();
            this.groupBoxResponseData.SuspendLayout();
            this.tableLayoutPanelResponse.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBoxParameters
            //
            this.groupBoxParameters.Location = new System.Drawing.Point(0, 0);
            this.groupBoxParameters.Name = "groupBoxParameters";
            this.groupBoxParameters.Size = new System.Drawing.Size(505, 152);
            this.groupBoxParameters.TabIndex = 0;
            this.groupBoxParameters.TabStop = false;
            this.groupBoxParameters.Text = "Parameters";
            //
            // groupBoxResponseData
            //
            this.groupBoxResponseData.Controls.Add(this.tableLayoutPanelResponse);
            this.groupBoxResponseData.Location = new System.Drawing.Point(0, 152);
            this.groupBoxResponseData.Name = "groupBoxResponseData";
            this.groupBoxResponseData.Size = new System.Drawing.Size(505, 155);
            this.groupBoxResponseData.TabIndex = 1;
            this.groupBoxResponseData.TabStop = false;
            this.groupBoxResponseData.Text = "Response Data";
            this.groupBoxResponseData.Visible = false;
            //
            // tableLayoutPanelResponse
            //
            this.tableLayoutPanelResponse.AutoSize = true;
            this.tableLayoutPanelResponse.ColumnCount = 2;
            this.tableLayoutPanelResponse.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85F));
            this.tableLayoutPanelResponse.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelResponse.Controls.Add(this.ResponseDataField, 1, 0);
            this.tableLayoutPanelResponse.Controls.Add(this.labelResponseData, 0, 1);
            this.tableLayoutPanelResponse.Controls.Add(this.labelResponseDataOffset, 0, 2);
            this.tableLayoutPanelResponse.Controls.Add(this.ResponseDataOffset, 1, 2);
            this.tableLayoutPanelResponse.Controls.Add(this.labelResponseDataLength, 0, 3);
            this.tableLayoutPanelResponse.Controls.Add(this.ResponseDataLength, 1, 3);
            this.tableLayoutPanelResponse.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanelResponse.Name = "tableLayoutPanelResponse";
            this.tableLayoutPanelResponse.RowCount = 4;
            this.tableLayoutPanelResponse.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelResponse.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelResponse.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelResponse.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelResponse.Size = new System.Drawing.Size(484, 113);
            this.tableLayoutPanelResponse.TabIndex = 0;
            //
            // ResponseDataField: the response is saved to a record field, so no fixed value is offered.
            //
            this.ResponseDataField.AutoSize = true;
            this.ResponseDataField.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ResponseDataField.Margin = new Padding(0);
            this.ResponseDataField.Name = "ResponseDataField";
            this.ResponseDataField.OnlyDatabase = true;
            this.tableLayoutPanelResponse.SetRowSpan(this.ResponseDataField, 2);
            this.ResponseDataField.ShowHeaderRow = true;
            this.ResponseDataField.Size = new System.Drawing.Size(399, 53);
            this.ResponseDataField.TabIndex = 1;
            //
            // labelResponseData
            //
            this.labelResponseData.Anchor = AnchorStyles.Left;
            this.labelResponseData.AutoSize = true;
            this.labelResponseData.Name = "labelResponseData";
            this.labelResponseData.TabIndex = 0;
            this.labelResponseData.Text = "Record Field";
            //
            // labelResponseDataOffset
            //
            this.labelResponseDataOffset.Anchor = AnchorStyles.Left;
            this.labelResponseDataOffset.AutoSize = true;
            this.labelResponseDataOffset.Name = "labelResponseDataOffset";
            this.labelResponseDataOffset.TabIndex = 2;
            this.labelResponseDataOffset.Text = "Offset";
            //
            // ResponseDataOffset
            //
            this.ResponseDataOffset.AutoSize = true;
            this.ResponseDataOffset.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ResponseDataOffset.Margin = new Padding(0);
            this.ResponseDataOffset.Name = "ResponseDataOffset";
            this.ResponseDataOffset.OnlyDatabase = false;
            this.ResponseDataOffset.ShowHeaderRow = false;
            this.ResponseDataOffset.Size = new System.Drawing.Size(399, 30);
            this.ResponseDataOffset.TabIndex = 3;
            //
            // labelResponseDataLength
            //
            this.labelResponseDataLength.Anchor = AnchorStyles.Left;
            this.labelResponseDataLength.AutoSize = true;
            this.labelResponseDataLength.Name = "labelResponseDataLength";
            this.labelResponseDataLength.TabIndex = 4;
            this.labelResponseDataLength.Text = "Length";
            //
            // ResponseDataLength
            //
            this.ResponseDataLength.AutoSize = true;
            this.ResponseDataLength.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ResponseDataLength.Margin = new Padding(0);
            this.ResponseDataLength.Name = "ResponseDataLength";
            this.ResponseDataLength.OnlyDatabase = false;
            this.ResponseDataLength.ShowHeaderRow = false;
            this.ResponseDataLength.Size = new System.Drawing.Size(399, 30);
            this.ResponseDataLength.TabIndex = 5;
            //
            // SmartCommandCtl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxResponseData);
            this.Controls.Add(this.groupBoxParameters);
            this.Name = "SmartCommandCtl";
            this.Size = new System.Drawing.Size(505, 307);
            this.tableLayoutPanelResponse.ResumeLayout(false);
            this.tableLayoutPanelResponse.PerformLayout();
            this.groupBoxResponseData.ResumeLayout(false);
            this.groupBoxResponseData.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion control management

        #region control fields
        private IContainer components;
        protected GroupBox groupBoxParameters;
        protected GroupBox groupBoxResponseData;
        private TableLayoutPanel tableLayoutPanelResponse;
        private Label labelResponseData;
        private Label labelResponseDataOffset;
        private Label labelResponseDataLength;
        /// <summary>
        /// Protected so a derived panel can call FillUi and ReadUi on these editors.
        /// </summary>
        protected CompositeByteArrayCtl ResponseDataField;
        protected CompositeByteCtl ResponseDataOffset;
        protected CompositeByteCtl ResponseDataLength;
        #endregion control fields
    }
}
