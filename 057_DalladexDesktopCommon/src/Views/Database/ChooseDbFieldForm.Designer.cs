namespace Dalladex.Desktop.Common.Views.Database
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class ChooseDbFieldForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox lstDBFields;
        private System.Windows.Forms.Label lblCaption;
		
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
            this.lstDBFields = new System.Windows.Forms.ListBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // HelperButton
            // 
            this.HelperButton.Location = new System.Drawing.Point(166, 2);
            this.HelperButton.Size = new System.Drawing.Size(76, 35);
            this.HelperButton.TabIndex = 2;
            this.HelperButton.Click += new System.EventHandler(this.HelperButtonClick);
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.Location = new System.Drawing.Point(85, 2);
            this.CancelDialogButton.Size = new System.Drawing.Size(76, 35);
            this.CancelDialogButton.TabIndex = 1;
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(6, 2);
            this.OkButton.Size = new System.Drawing.Size(76, 35);
            this.OkButton.TabIndex = 0;
            // 
            // lstDBFields
            // 
            this.lstDBFields.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.lstDBFields.FormattingEnabled = true;
            this.lstDBFields.ItemHeight = 15;
            this.lstDBFields.Location = new System.Drawing.Point(5, 51);
            this.lstDBFields.Name = "lstDBFields";
            this.lstDBFields.Size = new System.Drawing.Size(346, 184);
            this.lstDBFields.TabIndex = 0;
            this.lstDBFields.DoubleClick += new System.EventHandler(this.LstDbFieldsDoubleClick);
            //
            // lblCaption
            // 
            this.lblCaption.Location = new System.Drawing.Point(3, 9);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(228, 39);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Select a Field:";
            // 
            // ChooseDbFieldForm
            // 
            this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(357, 286);
            this.Controls.Add(this.lstDBFields);
            this.Controls.Add(this.lblCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ChooseDbFieldForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert DB Field";
            this.Controls.SetChildIndex(this.lblCaption, 0);
            this.Controls.SetChildIndex(this.lstDBFields, 0);
            this.ResumeLayout(false);
        }
    }
}
