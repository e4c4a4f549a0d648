/*
 * Runs the camera session behind the control. initializeControl loads the SDK, takes the first
 * camera, registers the three callbacks, opens a session, directs pictures to this PC and live
 * view to the PC, then starts the timer whose ticks draw live frames. The button sends a
 * take-picture command; the camera then raises an object event that downloads the picture to
 * file_name and shows it, and a shutdown state event stops the session. terminateControl undoes
 * the steps in reverse, each guarded by its own flag or handle test, so it can follow an
 * initializeControl that returned part way. camera_handle and file_name are static and shared by
 * every instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace DrateVo
{
    public partial class DrateVo
    {
        /// <summary>
        /// Opens the first camera found, shows its live view and saves each picture taken to
        /// file_name_. A missing camera is reported and leaves the control without a session.
        /// </summary>
        public void initializeControl(string file_name_)
        {
            // Stored before any check, so even a failed start replaces the file name used by later
            // downloads.
            file_name = file_name_;

            // Returning here leaves is_sdk_loaded false, so terminateControl will not call
            // EdsTerminateSDK.
            if (CameraControl.EdsInitializeSDK() != CameraControl.EDS_ERR_OK)
            {
                Interaction.MsgBox("Unable to load the camera SDK.", MsgBoxStyle.OkOnly | MsgBoxStyle.Exclamation, null);
                return;
            }
            is_sdk_loaded = true;

            IntPtr camera_list;
            int camera_count = 0;
            // The list reference is released whether or not a camera was found; only the child
            // taken at index 0 is kept.
            if (CameraControl.EdsGetCameraList(out camera_list) == CameraControl.EDS_ERR_OK)
            {
                CameraControl.EdsGetChildCount(camera_list, out camera_count);
                if (camera_count > 0)
                {
                    CameraControl.EdsGetChildAtIndex(camera_list, 0, out camera_handle);
                }
                CameraControl.EdsRelease(camera_list);
            }
            // camera_count stays 0 both when the list call fails and when the list is empty.
            if (camera_count == 0)
            {
                Interaction.MsgBox("No camera was found. Connect the camera, switch it on and try again.", MsgBoxStyle.OkOnly | MsgBoxStyle.Exclamation, null);
                return;
            }
            // The status is not checked; device_info feeds only the message below.
            CameraControl.EdsGetDeviceInfo(camera_handle, out device_info);

            // The registered delegates are the instance fields made in the constructor, and the
            // context argument is 0.
            EdsSetObjectEventHandler(camera_handle, CameraControl.kEdsObjectEvent_All, inObjectEventHandler, 0);
            EdsSetPropertyEventHandler(camera_handle, CameraControl.kEdsPropertyEvent_All, inPropertyEventHandler, 0);
            EdsSetCameraStateEventHandler(camera_handle, CameraControl.kEdsStateEvent_All, inStateEventHandler, 0);

            // Returning here leaves the SDK loaded and camera_handle held; terminateControl
            // releases both.
            if (CameraControl.EdsOpenSession(camera_handle) != CameraControl.EDS_ERR_OK)
            {
                Interaction.MsgBox("Unable to open the camera " + device_info.szDeviceDescription + ".", MsgBoxStyle.OkOnly | MsgBoxStyle.Exclamation, null);
                return;
            }
            session_opened = true;

            // Pictures come to this PC, which tells the camera it has room for them.
            uint save_to = CameraControl.kEdsSaveTo_Host;
            CameraControl.EdsSetPropertyData(camera_handle, CameraControl.kEdsPropID_SaveTo, 0, Marshal.SizeOf(save_to), ref save_to);
            // NumberOfFreeClusters is int.MaxValue and BytesPerSector is 4096, so the reported
            // room is 2147483647 × 4096 = 8,796,093,018,112 bytes.
            CameraControl.EdsSetCapacity(camera_handle, new CameraControl.EdsCapacity { NumberOfFreeClusters = 0x7FFFFFFF, BytesPerSector = 0x1000, Reset = 1 });

            uint output_device = CameraControl.kEdsEvfOutputDevice_PC;
            CameraControl.EdsSetPropertyData(camera_handle, CameraControl.kEdsPropID_Evf_OutputDevice, 0, Marshal.SizeOf(output_device), ref output_device);
            // The timer only starts once the session is open and live view goes to the PC.
            tmrliveData.Enabled = true;
        }

        /// <summary>
        /// Stops the live view and closes the session and the SDK.
        /// </summary>
        public void terminateControl()
        {
            // Stopping the timer first keeps ticks from drawing while the session is torn down.
            tmrliveData.Enabled = false;
            if (session_opened)
            {
                uint output_device = CameraControl.kEdsEvfOutputDevice_TFT;
                CameraControl.EdsSetPropertyData(camera_handle, CameraControl.kEdsPropID_Evf_OutputDevice, 0, Marshal.SizeOf(output_device), ref output_device);
                CameraControl.EdsCloseSession(camera_handle);
                session_opened = false;
            }
            // camera_handle is static, so this releases the handle for every instance and zeroes
            // it so a second call skips the release.
            if (camera_handle != IntPtr.Zero)
            {
                CameraControl.EdsRelease(camera_handle);
                camera_handle = IntPtr.Zero;
            }
            if (is_sdk_loaded)
            {
                CameraControl.EdsTerminateSDK();
                is_sdk_loaded = false;
            }
        }

        private void cmdTakePicture_Click(object sender, EventArgs e)
        {
            // This also covers a camera that sent a shutdown event, which clears session_opened.
            if (!session_opened)
            {
                return;
            }
            uint result = CameraControl.EdsSendCommand(camera_handle, CameraControl.kEdsCameraCommand_TakePicture, 0);
            if (result != CameraControl.EDS_ERR_OK)
            {
                // The status is shown in hexadecimal; a status of 129 appears as 81.
                Interaction.MsgBox("Unable to take the picture (error " + result.ToString("X") + ").", MsgBoxStyle.OkOnly | MsgBoxStyle.Exclamation, null);
            }
        }

        /// <summary>
        /// Shows the camera's current live view frame.
        /// </summary>
        private void tmrliveData_Tick(object sender, EventArgs e)
        {
            if (!session_opened)
            {
                return;
            }
            IntPtr stream;
            if (CameraControl.EdsCreateMemoryStream(0, out stream) != CameraControl.EDS_ERR_OK)
            {
                return;
            }
            // The nested try/finally blocks release the image ref and then the stream, each only
            // once it was created; the early return inside still runs the outer finally.
            try
            {
                IntPtr evf_image;
                if (CameraControl.EdsCreateEvfImageRef(stream, out evf_image) != CameraControl.EDS_ERR_OK)
                {
                    return;
                }
                try
                {
                    if (CameraControl.EdsDownloadEvfImage(camera_handle, evf_image) == CameraControl.EDS_ERR_OK)
                    {
                        IntPtr pointer;
                        uint length;
                        CameraControl.EdsGetPointer(stream, out pointer);
                        CameraControl.EdsGetLength(stream, out length);
                        // The bytes are copied out while the stream is still held, because the
                        // pointer refers to the stream's own buffer, which the outer finally
                        // releases.
                        var frame = new byte[length];
                        Marshal.Copy(pointer, frame, 0, frame.Length);
                        ShowImage(picLiveView, frame);
                    }
                }
                finally
                {
                    CameraControl.EdsRelease(evf_image);
                }
            }
            finally
            {
                CameraControl.EdsRelease(stream);
            }
        }

        /// <summary>
        /// The control's one input is the button, so focus goes on to it.
        /// </summary>
        private void InteropUserControl_GotFocus(object sender, EventArgs e)
        {
            cmdTakePicture.Focus();
        }

        /// <summary>
        /// A picture taken for this PC is downloaded to the file and shown. The SDK hands over the
        /// item, which is released here.
        /// </summary>
        private long CameraCallBack_EDSObjectEventHandler(int inEvent, IntPtr inRef, long inContext)
        {
            // Object events other than a transfer request only release their reference.
            if (inEvent == CameraControl.kEdsObjectEvent_DirItemRequestTransfer)
            {
                DownloadImage(inRef);
            }
            // The reference is released after DownloadImage has finished with it.
            if (inRef != IntPtr.Zero)
            {
                CameraControl.EdsRelease(inRef);
            }
            // The uint 0 widens to long here, and the constructor's delegate narrows it to int
            // with a checked cast.
            return CameraControl.EDS_ERR_OK;
        }

        private long CameraCallBack_EDSPropertyEventHandler(int inEvent, int inPropertyID, int inParam, long inContext)
        {
            // Property events are accepted and ignored.
            return CameraControl.EDS_ERR_OK;
        }

        /// <summary>
        /// A camera that shuts down ends the session and the live view.
        /// </summary>
        private long CameraCallBack_EDSStateEventHandler(int inEvent, int inEventData, long inContext)
        {
            if (inEvent == CameraControl.kEdsStateEvent_Shutdown)
            {
                // Stopping the timer and clearing the flag makes the tick and the button do
                // nothing; the handle and the SDK stay until terminateControl.
                tmrliveData.Enabled = false;
                session_opened = false;
            }
            return CameraControl.EDS_ERR_OK;
        }

        private void DownloadImage(IntPtr directory_item)
        {
            CameraControl.EdsDirectoryItemInfo directory_item_info;
            // The item's Size gives the byte count for EdsDownload.
            if (CameraControl.EdsGetDirectoryItemInfo(directory_item, out directory_item_info) != CameraControl.EDS_ERR_OK)
            {
                return;
            }
            IntPtr stream;
            // CreateAlways makes each new picture replace the file at file_name.
            if (CameraControl.EdsCreateFileStream(file_name, CameraControl.kEdsFileCreateDisposition_CreateAlways, CameraControl.kEdsAccess_ReadWrite, out stream) != CameraControl.EDS_ERR_OK)
            {
                return;
            }
            // The status is kept because it decides both whether completion is reported and
            // whether the file is shown.
            uint result = CameraControl.EdsDownload(directory_item, directory_item_info.Size, stream);
            if (result == CameraControl.EDS_ERR_OK)
            {
                CameraControl.EdsDownloadComplete(directory_item);
            }
            CameraControl.EdsRelease(stream);
            if (result == CameraControl.EDS_ERR_OK)
            {
                // The file is read into bytes and the image built from a MemoryStream, so the
                // Image does not keep the file open and the next picture can overwrite it.
                ShowImage(PictureBox1, File.ReadAllBytes(file_name));
            }
        }

        private static void ShowImage(System.Windows.Forms.PictureBox pictureBox, byte[] image)
        {
            var previous = pictureBox.Image;
            // The MemoryStream is left open because an Image made by Image.FromStream needs its
            // stream for the Image's lifetime.
            pictureBox.Image = Image.FromStream(new MemoryStream(image));
            if (previous != null)
            {
                // The old image is disposed only after the box shows the new one, so it never
                // paints a disposed image.
                previous.Dispose();
            }
        }
    }
}
