/*
 * Runs Brivo access-control commands for a host application, exchanging settings, record values
 * and results as XML strings. A single shared instance is built through Instance, whose Initialize
 * step sets up the logger from brivo-config.xml beside the assembly. Each ExecuteCommand call,
 * under _transferLock, clears all state with Reset, reads connection settings and field mappings
 * from the settings XML, uses those mappings to pull column values from the record XML into
 * _dataToTransfer, hands that to the Driver, and serializes CommandResult back to the caller.
 * Settings can also be loaded from a file and written back in the same data/connection and
 * data/mapping/group layout.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Dalladex.AccessConnector.Base;
using SyneRa;

#endregion

namespace Dalladex.BrivoConnector
{
    public sealed class DriverManager
    {
        #region Public Members

        /// <summary>
        /// Assigned only by Initialize and Reset, so a reference a caller keeps points at the
        /// previous command's result once the next ExecuteCommand runs.
        /// </summary>
        public CommandResult CommandResult;

        #endregion

        #region Constructors

        public DriverManager()
        {
        }

        #endregion

        #region Variables

        /// <summary>
        /// Marked volatile so a thread that reads it outside InitLock sees the reference only after
        /// it has been assigned, which Instance does after Initialize completes.
        /// </summary>
        private static volatile DriverManager _instance;

        /// <summary>
        /// Serializes ExecuteCommand, DebugExecuteCommand, LoginToBrivoServer and the settings-file
        /// write; Monitor locks are reentrant, so the second lock on it inside ExecuteCommand does
        /// not block the thread that already holds it.
        /// </summary>
        private readonly object _transferLock = new object();

        /// <summary>
        /// Holds the record values for the current command, not column names; being readonly, it is
        /// reused and cleared through Assign in Reset rather than replaced.
        /// </summary>
        private readonly BrivoGroupFieldMappings _dataToTransfer =
            new BrivoGroupFieldMappings();

        private Driver _driver = new Driver();
        private Logger _logger = new Logger();
        public BrivoConnectionSettings BrivoConnSettings = new BrivoConnectionSettings();

        /// <summary>
        /// Holds the record column names read from the settings XML; LoadRecordValuesXml uses each
        /// name to look up the matching value for _dataToTransfer.
        /// </summary>
        private BrivoGroupFieldMappings _brivoGroupToLobbyTrackFieldMappings;
        /// <summary>
        /// Set after the first Initialize so a second call does not rebuild the settings or reload
        /// the config file.
        /// </summary>
        private bool _isInitialized;

        private static readonly object InitLock = new object();

        #endregion

        #region Properties

        public AcsAdvancedOptions AdvancedOptions { get; set; }

        /// <summary>
        /// Filled only by ParseCardSourceProperties; while it is empty,
        /// WriteAccessManagerSettingsToLobbyTrackTmpFile writes nothing.
        /// </summary>
        public string CardSourceName { get; private set; }

        /// <summary>
        /// Column names in the order they appear as databasecolumn elements; rebuilt each time a
        /// cardsourcename element is parsed.
        /// </summary>
        public List<string> CardSourceDatabaseFields { get; private set; }

        #endregion

        #region Driver Singleton

        public static DriverManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (InitLock)
                    {
                        // The null test is repeated inside the lock, so only the first thread to
                        // enter builds and initializes the instance, and it is published only
                        // once initialized.
                        if (_instance == null)
                        {
                            var instance = new DriverManager();
                            instance.Initialize();
                            _instance = instance;
                        }
                    }
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Returns true when settings, record values and the driver call all succeed, false when
        /// any of them throws; in both cases resultXml receives the serialized CommandResult, which
        /// carries the exception message on failure.
        /// </summary>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml,
                                   ref string resultXml)
        {
            bool returnValue;
            lock (_transferLock)
            {
                try
                {
                    GetLogger.RecordMessage("ExecuteCommand: Start ");
                    lock (_transferLock)
                    {
                        GetLogger.RecordMessage("ExecuteCommand::Command: " + command);
                        // Clearing first means nothing from the previous command (settings,
                        // mappings, record values, result) can leak into this one when a string is
                        // empty.
                        Reset();
                        CommandResult.Command = command;
                        // Settings must load before record values, since the record lookups use
                        // the column names the settings supply; with empty settings every lookup
                        // uses the blank names Reset left.
                        LoadSettingsXml(settingsXml);
                        LoadRecordValuesXml(recordValuesXml);
                        _driver.ExecuteCommand(_dataToTransfer, command);
                        returnValue = true;
                    }
                }
                catch (Exception e)
                {
                    GetLogger.RecordMessage("ExecuteCommand::ExecuteCommand ", LogBase.MessageType.error);
                    GetLogger.RecordMessage(e, LogBase.MessageType.error);
                    // Both loaders log and rethrow their errors, so a bad settings or record string
                    // lands here and the driver call does not run.
                    CommandResult.ErrorMessage = e.Message;
                    returnValue = false;
                }
                finally
                {
                    GetLogger.RecordMessage("ExecuteCommand: End ");
                }

                // Built after the finally block but still inside the lock, so the result reflects
                // this command even when another thread is waiting to run the next one.
                resultXml = GetResultXml();
            }
            return returnValue;
        }

        public Logger GetLogger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        /// <summary>
        /// Delegates to the driver without taking _transferLock.
        /// </summary>
        public List<StructGroup> GetAllBrivoGroups()
        {
            return _driver.GetAllBrivoGroups();
        }

        /// <summary>
        /// Returns a copy made with Assign, so callers cannot change the internal mapping through
        /// the returned object.
        /// </summary>
        public BrivoGroupFieldMappings GetBrivoGroupFieldMappings()
        {
            var returnValue = new BrivoGroupFieldMappings();
            returnValue.Assign(_brivoGroupToLobbyTrackFieldMappings);
            return returnValue;
        }

        /// <summary>
        /// Copies into the current mapping object; the next ExecuteCommand replaces that object in
        /// Reset, so these values last only until then.
        /// </summary>
        public void SetBrivoGroupFieldMappings(BrivoGroupFieldMappings brivoGroupFieldMappings)
        {
            _brivoGroupToLobbyTrackFieldMappings.Assign(brivoGroupFieldMappings);
        }

        /// <summary>
        /// Serializes CommandResult into an indented, UTF-8 encoded in-memory stream and reads it
        /// back as a string.
        /// </summary>
        public string GetResultXml()
        {
            string resultXml;

            using (Stream stream = new MemoryStream())
            using (var writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteRaw(CommandResult.WriteXmlNode());
                writer.Flush();
                // Rewinds to the start after flushing; without it the reader would begin at the
                // end and ReadToEnd would return an empty string.
                stream.Position = 0;

                using (var sr = new StreamReader(stream))
                {
                    resultXml = sr.ReadToEnd();
                }

                writer.Close();
            }

            return resultXml;
        }

        /// <summary>
        /// Asks the driver for the account id using the current connection settings and reports
        /// success when a non-empty id comes back.
        /// </summary>
        public bool LoginToBrivoServer()
        {
            lock (_transferLock)
            {
                CommandResult.Reset();
                // Cleared first so that a lookup that throws does not leave the previous account
                // id in place.
                BrivoConnSettings.AccountId = "";
                BrivoConnSettings.AccountId = _driver.GetBrivoAccountId();
            }

            return !string.IsNullOrEmpty(BrivoConnSettings.AccountId);
        }

        /// <summary>
        /// An empty or null string returns at once, leaving the defaults Reset put in place; parse
        /// errors are logged and rethrown to ExecuteCommand.
        /// </summary>
        private void LoadSettingsXml(string settingsXml)
        {
            try
            {
                if (string.IsNullOrEmpty(settingsXml))
                    return;
                XmlReader reader =
                    XmlReader.Create(new StringReader(settingsXml));
                while (reader.Read())
                {
                    // Only the first data element is parsed; any later data elements in the same
                    // string are ignored because the loop breaks here.
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == @"data")
                    {
                        ParseConnAndFieldMappings(reader);
                        break;
                    }
                }
                reader.Close();
            }
            catch (Exception e)
            {
                GetLogger.RecordMessage("LoadSettingsXml Error: ", LogBase.MessageType.error);
                GetLogger.RecordMessage(e, LogBase.MessageType.error);
                throw;
            }
        }

        /// <summary>
        /// Reads the whole record string into an XmlDocument and copies one value per mapped field
        /// into _dataToTransfer, each looked up by the column name held in the mapping.
        /// </summary>
        private void LoadRecordValuesXml(string recordValuesXml)
        {
            try
            {
                if (string.IsNullOrEmpty(recordValuesXml))
                    return;

                GetLogger.RecordMessage("LoadRecordValuesXml: Start ", LogBase.MessageType.init);
                XmlReader reader =
                    XmlReader.Create(new StringReader(recordValuesXml));

                var xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);

                // _dataToTransfer is cleared by Reset, so it holds no values from the previous
                // command if this method returns early on an empty string or fails partway.
                _dataToTransfer.LobbyTrackRecordId =
                    Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.LobbyTrackRecordId);
                _dataToTransfer.CardNumber =
                    Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.CardNumber);
                _dataToTransfer.FirstName =
                    Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.FirstName);
                _dataToTransfer.LastName =
                    Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.LastName);
                _dataToTransfer.StartDate =
                    Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.StartDate);
                _dataToTransfer.EndDate =
                    Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.EndDate);
                _dataToTransfer.Pin =
                    Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.Pin);
            }
            catch (Exception e)
            {
                GetLogger.RecordMessage("LoadRecordValuesXml ", LogBase.MessageType.error);
                GetLogger.RecordMessage(e, LogBase.MessageType.error);
                throw;
            }
            finally
            {
                GetLogger.RecordMessage("LoadRecordValuesXml: End ", LogBase.MessageType.init);
            }
        }

        /// <summary>
        /// Runs a command with caller-supplied values, skipping Reset and XML loading, so the
        /// current settings and mappings stay in effect; errors go to CommandResult and the log,
        /// are not rethrown, and no result XML is produced.
        /// </summary>
        public void DebugExecuteCommand(BrivoGroupFieldMappings dataToTransfer, AcsCommands command)
        {
            try
            {
                GetLogger.RecordMessage("DebugExecuteCommand: Start ");
                lock (_transferLock)
                {
                    CommandResult.Reset();
                    CommandResult.Command = command;
                    GetLogger.RecordMessage("DebugExecuteCommand: Command: " + command);

                    _driver.ExecuteCommand(dataToTransfer, command);
                }
            }
            catch (Exception e)
            {
                GetLogger.RecordMessage("DebugExecuteCommand Error: ", LogBase.MessageType.error);
                GetLogger.RecordMessage(e, LogBase.MessageType.error);
                CommandResult.ErrorMessage = e.Message;
            }
            finally
            {
                GetLogger.RecordMessage("DebugExecuteCommand: End ");
            }
        }


        /// <summary>
        /// Saves the current connection settings, group and field mappings as
        /// accessmanager/settings/data, the same data layout ParseConnAndFieldMappings reads, so
        /// LoadSettingsFile can read the file back; write errors are logged and swallowed.
        /// </summary>
        public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
        {
            try
            {
                // Nothing is written unless a file name is given and a card source name has been
                // loaded by LoadSettingsFile.
                if (fileName == null || fileName.Length == 0
                    || CardSourceName.Length == 0)
                    return;

                lock (_transferLock)
                {
                    using (var writer = new XmlTextWriter(fileName, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.None;
                        writer.WriteStartDocument(true);
                        writer.WriteStartElement("accessmanager");
                        writer.WriteStartElement("settings");
                        writer.WriteStartElement("data");

                        writer.WriteStartElement("connection");
                        // store connection info
                        writer.WriteElementString("username", BrivoConnSettings.Username);
                        // Stored through Encryption.EncryptString; ParseConnAndFieldMappings
                        // reverses it with Encryption.DecryptString when the settings are read.
                        writer.WriteElementString("password", Encryption.EncryptString(BrivoConnSettings.Password));
                        writer.WriteElementString("accountid", BrivoConnSettings.AccountId);

                        // store the selected brivo group
                        writer.WriteStartElement("group");
                        writer.WriteElementString("name", BrivoConnSettings.BrivoGroup.Name);
                        writer.WriteElementString("id", BrivoConnSettings.BrivoGroup.Id);
                        writer.WriteEndElement();

                        writer.WriteEndElement(); // end of connections

                        writer.WriteStartElement("mapping");
                        writer.WriteStartElement("group");

                        writer.WriteElementString("recordid", _brivoGroupToLobbyTrackFieldMappings.LobbyTrackRecordId);
                        writer.WriteElementString("cardnumber", _brivoGroupToLobbyTrackFieldMappings.CardNumber);
                        writer.WriteElementString("firstname", _brivoGroupToLobbyTrackFieldMappings.FirstName);
                        writer.WriteElementString("lastname", _brivoGroupToLobbyTrackFieldMappings.LastName);
                        writer.WriteElementString("enabledate", _brivoGroupToLobbyTrackFieldMappings.StartDate);
                        writer.WriteElementString("expirationdate", _brivoGroupToLobbyTrackFieldMappings.EndDate);
                        writer.WriteElementString("pin", _brivoGroupToLobbyTrackFieldMappings.Pin);

                        // Written inside the mapping group element, which is where
                        // ParseConnAndFieldMappings searches for it by AdvancedOptions.XmlTag.
                        writer.WriteRaw(AdvancedOptions.WriteXml());

                        writer.WriteEndElement(); // end of group element
                        writer.WriteEndElement(); // end of mapping element
                        writer.WriteEndElement(); // end of data element
                        writer.WriteEndElement(); // end of settings element
                        writer.WriteEndElement(); // end of accessmanager element
                        writer.WriteEndDocument();
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception e)
            {
                GetLogger.RecordMessage("WriteMappingXMLToInterProcessFile ", LogBase.MessageType.error);
                GetLogger.RecordMessage(e, LogBase.MessageType.error);
            }
        }

        /// <summary>
        /// Creates a logger if none is set and points its file log at the system temp folder; the
        /// casts require GetLogger to return a FileLog.
        /// </summary>
        private void InitializeLogger()
        {
            if (_logger == null)
                _logger = new Logger();

            ((FileLog)_logger.GetLogger()).FileName = "caldafen.log";
            ((FileLog)_logger.GetLogger()).FileLocation = Path.GetTempPath();
        }

        private void ConfigureLogger(string settings)
        {
            int index = settings.IndexOf('I');
            if (-1 != index)
            {
                ((FileLog)_logger.GetLogger()).IsInfoEnabled = true;
            }
            index = settings.IndexOf('D');
            if (-1 != index)
            {
                ((FileLog)_logger.GetLogger()).IsDebugEnabled = true;
            }
            index = settings.IndexOf('W');
            if (-1 != index)
            {
                ((FileLog)_logger.GetLogger()).IsWarnEnabled = true;
            }
            index = settings.IndexOf('E');
            if (-1 != index)
            {
                ((FileLog)_logger.GetLogger()).IsErrorEnabled = true;
            }

            GetLogger.RecordMessage("Start brivoconnector: " + SystemUtils.AssemblyDirectory(), LogBase.MessageType.init);
        }

        /// <summary>
        /// Reads a settings file element by element, parsing every data element and every
        /// cardsourceproperties element it meets; an empty or null name returns without reading,
        /// and all errors are logged and swallowed.
        /// </summary>
        public void LoadSettingsFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            try
            {
                var settingReader = new XmlTextReader(fileName);
                // No resolver, so external resources referenced by the file are not fetched while
                // reading.
                settingReader.XmlResolver = null;
                GetLogger.RecordMessage("LoadSettingsFile: file = " + fileName);

                while (settingReader.Read())
                {
                    switch (settingReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (settingReader.Name)
                            {
                                // A failing data element is logged here and the loop goes on to
                                // the rest of the file.
                                case "data":
                                    try
                                    {
                                        ParseConnAndFieldMappings(settingReader);
                                    }
                                    catch (Exception e)
                                    {
                                        GetLogger.RecordMessage("LoadSettingsFile ", LogBase.MessageType.error);
                                        GetLogger.RecordMessage(e, LogBase.MessageType.error);
                                    }
                                    break;
                                case "cardsourceproperties":
                                    ParseCardSourceProperties(settingReader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Attribute:
                            break;
                        case XmlNodeType.Text:
                            break;
                    }
                }


                settingReader.Close();
            }
            catch (Exception e)
            {
                GetLogger.RecordMessage("LoadSettingsFile ", LogBase.MessageType.error);
                GetLogger.RecordMessage(e, LogBase.MessageType.error);
            }
        }

        /// <summary>
        /// Replaces CardSourceName and the field list only when a cardsourcename element is
        /// present; for two databasecolumn elements A and B the list becomes [A, B]. Errors are
        /// logged and swallowed.
        /// </summary>
        private void ParseCardSourceProperties(XmlReader reader)
        {
            try
            {
                GetLogger.RecordMessage("ParseCardSourceProperties: Start ", LogBase.MessageType.init);
                var doc = new XmlDocument();
                // Loads the reader's current element and its content as a document, so the
                // absolute paths below are rooted at cardsourceproperties.
                doc.Load(reader);

                XmlNode node = doc.SelectSingleNode("/cardsourceproperties/cardsourcename");

                if (node != null)
                {
                    CardSourceName = node.InnerText;
                    // Cleared so that columns from an earlier element are not kept alongside the
                    // new ones.
                    CardSourceDatabaseFields.Clear();

                    XmlNodeList nodes = doc.SelectNodes("/cardsourceproperties/databasecolumn");

                    if (nodes != null)
                    {
                        // Parse each node
                        foreach (XmlNode databasecolumn in nodes)
                        {
                            CardSourceDatabaseFields.Add(databasecolumn.InnerText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GetLogger.RecordMessage("ParseCardSourceProperties ", LogBase.MessageType.error);
                GetLogger.RecordMessage(e, LogBase.MessageType.error);
            }
            finally
            {
                GetLogger.RecordMessage("ParseCardSourceProperties: End ", LogBase.MessageType.init);
            }
        }

        /// <summary>
        /// Creates every settings object, the driver and an empty card source, then reads
        /// brivo-config.xml; called by Instance before the instance is published.
        /// </summary>
        private void Initialize()
        {
            if (!_isInitialized)
            {
                CommandResult = new CommandResult();
                InitializeLogger();
                BrivoConnSettings = new BrivoConnectionSettings();
                AdvancedOptions = new AcsAdvancedOptions();
                _brivoGroupToLobbyTrackFieldMappings = new BrivoGroupFieldMappings();
                _driver = new Driver();
                CardSourceName = string.Empty;
                CardSourceDatabaseFields = new List<string>();
                LoadBrivoConnectorConfigFile();
            }
            _isInitialized = true;
        }

        /// <summary>
        /// Replaces all per-command state with fresh defaults before each ExecuteCommand.
        /// </summary>
        private void Reset()
        {
            CommandResult = new CommandResult();
            BrivoConnSettings = new BrivoConnectionSettings();
            _brivoGroupToLobbyTrackFieldMappings = new BrivoGroupFieldMappings();
            // Assigned instead of replaced because the field is readonly.
            _dataToTransfer.Assign(new BrivoGroupFieldMappings());
            AdvancedOptions = new AcsAdvancedOptions();
            CardSourceName = string.Empty;
            CardSourceDatabaseFields = new List<string>();
        }

        /// <summary>
        /// Loads brivo-config.xml from the assembly directory and passes its logger setting text,
        /// when non-empty, to ConfigureLogger.
        /// </summary>
        private void LoadBrivoConnectorConfigFile()
        {
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(Path.Combine(SystemUtils.AssemblyDirectory(), "brivo-config.xml"));

            XmlElement root = document.DocumentElement;

            if (root == null)
                return;

            XmlNode loggerSetting = root.SelectSingleNode("/connector/settings/loggersetting");
            if (loggerSetting.InnerText.Length > 0)
            {
                ConfigureLogger(loggerSetting.InnerText);
            }
        }

        /// <summary>
        /// Fills AdvancedOptions and the field mappings from data/mapping/group and the connection
        /// settings from data/connection; either section may be absent, but any child element read
        /// below must exist or the lookup throws, and that error is logged and rethrown.
        /// </summary>
        private void ParseConnAndFieldMappings(XmlReader reader)
        {
            try
            {
                GetLogger.RecordMessage("ParseConnAndFieldMappings: Start ", LogBase.MessageType.init);
                if (reader == null)
                    return;
                              
                // Read account info (userid, password and account id)
                var doc = new XmlDocument();
                // The document root becomes the reader's current element, which callers position
                // on data, so the absolute paths start at /data.
                doc.Load(reader);

                XmlNode node = doc.SelectSingleNode("/data/mapping/group");
                if (node != null)
                {
                    // The advanced options element is optional; its full XML is handed to
                    // AdvancedOptions to parse.
                    XmlNode calloutsNode = node.SelectSingleNode(AdvancedOptions.XmlTag);
                    if (calloutsNode != null)
                    {
                        AdvancedOptions.ReadXml(calloutsNode.OuterXml);
                    }

                    // Fields are assigned in order, so if one element is missing, those read
                    // before it keep their new values when the error is rethrown.
                    _brivoGroupToLobbyTrackFieldMappings.LobbyTrackRecordId = node.SelectSingleNode("recordid").InnerText;
                    _brivoGroupToLobbyTrackFieldMappings.CardNumber = node.SelectSingleNode("cardnumber").InnerText;
                    _brivoGroupToLobbyTrackFieldMappings.FirstName = node.SelectSingleNode("firstname").InnerText;
                    _brivoGroupToLobbyTrackFieldMappings.LastName = node.SelectSingleNode("lastname").InnerText;
                    _brivoGroupToLobbyTrackFieldMappings.StartDate = node.SelectSingleNode("enabledate").InnerText;
                    _brivoGroupToLobbyTrackFieldMappings.EndDate = node.SelectSingleNode("expirationdate").InnerText;
                    _brivoGroupToLobbyTrackFieldMappings.Pin = node.SelectSingleNode("pin").InnerText;
                }

                node = doc.SelectSingleNode("/data/connection");

                if (node != null)
                {
                    BrivoConnSettings.Username = node.SelectSingleNode("username").InnerText;
                    BrivoConnSettings.Password = Encryption.DecryptString(node.SelectSingleNode("password").InnerText);
                    BrivoConnSettings.AccountId = node.SelectSingleNode("accountid").InnerText;
                    // The group element is optional; without it the group id and name keep their
                    // Reset values.
                    XmlNode brivoGroupNode = node.SelectSingleNode("group");
                    if (brivoGroupNode != null)
                    {
                        BrivoConnSettings.BrivoGroup.Id = brivoGroupNode.SelectSingleNode("id").InnerText;
                        BrivoConnSettings.BrivoGroup.Name = brivoGroupNode.SelectSingleNode("name").InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                GetLogger.RecordMessage("ParseConnAndFieldMappings ", LogBase.MessageType.error);
                GetLogger.RecordMessage(e, LogBase.MessageType.error);
                throw;
            }
            finally
            {
                GetLogger.RecordMessage("ParseConnAndFieldMappings: End ", LogBase.MessageType.init);
            }
        }
    }
}
