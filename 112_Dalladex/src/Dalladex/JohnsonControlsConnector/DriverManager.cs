/*
 * Turns an access-manager command, given as settings and record-value XML, into a visitor change
 * in a P2000 database and reports the outcome as result XML. ExecuteCommand, under one lock,
 * resets the shared CommandResult, loads settings and advanced options, then either sends a
 * visitor change through ChangeUser or returns the Badge record field. ChangeUser writes one
 * request row to the input table with a fresh RequestID, then polls the output table for the
 * matching Result and maps it onto CommandResult. The single instance keeps its settings mapping,
 * options, utility and logger across calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalladex.AccessConnector.Base;
using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.JohnsonControlsConnector
{
    /// <summary>
    /// This class implements interface accessmanager driver communication
    /// </summary>
    public sealed class DriverManager
    {
        #region Constants

        /// <summary>
        /// Database and tables shared with P2000: ChangeUser inserts a request into the input table
        /// and reads the answer for the same RequestID from the output table.
        /// </summary>
        public const string P2000Database = "pegasys";
        public const string P2000InputTable = "Super_User_Input";
        public const string P2000OutputTable = "Super_User_Output";

        private const string ConnectorName = "Johnson";

        #endregion

        #region Singleton

        private Logger _logger;

        /// <summary>
        /// The constructor is private, so callers reach the one shared instance only through this
        /// property.
        /// </summary>
        public static DriverManager Instance
        {
            get { return Singleton<DriverManager>.Instance; }
        }

        /// <summary>
        /// Record value lock object
        /// </summary>
        private readonly object _transferLock = new object();

#pragma warning disable IDE1006 // Naming Styles
        private DriverManager()
#pragma warning restore IDE1006 // Naming Styles
        {
            if (CommandResult != null)
                return;

            CommandResult = new CommandResult();
            _settingsMapping = new SettingsMapping();
            _advancedOptions = new AcsAdvancedOptions();
            _johnsonUtil = new JohnsonControlsUtil();

            InitializeLogger();
        }

        #endregion

        #region - Command Result Codes - Command parameters and results

        /// <summary>
        /// Replaced at the start of every command; ChangeUser and the exception handler write into
        /// it, and its result XML is what the caller gets back.
        /// </summary>
        public CommandResult CommandResult;

        /// <summary>
        /// Stores mapping information
        /// </summary>
        private readonly SettingsMapping _settingsMapping;
        /// <summary>
        /// Long-lived and only re-read when the settings contain its tag, so a call whose settings
        /// lack the tag keeps whatever an earlier call loaded.
        /// </summary>
        private readonly AcsAdvancedOptions _advancedOptions;

        /// <summary>
        /// Supplies the request ids that pair input and output rows, and the error text for failing
        /// P2000 results.
        /// </summary>
        private readonly JohnsonControlsUtil _johnsonUtil;

        /// <summary>
        /// Executes the command and return results. All parameter data is encoded as XML strings.
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="recordValuesXml">The record values XML</param>
        /// <param name="resultXml">The resulting record values XML</param>
        /// <returns>True if the command executed successfully, otherwise false.</returns>
        public bool ExecuteCommand(
                AcsCommands command,
                string settingsXml,
                string recordValuesXml,
        /* out */ ref string resultXml)
        {
            try
            {
                GetLogger.RecordMessage("ExecuteCommand: Start", LogBase.MessageType.Info);

                // Holds the whole command, so two calls never load settings or rewrite
                // CommandResult at the same time.
                lock (_transferLock)
                {
                    GetLogger.RecordMessage("ExecuteCommand Command: " + command, LogBase.MessageType.Info);

                    // A result code of 0 stays in place unless a later step sets another code.
                    CommandResult = new CommandResult { Command = command, ResultCode = 0 };

                    var doc = XmlUtilities.LoadXml(settingsXml);

                    // Settings may arrive with or without an accessmanager root; falling back to
                    // the document makes both settings/data paths resolve.
                    var settingsNode = doc.SelectSingleNode("accessmanager");

                    if (settingsNode == null)
                    {
                        settingsNode = doc;
                    }

                    var node = settingsNode.SelectSingleNode("settings/data");
                    _settingsMapping.LoadSettings(node);

                    node = settingsNode.SelectSingleNode("settings/data/" + _advancedOptions.XmlTag);
                    if (node != null)
                    {
                        _advancedOptions.ReadXml(node.OuterXml);
                    }

                    // Commands with no case here leave ResultCode at 0 and set no result text.
                    switch (command)
                    {
                        case AcsCommands.Unknown:
                            // Unknown always reports UnknownError, so ExecuteCommand
                            // returns false for it.
                            CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                            break;
                        case AcsCommands.AddVisitor:
                        case AcsCommands.ModifyVisitor:
                        case AcsCommands.DeactivateVisitor:
                        case AcsCommands.DeleteVisitor:
                            // Record values are loaded only for the visitor commands, just before
                            // ChangeUser reads them.
                            _settingsMapping.LoadRecordValues(recordValuesXml, "/recordvalues");
                            ChangeUser(command);
                            break;
                        case AcsCommands.GetBadgeIdColumnName:
                            // Badge is always placed into the result text
                            CommandResult.ResultText = _settingsMapping.GetRecordField("Badge");
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("ExecuteCommand exception: " + ex.Message, LogBase.MessageType.Error);
                // Any exception, including bad settings XML or a failed result conversion, is
                // reported as UnknownError with the exception text.
                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                CommandResult.ErrorMessage = ex.Message;
            }
            finally
            {
                GetLogger.RecordMessage("ExecuteCommand: End", LogBase.MessageType.Info);
            }
            // Built after the finally block, so result XML is produced on both the normal and the
            // exception path.
            resultXml = CommandResult.GetResultXml();

            // ChangeUser's success path writes no code, so a visitor command succeeds only through
            // the 0 set at the start.
            return CommandResult.ResultCode == AcsCommandResultCodes.Success;
        }

        /// <summary>
        /// Logger property
        /// </summary>
        public Logger GetLogger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        /// <summary>
        /// Called only from the constructor, so a logger assigned later through GetLogger does not
        /// get the file name and temp-folder overrides.
        /// </summary>
        private void InitializeLogger()
        {
            if (_logger == null)
            {
                _logger = new Logger();
                ((FileLog)_logger.GetLogger()).LoadConfigFile(Path.Combine(SystemUtils.AssemblyDirectory(), "Johnson-config.xml"));
            }
            // Override the file name and location
            ((FileLog)_logger.GetLogger()).FileName = ConnectorName + "-connector.log";
            ((FileLog)_logger.GetLogger()).FileLocation = Path.GetTempPath();
        }

        #endregion

        #region Changing user in P2000

        private void ChangeUser(AcsCommands command)
        {
            var inputFields = new Dictionary<string, object>();

            // The Command column gets the enum's integer value plus one.
            inputFields["Command"] = (int)command + 1;

            // The same id is written into the input row and used later to find the answer row.
            int requestId = _johnsonUtil.NextRequestId();
            inputFields["RequestID"] = requestId;

            inputFields["LoginName"] = _settingsMapping.GetRecordValue("LoginName");
            inputFields["Password"] = _settingsMapping.GetRecordValue("Password");
            inputFields["ID"] = _settingsMapping.GetRecordValue("ID");

            // A delete sends only the login, password and ID; every other command also sends the
            // name, badge and access fields.
            if (command != AcsCommands.DeleteVisitor)
            {
                inputFields["FirstName"] = _settingsMapping.GetRecordValue("FirstName");

                var middle = _settingsMapping.GetRecordValue("MiddleName");
                // Optional fields are left out of the row entirely when null or empty instead of
                // being written as empty values.
                if (!string.IsNullOrEmpty(middle))
                {
                    inputFields["MiddleName"] = middle;
                }

                inputFields["LastName"] = _settingsMapping.GetRecordValue("LastName");

                inputFields["Badge"] = _settingsMapping.GetRecordValue("Badge");

                var pinCode = _settingsMapping.GetRecordValue("PinCode");
                if (!string.IsNullOrEmpty(pinCode))
                {
                    inputFields["PinCode"] = pinCode;
                }

                var startTime = _settingsMapping.GetRecordValue("StartDate");
                if (!string.IsNullOrEmpty(startTime))
                {
                    inputFields["StartDate"] = startTime;
                }

                var endTime = _settingsMapping.GetRecordValue("EndDate");
                if (!string.IsNullOrEmpty(endTime))
                {
                    inputFields["EndDate"] = endTime;
                }

                inputFields["AccessGrp"] = _settingsMapping.GetRecordValue("AccessGrp");
                inputFields["Timezone"] = _settingsMapping.GetRecordValue("Timezone");
                inputFields["FacilityCode"] = _settingsMapping.GetRecordValue("FacilityCode");
            }

            // Server and credentials come from the record values, while the database name is the
            // fixed constant.
            String connectString = DatabaseAccess.GetConnectString(
                _settingsMapping.GetRecordValue("DBServerName"),
                P2000Database,
                _settingsMapping.GetRecordValue("DBUsername"),
                _settingsMapping.GetRecordValue("DBPassword")
            );

            // This connection, which gets the CommandResult, serves only the insert and is
            // disposed before polling begins.
            using (var dbAccess = new DatabaseAccess(CommandResult))
            {
                if (!dbAccess.Open(connectString))
                {
                    return;
                }

                // The insert must affect exactly one row; otherwise the method returns without
                // waiting and sets no result code itself.
                if (dbAccess.AddRow(P2000InputTable, inputFields) != 1)
                {
                    return;
                }
            }

            // Wait for the result of the action
            string statement = string.Format("SELECT Result FROM {0} WHERE RequestID = {1}", P2000OutputTable, requestId);

            // Stays -1 unless an answer row for this RequestID is read.
            int result = -1;
            // Polls up to 120 times with a 100 ms sleep before each try, about 12 seconds in all;
            // a failed open only skips that try, does not end the wait and leaves CommandResult
            // alone, so a later Result decides.
            for (int i = 0; i < 120; i++)
            {
                System.Threading.Thread.Sleep(100);

                // Each try opens a fresh connection and disposes it before the next sleep.
                using (var dbAccess = new DatabaseAccess())
                {
                    if (!dbAccess.Open(connectString))
                        continue;

                    var rows = dbAccess.GetRows(statement);
                    // No row yet means P2000 has not answered; the loop keeps waiting.
                    if (rows.Length <= 0) continue;
                    // Only the first row's Result is read, and finding it ends the polling.
                    result = Convert.ToInt32(rows[0]["Result"]);
                    break;
                }
            }

            // Reaching here with -1 means every try passed without a row, which is reported as a
            // connection timeout.
            if (result == -1)
            {
                string message = string.Format("No result returned by P2000 for RequestID = {0}", requestId);
                _logger.RecordMessage(message, LogBase.MessageType.Error);
                CommandResult.ResultCode = AcsCommandResultCodes.ConnectionTimeout;
                CommandResult.ErrorMessage = message;
            }
            else if (result != 1)
            {
                // Any Result other than 1 becomes UnknownError with the utility's text for that
                // code; a Result of 1 leaves the code untouched.
                string message = _johnsonUtil.GetErrorText(result);
                _logger.RecordMessage(message, LogBase.MessageType.Error);
                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                CommandResult.ErrorMessage = message;
            }
        }

        #endregion
    }
}
