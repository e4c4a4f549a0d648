/*
 * Turns access-control commands into rows appended to an import.csv file. ExecuteCommand, reached
 * through Instance, parses the settings XML into a reused SettingsMapping. For add or modify it
 * writes a full row; for delete or deactivate it writes a row holding only the card number and a
 * deleted flag. AppendCsv builds a typed DataTable row through SetupTable and AddCsvRecord and
 * hands it to CsvWriter. Every outcome is collected in the CommandResult field, which
 * ExecuteCommand turns into the result XML and a success flag, so calls are serialized under one
 * lock.
 */
namespace Dalladex.ShiCCure800Connector {
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;
    using AccessConnector.Base;
    using AccessControl.Base;
    using SyneRa;
    using SyneRa.Exceptions;
    using LogBase = AccessConnector.Base.LogBase;
    using SystemUtils = AccessControl.Base.SystemUtils;

    public sealed class DriverManager {
        #region Fields

        /// <summary>
        /// Replaced at the start of every ExecuteCommand call. AppendCsv's catch writes errors into
        /// it, so it must refer to the current call's result while AppendCsv runs.
        /// </summary>
        public CommandResult CommandResult;
        /// <summary>
        /// Reused across calls. LoadSettings runs on every command, and record values loaded for a
        /// command are read back by AppendCsv and AddCsvRecord within the same call.
        /// </summary>
        readonly SettingsMapping _settingsMapping;
        readonly AcsAdvancedOptions _advancedOptions;
        private Logger Logger { get; set; }

        /// <summary>
        /// Combined in InitializeLogger into the config name ccure800-config.xml and the log file
        /// name ccure800-connector.log.
        /// </summary>
        private const string ConnectorName = "ccure800";
        /// <summary>
        /// Same file name that the settings UI's Delete button removes from the import folder.
        /// </summary>
        private const string ImportFileName = "import.csv";

        #endregion

        #region Constructors

        public static DriverManager Instance {
            get { return Singleton<DriverManager>.Instance; }
        }

        /// <summary>
        /// Guards CommandResult and the shared mappings so that concurrent callers cannot
        /// interleave reading settings, writing the CSV and building the result.
        /// </summary>
        private readonly object _transferLock = new object();

        private DriverManager() {
            if ( CommandResult != null ) {
                return;
            }

            CommandResult = new CommandResult();
            _settingsMapping = new SettingsMapping();
            _advancedOptions = new AcsAdvancedOptions();

            InitializeLogger();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when CommandResult still holds Success after the command. resultXml is
        /// filled in every case, including after an exception, because it is assigned after the try
        /// block.
        /// </summary>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml) {
            lock ( _transferLock ) {
            try {
                Logger.RecordMessage("ExecuteCommand: Start", LogBase.MessageType.Info);

                // A C# lock is re-entrant for the thread that holds it, so taking _transferLock
                // again here does not block.
                lock ( _transferLock ) {
                    Logger.RecordMessage($"ExecuteCommand Command: {command}", LogBase.MessageType.Info);

                    // A fresh result starts at Success. The switch has no default case, so any
                    // command it does not list reports success with no text.
                    CommandResult = new CommandResult { Command = command, ResultCode = AcsCommandResultCodes.Success };

                    // Read settings [and <accessmanager> node if present].
                    XmlDocument settingsDoc = XmlUtilities.LoadXml(settingsXml);
                    // Accepts either a document wrapped in accessmanager, as the settings UI saves
                    // it, or one whose root holds settings/data directly.
                    XmlNode accessmanagerNode = settingsDoc.SelectSingleNode("accessmanager") ?? settingsDoc;

                    XmlNode accessNode = accessmanagerNode.SelectSingleNode("settings/data");
                    _settingsMapping.LoadSettings(accessNode);

                    // When this node is absent, _advancedOptions keeps whatever an earlier call
                    // read into it.
                    accessNode = accessmanagerNode.SelectSingleNode("settings/data/" + _advancedOptions.XmlTag);
                    if ( accessNode != null ) {
                        _advancedOptions.ReadXml(accessNode.OuterXml);
                    }

                    // Act on command.
                    switch ( command ) {
                        case AcsCommands.Unknown:
                            // An unknown command is reported as UnknownError, so it always
                            // returns false.
                            CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                            break;

                        // Add and modify both append a full row with Deleted = false; the CSV does
                        // not distinguish between them.
                        case AcsCommands.AddVisitor:
                        case AcsCommands.ModifyVisitor:
                            _settingsMapping.LoadRecordValues(recordValuesXml, "/recordvalues");
                            AppendCsv(false);
                            break;

                        case AcsCommands.DeleteVisitor:
                        case AcsCommands.DeactivateVisitor:
                            _settingsMapping.LoadRecordValues(recordValuesXml, "/recordvalues");
                            AppendCsv(true);
                            break;

                        case AcsCommands.GetBadgeIdColumnName:
                            // Returns the source field name mapped to CardNumber, not a card
                            // value, so no record values are loaded.
                            CommandResult.ResultText = _settingsMapping.GetRecordField("CardNumber");
                            break;
                    }
                }
            }
            catch ( Exception ex ) {
                // Errors thrown while parsing settings, or rethrown by AppendCsv, end here and
                // turn the result into UnknownError with the exception text.
                ex.HandleException();
                Logger.RecordMessage($"ExecuteCommand exception: {ex.Message}", LogBase.MessageType.Error);

                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                CommandResult.ErrorMessage = ex.Message;
            }
            finally {
                Logger.RecordMessage("ExecuteCommand: End", LogBase.MessageType.Info);
            }

            resultXml = CommandResult.GetResultXml();

            return CommandResult.ResultCode == AcsCommandResultCodes.Success;
            }
        }

