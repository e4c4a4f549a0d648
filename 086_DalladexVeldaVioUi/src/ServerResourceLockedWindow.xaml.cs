/*
 * Shows who holds a server resource lock and lets the user override it with the Administrator
 * account's password. Unlock checks the typed password against that account. A wrong one is
 * reported in a message box and the dialog stays open, while a right one sets DialogResult to true
 * and hides the window. VeldaVioUiServices opens it modally and treats only a true result as
 * approval.
 */
using System.Windows;
using System.Windows.Controls;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.VeldaVio.Ui
{
    /// <summary>
    /// Interaction logic for ServerResourceLockedWindow.xaml
    /// </summary>
    public partial class ServerResourceLockedWindow : DalladexWindow
    {
        internal const string DefaultAdminName = "Administrator";

        public ServerResourceLockedWindow()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeWindow(this);
        }

        public ServerResourceLockedWindow(string userName, string workstationName, string hardwareId)
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeWindow(this);

            // The three values fill the caption's <ST> markers in this order.
            textBlockLockedBy.Text = UiLocalizationUtilities.Translate(Localization.ResourceLockedByString, new string[] { userName, workstationName, hardwareId });
        }

        bool IsPasswordValid()
        {
            UserAccountInfo userAccount = VeldaVioDataManager.Instance().GetUserAccountInfo(DefaultAdminName);

            // With no Administrator account found, every password is rejected, so Unlock can't
            // succeed.
            if (userAccount == null)
                return false;
            else
                return userAccount.IsPasswordValid(textBoxPassword.Text);
        }

        private void ButtonUnlockClick(object sender, RoutedEventArgs e)
        {
            // Check the password.
            if (!IsPasswordValid())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.InvalidAdminPasswordMessage), 
                    UiLocalizationUtilities.Translate(Localization.InvalidAdminPasswordTitle), MessageBoxButton.OK);
                return;
            }

            this.DialogResult = true;

            // Close the window.
            Hide();
        }

        /// <summary>
        /// Leaves DialogResult unset, so ShowServerResourcesLockDialog returns false.
        /// </summary>
        private void ButtonCloseClick(object sender, RoutedEventArgs e)
        {
            // Close the window.
            Hide();
        }
}
}
