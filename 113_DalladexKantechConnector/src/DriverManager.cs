using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;


namespace Dalladex.KantechConnector
{
    /// <summary>
    /// Singleton implementation of the DriverManager that essential performs as a controller between the connector entry point
    /// and the Driver which will interact with the processing software
    /// </summary>
    public sealed class DriverManager
    {
        private static readonly object InitLock = new object();
        private static readonly object TransferLock = new object();
        /// <summary>
        /// Volatile so the double-checked null test in Instance never sees a half-built instance
        /// from another thread.
        /// </summary>
        private static volatile DriverManager _instance;
        private bool _isInitialized;
        private string _sessionKey;

        internal KantechSettings Settings;
        internal CardSourceProperties CardSourceProps;
        
        public CommandResult CommandResult;

        private KantechFieldMappings _kantechDataToTransfer = new KantechFieldMappings();
        private Driver _kantechDriver;
        public Dictionary<string, string> CardInfoFieldLabels { get; set; }

        private DriverManager() { }

        /// <summary>
        /// Gets the instance of the DriverManager.  It will create the instance if it does not exist
        /// </summary>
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
                            // Initialize runs inside the lock and completes before the instance
                            // is published, so no thread can see a half-initialized manager.
                            instance.Initialize(); 
                            _instance = instance;
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Called from the access manager to execute a particular command.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="settingsXml"></param>
        /// <param name="recordValuesXml">This is the field mappings from the tab fields</param>
        /// <param name="resultXml"></param>
        /// <returns></returns>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out string resultXml)
        {
            bool returnValue;
            // The lock covers the catch and the result XML as well, so a concurrent call cannot
            // reset CommandResult before this call has read it.
            lock (TransferLock)
            {
            try
            {
                // Reset, load and execute must run as one unit because Settings, CardSourceProps
                // and the transfer mappings are shared by every caller of the singleton.
                lock (TransferLock)
                {
                    // Reset comes first so nothing from a previous command's settings or result
                    // carries into this one.
                    Reset();

                    CommandResult.Command = command;

                    // Settings must be loaded before the record values, because the record loader
                    // looks up each column through Settings.FieldMappings.
                    LoadSettingsXml(settingsXml);
                    LoadKantechGroupFieldMappingsWithDataForTransfer(recordValuesXml);

                    _kantechDriver.ExecuteCommand(_kantechDataToTransfer, command);

                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
                // Errors from LoadSettingsXml and the record loader are rethrown to here, so the
                // method returns false when those steps fail.
                ex.HandleException();
                CommandResult.ErrorMessage = ex.Message;
                returnValue = false;
            }

            // The result XML is built on both the success and the failure path, so the caller
            // always gets the error message as well as the false return.
            resultXml = GetResultXml();

            return returnValue;
            }
        }

        public string GetSessionKey
        {
            get { return _sessionKey; }
            set { _sessionKey = value; }
        }

        /// <summary>
        /// Write result xml
        /// </summary>
        /// <returns></returns>
        public string GetResultXml()
        {
            string resultXml;

            // The stream is rewound and read back so the written XML comes out as a string; the
            // UTF-8 writer fixes the bytes the reader decodes.
            Stream outputStream = new MemoryStream();
            using (var xmlWriter = new XmlTextWriter(outputStream, System.Text.Encoding.UTF8))
            {
                xmlWriter.Formatting = Formatting.Indented;

                xmlWriter.WriteRaw(CommandResult.WriteXml());

                xmlWriter.Flush();
                outputStream.Position = 0;

                using (var reader = new StreamReader(outputStream))
                {
                    resultXml = reader.ReadToEnd();
                }
            }

            return resultXml;
        }

        /// <summary>
        /// Log in to the Kantech web services api
        /// </summary>
        public AcsCommandResultCodes Login()
        {
            return _kantechDriver.Login(ref _sessionKey);
        }

        /// <summary>
        /// Log out from the Kantech web services api
        /// </summary>
        public AcsCommandResultCodes Logout()
        {
            // With no session key there is nothing to log out of, so this counts as success and
            // the driver is never called.
            if (string.IsNullOrEmpty(_sessionKey))
            {
                return AcsCommandResultCodes.Success;
            }
            AcsCommandResultCodes returnValue = _kantechDriver.Logout();
            // The key is cleared even when the driver reports a failed logout, so a later Logout
            // call returns Success at once.
            _sessionKey = string.Empty;

            return returnValue;
        }

        /// <summary>
        /// Gets access levels from the Kantech server
        /// </summary>
        public List<KantechAccessLevel> GetKantechAccessLevels()
        {
            return _kantechDriver.GetKantechAccessLevels();
        }

        /// <summary>
        /// Gets card types from the Kantech server
        /// </summary>
        public List<DalladexKeyValuePair<string, string>> GetKantechCardTypes()
        {
            return _kantechDriver.GetKantechCardTypes();
        }

        /// <summary>
        /// Performs an inpsection of the Kantech site for updates to the
        /// information specified in the current access level. If it matches it will do nothing. However
        /// if it doesn't it will update the entry with the new ones.
        /// </summary>
        public void UpdateAccessLevelInformation()
        {
            // The driver works on a copy; stored settings change only when UpdateAccessLevel
            // returns true.
            KantechAccessLevel accessLevelToUpdate = Settings.FieldMappings.AccessLevel.DeepClone();

            // Guards a null clone, although the AccessLevel setter never stores null.
            if (accessLevelToUpdate == null)
            {
                return;
            }

            if (_kantechDriver.UpdateAccessLevel(ref accessLevelToUpdate))
            {
                Settings.FieldMappings.AccessLevel = accessLevelToUpdate;
            }
        }

        /// <summary>
        /// Writes the Access Manager's settings to a temp file to be used by the LobbyTrack web service.
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
        {
            try
            {
                // A null or empty name is reported through CommandResult rather than thrown, so
                // callers must check ErrorMessage.
                if (string.IsNullOrEmpty(fileName))
                {
                    CommandResult.ErrorMessage = UiLocalizationUtilities.Translate("Unable to open the temp file.");
                    return;
                }

                // Shares the lock with ExecuteCommand so Settings is not swapped by Reset while it
                // is being written out.
                lock (TransferLock)
                {
                    CommandResult.ErrorMessage = string.Empty;

                    // The file's cardsourceproperties section is read before the file is
                    // overwritten and written back unchanged, so LoadSettingsFile finds it again.
                    XmlNode cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode("/accessmanager/cardsourceproperties");

                    var settings = new XmlWriterSettings { Indent = true };
                    using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                    {
                        writer.WriteStartDocument(true);
                        writer.WriteStartElement("accessmanager");
                        cardsNode?.WriteTo(writer);
                        
                        // Settings XML is written raw inside the accessmanager element;
                        // LoadSettingsFile later reads it back from /accessmanager/settings.
                        writer.WriteRaw(Settings.WriteXml());

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                CommandResult.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Used by the Admin to store the metadata field mappings and connection settings.
        /// </summary>
        /// <param name="settignsXml"></param>
        private void LoadSettingsXml(string settignsXml)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(settignsXml)))
                {
                    var document = new XmlDocument();

                    document.Load(reader);
                    // Only a root element named settings is applied; any other root leaves the
                    // freshly reset defaults in place.
                    XmlNode kantechNode = document.SelectSingleNode("/settings");

                    if (kantechNode != null)
                    {
                        Settings.ReadXml(kantechNode.OuterXml);
                    }

                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                CommandResult.ErrorMessage = ex.Message;
                throw;
            }
        }
        
        /// <summary>
        /// LobbyTrack uses a temp file that was written when the Access Manager tab was
        /// closed. We do not need the recordValuesXml because LobbyTrack has correct in-memory values
        /// LobbyTrack will see this file name in the exec command and will tell us to use the temp file so it can
        /// lookup the correct setting stored in the web.config.
        /// </summary>
        /// <param name="fileName"></param>
        internal void LoadSettingsFile(string fileName)
        {
            try
            {
                // A null resolver stops the temp file from pulling in external entities or DTDs.
                var document = new XmlDocument { XmlResolver = null };
                document.Load(fileName);
				
                XmlNode node = document.SelectSingleNode("/accessmanager/cardsourceproperties");
                // Assumes the file has a cardsourceproperties node; the node lookup can return
                // null.
                CardSourceProps.ReadXml(node?.OuterXml);

                node = document.SelectSingleNode("/accessmanager/settings");
                if (node != null)
                {
                    Settings.ReadXml(node.OuterXml);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Performs initialization on the driver manager
        /// </summary>
        private void Initialize()
        {
            // Objects are created only on the first call; the flag is set even if that call fails
            // partway.
            if (!_isInitialized)
            {
                CommandResult = new CommandResult();
                Settings = new KantechSettings();
                CardSourceProps = new CardSourceProperties();
                _kantechDriver = new Driver();
                CardInfoFieldLabels = new Dictionary<string, string>();
            }

            _isInitialized = true;
        }

        /// <summary>
        /// All connector commands regardless of metadata/control command will perform a full reset.
        /// </summary>
        private void Reset()
        {
            CommandResult.Reset();
            Settings = new KantechSettings();
            CardSourceProps = new CardSourceProperties();
            _kantechDataToTransfer = new KantechFieldMappings();
        }

        /// <summary>
        /// Pull the data from the passed in data so the Access Manager can have the correct context.
        /// This is the data from the selected Card Info when the administrator is on the Access Manager tab.
        /// </summary>
        /// <param name="recordValuesXml"></param>
        private void LoadKantechGroupFieldMappingsWithDataForTransfer(string recordValuesXml)
        {
            try
            {
                // With no record values the transfer mappings stay as Reset recreated them, empty.
                if (string.IsNullOrEmpty(recordValuesXml))
                {
                    return;
                }

                var reader = XmlReader.Create(new StringReader(recordValuesXml));
                var document = new XmlDocument();

                document.Load(reader);

                // Access level and card type come straight from settings, while every other field
                // is a value looked up in the record through the column name that settings mapped
                // to it.
                _kantechDataToTransfer.AccessLevel = Settings.FieldMappings.AccessLevel;
                _kantechDataToTransfer.CardType = Settings.FieldMappings.CardType;

                _kantechDataToTransfer.KantechRecordId = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.KantechRecordId);
                _kantechDataToTransfer.KantechUserName = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.KantechUserName);
                _kantechDataToTransfer.CardNumber = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.CardNumber);
                _kantechDataToTransfer.StartDate = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.StartDate);
                _kantechDataToTransfer.EndDate = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.EndDate);
                _kantechDataToTransfer.CardInfo1 = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.CardInfo1);
                _kantechDataToTransfer.CardInfo2 = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.CardInfo2);
                _kantechDataToTransfer.CardInfo3 = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.CardInfo3);
                _kantechDataToTransfer.CardInfo4 = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.CardInfo4);
                _kantechDataToTransfer.CardInfo5 = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.CardInfo5);
                _kantechDataToTransfer.CardInfo6 = Utilities.GetRecordColumnValue(document, Settings.FieldMappings.CardInfo6);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                throw;
            }
        }
    }
}
