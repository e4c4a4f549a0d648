/*
 * WPF user control that previews a DirectShow camera in a WinForms picture box and grabs single
 * still frames on demand. InitializeControl turns a camera name into a device index and starts the
 * preview, and ChangeCamera does the same from an index. The Capture button subscribes to the
 * frame event and grabs a frame. CaptureDone unsubscribes, copies the bitmap into the second
 * picture box and raises ImageCaptured. SaveImage writes the last copy to the file path, and
 * unloading disposes the capture.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Imaging.DirectX;
using Dalladex.UiLocalization;
using DWF = System.Drawing;

namespace Dalladex.Imaging.PhotoCapture.Views
{
    public partial class DirectShowCaptureControl
    {
        /// <summary>
        /// Upper bounds passed to the aspect-preserving reduction of the camera frame size, shared
        /// by both picture boxes.
        /// </summary>
        private const int MaxPreviewHeight = 240;
        private const int MaxPreviewWidth = 320;

        private string _imageFile;
        private DWF.Bitmap _capturedImage;

        /// <summary>
        /// Its VideoInputDevices list is indexed with positions found in the separate list from
        /// GetCameraList, so both enumerations are assumed to list the devices in the same order.
        /// </summary>
        private Filters _filters = new Filters();
        /// <summary>
        /// -1 means no camera is selected.
        /// </summary>
        private int _cameraIndex;
        /// <summary>
        /// Current capture graph, or null when no camera is selected; it is rebuilt on every
        /// StartPreview.
        /// </summary>
        private Capture _capture;
        
        public delegate void ImageCapturedEventHandler();

        public event ImageCapturedEventHandler ImageCaptured;

        private void OnImageCaptured()
        {
            try
            {
                if(ImageCaptured != null)
                    ImageCaptured();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }


        public DirectShowCaptureControl()
        {
            try
            {
                InitializeComponent();

                UiLocalizationUtilities.LocalizeUserControl(this);

                // No camera is selected until InitializeControl or ChangeCamera chooses one.
                _cameraIndex = -1;
            }
            catch (Exception e) 
            {
                e.HandleException();
            }
        }

        public void InitializeControl(string imageFile, string cameraName)
        {
            try
            {
                _imageFile = imageFile;

                var availableCameras = DirectShowUtilities.GetCameraList();

                // Exact, case-sensitive match; an unknown or null name gives -1, which leaves the
                // preview empty.
                _cameraIndex = availableCameras.FindIndex(cn => cn == cameraName);

                StartPreview();
            }
            catch (Exception e) 
            {
                e.HandleException();
            }
        }
    
        public void SaveImage()
        {
            try
            {
                // Nothing is written before a frame has been captured or when no path was given.
                if (_capturedImage == null || string.IsNullOrWhiteSpace(_imageFile))
                    return;

                _capturedImage.Save(_imageFile);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public void ChangeCamera(int cameraIndex)
        {
            try
            {
                // A negative index clears the preview.
                _cameraIndex = cameraIndex;
                StartPreview();
            }
            catch (Exception e) 
            {
                e.HandleException();
            }

        }

        private void StartPreview()
        {
            try
            {
                // The previous graph is disposed before one is built for the new device, so the
                // old device is released.
                if (_capture != null)
                {
                    _capture.Dispose();
                    _capture = null;
                }

                var selectedCamera = _cameraIndex >= 0 ? _filters.VideoInputDevices[_cameraIndex] : null;
                
                if (selectedCamera != null)
                    _capture = new Capture(selectedCamera, null, false) { AllowSampleGrabber = true };

                // The boxes are sized from the new frame size before the live box is attached as
                // the preview window.
                ResizePictureBoxesForDevice();

                if (_capture != null)
                    _capture.PreviewWindow = PicBoxLiveStream;
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        
        }

        private void ResizePictureBoxesForDevice()
        {
            if (_capture == null)
                return;

            var captureFramesize = _capture.FrameSize;

            // The sizes stay unchanged when the frame size is unknown or zero.
            if (captureFramesize.Height < 1 || captureFramesize.Width < 1)
                return;

            double reducedHeight;
            double reducedWidth;

            MathUtilities.ReduceDimensionsWhileKeepingAspectRatio(captureFramesize.Height, captureFramesize.Width,
                                                                          MaxPreviewHeight, MaxPreviewWidth, out reducedHeight, out reducedWidth);

            // Skips sizing when the reduction gives a box smaller than one pixel.
            if (reducedHeight < 1 || reducedWidth < 1)
                return;

            // Both picture boxes and their WPF hosts get the same size, so the captured frame is
            // shown at the size of the live stream.
            PicBoxLiveStream.Size = new DWF.Size((int) reducedWidth, (int) reducedHeight);

            FormsHostLiveStream.Height = PicBoxLiveStream.Height;
            FormsHostLiveStream.Width = PicBoxLiveStream.Width;
            
            PicBoxPreview.Size = PicBoxLiveStream.Size;
            
            FormsHostPreview.Height = PicBoxPreview.Height;
            FormsHostPreview.Width = PicBoxPreview.Width;
        }


        private void CaptureButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The handler is subscribed just before the grab so that CaptureDone handles this
                // one frame and then unsubscribes itself. With no camera selected, _capture is
                // null and the exception goes to HandleException.
                _capture.FrameEvent2 += CaptureDone;
                _capture.GrabImage();
            }
            catch (Exception ex) 
            {
                ex.HandleException();
            }
        }

        private void CaptureDone(DWF.Bitmap e)
        {
            try
            {
                // Unsubscribing first stops later frames, or repeated clicks, from stacking up
                // handler calls.
                _capture.FrameEvent2 -= CaptureDone;

                // The frame is copied so the image kept for preview and saving does not depend on
                // the bitmap passed to the event.
                _capturedImage = new DWF.Bitmap(e);

                PicBoxPreview.Image = _capturedImage;

                OnImageCaptured();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        private void UserControlUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_capture != null)
                {
                    _capture.Dispose();
                    _capture = null;
                }

                _filters = null;
            }
            catch (Exception ex) 
            {
                ex.HandleException();
            }
        }



    }
}
