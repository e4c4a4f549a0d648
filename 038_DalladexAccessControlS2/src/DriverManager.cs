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
using Dalladex.UiLocalization;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("telnerenS2Connector")]

namespace Dalladex.AccessControl.S2
{
    /// <summary>
    /// Process-wide entry point between the host application and the S2 driver. One instance holds
    /// the settings, the session ID and the last command result, so every call that touches them
    /// must hold TransferLock.
    /// </summary>
    public sealed class DriverManager
    {
        #region Declarations
        // Singleton Oject
        private static volatile DriverManager _instance;

        // Initialization lock
        private static readonly object InitLock = new object();

        // Guarantees only one use of the driver at a time
        private static readonly object TransferLock = new object();

        // Objects containing information important to the driver
        private S2FieldMappings _s2DataToTransfer = new S2FieldMappings();
        /// <summary>
        /// Created once in Initialize and reused for every command; Reset replaces Settings and
        /// CardSourceProps but never the driver.
        /// </summary>
        private Driver _s2Driver;

        // Holds the S2 session ID
        private long _sessionId;

        // Ensures the object gets initialized only once
        private bool _isInitialized;
        /// <summary>
        /// Replaced with a fresh object on every ExecuteCommand, so values loaded from a file by
        /// LoadSettingsFile do not survive into the next command.
        /// </summary>
        internal S2Settings Settings;

        // Stores card source properties
        internal CardSourceProperties CardSourceProps;

        // Holds any information about the most recent driver command
        public CommandResult CommandResult;

        #endregion

        #region Constructor

        /// <summary>
        /// This class should be treated as a singleton and should always be constructed with the Instance property
        /// </summary>
        private DriverManager()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Creation and Initialize both run under InitLock, so no caller can see an instance whose
        /// CommandResult or driver is still null.
        /// </summary>
        public static DriverManager Instance
        {
            get
            {
                lock (InitLock)
                {
                    if (_instance != null)
                        return _instance;

                    if (_instance == null)
                    {
                        _instance = new DriverManager();
                        _instance.Initialize();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Zero means "not logged in": ExecuteCommand logs in only when it is zero, and Logout
        /// skips the driver call and returns Success when it is zero.
        /// </summary>
        public long SessionId { get => _sessionId; set => _sessionId = value; }

        #endregion

        #region Methods

        /// <summary>
        /// This method calls the driver to perform the command that was sent from SmartStream.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="settingsXml">Settings xml.</param>
        /// <param name="recordValuesXml">Record values xml.</param>
        /// <param name="commandResult">Command result.</param>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            // Step order matters: settings must be loaded before Login, because the login needs
            // the connection settings, and before mapping, because the field names come from
            // Settings.FieldMappings.
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var returnResult = false;
                try
                {
                    // Guarantees this code block can only be executed once at a time
                    lock (TransferLock)
                    {
                        DalladexFileLogger.Instance().Write("ExecuteCommand: Command: " + command, MessageType.Debug);

                        // Resets the variables that will be used during the call
                        Reset();

                        // Set the command
                        CommandResult.Command = command;

                        // Load Settings
                        LoadSettingsXml(settingsXml);

                        // A nonzero session left by an earlier Login call is reused here rather
                        // than replaced; the finally block still logs it out after this command.
                        if (_sessionId == 0)
                        {
                            // Log in to the S2 NetBox
                            Login();
                        }

                        // Reads the S2 Group fields in the record xml and stores them
                        LoadS2GroupFieldMappingsWithDataForTransfer(recordValuesXml);

                        // Execute the method
                        _s2Driver.ExecuteCommand(_s2DataToTransfer, command);

                        // True means no exception reached this catch; errors in LoadSettingsXml
                        // or the mapping step are rethrown to it.
                        returnResult = true;
                    }
                }
                catch (Exception error)
                {
                    // Only exceptions that HandleException reports as fatal are rethrown;
                    // everything else becomes the returned error message and a false result.
                    if(error.HandleException())
                    {
                        throw;
                    }

                    CommandResult.ErrorMessage = error.Message;
                    returnResult = false;
                }
                finally
                {
                    // Runs even after a failure or a rethrow, so every command ends with the
                    // session closed and _sessionId back at zero.
                    lock (TransferLock)
                    {
                        Logout();
                    }
                }
                // Returns the command result to SmartStream
                commandResult = CommandResult;
                return returnResult;
            }
        }

        /// <summary>
        /// This method is only used for debugging purposes.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="dataToTransfer">Data To Transfer.</param>
        internal void DebugExecuteCommand(S2FieldMappings dataToTransfer, AcsCommands command)
        {
            // Skips Reset, settings loading and login, so the driver runs with whatever settings
            // and session are already held.
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // Guarantees this code block can only be executed once at a time
                    lock (TransferLock)
                    {
                        // Resets the variables that will be used during the call
                        CommandResult.Reset();

                        // Set the command
                        CommandResult.Command = command;

                        DalladexFileLogger.Instance().Write("DebugExecuteCommand: " + command, MessageType.Debug);

                        // Execute the method
                        _s2Driver.ExecuteCommand(dataToTransfer, command);
                    }
                }
                catch (Exception error)
                {
                    if(error.HandleException())
                    {
                        throw;
                    }
                    CommandResult.ErrorMessage = error.Message;
                }
            }
        }

