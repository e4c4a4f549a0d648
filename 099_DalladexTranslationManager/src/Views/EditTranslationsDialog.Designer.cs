using System;

namespace Dalladex.TranslationManager.Views {
    partial class EditTranslationsDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditTranslationsDialog));
            this.dataGridTranslations = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.findControl1 = new Dalladex.Desktop.Common.Views.FindControl();
            this.ExportButton = new System.Windows.Forms.Button();
            this.ImportButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.NlTagDescriptionLabel = new System.Windows.Forms.Label();
            this.StTagDescriptionLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTranslations)).BeginInit();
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
            // 
            // OkButton
            // 
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "Save";
            // 
            // dataGridTranslations
            // 
            this.dataGridTranslations.AllowUserToAddRows = false;
            this.dataGridTranslations.AllowUserToDeleteRows = false;
            this.dataGridTranslations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridTranslations.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridTranslations.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.dataGridTranslations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridTranslations.Location = new System.Drawing.Point(13, 118);
            this.dataGridTranslations.Name = "dataGridTranslations";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridTranslations.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridTranslations.RowHeadersWidth = 70;
            this.dataGridTranslations.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridTranslations.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridTranslations.Size = new System.Drawing.Size(668, 371);
            this.dataGridTranslations.TabIndex = 2;
            this.dataGridTranslations.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridTranslations_DataBindingComplete);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(11, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(662, 37);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter translated text in the right-hand column. Special tags must be entered exac" +
    "tly as in the English version.";
            // 
            // findControl1
            // 
            this.findControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.findControl1.Location = new System.Drawing.Point(68, 84);
            this.findControl1.MinimumSize = new System.Drawing.Size(169, 28);
            this.findControl1.Name = "findControl1";
            this.findControl1.Size = new System.Drawing.Size(613, 28);
            this.findControl1.TabIndex = 1;
            this.findControl1.FindNext += new global::Dalladex.Desktop.Common.Views.FindControl.FindNextDelegate(this.FindControl1FindNext);
            this.findControl1.FindPrevious += new global::Dalladex.Desktop.Common.Views.FindControl.FindPreviousDelegate(this.FindControl1FindPrevious);
            // 
            // ExportButton
            // 
            this.ExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ExportButton.Location = new System.Drawing.Point(14, 499);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(79, 33);
            this.ExportButton.TabIndex = 3;
            this.ExportButton.Text = "Export";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new System.EventHandler(this.ExportButtonClick);
            // 
            // ImportButton
            // 
            this.ImportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ImportButton.Location = new System.Drawing.Point(100, 499);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(79, 33);
            this.ImportButton.TabIndex = 4;
            this.ImportButton.Text = "Import";
            this.ImportButton.UseVisualStyleBackColor = true;
            this.ImportButton.Click += new System.EventHandler(this.ImportButtonClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Search:";
            // 
            // NlTagDescriptionLabel
            // 
            this.NlTagDescriptionLabel.AutoSize = true;
            this.NlTagDescriptionLabel.Location = new System.Drawing.Point(11, 45);
            this.NlTagDescriptionLabel.MinimumSize = new System.Drawing.Size(282, 13);
            this.NlTagDescriptionLabel.Name = "NlTagDescriptionLabel";
            this.NlTagDescriptionLabel.Size = new System.Drawing.Size(282, 13);
            this.NlTagDescriptionLabel.TabIndex = 6;
            this.NlTagDescriptionLabel.Tag = "DNT";
            this.NlTagDescriptionLabel.Text = "The tag <NL> indicates that a new line should be inserted.";
            // 
            // StTagDescriptionLabel
            // 
            this.StTagDescriptionLabel.AutoSize = true;
            this.StTagDescriptionLabel.Location = new System.Drawing.Point(11, 68);
            this.StTagDescriptionLabel.Name = "StTagDescriptionLabel";
            this.StTagDescriptionLabel.Size = new System.Drawing.Size(325, 13);
            this.StTagDescriptionLabel.TabIndex = 7;
            this.StTagDescriptionLabel.Tag = "DNT";
            this.StTagDescriptionLabel.Text = "The tag <ST> is used to indicate additional text that will be inserted.";
            // 
            // EditTranslationsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 537);
            this.Controls.Add(this.StTagDescriptionLabel);
            this.Controls.Add(this.NlTagDescriptionLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ImportButton);
            this.Controls.Add(this.ExportButton);
            this.Controls.Add(this.findControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridTranslations);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(500, 250);
            this.Name = "EditTranslationsDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Translation Text";
            this.Controls.SetChildIndex(this.dataGridTranslations, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.findControl1, 0);
            this.Controls.SetChildIndex(this.ExportButton, 0);
            this.Controls.SetChildIndex(this.ImportButton, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.NlTagDescriptionLabel, 0);
            this.Controls.SetChildIndex(this.StTagDescriptionLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTranslations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridTranslations;
        private System.Windows.Forms.Label label1;
        private Desktop.Common.Views.FindControl findControl1;
        private System.Windows.Forms.Button ExportButton;
        private System.Windows.Forms.Button ImportButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label NlTagDescriptionLabel;
        private System.Windows.Forms.Label StTagDescriptionLabel;
    }
}
