#region using directives
using System;
using System.Windows.Forms;
using Dalladex.UiLocalization;
#endregion

namespace Dalladex.Desktop.Common.Views.Database
{
    public partial class DbConnectionView : UserControl, IView
    {
        #region construction
        /// <summary>
        ///  basic constructor
        /// </summary>
        public DbConnectionView()
        {
            InitializeComponent();
        }
        #endregion

        #region IDbConnectionInfoView Interface
        /// <summary>
        /// Title for connection to be shown.
        /// </summary>
        public string Title
        {
            get
            {
                return this.TitleLabel.Text;
            }
            set
            {
                this.TitleLabel.Text = value;
            }
        }
        /// <summary>
        /// Instructions for user.
        /// </summary>
        public string Instructions
        {
            get
            {
                return this.InstructionsLabel.Text;
            }
            set
            {
                this.InstructionsLabel.Text = value;
            }
        }
        /// <summary>
        /// Text of the "Configure..." link.
        /// </summary>
        public string ConfigLinkText
        {
            get
            {
                return this.ConfigLinkLabel.Text;
            }
            set
            {
                this.ConfigLinkLabel.Text = value;
            }
        }
        /// <summary>
        /// Text for connection to be shown.
        /// </summary>
        public string ConnectionText
        {
            get
            {
                return this.ConnectionTextLabel.Text;
            }
            set
            {
                this.ConnectionTextLabel.Text = value;
            }
        }

        /// <summary>
        /// Raised when the configure link is clicked. The sender is this view, not the link label.
        /// </summary>
        public event EventHandler ConfigLinkEvent;
        /// <summary>
        /// Configure link from view.
        /// </summary>
        /// <param name="sender"> the object that raised the event.</param>
        /// <param name="e">  additional arguments.</param>
        protected virtual void OnConfigLinkEvent(Object sender, EventArgs e)
        {
            // With no subscribers, a click has no effect.
            if (ConfigLinkEvent != null)
            {
                ConfigLinkEvent(sender, e);
            }
        }

        #endregion
        #region IView Interface
        /// <summary>
        /// Nothing to initialise. The texts are set through the properties.
        /// </summary>
        public void Init()
        {
        }

        /// <summary>
        /// This overwrites ConfigLinkText, so set a custom link text after localizing, not before.
        /// </summary>
        public void LocalizeView()
        {
            ConfigLinkLabel.Text = UiLocalizationUtilities.Translate("Configure");
        }

        /// <summary>
        /// Disabling the control also disables every child, including the configure link.
        /// </summary>
        public void EnableControls(bool enable)
        {
            Enabled = enable;
        }

         #endregion
        #region Control events
        /// <summary>
        ///  when user clicks on the configure link raise the configure link event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigLinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnConfigLinkEvent(this, new EventArgs());
        }
        #endregion
    }
}
