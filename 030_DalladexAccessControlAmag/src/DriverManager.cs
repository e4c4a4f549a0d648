/*
 * Gives one process-wide entry point that turns a command, settings XML and record XML into a call
 * on the Amag driver, with the outcome kept in CommandResult. Each ExecuteCommand resets the
 * shared state, parses the settings into Settings, maps the record's columns into the transfer
 * object using those settings, and then runs the driver. All of this runs under TransferLock, so
 * concurrent callers cannot interleave on the shared fields. Settings can also be loaded from an
 * accessmanager XML file and saved back to it, and the file's card source section is kept on save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Amag
{
    /// <summary>
    /// Singleton
    /// </summary>
    public sealed class DriverManager
    {
        /// <summary>
        /// Created lazily by Instance; volatile so that the reference written under InitLock is
        /// seen by other threads.
        /// </summary>
        private static volatile DriverManager _instance;
        private Driver _amagDriver;
        private bool _isInitialized;

        /// <summary>
        /// Reset replaces this with a fresh instance at the start of each ExecuteCommand, and it is
        /// then filled from the settings XML.
        /// </summary>
        internal AmagSettings Settings;
        internal CardSourceProperties CardSourceProps;
        public CommandResult CommandResult;
        /// <summary>
        /// Holds the actual record values for the next driver call, as opposed to the column names
        /// kept in Settings.FieldMappings.
        /// </summary>
        private AmagFieldMappings _amagDataToTransfer = new AmagFieldMappings();

        private static readonly object InitLock = new object();
        /// <summary>
        /// Serializes commands and settings-file writes, which all read or change Settings,
        /// CommandResult and the transfer data.
        /// </summary>
        private static readonly object TransferLock = new object();

        private DriverManager()
        {
        }

        public static DriverManager Instance
        {
            get
            {
                // The lock is taken on every access, not only the first, so creation and
                // Initialize run once and finish before any caller receives the instance.
                lock (InitLock)
                {
                    if (_instance != null) return _instance;
                    _instance = new DriverManager();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        public bool ExecuteCommand(AcsCommands command, string settingsXml,
            string recordValuesXml, out CommandResult commandResult)
        {
            using (new DalladexTracer(this, MethodInfo.GetCurrentMethod().Name))
            {
                try
                {
                    lock (TransferLock)
                    {
                        DalladexFileLogger.Instance().Write("ExecuteCommand: Command: " + command);
                        // Reset must come first so that settings, card source properties and
                        // transfer data from an earlier command do not carry over into this one.
                        Reset();
                        CommandResult.Command = command; 
                        // A settings or record parse error stops the command; the catch below
                        // records it in ErrorMessage.
                        LoadSettingsXml(settingsXml);
                        // Runs after LoadSettingsXml because it reads column names from the
                        // freshly loaded Settings.FieldMappings.
                        LoadAmagGroupFieldMappingsWithDataForTransfer(recordValuesXml);
                        _amagDriver.ExecuteCommand(_amagDataToTransfer, command);
                    }
                }
                catch (Exception ex)
                {
                    // HandleException decides whether the exception propagates. If it does not,
                    // the command returns false and the message is kept in the shared result.
                    if (ex.HandleException())
                    {
                        throw;
                    }

                    CommandResult.ErrorMessage = ex.Message;
                    commandResult = CommandResult;
                    return false;
                }

                commandResult = CommandResult;
                return true;
            }
        }

        /// <summary>
        /// Runs the driver on caller-supplied transfer data without parsing any settings or record
        /// XML and without resetting Settings. The outcome, including ErrorMessage on failure, can
        /// only be seen through CommandResult.
        /// </summary>
        internal void DebugExecuteCommand(AmagFieldMappings dataToTransfer, AcsCommands command)
        {
            using (new DalladexTracer(this, MethodInfo.GetCurrentMethod().Name))
            {
                try
                {
                    lock (TransferLock)
                    {
                        CommandResult.Reset(); 
                        CommandResult.Command = command;
                        DalladexFileLogger.Instance().Write("DebugExecuteCommand: " + command);
                        _amagDriver.ExecuteCommand(dataToTransfer, command);
                    }
                }
                catch (Exception ex)
                {
                    if (ex.HandleException())
                    {
                        throw;
                    }

                    CommandResult.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Serializes the current CommandResult as indented UTF-8 XML and returns it as a string.
        /// </summary>
        public string GetResultXml()
        {
            string xmlData;
            Stream buffer = new MemoryStream();
            using (var xmlTextWriter = new XmlTextWriter(buffer, System.Text.Encoding.UTF8))
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                CommandResult.WriteXml(xmlTextWriter);
                xmlTextWriter.Flush();
                // Rewinds the memory stream after flushing so that the reader starts at the
                // beginning of what was written rather than at its end.
                buffer.Position = 0;
                using (var reader = new StreamReader(buffer))
                {
                    xmlData = reader.ReadToEnd();
                }
                xmlTextWriter.Close();
            }
            return xmlData;
        }

        public AcsCommandResultCodes Login()
        {
            return _amagDriver.Connect();
        }

        public List<DalladexKeyValuePair<string, string>> GetAmagCardTypes()
        {
            return _amagDriver.GetAmagCardTypes();
        }

        public List<DalladexKeyValuePair<string, string>> GetAmagAccessCodes()
        {
            return _amagDriver.GetAmagAccessCodes();
        }

        public static AmagCardTypes ParseAmagCardTypeFromString(string amagCardType)
        {
            return Driver.ParseAmagCardTypeFromString(amagCardType);
        }

        /// <summary>
        /// Rewrites the given file as an accessmanager document that holds its earlier
        /// cardsourceproperties section followed by the current Settings. An empty or null name
        /// only sets ErrorMessage and writes nothing.
        /// </summary>
        public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    CommandResult.ErrorMessage = "Unable to open Lobby Track temp file.".Translate();
                    DalladexFileLogger.Instance().Write("WriteAccessManagerSettingsToLobbyTrackTmpFile: unable to open Lobby Track tmp file", MessageType.Error);
                    return;
                }
                lock (TransferLock)
                {
                    CommandResult.ErrorMessage = string.Empty;
                    // The file's cardsourceproperties section is kept, since LoadSettingsFile reads it.
                    XmlNode cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode("/accessmanager/cardsourceproperties");
                    XmlWriterSettings settings = new XmlWriterSettings()
                    {
                        Indent = true
                    };
                    // The existing node is read into memory before XmlWriter.Create opens the same
                    // file for writing and replaces its contents.
                    using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                    {
                        writer.WriteStartDocument(true);
                        writer.WriteStartElement("accessmanager");
                        // cardsNode is null when LoadXmlFile returns null or the file has no such
                        // node; in that case the rewritten file has no card source section.
                        cardsNode?.WriteTo(writer);
                        Settings.WriteXml(writer);
                        writer.WriteEndElement();
                        writer.WriteEndDocument();

                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }

                CommandResult.ErrorMessage = exception.Message;
            }
        }

        /// <summary>
        /// Parses the whole settings string into a document and reads into Settings only a root
        /// element named settings; any other root leaves Settings at the defaults set by Reset. A
        /// null string makes StringReader throw. Every error is passed to HandleException and then
        /// rethrown to ExecuteCommand's catch.
        /// </summary>
        private void LoadSettingsXml(string settingsXml)
        {
            try
            {
                var stream = new StringReader(settingsXml);
                using (var reader = XmlReader.Create(stream))
                {
                    var xDoc = new XmlDocument();
                    xDoc.Load(reader);

                    XmlNode node = xDoc.SelectSingleNode("/settings");

                    if (node != null)
                    {
                        Settings.ReadXml(new XmlNodeReader(node));
                    }

                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Reads the cardsourceproperties and settings sections of an accessmanager file into the
        /// existing objects and skips any section that is absent. Errors are kept in ErrorMessage
        /// unless HandleException asks for a rethrow.
        /// </summary>
        internal void LoadSettingsFile(string fileName)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);

                XmlNode node = xmlDocument.SelectSingleNode("/accessmanager/cardsourceproperties");
                if (node != null)
                {
                    CardSourceProps.ReadXml(new XmlNodeReader(node));
                }

                node = xmlDocument.SelectSingleNode("/accessmanager/settings");
                if (node != null)
                {
                    Settings.ReadXml(new XmlNodeReader(node));
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }

                CommandResult.ErrorMessage = ex.Message;
            }
        }

        private void Initialize()
        {
            // The flag makes a second call do nothing, so the objects created here are never
            // replaced by Initialize.
            if(!_isInitialized)
            {
                CommandResult = new CommandResult();
                Settings = new AmagSettings();
                CardSourceProps = new CardSourceProperties();
                _amagDriver = new Driver();
            }
            _isInitialized = true;
        }

        private void Reset()
        {
            // CommandResult is reset in place, while the other three objects are replaced.
            CommandResult.Reset();
            Settings = new AmagSettings(); 
            CardSourceProps = new CardSourceProperties(); 
            _amagDataToTransfer = new AmagFieldMappings();
        }

        /// <summary>
        /// Fills the transfer data from one record. The card type and access code are copied from
        /// the settings as fixed values, and every other field passes its configured column name to
        /// Utilities.GetRecordColumnValue on the record document.
        /// </summary>
        private void LoadAmagGroupFieldMappingsWithDataForTransfer(string recordValuesXml)
        {
            using (new DalladexTracer(this, MethodInfo.GetCurrentMethod().Name))
            {
                try
                {
                    // With no record XML, the transfer data stays as Reset left it, empty.
                    if (string.IsNullOrEmpty(recordValuesXml))
                    {
                        return; 
                    }

                    var stream = new StringReader(recordValuesXml);
                    var reader = XmlReader.Create(stream);
                    var xDoc = new XmlDocument();
                    xDoc.Load(reader);

                    _amagDataToTransfer.AmagCardType = Settings.FieldMappings.AmagCardType;
                    _amagDataToTransfer.AmagAccessCode = Settings.FieldMappings.AmagAccessCode;
                    _amagDataToTransfer.CardNumber = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.CardNumber);
                    _amagDataToTransfer.EmployeeReference = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.EmployeeReference);
                    _amagDataToTransfer.FirstName = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.FirstName);
                    _amagDataToTransfer.MiddleName = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.MiddleName);
                    _amagDataToTransfer.LastName = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.LastName);
                    _amagDataToTransfer.ActivateDate = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.ActivateDate);
                    _amagDataToTransfer.ExpireDate = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.ExpireDate);
                    _amagDataToTransfer.Pin = Utilities.GetRecordColumnValue(xDoc, Settings.FieldMappings.Pin);
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    throw;
                }
            }
        }
    }
}
