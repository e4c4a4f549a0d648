/*
 * Serves as the single shared entry point that turns a command, a settings XML string and a record
 * XML string into a CommandResult. Instance builds the object, its result, settings and driver
 * once under a lock. ExecuteCommand, under a second lock, resets the result and settings, then
 * loads settings and record into one shared field-mapping object. It hands that object to the
 * driver, which writes its outcome back into CommandResult. The UI path and the settings file
 * writer take the same lock, so they never overlap with a command.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Dsx
{
    public sealed class DriverManager
    {
        /// <summary>
        /// Guards creation of the instance and is taken on every Instance read, not only the first.
        /// </summary>
        private static readonly object InitLock = new object();
        /// <summary>
        /// Serializes commands and settings writes, since CommandResult, Settings and the
        /// field-mapping object are shared by every call.
        /// </summary>
        private static readonly object TransferLock = new object();
        private static volatile DriverManager _instance;
        private Driver _dsxDriver;
        private bool _isInitialized;

        internal DsxSettings Settings;
        internal CardSourceProperties CardSourceProps;
        /// <summary>
        /// Created once and only reset per command, so a kept reference changes with the next
        /// command.
        /// </summary>
        public CommandResult CommandResult;
        /// <summary>
        /// One object reused for every command, whose fields
        /// LoadDsxGroupFieldMappingsWithDataForTransfer overwrites each time.
        /// </summary>
        private readonly DsxFieldMappings _dsxDataToTransfer = new DsxFieldMappings();

        #region Singleton

        private DriverManager() { }

        public static DriverManager Instance
        {
            get
            {
                lock (InitLock)
                {
                    // Initialize runs inside the lock, so no caller receives an instance whose
                    // result, settings or driver are still null.
                    if (_instance == null && _instance == null)
                    {
                        _instance = new DriverManager();
                        _instance.Initialize();
                    }
                    return _instance;
                }
            }
        }
        #endregion Singleton

        /// <summary>
        /// Returns true whenever no exception escapes, even when the driver reported a failure
        /// code. False means an exception was absorbed and its message is in ErrorMessage. The out
        /// value is the shared CommandResult itself.
        /// </summary>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            bool result;
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    lock (TransferLock)
                    {
                        DalladexFileLogger.Instance().Write("ExecuteCommand: Command: " + command, MessageType.Info);
                        // Reset must come before the loads: it replaces Settings and
                        // CardSourceProps with new objects, so settings absent from this call's
                        // XML are not taken from the previous command.
                        Reset();
                        CommandResult.Command = command;
                        // A failure while loading the settings or the record stops the command.
                        LoadSettingsXml(settingsXml);
                        LoadDsxGroupFieldMappingsWithDataForTransfer(recordValuesXml);

                        _dsxDriver.ExecuteCommand(_dsxDataToTransfer, command);
                       
                    }
                    result = true;
                }
                catch (Exception exception)
                {
                    if (exception.HandleException())
                        throw;
                    CommandResult.ErrorMessage = exception.Message;
                    result = false;
                }
                commandResult = CommandResult;
            }
            return result;
        }

        /// <summary>
        /// Executes commands from the UI.  No CardSource settings are available.
        /// Also used for testing.
        /// </summary>
        /// <param name="dataToTransfer">Data to use for the command.</param>
        /// <param name="command">Command to execute.</param>
        internal void DebugExecuteCommand(DsxFieldMappings dataToTransfer, AcsCommands command)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    lock (TransferLock)
                    {
                        // Unlike ExecuteCommand, this clears only the result and keeps the loaded
                        // Settings, so the driver uses whatever settings were last loaded.
                        CommandResult.Reset();
                        CommandResult.Command = command;
                        DalladexFileLogger.Instance().Write("DebugExecuteCommand: " + command, MessageType.Info);

                        _dsxDriver.ExecuteCommand(dataToTransfer, command);
                    }
                }
                catch (Exception exception)
                {
                    if (exception.HandleException())
                        throw;

                    CommandResult.ErrorMessage = exception.Message;
                }
            }
        }

        /// <summary>
        /// Serializes CommandResult as indented UTF-8 XML into memory, then reads it back as text.
        /// </summary>
        public string GetResultXml()
        {
            string resultXml;
            using (Stream memStream = new MemoryStream())
            using (var xmlTextWriter = new XmlTextWriter(memStream, System.Text.Encoding.UTF8))
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                CommandResult.WriteXml(xmlTextWriter);
                xmlTextWriter.Flush();
                // Writing leaves the stream at its end, so without rewinding ReadToEnd would
                // return an empty string.
                memStream.Position = 0;

                using (var streamReader = new StreamReader(memStream))
                {
                    resultXml = streamReader.ReadToEnd();
                }
                xmlTextWriter.Close();
            }
            return resultXml;
        }

        public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    // Reports the missing name through ErrorMessage instead of throwing.
                    CommandResult.ErrorMessage = UiLocalizationUtilities.Translate(@"Unable to open Lobby Track temp file.");
                    DalladexFileLogger.Instance().Write("WriteAccessManagerSettingsToLobbyTrackTmpFile: unable to open Lobby Track tmp file", MessageType.Warning);
                    return;
                }

                lock (TransferLock)
                {
                    CommandResult.ErrorMessage = String.Empty;
                    // The file's cardsourceproperties section is kept, since LoadSettingsFile reads it.
                    var cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode("/accessmanager/cardsourceproperties");
                    var settings = new XmlWriterSettings { Indent = true };
                    // XmlWriter.Create truncates the file, so the card source node has to be read
                    // before this point. The file ends with an accessmanager root holding that
                    // node, if any, followed by the current Settings.
                    using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                    {
                        writer.WriteStartDocument(true);
                        writer.WriteStartElement("accessmanager");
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
                    throw;

                CommandResult.ErrorMessage = exception.Message;
            }
        }

        /// <summary>
        /// Reads only a settings root element, and any other root leaves Settings at the defaults
        /// Reset created. Null or malformed text throws, and the rethrow lets ExecuteCommand end
        /// the command.
        /// </summary>
        private void LoadSettingsXml(string settingsXml)
        {
            try
            {
                using (var reader = XmlReader.Create(new StringReader(settingsXml)))
                {
                    var xmlSettingsDoc = new XmlDocument();
                    xmlSettingsDoc.Load(reader);
                    XmlNode xmlSettings = xmlSettingsDoc.SelectSingleNode("/settings");
                    if (xmlSettings != null)
                    {
                        Settings.ReadXml(new XmlNodeReader(xmlSettings));
                    }
                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Reads card source properties and settings from an accessmanager file, each only when its
        /// node exists. A failure is recorded in ErrorMessage rather than rethrown when
        /// HandleException returns false.
        /// </summary>
        internal void LoadSettingsFile(string fileName)
        {
            try
            {
                var doc = XmlUtilities.LoadXmlFile(fileName);
                XmlNode xmlCardSourceSettings = doc.SelectSingleNode("/accessmanager/cardsourceproperties");
                if (xmlCardSourceSettings != null)
                {
                    CardSourceProps.ReadXml(new XmlNodeReader(xmlCardSourceSettings));
                }
                XmlNode xmlSettings = doc.SelectSingleNode("/accessmanager/settings");
                if (xmlSettings != null)
                {
                    Settings.ReadXml(new XmlNodeReader(xmlSettings));
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                    throw;

                CommandResult.ErrorMessage = exception.Message;
            }
        }

        /// <summary>
        /// Runs once. Creates the command result, settings and driver.
        /// </summary>
        private void Initialize()
        {
            // The flag keeps a repeated call from replacing objects callers already hold.
            if (!_isInitialized)
            {
                CommandResult = new CommandResult();
                Settings = new DsxSettings();
                CardSourceProps = new CardSourceProperties();

                _dsxDriver = new Driver();
            }
            _isInitialized = true;
        }

        /// <summary>
        /// Leaves the driver and the field-mapping object in place; the record load that follows
        /// replaces the record values.
        /// </summary>
        private void Reset()
        {
            CommandResult.Reset();
            Settings = new DsxSettings();
            CardSourceProps = new CardSourceProperties();
        }

        private void LoadDsxGroupFieldMappingsWithDataForTransfer(string recordValuesXml)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // An empty record clears the previous record values in the shared object.
                    if (string.IsNullOrEmpty(recordValuesXml))
                    {
                        _dsxDataToTransfer.CardCode = string.Empty;
                        _dsxDataToTransfer.CardNumber = string.Empty;
                        _dsxDataToTransfer.UniqueId = string.Empty;
                        _dsxDataToTransfer.FirstName = string.Empty;
                        _dsxDataToTransfer.LastName = string.Empty;
                        _dsxDataToTransfer.Company = string.Empty;
                        _dsxDataToTransfer.StartDate = string.Empty;
                        _dsxDataToTransfer.EndDate = string.Empty;
                        _dsxDataToTransfer.Pin = string.Empty;
                        _dsxDataToTransfer.ImageFilePath = string.Empty;
                        // DsxLocation, DsxUniqueIdUdf, IsVisitor, DsxAccessLevel and ImageType are
                        // not cleared on this path, so they keep the previous record's values.
                        return;
                    }
                    var xmlReader = XmlReader.Create(new StringReader(recordValuesXml));
                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(xmlReader);

                    // Settings must already be loaded. The fixed values come from its field
                    // mappings, and each record value is looked up by the column name mapped for
                    // it.
                    _dsxDataToTransfer.DsxUniqueIdUdf = Settings.FieldMappings.DsxUniqueIdUdf;
                    _dsxDataToTransfer.DsxLocation = Settings.FieldMappings.DsxLocation;
                    _dsxDataToTransfer.IsVisitor = Settings.FieldMappings.IsVisitor;
                    _dsxDataToTransfer.DsxAccessLevel = Settings.FieldMappings.DsxAccessLevel;

                    _dsxDataToTransfer.CardCode = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.CardCode);
                    _dsxDataToTransfer.CardNumber = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.CardNumber);
                    _dsxDataToTransfer.UniqueId = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.UniqueId);
                    _dsxDataToTransfer.FirstName = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.FirstName);
                    _dsxDataToTransfer.LastName = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.LastName);
                    _dsxDataToTransfer.Company = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.Company);
                    _dsxDataToTransfer.StartDate = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.StartDate);
                    _dsxDataToTransfer.EndDate = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.EndDate);
                    _dsxDataToTransfer.Pin = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.Pin);

                    _dsxDataToTransfer.ImageFilePath = Utilities.GetRecordColumnValue(xmlDoc, Settings.FieldMappings.ImageFilePath);
                    _dsxDataToTransfer.ImageType = Settings.FieldMappings.ImageType;
                }
                catch (Exception exception)
                {
                    exception.HandleException();
                    throw;
                }
            }
        }

    }
}
