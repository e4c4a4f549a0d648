/*
 * COM-visible class that implements the interface by creating a new WebManager on each call and
 * casting its result to int for COM callers. It keeps no state between calls.
 */
using System;
using System.Runtime.InteropServices;

namespace SyneRa.Networking
{
    [Guid("2EE0EED9-EDEA-493F-A51B-14441D28D12C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Vb6WebManager : IVb6WebManager
    {
        public int GetHttpResponse(string url, out string response)
        {
            return (int)new WebManager().GetHttpResponse(url, out response);
        }

        public int GetHttpImage(string url, string imagePath)
        {
            return (int)new WebManager().GetHttpImage(url, imagePath);
        }
    }
}
