/*
 * Writes and removes the subkeys Control, MiscStatus, TypeLib and Version under a control type's
 * CLSID key in HKEY_CLASSES_ROOT. RegisterControl fills each one's default value from constants or
 * from the type's assembly. UnregisterControl deletes those four subkeys again but leaves the
 * CLSID key itself in place. Both pass their errors to HandleException and rethrow only when it
 * returns true.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using SyneRa.Exceptions;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// The registry entries that make a COM-registered Windows Forms control show up as an ActiveX
    /// control in VB6 (the keys regasm does not write). Called from the controls'
    /// ComRegisterFunction and ComUnregisterFunction.
    /// </summary>
    public static class ComRegistration
    {
        // OLEMISC_RECOMPOSEONRESIZE | OLEMISC_CANTLINKINSIDE | OLEMISC_INSIDEOUT |
        // OLEMISC_ACTIVATEWHENVISIBLE | OLEMISC_SETCLIENTSITEFIRST
        private const string MiscStatus = "131457";

        public static void RegisterControl(Type type)
        {
            try
            {
                // CreateSubKey opens the class key when it already exists, so registering twice
                // overwrites the same values.
                using (var classKey = Registry.ClassesRoot.CreateSubKey(GetClassKeyName(type)))
                {
                    // Control holds no value; the key only needs to exist.
                    classKey.CreateSubKey("Control").Close();
                    using (var miscStatusKey = classKey.CreateSubKey("MiscStatus"))
                    {
                        miscStatusKey.SetValue(string.Empty, MiscStatus);
                    }
                    using (var typeLibKey = classKey.CreateSubKey("TypeLib"))
                    {
                        // The "B" format writes the type library GUID in braces, the same form as
                        // the class key name.
                        typeLibKey.SetValue(string.Empty, Marshal.GetTypeLibGuidForAssembly(type.Assembly).ToString("B"));
                    }
                    using (var versionKey = classKey.CreateSubKey("Version"))
                    {
                        var version = type.Assembly.GetName().Version;
                        versionKey.SetValue(string.Empty, string.Format("{0}.{1}", version.Major, version.Minor));
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
        }

        public static void UnregisterControl(Type type)
        {
            try
            {
                // The key is opened writable so its subkeys can be deleted; a missing key means
                // there is nothing to remove.
                using (var classKey = Registry.ClassesRoot.OpenSubKey(GetClassKeyName(type), true))
                {
                    if (classKey == null)
                    {
                        return;
                    }
                    foreach (var subKeyName in new[] { "Control", "MiscStatus", "TypeLib", "Version" })
                    {
                        // The false argument makes a missing subkey no error, so a control
                        // registered only in part still unregisters without an exception.
                        classKey.DeleteSubKeyTree(subKeyName, false);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
        }

        private static string GetClassKeyName(Type type)
        {
            // The class key name is CLSID followed by the type's GUID in braces.
            return @"CLSID\" + type.GUID.ToString("B");
        }
    }
}
