namespace Dalladex.Imaging.ImagePath.Views
{
    partial class ImagePathSelector
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button cmdInsertDBField;
        private System.Windows.Forms.Button cmdInsertFolder;
        private System.Windows.Forms.TextBox txtFilePath;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.cmdInsertDBField = new System.Windows.Forms.Button();
            this.cmdInsertFolder = new System.Windows.Forms.Button();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // cmdInsertDBField
            // 
            this.cmdInsertDBField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdInsertDBField.Location = new System.Drawing.Point(153, 186);
            this.cmdInsertDBField.Name = "cmdInsertDBField";
            this.cmdInsertDBField.Size = new System.Drawing.Size(145, 38);
            this.cmdInsertDBField.TabIndex = 2;
            this.cmdInsertDBField.Text = "Insert Database Field";
            this.cmdInsertDBField.UseVisualStyleBackColor = true;
            this.cmdInsertDBField.Click += new System.EventHandler(this.InsertDbFieldClick);
            // 
            // cmdInsertFolder
            // 
            this.cmdInsertFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdInsertFolder.Location = new System.Drawing.Point(0, 186);
            this.cmdInsertFolder.Name = "cmdInsertFolder";
            this.cmdInsertFolder.Size = new System.Drawing.Size(145, 38);
            this.cmdInsertFolder.TabIndex = 1;
            this.cmdInsertFolder.Text = "Insert Folder Path";
            this.cmdInsertFolder.UseVisualStyleBackColor = true;
            this.cmdInsertFolder.Click += new System.EventHandler(this.InsertFolderClick);
            // 
            // txtFilePath
            // 
            this.txtFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilePath.Location = new System.Drawing.Point(0, 0);
            this.txtFilePath.Multiline = true;
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(354, 179);
            this.txtFilePath.TabIndex = 0;
            // 
            // ImagePathSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdInsertDBField);
            this.Controls.Add(this.cmdInsertFolder);
            this.Controls.Add(this.txtFilePath);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ImagePathSelector";
            this.Size = new System.Drawing.Size(355, 233);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
