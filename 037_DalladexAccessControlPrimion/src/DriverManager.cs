/*
 * Holds one shared driver state and runs each access control command against it. ExecuteCommand
 * takes a lock, resets the result, the settings and the record buffer, then parses the settings
 * XML, then reads the record values through the column names those settings map, and finally hands
 * the record to Driver. The same CommandResult object collects the outcome and is returned to the
 * caller. Other members write the current settings into an access manager file, load them from
 * one, or serialize the result to XML.
 */
namespace Dalladex.AccessControl.Primion
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using Base;
    using SyneRa;
    using SyneRa.Exceptions;
    using SyneRa.Logging;

    public sealed class DriverManager
    {
        #region Member Variables

        /// <summary>
        /// InitLock guards only creation of the singleton, while TransferLock keeps commands and
        /// settings file writes from running at the same time.
        /// </summary>
        static readonly object InitLock = new object();
        static readonly object TransferLock = new object();
        /// <summary>
        /// Volatile, together with the double check in Instance, makes another thread see either
        /// null or a fully initialized instance.
        /// </summary>
        static volatile DriverManager _instance;
        Driver _driver;
        bool _isInitialized;
        /// <summary>
        /// Reset replaces this buffer for every command, so an empty record leaves it empty rather
        /// than holding the previous record's values.
        /// </summary>
        PrimionFieldMappings _dataToTransfer = new PrimionFieldMappings();
        /// <summary>
        /// Replaced with a fresh object by Reset at the start of every ExecuteCommand, so settings
        /// never carry over from one command to the next.
        /// </summary>
        internal PrimionSettings Settings;
        internal CardSourceProperties CardSourceProps;
        /// <summary>
        /// Shared by Driver and every method here. Its content is only meaningful until the next
        /// command resets it.
        /// </summary>
        public CommandResult CommandResult;
        #endregion Member Variables

        #region Constructors

        DriverManager()
        {
        }

        #endregion Constructors

        #region Properties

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
                            // The instance is initialized before it is published to _instance, so
                            // no thread can get it without a CommandResult or a Driver.
                            var instance = new DriverManager();
                            instance.Initialize();
                            _instance = instance;
                        }
                    }
                }

                return _instance;
            }
        }
        #endregion Properties
        
        #region Public Methods Implementing IConnector Interface

        /// <summary>
        /// Returns true whenever no exception escapes, even when the driver reported a failure
        /// code. The real outcome is in commandResult.ResultCode, and ErrorMessage is set only when
        /// false is returned.
        /// </summary>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            var success = false;
            try
            {
                DalladexFileLogger.Instance().Write("ExecuteCommand: Start ");
                lock (TransferLock)
                {
                    DalladexFileLogger.Instance().Write($"ExecuteCommand: Command: {command}");
                    // Reset must come first, because it replaces Settings and the record buffer
                    // that the next two steps fill.
                    Reset();

                    CommandResult.Command = command;

                    // Settings must load before the record values: the record lookup uses
                    // Settings.FieldMappings to know which columns to read. A settings parse error
                    // is rethrown and makes this call return false.
                    LoadSettingsXml(settingsXml);                    
                    LoadFieldMappingsWithDataForTransfer(recordValuesXml);

                    _driver.ExecuteCommand(_dataToTransfer, command);

                    success = true;                                 
                }
            }
            catch (Exception ex)
            {
                CommandResult.ErrorMessage = ex.Message;
                success = false;
                ex.HandleException();
            }
            finally
            {
                DalladexFileLogger.Instance().Write("ExecuteCommand: End ");
            }
            commandResult = CommandResult;
            return success;
        }

        #endregion Public Methods Implementing IConnector Interface

        #region Public Methods Not Implementing IConnector Interface

        /// <summary>
        /// Unlike ExecuteCommand it resets only the result, reusing whatever settings are already
        /// loaded and taking the caller's record as it is.
        /// </summary>
        internal void DebugExecuteCommand(PrimionFieldMappings dataToTransfer, AcsCommands command)
        {
            try
            {
                DalladexFileLogger.Instance().Write("DebugExecuteCommand: Start ");
                lock (TransferLock)
                {
                    CommandResult.Reset();
                    CommandResult.Command = command;

                    DalladexFileLogger.Instance().Write($"DebugExecuteCommand: {command}");
                    _driver.ExecuteCommand(dataToTransfer, command);
                }                
            }
            catch (Exception ex)
            {
                CommandResult.ErrorMessage = ex.Message;
                ex.HandleException();
            }
            finally
            {
                DalladexFileLogger.Instance().Write("DebugExecuteCommand: End ");
            }
        }

        /// <summary>
        /// Serializes CommandResult as indented UTF-8 XML into memory, rewinds the stream to its
        /// start and reads it back as a string.
        /// </summary>
        public string GetResultXml()
        {
            string resultXml;
            Stream stream = new MemoryStream();

            using (var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
            {
                xmlWriter.Formatting = Formatting.Indented;
                CommandResult.WriteXml(xmlWriter);

                xmlWriter.Flush();
                // Without rewinding, the reader would start at the end of the written data and
                // return an empty string.
                stream.Position = 0;
                using (var streamReader = new StreamReader(stream))
                {
                    resultXml = streamReader.ReadToEnd();
                }
                xmlWriter.Close();
            }
            return resultXml;
        }

        /// <summary>
        /// Rewrites the given file as an accessmanager document holding the existing card source
        /// section and the current settings. An empty name only sets an error message.
        /// </summary>
        public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    this.CommandResult.ErrorMessage = "Unable to open Lobby Track temp file.";
                    return;
                }

                lock (TransferLock)
                {
                    this.CommandResult.ErrorMessage = string.Empty;
                    // The file's cardsourceproperties section is read before the file is
                    // overwritten and written back unchanged, so LoadSettingsFile finds it again.
                    var cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode(string.Format("/accessmanager/{0}", Constants.XmlNodeCardSourceProperties));
                    var settings = new XmlWriterSettings
                    {
                        Indent = true,
                    };

                    // XmlWriter.Create replaces the file's contents, which is why the card source
                    // node was read beforehand.
                    using (var xmlWriter = XmlWriter.Create(fileName, settings))
                    {
                        xmlWriter.WriteStartDocument(true);
                        xmlWriter.WriteStartElement("accessmanager");
                        cardsNode?.WriteTo(xmlWriter);

                        //write the settings element
                        xmlWriter.WriteRaw(this.Settings.WriteXml());

                        // end accessmanager element
                        xmlWriter.WriteEndElement();

                        // end document
                        xmlWriter.WriteEndDocument();
                        xmlWriter.Flush();
                        xmlWriter.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CommandResult.ErrorMessage = ex.Message;
                ex.HandleException();
            }
        }
        #endregion Public Methods Not Implementing IConnector Interface

        #region Non-public Methods
        /// <summary>
        /// Reads Settings only from a document whose root element is settings. Any other root
        /// leaves the defaults that Reset installed. Parse errors are rethrown so ExecuteCommand
        /// reports failure.
        /// </summary>
        void LoadSettingsXml(string settingsXml)
        {
            try 
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(settingsXml)))
                {
                    // create a new xml document
                    var cfgDoc = new XmlDocument();
                    cfgDoc.Load(reader);

                    // read settings
                    var settingsNode = cfgDoc.SelectSingleNode(string.Format("/{0}", Constants.XmlNodeSettings));
                    if (settingsNode != null)
                    {
                        Settings.ReadXml(settingsNode.OuterXml);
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
        /// Expects the accessmanager layout that WriteAccessManagerSettingsToLobbyTrackTmpFile
        /// writes. Errors are not rethrown but reported through ErrorMessage. A later
        /// ExecuteCommand replaces what this method loaded.
        /// </summary>
        internal void LoadSettingsFile(string fileName)
        {
            try
            {
                // create a new xml document
                var cfgDoc = new XmlDocument();
                cfgDoc.Load(fileName);

                // extract card source properties
                var node = cfgDoc.SelectSingleNode(string.Format("/accessmanager/{0}", Constants.XmlNodeCardSourceProperties));
                if (node != null)
                {
                    CardSourceProps.ReadXml(new XmlNodeReader(node));
                }

                // extract a settings node
                node = cfgDoc.SelectSingleNode(string.Format("/accessmanager/{0}", Constants.XmlNodeSettings));

                if (node == null)
                {
                    return;
                }

                Settings.ReadXml(node.OuterXml);
            }
            catch (Exception ex)
            {
                CommandResult.ErrorMessage = ex.Message;
                ex.HandleException();
            }
        }

        /// <summary>
        /// Called only from the Instance getter, once, before the instance is published; the flag
        /// keeps a second call from replacing the shared objects.
        /// </summary>
        void Initialize()
        {
            if (!_isInitialized)
            {
                CommandResult = new CommandResult();
                Settings = new PrimionSettings();
                CardSourceProps = new CardSourceProperties();
                _driver = new Driver();
            }

            _isInitialized = true;
        }

        /// <summary>
        /// Card source properties are also replaced, so values read by LoadSettingsFile do not
        /// survive into a command.
        /// </summary>
        void Reset()
        {
            CommandResult.Reset();
            Settings = new PrimionSettings();
            CardSourceProps = new CardSourceProperties();
            _dataToTransfer = new PrimionFieldMappings();
        }

        /// <summary>
        /// An empty record string returns early and leaves the fresh, empty buffer from Reset,
        /// which AddVisitor then rejects as an invalid badge. Parse errors are rethrown to
        /// ExecuteCommand.
        /// </summary>
        private void LoadFieldMappingsWithDataForTransfer(string recordValuesXml)
        {
            try
            {
                if (string.IsNullOrEmpty(recordValuesXml))
                {
                    return;
                }

                DalladexFileLogger.Instance().Write("LoadRecordValuesXml: Start ", MessageType.Debug);
                XmlReader reader = XmlReader.Create(new StringReader(recordValuesXml));

                var cfgDoc = new XmlDocument();
                cfgDoc.Load(reader);

                // Each field is read from the record column whose name the settings map to that
                // field; Utilities.GetRecordColumnValue does the lookup by that name.
                _dataToTransfer.ReferenceCode = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.ReferenceCode);
                _dataToTransfer.RfidCode = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.RfidCode);
                _dataToTransfer.EndDate = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.EndDate);
                _dataToTransfer.AccessType = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AccessType);
                _dataToTransfer.AddInfoField1 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField1);
                _dataToTransfer.AddInfoField2 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField2);
                _dataToTransfer.AddInfoField3 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField3);
                _dataToTransfer.AddInfoField4 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField4);
                _dataToTransfer.AddInfoField5 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField5);
                _dataToTransfer.AddInfoField6 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField6);
                _dataToTransfer.AddInfoField7 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField7);
                _dataToTransfer.AddInfoField8 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField8);
                _dataToTransfer.AddInfoField9 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField9);
                _dataToTransfer.AddInfoField10 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.AddInfoField10);
                _dataToTransfer.DeactivateInfoField1 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField1);
                _dataToTransfer.DeactivateInfoField2 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField2);
                _dataToTransfer.DeactivateInfoField3 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField3);
                _dataToTransfer.DeactivateInfoField4 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField4);
                _dataToTransfer.DeactivateInfoField5 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField5);
                _dataToTransfer.DeactivateInfoField6 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField6);
                _dataToTransfer.DeactivateInfoField7 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField7);
                _dataToTransfer.DeactivateInfoField8 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField8);
                _dataToTransfer.DeactivateInfoField9 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField9);
                _dataToTransfer.DeactivateInfoField10 = Utilities.GetRecordColumnValue(cfgDoc, Settings.FieldMappings.DeactivateInfoField10);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                throw;
            }
            finally
            {
                DalladexFileLogger.Instance().Write("LoadRecordValuesXml: End ", MessageType.Debug);
            }
        }

        #endregion Non-public Methods

    }
}
