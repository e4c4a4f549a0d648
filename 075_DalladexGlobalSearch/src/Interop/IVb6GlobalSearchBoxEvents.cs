using System;
using System.Runtime.InteropServices;

namespace Dalladex.GlobalSearch.Interop
{
    /// <summary>The VB6 events.</summary>
    [Guid("44668708-a697-41b8-9429-92a3495380e3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6GlobalSearchBoxEvents
    {
        /// <summary>Moves the focus to the previous of next form component, as indicated.</summary>
        /// <param name="moveForward">If true, move focus to the next component in the form, otherwise move focus to the previous component.</param>
        [DispId(1)]
        void MoveFocus(bool moveForward);

        /// <summary>Executes the search.</summary>
        /// <param name="searchText">The search text.</param>
        [DispId(2)]
        void ExecuteSearch(string searchText);
    }
}
