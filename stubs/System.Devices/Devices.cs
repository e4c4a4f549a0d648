// Stands in for the System.Devices RAPI wrapper: the connected device is the folder that DALLADEX_MOBILE_DEVICE names.
using System.IO;
using System.Linq;

namespace System.Devices
{
    /// <summary>
    /// The device's special folders, at their Windows Mobile paths under the device folder.
    /// </summary>
    public enum SpecialFolder
    {
        ApplicationData,
        ProgramFiles
    }

    /// <summary>
    /// Finds the device. A folder never connects or disconnects while the manager lives, so the events are not raised.
    /// </summary>
    public class RemoteDeviceManager
    {
        public const string DeviceFolderVariable = "DALLADEX_MOBILE_DEVICE";

        public event EventHandler DeviceConnected;

        public event EventHandler DeviceDisconnected;

        public RemoteDeviceManager()
        {
            Devices = new RemoteDeviceList();
        }

        public RemoteDeviceList Devices { get; private set; }
    }

    public class RemoteDeviceList
    {
        /// <summary>
        /// The device whose folder the setting names, or null when it names none or the folder is not there.
        /// </summary>
        public RemoteDevice FirstConnectedDevice
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(RemoteDeviceManager.DeviceFolderVariable);
                return string.IsNullOrEmpty(folder) || !Directory.Exists(folder) ? null : new RemoteDevice(Path.GetFullPath(folder));
            }
        }
    }

    public class RemoteDevice
    {
        private readonly string _folder;

        internal RemoteDevice(string folder)
        {
            _folder = folder;
            DeviceRegistryLocalMachine = new DeviceRegistryKey();
        }

        public string Name
        {
            get { return Path.GetFileName(_folder.TrimEnd(Path.DirectorySeparatorChar)); }
        }

        /// <summary>
        /// The stand-in device's registry holds no values: every read gives the caller's default.
        /// </summary>
        public DeviceRegistryKey DeviceRegistryLocalMachine { get; private set; }

        public string GetFolderPath(SpecialFolder folder)
        {
            return folder == SpecialFolder.ProgramFiles ? "\\Program Files" : "\\Application Data";
        }

        /// <summary>
        /// The free space of the local drive that holds the device folder.
        /// </summary>
        public DriveInfo GetDriveInfo(string path)
        {
            var localPath = LocalPath(path);
            var drive = System.IO.DriveInfo.GetDrives().Where(d => localPath.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal))
                .OrderByDescending(d => d.RootDirectory.FullName.Length).First();
            return new DriveInfo { AvailableFreeSpace = (ulong)drive.AvailableFreeSpace };
        }

        /// <summary>
        /// A device path (backslashes, from the device's root) as the path of the file in the device folder.
        /// </summary>
        internal string LocalPath(string devicePath)
        {
            var relative = devicePath.Replace('\\', '/').TrimStart('/');
            return Path.Combine(_folder, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public class DriveInfo
        {
            public ulong AvailableFreeSpace { get; internal set; }
        }
    }

    public class DeviceRegistryKey
    {
        public DeviceRegistryKey OpenSubKey(string name)
        {
            return new DeviceRegistryKey();
        }

        public object GetValue(string name, object defaultValue)
        {
            return defaultValue;
        }
    }

    public class RemoteFileStream : FileStream
    {
        internal RemoteFileStream(string path) : base(path, FileMode.CreateNew, FileAccess.ReadWrite)
        {
        }
    }

    public static class RemoteFile
    {
        public static bool Exists(RemoteDevice device, string path)
        {
            return File.Exists(device.LocalPath(path));
        }

        public static RemoteFileStream Create(RemoteDevice device, string path)
        {
            return new RemoteFileStream(device.LocalPath(path));
        }

        public static void CopyFileFromDevice(RemoteDevice device, string devicePath, string localPath, bool overwrite)
        {
            File.Copy(device.LocalPath(devicePath), localPath, overwrite);
        }

        public static void CopyFileToDevice(RemoteDevice device, string localPath, string devicePath, bool overwrite)
        {
            File.Copy(localPath, device.LocalPath(devicePath), overwrite);
        }

        public static void Delete(RemoteDevice device, string path)
        {
            File.Delete(device.LocalPath(path));
        }
    }

    public static class RemoteDirectory
    {
        public static bool Exists(RemoteDevice device, string path)
        {
            return Directory.Exists(device.LocalPath(path));
        }

        public static void CreateDirectory(RemoteDevice device, string path)
        {
            Directory.CreateDirectory(device.LocalPath(path));
        }

        /// <summary>
        /// The names of the folder's files, without their folder.
        /// </summary>
        public static string[] GetFiles(RemoteDevice device, string path)
        {
            return Directory.GetFiles(device.LocalPath(path)).Select(Path.GetFileName).ToArray();
        }

        public static string[] GetDirectories(RemoteDevice device, string path)
        {
            return Directory.GetDirectories(device.LocalPath(path)).Select(Path.GetFileName).ToArray();
        }

        public static void Delete(RemoteDevice device, string path, bool recursive)
        {
            Directory.Delete(device.LocalPath(path), recursive);
        }
    }
}
