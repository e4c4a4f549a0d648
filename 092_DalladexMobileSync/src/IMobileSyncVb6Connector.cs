/*
 * Exposes ShowUi to COM clients as a dual interface under a fixed GUID, returning a bool.
 */
using System.Runtime.InteropServices;

namespace Dalladex.MobileSync
{
    [
    ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsDual),
    Guid("011921FF-6A39-4881-832D-02CFBBCEE566")
        ]
    public interface IMobileSyncVb6Connector
    {
        bool ShowUi(int groupId, string username, string password);
    }
}
