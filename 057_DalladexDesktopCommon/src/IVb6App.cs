/*
 * Dual COM interface with a fixed GUID for initializing from a product folder, reloading and
 * logging in to VeldaVio, and loading a card source.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common
{
    [Guid("97D1E635-52F0-4B98-8704-88205925D0DD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IVb6App
    {
        void Init(string productFolderPath);
        void ReloadVeldaVioConnectionInfo();
        bool LogInToVeldaVio(string userName, string password);
        bool LoadCardSource(int cardSourceId);
    }
}
