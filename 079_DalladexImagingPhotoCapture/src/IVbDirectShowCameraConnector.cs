using System.Runtime.InteropServices;
using SyneRa;

namespace Dalladex.Imaging.PhotoCapture
{
    /// <summary>
    /// Interface to be used by VB6
    /// </summary>
    [ComVisible(true)]
    [Guid("A8B9B5E3-01BD-4420-8A8D-1D1A14E8A2C8")]
    public interface IVbDirectShowCameraConnector
    {
        /// <summary>
        /// Returns true only if the user saved; the image goes to tempFileName.
        /// </summary>
        bool ShowCapturePhotoDialog(string tempFileName, string cameraName);

        /// <summary>
        /// Null when the device list cannot be read.
        /// </summary>
        VbStringList GetCaptureDevices();

    }
}
