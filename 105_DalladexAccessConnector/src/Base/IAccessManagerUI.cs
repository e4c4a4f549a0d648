/*
 * UI contract, hidden from COM, whose only member asks the application to exit.
 */
using System.Runtime.InteropServices;

namespace Dalladex.AccessConnector.Base
{
    [ComVisible(false)]
    public interface IAccessManagerUI
    {
        void ExitApp();
    }
}
