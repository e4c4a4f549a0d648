namespace Dalladex.Encoder.Application
{
    partial class SmartCommandListForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartCommandListForm));
            this.groupBoxDevices = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.labelEncoderName = new System.Windows.Forms.Label();
            this.comboBoxEncoder = new System.Windows.Forms.ComboBox();
            this.labelShareMode = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxShareMode = new System.Windows.Forms.ComboBox();
            this.comboBoxProtocolType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.labelEncoder = new System.Windows.Forms.Label();
            this.groupBoxSmartCommandList = new System.Windows.Forms.GroupBox();
            this.buttonAddCommand = new System.Windows.Forms.Button();
            this.tableLayoutPanelList = new System.Windows.Forms.TableLayoutPanel();
            this.labelCommand = new System.Windows.Forms.LinkLabel();
            this.buttonDeleteCommand = new System.Windows.Forms.Button();
            this.groupBoxDevices.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxSmartCommandList.SuspendLayout();
            this.tableLayoutPanelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxDevices
            // 
            this.groupBoxDevices.AutoSize = true;
            this.groupBoxDevices.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxDevices.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxDevices.Location = new System.Drawing.Point(5, 5);
            this.groupBoxDevices.Name = "groupBoxDevices";
            this.groupBoxDevices.Padding = new System.Windows.Forms.Padding(0);
            this.groupBoxDevices.Size = new System.Drawing.Size(394, 158);
            this.groupBoxDevices.TabIndex = 1;
            this.groupBoxDevices.TabStop = false;
            this.groupBoxDevices.Text = "Connection";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelEncoderName, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.comboBoxEncoder, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelShareMode, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.comboBoxShareMode, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.comboBoxProtocolType, 1, 3);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(14, 21);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(366, 121);
            this.tableLayoutPanel2.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 99);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Protocol Type";
            // 
            // labelEncoderName
            // 
            this.labelEncoderName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelEncoderName.AutoSize = true;
            this.labelEncoderName.Location = new System.Drawing.Point(3, 38);
            this.labelEncoderName.Name = "labelEncoderName";
            this.labelEncoderName.Size = new System.Drawing.Size(47, 13);
            this.labelEncoderName.TabIndex = 1;
            this.labelEncoderName.Text = "Encoder";
            // 
            // comboBoxEncoder
            // 
            this.comboBoxEncoder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEncoder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEncoder.Location = new System.Drawing.Point(88, 33);
            this.comboBoxEncoder.Name = "comboBoxEncoder";
            this.comboBoxEncoder.Size = new System.Drawing.Size(276, 21);
            this.comboBoxEncoder.TabIndex = 2;
            // 
            // labelShareMode
            // 
            this.labelShareMode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelShareMode.AutoSize = true;
            this.labelShareMode.Location = new System.Drawing.Point(3, 68);
            this.labelShareMode.Name = "labelShareMode";
            this.labelShareMode.Size = new System.Drawing.Size(65, 13);
            this.labelShareMode.TabIndex = 3;
            this.labelShareMode.Text = "Share Mode";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this.label4, 2);
            this.label4.Location = new System.Drawing.Point(3, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(231, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Configure the encoder and connection settings.";
            // 
            // comboBoxShareMode
            // 
            this.comboBoxShareMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShareMode.Location = new System.Drawing.Point(88, 63);
            this.comboBoxShareMode.Name = "comboBoxShareMode";
            this.comboBoxShareMode.Size = new System.Drawing.Size(100, 21);
            this.comboBoxShareMode.TabIndex = 4;
            // 
            // comboBoxProtocolType
            // 
            this.comboBoxProtocolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProtocolType.Location = new System.Drawing.Point(88, 93);
            this.comboBoxProtocolType.Name = "comboBoxProtocolType";
            this.comboBoxProtocolType.Size = new System.Drawing.Size(100, 21);
            this.comboBoxProtocolType.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-118, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(181, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Select your printer and encoder type.";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22.13115F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 77.86885F));
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelEncoder, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 26);
            this.label3.TabIndex = 2;
            this.label3.Text = "Encoder";
            // 
            // labelEncoder
            // 
            this.labelEncoder.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelEncoder.AutoSize = true;
            this.labelEncoder.Location = new System.Drawing.Point(3, 3);
            this.labelEncoder.Name = "labelEncoder";
            this.labelEncoder.Size = new System.Drawing.Size(37, 13);
            this.labelEncoder.TabIndex = 0;
            this.labelEncoder.Text = "Printer";
            // 
            // groupBoxSmartCommandList
            // 
            this.groupBoxSmartCommandList.Controls.Add(this.buttonAddCommand);
            this.groupBoxSmartCommandList.Controls.Add(this.tableLayoutPanelList);
            this.groupBoxSmartCommandList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxSmartCommandList.Location = new System.Drawing.Point(5, 163);
            this.groupBoxSmartCommandList.Name = "groupBoxSmartCommandList";
            this.groupBoxSmartCommandList.Padding = new System.Windows.Forms.Padding(0);
            this.groupBoxSmartCommandList.Size = new System.Drawing.Size(394, 235);
            this.groupBoxSmartCommandList.TabIndex = 2;
            this.groupBoxSmartCommandList.TabStop = false;
            this.groupBoxSmartCommandList.Text = "Command List";
            // 
            // buttonAddCommand
            // 
            this.buttonAddCommand.Location = new System.Drawing.Point(16, 200);
            this.buttonAddCommand.Name = "buttonAddCommand";
            this.buttonAddCommand.Size = new System.Drawing.Size(114, 25);
            this.buttonAddCommand.TabIndex = 0;
            this.buttonAddCommand.Text = "Add Command";
            this.buttonAddCommand.UseVisualStyleBackColor = true;
            this.buttonAddCommand.Click += new System.EventHandler(this.ButtonAddCommandClick);
            // 
            // tableLayoutPanelList
            // 
            this.tableLayoutPanelList.AutoScroll = true;
            this.tableLayoutPanelList.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanelList.ColumnCount = 2;
            this.tableLayoutPanelList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tableLayoutPanelList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanelList.Controls.Add(this.labelCommand, 0, 0);
            this.tableLayoutPanelList.Controls.Add(this.buttonDeleteCommand, 1, 0);
            this.tableLayoutPanelList.Location = new System.Drawing.Point(16, 20);
            this.tableLayoutPanelList.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelList.MaximumSize = new System.Drawing.Size(363, 170);
            this.tableLayoutPanelList.MinimumSize = new System.Drawing.Size(0, 170);
            this.tableLayoutPanelList.Name = "tableLayoutPanelList";
            this.tableLayoutPanelList.RowCount = 1;
            this.tableLayoutPanelList.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelList.Size = new System.Drawing.Size(363, 170);
            this.tableLayoutPanelList.TabIndex = 8;
            this.tableLayoutPanelList.Resize += new System.EventHandler(this.TableLayoutPanelListResize);
            // 
            // labelCommand
            // 
            this.labelCommand.Location = new System.Drawing.Point(4, 4);
            this.labelCommand.Margin = new System.Windows.Forms.Padding(3);
            this.labelCommand.Name = "labelCommand";
            this.labelCommand.Padding = new System.Windows.Forms.Padding(3);
            this.labelCommand.Size = new System.Drawing.Size(294, 20);
            this.labelCommand.TabIndex = 0;
            this.labelCommand.TabStop = true;
            this.labelCommand.Text = "Command";
            // 
            // buttonDeleteCommand
            // 
            this.buttonDeleteCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDeleteCommand.Location = new System.Drawing.Point(311, 4);
            this.buttonDeleteCommand.Name = "buttonDeleteCommand";
            this.buttonDeleteCommand.Size = new System.Drawing.Size(48, 24);
            this.buttonDeleteCommand.TabIndex = 1;
            this.buttonDeleteCommand.Text = "X";
            this.buttonDeleteCommand.UseVisualStyleBackColor = true;
            // 
            // SmartCommandListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(404, 435);
            this.Controls.Add(this.groupBoxDevices);
            this.Controls.Add(this.groupBoxSmartCommandList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SmartCommandListForm";
            this.Text = "Dalladex Encoder";
            this.Controls.SetChildIndex(this.groupBoxSmartCommandList, 0);
            this.Controls.SetChildIndex(this.groupBoxDevices, 0);
            this.groupBoxDevices.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxSmartCommandList.ResumeLayout(false);
            this.tableLayoutPanelList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxDevices;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelEncoder;
        private System.Windows.Forms.GroupBox groupBoxSmartCommandList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelList;
        private System.Windows.Forms.Button buttonDeleteCommand;
        private System.Windows.Forms.LinkLabel labelCommand;
        private System.Windows.Forms.Label labelEncoderName;
        private System.Windows.Forms.ComboBox comboBoxEncoder;
        private System.Windows.Forms.Button buttonAddCommand;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelShareMode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxShareMode;
        private System.Windows.Forms.ComboBox comboBoxProtocolType;
    }
}
