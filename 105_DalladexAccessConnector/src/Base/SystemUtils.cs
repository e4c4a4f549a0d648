using System;
using System.IO;
using System.Reflection;
using SyneRa;

namespace Dalladex.AccessConnector.Base
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class SystemUtils
  {
    /// <summary>
    /// return the dir that contain the dll file
    /// </summary>
    public static string AssemblyDirectory()
    {
      string codeBase = Assembly.GetExecutingAssembly().CodeBase;
      var uri = new UriBuilder(codeBase);
      // CodeBase is a file URI, so the path is unescaped to turn encodings such as %20 back into
      // characters before the folder is taken.
      string path = Uri.UnescapeDataString(uri.Path);
      return Path.GetDirectoryName(path);
    }

    /// <summary>
    /// Return the name of a program that will make use of the features being tested
    /// </summary>
    public static string GetParentProgramName()
    {
      return Features.Instance().GetProductTitle();
    }
  }
}
