/*
 * Declares the events of the search results wizard as an IDispatch-only COM interface: moving
 * focus and setting or enabling the Next button.
 */
using System.Runtime.InteropServices;
using Dalladex.UiWizard;

namespace Dalladex.GlobalSearch.Interop
{
    /// <summary>Public definition of the released COM server class.</summary>
    [Guid("de186bff-6f5e-4bbf-b94c-ee677657e19c")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6GlobalSearchResultsEvents
    {
        /// <summary>
        /// Late-bound sinks bind by these DispIds, so changing them breaks existing handlers.
        /// </summary>
        [DispId(1)]
        void MoveFocus(bool moveForward);

        [DispId(2)]
        void SetNextButton(object sender, UiWizardButtonEventArgs e);

        [DispId(3)]
        void EnableNextButton(object sender, UiWizardEnableButtonEventArgs e);
    }
}
