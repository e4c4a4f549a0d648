/*
 * COM dual interface exposing the single enabled flag carried by UiWizardEnableButtonEventArgs.
 */
using System.Runtime.InteropServices;

namespace Dalladex.UiWizard
{
    [GuidAttribute("DB69765D-EC92-49E7-9495-43D9610A367A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IUiWizardEnableButtonEventArgs
    {
        bool EnableButton { get; set; }
    }
}
