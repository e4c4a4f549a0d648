/*
 * Hosts MobileSyncMainView in a fixed-size window with a close button; on Load it localizes its
 * own texts and then initializes the view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Views;
using Dalladex.UiLocalization;

namespace Dalladex.MobileSync.Views
{
    /// <summary>
    /// The Mobile Sync Center window: the device and the sync tasks (MobileSyncMainView) and a
    /// close button. The view is filled when the window loads.
    /// </summary>
    public class MobileSyncMainForm : Form, IView
    {
        private IContainer components = null;

        private MobileSyncMainView MainView;
        private Button CloseButton;

        public MobileSyncMainForm()
        {
            InitializeComponent();
        }

        public void Init()
        {
            LocalizeView();
            MainView.Init();
        }

        public void LocalizeView()
        {
            Text = UiLocalizationUtilities.Translate(Localization.DalladexMobileSyncTitle);
            CloseButton.Text = UiLocalizationUtilities.Translate(Localization.CloseButton);
        }

        public void EnableControls(bool enable)
        {
            MainView.EnableControls(enable);
        }

        /// <summary>
        /// Init runs on Load rather than in the constructor, so the view reads the device state
        /// when the window appears.
        /// </summary>
        private void MobileSyncMainFormLoad(object sender, EventArgs e)
        {
            Init();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CloseButton returns Cancel and is the form's CancelButton, so Esc or the button ends a
        /// modal ShowDialog; the lowercase texts set here are overwritten by LocalizeView on load.
        /// </summary>
        private void InitializeComponent()
        {
            this.MainView = new MobileSyncMainView();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MainView
            // 
            this.MainView.Location = new System.Drawing.Point(0, 0);
            this.MainView.Name = "MainView";
            this.MainView.Size = new System.Drawing.Size(474, 290);
            this.MainView.TabIndex = 0;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(355, 296);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(105, 35);
            this.CloseButton.TabIndex = 1;
            this.CloseButton.Text = "close";
            this.CloseButton.UseVisualStyleBackColor = true;
            // 
            // MobileSyncMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(474, 342);
            this.Controls.Add(this.MainView);
            this.Controls.Add(this.CloseButton);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MobileSyncMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "mobile sync center";
            this.Load += new System.EventHandler(this.MobileSyncMainFormLoad);
            this.ResumeLayout(false);
        }
    }
}
