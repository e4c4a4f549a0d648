namespace Dalladex.Encoder.MifareCommandControls
{
    public partial class MccGeneralAuthenticateCtl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelKeyLocation = new System.Windows.Forms.Label();
            this.labelBlockNumber = new System.Windows.Forms.Label();
            this.labelKeyIndex = new System.Windows.Forms.Label();
            this.BlockNumberField = new Dalladex.Encoder.SmartCommandControls.CompositeByteCtl();
            this.KeyLocationField = new Dalladex.Encoder.SmartCommandControls.CompositeByteCtl();
            this.KeyIndexField = new Dalladex.Encoder.SmartCommandControls.CompositeByteCtl();
            this.groupBoxParameters.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxResponseData
            // 
            this.groupBoxResponseData.Location = new System.Drawing.Point(0, 152);
            // 
            // groupBoxParameters
            // 
            this.groupBoxParameters.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxParameters.Size = new System.Drawing.Size(505, 152);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelKeyLocation, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelBlockNumber, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelKeyIndex, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.BlockNumberField, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.KeyLocationField, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.KeyIndexField, 1, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(484, 113);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // labelKeyLocation
            // 
            this.labelKeyLocation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelKeyLocation.AutoSize = true;
            this.labelKeyLocation.Location = new System.Drawing.Point(3, 61);
            this.labelKeyLocation.Name = "labelKeyLocation";
            this.labelKeyLocation.Size = new System.Drawing.Size(69, 13);
            this.labelKeyLocation.TabIndex = 3;
            this.labelKeyLocation.Text = "Key Location";
            // 
            // labelBlockNumber
            // 
            this.labelBlockNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelBlockNumber.AutoSize = true;
            this.labelBlockNumber.Location = new System.Drawing.Point(3, 31);
            this.labelBlockNumber.Name = "labelBlockNumber";
            this.labelBlockNumber.Size = new System.Drawing.Size(74, 13);
            this.labelBlockNumber.TabIndex = 1;
            this.labelBlockNumber.Text = "Block Number";
            // 
            // labelKeyIndex
            // 
            this.labelKeyIndex.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelKeyIndex.AutoSize = true;
            this.labelKeyIndex.Location = new System.Drawing.Point(3, 91);
            this.labelKeyIndex.Name = "labelKeyIndex";
            this.labelKeyIndex.Size = new System.Drawing.Size(54, 13);
            this.labelKeyIndex.TabIndex = 5;
            this.labelKeyIndex.Text = "Key Index";
            // 
            // BlockNumberField
            // 
            this.BlockNumberField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.BlockNumberField.AutoSize = true;
            this.BlockNumberField.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BlockNumberField.Location = new System.Drawing.Point(85, 0);
            this.BlockNumberField.Margin = new System.Windows.Forms.Padding(0);
            this.BlockNumberField.Name = "BlockNumberField";
            this.BlockNumberField.OnlyDatabase = false;
            this.tableLayoutPanel1.SetRowSpan(this.BlockNumberField, 2);
            this.BlockNumberField.ShowHeaderRow = true;
            this.BlockNumberField.Size = new System.Drawing.Size(399, 53);
            this.BlockNumberField.TabIndex = 8;
            // 
            // KeyLocationField
            // 
            this.KeyLocationField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.KeyLocationField.AutoSize = true;
            this.KeyLocationField.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.KeyLocationField.Location = new System.Drawing.Point(85, 53);
            this.KeyLocationField.Margin = new System.Windows.Forms.Padding(0);
            this.KeyLocationField.Name = "KeyLocationField";
            this.KeyLocationField.OnlyDatabase = false;
            this.KeyLocationField.ShowHeaderRow = false;
            this.KeyLocationField.Size = new System.Drawing.Size(399, 30);
            this.KeyLocationField.TabIndex = 11;
            // 
            // KeyIndexField
            // 
            this.KeyIndexField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.KeyIndexField.AutoSize = true;
            this.KeyIndexField.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.KeyIndexField.Location = new System.Drawing.Point(85, 83);
            this.KeyIndexField.Margin = new System.Windows.Forms.Padding(0);
            this.KeyIndexField.Name = "KeyIndexField";
            this.KeyIndexField.OnlyDatabase = false;
            this.KeyIndexField.ShowHeaderRow = false;
            this.KeyIndexField.Size = new System.Drawing.Size(399, 30);
            this.KeyIndexField.TabIndex = 12;
            // 
            // MccGeneralAuthenticateCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MccGeneralAuthenticateCtl";
            this.Size = new System.Drawing.Size(505, 307);
            this.groupBoxParameters.ResumeLayout(false);
            this.groupBoxParameters.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelKeyLocation;
        private System.Windows.Forms.Label labelBlockNumber;
        private System.Windows.Forms.Label labelKeyIndex;
        private SmartCommandControls.CompositeByteCtl BlockNumberField;
        private SmartCommandControls.CompositeByteCtl KeyLocationField;
        private SmartCommandControls.CompositeByteCtl KeyIndexField;
    }
}
