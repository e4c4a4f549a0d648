using System;
using System.Windows.Forms;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Common.Views
{
    public class DesktopMainView : UserControl, IView
    {
        private System.ComponentModel.IContainer components;

        public DesktopMainView()
        {
            InitializeComponent();
        }

        public event CommonDelegates.ShowAboutWindow ShowAboutWindowEvent;
        public event CommonDelegates.ExitApplication ExitApplicationEvent;

        #region IView Members

        public virtual void Init()
        {
        }

        public virtual void LocalizeView()
        {
        }

        public virtual void EnableControls(bool enable)
        {
        }

        #endregion //IView Members
        protected virtual void FireShowAboutWindowEvent(string aboutInfo)
        {
            if (ShowAboutWindowEvent != null)
            {
                ShowAboutWindowEvent(this, aboutInfo);
            }
        }

        protected virtual void FireExitApplicationEvent(string exitInfo)
        {
            if (ExitApplicationEvent != null)
            {
                ExitApplicationEvent(this, exitInfo);
            }
        }

        protected virtual void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireExitApplicationEvent(string.Empty);
        }

        protected virtual void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireShowAboutWindowEvent(string.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainViewBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MainViewBase";
            this.Size = new System.Drawing.Size(131, 108);
            this.ResumeLayout(false);
        }
    }
}
