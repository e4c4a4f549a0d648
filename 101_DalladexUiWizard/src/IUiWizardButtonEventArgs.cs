/*
 * COM dual interface exposing the button state carried by UiWizardButtonEventArgs: its visibility,
 * enabled flag and caption text.
 */
using System.Runtime.InteropServices;

namespace Dalladex.UiWizard
{
    [GuidAttribute("4F65864C-4093-426B-9CF8-626DA3133F92")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IUiWizardButtonEventArgs
    {
        bool ShowButton { get; set; }
        bool EnableButton { get; set; }
        string ButtonText { get; set; }
    }
}
