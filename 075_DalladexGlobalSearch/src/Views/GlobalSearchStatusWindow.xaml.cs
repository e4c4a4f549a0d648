using System.Windows;
using Dalladex.UiLocalization;

namespace Dalladex.GlobalSearch.Views
{
    /// <summary>Interaction logic for GlobalSearchStatusWindow.xaml</summary>
    /// <seealso cref="System.Windows.Window" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class GlobalSearchStatusWindow
    {
        /// <summary>Gets or sets the text.</summary>
        public string Text
        {
            get { return SearchTextBlock.Text; }
            set { SearchTextBlock.Text = value; }
        }

        /// <summary>Gets or sets the value.</summary>
        public double Value
        {
            get { return SearchProgressBar.Value; }
            set
            {
                // The label shows whole percent of Maximum, truncated; for example 3 of 7 gives
                // "42%". A Maximum of zero gives an undefined result.
                PercentageTextBlock.Text = $@"{(int)((value / SearchProgressBar.Maximum) * 100)}%";
                SearchProgressBar.Value = value;
            }
        }

        /// <summary>Gets or sets the maximum.</summary>
        public double Maximum
        {
            get { return SearchProgressBar.Maximum; }
            set { SearchProgressBar.Maximum = value; }
        }

        public bool CancelRequested { get; set; }

        /// <summary>Initializes a new instance of the <see cref="GlobalSearchStatusWindow"/> class.</summary>
        public GlobalSearchStatusWindow()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>Starts this instance.</summary>
        public void Start()
        {
            // Value goes through the setter so the percentage label resets together with the bar.
            Value = 0.0;
        }

        /// <summary>Stops this instance.</summary>
        public void Stop()
        {
            // This sets 100 regardless of Maximum, so the bar is only full when Maximum is 100.
            Value = 100;
        }

        #region Event Handlers

        /// <summary>Handles the Click event of the CancelButton control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Cancel is ignored once Value reaches Maximum, so a finished search is not flagged as
            // cancelled.
            if (Value < Maximum)
            {
                // Only a flag is set; the search loop has to poll it and stop on its own.
                CancelRequested = true;
                Text = UiLocalizationUtilities.Translate("Canceling search...");
            }
        }

        #endregion
    }
}
