/*
 * Defines COM-visible web request error codes, where zero means no error and -1 means Unknown.
 */
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

namespace SyneRa.Networking
{
    [ComVisible(true)]
    public enum TelnerenWebRequestErrors
    {
        Unknown = -1,
        None = 0,
        InternetConnectionNotAvailable = 1,
        OpeningWebPage = 2,
        Closing = 3,
    }
}
