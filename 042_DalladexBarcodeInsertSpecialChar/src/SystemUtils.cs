using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dalladex.Barcode.InsertSpecialCharacter
{
    /// <summary>
    /// Utility functions for the platform.
    /// </summary>
    [ComVisible(false)]
    public class SystemUtils
    {
        /// <summary>
        /// Return the directory of the delivered Dll assembly
        /// </summary>
        /// <returns>The initial directory</returns>
        public static string AssemblyDirectory()
        {
            // CodeBase is a file URI with escaped characters such as %20 for spaces; unescaping
            // restores a usable file-system path.
            var urlBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(urlBuilder.Path));
        }
    }
}
