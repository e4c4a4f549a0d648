/*
 * Keeps one process-wide link to a connected mobile device: it tracks whether a device is attached
 * and reads, writes, checks and deletes files and directories on it. Construction starts a
 * dedicated thread that builds the RemoteDeviceManager, subscribes to its connect and disconnect
 * notifications and records the first connected device. That thread then parks until Dispose
 * releases it, and the constructor waits up to ten seconds for its setup. Each public file method
 * resets a shared result field, hands its arguments to a same-named worker through
 * Threads.ProcessOnAnotherThread, and returns whatever the worker stored. Every worker resolves
 * its remote path through GetRemoteFolderPath.
 */
using System;
using System.Devices;
using System.IO;
using System.Threading;

using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Threads;


namespace Dalladex.MobileSync.Services
{
    public class MobileDeviceManager : IDisposable
    {
        /// <summary>
        /// Milliseconds the constructor waits for the device thread's setup signal; after 10000 ms
        /// construction continues with the connection properties at whatever the thread has set by
        /// then.
        /// </summary>
        private const int ThreadWaitTime = 10000;

        #region Members

        /// <summary>
        /// Created on the device thread, which stays alive until Dispose; the connect handler also
        /// locks on this object.
        /// </summary>
        private RemoteDeviceManager _remoteDeviceManager;
        /// <summary>
        /// The device every operation targets; when it is null each worker returns before writing a
        /// result, so callers get null or false.
        /// </summary>
        private RemoteDevice _remoteDevice;

        /// <summary>
        /// Set once by the device thread after the device and properties are recorded, releasing
        /// the waiting constructor.
        /// </summary>
        private readonly AutoResetEvent _remoteDeviceManagerResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Keeps the device thread parked after setup; only Dispose sets it.
        /// </summary>
        private readonly AutoResetEvent _remoteDeviceManagerLifetimeResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Holds the single instance; it is assigned once and never cleared.
        /// </summary>
        private static MobileDeviceManager _instance;
        /// <summary>
        /// Guards creation so that concurrent first calls to Instance construct only one object.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Used to store the return result of local threads.
        /// </summary>
        private bool _threadReturnValue;

        /// <summary>
        /// Used to store the RemoteFileStream from local threads.
        /// </summary>
        private RemoteFileStream _threadReturnStream;

        #endregion

        #region Events

        /// <summary>
        /// Event occurring when the MobileDevice has been connected.
        /// </summary>
        public event EventHandler MobileDeviceConnectedEvent;

        /// <summary>
        /// Event occurring when the MobileDevice is no longer connected.
        /// </summary>
        public event EventHandler MobileDeviceDisconnectedEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether a mobile device is currently connected.
        /// </summary>
        public bool IsMobileDeviceConnected { get; private set; }

        /// <summary>
        /// Holds the device's Name while a device is connected and an empty string otherwise,
        /// refreshed by SetProperties.
        /// </summary>
        public string MobileDeviceName { get; private set; }

        /// <summary>
        /// Holds "AssetTrackMobile" for that product and "ScanStationMobile" for every other
        /// product; GetRemoteFolderPath appends it unless told not to.
        /// </summary>
        public string DeviceAppFolderName { get; private set; }

        #endregion

        #region Public specific methods

