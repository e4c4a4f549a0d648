/*
 * COM-visible event data carrying only a requested enabled state for a navigation button. The
 * constructor sets it, and handlers can overwrite it afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.UiWizard
{
    [GuidAttribute("E6E2705C-824C-4670-B3FB-4E77F1BD07D7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class UiWizardEnableButtonEventArgs : EventArgs, IUiWizardEnableButtonEventArgs
    {
        public UiWizardEnableButtonEventArgs(bool enableButton)
        {
            EnableButton = enableButton;
        }

        public bool EnableButton { get; set; }
    }
}
