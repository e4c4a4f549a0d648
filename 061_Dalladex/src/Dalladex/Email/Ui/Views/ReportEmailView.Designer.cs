using System.Windows.Forms;

namespace Dalladex.Email.Ui.Views
{
    partial class ReportEmailView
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
            this.ToAddressLabel = new System.Windows.Forms.Label();
            this.SubjectLabel = new System.Windows.Forms.Label();
            this.SaveToAddressCheckBox = new System.Windows.Forms.CheckBox();
            this.SubjectText = new System.Windows.Forms.TextBox();
            this.SendAsAttachmentCheckBox = new System.Windows.Forms.CheckBox();
            this.ToAddressComboBox = new System.Windows.Forms.ComboBox();
            this.CcAddressLabel = new System.Windows.Forms.Label();
            this.BccAddressLabel = new System.Windows.Forms.Label();
            this.CcAddressTextBox = new System.Windows.Forms.TextBox();
            this.BccAddressTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // HelperButton
            // 
            this.HelperButton.TabIndex = 2;
            this.HelperButton.Click += new System.EventHandler(this.HelperButtonClick);
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.TabIndex = 1;
            this.CancelDialogButton.Click += new System.EventHandler(this.CancelDialogButtonClick);
            // 
            // OkButton
            // 
            this.OkButton.TabIndex = 0;
            this.OkButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // ToAddressLabel
            // 
            this.ToAddressLabel.AutoSize = true;
            this.ToAddressLabel.Location = new System.Drawing.Point(13, 14);
            this.ToAddressLabel.Name = "ToAddressLabel";
            this.ToAddressLabel.Size = new System.Drawing.Size(82, 13);
            this.ToAddressLabel.TabIndex = 0;
            this.ToAddressLabel.Text = "Send E-mail To:";
            // 
            // SubjectLabel
            // 
            this.SubjectLabel.AutoSize = true;
            this.SubjectLabel.Location = new System.Drawing.Point(13, 116);
            this.SubjectLabel.Name = "SubjectLabel";
            this.SubjectLabel.Size = new System.Drawing.Size(43, 13);
            this.SubjectLabel.TabIndex = 1;
            this.SubjectLabel.Text = "Subject";
            // 
            // SaveToAddressCheckBox
            // 
            this.SaveToAddressCheckBox.AutoSize = true;
            this.SaveToAddressCheckBox.Location = new System.Drawing.Point(108, 37);
            this.SaveToAddressCheckBox.Name = "SaveToAddressCheckBox";
            this.SaveToAddressCheckBox.Size = new System.Drawing.Size(147, 17);
            this.SaveToAddressCheckBox.TabIndex = 2;
            this.SaveToAddressCheckBox.Text = "Add to saved recipient list";
            this.SaveToAddressCheckBox.UseVisualStyleBackColor = true;
            // 
            // SubjectText
            // 
            this.SubjectText.Location = new System.Drawing.Point(108, 112);
            this.SubjectText.Name = "SubjectText";
            this.SubjectText.Size = new System.Drawing.Size(298, 20);
            this.SubjectText.TabIndex = 5;
            // 
            // SendAsAttachmentCheckBox
            // 
            this.SendAsAttachmentCheckBox.AutoSize = true;
            this.SendAsAttachmentCheckBox.Location = new System.Drawing.Point(108, 138);
            this.SendAsAttachmentCheckBox.Name = "SendAsAttachmentCheckBox";
            this.SendAsAttachmentCheckBox.Size = new System.Drawing.Size(166, 17);
            this.SendAsAttachmentCheckBox.TabIndex = 6;
            this.SendAsAttachmentCheckBox.Text = "Send report as an attachment";
            this.SendAsAttachmentCheckBox.UseVisualStyleBackColor = true;
            // 
            // ToAddressComboBox
            // 
            this.ToAddressComboBox.FormattingEnabled = true;
            this.ToAddressComboBox.Location = new System.Drawing.Point(107, 10);
            this.ToAddressComboBox.Name = "ToAddressComboBox";
            this.ToAddressComboBox.Size = new System.Drawing.Size(301, 21);
            this.ToAddressComboBox.TabIndex = 1;
            // 
            // CcAddressLabel
            // 
            this.CcAddressLabel.AutoSize = true;
            this.CcAddressLabel.Location = new System.Drawing.Point(13, 64);
            this.CcAddressLabel.Name = "CcAddressLabel";
            this.CcAddressLabel.Size = new System.Drawing.Size(81, 13);
            this.CcAddressLabel.TabIndex = 4;
            this.CcAddressLabel.Text = "Cc Address(es):";
            // 
            // BccAddressLabel
            // 
            this.BccAddressLabel.AutoSize = true;
            this.BccAddressLabel.Location = new System.Drawing.Point(13, 90);
            this.BccAddressLabel.Name = "BccAddressLabel";
            this.BccAddressLabel.Size = new System.Drawing.Size(87, 13);
            this.BccAddressLabel.TabIndex = 5;
            this.BccAddressLabel.Text = "Bcc Address(es):";
            // 
            // CcAddressTextBox
            // 
            this.CcAddressTextBox.Location = new System.Drawing.Point(108, 60);
            this.CcAddressTextBox.Name = "CcAddressTextBox";
            this.CcAddressTextBox.Size = new System.Drawing.Size(300, 20);
            this.CcAddressTextBox.TabIndex = 3;
            // 
            // BccAddressTextBox
            // 
            this.BccAddressTextBox.Location = new System.Drawing.Point(108, 86);
            this.BccAddressTextBox.Name = "BccAddressTextBox";
            this.BccAddressTextBox.Size = new System.Drawing.Size(300, 20);
            this.BccAddressTextBox.TabIndex = 4;
            // 
            // ReportEmailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 204);
            this.Controls.Add(this.BccAddressTextBox);
            this.Controls.Add(this.CcAddressTextBox);
            this.Controls.Add(this.BccAddressLabel);
            this.Controls.Add(this.CcAddressLabel);
            this.Controls.Add(this.ToAddressComboBox);
            this.Controls.Add(this.SendAsAttachmentCheckBox);
            this.Controls.Add(this.SubjectText);
            this.Controls.Add(this.SaveToAddressCheckBox);
            this.Controls.Add(this.SubjectLabel);
            this.Controls.Add(this.ToAddressLabel);
            this.Name = "ReportEmailView";
            this.Text = "E-mail Report";
            this.Controls.SetChildIndex(this.ToAddressLabel, 0);
            this.Controls.SetChildIndex(this.SubjectLabel, 0);
            this.Controls.SetChildIndex(this.SaveToAddressCheckBox, 0);
            this.Controls.SetChildIndex(this.SubjectText, 0);
            this.Controls.SetChildIndex(this.SendAsAttachmentCheckBox, 0);
            this.Controls.SetChildIndex(this.ToAddressComboBox, 0);
            this.Controls.SetChildIndex(this.CcAddressLabel, 0);
            this.Controls.SetChildIndex(this.BccAddressLabel, 0);
            this.Controls.SetChildIndex(this.CcAddressTextBox, 0);
            this.Controls.SetChildIndex(this.BccAddressTextBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label ToAddressLabel;
        private System.Windows.Forms.Label SubjectLabel;
        private System.Windows.Forms.CheckBox SaveToAddressCheckBox;
        private System.Windows.Forms.TextBox SubjectText;
        private System.Windows.Forms.CheckBox SendAsAttachmentCheckBox;
        private System.Windows.Forms.ComboBox ToAddressComboBox;
        private System.Windows.Forms.Label CcAddressLabel;
        private System.Windows.Forms.Label BccAddressLabel;
        private TextBox CcAddressTextBox;
        private TextBox BccAddressTextBox;
    }
}
