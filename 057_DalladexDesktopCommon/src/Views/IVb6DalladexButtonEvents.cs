/*
 * IDispatch event interface through which a host hears of clicks and of requests to move focus
 * forward or back.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common.Views
{
    [Guid("914ca22b-547d-4f87-8baa-6ef46d1a13ac")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6DalladexButtonEvents
    {
        [DispId(1)]
        void Click();
        [DispId(2)]
        void MoveFocus(bool moveForward);
    }
}
