/*
 * Dual COM interface with two HTTP calls that each return an int; GetHttpResponse hands back the
 * response text through an out parameter.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Cache;
using System.Runtime.InteropServices;
using Drawing = System.Drawing;

namespace SyneRa.Networking
{
    [ComVisible(true), Guid("E194E828-2AD5-4FF4-9702-82EDEB2E5493"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IVb6WebManager
    {
        int GetHttpResponse(string url, out string response);
        int GetHttpImage(string url, string imagePath);
    }
}
