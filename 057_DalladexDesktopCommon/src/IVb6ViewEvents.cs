using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// The events every ActiveX control wrapper raises to VB6, after the DispIds of its own events.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6ViewEvents
    {
        [DispId(4)]
        void Click();

        [DispId(5)]
        void DblClick();
    }
}
