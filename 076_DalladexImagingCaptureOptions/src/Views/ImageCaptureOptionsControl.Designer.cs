using System.ComponentModel;
using System.Windows.Forms;

namespace Dalladex.Imaging.CaptureOptions.Views {
    public partial class ImageCaptureOptionsControl {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lblDoNotSaveDesc = new System.Windows.Forms.Label();
            this.rbDoNotSave = new System.Windows.Forms.RadioButton();
            this.cbPathField = new System.Windows.Forms.ComboBox();
            this.lblPathDbField = new System.Windows.Forms.Label();
            this.chkSavePathInTextField = new System.Windows.Forms.CheckBox();
            this.chkAutomaticallySaveImage = new System.Windows.Forms.CheckBox();
            this.cbBinaryFields = new System.Windows.Forms.ComboBox();
            this.lblDBField = new System.Windows.Forms.Label();
            this.rbSaveFile = new System.Windows.Forms.RadioButton();
            this.rbSaveDB = new System.Windows.Forms.RadioButton();
            this.saveAsImagePathCtl1 = new Dalladex.Imaging.ImagePath.Views.SaveAsImagePathCtl();
            this.SuspendLayout();
            // 
            // lblDoNotSaveDesc
            // 
            this.lblDoNotSaveDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDoNotSaveDesc.Location = new System.Drawing.Point(0, 432);
            this.lblDoNotSaveDesc.Name = "lblDoNotSaveDesc";
            this.lblDoNotSaveDesc.Size = new System.Drawing.Size(415, 44);
            this.lblDoNotSaveDesc.TabIndex = 10;
            this.lblDoNotSaveDesc.Text = "If the Visit Agreement option is enabled and configured to be saved as an RTF, the" +
    " signature will still be included in the RTF.";
            // 
            // rbDoNotSave
            // 
            this.rbDoNotSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbDoNotSave.AutoSize = true;
            this.rbDoNotSave.Location = new System.Drawing.Point(0, 399);
            this.rbDoNotSave.Name = "rbDoNotSave";
            this.rbDoNotSave.Size = new System.Drawing.Size(145, 19);
            this.rbDoNotSave.TabIndex = 9;
            this.rbDoNotSave.TabStop = true;
            this.rbDoNotSave.Text = "Do not save signature";
            this.rbDoNotSave.UseVisualStyleBackColor = true;
            this.rbDoNotSave.CheckedChanged += new System.EventHandler(this.UpdateLayout);
            // 
            // cbPathField
            // 
            this.cbPathField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPathField.Enabled = false;
            this.cbPathField.FormattingEnabled = true;
            this.cbPathField.Location = new System.Drawing.Point(183, 364);
            this.cbPathField.Name = "cbPathField";
            this.cbPathField.Size = new System.Drawing.Size(177, 23);
            this.cbPathField.TabIndex = 8;
            // 
            // lblPathDbField
            // 
            this.lblPathDbField.AutoSize = true;
            this.lblPathDbField.Enabled = false;
            this.lblPathDbField.Location = new System.Drawing.Point(29, 368);
            this.lblPathDbField.Name = "lblPathDbField";
            this.lblPathDbField.Size = new System.Drawing.Size(94, 15);
            this.lblPathDbField.TabIndex = 7;
            this.lblPathDbField.Text = "Database Field:";
            // 
            // chkSavePathInTextField
            // 
            this.chkSavePathInTextField.AutoSize = true;
            this.chkSavePathInTextField.Location = new System.Drawing.Point(14, 339);
            this.chkSavePathInTextField.Name = "chkSavePathInTextField";
            this.chkSavePathInTextField.Size = new System.Drawing.Size(201, 19);
            this.chkSavePathInTextField.TabIndex = 6;
            this.chkSavePathInTextField.Text = "Save file name in database field";
            this.chkSavePathInTextField.UseVisualStyleBackColor = true;
            this.chkSavePathInTextField.CheckedChanged += new System.EventHandler(this.UpdateLayout);
            // 
            // chkAutomaticallySaveImage
            // 
            this.chkAutomaticallySaveImage.AutoSize = true;
            this.chkAutomaticallySaveImage.Location = new System.Drawing.Point(14, 96);
            this.chkAutomaticallySaveImage.Name = "chkAutomaticallySaveImage";
            this.chkAutomaticallySaveImage.Size = new System.Drawing.Size(204, 19);
            this.chkAutomaticallySaveImage.TabIndex = 4;
            this.chkAutomaticallySaveImage.Text = "Automatically generate file name";
            this.chkAutomaticallySaveImage.UseVisualStyleBackColor = true;
            this.chkAutomaticallySaveImage.CheckedChanged += new System.EventHandler(this.UpdateLayout);
            // 
            // cbBinaryFields
            // 
            this.cbBinaryFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBinaryFields.DropDownWidth = 152;
            this.cbBinaryFields.FormattingEnabled = true;
            this.cbBinaryFields.Location = new System.Drawing.Point(183, 25);
            this.cbBinaryFields.Name = "cbBinaryFields";
            this.cbBinaryFields.Size = new System.Drawing.Size(177, 23);
            this.cbBinaryFields.TabIndex = 2;
            // 
            // lblDBField
            // 
            this.lblDBField.AutoSize = true;
            this.lblDBField.Location = new System.Drawing.Point(29, 29);
            this.lblDBField.Name = "lblDBField";
            this.lblDBField.Size = new System.Drawing.Size(94, 15);
            this.lblDBField.TabIndex = 1;
            this.lblDBField.Text = "Database Field:";
            // 
            // rbSaveFile
            // 
            this.rbSaveFile.AutoSize = true;
            this.rbSaveFile.Location = new System.Drawing.Point(0, 69);
            this.rbSaveFile.Name = "rbSaveFile";
            this.rbSaveFile.Size = new System.Drawing.Size(132, 19);
            this.rbSaveFile.TabIndex = 3;
            this.rbSaveFile.TabStop = true;
            this.rbSaveFile.Tag = "DNT";
            this.rbSaveFile.Text = "Save photo as a file";
            this.rbSaveFile.UseVisualStyleBackColor = true;
            this.rbSaveFile.CheckedChanged += new System.EventHandler(this.UpdateLayout);
            // 
            // rbSaveDB
            // 
            this.rbSaveDB.AutoSize = true;
            this.rbSaveDB.Location = new System.Drawing.Point(0, 0);
            this.rbSaveDB.Name = "rbSaveDB";
            this.rbSaveDB.Size = new System.Drawing.Size(200, 19);
            this.rbSaveDB.TabIndex = 0;
            this.rbSaveDB.TabStop = true;
            this.rbSaveDB.Tag = "DNT";
            this.rbSaveDB.Text = "Save the photo in database field";
            this.rbSaveDB.UseVisualStyleBackColor = true;
            this.rbSaveDB.CheckedChanged += new System.EventHandler(this.UpdateLayout);
            // 
            // saveAsImagePathCtl1
            // 
            this.saveAsImagePathCtl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.saveAsImagePathCtl1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveAsImagePathCtl1.Location = new System.Drawing.Point(29, 122);
            this.saveAsImagePathCtl1.Name = "saveAsImagePathCtl1";
            this.saveAsImagePathCtl1.Size = new System.Drawing.Size(405, 211);
            this.saveAsImagePathCtl1.TabIndex = 5;
            // 
            // ImageCaptureOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.saveAsImagePathCtl1);
            this.Controls.Add(this.lblDoNotSaveDesc);
            this.Controls.Add(this.rbDoNotSave);
            this.Controls.Add(this.cbPathField);
            this.Controls.Add(this.lblPathDbField);
            this.Controls.Add(this.chkSavePathInTextField);
            this.Controls.Add(this.chkAutomaticallySaveImage);
            this.Controls.Add(this.cbBinaryFields);
            this.Controls.Add(this.lblDBField);
            this.Controls.Add(this.rbSaveFile);
            this.Controls.Add(this.rbSaveDB);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ImageCaptureOptionsControl";
            this.Size = new System.Drawing.Size(451, 485);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Dalladex.Imaging.ImagePath.Views.SaveAsImagePathCtl saveAsImagePathCtl1;
        private System.Windows.Forms.Label lblDoNotSaveDesc;
        private System.Windows.Forms.RadioButton rbDoNotSave;
        private System.Windows.Forms.ComboBox cbPathField;
        private System.Windows.Forms.Label lblPathDbField;
        private System.Windows.Forms.CheckBox chkSavePathInTextField;
        private System.Windows.Forms.CheckBox chkAutomaticallySaveImage;
        private System.Windows.Forms.ComboBox cbBinaryFields;
        private System.Windows.Forms.Label lblDBField;
        private System.Windows.Forms.RadioButton rbSaveFile;
        private System.Windows.Forms.RadioButton rbSaveDB;
    }
}
