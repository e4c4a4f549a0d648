using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using SyneRa.Exceptions;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// The Windows account the program runs under.
    /// </summary>
    [Guid("C71158FF-623A-40FE-8128-B42E654BEF89")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class WindowsUserAccount : IWindowsUserAccount
    {
        public enum IsRunningAsAdministratorResult
        {
            Yes,
            No,
            Unknown
        }

        /// <summary>
        /// Yes when the process runs with the rights of the Administrators group (elevated, under
        /// UAC); Unknown when the account cannot be read.
        /// </summary>
        public IsRunningAsAdministratorResult IsRunningAsAdministrator()
        {
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator)
                        ? IsRunningAsAdministratorResult.Yes
                        : IsRunningAsAdministratorResult.No;
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
            return IsRunningAsAdministratorResult.Unknown;
        }
    }
}
