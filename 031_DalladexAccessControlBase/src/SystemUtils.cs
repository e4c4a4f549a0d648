using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using SyneRa;
using SyneRa.Logging;

namespace Dalladex.AccessControl.Base
{
    /// <summary>
    /// System helper methods.
    /// </summary>
    [ComVisible(false)]
    public static class SystemUtils
    {
        /// <summary>
        /// Gets the assembly directory.
        /// </summary>
        /// <returns>The directory of the module containing this type.</returns>
        public static string AssemblyDirectory()
        {
            // CodeBase is a file URI with escaped characters. Unescaping turns "%20" back into a
            // space before the directory is taken.
            var uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            var oFullPathToAssemblyFile = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));

            return oFullPathToAssemblyFile;
        }

        public static string GetParentProgramName()
        {
            return Features.Instance().GetProductTitle();
        }
    }
}
