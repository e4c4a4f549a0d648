using System;
using System.Windows.Forms;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Common.Views
{
    partial class VeldaVioConnectionView : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #region UI controls
        private Panel SelectorPanel;
        private ComboBox ConnectionTypeComboBox;
        private Label ConnectionTypeLabel;
        private Panel StandardDalladexDbConnectionPanel;
        private Panel NonStandardDalladexDbConnectionPanel;
        private Label ConnectionLabel;
        private Button ConfigureButton;
        private Label ConnectionTextLabel;
        private Label StandardHelpTextLabel;
        private LinkLabel ServerLoginLinkLabel;
        private ComboBox ServerAddressComboBox;
        private Label ServerAddressLabel;
        private Label TitleLabel;
        #endregion //UI controls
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
            this.SelectorPanel = new System.Windows.Forms.Panel();
            this.ConnectionTypeComboBox = new System.Windows.Forms.ComboBox();
            this.ConfigureButton = new System.Windows.Forms.Button();
            this.ConnectionTypeLabel = new System.Windows.Forms.Label();
            this.StandardDalladexDbConnectionPanel = new System.Windows.Forms.Panel();
            this.StandardHelpTextLabel = new System.Windows.Forms.Label();
            this.ServerLoginLinkLabel = new System.Windows.Forms.LinkLabel();
            this.ServerAddressComboBox = new System.Windows.Forms.ComboBox();
            this.ServerAddressLabel = new System.Windows.Forms.Label();
            this.NonStandardDalladexDbConnectionPanel = new System.Windows.Forms.Panel();
            this.ConnectionLabel = new System.Windows.Forms.Label();
            this.ConnectionTextLabel = new System.Windows.Forms.Label();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.SelectorPanel.SuspendLayout();
            this.StandardDalladexDbConnectionPanel.SuspendLayout();
            this.NonStandardDalladexDbConnectionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SelectorPanel
            // 
            this.SelectorPanel.Controls.Add(this.ConnectionTypeComboBox);
            this.SelectorPanel.Controls.Add(this.ConfigureButton);
            this.SelectorPanel.Controls.Add(this.ConnectionTypeLabel);
            this.SelectorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SelectorPanel.Location = new System.Drawing.Point(0, 24);
            this.SelectorPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.SelectorPanel.Name = "SelectorPanel";
            this.SelectorPanel.Size = new System.Drawing.Size(456, 32);
            this.SelectorPanel.TabIndex = 0;
            // 
            // ConnectionTypeComboBox
            // 
            this.ConnectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConnectionTypeComboBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConnectionTypeComboBox.FormattingEnabled = true;
            this.ConnectionTypeComboBox.Location = new System.Drawing.Point(126, 5);
            this.ConnectionTypeComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ConnectionTypeComboBox.Name = "ConnectionTypeComboBox";
            this.ConnectionTypeComboBox.Size = new System.Drawing.Size(240, 23);
            this.ConnectionTypeComboBox.TabIndex = 1;
            this.ConnectionTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.DestinationConnectionTypeComboBoxSelectedIndexChanged);
            // 
            // ConfigureButton
            // 
            this.ConfigureButton.Location = new System.Drawing.Point(372, 5);
            this.ConfigureButton.Margin = new System.Windows.Forms.Padding(0);
            this.ConfigureButton.Name = "ConfigureButton";
            this.ConfigureButton.Size = new System.Drawing.Size(80, 24);
            this.ConfigureButton.TabIndex = 2;
            this.ConfigureButton.Text = "configure";
            this.ConfigureButton.UseVisualStyleBackColor = true;
            this.ConfigureButton.Click += new System.EventHandler(this.NonStandardDalladexDbConnectionViewConfigLinkEvent);
            // 
            // ConnectionTypeLabel
            // 
            this.ConnectionTypeLabel.AutoSize = true;
            this.ConnectionTypeLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConnectionTypeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ConnectionTypeLabel.Location = new System.Drawing.Point(8, 9);
            this.ConnectionTypeLabel.Name = "ConnectionTypeLabel";
            this.ConnectionTypeLabel.Size = new System.Drawing.Size(96, 15);
            this.ConnectionTypeLabel.TabIndex = 11;
            this.ConnectionTypeLabel.Text = "connection type:";
            // 
            // StandardDalladexDbConnectionPanel
            // 
            this.StandardDalladexDbConnectionPanel.Controls.Add(this.StandardHelpTextLabel);
            this.StandardDalladexDbConnectionPanel.Controls.Add(this.ServerLoginLinkLabel);
            this.StandardDalladexDbConnectionPanel.Controls.Add(this.ServerAddressComboBox);
            this.StandardDalladexDbConnectionPanel.Controls.Add(this.ServerAddressLabel);
            this.StandardDalladexDbConnectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.StandardDalladexDbConnectionPanel.Location = new System.Drawing.Point(0, 56);
            this.StandardDalladexDbConnectionPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.StandardDalladexDbConnectionPanel.Name = "StandardDalladexDbConnectionPanel";
            this.StandardDalladexDbConnectionPanel.Size = new System.Drawing.Size(456, 77);
            this.StandardDalladexDbConnectionPanel.TabIndex = 1;
            // 
            // StandardHelpTextLabel
            // 
            this.StandardHelpTextLabel.AutoEllipsis = true;
            this.StandardHelpTextLabel.BackColor = System.Drawing.Color.White;
            this.StandardHelpTextLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StandardHelpTextLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.StandardHelpTextLabel.Location = new System.Drawing.Point(128, 14);
            this.StandardHelpTextLabel.Name = "StandardHelpTextLabel";
            this.StandardHelpTextLabel.Size = new System.Drawing.Size(302, 15);
            this.StandardHelpTextLabel.TabIndex = 28;
            this.StandardHelpTextLabel.Text = "examples: server.domain.com, 192.168.1.1";
            this.StandardHelpTextLabel.Click += new System.EventHandler(this.StandardDalladexDbConnectionViewServerAddressDropDownEvent);
            // 
            // ServerLoginLinkLabel
            // 
            this.ServerLoginLinkLabel.AutoSize = true;
            this.ServerLoginLinkLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerLoginLinkLabel.Location = new System.Drawing.Point(123, 39);
            this.ServerLoginLinkLabel.Margin = new System.Windows.Forms.Padding(6);
            this.ServerLoginLinkLabel.Name = "ServerLoginLinkLabel";
            this.ServerLoginLinkLabel.Size = new System.Drawing.Size(121, 15);
            this.ServerLoginLinkLabel.TabIndex = 1;
            this.ServerLoginLinkLabel.TabStop = true;
            this.ServerLoginLinkLabel.Text = "set user id / password";
            this.ServerLoginLinkLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.ServerLoginLinkLabel.Click += new System.EventHandler(this.StandardDalladexDbConnectionViewSecurityLinkEvent);
            // 
            // ServerAddressComboBox
            // 
            this.ServerAddressComboBox.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerAddressComboBox.FormattingEnabled = true;
            this.ServerAddressComboBox.Location = new System.Drawing.Point(125, 8);
            this.ServerAddressComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ServerAddressComboBox.Name = "ServerAddressComboBox";
            this.ServerAddressComboBox.Size = new System.Drawing.Size(327, 25);
            this.ServerAddressComboBox.TabIndex = 0;
            this.ServerAddressComboBox.DropDown += new System.EventHandler(this.StandardDalladexDbConnectionViewServerAddressDropDownEvent);
            this.ServerAddressComboBox.SelectedIndexChanged += new System.EventHandler(this.StandardDalladexDbConnectionViewServerAddressSelectedEvent);
            this.ServerAddressComboBox.TextChanged += new System.EventHandler(this.StandardDalladexDbConnectionViewServerAddressTextChangedEvent);
            // 
            // ServerAddressLabel
            // 
            this.ServerAddressLabel.AutoSize = true;
            this.ServerAddressLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerAddressLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ServerAddressLabel.Location = new System.Drawing.Point(8, 9);
            this.ServerAddressLabel.Name = "ServerAddressLabel";
            this.ServerAddressLabel.Size = new System.Drawing.Size(84, 15);
            this.ServerAddressLabel.TabIndex = 25;
            this.ServerAddressLabel.Text = "server address:";
            // 
            // NonStandardDalladexDbConnectionPanel
            // 
            this.NonStandardDalladexDbConnectionPanel.Controls.Add(this.ConnectionLabel);
            this.NonStandardDalladexDbConnectionPanel.Controls.Add(this.ConnectionTextLabel);
            this.NonStandardDalladexDbConnectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.NonStandardDalladexDbConnectionPanel.Location = new System.Drawing.Point(0, 133);
            this.NonStandardDalladexDbConnectionPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.NonStandardDalladexDbConnectionPanel.Name = "NonStandardDalladexDbConnectionPanel";
            this.NonStandardDalladexDbConnectionPanel.Size = new System.Drawing.Size(456, 77);
            this.NonStandardDalladexDbConnectionPanel.TabIndex = 2;
            // 
            // ConnectionLabel
            // 
            this.ConnectionLabel.AutoSize = true;
            this.ConnectionLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConnectionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ConnectionLabel.Location = new System.Drawing.Point(8, 9);
            this.ConnectionLabel.Name = "ConnectionLabel";
            this.ConnectionLabel.Size = new System.Drawing.Size(70, 15);
            this.ConnectionLabel.TabIndex = 1;
            this.ConnectionLabel.Text = "connection:";
            // 
            // ConnectionTextLabel
            // 
            this.ConnectionTextLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ConnectionTextLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConnectionTextLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ConnectionTextLabel.Location = new System.Drawing.Point(125, 4);
            this.ConnectionTextLabel.Name = "ConnectionTextLabel";
            this.ConnectionTextLabel.Size = new System.Drawing.Size(327, 73);
            this.ConnectionTextLabel.TabIndex = 0;
            this.ConnectionTextLabel.Text = "connection text";
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleLabel.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.TitleLabel.Location = new System.Drawing.Point(0, 0);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.TitleLabel.Size = new System.Drawing.Size(162, 24);
            this.TitleLabel.TabIndex = 2;
            this.TitleLabel.Text = "destination veldavio";
            // 
            // VeldaVioConnectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.NonStandardDalladexDbConnectionPanel);
            this.Controls.Add(this.StandardDalladexDbConnectionPanel);
            this.Controls.Add(this.SelectorPanel);
            this.Controls.Add(this.TitleLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "VeldaVioConnectionView";
            this.Size = new System.Drawing.Size(456, 212);
            this.SelectorPanel.ResumeLayout(false);
            this.SelectorPanel.PerformLayout();
            this.StandardDalladexDbConnectionPanel.ResumeLayout(false);
            this.StandardDalladexDbConnectionPanel.PerformLayout();
            this.NonStandardDalladexDbConnectionPanel.ResumeLayout(false);
            this.NonStandardDalladexDbConnectionPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion //Component Designer generated code
    }
}
