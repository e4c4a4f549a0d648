using System.Runtime.InteropServices;
using Dalladex.GlobalSearch.Views;

namespace Dalladex.GlobalSearch.Interop
{
    /// <summary>Defines the controller of the <see cref="GlobalSearchStatusWindow" />. This is not a control;
    /// it controls a WPF window that shows the progress of a search.
    /// </summary>
    [ComVisible(true)]
    [Guid("6E33DDD5-1E11-409D-ABB7-982CD69AB26F")]
    public interface IVb6GlobalSearchResultStatusWindowController
    {
        /// <summary>Shows the window.</summary>
        /// <param name="currentStep">The current step.</param>
        /// <param name="totalSteps">The total steps.</param>
        /// <param name="text">The text.</param>
        void ShowWindow(int currentStep, int totalSteps, string text);

        /// <summary>Gets a value indicating whether the cancel button was pressed.</summary>
        /// <returns></returns>
        bool WasCancelPressed();

        /// <summary>Hides the window.</summary>
        void HideWindow();
    }
}
