using System;
using System.Runtime.InteropServices;

namespace Dalladex.UiWizard
{
    /// <summary>
    /// Defines an EventArgs with a single public bool data member to indicate whether to
    /// move forward when a UiWizard step hides itself.
    /// </summary>
    [GuidAttribute("999F7454-E57C-4A42-8B64-70749BD76370")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class UiWizardHideMeEventArgs : EventArgs, IUiWizardHideMeEventArgs
    {
        /// <summary>
        /// Carries whether the hiding step wants the wizard to continue forward or go back.
        /// </summary>
        public UiWizardHideMeEventArgs(bool moveForward)
        {
            MoveForward = moveForward;
        }

        /// <summary>
        /// Notifies the UiWizard container if a step hides itself from within
        /// the <see cref="UiWizardContainerControl"/> whether to move forward when
        /// the child step hides itself.
        /// </summary>
        public bool MoveForward{ get; set;}
    }
}
