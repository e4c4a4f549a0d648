/*
 * COM-visible event data describing the wanted state of a navigation button: whether it is shown,
 * whether it is enabled, and its caption. The constructor sets all three, and they stay writable
 * so handlers can change them.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.UiWizard
{
    [GuidAttribute("8FD93D2F-2AE3-4CFB-9524-9014A3FF915A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class UiWizardButtonEventArgs : EventArgs, IUiWizardButtonEventArgs
    {
        public UiWizardButtonEventArgs(bool showButton, bool enableButton, string buttonText)
        {
            ShowButton = showButton;
            EnableButton = enableButton;
            ButtonText = buttonText;
        }

        public bool ShowButton { get; set; }
        public bool EnableButton { get; set; }
        public string ButtonText { get; set; }
    }
}