        /// <summary>
        /// The vehicle for obtaining the instance of this object.
        /// </summary>
        public static MobileDeviceManager Instance()
        {
            // Because creation happens under the lock, every call returns the same object and the
            // device thread is started only once.
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new MobileDeviceManager();
                }
            }
        }

		#endregion

		#region Construction

		/// <summary>
		/// Do not allow instantiation of this class.
		/// </summary>
		private MobileDeviceManager()
		{
		    try
		    {
		        SyneRa.Product currentProduct = Features.Instance().Product;

		        if (currentProduct == Product.AssetTrackMobile)
		            DeviceAppFolderName = "AssetTrackMobile";
		        else
		            DeviceAppFolderName = "ScanStationMobile";

		        // IsBackground keeps its default of false, so this foreground thread holds the
		        // process open until Dispose sets the lifetime event.
		        Thread myThread = new Thread(RemoteDeviceManagerThread);
		        myThread.Start();

		        // The WaitOne result is ignored, so a timeout is not reported to the caller.
		        _remoteDeviceManagerResetEvent.WaitOne(ThreadWaitTime);
		    }
		    catch (Exception e)
		    {
		        // A failure marks the device as disconnected; the exception is rethrown only when
		        // HandleException returns true.
		        IsMobileDeviceConnected = false;
		        if (e.HandleException())
                    throw;
		    }
        }

		#endregion

		#region Methods

		/// <summary>
		/// All methods required to be performed on the remote device manager.
		/// </summary>
		private void RemoteDeviceManagerThread()
        {
            try
            {
                _remoteDeviceManager = new RemoteDeviceManager();
                _remoteDeviceManager.DeviceConnected += MobileDeviceManagerDeviceConnected;
                _remoteDeviceManager.DeviceDisconnected += MobileDeviceManagerDeviceDisconnected;

                // FirstConnectedDevice may be null when nothing is attached, and SetProperties
                // turns that into a disconnected state.
                _remoteDevice = _remoteDeviceManager.Devices.FirstConnectedDevice;

                SetProperties();

                // Must follow SetProperties so that the released constructor sees the initial
                // connection state.
                _remoteDeviceManagerResetEvent.Set();

                // Blocks here for the rest of the instance's life, keeping the manager and its
                // event subscriptions on a live thread.
                _remoteDeviceManagerLifetimeResetEvent.WaitOne();
            }
            catch (Exception e)
            {
                IsMobileDeviceConnected = false;
                if (e.HandleException())
                    throw;
            }
        }

        private void SetProperties()
        {
            try
            {
                // The connection flag depends only on whether a device is held: null gives false
                // and an empty name.
                IsMobileDeviceConnected = (_remoteDevice != null);
                MobileDeviceName = IsMobileDeviceConnected && _remoteDevice != null ? _remoteDevice.Name : string.Empty;
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        /// <summary>
        /// Ends the lifetime of the remote device manager thread.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Only releases the device thread parked in RemoteDeviceManagerThread; the stored
                // singleton reference is left in place.
                _remoteDeviceManagerLifetimeResetEvent.Set();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        private void MobileDeviceManagerDeviceConnected(object sender, EventArgs e)
        {
            try
            {
                // Reading the device and updating the properties under one lock keeps two connect
                // notifications from interleaving those steps.
                lock (_remoteDeviceManager)
                {
                    _remoteDevice = _remoteDeviceManager.Devices.FirstConnectedDevice;
                    SetProperties();
                }

                // Raised after the lock is released, so subscribers run without holding it; the
                // manager's EventArgs are passed through unchanged.
                MobileDeviceConnectedEvent?.Invoke(this, e);
            }
            catch(Exception ex)
            {
                ex.HandleException();
            }
        }

        private void MobileDeviceManagerDeviceDisconnected(object sender, EventArgs e)
        {
            try
            {
                // Clearing the device makes every later file operation return null or false until
                // a device connects again.
                _remoteDevice = null;
                SetProperties();

                MobileDeviceDisconnectedEvent?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Creates a new file on the mobile device.
        /// </summary>
        /// <param name="deviceSpecialFolder">The special folder on the device where the file will reside.</param>
        /// <param name="filename">The target filename for the new file.</param>
        public RemoteFileStream CreateFile(SpecialFolder deviceSpecialFolder, string filename, bool useSdMemory = true)
        {
            // Reset before dispatch, so a worker that returns early yields null; the value read
            // afterwards is the worker's only if ProcessOnAnotherThread has waited for it.
            _threadReturnStream = null;
            // The worker unpacks these values as an object[] in this exact order, so both lists
            // must stay in step.
            Threads.ProcessOnAnotherThread(CreateFile, deviceSpecialFolder, filename, useSdMemory);
            return _threadReturnStream;
        }

        private void CreateFile(object arg)
        {
            try
            {
                object[] avalues = (object[])arg;
                SpecialFolder specialFolder = (SpecialFolder)avalues[0];
                string filename = (string)avalues[1];
                bool useSdCard = Convert.ToBoolean(avalues[2]);

                // Returns without a stream when no device is held; the same happens for an empty
                // filename or folder path below.
                if (_remoteDevice == null) return;

                string remoteFolderPath = GetRemoteFolderPath(_remoteDevice, useSdCard, specialFolder);

                if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(remoteFolderPath)) return;

                string remoteFilePath = Path.Combine(remoteFolderPath, filename);

                // An existing file is never opened or overwritten, so the caller also gets null
                // when the file is already there.
                if (!RemoteFile.Exists(_remoteDevice, remoteFilePath))
                {
                    _threadReturnStream = RemoteFile.Create(_remoteDevice, remoteFilePath);
                }
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        /// <summary>
        /// Copies a file from the mobile device to a local file on a workstation or from a workstation to the mobile device.
        /// </summary>
        /// <returns>Flag indicating success of the copy.</returns>
        public bool CopyFile(SpecialFolder deviceSpecialFolder, string filename, string localFilePath, bool isFromDevice, bool useSdMemory = true)
        {
            // False remains the answer when the worker returns early or throws.
            _threadReturnValue = false;

            Threads.ProcessOnAnotherThread(CopyFile, deviceSpecialFolder, filename, localFilePath, isFromDevice, useSdMemory);

            return _threadReturnValue;
        }

        private void CopyFile(object arg)
        {
            try
            {
                object[] avalues = (object[])arg;
                SpecialFolder specialFolder = (SpecialFolder)avalues[0];
                string filename = avalues[1].ToString();
                string localFilePath = avalues[2].ToString();
                bool isFromMobileDevice = Convert.ToBoolean(avalues[3]);
                bool useSdMemory = Convert.ToBoolean(avalues[4]);

                // Copied into a local so that a disconnect during the copy cannot change the
                // device this method works with.
                RemoteDevice remoteDevice = _remoteDevice;
                if (remoteDevice == null) 
                    return;

                bool success = true;

                string remoteFolderPath = GetRemoteFolderPath(remoteDevice, useSdMemory, specialFolder);

                if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(remoteFolderPath)) 
                    return;

                string remoteFilePath = Path.Combine(remoteFolderPath, filename);

				// Only uploads create the remote folder; a download from a missing folder ends in
				// the missing-file branch below.
				if (!isFromMobileDevice && !RemoteDirectory.Exists(remoteDevice, remoteFolderPath))
					RemoteDirectory.CreateDirectory(remoteDevice, remoteFolderPath);

                if (isFromMobileDevice)
                {
                    if (RemoteFile.Exists(remoteDevice, remoteFilePath))
                    {
                        // The overwrite flag is true, and success is judged only by the local file
                        // existing afterwards.
                        RemoteFile.CopyFileFromDevice(remoteDevice, remoteFilePath, localFilePath, true);
                        if (!File.Exists(localFilePath))
                            success = false;
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    // Free space is taken from the drive that holds the target path, which may be
                    // the SD card or main memory.
                    RemoteDevice.DriveInfo selectedDriveInfo = remoteDevice.GetDriveInfo(remoteFilePath);

                    FileInfo localFileInfo = new FileInfo(localFilePath);
                    // The comparison is strict: a 4096-byte file with 4096 bytes free gives false
                    // without copying. A missing local file throws from Length, and the catch
                    // leaves false.
                    if (selectedDriveInfo.AvailableFreeSpace > (ulong)localFileInfo.Length)
                    {
                        RemoteFile.CopyFileToDevice(remoteDevice, localFilePath, remoteFilePath, true);
                        if (!RemoteFile.Exists(remoteDevice, remoteFilePath))
                            success = false;
                    }
                    else
                    {
                        success = false;
                    }
                }

                // Reached only when no step threw, so any exception leaves the reset value false.
                _threadReturnValue = success;
            }
            catch (Exception e)
            {
                e.HandleException();
            }

        }

        /// <summary>
        /// Deletes the file on the device.
        /// </summary>
        public bool DeleteFile(SpecialFolder deviceSpecialFolder, string filename, bool useApplicationFolder = true, bool useSdMemory = true)
        {
            // The result is true once the path resolves, whether or not the file existed; it stays
            // false for no device, an empty name or folder, or an exception.
            _threadReturnValue = false;

            Threads.ProcessOnAnotherThread(DeleteFile, deviceSpecialFolder, filename, useApplicationFolder, useSdMemory);
            
            return _threadReturnValue;
        }

        private void DeleteFile(object arg)
        {
            try
            {
                object[] avalues = (object[])arg;
                SpecialFolder specialFolder = (SpecialFolder)avalues[0];
                string filename = avalues[1].ToString();
                bool useApplicationFolder = Convert.ToBoolean(avalues[2]);
                bool useSdMemory = Convert.ToBoolean(avalues[3]);

                if (_remoteDevice == null)
                    return;

                // useApplicationFolder is passed through, so with the default true the file is
                // looked up inside the application folder.
                string remoteFolderPath = GetRemoteFolderPath(_remoteDevice, useSdMemory, specialFolder, useApplicationFolder);

                if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(remoteFolderPath)) return;

                string remoteFilePath = Path.Combine(remoteFolderPath, filename);

                if (RemoteFile.Exists(_remoteDevice, remoteFilePath))
                {
                    RemoteFile.Delete(_remoteDevice, remoteFilePath);
                }

                _threadReturnValue = true;
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public bool DoesFileExist(SpecialFolder deviceSpecialFolder, string filename, bool useSdMemory = true)
        {
            _threadReturnValue = false;

            Threads.ProcessOnAnotherThread(DoesFileExist, deviceSpecialFolder, filename, useSdMemory);

            return _threadReturnValue;
        }

        private void DoesFileExist(object arg)
        {
            try
            {
                object[] avalues = (object[])arg;
                SpecialFolder specialFolder = (SpecialFolder)avalues[0];
                string filename = avalues[1].ToString();
                bool useSdMemory = Convert.ToBoolean(avalues[2]);

                if (_remoteDevice == null)
                    return;

                string remoteFolderPath = GetRemoteFolderPath(_remoteDevice, useSdMemory, specialFolder);

                if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(remoteFolderPath)) return;

                string remoteFilePath = Path.Combine(remoteFolderPath, filename);

                // Only the file's presence is checked; a directory of that name does not count.
                _threadReturnValue = RemoteFile.Exists(_remoteDevice, remoteFilePath);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        /// <summary>
        /// Deletes the directory on the device.
        /// </summary>
        public bool DeleteDirectory(SpecialFolder deviceSpecialFolder, string directoryName, bool useSdMemory = true)
        {
            _threadReturnValue = false;

            Threads.ProcessOnAnotherThread(DeleteDirectory, deviceSpecialFolder, directoryName, useSdMemory);
            
            return _threadReturnValue;
        }

        private void DeleteDirectory(object arg)
        {
            try
            {
                object[] avalues = (object[])arg;
                SpecialFolder specialFolder = (SpecialFolder)avalues[0];
                string directoryName = avalues[1].ToString();
                bool useSdMemory = Convert.ToBoolean(avalues[2]);

                if (_remoteDevice == null)
                    return;

                // False makes the path the special folder itself, without the application folder
                // appended.
                string remoteFolderPath = GetRemoteFolderPath(_remoteDevice, useSdMemory, specialFolder, false);

                // The folder that is removed is the named directory inside the special folder
                // (the app's own folder when its name is given), including everything inside it.
                if (string.IsNullOrEmpty(directoryName) || string.IsNullOrEmpty(remoteFolderPath)) return;
                string remoteDirectoryPath = Path.Combine(remoteFolderPath, directoryName);
                if (RemoteDirectory.Exists(_remoteDevice, remoteDirectoryPath))
                {
                    // Removes the directory's files and subfolders, then the directory itself.
                    DeleteFiles(remoteDirectoryPath);
                }

                // True even when the directory was already absent.
                _threadReturnValue = true;
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        private void DeleteFiles(string remoteFolderPath)
        {
            // Files are deleted first, then each subdirectory recursively, so the folder is empty
            // when it is deleted with the non-recursive flag at the end.
            foreach (string file in RemoteDirectory.GetFiles(_remoteDevice, remoteFolderPath))
            {
                string pathToFile = Path.Combine(remoteFolderPath, file);

                RemoteFile.Delete(_remoteDevice, pathToFile);
            }

            foreach (string directory in RemoteDirectory.GetDirectories(_remoteDevice, remoteFolderPath))
            {
                string pathToDir = Path.Combine(remoteFolderPath, directory);

                DeleteFiles(pathToDir);
            }

            RemoteDirectory.Delete(_remoteDevice, remoteFolderPath, false);
        }

        private string GetRemoteFolderPath(RemoteDevice remoteDevice, bool useSdMemory, SpecialFolder specialFolder, bool useApplicationFolder = true)
        {
            string sdMemoryPath = string.Empty;

            if (useSdMemory)
            {
                // Reads from the device's local-machine registry; a missing key leaves subKey null
                // and falls to the default below.
                var subKey = remoteDevice.DeviceRegistryLocalMachine.OpenSubKey("System\\StorageManager\\Profiles\\SDMemory");

                // The value's NUL characters are stripped and a backslash prefixed, so a stored
                // "Storage Card" becomes "\Storage Card"; without a key or value the text
                // "NoCardFound" is used instead.
                sdMemoryPath = "\\" + (subKey?.GetValue("Folder", "NoCardFound") ?? "NoCardFound").ToString().Replace("\0", "");

                // When that directory is not on the device, the SD prefix is dropped and the path
                // falls back to the device's own special folder.
                if (!RemoteDirectory.Exists(remoteDevice, sdMemoryPath))
                {
                    sdMemoryPath = string.Empty;
                }
            }

            // Joined as text rather than with Path.Combine; with an empty prefix the result is
            // just the device's special folder path.
            string returnPath = sdMemoryPath + remoteDevice.GetFolderPath(specialFolder);
            // DeleteFile and DeleteDirectory pass false here, which lets them target entries
            // directly inside the special folder.
            if (!useApplicationFolder)
                return returnPath;

            // For example, "\Storage Card" plus a special folder of "\My Documents" and the
            // AssetTrackMobile product gives "\Storage Card\My Documents\AssetTrackMobile".
            return Path.Combine(returnPath, DeviceAppFolderName);
        }

		#endregion
	}
}
