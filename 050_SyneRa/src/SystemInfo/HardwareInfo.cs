namespace SyneRa.SystemInfo
{
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

using SyneRa.Exceptions;

    /// <summary>
    ///     Get Some Info about Hardware, OS, Software
    /// </summary>
    public class HardwareInfo
    {
        #region Constants and Fields

        /// <summary>
        ///     Lock Object
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// The hardware id length.
        /// </summary>
        private const int HardwareIdLength = 10;

        /// <summary>
        /// The max path
        /// </summary>
        private const int MaxPath = 1024;

        /// <summary>
        /// The _instance
        /// </summary>
        private static HardwareInfo _instance;

        #endregion

        #region Public Statics

        /// <summary>
        ///     Get Instance
        /// </summary>
        /// <returns>
        ///     HardwareInfo
        /// </returns>
        public static HardwareInfo Instance()
        {
            // The instance is created on first use.
            CreateInstance();

            return _instance;
        }

        /// <summary>
        /// The reset.
        /// </summary>
        /// <returns>
        /// The <see cref="HardwareInfo"/>.
        /// </returns>
        public static HardwareInfo Reset()
        {
            // Clearing the field makes the following Instance call build a new object.
            _instance = null;

            return Instance();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The create instance.
        /// </summary>
        private static void CreateInstance()
        {
            // The lock ensures that concurrent first calls create only one instance.
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new HardwareInfo();
                }
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="HardwareInfo"/> class from being created.
        /// </summary>
        private HardwareInfo()
        {
        }

        #endregion

        #region Other

        /// <summary>
        ///     Get HardwareId Value from the Drive Volume Serial Number
        /// </summary>
        /// <returns>
        ///     HardwareId String Value
        /// </returns>
        public string GetHardwareId()
        {
            var hardwareId = string.Empty;

            try
            {
                // Get From Drive Volume Serial Number
                hardwareId = GetDriveSerialNumber().ToString(CultureInfo.InvariantCulture);

                // Format HardwareId: Digits + Pad Zero
                return FormatHardwareId(hardwareId);
            }
            catch (Exception ex)
            {
                // HandleException decides whether the exception is rethrown. Otherwise the caller
                // gets either an empty string or the unformatted serial text, depending on where
                // the failure happened.
                if (ex.HandleException())
                {
                    throw;
                }

                return hardwareId;
            }
        }

        /// <summary>
        /// Gets the drive serial number.
        /// </summary>
        /// <returns>
        /// The Drive Serial Number.
        /// </returns>
        private int GetDriveSerialNumber()
        {
            int serialNumber;
            uint ignore;
            // Each buffer's capacity must match the size passed with it, so the API never writes
            // past the end of the buffer.
            var volumeNameBuffer = new StringBuilder(MaxPath);
            var systemNameBuffer = new StringBuilder(MaxPath);

            FileSystemFeature lpFileSystemFlags;

            // The base directory decides which volume's serial is used. Running the same install
            // from another drive or share yields a different id.
            var volumePath = GetVolumePath(AppDomain.CurrentDomain.BaseDirectory);
            var res = GetVolumeInformation(
                volumePath,
                volumeNameBuffer,
                MaxPath,
                out serialNumber,
                out ignore,
                out lpFileSystemFlags,
                systemNameBuffer,
                MaxPath);

            // GetVolumeInformation returns zero on failure, so the serial becomes 0 and the id
            // becomes "0000000000". A volume serial with the high bit set comes back as a negative
            // int here.
            return res == 0 ? 0 : serialNumber;
        }

        /// <summary>
        /// Gets the volume path.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string GetVolumePath(string fullPath)
        {
            // With no base directory there is no path to resolve, and the empty string is passed
            // on to GetVolumeInformation.
            if (string.IsNullOrEmpty(fullPath))
            {
                return string.Empty;
            }

            // GetVolumeInformation expects a root path that ends in a backslash. Appending it here
            // also makes the string at least two characters long, so the Substring below cannot
            // fail.
            if (fullPath.Substring(fullPath.Length - 1) != @"\")
            {
                fullPath += @"\";
            }

            if (fullPath.Substring(0, 2) == @"\\")
            {
                // UNC Path use \\Server\Share\
                var firstIndex = fullPath.IndexOf(@"\", 2, StringComparison.Ordinal);
                // For "\\Server\Share\dir\", firstIndex is the backslash after Server and
                // secondIndex the one after Share, giving "\\Server\Share\".
                var secondIndex = fullPath.IndexOf(@"\", firstIndex + 1, StringComparison.Ordinal);
                return fullPath.Substring(0, secondIndex + 1);
            }

            // Local path: root of the current drive
            return @"\";
        }

        /// <summary>
        /// Formats the hardware id.
        /// </summary>
        /// <param name="hardwareId">
        /// The hardware id.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string FormatHardwareId(string hardwareId)
        {
            // Only the digit characters are kept from the serial's string form.
            var formattedId = new StringBuilder(hardwareId.Length);

            foreach (char id in hardwareId)
            {
                if (char.IsDigit(id))
                {
                    formattedId.Append(id);
                }
            }

            // The input holds at most ten digits: the minus sign of a negative serial is dropped,
            // and int.MinValue gives "2147483648". So the Substring never cuts anything and only
            // the padding matters. For example, -123 becomes "123", then "0000000123".
            return formattedId.ToString().PadLeft(HardwareIdLength, '0').Substring(0, HardwareIdLength);
        }

        #endregion

        /// <summary>
        /// CharSet.Auto binds to the Unicode entry point on NT-based Windows. The out parameters
        /// must keep this order and these widths to match the native signature.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetVolumeInformation(
            string rootPathName,
            StringBuilder volumeNameBuffer,
            int volumeNameSize,
            out int volumeSerialNumber,
            out uint maximumComponentLength,
            out FileSystemFeature fileSystemFlags,
            StringBuilder fileSystemNameBuffer,
            int nFileSystemNameSize);
    }

      /// <summary>
      /// The values are the Win32 file system flag bits and must stay equal to them, because the
      /// API writes the raw flag word into this enum.
      /// </summary>
      public enum FileSystemFeature : uint
        {
            /// <summary>
            /// The file system supports case-sensitive file names.
            /// </summary>
            CaseSensitiveSearch = 1,

            /// <summary>
            /// The file system preserves the case of file names when it places a name on disk.
            /// </summary>
            CasePreservedNames = 2,

            /// <summary>
            /// The file system supports Unicode in file names as they appear on disk.
            /// </summary>
            UnicodeOnDisk = 4,

            /// <summary>
            /// The file system preserves and enforces access control lists (ACL). For example, the NTFS file system preserves and enforces ACLs, and the FAT file system does not.
            /// </summary>
            PersistentAcls = 8,

            /// <summary>
            /// The file system supports file-based compression.
            /// </summary>
            FileCompression = 0x00000010,

            /// <summary>
            /// The file system supports disk quotas.
            /// </summary>
            VolumeQuotas = 0x00000020,

            /// <summary>
            /// The file system supports sparse files.
            /// </summary>
            SupportsSparseFiles = 0x00000040,

            /// <summary>
            /// The file system supports re-parse points.
            /// </summary>
            SupportsReparsePoints = 0x00000080,

            /// <summary>
            /// The specified volume is a compressed volume.
            /// </summary>
            VolumeIsCompressed = 0x00008000,

            /// <summary>
            /// The file system supports object identifiers.
            /// </summary>
            SupportsObjectIDs = 0x00010000,

            /// <summary>
            /// The file system supports the Encrypted File System (EFS).
            /// </summary>
            SupportsEncryption = 0x00020000,

            /// <summary>
            /// The file system supports named streams.
            /// </summary>
            NamedStreams = 0x00040000,

            /// <summary>
            /// The specified volume is read-only.
            /// </summary>
            ReadOnlyVolume = 0x00080000,

            /// <summary>
            /// The volume supports a single sequential write.
            /// </summary>
            SequentialWriteOnce = 0x00100000,

            /// <summary>
            /// The volume supports transactions.
            /// </summary>
            SupportsTransactions = 0x00200000,
        }
}
