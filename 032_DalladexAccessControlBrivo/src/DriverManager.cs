/*
 * Process-wide singleton that receives a command with settings XML and record XML, and turns them
 * into connection settings, field mappings and one record that is handed to Driver. Each
 * ExecuteCommand call runs under _transferLock. Inside it, Reset clears all state, LoadSettingsXml
 * fills connection settings and mappings from the first data element, and LoadRecordValuesXml uses
 * those mappings to pick column values from the record. Settings must therefore be loaded before
 * record values. LoadSettingsFile reads the same data format that
 * WriteAccessManagerSettingsToLobbyTrackTmpFile writes, with the password passed through
 * Encryption on both sides. GetResultXml writes CommandResult out as indented XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;

namespace Dalladex.AccessControl.Brivo
{
    public sealed class DriverManager
    {
        /// <summary>
        /// Serializes command runs, debug runs, logins and settings-file writes against one
        /// another.
        /// </summary>
        private readonly object _transferLock = new object();
        /// <summary>
        /// One reused record. Reset clears it with Assign(null), and LoadRecordValuesXml refills
        /// it.
        /// </summary>
        private readonly BrivoGroupFieldMappings _dataToTransfer = new BrivoGroupFieldMappings();
        /// <summary>
        /// Replaced again by Initialize, which the Instance getter runs before the singleton is
        /// published.
        /// </summary>
        private Driver _driver = new Driver();
        private BrivoGroupFieldMappings _brivoGroupToLobbyTrackFieldMappings;
        private bool _isInitialized = false;
        public AcsAdvancedOptions AdvancedOptions { get; set; }
        /// <summary>
        /// Public field that Reset replaces on every command. Code that kept a reference from an
        /// earlier call still sees the old object.
        /// </summary>
        public CommandResult CommandResult = new CommandResult();
        public BrivoConnectionSettings BrivoConnSettings = new BrivoConnectionSettings();

        public string CardSourceName { get; private set; }
        public List<string> CardSourceDatabaseFields { get; private set; }

        private static readonly object InitLock = new object();
        /// <summary>
        /// Volatile together with the double check in Instance. The new object is fully initialized
        /// before it is stored, so no thread can see an uninitialized instance.
        /// </summary>
        private static volatile DriverManager _instance = null;
        public static DriverManager Instance 
        {
            get 
            {
                if (_instance == null) 
                {
                    lock (InitLock) 
                    {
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

        /// <summary>
        /// Returns true when Driver finishes without throwing. Returns false with ErrorMessage set
        /// when HandleException swallows an error. In both cases commandResult is the same object
        /// as the CommandResult field.
        /// </summary>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                // The lock covers the catch and the hand-over of the result as well, so a
                // concurrent call cannot swap CommandResult before this call has returned it.
                lock (_transferLock)
                {
                    try
                    {
                        DalladexFileLogger.Instance().Write("ExecuteCommand::Command: " + command, MessageType.Info);

                        // Reset wipes settings and mappings, so every call must carry its full
                        // settings XML. Empty settings XML leaves everything at defaults.
                        Reset();
                        
                        CommandResult.Command = command;

                        // The order is required: LoadRecordValuesXml looks up columns by the
                        // mapping names that this call fills in.
                        LoadSettingsXml(settingsXml);
                        LoadRecordValuesXml(recordValuesXml);

                        _driver.ExecuteCommand(_dataToTransfer, command);
                        commandResult = CommandResult;
                        return true;
                    }
                    catch (Exception e)
                    {
                        if (e.HandleException())
                            throw;
                        CommandResult.ErrorMessage = e.Message;
                    }
                    commandResult = CommandResult;
                    return false;
                }
            }
        }

        /// <summary>
        /// Runs without _transferLock.
        /// </summary>
        public List<StructGroup> GetAllBrivoGroups()
        {
            return _driver.GetAllBrivoGroups();
        }

        /// <summary>
        /// Returns a copy made with Assign, so changes by the caller do not reach the stored
        /// mappings.
        /// </summary>
        public BrivoGroupFieldMappings GetBrivoGroupFieldMappings()
        {
            var brivoGroupFieldMappings = new BrivoGroupFieldMappings();
            brivoGroupFieldMappings.Assign(_brivoGroupToLobbyTrackFieldMappings);

            return brivoGroupFieldMappings;
        }

        /// <summary>
        /// Copies values into the existing mappings object instead of keeping the caller's
        /// reference. This runs without the lock, and the next ExecuteCommand's Reset replaces the
        /// object anyway.
        /// </summary>
        public void SetBrivoGroupFieldMappings(BrivoGroupFieldMappings brivoGroupFieldMappings)
        {
            _brivoGroupToLobbyTrackFieldMappings.Assign(brivoGroupFieldMappings);
        }

        /// <summary>
        /// Writes the result into a memory stream, rewinds it to position 0 and reads it back as a
        /// string. Without the rewind the reader would start at the end and return nothing.
        /// </summary>
        public string GetResultXml()
        {
            string xml;

            Stream stream = new MemoryStream();

            using (var textWriter = new XmlTextWriter(stream, Encoding.UTF8))
            {
                textWriter.Formatting = Formatting.Indented;
                CommandResult.WriteXml(textWriter);
                textWriter.Flush();
                stream.Position = 0;
                using (var sr = new StreamReader(stream))
                {
                    xml = sr.ReadToEnd();
                }
                textWriter.Close();
            }
            return xml;
        }

        /// <summary>
        /// AccountId is emptied before the lookup so that a failed login cannot leave the previous
        /// account id looking valid. The result is true only for a non-empty id.
        /// </summary>
        public bool LoginToBrivoServer()
        {
            lock (_transferLock)
            {
                CommandResult.Reset();

                BrivoConnSettings.AccountId = "";
                BrivoConnSettings.AccountId = _driver.GetBrivoAccountId();
            }

            return !string.IsNullOrEmpty(BrivoConnSettings.AccountId);
        }
        
        /// <summary>
        /// Parses only the first data element; the break stops reading after it. Null or empty
        /// input leaves the values Reset set. Errors are always rethrown after HandleException.
        /// </summary>
        private void LoadSettingsXml(string settingsXml)
        {
            try
            {
                if (string.IsNullOrEmpty(settingsXml))
                    return;

                var reader = XmlReader.Create(new StringReader(settingsXml));

                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    if (reader.Name != "data")
                        continue;

                    ParseConnAndFieldMappings(reader);

                    break;
                }

                reader.Close();
            }
            catch (Exception e)
            {
                e.HandleException();
                throw;
            }

        }

        /// <summary>
        /// Fills the transfer record by looking up each mapped column name in the record XML.
        /// Mappings left empty by the settings are still passed to GetRecordColumnValue. Errors are
        /// always rethrown.
        /// </summary>
        private void LoadRecordValuesXml(string recordValuesXml)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    if (string.IsNullOrEmpty(recordValuesXml))
                        return;

                    var reader = XmlReader.Create(new StringReader(recordValuesXml));

                    var xmlDoc = new XmlDocument();

                    xmlDoc.Load(reader);

                    _dataToTransfer.LobbyTrackRecordId = Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.LobbyTrackRecordId);
                    _dataToTransfer.CardNumber = Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.CardNumber);
                    _dataToTransfer.FirstName = Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.FirstName);
                    _dataToTransfer.LastName = Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.LastName);
                    _dataToTransfer.StartDate = Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.StartDate);
                    _dataToTransfer.EndDate = Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.EndDate);
                    _dataToTransfer.Pin = Utilities.GetRecordColumnValue(xmlDoc, _brivoGroupToLobbyTrackFieldMappings.Pin);
                }
                catch (Exception e)
                {
                    e.HandleException();
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike ExecuteCommand, this uses the caller's record directly and keeps the current
        /// settings, resetting only CommandResult. ErrorMessage is set after the lock has been
        /// released.
        /// </summary>
        public void DebugExecuteCommand(BrivoGroupFieldMappings dataToTransfer, AcsCommands command)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    lock (_transferLock)
                    {
                        CommandResult.Reset();

                        CommandResult.Command = command;
                        DalladexFileLogger.Instance().Write("DebugExecuteCommand: Command: " + command, MessageType.Info);
                        _driver.ExecuteCommand(dataToTransfer, command);
                    }
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                        throw;
                    CommandResult.ErrorMessage = e.Message;
                }
            }
        }

        /// <summary>
        /// Writes connection settings and mappings in the same layout ParseConnAndFieldMappings
        /// reads. Nothing is written when fileName is null or empty, or when CardSourceName is
        /// empty.
        /// </summary>
        public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
        {
            try
            {
                if (fileName == null)
                    return;

                if (fileName.Length <= 0 || CardSourceName.Length == 0)
                    return;

                lock (_transferLock)
                {
                    // The file's cardsourceproperties section is kept, since LoadSettingsFile reads it.
                    var cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode("/accessmanager/cardsourceproperties");
                    // The section is read before this writer opens the file, because opening it
                    // for writing truncates it. If LoadXmlFile returns null, the section is left
                    // out.
                    using (var textWriter = new XmlTextWriter(fileName, Encoding.UTF8))
                    {
                        textWriter.Formatting = Formatting.None;
                        // Adds standalone="yes" to the XML declaration.
                        textWriter.WriteStartDocument(true);

                        textWriter.WriteStartElement("accessmanager");
                        cardsNode?.WriteTo(textWriter);
                        textWriter.WriteStartElement("settings");
                        textWriter.WriteStartElement("data");

                        // Connection settings
                        textWriter.WriteStartElement("connection");
                        textWriter.WriteElementString("username", BrivoConnSettings.Username);
                        // Stored encrypted; ParseConnAndFieldMappings decrypts it with
                        // Encryption.DecryptString.
                        textWriter.WriteElementString("password", Encryption.EncryptString(BrivoConnSettings.Password));
                        textWriter.WriteElementString("accountid", BrivoConnSettings.AccountId);
                        textWriter.WriteElementString("webservice", BrivoConnSettings.WebService);
                        textWriter.WriteStartElement("group");
                        textWriter.WriteElementString("name", BrivoConnSettings.BrivoGroup.Name);
                        textWriter.WriteElementString("id", BrivoConnSettings.BrivoGroup.Id);
                        textWriter.WriteEndElement();
                        textWriter.WriteEndElement(); // connection

                        // Mapping Settings

                        textWriter.WriteStartElement("mapping");

                        textWriter.WriteStartElement("group");

                        // These element names must match the ones ParseConnAndFieldMappings looks
                        // up. StartDate and EndDate are stored as enabledate and expirationdate.
                        textWriter.WriteElementString("recordid", _brivoGroupToLobbyTrackFieldMappings.LobbyTrackRecordId);
                        textWriter.WriteElementString("cardnumber", _brivoGroupToLobbyTrackFieldMappings.CardNumber);
                        textWriter.WriteElementString("firstname", _brivoGroupToLobbyTrackFieldMappings.FirstName);
                        textWriter.WriteElementString("lastname", _brivoGroupToLobbyTrackFieldMappings.LastName);
                        textWriter.WriteElementString("enabledate", _brivoGroupToLobbyTrackFieldMappings.StartDate);
                        textWriter.WriteElementString("expirationdate", _brivoGroupToLobbyTrackFieldMappings.EndDate);
                        textWriter.WriteElementString("pin", _brivoGroupToLobbyTrackFieldMappings.Pin);

                        // Written raw, without escaping, inside group, where
                        // ParseConnAndFieldMappings looks for AdvancedOptions.XmlTag.
                        textWriter.WriteRaw(AdvancedOptions.WriteXml());

                        textWriter.WriteEndElement(); // group
                        textWriter.WriteEndElement(); // mapping

                        textWriter.WriteEndElement(); // data
                        textWriter.WriteEndElement(); // settings
                        textWriter.WriteEndElement(); // access manager
                        textWriter.WriteEndDocument();

                        textWriter.Flush();
                        textWriter.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (e.HandleException())
                    throw;
            }
        }

        /// <summary>
        /// Loads settings from a file without calling Reset first, so missing elements keep their
        /// current values. Every data element is parsed, and later ones overwrite earlier ones.
        /// Errors inside a data element go to HandleException, and reading continues when it
        /// swallows them.
        /// </summary>
        public void LoadSettingsFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;

            try
            {
                var reader = new XmlTextReader(fileName);
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched.
                reader.XmlResolver = null;
                DalladexFileLogger.Instance().Write("LoadSettingsFile: file = " + fileName, MessageType.Info);
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                                switch (reader.Name)
                                {
                                    case "data":
                                        try
                                        {
                                            ParseConnAndFieldMappings(reader);
                                        }
                                        catch (Exception e)
                                        {
                                            if (e.HandleException())
                                                throw;
                                        }
                                        break;
                                    case "cardsourceproperties":
                                        ParseCardSourceProperties(reader);
                                        break;
                                }
                            break;
                    }
                }

                reader.Close();
            }
            catch (Exception e)
            {
                if (e.HandleException())
                    throw;
            }
        }

        /// <summary>
        /// Updates the card source only when a cardsourcename element exists. The column list is
        /// then cleared and refilled from every databasecolumn element.
        /// </summary>
        private void ParseCardSourceProperties(XmlReader reader)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(reader.ReadSubtree());
                    var cardSourceNameNode = xmlDoc.SelectSingleNode("/cardsourceproperties/cardsourcename");

                    if (cardSourceNameNode != null)
                    {
                        CardSourceName = cardSourceNameNode.InnerText;
                        CardSourceDatabaseFields.Clear();

                        XmlNodeList databaseColumnNodes = xmlDoc.SelectNodes("/cardsourceproperties/databasecolumn");

                        if (databaseColumnNodes != null)
                            foreach (XmlNode node in databaseColumnNodes)
                            {
                                CardSourceDatabaseFields.Add(node.InnerText);
                            }
                    }
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                        throw;
                }
            }
        }

        /// <summary>
        /// Guarded by _isInitialized and called from Instance when the singleton is created, so the
        /// defaults are set once.
        /// </summary>
        private void Initialize()
        {
            if (!_isInitialized)
            {
                CommandResult = new CommandResult();
                BrivoConnSettings = new BrivoConnectionSettings();
                AdvancedOptions = new AcsAdvancedOptions();
                _brivoGroupToLobbyTrackFieldMappings = new BrivoGroupFieldMappings();
                _driver = new Driver();
                CardSourceName = string.Empty;
                CardSourceDatabaseFields = new List<string>();
            }
            _isInitialized = true;
        }

        /// <summary>
        /// Clears per-command state. _driver and _isInitialized are kept, and the shared record is
        /// emptied in place rather than replaced.
        /// </summary>
        private void Reset()
        {
            CommandResult = new CommandResult();
            BrivoConnSettings = new BrivoConnectionSettings();
            _brivoGroupToLobbyTrackFieldMappings = new BrivoGroupFieldMappings();
            _dataToTransfer.Assign(null);
            AdvancedOptions = new AcsAdvancedOptions();
            CardSourceName = string.Empty;
            CardSourceDatabaseFields = new List<string>();
        }

        /// <summary>
        /// Reads the current element's subtree into a document and copies the mapping and
        /// connection values it contains. An element that is absent leaves the existing value
        /// unchanged. Errors are always rethrown after HandleException.
        /// </summary>
        private void ParseConnAndFieldMappings(XmlReader reader)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                        if (reader == null)
                            return;

                        var xmlDoc = new XmlDocument();

                        xmlDoc.Load(reader.ReadSubtree());

                        // Mappings live under data/mapping/group, and the connection settings
                        // under data/connection are read separately below.
                        var xmlNodeValue = xmlDoc.SelectSingleNode("/data/mapping/group");

                        if (xmlNodeValue != null)
                        {
                            //AcsAdvancedOptions Node
                            var advancedOptionsNode = xmlNodeValue.SelectSingleNode(AdvancedOptions.XmlTag);
                            if (advancedOptionsNode != null)
                            {
                                AdvancedOptions.ReadXml(advancedOptionsNode.OuterXml);
                            }

                            //recordid
                            XmlNode node = xmlNodeValue.SelectSingleNode("recordid");
                            if (node != null)
                                _brivoGroupToLobbyTrackFieldMappings.LobbyTrackRecordId = node.InnerText;

                            //cardnumber
                            node = xmlNodeValue.SelectSingleNode("cardnumber");
                            if (node != null)
                                _brivoGroupToLobbyTrackFieldMappings.CardNumber = node.InnerText;

                            //firstName
                            node = xmlNodeValue.SelectSingleNode("firstname");
                            if (node != null)
                                _brivoGroupToLobbyTrackFieldMappings.FirstName = node.InnerText;

                            //lastName
                            node = xmlNodeValue.SelectSingleNode("lastname");
                            if (node != null)
                                _brivoGroupToLobbyTrackFieldMappings.LastName = node.InnerText;

                            //startDate
                            node = xmlNodeValue.SelectSingleNode("enabledate");
                            if (node != null)
                                _brivoGroupToLobbyTrackFieldMappings.StartDate = node.InnerText;

                            //endDate
                            node = xmlNodeValue.SelectSingleNode("expirationdate");
                            if (node != null)
                                _brivoGroupToLobbyTrackFieldMappings.EndDate = node.InnerText;

                            //pin
                            node = xmlNodeValue.SelectSingleNode("pin");
                            if (node != null)
                                _brivoGroupToLobbyTrackFieldMappings.Pin = node.InnerText;
                        }


                        // Connection settings
                        xmlNodeValue = xmlDoc.SelectSingleNode("/data/connection");

                        if (xmlNodeValue != null)
                        {
                            XmlNode node = xmlNodeValue.SelectSingleNode("username");
                            if (node != null)
                                BrivoConnSettings.Username = node.InnerText;

                            node = xmlNodeValue.SelectSingleNode("password");
                            if (node != null)
                                BrivoConnSettings.Password = Encryption.DecryptString(node.InnerText);

                            node = xmlNodeValue.SelectSingleNode("accountid");
                            if (node != null)
                                BrivoConnSettings.AccountId = node.InnerText;

                            node = xmlNodeValue.SelectSingleNode("webservice");
                            if (node != null)
                                BrivoConnSettings.WebService = node.InnerText;

                            // Group id and name are read only from a group child of connection,
                            // not from the mapping group above.
                            XmlNode groupNode = xmlNodeValue.SelectSingleNode("group");
                            if (groupNode != null)
                            {
                                node = groupNode.SelectSingleNode("id");
                                if (node != null)
                                    BrivoConnSettings.BrivoGroup.Id = node.InnerText;

                                node = groupNode.SelectSingleNode("name");
                                if (node != null)
                                    BrivoConnSettings.BrivoGroup.Name = node.InnerText;
                            }
                        }
                }
                catch (Exception e)
                {
                    e.HandleException();
                    throw;
                }
            }
        }
    }
}
