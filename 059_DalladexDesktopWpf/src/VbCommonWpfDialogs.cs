/*
 * Gives COM callers a way to open the free-edition disclaimer window, which WpfUtilities shows.
 */
using System.Runtime.InteropServices;
using Dalladex.Desktop.Common;

namespace Dalladex.Desktop.Wpf
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BDCCED58-780A-4263-A8A0-9950F6076692")]
    [ComVisible(true)]
    public class VbCommonWpfDialogs : IVbCommonWpfDialogs
    {
        public void ShowNoSupportForEditionWindow()
        {
            WpfUtilities.ShowFreeEditionDisclaimerWindow();
        }
    }
}
