using System.Drawing;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Views;
using Dalladex.Desktop.Common.Views.Database;

namespace Dalladex.Database.RaldaVia.Views
{
    partial class ToggleView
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
            this.BasicPanel = new System.Windows.Forms.Panel();
            this.VeldaVioConnectionView = new Dalladex.Desktop.Common.Views.VeldaVioConnectionView();
            this.ProductSelectorView = new Dalladex.Database.RaldaVia.Views.ProductSelectorView();
            this.AdvancedPanel = new System.Windows.Forms.Panel();
            this.DestinationDbConnectionView = new Dalladex.Desktop.Common.Views.Database.DbConnectionView();
            this.SourceDbConnectionView = new Dalladex.Desktop.Common.Views.Database.DbConnectionView();
            this.BasicPanel.SuspendLayout();
            this.AdvancedPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BasicPanel
            // 
            this.BasicPanel.AutoSize = true;
            this.BasicPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BasicPanel.Controls.Add(this.VeldaVioConnectionView);
            this.BasicPanel.Controls.Add(this.ProductSelectorView);
            this.BasicPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.BasicPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BasicPanel.Location = new System.Drawing.Point(0, 0);
            this.BasicPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BasicPanel.Name = "BasicPanel";
            this.BasicPanel.Size = new System.Drawing.Size(454, 239);
            this.BasicPanel.TabIndex = 12;
            // 
            // VeldaVioConnectionView
            // 
            this.VeldaVioConnectionView.AutoSize = true;
            this.VeldaVioConnectionView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.VeldaVioConnectionView.ConfigureButtonText = "configure";
            this.VeldaVioConnectionView.ConnectionLabelText = "connection:";
            this.VeldaVioConnectionView.ConnectionText = "destination text";
            this.VeldaVioConnectionView.ConnectionTypeComboBoxSelectedIndex = -1;
            this.VeldaVioConnectionView.ConnectionTypeComboBoxSelectedItem = null;
            this.VeldaVioConnectionView.ConnectionTypeComboBoxText = "";
            this.VeldaVioConnectionView.ConnectionTypeLabelText = "connection type:";
            this.VeldaVioConnectionView.Dock = System.Windows.Forms.DockStyle.Top;
            this.VeldaVioConnectionView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VeldaVioConnectionView.IsBasic = false;
            this.VeldaVioConnectionView.Location = new System.Drawing.Point(0, 106);
            this.VeldaVioConnectionView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.VeldaVioConnectionView.Name = "VeldaVioConnectionView";
            this.VeldaVioConnectionView.ServerAddressComboBoxSelectedIndex = -1;
            this.VeldaVioConnectionView.ServerAddressComboBoxText = "";
            this.VeldaVioConnectionView.ServerAddressLabelText = "server address:";
            this.VeldaVioConnectionView.ServerLoginLinkText = "set user id / password";
            this.VeldaVioConnectionView.Size = new System.Drawing.Size(454, 133);
            this.VeldaVioConnectionView.StandardHelpText = "examples: server.domain.com, 192.168.1.1";
            this.VeldaVioConnectionView.TabIndex = 1;
            this.VeldaVioConnectionView.Title = "destination dalladex server";
            this.VeldaVioConnectionView.ConnectionTypeSelectedEvent += new System.EventHandler(this.VeldaVioConnectionViewConnectionTypeSelectedEvent);
            this.VeldaVioConnectionView.ServerAddressTextChangedEvent += new System.EventHandler(this.VeldaVioConnectionViewServerAddressTextChangedEvent);
            this.VeldaVioConnectionView.ServerAddressDropDownEvent += new System.EventHandler(this.VeldaVioConnectionViewServerAddressDropDownEvent);
            this.VeldaVioConnectionView.ConfigLinkEvent += new System.EventHandler(this.VeldaVioConnectionViewConfigLinkEvent);
            this.VeldaVioConnectionView.ServerAddressSelectedEvent += new System.EventHandler(this.VeldaVioConnectionViewServerAddressSelectedEvent);
            this.VeldaVioConnectionView.RefreshLinkEvent += new System.EventHandler(this.VeldaVioConnectionViewRefreshLinkEvent);
            this.VeldaVioConnectionView.SecurityLinkEvent += new System.EventHandler(this.VeldaVioConnectionViewSecurityLinkEvent);
            // 
            // ProductSelectorView
            // 
            this.ProductSelectorView.AutoSize = true;
            this.ProductSelectorView.DatabaseLabelText = "database:";
            this.ProductSelectorView.DatabaseText = "dalladex internal server";
            this.ProductSelectorView.DatabaseTextForeColor = System.Drawing.SystemColors.ControlText;
            this.ProductSelectorView.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProductSelectorView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProductSelectorView.Location = new System.Drawing.Point(0, 0);
            this.ProductSelectorView.LocationLabelText = "location:";
            this.ProductSelectorView.LocationText = "C:\\Program Files\\Dalladex Technologies\\Member Track\\Sample Companies\\Sample Company.j" +
    "lt";
            this.ProductSelectorView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ProductSelectorView.MaximumSize = new System.Drawing.Size(1000, 500);
            this.ProductSelectorView.Name = "ProductSelectorView";
            this.ProductSelectorView.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.ProductSelectorView.Size = new System.Drawing.Size(454, 106);
            this.ProductSelectorView.TabIndex = 0;
            this.ProductSelectorView.Title = "source dalladex server";
            // 
            // AdvancedPanel
            // 
            this.AdvancedPanel.AutoSize = true;
            this.AdvancedPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AdvancedPanel.Controls.Add(this.DestinationDbConnectionView);
            this.AdvancedPanel.Controls.Add(this.SourceDbConnectionView);
            this.AdvancedPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AdvancedPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AdvancedPanel.Location = new System.Drawing.Point(0, 239);
            this.AdvancedPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.AdvancedPanel.Name = "AdvancedPanel";
            this.AdvancedPanel.Size = new System.Drawing.Size(454, 356);
            this.AdvancedPanel.TabIndex = 13;
            // 
            // DestinationDbConnectionView
            // 
            this.DestinationDbConnectionView.AutoSize = true;
            this.DestinationDbConnectionView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DestinationDbConnectionView.ConfigLinkText = "configure";
            this.DestinationDbConnectionView.ConnectionText = "destination text";
            this.DestinationDbConnectionView.Dock = System.Windows.Forms.DockStyle.Top;
            this.DestinationDbConnectionView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DestinationDbConnectionView.Instructions = "put instructions here";
            this.DestinationDbConnectionView.Location = new System.Drawing.Point(0, 176);
            this.DestinationDbConnectionView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.DestinationDbConnectionView.Name = "DestinationDbConnectionView";
            this.DestinationDbConnectionView.Size = new System.Drawing.Size(454, 180);
            this.DestinationDbConnectionView.TabIndex = 1;
            this.DestinationDbConnectionView.Title = "connection title";
            this.DestinationDbConnectionView.ConfigLinkEvent += new System.EventHandler(this.DestinationDbConnectionViewConfigLinkEvent);
            // 
            // SourceDbConnectionView
            // 
            this.SourceDbConnectionView.AutoSize = true;
            this.SourceDbConnectionView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.SourceDbConnectionView.ConfigLinkText = "configure";
            this.SourceDbConnectionView.ConnectionText = "source text";
            this.SourceDbConnectionView.Dock = System.Windows.Forms.DockStyle.Top;
            this.SourceDbConnectionView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SourceDbConnectionView.Instructions = "put instructions here";
            this.SourceDbConnectionView.Location = new System.Drawing.Point(0, 0);
            this.SourceDbConnectionView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.SourceDbConnectionView.Name = "SourceDbConnectionView";
            this.SourceDbConnectionView.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.SourceDbConnectionView.Size = new System.Drawing.Size(454, 176);
            this.SourceDbConnectionView.TabIndex = 0;
            this.SourceDbConnectionView.Title = "connection title";
            this.SourceDbConnectionView.ConfigLinkEvent += new System.EventHandler(this.SourceDbConnectionViewConfigLinkEvent);
            // 
            // ToggleView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.AdvancedPanel);
            this.Controls.Add(this.BasicPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ToggleView";
            this.Size = new System.Drawing.Size(454, 619);
            this.BasicPanel.ResumeLayout(false);
            this.BasicPanel.PerformLayout();
            this.AdvancedPanel.ResumeLayout(false);
            this.AdvancedPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Panel BasicPanel;
        private VeldaVioConnectionView VeldaVioConnectionView;
        private ProductSelectorView ProductSelectorView;
        private Panel AdvancedPanel;
        private DbConnectionView DestinationDbConnectionView;
        private DbConnectionView SourceDbConnectionView;

        #endregion
    }
}
