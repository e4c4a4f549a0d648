namespace Dalladex.Desktop.Common.Views.Database
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class DbConnectionView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label InstructionsLabel;
        private System.Windows.Forms.LinkLabel ConfigLinkLabel;
        private System.Windows.Forms.Label ConnectionTextLabel;
        private System.Windows.Forms.Label TitleLabel;
		
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
			base.Dispose(disposing);
        }
		
        private void InitializeComponent()
        {
            this.InstructionsLabel = new System.Windows.Forms.Label();
            this.ConfigLinkLabel = new System.Windows.Forms.LinkLabel();
            this.ConnectionTextLabel = new System.Windows.Forms.Label();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // InstructionsLabel
            // 
            this.InstructionsLabel.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right));
            this.InstructionsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.InstructionsLabel.Location = new System.Drawing.Point(0, 18);
            this.InstructionsLabel.Name = "InstructionsLabel";
            this.InstructionsLabel.Size = new System.Drawing.Size(525, 34);
            this.InstructionsLabel.TabIndex = 14;
            this.InstructionsLabel.Text = "put instructions here";
            // 
            // ConfigLinkLabel
            // 
            this.ConfigLinkLabel.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.ConfigLinkLabel.AutoSize = true;
            this.ConfigLinkLabel.Location = new System.Drawing.Point(521, 37);
            this.ConfigLinkLabel.Name = "ConfigLinkLabel";
            this.ConfigLinkLabel.Size = new System.Drawing.Size(58, 15);
            this.ConfigLinkLabel.TabIndex = 13;
            this.ConfigLinkLabel.TabStop = true;
            this.ConfigLinkLabel.Text = "configure";
            this.ConfigLinkLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.ConfigLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ConfigLinkLabelLinkClicked);
            // 
            // ConnectionTextLabel
            // 
            this.ConnectionTextLabel.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ConnectionTextLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ConnectionTextLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular,  System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConnectionTextLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ConnectionTextLabel.Location = new System.Drawing.Point(0, 56);
            this.ConnectionTextLabel.Name = "ConnectionTextLabel";
            this.ConnectionTextLabel.Size = new System.Drawing.Size(580, 35);
            this.ConnectionTextLabel.TabIndex = 12;
            this.ConnectionTextLabel.Text = "connection text";
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, 
				System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.TitleLabel.Location = new System.Drawing.Point(0, 0);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(105, 17);
            this.TitleLabel.TabIndex = 11;
            this.TitleLabel.Text = "connection title";
            //
            // DbConnectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.InstructionsLabel);
            this.Controls.Add(this.ConfigLinkLabel);
            this.Controls.Add(this.ConnectionTextLabel);
            this.Controls.Add(this.TitleLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "DbConnectionView";
            this.Size = new System.Drawing.Size(600, 94);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
