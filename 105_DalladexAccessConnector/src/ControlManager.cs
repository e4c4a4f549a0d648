using System;
using System.Reflection;
using System.Xml;
using Dalladex.AccessConnector.Base;
using Dalladex.AccessControl.Base;


namespace Dalladex.AccessConnector
{
  /// <summary>
  /// Loads one plug-in assembly per access control system and runs its Connector type. The single
  /// instance is built through Singleton, so the config file is read once.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public sealed class ControlManager
  {
    #region Configuration

    // short location where this assembly and config file live.
    private const string ConfigFileName = "norvorix-config.xml";
    private const string LoggerFilename = "norvorix.log";

    private Logger _logger;

    public static ControlManager Instance
    {
      get { return Singleton<ControlManager>.Instance; }
    }

    private readonly object _lock = new Object();

    /// <summary>
    /// Private, so only Singleton can create the instance, through reflection with non-public
    /// binding.
    /// </summary>
    private ControlManager()
    {
      lock (_lock)
      {
        LoadConfigFile();
      }
    }

    /// <summary>
    /// Returns the logger implementation
    /// </summary>
    public Logger GetLogger
    {
      get { return _logger; }
      set { _logger = value; }
    }

    #endregion

    /// <summary>
    /// Maps a system to its plug-in file in this assembly's folder, e.g. Kantech gives
    /// telnerenKantechConnector.dll. Ge and unlisted values return null, which the caller treats as
    /// not supported.
    /// </summary>
    private static Assembly GetDllAssemblyForAcsType(AcsTypes acsType)
    {
      string assemblyName;

      string directory = SystemUtils.AssemblyDirectory();
      switch (acsType)
      {
        case AcsTypes.Brivo:
        case AcsTypes.Lenel:
        case AcsTypes.ShiCCure9000:
        case AcsTypes.Amag:
        case AcsTypes.JohnsonControls:
        case AcsTypes.S2:
        case AcsTypes.Dsx:
        case AcsTypes.ShiCCure800:
        case AcsTypes.Kantech:
          assemblyName = "telneren" + acsType + "Connector.dll";
          break;
        case AcsTypes.Ge:
        default:
          return null;
      }
      var uri = new Uri(directory + "/" + assemblyName);

      return Assembly.LoadFrom(uri.ToString());

    }

    /// <summary>
    /// Execute the specified command
    /// </summary>
    /// <param name="acsType">Access control type to use for the command</param>
    /// <param name="command">Command to run</param>
    /// <param name="settingsXml">Xml string that contains the connection settings</param>
    /// <param name="recordValuesXml"> XML string the contains the values of the db columns</param>
    /// <param name="resultXml">
    ///   XML string that contains the specific column data that was modified. This is extracted from recordValuesXml
    /// </param>
    public bool ExecuteCommand(AcsTypes acsType, AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
    {
      var cmdResult = false;
      try
      {
        Assembly thisDll = GetDllAssemblyForAcsType(acsType);

        if (thisDll == null)
        {
          throw new NotSupportedException();
        }

        Type[] types;
        try
        {
          types = thisDll.GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
          // A type whose base can't be loaded here (a setup view where there is no WPF) leaves a
          // null; the plug-in's other types, its Connector among them, still load.
          types = ex.Types;
        }
        foreach (Type type in types)
        {
          // The plug-in must contain a type named exactly Connector. If there is none, nothing
          // runs and false is returned.
          if (type != null && type.Name == "Connector")
          {
            // Taking the lock means only one plug-in command runs at a time across threads in this
            // process.
            lock (_lock)
            {
              object typeInstance = Activator.CreateInstance(type);
              // The plug-in method must match ExecuteCommand(AcsCommands, string, string, ref
              // string). System.String& is the by-reference string type.
              Type[] argTypes ={ typeof(AcsCommands), typeof(string), typeof(string), Type.GetType("System.String&") };
              MethodInfo method = type.GetMethod("ExecuteCommand", argTypes);
              object[] argValues ={ command, settingsXml, recordValuesXml, resultXml };
              cmdResult = (bool)method.Invoke(typeInstance, argValues);
              // Invoke writes the ref argument back into the array, so the plug-in's result is
              // read from slot 3.
              resultXml = argValues[3].ToString();
            }
            break;
          }
        }

      }
      catch (Exception ex)
      {
        // Any failure, including an unsupported system, is logged when a logger exists and
        // reported as false. Nothing is thrown back to the COM caller.
        if (GetLogger != null)
        {
          GetLogger.RecordMessage("Connector::Transfer ", LogBase.MessageType.Error);
          GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
        }
      }

      return cmdResult;
    }

    /// <summary>
    /// Loads the settings for logging.
    /// </summary>
    /// <param name="logSettings">The log settings.</param>
    private void SetupLogger(string logSettings)
    {
      string tempDir = System.IO.Path.GetTempPath();

      _logger = new Logger();
      var log = (FileLog)_logger.GetLogger();
      log.FileName = LoggerFilename;
      log.FileLocation = tempDir;

      int isLogging = logSettings.IndexOf('I');
      if (isLogging != -1)
      {
        log.IsInfoEnabled = true;
      }
      isLogging = logSettings.IndexOf('D');
      if (isLogging != -1)
      {
        log.IsDebugEnabled = true;
      }
      isLogging = logSettings.IndexOf('W');
      if (isLogging != -1)
      {
        log.IsWarnEnabled = true;
      }
      isLogging = logSettings.IndexOf('E');
      if (isLogging != -1)
      {
        log.IsErrorEnabled = true;
      }

      GetLogger.RecordMessage("Start connector: " + tempDir, LogBase.MessageType.Info);

    }

    /// <summary>
    /// Loads the configuration file.
    /// </summary>
    private void LoadConfigFile()
    {
      // The config file must sit beside this assembly.
      try
      {
        XmlDocument doc = new XmlDocument();

        doc.Load(SystemUtils.AssemblyDirectory() + "\\" + ConfigFileName);


        var root = doc.DocumentElement;
        if (root == null) return;

        var loggerSetting = root.SelectSingleNode("/connector/settings/loggersetting");

        // Logging is set up only when loggersetting has text. Otherwise _logger stays null and
        // every log call is skipped.
        if (loggerSetting.InnerText.Length > 0)
        {
          SetupLogger(loggerSetting.InnerText);
        }
      }
      catch (Exception ex)
      {
        // Failures here are recorded only if the logger was created before the failure.
        if (GetLogger != null)
        {
          GetLogger.RecordMessage("Connector::LoadConfigFile ", LogBase.MessageType.Error);
          GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
        }
      }
    }
  }
}
