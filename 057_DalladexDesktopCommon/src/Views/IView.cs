using JetBrains.Annotations;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// Abstraction over windows and user controls that implement the MVP pattern. By requiring
    /// a certain level of behavior, we can operate on any window or control level control with
    /// these functions. See the JSI.EnableAllControls utility in the Dalladex.Database project for
    /// an example.
    /// </summary>
    [PublicAPI]
    public interface IView
    {
        /// <summary>
        /// Called once before the view is used; LocalizeView can then apply text for the current
        /// language.
        /// </summary>
        void Init();
        void LocalizeView();
        /// <summary>
        /// Lets a caller switch all input on or off without knowing the concrete window or control.
        /// </summary>
        void EnableControls(bool enable);
    }
}
