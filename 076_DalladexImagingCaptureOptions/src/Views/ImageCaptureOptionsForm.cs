/*
 * Modal dialog hosting ImageCaptureOptionsControl, sized and titled for the photo, signature or
 * fingerprint image type. ShowDialogs builds it with the typed constructor, calls WriteValuesToUi,
 * shows it, and on OK takes the result of ReadValuesFromUi. The OK handler validates the control
 * first and keeps the dialog open while the input is invalid; Cancel closes it with
 * DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.UiLocalization;

namespace Dalladex.Imaging.CaptureOptions.Views
{
    public class ImageCaptureOptionsForm : DialogView
    {
        #region Constructor

        /// <summary>
        /// This constructor is needed for the form to display correctly in the Windows Forms Designer.
        /// </summary>
        public ImageCaptureOptionsForm()
        {
            // Used by the designer and by Localization.LoadObjects; it calls LocalizeForm, while
            // the typed constructor instead translates its title and caption with Translate.
            InitializeComponent();
            this.LocalizeForm();
        }

        /// <summary>
        /// Initializes a new instance of the the <see cref="ImageCaptureOptionsForm" /> class.
        /// </summary>
        /// <param name="imageType">Spefies the type of image for which the options are being set.</param>
        /// <param name="binaryDbFields">The list of available binary fields in the database table, comma separated.</param>
        /// <param name="asciiDbFields">The list of available ascii fields in the database table, comma separated.</param>
        public ImageCaptureOptionsForm(CaptureImageType imageType, string binaryDbFields, string asciiDbFields)
        {
            InitializeComponent();

            #region Size Initialization for Form and control

            // The height is recorded before InitializeControl because that call can resize the
            // control for the image type; the form grows or shrinks by the same amount. Example:
            // if the control goes from 490 to 400 high, the form loses 90 pixels.
            int height = imageCaptureOptionsControl1.Height;
            imageCaptureOptionsControl1.InitializeControl(imageType, binaryDbFields, asciiDbFields);
            //Resizing the form if control resizes as per the image type.
            Size = new System.Drawing.Size(Width, Height + (imageCaptureOptionsControl1.Height - height));
            #endregion

            // Any other CaptureImageType keeps the designer title and caption, which are the photo
            // texts and are not translated.
            switch (imageType)
            {
                case CaptureImageType.Photo:
                    Text = "Photo Capture Options".Translate();
                    lblCaption.Text = "Configure how to save the photo after it has been captured.".Translate();
                    break;
                case CaptureImageType.Signature:
                    Text = "Signature Capture Options".Translate();
                    lblCaption.Text = "Configure how to save the signature after it has been captured.".Translate();
                    break;
                case CaptureImageType.Fingerprint:
                    Text = "Fingerprint Capture Options".Translate();
                    lblCaption.Text = "Configure how to save the fingerprint after it has been captured.".Translate();
                    break;
            }
        }
        #endregion
        #region Public Functions

        public void WriteValuesToUi(ImageCaptureOptions captureOptions)
        {
            imageCaptureOptionsControl1.WriteValuesToUi(captureOptions);
        }

        public ImageCaptureOptions ReadValuesFromUi()
        {
            return imageCaptureOptionsControl1.ReadValuesFromUi();
        }
        #endregion
        #region Button Click Event Handlers

        #region CmdCancel_Click Event Handler

        /// <summary>
        /// Executes on click on cancel button.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">An instance of EventArgs which contains the event data.</param>
        private void CmdCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion
        #region CmdOk_Click Event Handler

        private void CmdOkClick(object sender, EventArgs e)
        {
            // Setting DialogResult to None keeps the modal dialog open so the user can fix the
            // input; the message box appears only for a missing folder path, and other invalid
            // input is refused without a message.
            if (!imageCaptureOptionsControl1.IsInputValid())
            {
                if (imageCaptureOptionsControl1.FileNameMissing())
                {
                    // Same wording as Localization.FileNameMissing and FileNameMissingCaption.
                    MessageBox.Show("Please enter the folder path where the image files will be saved.", "Folder Path Missing", MessageBoxButtons.OK);
                }
                DialogResult = DialogResult.None;
                return;
            }
            // The caller reads the options back only when the result is OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
        #region CmdHelp_Click Event Handler

        private void CmdHelpClick(object sender, EventArgs e)
        {
            // Opens the help topic for this form through HelpContextId.CaptureOptionsForm.
            DalladexHelp.OpenHelp(HelpContextId.CaptureOptionsForm);
        }
        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSeparater = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.imageCaptureOptionsControl1 = new ImageCaptureOptionsControl();
            this.SuspendLayout();
            // 
            // HelpButton
            // 
            this.HelperButton.Click += CmdHelpClick;
            // 
            // CancelButton
            // 
            this.CancelDialogButton.Click += CmdCancelClick;

            // 
            // OkButton
            // 
            this.OkButton.Text = "Ok";
            this.OkButton.Click += CmdOkClick;
            // 
            // lblSeparater
            // 
            this.lblSeparater.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblSeparater.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeparater.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSeparater.Location = new System.Drawing.Point(7, 520);
            this.lblSeparater.Name = "lblSeparater";
            this.lblSeparater.Size = new System.Drawing.Size(460, 2);
            this.lblSeparater.TabIndex = 12;
            this.lblSeparater.Text = "label2";
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblCaption.AutoSize = true;
            this.lblCaption.Location = new System.Drawing.Point(6, 7);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(328, 15);
            this.lblCaption.TabIndex = 14;
            this.lblCaption.Tag = "DNT";
            this.lblCaption.Text = "Configure how to save the photo after it has been captured.";
            //
            // imageCaptureOptionsControl1
            //
            this.imageCaptureOptionsControl1.Font = new System.Drawing.Font("Arial", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imageCaptureOptionsControl1.Location = new System.Drawing.Point(10, 30);
            this.imageCaptureOptionsControl1.Name = "imageCaptureOptionsControl1";
            this.imageCaptureOptionsControl1.Size = new System.Drawing.Size(460, 490);
            this.imageCaptureOptionsControl1.TabIndex = 15;
            // 
            // ImageCaptureOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.Controls.Add(this.imageCaptureOptionsControl1);
            this.CancelButton = CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(477, 571);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.lblSeparater);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ImageCaptureOptionsForm";
            this.Text = "Photo Capture Options";
            // Manage the correct positioning of controls
            this.Controls.SetChildIndex(this.lblSeparater, 0);
            this.Controls.SetChildIndex(this.lblCaption, 0);
            this.Controls.SetChildIndex(this.imageCaptureOptionsControl1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        #region UserDeclarations

        #endregion
        #region Variables

        private System.ComponentModel.IContainer components;
        #endregion
        #region Controls
        private System.Windows.Forms.Label lblSeparater;
        private System.Windows.Forms.Label lblCaption;
        private ImageCaptureOptionsControl imageCaptureOptionsControl1;
        #endregion

    }
}
