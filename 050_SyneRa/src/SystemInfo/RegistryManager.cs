/*
 * Reads, writes and deletes string values under the local machine's Software key, and passes
 * failures to HandleException. A read can fall back to the current user's virtual store, trying
 * the 32-bit path before the Wow6432Node one. A non-empty value found there is written back to the
 * machine key, so later reads find it directly. The class is static and keeps no state besides the
 * two path prefixes.
 */
using System;
using System.IO;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Microsoft.Win32;


namespace SyneRa.SystemInfo
{
    public static class RegistryManager
    {
        // Registry Keys
        private const string VirtualStore32BitKey = @"Software\Classes\VirtualStore\Machine\Software\";
        private const string VirtualStore64BitKey = @"Software\Classes\VirtualStore\Machine\Software\Wow6432Node\";

        // Deletes the subkey LocalMachine\Software\<registryKey>
        public static void ClearSystemRegistryKeys(string registryKey)
        {
            // DeleteSubKey with one argument throws if the subkey is missing or still has child
            // subkeys, and nothing here catches that.
            Registry.LocalMachine.DeleteSubKey(@"Software\" + registryKey);
        }

        // Retrieves the value of a field in the Registry
        public static string ReadRegistryFieldValue(string registryKey, string fieldName, bool checkVirtualStore)
        {
            var result = string.Empty;

            try
            {
                var rootkey = Registry.LocalMachine.OpenSubKey(@"Software\" + registryKey);
                if (rootkey != null)
                {
                    var regValue = rootkey.GetValue(fieldName);

                    if (regValue != null)
                    {
                        result = regValue.ToString();
                        // A value at machine level wins; the virtual store is consulted only when
                        // the key or the value is absent.
                        return result;
                    }
                }

                // Lets look in virtual store at Windows Vista, 7.. on 32/64 bit
                if (!checkVirtualStore)
                    return string.Empty;

                var keyLocation = VirtualStore32BitKey + registryKey;
                var virtualStoreKey = Registry.CurrentUser.OpenSubKey(keyLocation);

                if (virtualStoreKey == null)
                {
                    // Tried only when the 32-bit path has no key at all; a key that exists there
                    // without the value never leads to the Wow6432Node path.
                    keyLocation = VirtualStore64BitKey + registryKey;
                    virtualStoreKey = Registry.CurrentUser.OpenSubKey(keyLocation);
                }

                if (virtualStoreKey != null)
                {
                    var regValue = virtualStoreKey.GetValue(fieldName);
                    if (regValue != null)
                    {
                        result = regValue.ToString();
                        if (!string.IsNullOrEmpty(result))
                        {
                            DalladexFileLogger.Instance().Write("Found virtualized key, importing...", MessageType.Debug);
                            // Copies the value into the machine key; if that write rethrows, the
                            // catch below still returns the value already read.
                            WriteRegistryFieldValue(registryKey, fieldName, result);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Nothing is rethrown here; the caller gets whatever result held, which is empty
                // if nothing was read.
                exception.HandleException();
            }

            return result;
        }

        // Write a value to the registry... e.g. the installed version( for later retrieval )
        public static void WriteRegistryFieldValue(string registryKey, string fieldName, string fieldValue)
        {
            try
            {
                // Example: registryKey App\Settings gives
                // HKEY_LOCAL_MACHINE\Software\App\Settings, and Registry.SetValue creates any
                // missing keys along that path.
                Registry.SetValue(Path.Combine(Registry.LocalMachine + @"\Software", registryKey),
                    fieldName, fieldValue);
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                    throw;
            }
        }

        // Delete a value in the registry
        public static bool DeleteRegistryField(string registryKey, string fieldName)
        {
            var success = false;

            try
            {
                // Unlike the other methods, this path is relative to the machine root with no
                // Software prefix, and the key is opened writable.
                var rootkey = Registry.LocalMachine.OpenSubKey(registryKey, true);

                if (rootkey != null)
                    rootkey.DeleteValue(fieldName);

                // Reported as success even when the key does not exist; if the key exists but the
                // value does not, DeleteValue throws, which ends in false unless rethrown.
                success = true;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                    throw;
            }

            return success;
        }
    }
}