        /// <summary>
        /// Creates the Logger and loads its config from the assembly folder only once; the log file
        /// name and temp-folder location are reapplied on each call.
        /// </summary>
        private void InitializeLogger() {
            if ( Logger == null ) {
                Logger = new Logger();
                ((FileLog)Logger.GetLogger()).LoadConfigFile(Path.Combine(SystemUtils.AssemblyDirectory(), ConnectorName + "-config.xml"));
            }

            ((FileLog)Logger.GetLogger()).FileName = ConnectorName + "-connector.log";
            ((FileLog)Logger.GetLogger()).FileLocation = Path.GetTempPath();
        }

        private void AppendCsv(bool isDeleteRecord) {
            try {
                // ImportPath is a literal value entered in the settings UI, not a mapped field;
                // for example, C:\Import gives C:\Import\import.csv.
                string path = _settingsMapping.GetRecordValue("ImportPath");
                string fileName = Path.Combine(path, ImportFileName);
                // Column names are written only when the file does not yet exist, so appended rows
                // share the first row's header. Deleting the file makes the next row start a new
                // header.
                bool isNewFile = !File.Exists(fileName);
                bool writeNames = isNewFile;
                FileMode mode = isNewFile ? FileMode.OpenOrCreate : FileMode.Append;

                using ( FileStream stream = new FileStream(fileName, mode) ) {
                    using ( CsvWriter writer = new CsvWriter(stream, writeNames) ) {
                        DataTable table = SetupTable(isDeleteRecord);
                        AddCsvRecord(writer, table, isDeleteRecord);
                    }
                }

                // Checks for the file again after the streams close, so the log shows (missing) if
                // nothing exists at that path.
                Logger.RecordMessage($"Wrote import file{(File.Exists(fileName) ? string.Empty : " (missing)")}: {fileName}", LogBase.MessageType.Info);
            }
            catch ( Exception ex ) {
                // Rethrows when the shared handler asks for it; otherwise the error is reported
                // through the result, so the command does not count as success.
                bool reThrow = ex.HandleException();
                if ( reThrow ) {
                    throw;
                }

                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                CommandResult.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Only defines the schema, so every row gets the same columns. AddCsvRecord assigns values
        /// by these exact names, so any renaming here must also be made there.
        /// </summary>
        private static DataTable SetupTable(bool isDeleteRecord) {
            var table = new DataTable();
            DataColumn column;
            column = new DataColumn { DataType = Type.GetType("System.DateTime"), ColumnName = "EntryDate" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.Boolean"), ColumnName = "Deleted" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "CardNumber" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "PersonnelType" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "FirstName" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "MiddleName" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "LastName" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "PIN" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.DateTime"), ColumnName = "ActivationDateTime" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.DateTime"), ColumnName = "ExpirationDateTime" };
            table.Columns.Add(column);
            column = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "ClearanceKey" };
            table.Columns.Add(column);
            return table;
        }

        private void AddCsvRecord(CsvWriter csvWriter, DataTable table, bool isDeleteRecord) {
            // Columns left unassigned stay DBNull. A delete row therefore has only EntryDate,
            // Deleted = true and CardNumber filled, and its remaining fields are empty.
            DataRow row = table.NewRow();
            // Local time at which the row is written, not any time taken from the record.
            row["EntryDate"] = DateTime.Now;
            row["Deleted"] = isDeleteRecord;
            row["CardNumber"] = _settingsMapping.GetRecordValue("CardNumber");

            if ( !isDeleteRecord ) {
                row["PersonnelType"] = _settingsMapping.GetRecordValue("PersonnelType");
                row["FirstName"] = _settingsMapping.GetRecordValue("FirstName");
                row["MiddleName"] = _settingsMapping.GetRecordValue("MiddleName");
                row["LastName"] = _settingsMapping.GetRecordValue("LastName");
                row["PIN"] = _settingsMapping.GetRecordValue("PIN");
                // Assigning a string to a DateTime column converts it, so an unparsable date throws
                // and the row is not written.
                row["ActivationDateTime"] = DateValue(_settingsMapping.GetRecordValue("ActivationDateTime"));
                row["ExpirationDateTime"] = DateValue(_settingsMapping.GetRecordValue("ExpirationDateTime"));
                row["ClearanceKey"] = _settingsMapping.GetRecordValue("ClearanceKey");
            }

            csvWriter.WriteLine(row, null);
        }

        /// <summary>
        /// An unmapped or empty date stays DBNull and gives an empty field; a DateTime column
        /// refuses an empty string.
        /// </summary>
        private static object DateValue(string value) {
            return string.IsNullOrEmpty(value) ? (object)DBNull.Value : value;
        }

        #endregion
    }
}
