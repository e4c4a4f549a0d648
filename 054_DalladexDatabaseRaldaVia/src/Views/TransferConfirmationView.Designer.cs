using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalladex.Database.RaldaVia.Views
{
    public partial class TransferConfirmationView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.TransferDataButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.InstructionsLabel = new System.Windows.Forms.Label();
            this.YesLabel = new System.Windows.Forms.Label();
            this.YesTextbox = new System.Windows.Forms.TextBox();
            this.SeperatorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // TransferDataButton
            // 
            this.TransferDataButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.TransferDataButton.Enabled = false;
            this.TransferDataButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TransferDataButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.TransferDataButton.Location = new System.Drawing.Point(215, 154);
            this.TransferDataButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.TransferDataButton.Name = "TransferDataButton";
            this.TransferDataButton.Size = new System.Drawing.Size(122, 40);
            this.TransferDataButton.TabIndex = 1;
            this.TransferDataButton.Text = "transfer data";
            this.TransferDataButton.UseVisualStyleBackColor = true;
            this.TransferDataButton.Click += new System.EventHandler(this.TransferDataButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelButton.Location = new System.Drawing.Point(345, 154);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(122, 40);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // InstructionsLabel
            // 
            this.InstructionsLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InstructionsLabel.Location = new System.Drawing.Point(7, 7);
            this.InstructionsLabel.Name = "InstructionsLabel";
            this.InstructionsLabel.Size = new System.Drawing.Size(459, 81);
            this.InstructionsLabel.TabIndex = 6;
            this.InstructionsLabel.Text = "the data transfer process will delete all existing data on the destination dalladex " +
    "server before transferring the data from the source internal dalladex server. are " +
    "you sure you want to proceed?";
            // 
            // YesLabel
            // 
            this.YesLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.YesLabel.Location = new System.Drawing.Point(7, 95);
            this.YesLabel.Name = "YesLabel";
            this.YesLabel.Size = new System.Drawing.Size(199, 21);
            this.YesLabel.TabIndex = 7;
            this.YesLabel.Text = "type YES to continue:";
            this.YesLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // YesTextbox
            // 
            this.YesTextbox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.YesTextbox.Location = new System.Drawing.Point(215, 91);
            this.YesTextbox.Name = "YesTextbox";
            this.YesTextbox.Size = new System.Drawing.Size(87, 25);
            this.YesTextbox.TabIndex = 0;
            this.YesTextbox.TextChanged += new System.EventHandler(this.YesTextboxTextChanged);
            // 
            // SeperatorLabel
            // 
            this.SeperatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.SeperatorLabel.Location = new System.Drawing.Point(7, 145);
            this.SeperatorLabel.Name = "SeperatorLabel";
            this.SeperatorLabel.Size = new System.Drawing.Size(460, 2);
            this.SeperatorLabel.TabIndex = 23;
            this.SeperatorLabel.Text = "label4";
            // 
            // TransferConfirmationView
            // 
            this.AcceptButton = this.TransferDataButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(475, 201);
            this.Controls.Add(this.SeperatorLabel);
            this.Controls.Add(this.YesTextbox);
            this.Controls.Add(this.YesLabel);
            this.Controls.Add(this.InstructionsLabel);
            this.Controls.Add(this.TransferDataButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferConfirmationView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "transfer confirmation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	    
	    private Button TransferDataButton;
	    private Button cancelButton;
	    private Label InstructionsLabel;
	    private Label YesLabel;
	    private TextBox YesTextbox;
	    private Label SeperatorLabel;
    }
}
