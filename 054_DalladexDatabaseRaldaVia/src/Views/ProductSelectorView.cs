/*
 * Shows the transfer source as a passive panel. Its properties read and write the label texts and
 * the colour of the database value. Two events let the parent react to the product being changed
 * or selected. Init and LocalizeView do nothing, so the parent supplies every text, and
 * EnableControls switches the whole control.
 */
#region using directives
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Views;
#endregion

namespace Dalladex.Database.RaldaVia.Views
{
    /// <summary>
    /// The source panel of the transfer: a title, then the installed product's database and its
    /// location. ToggleView fills the texts and listens for a product change or selection.
    /// </summary>
    public class ProductSelectorView : UserControl, IView
    {
        #region controls
        private Label TitleLabel;
        private Label DatabaseLabel;
        private Label DatabaseTextLabel;
        private Label LocationLabel;
        private Label LocationTextLabel;
        #endregion

        #region construction
        public ProductSelectorView()
        {
            InitializeComponent();
        }
        #endregion

        #region events
        public event EventHandler ProductChangedEvent;
        public event EventHandler ProductSelectedEvent;

        /// <summary>
        /// The event is raised only when a handler is attached; the method is virtual so a derived
        /// control can add its own handling.
        /// </summary>
        protected virtual void OnProductChangedEvent(object sender, EventArgs e)
        {
            if (ProductChangedEvent != null)
            {
                ProductChangedEvent(sender, e);
            }
        }

        protected virtual void OnProductSelectedEvent(object sender, EventArgs e)
        {
            if (ProductSelectedEvent != null)
            {
                ProductSelectedEvent(sender, e);
            }
        }
        #endregion

        #region properties
        public string Title
        {
            get { return TitleLabel.Text; }
            set { TitleLabel.Text = value; }
        }

        public string DatabaseLabelText
        {
            get { return DatabaseLabel.Text; }
            set { DatabaseLabel.Text = value; }
        }

        public string LocationLabelText
        {
            get { return LocationLabel.Text; }
            set { LocationLabel.Text = value; }
        }

        public string DatabaseText
        {
            get { return DatabaseTextLabel.Text; }
            set { DatabaseTextLabel.Text = value; }
        }

        /// <summary>
        /// Only the database value's colour can be set from outside; the captions and title keep
        /// the grey set in InitializeComponent.
        /// </summary>
        public Color DatabaseTextForeColor
        {
            get { return DatabaseTextLabel.ForeColor; }
            set { DatabaseTextLabel.ForeColor = value; }
        }

        public string LocationText
        {
            get { return LocationTextLabel.Text; }
            set { LocationTextLabel.Text = value; }
        }
        #endregion

        #region IView Interface
        /// <summary>
        /// This is empty because the parent fills all texts through the properties.
        /// </summary>
        public void Init()
        {
        }

        public void LocalizeView()
        {
        }

        /// <summary>
        /// Disabling the UserControl disables all five labels with it.
        /// </summary>
        public void EnableControls(bool enable)
        {
            Enabled = enable;
        }
        #endregion

        /// <summary>
        /// The labels sit at fixed points: captions at x 0 and values at x 105, in rows at y 28 and
        /// y 54. The value labels widen with the control through their right anchor, and the title
        /// is docked at the top.
        /// </summary>
        private void InitializeComponent()
        {
            var textColor = Color.FromArgb(64, 64, 64);
            TitleLabel = new Label { AutoSize = true, Dock = DockStyle.Top, Font = new Font("Segoe UI", 9.75F, FontStyle.Bold), ForeColor = textColor, Name = "TitleLabel", Text = "source title" };
            DatabaseLabel = new Label { Location = new Point(0, 28), Size = new Size(100, 20), ForeColor = textColor, Name = "DatabaseLabel", Text = "database:" };
            DatabaseTextLabel = new Label { Location = new Point(105, 28), Size = new Size(340, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Name = "DatabaseTextLabel", Tag = "DNT" };
            LocationLabel = new Label { Location = new Point(0, 54), Size = new Size(100, 20), ForeColor = textColor, Name = "LocationLabel", Text = "location:" };
            LocationTextLabel = new Label { Location = new Point(105, 54), Size = new Size(340, 40), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Name = "LocationTextLabel", Tag = "DNT" };

            SuspendLayout();
            Controls.Add(LocationTextLabel);
            Controls.Add(LocationLabel);
            Controls.Add(DatabaseTextLabel);
            Controls.Add(DatabaseLabel);
            Controls.Add(TitleLabel);
            Name = "ProductSelectorView";
            Size = new Size(454, 100);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