        /// <summary>
        /// This method returns the command result, including the result code set by a specific implementation of the driver.
        /// </summary>
        public string GetResultXml()
        {
            // The writer is made with UTF-8, so the text read back carries the encoding declared
            // for UTF-8 in its XML declaration.
            Stream webAddrStream = new MemoryStream();
            using (var xmlWriter = new XmlTextWriter(webAddrStream, Encoding.UTF8))
            {
                xmlWriter.Formatting = Formatting.Indented;
                CommandResult.WriteXml(xmlWriter);
                xmlWriter.Flush();
                // Rewinds after Flush so the reader starts at the beginning; without it ReadToEnd
                // would return an empty string.
                webAddrStream.Position = 0;
                string xml;
                using (var reader = new StreamReader(webAddrStream))
                {
                    xml = reader.ReadToEnd();
                }
                // The StreamReader above has already closed the shared MemoryStream, so this Close
                // only finishes the writer's own state.
                xmlWriter.Close();
                return xml;
            }
        }

        public Base.AcsCommandResultCodes Login()
        {
            return _s2Driver.Login(ref _sessionId);
        }

        public Base.AcsCommandResultCodes Logout()
        {
            if (_sessionId == 0)
            {
                return AcsCommandResultCodes.Success;
            }

            var acsCommandResultCodes = _s2Driver.Logout();

            _sessionId = 0;
            return acsCommandResultCodes;
        }

        /// <summary>
        ///     This gets the Access Levels for the S2 hardware
        /// </summary>
        /// <returns>List. Strings</returns>
        public List<string> GetS2AccessLevels()
        {
            return _s2Driver.GetS2AccessLevels();
        }

        /// <summary>
        ///     This gets the Card Formats for the S2 hardware
        /// </summary>
        /// <returns></returns>
        public List<string> GetS2CardFormats()
        {
            return _s2Driver.GetS2CardFormats();
        }

