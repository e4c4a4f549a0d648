/*
 * Shows a window that lists the free edition's limitations. The title is built from the product
 * and edition titles, and every text is passed through the localization utilities.
 */
using System.Windows;
using System.Windows.Navigation;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Wpf.Views
{
    /// <summary>
    /// Interaction logic for FreeEditionDisclaimerWindow.xaml
    /// </summary>
    public partial class FreeEditionDisclaimerWindow
    {
        public FreeEditionDisclaimerWindow()
        {
            InitializeComponent();
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexAssistant);
            Title = Features.Instance().GetProductTitle() + " " + Features.Instance().GetEditionTitle() + " Edition";
            textBlockDescription.Text = UiLocalizationUtilities.Translate("This is the FREE Edition of <ST>. This edition is provided with certain limitations.", new []{Features.Instance().GetProductTitle()});
            textBlock1.Text = UiLocalizationUtilities.Translate("(1) This software is provided \"AS IS\" and with no warranty.");
            textBlock2.Text = UiLocalizationUtilities.Translate("(2) This software is not eligible to receive phone or e-mail technical support.");
            textBlock3.Text = UiLocalizationUtilities.Translate("(3) Some functionality has been limited or removed.");
            textBlockCopyright.Text = UiLocalizationUtilities.Translate(Localization.CopyrightMessage);
            // The whole window is localized after the individual texts have been assigned.
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>
        /// Hides the window rather than closing it, so the same instance can be shown again.
        /// </summary>
        private void ButtonOkClick(object sender,RoutedEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Starts a process for the link's absolute URI and marks the event handled, so the
        /// hyperlink does not navigate by itself.
        /// </summary>
        private void DalladexTechHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
