/*
 * Imports the attendee records of one online event into a table of the linked group-tables
 * database, creating the table or adding columns to it as needed. A single lazily created instance
 * holds the credentials, the chosen event and the target table name between calls. Callers set
 * Email and Password (or call InitializeForSync), load an event, then call ImportAttendeeRecords.
 * That method runs ImportRecordsWorker under a progress window. The worker asks the API for a
 * count, then fetches pages of rows after the highest registration id already stored, turns each
 * page's header into column names, matches the table to them, and inserts the page in one
 * transaction until a page has no data rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Dalladex.Cloud.Api.Models;
using Dalladex.Cloud.Api.Models.Desktop;
using SyneRa.Exceptions;
using Dalladex.Cloud.TaskWizard.Helpers;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Desktop.Wpf.Views;
using Dalladex.UiLocalization;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Cloud.TaskWizard.Controllers
{
    public class ImportEventController
    {
        public EventModel SelectedEventModel { get; set; }
        public List<SelectableEventModel> ListOfEvents { get; set; }
        /// <summary>
        /// Event id set by InitializeForSync and read by the parameterless LoadEvent; zero after
        /// Reset.
        /// </summary>
        private int EventIdForSync { get; set; }
        public string LocalTableName { get; set; }
        public string Email { get; set; }
        public bool SavePassword { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Taken from the progress window's Cancelled flag once RunWorkerThread returns, and
        /// cleared at the start of each import.
        /// </summary>
        public bool ImportCancelled { get; private set; }
        /// <summary>
        /// Counts rows attempted in the current import, including rows whose insert failed and was
        /// only reported; it drives the progress percentage and the "record N of M" text.
        /// </summary>
        public int ImportedRecordsCount { get; private set; }

        // local constants
        const string PrimaryKeyColumnName = "IDNumber";
        /// <summary>
        /// The API's id column is renamed to this, so each row keeps its source registration id
        /// next to the local IDNumber key. The highest stored value is the point that later fetches
        /// resume from.
        /// </summary>
        const string DalladexEventsPrimaryKeyPlaceholderColumnName = "__EventleafRegistrationId";
        public const string DefaultCSharpDateTimeFormat = "MMM dd, yyyy h:mm tt";

        // constructor
        private ImportEventController()
        {
            // Starts the single instance with empty credentials, no event and an empty event list.
            Reset();
        }

        // instance of controller
        private static readonly Lazy<ImportEventController> _instance = new Lazy<ImportEventController>(() => new ImportEventController());
        /// <summary>
        /// Created on first access; every caller of Instance shares the same credentials, event and
        /// table name.
        /// </summary>
        public static ImportEventController Instance { get { return _instance.Value; } }

        /// <summary>
        /// Prepares a fresh wizard run. SavePassword and ImportCancelled keep their values, and any
        /// cursor override is removed so the default cursor shows again.
        /// </summary>
        public void Reset()
        {
            this.SelectedEventModel = null;
            Email = string.Empty;
            Password = string.Empty;
            LocalTableName = string.Empty;
            EventIdForSync = 0;
            LocalTableName = string.Empty;
            ImportedRecordsCount = 0;
            ListOfEvents = new List<SelectableEventModel>();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Sets up a re-sync of a known event. A non-empty localTableName makes
        /// GenerateLocalTableName keep that table instead of deriving a new name.
        /// </summary>
        public void InitializeForSync(int eventId, string localTableName, string email, string password, bool saveCredentials)
        {
            EventIdForSync = eventId;
            LocalTableName = localTableName;
            Email = email;
            Password = password;
            SavePassword = saveCredentials;
        }

        /// <summary>
        /// The result code shows success, missing parameters or a connection error; Data holds the
        /// API's verdict and is false on failure.
        /// </summary>
        public ApiCommandResult<bool> SignIn()
        {
            return DesktopApiClient.AreCredentialsValid(Email, Password);
        }

        public void LoadEvents()
        {
            // Without credentials no call is made and the current list is kept.
            if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
            {
                return;
            }
            // invoke the api to get the events list, store in events list
            var commandResult = DesktopApiClient.GetEvents(Email, Password);
            // On any failure the previous list is left unchanged.
            if (commandResult == null || commandResult.Data == null || commandResult.ResultCode != ResultCodes.Success)
            {
                return;
            }
            // Replaced rather than appended to, so repeated loads don't duplicate events.
            ListOfEvents = new List<SelectableEventModel>();
            foreach (var eventModel in commandResult.Data)
            {
                ListOfEvents.Add(new SelectableEventModel(eventModel));
            }
        }

        public void LoadEvent()
        {
            LoadEvent(EventIdForSync);
        }

        public void LoadEvent(int eventId)
        {
            // Cleared first so that a failed lookup leaves no event from an earlier choice
            // selected.
            SelectedEventModel = null;

            if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
            {
                return;
            }
            // call api to get the selected event
            var commandResult = DesktopApiClient.GetEvent(Email, Password, eventId);
            // On failure SelectedEventModel stays null, which later makes ImportAttendeeRecords
            // return false.
            if (commandResult.ResultCode != ResultCodes.Success)
            {
                return;
            }
            SelectedEventModel = commandResult.Data;
        }

        /// <summary>
        /// Returns false only when the event or credentials are missing or setup throws. A run that
        /// the worker ends early still returns true, and ImportCancelled tells the caller.
        /// </summary>
        public bool ImportAttendeeRecords(Window taskOwner)
        {
            ImportedRecordsCount = 0;
            ImportCancelled = false;

            try
            {
                if (SelectedEventModel == null || string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
                {
                    return false;
                }

                // generate the table name
                GenerateLocalTableName();

                // import the records
                var progressBarWindow =
                    new ProgressBarWindow
                    {
                        Owner = taskOwner,
                        DialogText = "Importing Event Records".Translate(),
                        IsCancellingEnabled = true
                    };

                // ImportRecordsWorker receives the BackgroundWorker as its sender and reports
                // progress to the window through it.
                progressBarWindow.RunWorkerThread(1, ImportRecordsWorker); // long loading process executed in background
                ImportCancelled = progressBarWindow.Cancelled;
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Each failed step sets e.Cancel and returns at once. Pages committed before the failure
        /// stay in the table, and the next run resumes after them.
        /// </summary>
        private void ImportRecordsWorker(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = (BackgroundWorker)sender;

                // Connection info is read once per run and reused for schema checks, resume
                // lookups and inserts.
                var groupTablesConnectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
                var groupTablesDatabase = groupTablesConnectionInfo.CreateDatabase();
                var groupTablesDatabaseName = groupTablesConnectionInfo.DatabaseName;

                // loop until all records are represented

                // insert records into the database as they are retrieved

                int totalRecords = GetNumNewAttendees();
                // -1 means missing state or a failed count request.
                if (totalRecords < 0)
                {
                    // error
                    e.Cancel = true;
                    return;
                }
                var containsMoreRecords = true;
                while (containsMoreRecords && !worker.CancellationPending)
                {
                    // invoke the api to get the data
                    worker.ReportProgress(5 + (int)((((double)(ImportedRecordsCount)) / ((double)(totalRecords))) * 100), "Connecting to Eventleaf Online...".Translate());
                    // Each page starts after the highest registration id already in the table, or
                    // -1 when there is none, so rows committed earlier are not fetched again.
                    var commandResult = DesktopApiClient.GetAttendees(Email,
                        Password,
                        SelectedEventModel.EventId,
                        GetLastRetrievedRecord(groupTablesDatabase, groupTablesDatabaseName));

                    if (commandResult.ResultCode != ResultCodes.Success)
                    {
                        // error
                        e.Cancel = true;
                        return;
                    }

                    // Row 0 is the header of column names; the rows after it hold values in the
                    // same column order.
                    var records = commandResult.Data;
                    if (records.Count < 0)
                    {
                        // error
                        e.Cancel = true;
                        return;
                    }

                    // modify the first row; change the name of the primary key
                    var headerRow = records[0];
                    // The id column is matched regardless of case and renamed, so its values land
                    // in the int registration id column that table creation declares.
                    var primaryKeyIndex = headerRow.FindIndex(x => x.ToLower() == "id");
                    headerRow[primaryKeyIndex] = DalladexEventsPrimaryKeyPlaceholderColumnName;

                    // apply column name sanitation
                    headerRow = SanitizeColumnNames(headerRow);

                    // verify that the local requires sqlServerTable is setup accordingly 
                    if (!VerifyLocalTableSchema(groupTablesDatabase, groupTablesConnectionInfo, headerRow))
                    {
                        // error
                        e.Cancel = true;
                        return;
                    }

                    // remove the header row
                    records.RemoveAt(0);

                    // insert into the database
                    if (!InsertRecords(groupTablesDatabase, groupTablesDatabaseName, headerRow, records, worker, totalRecords))
                    {
                        // error
                        e.Cancel = true;
                        return;
                    }

                    // The header has been removed, so an empty page means the API has no further
                    // rows.
                    containsMoreRecords = (records.Count > 0);
                }

                // A user cancel ends the loop with no error, but it is still reported as a
                // cancelled run.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds the name from the event's letters and digits plus its id. Example: "Spring Gala!"
        /// with id 42 gives SpringGala_42, and a name with no letters or digits gives Event_42.
        /// </summary>
        private void GenerateLocalTableName()
        {
            if (!string.IsNullOrEmpty(LocalTableName))
            {
                // table name already manually specified
                return;
            }

            var eventName = SelectedEventModel.EventName;
            // strip invalid characters
            eventName = new Regex("[^a-zA-Z0-9]").Replace(eventName, string.Empty);
            if (string.IsNullOrEmpty(eventName))
            {
                eventName = "Event";
            }
            LocalTableName = eventName + "_" + SelectedEventModel.EventId;
        }

        /// <summary>
        /// Turns header text into column names. Anything but word characters and underscores is
        /// stripped, empty results become Field, names are cut to 64 characters, and repeats get a
        /// counter. Example: "First Name", "First-Name", "" become FirstName, FirstName1, Field.
        /// Returns null if anything throws.
        /// </summary>
        public static List<string> SanitizeColumnNames(IEnumerable<string> columnNames)
        {
            try
            {
                List<string> sanitizedRecordSet = new List<string>();

                foreach (var columnName in columnNames)
                {
                    var sanitizedName = Regex.Replace(columnName, "[^_\\w\\d]", "");
                    // replace empty names with "Field"
                    if (string.IsNullOrEmpty(sanitizedName))
                    {
                        sanitizedName = "Field";
                    }

                    if (sanitizedName.Length > 64)
                    {
                        // make sure column name is not above the maximum length
                        // according to https://msdn.microsoft.com/enus/library/ms187405.aspx
                        sanitizedName = sanitizedName.Substring(0, 64);
                    }

                    // make sure the column is unique, if not adjust it
                    int i = 0;
                    var uniqueName = sanitizedName;
                    // Repeats are found with List.Contains, which compares names with case.
                    while (sanitizedRecordSet.Contains(uniqueName))
                    {
                        uniqueName = sanitizedName + (++i);
                        if (uniqueName.Length > 64)
                        {
                            // If the suffix would push the name past 64 characters, the base is
                            // shortened to make room; a repeated 64-character name becomes its
                            // first 63 characters plus "1".
                            uniqueName = sanitizedName.Substring(0, (64 - i.ToString().Length)) + i;
                        }
                    }
                    sanitizedRecordSet.Add(uniqueName);
                }
                return sanitizedRecordSet;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }

        /// <summary>
        /// For the first page of a new table, creates the table in the dialect of the database
        /// type. For an existing table, adds only the header columns it lacks. True means the table
        /// can take rows with this header.
        /// </summary>
        private bool VerifyLocalTableSchema(Microsoft.Practices.EnterpriseLibrary.Data.Database groupTablesDatabase, DatabaseConnectionInfo groupTablesConnectionInfo, List<string> columnNames)
        {
            try
            {
                if (columnNames == null || columnNames.Count < 1)
                {
                    // no columns means no data... the API is either broken or there were no records in the event
                    return false;
                }

                var tableSchemaCollection = groupTablesDatabase.ReadSchemaTables(groupTablesConnectionInfo.DatabaseName);
                var isMsAccessDatabase = groupTablesConnectionInfo.DatabaseType == DatabaseType.MsAccess;
                var isMySqlDatabase = groupTablesConnectionInfo.DatabaseType == DatabaseType.MySql;
                var databaseName = groupTablesConnectionInfo.DatabaseName;

                // The table name is matched regardless of case, and a null schema collection
                // counts as no table.
                if (tableSchemaCollection == null || !tableSchemaCollection.Keys.Contains(LocalTableName, StringComparer.OrdinalIgnoreCase))
                {
                    // table does not exist, create it
                    var commandText = isMsAccessDatabase
                        ? GetCreateTableSqlStatementForMsAccess(columnNames)
                        : isMySqlDatabase ? GetCreateTableSqlStatementForMySql(columnNames) : GetCreateTableSqlStatementForSqlServer(columnNames);
                    ExecuteDbNonQuery(groupTablesDatabase, databaseName, commandText);

                    return true;
                }
                else
                {
                    // table already exists, verify the required columns and create the ones that don't exist

                    // check if any of the required columns do not exist
                    var tableSchema = DalladexDatabaseFactory.GetDalladexSchemaColumns(groupTablesConnectionInfo, LocalTableName);
                    if (tableSchema == null)
                    {
                        return false;
                    }
                    // Each header name is looked up lowercased among the schema columns; names not
                    // found are added.
                    var columnsToAdd = columnNames.Where(columnName => !tableSchema.ContainsKey(columnName.ToLower())).ToList();

                    if (columnsToAdd.Count > 0)
                    {
                        // Added columns are 255 characters wide, while columns made at creation
                        // are memo, nvarchar(4000) or text.
                        var commandText = isMySqlDatabase ? GetAlterTableSqlStatementForMySql(columnsToAdd) : GetAlterTableSqlStatement(columnsToAdd, isMsAccessDatabase);
                        ExecuteDbNonQuery(groupTablesDatabase, databaseName, commandText);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Opens a connection for each statement and switches to databaseName when the connection
        /// opened on another database. Schema statements therefore run outside the insert
        /// transaction.
        /// </summary>
        private static void ExecuteDbNonQuery(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string databaseName, string commandText)
        {
            using (DbConnection sqlServerConnection = database.CreateConnection())
            {
                sqlServerConnection.Open();

                // Switch over to the appropriate database
                if (!string.IsNullOrEmpty(databaseName) && !sqlServerConnection.Database.Equals(databaseName, StringComparison.InvariantCulture))
                {
                    sqlServerConnection.ChangeDatabase(databaseName);
                }

                using (var cmd = sqlServerConnection.CreateCommand())
                {
                    cmd.CommandText = commandText;
                    cmd.ExecuteNonQuery();
                }

                sqlServerConnection.Close();
            }
        }

        /// <summary>
        /// Same connection handling as ExecuteDbNonQuery; returns the first column of the first
        /// row, which GetLastRetrievedRecord checks for DBNull.
        /// </summary>
        private static object ExecuteDbScalar(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string databaseName, string commandText)
        {
            using (DbConnection sqlServerConnection = database.CreateConnection())
            {
                sqlServerConnection.Open();

                // Switch over to the appropriate database
                if (!string.IsNullOrEmpty(databaseName)
                    && !sqlServerConnection.Database.Equals(databaseName, StringComparison.InvariantCulture))
                {
                    sqlServerConnection.ChangeDatabase(databaseName);
                }

                object dbResult;
                using (var cmd = sqlServerConnection.CreateCommand())
                {
                    cmd.CommandText = commandText;
                    dbResult = cmd.ExecuteScalar();
                }

                sqlServerConnection.Close();

                return dbResult;
            }
        }

        /// <summary>
        /// Doubles closing brackets so a name stays inside [ ] quoting: a]b becomes a]]b. Null
        /// passes through as null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name?.Replace("]", "]]");
        }

        /// <summary>
        /// Doubles backticks for MySQL quoting: a`b becomes a``b.
        /// </summary>
        private static string EscapeMySqlIdentifier(string name)
        {
            return name?.Replace("`", "``");
        }

        /// <summary>
        /// Example: columns A and B on SQL Server give "ALTER TABLE [T] ADD [A] nvarchar(255), [B]
        /// nvarchar(255)"; the trailing ", " left by the loop is cut off afterwards.
        /// </summary>
        private string GetAlterTableSqlStatement(IEnumerable<string> columnNames, bool isMsAccessDatabase)
        {
            var fieldType = isMsAccessDatabase
                ? "text(255)"
                : "nvarchar(255)";
            
            var commandText = "ALTER TABLE [" + EscapeIdentifier(LocalTableName) + "] ADD ";
            foreach (var columnName in columnNames)
            {
                commandText = commandText + "[" + columnName + "] " + fieldType + ", ";
            }
            commandText = commandText.Substring(0, commandText.Length - 2);
            return commandText;
        }

        /// <summary>
        /// Declares an autonumber IDNumber key and an int registration id first, then a memo column
        /// for every other header name. The placeholder name is skipped because it is already
        /// declared.
        /// </summary>
        private string GetCreateTableSqlStatementForMsAccess(IEnumerable<string> columnNames)
        {
            var commandText = "CREATE TABLE [" + EscapeIdentifier(LocalTableName) + "] ([IDNumber] AUTOINCREMENT NOT NULL, [__EventleafRegistrationId] int";
            foreach (var columnName in columnNames)
            {
                if (string.Compare(columnName, DalladexEventsPrimaryKeyPlaceholderColumnName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    commandText = commandText + ", [" + columnName + "] memo";
                }
            }
            commandText = commandText + ", CONSTRAINT [PK_" + EscapeIdentifier(LocalTableName) + "] PRIMARY KEY ([IDNumber]))";
            return commandText;
        }

        /// <summary>
        /// Same layout for SQL Server: an identity IDNumber with a clustered primary key, and
        /// nvarchar(4000) for each other header column.
        /// </summary>
        private string GetCreateTableSqlStatementForSqlServer(IEnumerable<string> columnNames)
        {
            var commandText = "CREATE TABLE [" + EscapeIdentifier(LocalTableName) + "] ([IDNumber] [int] IDENTITY(1,1) NOT NULL, [__EventleafRegistrationId] [int]";
            foreach (var columnName in columnNames)
            {
                if (string.Compare(columnName, DalladexEventsPrimaryKeyPlaceholderColumnName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    commandText = commandText + ", [" + columnName + "] [nvarchar](4000)";
                }
            }
            commandText = commandText + " CONSTRAINT [PK_" + EscapeIdentifier(LocalTableName) + "] PRIMARY KEY CLUSTERED ([IDNumber] ASC))";
            return commandText;
        }

        /// <summary>
        /// The MySQL forms of the statements above, for group tables on a MySQL server: text columns
        /// from CREATE TABLE, 255 characters wide from ALTER TABLE.
        /// </summary>
        private string GetCreateTableSqlStatementForMySql(IEnumerable<string> columnNames)
        {
            var commandText = "CREATE TABLE `" + EscapeMySqlIdentifier(LocalTableName) + "` (`IDNumber` int NOT NULL AUTO_INCREMENT, `__EventleafRegistrationId` int";
            foreach (var columnName in columnNames)
            {
                if (string.Compare(columnName, DalladexEventsPrimaryKeyPlaceholderColumnName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    commandText = commandText + ", `" + columnName + "` text";
                }
            }
            return commandText + ", PRIMARY KEY (`IDNumber`))";
        }

        /// <summary>
        /// Emits one ADD clause per column, joined by commas: "ALTER TABLE `T` ADD `A`
        /// varchar(255), ADD `B` varchar(255)".
        /// </summary>
        private string GetAlterTableSqlStatementForMySql(IEnumerable<string> columnNames)
        {
            return "ALTER TABLE `" + EscapeMySqlIdentifier(LocalTableName) + "` " + string.Join(", ", columnNames.Select(columnName => "ADD `" + columnName + "` varchar(255)"));
        }

        /// <summary>
        /// The resume point is the highest stored registration id. It is -1 when the table doesn't
        /// exist or has no rows, because MAX then yields NULL. Exceptions reach the caller.
        /// </summary>
        private int GetLastRetrievedRecord(Microsoft.Practices.EnterpriseLibrary.Data.Database groupTablesDatabase, string databaseName)
        {

            // check to see if the table and the index field exist
            try
            {
                var tableSchemaCollection = groupTablesDatabase.ReadSchemaTables(databaseName);
                if (!tableSchemaCollection.Keys.Contains(LocalTableName, StringComparer.OrdinalIgnoreCase))
                {
                    // table does not exist
                    return -1;
                }

                var commandText = "SELECT MAX([__EventleafRegistrationId]) " + "FROM [" + EscapeIdentifier(LocalTableName) + "]";
                // The provider type picks backtick quoting for MySQL; other providers use
                // brackets.
                if (groupTablesDatabase.GetProviderType() == ProviderType.MySql)
                {
                    commandText = "SELECT MAX(`__EventleafRegistrationId`) FROM `" + EscapeMySqlIdentifier(LocalTableName) + "`";
                }
                var dbResult = ExecuteDbScalar(groupTablesDatabase, databaseName, commandText);
                return Convert.IsDBNull(dbResult) ? -1 : Convert.ToInt32(dbResult);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts one page on one connection inside one transaction. A failing row is reported and
        /// skipped, so the commit keeps the rows that succeeded. Zip pairs columns with values by
        /// position and stops at the shorter list, so surplus values are dropped and trailing
        /// columns without values get no pair.
        /// </summary>
        private bool InsertRecords(Microsoft.Practices.EnterpriseLibrary.Data.Database groupTablesDatabase, string databaseName, List<string> columnNames, List<List<string>> records, BackgroundWorker worker, int totalRecords)
        {
            // An empty page needs no connection and counts as success.
            if (records == null || records.Count < 1)
            {
                return true;
            }

            DbTransaction tran = null;
            try
            {
                using (DbConnection sqlServerConnection = groupTablesDatabase.CreateConnection())
                {
                    sqlServerConnection.Open();

                    if (!string.IsNullOrEmpty(databaseName) && !sqlServerConnection.Database.Equals(databaseName, StringComparison.InvariantCulture))
                    {
                        sqlServerConnection.ChangeDatabase(databaseName);
                    }

                    tran = sqlServerConnection.BeginTransaction();

                    var tableSource = new TableSource(groupTablesDatabase, LocalTableName, PrimaryKeyColumnName, databaseName);

               

                    foreach (var record in records)
                    {
                        // On cancel the loop stops, and the rows inserted so far are still
                        // committed below.
                        if (worker.CancellationPending)
                        {
                            break;
                        }
                        worker.ReportProgress(5 + (int) ((((double) (ImportedRecordsCount)) / ((double) (totalRecords))) * 100),
                            "Importing Record <ST> of <ST>".Translate((ImportedRecordsCount + 1).ToString(), totalRecords.ToString()));

                        try
                        {
                            var dataDictionary = columnNames.Zip(record, (columnName, columnData) => new KeyValuePair<string, object>(columnName, columnData));
                            var cmd = tableSource.CreateInsertCommand(new Collection<KeyValuePair<string, object>>(dataDictionary.ToList()));
                            cmd.Connection = sqlServerConnection;
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            ex.HandleException();
                        }

                        ImportedRecordsCount++;
                    }

                    tran.Commit();

                    sqlServerConnection.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            finally
            {
                // Disposed in every case; if an exception came before Commit, disposal ends the
                // transaction without keeping its rows.
                tran?.Dispose();
            }

            return false;
        }

        /// <summary>
        /// Asks the API how many rows lie beyond the current resume point. -1 signals missing state
        /// or any failure, and the worker treats it as an error.
        /// </summary>
        public int GetNumNewAttendees()
        {
            try
            {
                if (SelectedEventModel == null ||
                    string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
                {
                    return -1;
                }

                var groupTablesConnectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
                var groupTablesDatabase = groupTablesConnectionInfo.CreateDatabase();
                var groupTablesDatabaseName = groupTablesConnectionInfo.DatabaseName;
                var commandResult = DesktopApiClient.GetAttendeeCount(Email,
                        Password,
                        SelectedEventModel.EventId,
                        GetLastRetrievedRecord(groupTablesDatabase, groupTablesDatabaseName));
                if (commandResult.ResultCode != ResultCodes.Success)
                {
                    // error
                    return -1;
                }

                return commandResult.Data;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return -1;
            }
        }
    }

}
