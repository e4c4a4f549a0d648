/*
 * Exposes the capture dialog and the camera list to COM clients through
 * IVbDirectShowCameraConnector only, since no class interface is generated. Each call catches any
 * exception, passes it to HandleException and returns false or null instead.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Imaging.PhotoCapture.Views;

namespace Dalladex.Imaging.PhotoCapture
{
    [ComVisible(true)]
    [Guid("954D27B2-F6C1-4388-82BE-A3A3CB3F8528")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VbDirectShowCameraConnector : IVbDirectShowCameraConnector
    {

        public bool ShowCapturePhotoDialog(string tempFileName, string cameraName)
        {
            try
            {
                var captureWindow = new DirectShowCaptureWindow();
                captureWindow.InitializeDialog(tempFileName, cameraName);
                captureWindow.ShowDialog();

                // True only when the Save button set DialogResult; Cancel or closing the window
                // gives false or null, and both become false.
                return captureWindow.DialogResult == true;
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }

        public VbStringList GetCaptureDevices()
        {
            try
            {
                return DirectShowUtilities.GetCameraListForVb6();
            }
            catch (Exception e)
            {
                e.HandleException();
                return null;
            }
        }
    }
}
