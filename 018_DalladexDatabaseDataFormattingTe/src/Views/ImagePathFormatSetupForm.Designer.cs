namespace Dalladex.Database.DataFormattingTextFieldFormatting.Views
{
    partial class ImagePathFormatSetupForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.lblCaptureDevice = new System.Windows.Forms.Label();
            this.cbCaptureDevices = new System.Windows.Forms.ComboBox();
            this.chkAutomaticallySaveImage = new System.Windows.Forms.CheckBox();
            this.chkDisplayDeviceSelectionBeforeCapturing = new System.Windows.Forms.CheckBox();
            this.chkDisplayImageEditorAfterCapturing = new System.Windows.Forms.CheckBox();
            this.lblSeparater = new System.Windows.Forms.Label();
            this.saveAsImagePathCtl1 = new Dalladex.Imaging.ImagePath.Views.SaveAsImagePathCtl();
            this.SuspendLayout();
            // 
            // HelperButton
            // 
            this.HelperButton.Click += new System.EventHandler(this.HelpClick);
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.Click += new System.EventHandler(this.CancelClick);
            // 
            // OkButton
            // 
            this.OkButton.Click += new System.EventHandler(this.OkClick);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(393, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "Configure the settings used to capture an image and save the file to a\r\nspecific path.";
            // 
            // lblCaptureDevice
            // 
            this.lblCaptureDevice.AutoSize = true;
            this.lblCaptureDevice.Location = new System.Drawing.Point(14, 74);
            this.lblCaptureDevice.Name = "lblCaptureDevice";
            this.lblCaptureDevice.Size = new System.Drawing.Size(94, 15);
            this.lblCaptureDevice.TabIndex = 1;
            this.lblCaptureDevice.Text = "Capture Device:";
            // 
            // cbCaptureDevices
            // 
            this.cbCaptureDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCaptureDevices.FormattingEnabled = true;
            this.cbCaptureDevices.Location = new System.Drawing.Point(150, 70);
            this.cbCaptureDevices.Name = "cbCaptureDevices";
            this.cbCaptureDevices.Size = new System.Drawing.Size(237, 23);
            this.cbCaptureDevices.TabIndex = 2;
            // 
            // chkAutomaticallySaveImage
            // 
            this.chkAutomaticallySaveImage.AutoSize = true;
            this.chkAutomaticallySaveImage.Location = new System.Drawing.Point(21, 119);
            this.chkAutomaticallySaveImage.Name = "chkAutomaticallySaveImage";
            this.chkAutomaticallySaveImage.Size = new System.Drawing.Size(204, 19);
            this.chkAutomaticallySaveImage.TabIndex = 3;
            this.chkAutomaticallySaveImage.Text = "Automatically save image file as:";
            this.chkAutomaticallySaveImage.UseVisualStyleBackColor = true;
            this.chkAutomaticallySaveImage.CheckedChanged += new System.EventHandler(this.UpdateLayout);
            // 
            // chkDisplayDeviceSelectionBeforeCapturing
            // 
            this.chkDisplayDeviceSelectionBeforeCapturing.AutoSize = true;
            this.chkDisplayDeviceSelectionBeforeCapturing.Location = new System.Drawing.Point(17, 351);
            this.chkDisplayDeviceSelectionBeforeCapturing.Name = "chkDisplayDeviceSelectionBeforeCapturing";
            this.chkDisplayDeviceSelectionBeforeCapturing.Size = new System.Drawing.Size(288, 19);
            this.chkDisplayDeviceSelectionBeforeCapturing.TabIndex = 5;
            this.chkDisplayDeviceSelectionBeforeCapturing.Text = "Display device selection before capturing image";
            this.chkDisplayDeviceSelectionBeforeCapturing.UseVisualStyleBackColor = true;
            // 
            // chkDisplayImageEditorAfterCapturing
            // 
            this.chkDisplayImageEditorAfterCapturing.AutoSize = true;
            this.chkDisplayImageEditorAfterCapturing.Location = new System.Drawing.Point(17, 377);
            this.chkDisplayImageEditorAfterCapturing.Name = "chkDisplayImageEditorAfterCapturing";
            this.chkDisplayImageEditorAfterCapturing.Size = new System.Drawing.Size(258, 19);
            this.chkDisplayImageEditorAfterCapturing.TabIndex = 6;
            this.chkDisplayImageEditorAfterCapturing.Text = "Display image editor after capturing image";
            this.chkDisplayImageEditorAfterCapturing.UseVisualStyleBackColor = true;
            // 
            // lblSeparater
            // 
            this.lblSeparater.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSeparater.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSeparater.Location = new System.Drawing.Point(12, 404);
            this.lblSeparater.Name = "lblSeparater";
            this.lblSeparater.Size = new System.Drawing.Size(381, 1);
            this.lblSeparater.TabIndex = 7;
            this.lblSeparater.Text = "label2";
            // 
            // saveAsImagePathCtl1
            // 
            this.saveAsImagePathCtl1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveAsImagePathCtl1.Location = new System.Drawing.Point(45, 145);
            this.saveAsImagePathCtl1.Name = "saveAsImagePathCtl1";
            this.saveAsImagePathCtl1.Size = new System.Drawing.Size(341, 197);
            this.saveAsImagePathCtl1.TabIndex = 8;
            // 
            // ImagePathFormatSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 458);
            this.Controls.Add(this.saveAsImagePathCtl1);
            this.Controls.Add(this.lblSeparater);
            this.Controls.Add(this.chkDisplayImageEditorAfterCapturing);
            this.Controls.Add(this.chkDisplayDeviceSelectionBeforeCapturing);
            this.Controls.Add(this.chkAutomaticallySaveImage);
            this.Controls.Add(this.cbCaptureDevices);
            this.Controls.Add(this.lblCaptureDevice);
            this.Controls.Add(this.label1);
            this.HelpButton = false;
            this.Name = "ImagePathFormatSetupForm";
            this.Text = "Image Path Setup";
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.lblCaptureDevice, 0);
            this.Controls.SetChildIndex(this.cbCaptureDevices, 0);
            this.Controls.SetChildIndex(this.chkAutomaticallySaveImage, 0);
            this.Controls.SetChildIndex(this.chkDisplayDeviceSelectionBeforeCapturing, 0);
            this.Controls.SetChildIndex(this.chkDisplayImageEditorAfterCapturing, 0);
            this.Controls.SetChildIndex(this.lblSeparater, 0);
            this.Controls.SetChildIndex(this.saveAsImagePathCtl1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblCaptureDevice;
        private System.Windows.Forms.ComboBox cbCaptureDevices;
        private System.Windows.Forms.CheckBox chkAutomaticallySaveImage;
        private System.Windows.Forms.CheckBox chkDisplayDeviceSelectionBeforeCapturing;
        private System.Windows.Forms.CheckBox chkDisplayImageEditorAfterCapturing;
        private System.Windows.Forms.Label lblSeparater;
        private Dalladex.Imaging.ImagePath.Views.SaveAsImagePathCtl saveAsImagePathCtl1;
    }
}
