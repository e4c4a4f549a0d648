/*
 * A process-wide singleton that turns one access-control command, a settings XML string and a
 * record XML string into field values and passes them to a Driver. ExecuteCommand holds
 * TransferLock for the whole sequence. It first calls Reset to clear shared state, then fills
 * Settings from the settings XML. Next it reads each mapped record column into
 * _lenelDataToTransfer, and it runs the driver only if no step recorded an error. Loading failures
 * go into CommandResult.ErrorMessage unless HandleException asks for a rethrow. GetResultXml
 * serializes the shared CommandResult, so it shows the outcome of the most recent call.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Lenel
{
  public sealed class DriverManager
  {
    /// <summary>
    /// Guards creation and initialization of the single instance.
    /// </summary>
    private static readonly object InitLock = new object();

    /// <summary>
    /// Serializes command runs and the settings file write, because they all read or replace
    /// Settings, CommandResult and _lenelDataToTransfer.
    /// </summary>
    private static readonly object TransferLock = new object();

    private static volatile DriverManager _instance;

    /// <summary>
    /// Holds the per-command record values, written only under TransferLock; Reset replaces it, so
    /// values from an earlier call are gone when no record XML is given.
    /// </summary>
    private LenelFieldMappings _lenelDataToTransfer = new LenelFieldMappings();

    /// <summary>
    /// Created once in Initialize and not touched by Reset, so the same driver object serves every
    /// command.
    /// </summary>
    private Driver _lenelDriver;

    private bool _isInitialized;

    /// <summary>
    /// Replaced by Reset at the start of each ExecuteCommand and then filled from the settings XML,
    /// so a reference taken before a command still points at the old object.
    /// </summary>
    internal LenelSettings Settings;

    /// <summary>
    /// Filled only by LoadSettingsFile; Reset swaps in an empty instance, so ExecuteCommand leaves
    /// it empty.
    /// </summary>
    internal CardSourceProperties CardSourceProps;

    /// <summary>
    /// One object for the whole process: Reset clears it in place rather than replacing it, so the
    /// reference handed out through the out parameter stays the same and is overwritten by the next
    /// command.
    /// </summary>
    public CommandResult CommandResult;

    private DriverManager()
    {
    }

    public static DriverManager Instance
    {
      get
      {
        // Every get takes InitLock, and the first caller also runs Initialize inside it, so no
        // caller sees an instance before its fields exist.
        lock (InitLock)
        {
          if (_instance == null)
          {
            if (_instance == null)
            {
              _instance = new DriverManager();

              _instance.Initialize();
            }
          }

          return _instance;
        }
      }
    }

    /// <summary>
    /// Returns false when settings or record parsing left an error message, and the driver is not
    /// called. Returns true once the driver call returns without throwing.
    /// </summary>
    public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
    {
      using (var tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
      {
        try
        {
          lock (TransferLock)
          {
            DalladexFileLogger.Instance().Write($"ExecuteCommand: Command: {command}", MessageType.Info);

            // Must run first so an error message or field value from the previous command cannot
            // carry into this one.
            Reset();

            CommandResult.Command = command;

            LoadSettingsXml(settingsXml);

            // Depends on the previous step, because the record column names it looks up come from
            // Settings.FieldMappings.
            LoadLenelGroupFieldMappingsWithDataForTransfer(recordValuesXml);

            // A message from either load step stops the command here.
            if (!string.IsNullOrEmpty(CommandResult.ErrorMessage))
            {
              return false;
            }

            _lenelDriver.ExecuteCommand(_lenelDataToTransfer, command);

            return true;
          }
        }
        catch (Exception exc)
        {
          // When HandleException returns true, the exception is rethrown with its original stack.
          // Otherwise its message becomes the result.
          if (exc.HandleException())
          {
            throw;
          }

          CommandResult.ErrorMessage = exc.Message;

          return false;
        }
        finally
        {
          // Runs on every path, including the early return, so the out parameter always receives
          // the shared CommandResult.
          commandResult = CommandResult;
        }
      }
    }

    /// <summary>
    /// Skips settings and record parsing, so the caller's mappings go straight to the driver. Only
    /// CommandResult is cleared; Settings and _lenelDataToTransfer keep their values from the last
    /// ExecuteCommand.
    /// </summary>
    internal void DebugExecuteCommand(LenelFieldMappings dataToTransfer, AcsCommands command)
    {
      using (var tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
      {
        try
        {
          lock (TransferLock)
          {
            CommandResult.Reset();

            CommandResult.Command = command;

            DalladexFileLogger.Instance().Write($"DebugExecuteCommand: {command}", MessageType.Info);

            _lenelDriver.ExecuteCommand(dataToTransfer, command);
          }
        }
        catch (Exception exc)
        {
          if (exc.HandleException())
          {
            throw;
          }

          CommandResult.ErrorMessage = exc.Message;
        }
      }
    }

    /// <summary>
    /// Writes CommandResult as indented UTF-8 into a memory stream, then reads the stream back into
    /// a string.
    /// </summary>
    public string GetResultXml()
    {
      string resultXml;

      Stream outputStream = new MemoryStream();

      using (var xmlTextWriter = new XmlTextWriter(outputStream, Encoding.UTF8))
      {
        xmlTextWriter.Formatting = Formatting.Indented;

        CommandResult.WriteXml(xmlTextWriter);

        // Flushing moves buffered writer output into the stream before it is rewound and read.
        xmlTextWriter.Flush();

        outputStream.Position = 0;

        using (var sr = new StreamReader(outputStream))
        {
          resultXml = sr.ReadToEnd();
        }

        xmlTextWriter.Close();
      }

      return resultXml;
    }

    /// <summary>
    /// This call and the two list getters below go straight to the driver without taking
    /// TransferLock.
    /// </summary>
    public AcsCommandResultCodes Login()
    {
      return _lenelDriver.Login();
    }

    public System.Collections.Generic.List<string> GetLenelCardTypes()
    {
      return _lenelDriver.GetLenelCardTypes();
    }

    public System.Collections.Generic.List<string> GetLenelAccessLevels()
    {
      return _lenelDriver.GetLenelAccessLevels();
    }

    /// <summary>
    /// Rewrites the file as an accessmanager document that holds the kept cardsourceproperties
    /// section followed by the current Settings. An empty or null name sets a translated error and
    /// returns without opening the file.
    /// </summary>
    public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
    {
      try
      {
        if (string.IsNullOrEmpty(fileName))
        {
          CommandResult.ErrorMessage = UiLocalizationUtilities.Translate("Unable to open Lobby Track temp file.");

          DalladexFileLogger.Instance()
            .Write("WriteAccessManagerSettingsToLobbyTrackTmpFile: unable to open Lobby Track tmp file",
              MessageType.Error);

          return;
        }

        lock (TransferLock)
        {
          // Cleared only after the name check passes, so an earlier error message stays when this
          // method returns early.
          CommandResult.ErrorMessage = string.Empty;

          // The file's cardsourceproperties section is read before the file is
          // overwritten and written back unchanged, so LoadSettingsFile finds it again.
          XmlNode cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode("/accessmanager/cardsourceproperties");

          // create the Lobby Track tmp file
          var lobbyTrackTmpFile = new XmlWriterSettings
          {
            Indent = true
          };

          // Opening the writer overwrites the file, which is why its old section had to be read
          // first.
          using (XmlWriter writer = XmlWriter.Create(fileName, lobbyTrackTmpFile))
          {
            writer.WriteStartDocument(true);
            writer.WriteStartElement("accessmanager");

            // When no section was found, only the settings are written.
            cardsNode?.WriteTo(writer);

            // LoadSettingsFile reads the settings back from under the accessmanager root.
            Settings.WriteXml(writer);

            writer.WriteEndElement();

            writer.WriteEndDocument();

            writer.Flush();

            writer.Close();
          }

        }
      }
      catch (Exception exc)
      {
        if (exc.HandleException())
        {
          throw;
        }

        CommandResult.ErrorMessage = exc.Message;
      }
    }

    /// <summary>
    /// A document without a /settings root leaves Settings as Reset made it. A null string makes
    /// StringReader throw, and an empty one makes Load throw; both go through the catch below.
    /// </summary>
    private void LoadSettingsXml(string settingsXml)
    {
      try
      {
        using (var sr = new StringReader(settingsXml))
        using (var xmlReader = XmlReader.Create(sr))
        {
          var settingsXmlDocument = new XmlDocument();

          settingsXmlDocument.Load(xmlReader);

          XmlNode node = settingsXmlDocument.SelectSingleNode("/settings");

          if (node != null)
          {
            Settings.ReadXml(new XmlNodeReader(node));
          }

          xmlReader.Close();
        }
      }
      catch (Exception exc)
      {
        if (exc.HandleException())
        {
          throw;
        }

        CommandResult.ErrorMessage = exc.Message;
      }
    }

    /// <summary>
    /// Reads both sections from a file; a missing section is skipped. Both values are replaced at
    /// the start of the next ExecuteCommand.
    /// </summary>
    internal void LoadSettingsFile(string fileName)
    {
      try
      {
        var settingsXmlDocument = new XmlDocument();

        settingsXmlDocument.Load(fileName);

        XmlNode node = settingsXmlDocument.SelectSingleNode("/accessmanager/cardsourceproperties");

        if (node != null)
        {
          CardSourceProps.ReadXml(new XmlNodeReader(node));
        }

        node = settingsXmlDocument.SelectSingleNode("/accessmanager/settings");

        if (node != null)
        {
          Settings.ReadXml(new XmlNodeReader(node));
        }
      }
      catch (Exception exc)
      {
        if (exc.HandleException())
        {
          throw;
        }

        CommandResult.ErrorMessage = exc.Message;
      }
    }

    /// <summary>
    /// Called only from Instance under InitLock, and the flag keeps a second call from replacing
    /// the driver.
    /// </summary>
    private void Initialize()
    {
      if (!_isInitialized)
      {
        CommandResult = new CommandResult();

        Settings = new LenelSettings();

        CardSourceProps = new CardSourceProperties();

        _lenelDriver = new Driver();
      }

      _isInitialized = true;
    }

    /// <summary>
    /// CommandResult is cleared in place, while the settings, card properties and transfer values
    /// get new empty objects.
    /// </summary>
    private void Reset()
    {
      CommandResult.Reset();

      Settings = new LenelSettings();

      CardSourceProps = new CardSourceProperties();

      _lenelDataToTransfer = new LenelFieldMappings();
    }

    /// <summary>
    /// Null or empty record XML returns early, leaving the empty values that Reset made.
    /// </summary>
    private void LoadLenelGroupFieldMappingsWithDataForTransfer(string recordValuesXml)
    {
      using (var tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
      {
        try
        {
          if (string.IsNullOrEmpty(recordValuesXml))
          {
            return;
          }

          using (var sr = new StringReader(recordValuesXml))
          using (var xmlReader = XmlReader.Create(sr))
          {
            var recordValuesDoc = new XmlDocument();

            recordValuesDoc.Load(xmlReader);

            // Each mapping names a record column; the value found there becomes the field sent to
            // the server. The card type is not copied here: it is a setting, not a record column.
            _lenelDataToTransfer.CardNumber = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.CardNumber);

            _lenelDataToTransfer.LenelAccessLevel = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.LenelAccessLevel);

            _lenelDataToTransfer.LenelRecordId = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.LenelRecordId);

            _lenelDataToTransfer.FirstName = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.FirstName);

            _lenelDataToTransfer.MiddleName = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.MiddleName);

            _lenelDataToTransfer.LastName = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.LastName);

            _lenelDataToTransfer.SocialSecurityNumber = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.SocialSecurityNumber);

            _lenelDataToTransfer.EnableDate = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.EnableDate);

            _lenelDataToTransfer.ExpirationDate = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.ExpirationDate);

            _lenelDataToTransfer.Pin = recordValuesDoc.GetRecordColumnValue(Settings.FieldMappings.Pin);
          }
        }
        catch (Exception exc)
        {
          // Exceptions that are not rethrown are reported through ErrorMessage, and the command is
          // not run.
          if (exc.HandleException())
          {
            throw;
          }

          CommandResult.ErrorMessage = exc.Message;
        }
      }
    }
  }
}
