using System;
using System.IO;
using System.Xml;
using Dalladex.AccessConnector.Base;

namespace Dalladex.ShiCCureConnector
{
    #region Driver Manager
    /// <summary>
    /// driver manager class
    /// </summary>
    public sealed class DriverManager
    {
        #region Constants

        /// <summary>
        /// Used in the log name "ccure-connector.log" and in the template names "ccure-addmod.xml"
        /// and "ccure-delete.xml".
        /// </summary>
        const string ConnectorName = "ccure";

        #endregion

        #region Private Variables

        // Define logger
        private Logger _logger;
        /// <summary>
        /// Serializes ExecuteCommand, because _commandResult and _settingsMapping are shared by
        /// every caller.
        /// </summary>
        private readonly object _transferLock = new object();
        public CommandResult _commandResult;
        private SettingsMapping _settingsMapping;
        #endregion

        #region External Methods

        /// <summary>
        /// Private constructor
        /// </summary>
        private DriverManager()
        {
            if (_commandResult != null) return;

            // Initialize the classes that will be called on in SettingsManager
            _commandResult = new CommandResult();
            _settingsMapping = new SettingsMapping();
            
            InitializeLogger();
        }
        #endregion

        #region IConnector Members

        public static DriverManager Instance
        {
            get { return Singleton<DriverManager>.Instance; }
        }

        /// <summary>
        /// Execute requested transfer operation
        /// </summary>
        /// <param name="command">Requested operation</param>
        /// <param name="settingsXml">Initialized connector settings</param>
        /// <param name="recordValuesXml">Value set for use in operation</param>
        /// <param name="resultXml">Status and result values</param>
        /// <returns></returns>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
        {
            lock (_transferLock)
            {
            try
            {
                GetLogger.RecordMessage("ExecuteCommand: Start", LogBase.MessageType.Information);

                lock (_transferLock)
                {
                    GetLogger.RecordMessage("ExecuteCommand Command: " + command, LogBase.MessageType.Information);

                    // Initialize returned values
                    _commandResult = new CommandResult
                        {
                            Command = command,
                            ResultCode = CommandResultCodes.Success
                        };

                    // Read settings xml to var settings
                    XmlDocument settingsDoc = Utilities.LoadXml(settingsXml);
                    // Accepts both <accessmanager><settings><data> and a document whose root is
                    // <settings>. Without the accessmanager node, "settings/data" is searched from
                    // the document.
                    XmlNode rootNode = settingsDoc.SelectSingleNode("accessmanager");
                    if (rootNode == null) rootNode = settingsDoc;
                    _settingsMapping.LoadSettings(rootNode.SelectSingleNode("settings/data"));

                    switch (command)
                    {
                        // Execute the exit command specified for the Daemon
                        case AcsCommands.Shutdown:
                            // Shutdown is answered as unsuccessful, so this method returns false.
                            _commandResult.ResultCode = CommandResultCodes.UnknownError;
                            break;

                            // Add, modify, or delete visitor
                        case AcsCommands.Add:
                        case AcsCommands.Modify:
                        case AcsCommands.Delete:
                            // Record values are loaded only for the commands that write an import
                            // file.
                            _settingsMapping.LoadRecordValues(recordValuesXml, "/recordvalues");
                            ChangeUser();
                            break;

                        case AcsCommands.GetCardNumber:
                            _commandResult.ResultText = _settingsMapping.GetRecordField("CardNumber");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("ExecuteCommand exception: " + ex.Message, LogBase.MessageType.Error);
                // Any exception that escapes the switch overrides the result code and message.
                _commandResult.ResultCode = CommandResultCodes.UnknownError;
                _commandResult.ErrorMessage = ex.Message;
            }
            finally
            {
                GetLogger.RecordMessage("ExecuteCommand: End", LogBase.MessageType.Information);
            }

            // resultXml is always filled, even after an exception. The return value mirrors the
            // Success code.
            resultXml = _commandResult.GetResultXml();
            return ( _commandResult.ResultCode == CommandResultCodes.Success );
            }
        }

        #endregion

        #region Public Methods (accessors)
        
        /// <summary>
        /// Accesses the Logging Service
        /// </summary>
        public Logger GetLogger
        {
            get { return _logger; }
            set { _logger = value; }
        }
        #endregion

        #region Private Methods

        // Fetch the log file name from the xml configuration file
        private void InitializeLogger()
        {
            if (_logger == null)
            {
                _logger = new Logger();
                ((FileLog)_logger.GetLogger()).LoadConfigFile( SystemUtils.AssemblyDirectory() + @"\ccure-config.xml" );
            }
            ((FileLog)_logger.GetLogger()).FileName = ConnectorName + "-connector.log";
            ((FileLog)_logger.GetLogger()).FileLocation = Path.GetTempPath();
        }

        /// <summary>
        /// Picks the template for the command, merges the record values into it and hands the XML
        /// to C-CURE. Any failure here, including in ApplyCommand, becomes UnknownError.
        /// </summary>
        private void ChangeUser()
        {
            // Flatten ShiCCure connector directory by renaming application-specific "ShiCCure" to prefix "ccure" on connector directory files
            var addmod = _commandResult.Command == AcsCommands.Delete ? "delete" : "addmod";
            // Add and Modify share one template. Example: Delete reads <assembly
            // dir>\ccure-delete.xml.
            var templateFileName = String.Format(SystemUtils.AssemblyDirectory() + @"\{0}-{1}.xml", ConnectorName, addmod);
            
            try
            {
                var sTemplateXml = File.ReadAllText(templateFileName);

                string sCommand = _settingsMapping.ToMergedXml(sTemplateXml);
                ApplyCommand(sCommand);
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("ExecuteCommand exception: " + ex.Message, LogBase.MessageType.Error);
                _commandResult.ResultCode = CommandResultCodes.UnknownError;
                _commandResult.ErrorMessage = ex.Message;
            }
        }

        private void ApplyCommand(string sCommand)
        {
            // C-CURE imports files from a directory without a static filename,
            // so each import file must have a unique filename in C-CURE folder

            // initialize references to import process resultant files
            string sImportPath = _settingsMapping.GetRecordValue("ImportPath");

            // C-CURE imports every file in the folder, so each command gets its own name, e.g.
            // Import-<guid>.xml.
            string sFilename = "Import-" + Guid.NewGuid() + ".xml";
            String sImportFile = sImportPath + "\\" + sFilename;

            // avoid processing intermediate file content in C-CURE folder by writing to temp folder first and moving the finished file into the import folder
            String sTempFile = Path.GetTempPath() + "\\" + sFilename;

            // The file is written to the temp folder first and then moved, so C-CURE never reads a
            // half-written file.
            File.WriteAllText(sTempFile, sCommand);
            File.Move(sTempFile, sImportFile);
            // Existence is only logged here; a missing file does not stop the parse.
            GetLogger.RecordMessage("Wrote import file" + (File.Exists(sImportFile) ? String.Empty : " (missing)") + ": " + sImportFile, LogBase.MessageType.Information);

            // When true, Parse deletes the import file and every result file it produced.
            const bool bRemoveConnectorFiles = true; // Set to false to inspect import files for troubleshooting
            GetResponse.Parse(sImportFile, _commandResult, bRemoveConnectorFiles);
        }
        #endregion
    }
    #endregion
}
