/*
 * COM dual interface exposing the direction flag carried by UiWizardHideMeEventArgs to COM
 * clients.
 */
using System.Runtime.InteropServices;

namespace Dalladex.UiWizard
{
    [GuidAttribute("7D680631-B8C5-4D31-A24F-6F9B2C3A421B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IUiWizardHideMeEventArgs
    {
        bool MoveForward { get; set; }
    }
}
