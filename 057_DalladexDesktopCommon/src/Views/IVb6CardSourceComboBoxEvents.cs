/*
 * Event interface exposed through IDispatch only, so a COM host receives these calls late bound by
 * the fixed dispatch ids 1 to 3.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common.Views
{
    [Guid("26faec84-0147-415d-b15b-4e9dab02ce37")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6CardSourceComboBoxEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);
        [DispId(2)]
        void ShowPropertiesDialog();
        [DispId(3)]
        void CardSourceSelectionChanged(int cardSourceId);
    }
}
