using System.Windows;
using JetBrains.Annotations;

namespace Dalladex.Desktop.Common
{
    /// <remarks>
    /// This interface cannot be marked COM visible because it inherits from IInputElement.
    /// </remarks>
    [PublicAPI]
    public interface IVb6CompatWpfControl : IInputElement
    {
        // These methods are used by VB6 so that it knows whether it should try to move focus (via
        // SetFocus) to the last control or the first control.
        bool DoesFirstControlHaveFocus();
        /// <summary>
        /// Lets VB6 choose whether focus moves to the first or the last inner control when tabbing.
        /// </summary>
        bool DoesLastControlHaveFocus();
    }
}