        /// <summary>
        /// Writes access control settings to an xml file for use with Lobby Track
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
        {
            try
            {
                // Null or empty names set an error and return without throwing, so callers must
                // check CommandResult.ErrorMessage.
                if (string.IsNullOrEmpty(fileName))
                {
                    CommandResult.ErrorMessage = "Unable to open Lobby Track temp file.".Translate();
                    DalladexFileLogger.Instance().Write("WriteAccessManagerSettingsToLobbyTrackTmpFile: unable to open Lobby Track tmp file", MessageType.Warning);
                    return;
                }

                // Held so that Settings cannot be swapped by Reset in ExecuteCommand while it is
                // being written.
                lock (TransferLock)
                {
                    CommandResult.ErrorMessage = string.Empty;

                    // The file's cardsourceproperties section is read before the file is
                    // overwritten and written back unchanged, so LoadSettingsFile finds it again.
                    var cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode("/accessmanager/cardsourceproperties");

                    //write settings
                    var settings = new XmlWriterSettings {Indent = true};
                    using (var tmpWriter = XmlWriter.Create(fileName, settings))
                    {
                        // Writes standalone="yes" in the declaration. The root element is
                        // "accessmanager", the same root that LoadSettingsFile reads.
                        tmpWriter.WriteStartDocument(true);
                        tmpWriter.WriteStartElement("accessmanager");
                        cardsNode?.WriteTo(tmpWriter);
                        Settings.WriteXml(tmpWriter);
                        tmpWriter.WriteEndElement();
                        tmpWriter.WriteEndDocument();
                        tmpWriter.Flush();
                        tmpWriter.Close();
                    }
                }
            }
            catch (Exception error)
            {
                if(error.HandleException())
                {
                    throw;
                }
                CommandResult.ErrorMessage = error.Message;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// This method loads the settings properties from the given settings xml
        /// to the Settings variable.  
        /// </summary>
        /// <param name="settingsXml">Settings xml.</param>
        private void LoadSettingsXml(string settingsXml)
        {
            try
            {
                // Null settingsXml makes StringReader throw. Malformed XML or any other error is
                // rethrown, and ExecuteCommand reports it in CommandResult.
                using (var settingsReader = XmlReader.Create(new StringReader(settingsXml)))
                {
                    var doc = new XmlDocument();
                    doc.Load(settingsReader);
                    var node = doc.SelectSingleNode("/settings");
                    // A document whose root is not "settings" is ignored silently and leaves the
                    // defaults that Reset created.
                    if (node != null)
                    {
                        Settings.ReadXml(new XmlNodeReader(node));
                    }
                    settingsReader.Close();
                }
            }
            catch (Exception error)
            {
                error.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Expects the "accessmanager" root written by
        /// WriteAccessManagerSettingsToLobbyTrackTmpFile; either child section may be absent.
        /// </summary>
        internal void LoadSettingsFile(string fileName)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(fileName);
                var node = doc.SelectSingleNode("/accessmanager/cardsourceproperties");
                if (node != null)
                {
                    CardSourceProps.ReadXml(new XmlNodeReader(node));
                }

                node = doc.SelectSingleNode("/accessmanager/settings");
                if (node != null)
                {
                   Settings.ReadXml(new XmlNodeReader(node));
                }
            }
            catch(Exception error)
            {
                if(error.HandleException())
                {
                    throw;
                }
                CommandResult.ErrorMessage = error.Message;
            }
        }

        /// <summary>
        /// This method should be used to set up all the properties used during command transfer
        /// </summary>
        private void Initialize()
        {
            // Guard so the singleton's objects are created only once even if this is called again.
            if(!_isInitialized)
            {
                CommandResult = new CommandResult();
                Settings = new S2Settings();
                CardSourceProps = new CardSourceProperties();

                _s2Driver = new Driver();
            }

            _isInitialized = true;
        }

        /// <summary>
        /// This method resets the values held in variables.  This method should get called at the beginning of ExecuteCommand()
        /// </summary>
        private void Reset()
        {
            CommandResult.Reset();
            // Fresh objects stop a previous command's connection details or mappings from leaking
            // into this one when the new settings XML leaves them out.
            Settings = new S2Settings();
            CardSourceProps = new CardSourceProperties();
        }

        /// <summary>
        /// AccessManager allows the users to dynamically map the fields from the xml sent
        /// from the application to the specific fields the driver needs to send to the
        /// destination.  This method reads the mapped values from the record xml into
        /// _s2DataToTransfer right before calling _s2Driver.ExecuteCommand().
        /// </summary>
        private void LoadS2GroupFieldMappingsWithDataForTransfer(string recordValuesXml)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // An empty record leaves _s2DataToTransfer freshly reset, so no values from
                    // the previous command are carried over.
                    _s2DataToTransfer = new S2FieldMappings();
                    if (string.IsNullOrEmpty(recordValuesXml))
                    {
                        return;
                    }

                    var xmlrdr = XmlReader.Create(new StringReader(recordValuesXml));
                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(xmlrdr);
                    // Access level and card format are copied from the settings as fixed values;
                    // the fields below are column names looked up in the record.
                    _s2DataToTransfer.S2AccessLevel = Settings.FieldMappings.S2AccessLevel;
                    _s2DataToTransfer.S2CardFormat = Settings.FieldMappings.S2CardFormat;
                    _s2DataToTransfer.S2RecordId = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.S2RecordId);
                    _s2DataToTransfer.EncodedCardNumber = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.EncodedCardNumber);
                    _s2DataToTransfer.CardId = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.CardId);
                    _s2DataToTransfer.FirstName = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.FirstName);
                    _s2DataToTransfer.MiddleName = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.MiddleName);
                    _s2DataToTransfer.LastName = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.LastName);
                    _s2DataToTransfer.ActivationDate = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.ActivationDate);
                    _s2DataToTransfer.ExpirationDate = xmlDoc.GetRecordColumnValue(Settings.FieldMappings.ExpirationDate);
                }
                catch (Exception error)
                {
                    // Rethrown, so ExecuteCommand reports the error and the driver does not run
                    // with partly filled data.
                    error.HandleException();
                    throw;
                }
            }
        }
        #endregion
    }
}
