using Dalladex.VeldaVio;
using SyneRa.Exceptions;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.MobileSync
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients get no automatic class interface. They can call
    /// this class only through IMobileSyncVb6Connector.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("173507DC-91F5-4F2B-A683-C87598F32E8F")]
    [ComVisible(true)]
    public class MobileSyncVb6Connector : IMobileSyncVb6Connector
    {
        /// <summary>
        /// The caller's user logs in and its group is loaded before the dialog shows. The method
        /// returns true once the dialog has closed and false if the log-in fails or an exception
        /// was handled.
        /// </summary>
        public bool ShowUi(int groupId, string username, string password)
        {
            try
            {
                var veldaVioDataManager = VeldaVioDataManager.Instance();
                if (!veldaVioDataManager.Login(username, password))
                {
                    return false;
                }
                veldaVioDataManager.LoadCardSource(groupId);
                var transferTool = new Views.MobileSyncMainForm();
                // ShowDialog blocks until the user closes the form. The COM caller therefore waits
                // for the whole session to end.
                transferTool.ShowDialog();
                return true;
            }
            catch (Exception e)
            {
                // Exceptions are caught here and turned into a false return, so none cross the COM
                // boundary.
                e.HandleException();
                return false;

            }
        }
    }
}
