/*
 * Base window that sets a shared icon, the system control background and centred startup, then
 * localizes its user interface text once the window has loaded.
 */
using System.Windows;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Wpf.Controls
{
    public class DalladexWindow : Window
    {
        protected DalladexWindow()
        {
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Carnegie);
            Background = SystemColors.ControlBrush;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Localizing on Loaded rather than here lets content added by derived constructors,
            // which run after this one, be included.
            Loaded += DalladexWindowLoaded;
        }

        private void DalladexWindowLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Automatically localize all user interface text in this window.
            UiLocalizationUtilities.LocalizeWindow(this);
        }
    }
}
