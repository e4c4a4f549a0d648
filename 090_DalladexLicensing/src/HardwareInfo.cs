using SyneRa.Exceptions;
using SyneRa.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text;

namespace Dalladex.Licensing
{
    /// <summary>
    /// Class containing hardware specific information.
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>
        /// The number of characters to include in a hardware Id.
        /// </summary>
        internal const Int32 HardwareIdLength = 10;

        #region Unmanaged Code
        /// <summary>
        /// CharSet.Auto selects the wide-character entry point on NT-based Windows. A return of
        /// zero means failure, and SetLastError keeps the Win32 error code readable through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Int32 GetVolumeInformation(
            String rootPathName,
            StringBuilder volumeNameBuffer,
            Int32 volumeNameSize,
            out Int32 volumeSerialNumber,
            out UInt32 maximumComponentLength,
            out UInt32 fileSystemFlags,
            StringBuilder fileSystemNameBuffer,
            Int32 nFileSystemNameSize);
        #endregion // Unmanaged Code

        /// <summary>
        /// Logs system information.
        /// </summary>
        /// <remarks>
        /// For debug purposes only.
        /// </remarks>
        public static void LogSysInfo()
        {
            // The leading line break starts the block on its own line in the log.
            DalladexFileLogger.Instance().Write(Environment.NewLine + GetSysInfo(), MessageType.Info);
        }

        private static String GetSysInfo()
        {
            // Each line holds an index from 0 to 6 followed by a value. The first four are the raw
            // UUID, MAC, disk serial and volume serial, and the last three are the formatted UUID,
            // MAC and volume id. Argument 14 is the line break, so the last line has none.
            String info = String.Format("{0}: {1}{14}" +
                                        "{2}: {3}{14}" +
                                        "{4}: {5}{14}" +
                                        "{6}: {7}{14}" +
                                        "{8}: {9}{14}" +
                                        "{10}: {11}{14}" +
                                        "{12}: {13}",
                                        // 0
                                        0, GetUuid(),
                                        // 2
                                        1, GetMacAddress(),
                                        // 4
                                        2, GetDiskDriveSerialNumber(),
                                        // 6
                                        3, GetVolumeId(),
                                        // 8
                                        4, FormatPropertyForHwId(GetUuid()),
                                        // 10
                                        5, FormatPropertyForHwId(GetMacAddress()),
                                        // 12
                                        6, FormatVolumeId(GetVolumeId()),
                                        // Environment.NewLine.
                                        Environment.NewLine);

            return info;
        }

        /// <summary>
        /// Gets a Hardware Id – default algorithm – valid in subsequent boots but not if the system fails to reboot.
        /// Reason: All data sources (UUID, MAC Address) may not be available in subsequent boots.
        /// </summary>
        /// <returns>
        /// A string contains a Hardware ID or empty string if a Hardware Id could not be obtained.
        /// </returns>
        public static String GetHardwareId()
        {
            // The order of sources fixes which id a machine is issued: UUID first, then the first
            // Ethernet MAC, then the volume serial. Reordering these changes the id for any
            // machine where an earlier source is readable. The disk drive serial is never a source
            // here.
            String id = FormatPropertyForHwId(GetUuid());
            if (!String.IsNullOrEmpty(id))
            {
                return id;
            }

            id = FormatPropertyForHwId(GetMacAddress());
            if (!String.IsNullOrEmpty(id))
            {
                return id;
            }

            id = FormatVolumeId(GetVolumeId());
            if (!String.IsNullOrEmpty(id))
            {
                return id;
            }

            // Every source failed. Callers must treat an empty string as "no id", never as an id.
            return String.Empty;
        }

        /// <summary>
        /// Indicates whether the given hardware ID checksum was generated from the hardware.
        /// </summary>
        /// <param name="hardwareIdChecksum">
        /// The hardware ID checksum to test.
        /// </param>
        /// <param name="useAlternateModValue">
        /// A bool indicating whether to use the alternate modulo value when performing a checksum calculation.
        /// </param>
        /// <returns>
        /// True if the given hardware ID checksum was generated from the hardware; false otherwise.
        /// </returns>
        public static Boolean IsHardwareIdChecksumValid(String hardwareIdChecksum, Boolean useAlternateModValue)
        {
            // A checksum is accepted if any UUID instance, any Ethernet MAC or the system volume
            // serial produces it. It need not come from the source GetHardwareId would pick today.
            return IsValidUuid(hardwareIdChecksum, isChecksum: true, useAlternateModValue: useAlternateModValue) ||
                   IsValidMacAddress(hardwareIdChecksum, isChecksum: true, useAlternateModValue: useAlternateModValue) ||
                   IsValidVolumeId(hardwareIdChecksum, isChecksum: true, useAlternateModValue: useAlternateModValue);
        }

        /// <summary>
        /// Indicates whether the given hardware ID was generated from the hardware.
        /// </summary>
        /// <param name="hardwareId">
        /// The hardware ID to test.
        /// </param>
        /// <returns>
        /// True if the given hardware ID was generated from the hardware; false otherwise.
        /// </returns>
        public static Boolean IsHardwareIdValid(String hardwareId)
        {
            // An id is accepted from any source and any instance. An id issued from a MAC
            // therefore still matches after a UUID becomes readable, and an id from a second
            // network card matches as well.
            return IsValidUuid(hardwareId, isChecksum: false) ||
                   IsValidMacAddress(hardwareId, isChecksum: false) ||
                   IsValidVolumeId(hardwareId, isChecksum: false);
        }

        #region UUID
        /// <summary>
        /// Gets a Universally Unique Identifier (UUID) that identifies the hardware.
        /// </summary>
        /// <returns>
        /// A string containing a UUID if a UUID can be found, otherwise an empty string.
        /// </returns>
        private static String GetUuid()
        {
            try
            {
                var uuids = GetUuids();
                if (uuids == null || uuids.Count < 1)
                {
                    return String.Empty;
                }

                // Only the first UUID in WMI enumeration order is used for the issued id.
                // Validation tries all of them.
                return uuids[0];
            }
            catch (Exception ex)
            {
                // Any failure yields an empty string, so GetHardwareId moves on to the next source
                // instead of throwing.
                ex.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Indicates whether the UUID in the given hardware Id data is valid.
        /// </summary>
        /// <param name="hardwareIdData">
        /// The hardware Id data to test.
        /// </param>
        /// <param name="isChecksum">
        /// A boool indicating whether the given hardware Id is a hardware Id checksum.
        /// </param>
        /// <param name="useAlternateModValue">
        /// A bool indicating whether to use the alternate modulo value when performing a checksum calculation.
        /// </param>
        /// <returns>
        /// True if the given UUID Id data is valid, otherwise false.
        /// </returns>
        private static Boolean IsValidUuid(
            String hardwareIdData,
            Boolean isChecksum,
            Boolean useAlternateModValue = false)
        {
            try
            {
                // Null or empty input is rejected before WMI is queried, so it never matches a
                // source that itself formats to empty.
                if (String.IsNullOrEmpty(hardwareIdData))
                {
                    return false;
                }

                var uuids = GetUuids();
                if (uuids == null || uuids.Count < 1)
                {
                    return false;
                }

                // Could be multiple instances.
                foreach (var uuid in uuids)
                {
                    // A checksum is compared against the checksum of each formatted instance,
                    // never against the raw value.
                    if (isChecksum)
                    {
                        var checkData = FormatPropertyForHwId(uuid);
                        String checkDataChecksum = ComputeChecksum(checkData, useAlternateModValue);
                        if (hardwareIdData != checkDataChecksum)
                        {
                            continue;
                        }
                        return true;
                    }
                    else if (hardwareIdData == FormatPropertyForHwId(uuid))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Gets all Universally Unique Identifiers (UUIDs) that identify the hardware.
        /// </summary>
        /// <returns>
        /// A list of strings containing a UUIDs if UUIDs can be found, otherwise an empty list.
        /// </returns>
        private static List<String> GetUuids()
        {
            return GetWmiProperty("win32_computersystemproduct", "uuid");
        }
        #endregion // UUID


        #region MAC Address
        /// <summary>
        /// Gets a Network Interface Card (NIC) Media Access Control (MAC) Address.
        /// </summary>
        /// <returns>
        /// A string containing a MAC Address if a MAC Address is found or an empty string.
        /// </returns>
        private static String GetMacAddress()
        {
            try
            {
                var macs = GetMacAddresses();
                if (macs == null || macs.Count < 1)
                {
                    return String.Empty;
                }

                // Only the first Ethernet adapter, in the order GetAllNetworkInterfaces reports,
                // feeds the issued id. If that order changes, GetHardwareId can return a different
                // id, while IsValidMacAddress still accepts every listed card.
                return macs[0];
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Indicates whether the Media Access Control (MAC) Address in the given hardware Id data is valid.
        /// </summary>
        /// <param name="hardwareIdData">
        /// The hardware Id data to test.
        /// </param>
        /// <param name="isChecksum">
        /// A boool indicating whether the given hardware Id Data is a hardware Id Data checksum.
        /// </param>
        /// <param name="useAlternateModValue">
        /// A bool indicating whether to use the alternate modulo value when performing a checksum calculation.
        /// </param>
        /// <returns>
        /// True if the given hardware Id data is valid; false otherwise.
        /// </returns>
        private static Boolean IsValidMacAddress(
            String hardwareIdData,
            Boolean isChecksum,
            Boolean useAlternateModValue = false)
        {
            try
            {
                if (String.IsNullOrEmpty(hardwareIdData))
                {
                    return false;
                }

                var macs = GetMacAddresses();
                if (macs == null || macs.Count < 1)
                {
                    return false;
                }

                // Could be multiple instances on multiple network cards.
                foreach (var mac in macs)
                {
                    if (isChecksum)
                    {
                        var checkData = FormatPropertyForHwId(mac);
                        String checkDataChecksum = ComputeChecksum(checkData, useAlternateModValue);
                        if (hardwareIdData != checkDataChecksum)
                        {
                            continue;
                        }
                        return true;
                    }
                    else if (hardwareIdData == FormatPropertyForHwId(mac))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Gets the Media Access Control (MAC) Address' of the local network cards installed in the computer.
        /// </summary>
        /// <returns>
        /// A list of strings containing MAC Addresses if MAC Addresses are found or an empty list.
        /// </returns>
        private static List<String> GetMacAddresses()
        {
            try
            {
                var macAddresses = new List<String>();

                NetworkInterface[] nic = NetworkInterface.GetAllNetworkInterfaces();
                // No interfaces at all yields null, while interfaces with no Ethernet card yield
                // an empty list. Callers test for both.
                if (nic.Length < 1)
                {
                    // No NIC's on PC.
                    return null;
                }

                // Collect every Ethernet card.
                foreach (var card in nic)
                {
                    // Only wired Ethernet types count. Wireless, loopback, tunnel and other
                    // adapters are skipped, so a machine with only Wi-Fi yields no MAC.
                    if (card.NetworkInterfaceType != NetworkInterfaceType.Ethernet &&
                        card.NetworkInterfaceType != NetworkInterfaceType.Ethernet3Megabit &&
                        card.NetworkInterfaceType != NetworkInterfaceType.FastEthernetFx &&
                        card.NetworkInterfaceType != NetworkInterfaceType.FastEthernetT &&
                        card.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet)
                    {
                        continue;
                    }

                    // PhysicalAddress.ToString gives the hex bytes with no separators, for example
                    // "001122AABBCC". Adapters with no address give an empty string and are
                    // dropped.
                    String physicalAddress = card.GetPhysicalAddress().ToString();
                    if (!String.IsNullOrEmpty(physicalAddress))
                    {
                        macAddresses.Add(physicalAddress);
                    }
                }

                return macAddresses;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }
        #endregion // MAC Address


        #region Disk Drive Serial Number
        /// <summary>
        /// Gets a disk drive's serial number.
        /// </summary>
        /// <returns>
        /// A string containing a serial number if one can be found, otherwise an empty string.
        /// </returns>
        private static String GetDiskDriveSerialNumber()
        {
            try
            {
                var serialNumbers = GetDiskDriveSerialNumbers();
                if (serialNumbers == null || serialNumbers.Count < 1)
                {
                    return String.Empty;
                }

                return serialNumbers[0];
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Indicates whether the serial number in the given hardware Id data is valid.
        /// </summary>
        /// <param name="hardwareIdData">
        /// The hardware Id data to test.
        /// </param>
        /// <param name="isChecksum">
        /// A boool indicating whether the given hardware Id is a hardware Id checksum.
        /// </param>
        /// <param name="useAlternateModValue">
        /// A bool indicating whether to use the alternate modulo value when performing a checksum calculation.
        /// </param>
        /// <returns>
        /// True if the given serial number Id data is valid, otherwise false.
        /// </returns>
        private static Boolean IsValidDiskDriveSerialNumber(
            String hardwareIdData,
            Boolean isChecksum,
            Boolean useAlternateModValue = false)
        {
            try
            {
                if (String.IsNullOrEmpty(hardwareIdData))
                {
                    return false;
                }

                var serialNumbers = GetDiskDriveSerialNumbers();
                if (serialNumbers == null || serialNumbers.Count < 1)
                {
                    return false;
                }

                // Could be multiple instances on multiple disk drives.
                foreach (var serialNumber in serialNumbers)
                {
                    if (isChecksum)
                    {
                        var checkData = FormatPropertyForHwId(serialNumber);
                        String checkDataChecksum = ComputeChecksum(checkData, useAlternateModValue);
                        if (hardwareIdData != checkDataChecksum)
                        {
                            continue;
                        }
                        return true;
                    }
                    else if (hardwareIdData == FormatPropertyForHwId(serialNumber))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Gets the serial number(s) of all valid disk drives installed in the computer.
        /// </summary>
        /// <returns>
        /// A list of strings containing disk drive serial numbers if serial numbers are found or an empty list.
        /// </returns>
        private static List<String> GetDiskDriveSerialNumbers()
        {
            return GetWmiProperty("win32_diskdrive", "serialnumber");
        }
        #endregion // Disk Drive Serial Number


        #region Volume Identifier
        /// <summary>
        /// Gets a disk drive's volume identifier.
        /// </summary>
        /// <remarks>
        /// This function uses a Win32 API on the volume holding the Windows folder.
        /// </remarks>
        /// <returns>
        /// A string containing a Volume Identifier or an empty string.
        /// </returns>
        private static String GetVolumeId()
        {
            try
            {
                Int32 volumeSerialNumber;
                UInt32 maximumComponentLength, flags;
                // Both buffers hold 1024 characters, and the sizes passed in the call below must
                // not exceed these capacities.
                StringBuilder volumeName = new StringBuilder(1024), fileSystemName = new StringBuilder(1024);

                Int32 volumeId = GetVolumeInformation(
                                    GetVolumePath(),
                                    volumeName,
                                    1024,
                                    out volumeSerialNumber,
                                    out maximumComponentLength,
                                    out flags,
                                    fileSystemName,
                                    1024);

                // GetVolumeInformation returns zero when it fails, and then the serial in the out
                // parameter is not used.
                if (volumeId == 0)
                {
                    return String.Empty;
                }

                // The serial is a signed Int32, so values with the high bit set print with a
                // leading '-', as in "-1234567890". FormatVolumeId keeps only the digits, which
                // gives "1234567890". Int32 never has more than ten digits, so the later Substring
                // never truncates.
                return volumeSerialNumber.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Indicates whether the volume identifier in the given hardware Id data is valid.
        /// </summary>
        /// <param name="hardwareIdData">
        /// The hardware Id data to test.
        /// </param>
        /// <param name="isChecksum">
        /// A boool indicating whether the given hardware Id is a hardware Id checksum.
        /// </param>
        /// <param name="useAlternateModValue">
        /// A bool indicating whether to use the alternate modulo value when performing a checksum calculation.
        /// </param>
        /// <returns>
        /// True if the given volume identifier Id data is valid, otherwise false.
        /// </returns>
        private static Boolean IsValidVolumeId(
            String hardwareIdData,
            Boolean isChecksum,
            Boolean useAlternateModValue = false)
        {
            try
            {
                if (isChecksum)
                {
                    // Only one volume is compared, the one holding the Windows folder, so there is
                    // no loop over instances here.
                    String volumeIdChecksum = ComputeChecksum(FormatVolumeId(GetVolumeId()), useAlternateModValue);
                    return hardwareIdData == volumeIdChecksum;
                }
                else
                {
                    return hardwareIdData == FormatVolumeId(GetVolumeId());
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Determines a volume's full path.
        /// </summary>
        /// <returns>
        /// A string containing a volume's full path or an empty string.
        /// </returns>
        private static String GetVolumePath()
        {
            try
            {
                var windowsPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                if (String.IsNullOrEmpty(windowsPath))
                {
                    return String.Empty;
                }

                // A UNC Windows folder needs its root cut by hand. "\\srv\share\Windows" is kept
                // as "\\srv\share\". A local path goes through Path.GetPathRoot, so "C:\Windows"
                // becomes "C:\". GetVolumeInformation expects a root ending in a backslash.
                if (windowsPath.Substring(0, 2) == @"\\")
                {
                    // The first backslash after the leading pair ends the server name, and the
                    // next one ends the share name.
                    int lastBackslashPos_1 = windowsPath.IndexOf(@"\", 2, StringComparison.Ordinal);
                    int lastBackslashPos_2 = windowsPath.IndexOf(@"\", lastBackslashPos_1 + 1, StringComparison.Ordinal);

                    return windowsPath.Substring(0, lastBackslashPos_2 + 1);
                }
                else
                {
                    return Path.GetPathRoot(windowsPath);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }
        #endregion // Volume Identifier


        /// <summary>
        /// Formats a given hardware property value into a numeric hardware ID.
        /// </summary>
        /// <param name="value">
        /// The hardware property value to format.
        /// </param>
        /// <returns>
        /// A string containing a formatted hardware ID or an empty string.
        /// </returns>
        private static String FormatPropertyForHwId(String value)
        {
            try
            {
                value = License.CleanKey(value);
                // Zeros are trimmed at both ends, not just the front. "00AB00" and "AB" therefore
                // give the same id, and an all-zero value gives no id at all.
                value = value.Trim(new[] { '0' });
                if (String.IsNullOrEmpty(value))
                {
                    return String.Empty;
                }

                // A value made only of F characters, once the zeros are trimmed, is rejected the
                // same way as an all-zero one.
                if (String.IsNullOrEmpty(value.ToUpper().Trim(new[] { 'F' })))
                {
                    return String.Empty;
                }

                // Each character becomes a one- or two-digit number, ((code - 48 + 19) * 17) % 97,
                // and the numbers are joined. '0' gives (19 * 17) % 97 = 32, '1' gives 49 and 'A'
                // gives (36 * 17) % 97 = 30, so "10A" becomes "493230". Upper and lower case
                // letters give different numbers.
                value = ConvertToNumericString(value);
                // The remainder is always below 8192454631, so it has at most ten digits.
                // BigInteger.Parse accepts this only because ConvertToNumericString emits nothing
                // but digits and minus signs.
                value = (BigInteger.Parse(value) % 8192454631L).ToString();
                // The remainder never has more than ten digits, so Substring never cuts anything
                // here. Padding only adds leading zeros, so 123456 becomes "0000123456".
                value = value.PadLeft(HardwareIdLength, '0').Substring(0, HardwareIdLength);

                return value;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Removes any non-digit character from a given hardware ID.
        /// </summary>
        /// <param name="hardwareId">
        /// The hardware ID to format.
        /// </param>
        /// <returns>
        /// <see cref="String"> A string containing a formatted hardware ID.
        /// </returns>
        private static String FormatVolumeId(String hardwareId)
        {
            StringBuilder s = new StringBuilder(hardwareId.Length);
            foreach (char ch in hardwareId)
            {
                if (Char.IsDigit(ch))
                {
                    s.Append(ch);
                }
            }

            return s.ToString().PadLeft(HardwareIdLength, '0').Substring(0, HardwareIdLength);
        }

        /// <summary>
        /// Converts a given alphanumeric string to a numeric string.
        /// </summary>
        /// <param name="alphanumericString">
        /// The alphanumeric string to convert to numeric.
        /// </param>
        /// <returns>
        /// <see cref="String"> A string containing a converted numeric string.
        /// </returns>
        private static String ConvertToNumericString(String alphanumericString)
        {
            try
            {
                StringBuilder numericString = new StringBuilder();

                foreach (Char value in alphanumericString)
                {
                    int idx = 0;
                    // Char.Parse("0") is the character '0', code 48, so this offsets digits to
                    // start at zero.
                    idx += Convert.ToInt32(value) - Convert.ToInt32(Char.Parse("0"));
                    // C# % keeps the sign of the left operand. A character with a code below 29
                    // gives a negative number, its '-' lands inside the string, and the later
                    // BigInteger.Parse throws, so the id comes back empty.
                    idx = ((idx + 19) * 17) % 97;
                    numericString.Append(idx.ToString(CultureInfo.InvariantCulture));
                }

                return numericString.ToString();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }
        #region WMI
        /// <summary>
        /// Gets the property(s) of a specific Windows Management Instrumentation (WMI) class instance.
        /// </summary>
        /// <param name="className">
        /// The name of the class to obtain the specified property from.
        /// </param>
        /// <param name="propertyName">
        /// The name of the property to obtain from the specified class.
        /// </param>
        /// <returns>
        /// A list of property values or an empty list.
        /// </returns>
        private static List<String> GetWmiProperty(String className, String propertyName)
        {
            try
            {
                var results = new List<String>();

                // A bare class name resolves in the default WMI namespace, root\cimv2.
                ManagementClass mangObj = new ManagementClass(className);

                // Every instance is collected because a machine can report several. The Get*
                // helpers use only the first, and the IsValid* checks try all of them.
                foreach (ManagementBaseObject mangObjCount in mangObj.GetInstances())
                {
                    var managementObject = mangObjCount as ManagementObject;
                    if (managementObject == null)
                    {
                        continue;
                    }

                    try
                    {
                        // A property that is null makes ToString throw. The empty catch then skips
                        // that instance rather than failing the whole query.
                        String property = managementObject[propertyName].ToString();
                        if (!String.IsNullOrEmpty(property))
                        {
                            results.Add(property);
                        }
                    }
                    catch
                    {
                    }
                }

                return results;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // A failed query returns null, not an empty list. Every caller checks for both.
                return null;
            }
        }
        #endregion // WMI


        #region Checksum
        /// <summary>
        /// Computes a checksum against a given hardware ID.
        /// </summary>
        /// <remarks>
        /// This function uses the license key check sum mechanism.
        /// </remarks>
        /// <param name="hardwareId">
        /// A hardware ID to compute checksum on.
        /// </param>
        /// <param name="useAlternateModValue">
        /// A bool indicating whether to use the alternate modulo value when performing the calculation.
        /// </param>
        /// <returns>
        /// A string containing the two last digits of a checksum or an empty string.
        /// </returns>
        private static String ComputeChecksum(String hardwareId, Boolean useAlternateModValue)
        {
            try
            {
                long checkSum = License.ComputeCheckSum(hardwareId, useAlternateModValue);
                // The checksum is padded to at least two digits, so 7 becomes "07". Longer values
                // are kept whole. Callers compare by exact string, so a supplied checksum must
                // carry the same padding.
                return checkSum.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }
        #endregion // Checksum
    }
}
