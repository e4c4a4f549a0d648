using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// Interface used to expose the WindowsUserAccount class to VB6.
    /// </summary>
    [Guid("8DF6764A-BDC1-4FB8-89DD-E7E8DE9DB508")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IWindowsUserAccount
    {
        /// <summary>
        /// The result type is nested in WindowsUserAccount, so COM clients see it through that
        /// class.
        /// </summary>
        WindowsUserAccount.IsRunningAsAdministratorResult IsRunningAsAdministrator();
    }
}
