/*
 * Declares the EDSDK.dll entry points, constants and structures that the camera control calls. The
 * control uses them in one order: initialise the SDK, take the first camera from the camera list,
 * open a session, set the save target and live-view output, pull live-view frames and download
 * pictures, then restore the output, close the session and terminate. Every extern returns a uint
 * status that callers compare with EDS_ERR_OK. The structs are laid out sequentially with
 * fixed-size inline string buffers, so field order, types and buffer sizes decide where each value
 * lands in native memory.
 */
using System;
using System.Runtime.InteropServices;

namespace DrateVo
{
    /// <summary>
    /// The Canon EDSDK (EDSDK.dll) calls, structures and constants that the control uses; the
    /// event handler registrations are declared on the control itself.
    /// </summary>
    public class CameraControl
    {
        /// <summary>
        /// Callers treat this value as success and any other returned status as failure.
        /// </summary>
        public const uint EDS_ERR_OK = 0x00000000;

        /// <summary>
        /// These ids and values go through EdsSetPropertyData as a 4-byte uint.
        /// </summary>
        public const uint kEdsPropID_SaveTo = 0x0000000b;
        public const uint kEdsPropID_Evf_OutputDevice = 0x00000500;
        public const uint kEdsSaveTo_Host = 2;
        /// <summary>
        /// initializeControl sends live view to the PC; terminateControl puts it back on the TFT
        /// value before closing the session.
        /// </summary>
        public const uint kEdsEvfOutputDevice_TFT = 1;
        public const uint kEdsEvfOutputDevice_PC = 2;

        public const uint kEdsCameraCommand_TakePicture = 0x00000000;

        /// <summary>
        /// The _All values are used to register handlers for a whole event kind; the two specific
        /// values are compared inside the callbacks.
        /// </summary>
        public const int kEdsPropertyEvent_All = 0x00000100;
        public const int kEdsObjectEvent_All = 0x00000200;
        public const int kEdsObjectEvent_DirItemRequestTransfer = 0x00000208;
        public const int kEdsStateEvent_All = 0x00000300;
        public const int kEdsStateEvent_Shutdown = 0x00000301;

        /// <summary>
        /// Both are passed to EdsCreateFileStream when a picture is downloaded.
        /// </summary>
        public const int kEdsFileCreateDisposition_CreateAlways = 1;
        public const int kEdsAccess_ReadWrite = 2;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct EdsDeviceInfo
        {
            /// <summary>
            /// ByValTStr with SizeConst 256 inlines a fixed 256-character buffer in the struct, so
            /// changing it shifts every later field.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szPortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDeviceDescription;
            public uint DeviceSubType;
            public uint reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct EdsDirectoryItemInfo
        {
            /// <summary>
            /// DownloadImage passes this as the number of bytes to read for the item.
            /// </summary>
            public uint Size;
            public int isFolder;
            public uint GroupID;
            public uint Option;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szFileName;
            public uint format;
            public uint dateTime;
        }

        /// <summary>
        /// Passed by value to EdsSetCapacity; initializeControl fills all three fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EdsCapacity
        {
            public int NumberOfFreeClusters;
            public int BytesPerSector;
            public int Reset;
        }

        [DllImport("EDSDK.dll")]
        public static extern uint EdsInitializeSDK();

        [DllImport("EDSDK.dll")]
        public static extern uint EdsTerminateSDK();

        [DllImport("EDSDK.dll")]
        public static extern uint EdsRelease(IntPtr inRef);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsGetCameraList(out IntPtr outCameraListRef);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsGetChildCount(IntPtr inRef, out int outCount);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsGetChildAtIndex(IntPtr inRef, int inIndex, out IntPtr outRef);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsGetDeviceInfo(IntPtr inCameraRef, out EdsDeviceInfo outDeviceInfo);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsOpenSession(IntPtr inCameraRef);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsCloseSession(IntPtr inCameraRef);

        /// <summary>
        /// The data is taken by ref uint, so only uint-sized properties can be set through this
        /// signature; callers pass Marshal.SizeOf of that uint, which is 4.
        /// </summary>
        [DllImport("EDSDK.dll")]
        public static extern uint EdsSetPropertyData(IntPtr inRef, uint inPropertyID, int inParam, int inPropertySize, ref uint inPropertyData);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsSetCapacity(IntPtr inCameraRef, EdsCapacity inCapacity);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsSendCommand(IntPtr inCameraRef, uint inCommand, int inParam);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsGetDirectoryItemInfo(IntPtr inDirItemRef, out EdsDirectoryItemInfo outDirItemInfo);

        /// <summary>
        /// The file name is marshalled as an ANSI string.
        /// </summary>
        [DllImport("EDSDK.dll", CharSet = CharSet.Ansi)]
        public static extern uint EdsCreateFileStream(string inFileName, int inCreateDisposition, int inDesiredAccess, out IntPtr outStream);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsDownload(IntPtr inDirItemRef, uint inReadSize, IntPtr outStream);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsDownloadComplete(IntPtr inDirItemRef);

        /// <summary>
        /// The live-view tick asks for a size of 0.
        /// </summary>
        [DllImport("EDSDK.dll")]
        public static extern uint EdsCreateMemoryStream(uint inBufferSize, out IntPtr outStream);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsCreateEvfImageRef(IntPtr inStreamRef, out IntPtr outEvfImageRef);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsDownloadEvfImage(IntPtr inCameraRef, IntPtr inEvfImageRef);

        /// <summary>
        /// Together with EdsGetLength this gives the address and byte count of a stream's data,
        /// which the tick copies into a managed array.
        /// </summary>
        [DllImport("EDSDK.dll")]
        public static extern uint EdsGetPointer(IntPtr inStreamRef, out IntPtr outPointer);

        [DllImport("EDSDK.dll")]
        public static extern uint EdsGetLength(IntPtr inStreamRef, out uint outLength);
    }
}
