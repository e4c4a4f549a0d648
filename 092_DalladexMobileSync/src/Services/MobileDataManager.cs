/*
 * Moves data between the desktop and a connected mobile device through one shared service object.
 * It copies the mobile SQLite databases to and from the device and exports desktop records into a
 * temporary SQLite file. It imports the device's person log entries and customer updates back into
 * the desktop database. Device work goes through MobileDeviceManager, and desktop work through
 * VeldaVioDataManager and CustomerDataManager. Long jobs report progress through
 * SecondaryProgressBarEvent and poll CheckForCancelTaskEvent between records. Imported log entries
 * are flag-checked, inserted, then folded into attendance records by splitting, completing or
 * opening a punch, all on one connection and transaction that is committed once at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Devices;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Dalladex.CardSource;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.ProgressBar;
using Dalladex.CustomerData;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using Dalladex.Imaging;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.UiLocalization;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.MobileSync.Services
{
    using CardSource = Dalladex.VeldaVio.Models.CardSource;
    using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

    /// <summary>
    /// One instance is created on the first call to Instance. Its constructor subscribes to the
    /// device manager's connect and disconnect events, and this class never removes those
    /// subscriptions.
    /// </summary>
    public class MobileDataManager
    {
        /// <summary>
        /// Guards the null check and the construction in CreateInstance, so two threads calling
        /// Instance at once still create only one object.
        /// </summary>
        private static readonly object LockObject = new object();

        private const string DeviceAppConfigName = "App.config";
        public const string DeviceVeldaVioDatabaseName = "mobile-veldavio.sqlite";
        public const string DeviceCustomerDatabaseNameFormat = "mobile-customer-{0}.sqlite";
        public const string DeviceCustomerDatabaseNameTemplate = "mobile-customer.sqlite";
        /// <summary>
        /// Bounds passed to ResizeImage for photos written into the temporary customer database;
        /// GetPhoto passes the height first, then the width.
        /// </summary>
        private const int MaxPhotoWidth = 440;
        private const int MaxPhotoHeight = 200;

        private static MobileDataManager _instance;
        /// <summary>
        /// The card source whose image settings GetPhoto reads, and which
        /// SaveRecordsToTemporaryDatabase hands to the customer row delegate. The two delete
        /// methods set it to the selected card source. It must be set before a customer export that
        /// has byte-array columns, or GetPhoto fails on it.
        /// </summary>
        public CardSourceSettings CurrentCardSource { get; set; }

        /// <summary>
        /// Every call goes through the locked check, so the first call also wires up the device
        /// events.
        /// </summary>
        public static MobileDataManager Instance()
        {
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new MobileDataManager();
                }
            }
        }

        private MobileDataManager()
        {
            // The handlers below re-raise these device events with this object as sender, so UI
            // code only needs to subscribe to this class.
            MobileDeviceManager.Instance().MobileDeviceConnectedEvent += MobileDeviceManagerDeviceConnectedEvent;
            MobileDeviceManager.Instance().MobileDeviceDisconnectedEvent += MobileDeviceManagerDeviceDisconnectedEvent;
        }

        public event EventHandler MobileDeviceConnectedEvent;
        private void OnMobileDeviceConnectedEvent(object sender, EventArgs e)
        {
            MobileDeviceConnectedEvent?.Invoke(sender, e);
        }

        public event EventHandler MobileDeviceDisconnectedEvent;
        private void OnMobileDeviceDisconnectedEvent(object sender, EventArgs e)
        {
            MobileDeviceDisconnectedEvent?.Invoke(sender, e);
        }

        public event SecondaryProgressBarEventHandler SecondaryProgressBarEvent;
        /// <summary>
        /// Carries the item total, the current index, the action and action-specific string
        /// arguments, such as the index and total as invariant-culture text.
        /// </summary>
        protected virtual void OnSecondaryProgressBarEvent(int maxItem, int currentIndex, ETaskActions currentAction, params string[] arguments)
        {
            SecondaryProgressBarEvent?.Invoke(this, new SecondaryProgressBarEventArgs(maxItem, currentIndex, currentAction, arguments));
        }

        public delegate void SecondaryProgressBarEventHandler(object sender, SecondaryProgressBarEventArgs e);

        public event UpdateLogEventHandler UpdateLogEvent;
        /// <summary>
        /// In the methods shown, this is raised only when a log person or attendance insert fails.
        /// </summary>
        protected virtual void OnUpdateLogEvent(string message)
        {
            UpdateLogEvent?.Invoke(message);
        }

        public delegate void UpdateLogEventHandler(string message);

        public event CheckForCancelTaskEventHandler CheckForCancelTaskEvent;
        /// <summary>
        /// With no subscriber the task is never cancelled. With several subscribers, the out value
        /// comes from the last one invoked, as for any multicast delegate with an out parameter.
        /// </summary>
        protected virtual void OnCheckForCancelTaskEvent(out bool cancelTask)
        {
            if (CheckForCancelTaskEvent != null)
            {
                CheckForCancelTaskEvent(out cancelTask);
                return;
            }
            cancelTask = false;
        }

        public delegate void CheckForCancelTaskEventHandler(out bool cancelTask);

        /// <summary>
        /// Exceptions thrown by subscribers are caught here so they do not reach the device
        /// manager's event source. They are rethrown only when HandleException reports that they
        /// must be.
        /// </summary>
        private void MobileDeviceManagerDeviceConnectedEvent(object sender, EventArgs e)
        {
            try
            {
                OnMobileDeviceConnectedEvent(this, e);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        private void MobileDeviceManagerDeviceDisconnectedEvent(object sender, EventArgs e)
        {
            try
            {
                OnMobileDeviceDisconnectedEvent(this, e);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Both checks short-circuit: with no device connected, the file lookup is not attempted
        /// and the result is false.
        /// </summary>
        public bool DoesVeldaVioExistOnDevice()
        {
            return MobileDeviceManager.Instance().IsMobileDeviceConnected &&
                   MobileDeviceManager.Instance().DoesFileExist(SpecialFolder.ApplicationData, DeviceVeldaVioDatabaseName, true);
        }

        /// <summary>
        /// Pushes a local file to the device under the fixed database name in ApplicationData.
        /// Returns false when no device is connected or when the copy reports failure.
        /// </summary>
        public bool CopyVeldaVioToDevice(string localFilePath)
        {
            return MobileDeviceManager.Instance().IsMobileDeviceConnected &&
                   MobileDeviceManager.Instance().CopyFile(SpecialFolder.ApplicationData, DeviceVeldaVioDatabaseName, localFilePath, false, true);
        }

        /// <summary>
        /// With copyTemplate set, the file is read from the device's ProgramFiles folder instead of
        /// ApplicationData, under the same file name.
        /// </summary>
        public bool CopyVeldaVioFromDevice(string localFilePath, bool copyTemplate = false)
        {
            return MobileDeviceManager.Instance().IsMobileDeviceConnected &&
                   MobileDeviceManager.Instance().CopyFile(copyTemplate ? SpecialFolder.ProgramFiles : SpecialFolder.ApplicationData,
                                                           DeviceVeldaVioDatabaseName, localFilePath, true, true);
        }

        /// <summary>
        /// Each card source has its own customer database on the device; for card source 12 the
        /// target name is "mobile-customer-12.sqlite".
        /// </summary>
        public bool CopyCustomerDatabaseToDevice(string localFilePath, int cardSourceId)
        {
            return MobileDeviceManager.Instance().IsMobileDeviceConnected &&
                   MobileDeviceManager.Instance().CopyFile(SpecialFolder.ApplicationData,
                                                           string.Format(DeviceCustomerDatabaseNameFormat, cardSourceId), localFilePath, false, true);
        }

        /// <summary>
        /// Works on a local copy of the device database. A negative cardSourceId reads, and later
        /// deletes, the log person rows of every card source, while zero or more selects one card
        /// source. The ref counts are overwritten by the import; they are left unchanged when the
        /// fetch fails or the task is cancelled before the import starts.
        /// </summary>
        public ResultCodes ImportLogDataFromTemporaryMobileVeldaVio(string localVeldaVioFileName,
                                                                       ref long importedRecordCount,
                                                                       ref long totalRecordCount,
                                                                       int currentUserId,
                                                                       int cardSourceId)
        {
            var logPersonEntries = FetchLogPersonRecordsFromMobileVeldaVio(localVeldaVioFileName, cardSourceId);

            if (logPersonEntries == null)
            {
                return ResultCodes.Failed;
            }

            if (IsTaskCancelled())
            {
                return ResultCodes.Cancelled;
            }

            var returnCode = AddMobileLogPersonEntriesToVeldaVio(logPersonEntries, out importedRecordCount, out totalRecordCount,
                                                                    currentUserId);
            // The local rows are deleted whatever the import returned, including Failed and
            // Cancelled, so entries read once are not read again from this file.
            DeleteLogPersonRecords(localVeldaVioFileName, cardSourceId);

            return returnCode;
        }

        /// <summary>
        /// A negative cardSourceId puts no card source filter on the sync items. The items are
        /// removed from the local file inside UpdateCustomerData, and only after its commit.
        /// </summary>
        public ResultCodes ImportCustomerDataFromMobileDevice(string localVeldaVioFileName,
                                                              ref long importedRecordCount,
                                                              ref long totalRecordCount,
                                                              int cardSourceId)
        {
            var activitySessionSyncItemEntries = FetchActivitySessionSyncItems(localVeldaVioFileName, cardSourceId);

            if (activitySessionSyncItemEntries == null)
            {
                return ResultCodes.Failed;
            }

            if (IsTaskCancelled())
            {
                return ResultCodes.Cancelled;
            }

            var returnCode = UpdateCustomerData(localVeldaVioFileName, activitySessionSyncItemEntries, cardSourceId,
                                                out importedRecordCount, out totalRecordCount);

            return returnCode;
        }

        /// <summary>
        /// Exports desktop rows into a SQLite file inside one transaction. With recordsTable given,
        /// convertRecordDelegate turns each row into that mobile table type, which then inserts it.
        /// Otherwise rows go into the selected card source's customer table through
        /// getCustomerRowDelegate and a built INSERT. A record that throws is reported with
        /// ExportRecordFailed and skipped while the rest still go in. Cancellation or a failed
        /// MoveTo returns before the commit.
        /// </summary>
        public ResultCodes SaveRecordsToTemporaryDatabase(TableRows records,
                                                          IMapsToTable recordsTable,
                                                          ConvertRecordDelegate convertRecordDelegate,
                                                          GetCustomerRowDelegate getCustomerRowDelegate,
                                                          SqliteConnectionInfo sqliteConnectionInfo,
                                                          out long exportedRecordCount,
                                                          out long totalRecordCount)
        {
            exportedRecordCount = 0;
            // Set before any work, so callers get the total even when the method returns early.
            totalRecordCount = records.Count;

            TableSource tableSource;
            string tableName = string.Empty;
            var database = sqliteConnectionInfo.CreateDatabase();

            if (recordsTable != null) // dealing with mobile tables
            {
                tableSource = recordsTable.CreateTableSource(database);
            }
            else // dealing with customer data
            {
                // tableName is filled only on this branch, and only the customer branch below
                // reads it.
                var tableInfo = VeldaVioDataManager.Instance().SelectedCardSource.CustomerDatabaseSettings.TableInfo;
                tableName = tableInfo.TableName;
                var primaryKey = tableInfo.PrimaryKey;
                tableSource = new TableSource(database, tableName, primaryKey) {UseTransaction = true};
            }

            // Declared outside the try so the finally block can dispose it on every exit,
            // including the early returns inside the loop, where it is disposed without a commit.
            DbTransaction transaction = null;

            try
            {
                using (var connection = database.CreateConnection())
                {
                    connection.Open();
                    transaction = connection.BeginTransaction();

                    for (int i = 0; i < records.Count; i++)
                    {
                        try
                        {
                            // Cancellation is polled before each record. Returning here leaves the
                            // transaction uncommitted and skips the ExportDone event.
                            if (IsTaskCancelled())
                            {
                                OnSecondaryProgressBarEvent((int)totalRecordCount, i, ETaskActions.CancelTask);
                                return ResultCodes.Cancelled;
                            }

                            // MoveTo positions records.CurrentRow, which both branches below read.
                            if (!records.MoveTo(i))
                            {
                                return ResultCodes.Failed;
                            }

                            OnSecondaryProgressBarEvent((int)totalRecordCount, i, ETaskActions.ProcessingRecord,
                                                        i.ToString(CultureInfo.InvariantCulture),
                                                        totalRecordCount.ToString(CultureInfo.InvariantCulture));

                            int results;
                            if (recordsTable != null)
                            {
                                // The delegate's result replaces recordsTable, so the next record
                                // is converted from whatever table object this one returned. The
                                // converters shown ignore their second argument and return a fresh
                                // table.
                                recordsTable = convertRecordDelegate(records.CurrentRow, recordsTable);
                                var dataSet = recordsTable.CreateDataSet(tableSource);
                                var insertDataRow = recordsTable.CreateNewRow(dataSet.Tables[0]);
                                var insertCommand = recordsTable.CreateInsertCommand(tableSource, insertDataRow, insertIdColumn: true);
                                // Binds the table's insert command to this method's connection and
                                // transaction, so the row is part of the single commit below.
                                insertCommand.Connection = connection;
                                insertCommand.Transaction = transaction;

                                results = recordsTable.Insert(tableSource, insertCommand, insertDataRow);
                            }
                            else
                            {
                                var currentRow = records.CurrentRow;
                                // The delegate can return null, as GetCustomerRecord does when the
                                // lookup does not give exactly one row. CreateInsertStatement then
                                // throws, and the catch below reports that record.
                                var row = getCustomerRowDelegate(currentRow, CurrentCardSource);
                                var insertCommand = connection.CreateCommand();
                                insertCommand.Connection = connection;
                                insertCommand.Transaction = transaction;
                                insertCommand.CommandType = CommandType.Text;
                                insertCommand.CommandText = CreateInsertStatement(insertCommand, row, tableName);
                                results = insertCommand.ExecuteNonQuery();
                            }

                            // results is the affected row count, so a statement that inserts no
                            // row adds nothing to the exported total.
                            exportedRecordCount += results;
                        }
                        catch (Exception ex)
                        {
                            // The exception message is sent as the second string argument, after
                            // the record index.
                            OnSecondaryProgressBarEvent((int)totalRecordCount, i, ETaskActions.ExportRecordFailed, i.ToString(CultureInfo.InvariantCulture), ex.Message);
                        }
                    }

                    // One commit covers all records inserted in the loop; records skipped by the
                    // catch above are simply absent from the file.
                    transaction.Commit();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // When HandleException reports the error as handled, the method returns Failed
                // instead of throwing.
                if (ex.HandleException())
                {
                    throw;
                }
                return ResultCodes.Failed;
            }
            finally
            {
                transaction?.Dispose();
            }

            // Reached only after the commit. The counts are sent as invariant-culture text, such
            // as "97" of "100" when three records failed.
            OnSecondaryProgressBarEvent((int)totalRecordCount,
                                        (int)totalRecordCount,
                                        ETaskActions.ExportDone,
                                        exportedRecordCount.ToString(CultureInfo.InvariantCulture),
                                        totalRecordCount.ToString(CultureInfo.InvariantCulture));
            return ResultCodes.Success;
        }

        private string CreateInsertStatement(DbCommand command, DataRow currentRow, string tableName)
        {
            var columns = new StringBuilder(1000);
            var values = new StringBuilder(1000);

            foreach (DataColumn column in currentRow.Table.Columns)
            {
                string columnName = column.ColumnName;
                string tableColumn = "[" + columnName + "]";
                string dbParameterName = "@" + columnName.Replace(" ", "");
                var value = currentRow[columnName];

                // Null and DBNull columns are left out of both lists, so the table's own default
                // applies to them.
                if (value == null || value is DBNull)
                {
                    continue;
                }

                // The two builders grow together, one entry per kept column, so the column list
                // and the value list stay aligned.
                if (columns.Length > 0)
                {
                    columns.Append(", ");
                }

                if (values.Length > 0)
                {
                    values.Append(", ");
                }

                var dbParameter = command.CreateParameter();
                dbParameter.ParameterName = dbParameterName;

                // The switch is on the CLR type name. DateTime values are stored as "yyyy-MM-dd
                // HH:mm:ss" text, which drops fractions of a second. Every other non-byte type is
                // stored as its ToString text in the current culture.
                switch (column.DataType.Name)
                {
                    case "DateTime":
                        dbParameter.Value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
                        break;
                    case "Byte[]":
                        // The column's own bytes are not copied: GetPhoto rebuilds the image from
                        // the card source's photo settings and can return null.
                        dbParameter.Value = GetPhoto(currentRow);
                        break;
                    default:
                        dbParameter.Value = value.ToString();
                        break;
                }

                command.Parameters.Add(dbParameter);
                columns.Append(tableColumn);
                values.Append(dbParameterName);
            }

            return $"INSERT INTO {tableName} ({columns}) VALUES({values})";
        }

        /// <summary>
        /// With deleteAllRecords false, only the selected card source is handled; with true, every
        /// card source that has an Id. For each one, its log person, card source and filter rows
        /// are removed from the local file. Returns false only when an exception is handled rather
        /// than rethrown.
        /// </summary>
        public bool DeleteMobileVeldaVioRecords(string localVeldaVioFileName, bool deleteAllRecords)
        {
            try
            {
                var dataManager = VeldaVioDataManager.Instance();
                // Setting CurrentCardSource here also affects later exports, which read it.
                CurrentCardSource = dataManager.SelectedCardSource;
                foreach (var cardSource in dataManager.GetRecordList<CardSourceTable, CardSource>())
                {
                    if (!cardSource.Id.HasValue)
                    {
                        continue;
                    }

                    if (!deleteAllRecords)
                    {
                        if (!cardSource.Id.Equals(CurrentCardSource.Id))
                        {
                            continue;
                        }
                    }

                    int cardSourceId = cardSource.Id.Value;
                    DeleteMobileRecords(localVeldaVioFileName, cardSourceId);
                }

                return true;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Deletes the per-card-source customer database files on the device, and returns false
        /// when no card source matches. With deleteAllRecords false, it returns after the first
        /// matching file. With true, it stops at the first failed delete: for card sources 1, 2 and
        /// 3, a failure on 2 leaves 3 untouched and returns false.
        /// </summary>
        public bool DeleteCustomerRecordsOnDevice(bool deleteAllRecords)
        {
            bool results = false;

            try
            {
                var dataManager = VeldaVioDataManager.Instance();
                CurrentCardSource = dataManager.SelectedCardSource;
                foreach (var cardSource in dataManager.GetRecordList<CardSourceTable, CardSource>())
                {
                    if (!cardSource.Id.HasValue)
                    {
                        continue;
                    }

                    if (!deleteAllRecords)
                    {
                        if (!cardSource.Id.Equals(CurrentCardSource.Id))
                        {
                            continue;
                        }
                    }

                    int cardSourceId = cardSource.Id.Value;
                    string customerFileName = string.Format(DeviceCustomerDatabaseNameFormat, cardSourceId);
                    results = MobileDeviceManager.Instance().DeleteFile(SpecialFolder.ApplicationData, customerFileName, true, true);

                    if (!results || !deleteAllRecords)
                    {
                        return results;
                    }
                }

                return results;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// The log file is deleted first and its result is ignored; the returned value is the
        /// directory delete's result alone. No connection check is made here.
        /// </summary>
        public bool DeleteAllDataOnDevice()
        {
            MobileDeviceManager.Instance().DeleteFile(SpecialFolder.ApplicationData, "dalladex.log", false, true);

            return MobileDeviceManager.Instance().DeleteDirectory(SpecialFolder.ApplicationData,
                                                                                  MobileDeviceManager.Instance().DeviceAppFolderName, true);
        }

        /// <summary>
        /// The app counts as running when "app.lock" is present in the device's ApplicationData
        /// folder.
        /// </summary>
        public bool IsMobileAppRunning()
        {
            if (!MobileDeviceManager.Instance().IsMobileDeviceConnected)
            {
                return false;
            }
            return MobileDeviceManager.Instance().DoesFileExist(SpecialFolder.ApplicationData, "app.lock", false);
        }

        #region Local Methods

        /// <summary>
        /// Builds a FilterTable from an exported row and ignores its second argument. The filter's
        /// Name is taken from the XML payload after ReadXml, not from a column.
        /// </summary>
        public IMapsToTable ConvertRecordToFilterRecord(DataRow recordData, IMapsToTable mapsToTable)
        {
            var record = new FilterTable();

            record.Id = recordData.GetColumnIntValue("Id");
            record.CardSourceId = recordData.GetColumnIntValue("CardSourceId");
            record.FilterData.ReadXml(recordData.GetColumnStringValue("FilterData"));
            record.Name = record.FilterData.Name;

            return record;
        }

        /// <summary>
        /// Same pattern for card sources; here the key column is read as "ID" rather than "Id".
        /// </summary>
        public IMapsToTable ConvertRecordToCardSourceRecord(DataRow recordData, IMapsToTable mapsToTable)
        {
            var record = new CardSourceTable();

            record.Id = recordData.GetColumnIntValue("ID");
            record.Name = recordData.GetColumnStringValue("Name");
            record.Contents = recordData.GetColumnByteArray("Contents");
            record.Document = recordData.GetColumnByteArray("Document");
            record.Visibility = recordData.GetColumnStringValue("Visibility");
            record.LastModified = recordData.GetColumnDateTimeValue("LastModified");

            return record;
        }

        /// <summary>
        /// Returns the customer row only when the lookup gives exactly one match. No match, several
        /// matches, a null input row or no customer data manager all give null.
        /// </summary>
        public DataRow GetCustomerRecord(DataRow currentRow, CardSourceSettings cardSourceInfo)
        {
            var customerDataManager = CustomerDataManager.Create(cardSourceInfo);

            if (currentRow == null || customerDataManager == null)
            {
                return null;
            }

            TableRows customerTableRows = customerDataManager.GetCustomerRecords(currentRow);

            if (customerTableRows.Count != 1) return null;

            var customerRow = customerTableRows.CurrentRow;
            return customerRow;
        }

        /// <summary>
        /// Called once per card source by DeleteMobileVeldaVioRecords; the card source row is
        /// removed along with the log person and filter rows that carry its id.
        /// </summary>
        private void DeleteMobileRecords(string localVeldaVioFileName, int cardSourceId)
        {
            DeleteLogPersonRecords(localVeldaVioFileName, cardSourceId);
            DeleteLogCardSourceRecords(localVeldaVioFileName, cardSourceId);
            DeleteLogFilterRecords(localVeldaVioFileName, cardSourceId);
        }

        /// <summary>
        /// Also called by ImportLogDataFromTemporaryMobileVeldaVio after an import. Each of these
        /// helpers pairs a table type with the one column its card source id is matched on.
        /// </summary>
        internal void DeleteLogPersonRecords(string localVeldaVioFileName, int cardSourceId)
        {
            IMapsToTable logPersonTable = new LogPersonTable();
            var stringCollection = new List<string>() {"CardSourceID"};
            DeleteMobileRecords(logPersonTable, stringCollection, localVeldaVioFileName, cardSourceId);
        }

        private void DeleteLogFilterRecords(string localVeldaVioFileName, int cardSourceId)
        {
            IMapsToTable filterTable = new FilterTable();
            var stringCollection = new List<string>() {"CardSourceId"};
            DeleteMobileRecords(filterTable, stringCollection, localVeldaVioFileName, cardSourceId);
        }

        private void DeleteLogCardSourceRecords(string localVeldaVioFileName, int cardSourceId)
        {
            IMapsToTable cardSourceTable = new CardSourceTable();
            // The card source table is matched on ID, so DeleteMobileRecords has to put the id
            // into this table object's Id rather than a CardSourceId.
            var stringCollection = new List<string>() {"ID"};
            DeleteMobileRecords(cardSourceTable, stringCollection, localVeldaVioFileName, cardSourceId);
        }

        private void DeleteActivitySessionSyncItemRecords(string localVeldaVioFileName, int cardSourceId)
        {
            IMapsToTable recordsTable = new ActivitySessionSyncItemTable();
            var propertyList = new List<string>() {"CardSourceId"};
            DeleteMobileRecords(recordsTable, propertyList, localVeldaVioFileName, cardSourceId);
        }

        /// <summary>
        /// Central delete for the local file; a missing or empty file name does nothing. A
        /// cardSourceId of zero or more is written into the table object, then rows whose listed
        /// columns equal it are deleted. A negative id deletes every row of the table.
        /// </summary>
        private void DeleteMobileRecords(IMapsToTable recordsTable, List<string> stringCollection, string veldaVioFileName, int cardSourceId)
        {
            if (string.IsNullOrEmpty(veldaVioFileName) || !File.Exists(veldaVioFileName))
            {
                return;
            }

            var connectionInfo = new SqliteConnectionInfo {DataSource = veldaVioFileName};
            var database = connectionInfo.CreateDatabase();

            if (cardSourceId > -1)
            {
                // ICardSourceRelation is tested first, so a table implementing both interfaces
                // gets CardSourceId set, not Id. A table with neither throws InvalidCastException,
                // which reaches the callers' catch blocks.
                if (recordsTable is ICardSourceRelation)
                {
                    ((ICardSourceRelation)recordsTable).CardSourceId = cardSourceId;
                }
                else if (recordsTable is IHasId)
                {
                    ((IHasId)recordsTable).Id = cardSourceId;
                }
                else
                {
                    throw new InvalidCastException(recordsTable.ToString());
                }
                recordsTable.Delete(database, null, null, matchColumns: stringCollection, exactMatch: true);
            }
            else
            {
                recordsTable.DeleteAll(database, true);
            }
        }

        /// <summary>
        /// Zero or more filters on CardSourceID, while a negative id reads every log person row.
        /// The caller treats a null result as failure.
        /// </summary>
        private Collection<IMapsToTable> FetchLogPersonRecordsFromMobileVeldaVio(string localMobileVeldaVioPath, int syncLogForCardSourceId)
        {
            var connectionInfo = new SqliteConnectionInfo {DataSource = localMobileVeldaVioPath};
            var database = connectionInfo.CreateDatabase();
            var mobileLogPersonTable = new LogPersonTable();
            if (syncLogForCardSourceId > -1)
            {
                mobileLogPersonTable.CardSourceId = syncLogForCardSourceId;
                return mobileLogPersonTable.ReadRecords(database, new List<string>() {"CardSourceID"});
            }

            return mobileLogPersonTable.ReadRecords(database);
        }

        private Collection<IMapsToTable> FetchActivitySessionSyncItems(string localMobileVeldaVioPath, int syncLogForCardSourceId)
        {
            var connectionInfo = new SqliteConnectionInfo {DataSource = localMobileVeldaVioPath};
            var database = connectionInfo.CreateDatabase();
            var mobileActivitySessionSyncItemTable = new ActivitySessionSyncItemTable();
            // With a negative id the list stays empty, so no column is passed as a filter.
            var propertyList = new List<string>();
            if (syncLogForCardSourceId > -1)
            {
                mobileActivitySessionSyncItemTable.CardSourceId = syncLogForCardSourceId;
                propertyList.Add("CardSourceId");
            }
            return mobileActivitySessionSyncItemTable.ReadRecords(database, propertyList, exactMatch: true);
        }

        /// <summary>
        /// Inserts the device log entries on one connection and transaction opened through
        /// VeldaVioDataManager, which the helper methods reach through its Connection and
        /// Transaction properties. For each entry, the user id is replaced and the flag is checked
        /// against stored entries. The entry is then inserted, and only if that succeeds is
        /// attendance updated. The transaction is committed once, after the last entry.
        /// </summary>
        private ResultCodes AddMobileLogPersonEntriesToVeldaVio(Collection<IMapsToTable> logPersonEntries, out long importedRecordCount, out long totalRecordCount,
                                                                   int currentUserId)
        {
            int recordsProcessed = 0;
            totalRecordCount = logPersonEntries.Count;
            importedRecordCount = 0;

            var database = VeldaVioDataManager.Instance().Database;

            try
            {
                // ImportStarted is sent even for an empty list. With no entries, only the
                // ImportDone event in the finally block follows.
                OnSecondaryProgressBarEvent(Convert.ToInt32(totalRecordCount), recordsProcessed, ETaskActions.ImportStarted);

                if (totalRecordCount > 0)
                {
                    var veldaVioDataManager = VeldaVioDataManager.Instance();

                    // The table sources and datasets are created once and reused for every entry;
                    // each insert builds its row against the same dataset table.
                    new LogPersonTable().GetTableSourceAndDataSetForInsert(veldaVioDataManager.Database, out var logPersonTableSource, out var logPersonDataSet);
                    new LogAttendanceTable().GetTableSourceAndDataSetForInsert(veldaVioDataManager.Database,
                                                                               out var logAttendanceTableSource, out var logAttendanceDataSet);

                    using (veldaVioDataManager.CreateConnection())
                    {
                        foreach (var logPersonEntry in logPersonEntries.Cast<LogPersonTable>())
                        {
                            // Counting starts at 1 here, so the first entry reports index 1,
                            // unlike the zero-based index in the export.
                            recordsProcessed += 1;
                            OnSecondaryProgressBarEvent((int)totalRecordCount, recordsProcessed, ETaskActions.ProcessingRecord,
                                                        recordsProcessed.ToString(CultureInfo.InvariantCulture), totalRecordCount.ToString(CultureInfo.InvariantCulture));
                            logPersonEntry.UserId = currentUserId;
                            // Runs before the insert because it can change this entry's FlagId to
                            // 1.
                            ValidateLogEntryFlagId(logPersonTableSource, logPersonEntry);

                            if (AddEntryToLogPerson(logPersonTableSource, logPersonDataSet, logPersonEntry))
                            {
                                importedRecordCount += 1;
                                CreateOrModifyLogAttendanceRecord(logAttendanceTableSource, logAttendanceDataSet, logPersonEntry);
                            }

                            // Checked after the entry has been processed; the return skips the
                            // Commit below.
                            if (IsTaskCancelled())
                            {
                                OnSecondaryProgressBarEvent(Convert.ToInt32(totalRecordCount), recordsProcessed, ETaskActions.CancelTask);
                                return ResultCodes.Cancelled;
                            }
                        }

                        veldaVioDataManager.Transaction.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Adds the connection string, without credentials, to the exception before it is
                // handled or rethrown.
                ex.AddExtendedProperty("database.ConnectionString", database.ConnectionStringWithoutCredentials);

                if (ex.HandleException())
                {
                    throw;
                }
                return ResultCodes.Failed;
            }
            finally
            {
                // Runs on every exit, so ImportDone follows CancelTask on cancel and also follows
                // a failure, reporting the count reached so far.
                OnSecondaryProgressBarEvent((int)totalRecordCount, (int)totalRecordCount, ETaskActions.ImportDone,
                                            importedRecordCount.ToString(CultureInfo.InvariantCulture), totalRecordCount.ToString(CultureInfo.InvariantCulture));
            }
            return ResultCodes.Success;
        }


        /// <summary>
        /// Applies each sync item to the customer database in one transaction through
        /// CustomerDataManager. The first item that fails to update returns Failed before the
        /// commit and leaves the local sync items in place. After the commit, the items are deleted
        /// from the local file. Cancellation is checked only then, so Cancelled is returned after
        /// the updates have already been committed.
        /// </summary>
        private ResultCodes UpdateCustomerData(string localMobileVeldaVioPath, Collection<IMapsToTable> sessionSyncItemEntries,
                                               int cardSourceId, out long importedRecordCount, out long totalRecordCount)
        {
            int recordsProcessed = 0;
            totalRecordCount = sessionSyncItemEntries.Count;
            importedRecordCount = 0;

            var veldaVioDataManager = VeldaVioDataManager.Instance();

            var database = veldaVioDataManager.Database;

            try
            {
                OnSecondaryProgressBarEvent(Convert.ToInt32(totalRecordCount), recordsProcessed, ETaskActions.ImportStarted);

                if (totalRecordCount > 0)
                {
                    // Uses the currently selected card source; the cardSourceId argument only
                    // picks which local rows are deleted.
                    var cardSource = veldaVioDataManager.SelectedCardSource;
                    var customerManager = CustomerDataManager.Create(cardSource);
                    var primaryKey = cardSource.CustomerDatabaseSettings.TableInfo.PrimaryKey;

                    using (customerManager.CreateConnection())
                    {
                        foreach (var entry in sessionSyncItemEntries.Cast<ActivitySessionSyncItemTable>())
                        {
                            recordsProcessed += 1;
                            OnSecondaryProgressBarEvent((int)totalRecordCount, recordsProcessed, ETaskActions.ProcessingRecord,
                                                        recordsProcessed.ToString(CultureInfo.InvariantCulture),
                                                        totalRecordCount.ToString(CultureInfo.InvariantCulture));

                            var result = customerManager.UpdateCustomerRecordWithManualUpdateData(primaryKey, entry);

                            if (!result)
                            {
                                return ResultCodes.Failed;
                            }
                        }

                        customerManager.Transaction.Commit();
                    }

                    DeleteActivitySessionSyncItemRecords(localMobileVeldaVioPath, cardSourceId);

                    if (IsTaskCancelled())
                    {
                        OnSecondaryProgressBarEvent(Convert.ToInt32(totalRecordCount), recordsProcessed, ETaskActions.CancelTask);
                        return ResultCodes.Cancelled;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return ResultCodes.Failed;
            }
            finally
            {
                // As in the log import, ImportDone is sent on every exit, including failure and
                // cancel.
                OnSecondaryProgressBarEvent((int)totalRecordCount, (int)totalRecordCount, ETaskActions.ImportDone,
                                            importedRecordCount.ToString(CultureInfo.InvariantCulture), totalRecordCount.ToString(CultureInfo.InvariantCulture));
            }

            return ResultCodes.Success;
        }

        /// <summary>
        /// Checks an incoming entry against a stored entry for the same card holder and card source
        /// whose FlagId is 2, or failing that 3. Afterwards, of the two, the one with the later
        /// DateOfEvent keeps its flag and the other gets FlagId 1; on equal dates the stored one
        /// gets 1. Example: with a stored 2 at 09:00, an incoming entry at 08:00 gets 1, while one
        /// at 10:00 sets the stored row to 1.
        /// </summary>
        private void ValidateLogEntryFlagId(TableSource tableSource, LogPersonTable logPersonTable)
        {
            try
            {
                if (((LogPerson)logPersonTable).FlagId == 1)
                {
                    return;
                }

                var existingRecord = new LogPersonTable {CardHolderId = ((LogPerson)logPersonTable).CardHolderId, CardSourceId = ((LogPerson)logPersonTable).CardSourceId, FlagId = 2};
                var dataManager = VeldaVioDataManager.Instance();
                // Reads go through the import's connection and transaction, so they also see
                // entries inserted earlier in the same import.
                bool recordExists = existingRecord.Read(tableSource, new List<string> {"CardHolderID", "CardSourceID", "FlagID"}, exactMatch: true,
                                                        connection: dataManager.Connection, transaction: dataManager.Transaction);

                if (!recordExists)
                {
                    existingRecord.FlagId = 3;
                    recordExists = existingRecord.Read(tableSource, new List<string> {"CardHolderID", "CardSourceID", "FlagID"}, exactMatch: true,
                                                       connection: dataManager.Connection, transaction: dataManager.Transaction);
                }

                if (!recordExists)
                {
                    return;
                }

                if (existingRecord.DateOfEvent > logPersonTable.DateOfEvent)
                {
                    logPersonTable.FlagId = 1;
                    return;
                }

                existingRecord.FlagId = 1;
                var stringCollection = new List<string>() {"ID"};
                var propertyCollection = new List<KeyValuePair<string, object>> {new KeyValuePair<string, object>("FlagID", existingRecord.FlagId)};
                // Only FlagID is written, matched on the stored record's ID.
                var command = existingRecord.CreateUpdateCommand(tableSource, propertyCollection, stringCollection, true);

                if (propertyCollection.Count == 0)
                {
                    return;
                }

                command.Connection = dataManager.Connection;
                command.Transaction = dataManager.Transaction;
                existingRecord.Update(tableSource, command);
            }
            catch (EntityCommandExecutionException)
            {
                throw;
            }
            catch (EntityException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Folds one imported log entry into the attendance table. Action ids 4, 6 and 8 count as
        /// check-ins, 5 and 7 as check-outs, and any other action is ignored. The steps run in
        /// order and the first that reports success ends the work. First a complete punch spanning
        /// the event is split, then the nearest open punch is completed. Then the work stops if an
        /// identical open punch exists; otherwise a new open punch is inserted.
        /// </summary>
        private void CreateOrModifyLogAttendanceRecord(TableSource tableSource, DataSet dataSet, LogPersonTable logPersonEntry)
        {
            try
            {
                if (logPersonEntry == null || tableSource == null || dataSet == null)
                {
                    return;
                }

                if (logPersonEntry.ActionId != 4 && logPersonEntry.ActionId != 5
                                                 && logPersonEntry.ActionId != 6 && logPersonEntry.ActionId != 8
                                                 && logPersonEntry.ActionId != 7)
                {
                    return;
                }

                bool isPersonLogActionCheckIn = logPersonEntry.ActionId == 4 ||
                                                logPersonEntry.ActionId == 6 ||
                                                logPersonEntry.ActionId == 8;

                if (SplitExistingLogAttendanceRecord(tableSource, dataSet, logPersonEntry, isPersonLogActionCheckIn))
                {
                    return;
                }

                if (CompleteNearestIncompleteAttendanceLog(tableSource, logPersonEntry, isPersonLogActionCheckIn))
                {
                    return;
                }

                // Keeps the new open punch below from duplicating one with the same card holder,
                // card source and time.
                if (DoesIncompleteAttendanceLogExistForData(tableSource, logPersonEntry, isPersonLogActionCheckIn))
                {
                    return;
                }
                
                var logAttendanceEntry = BuildLogAttendanceEntryFromLogPersonEntry(logPersonEntry, isPersonLogActionCheckIn);

                AddEntryToLogAttendance(tableSource, dataSet, logAttendanceEntry);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Looks among the card holder's attendance records for a complete punch containing the
        /// event, using the first match in read order. A check-in matches DateIn &lt;= event &lt;
        /// DateOut; a check-out matches DateIn &lt;= event &lt;= DateOut. For an 08:00–17:00 punch,
        /// a check-in at 12:00 makes it 12:00–17:00 with 5 hours and adds an open punch with DateIn
        /// 08:00. A check-out at 12:00 makes it 08:00–12:00 with 4 hours and adds a punch with only
        /// DateOut 17:00.
        /// </summary>
        private bool SplitExistingLogAttendanceRecord(TableSource tableSource, DataSet dataSet, LogPersonTable logPersonEntry, bool isPersonLogActionCheckIn)
        {
            try
            {
                LogAttendanceTable timePunchToBeSplit = null;
                var existingLogEntries = ReadLogAttendanceRecords(tableSource, new LogAttendanceTable {CardHolderId = ((LogPerson)logPersonEntry).CardHolderId, CardSourceId = ((LogPerson)logPersonEntry).CardSourceId});

                if (isPersonLogActionCheckIn)
                {
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().Where(record => record.DateIn != null && record.DateOut != null && record.DateIn <= logPersonEntry.DateOfEvent && record.DateOut > logPersonEntry.DateOfEvent))
                    {
                        timePunchToBeSplit = record;
                        break;
                    }
                }
                else
                {
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().Where(record => record.DateIn != null && record.DateOut != null && record.DateIn <= logPersonEntry.DateOfEvent && record.DateOut >= logPersonEntry.DateOfEvent))
                    {
                        timePunchToBeSplit = record;
                        break;
                    }
                }

                if (timePunchToBeSplit == null)
                {
                    return false;
                }

                // An event on the punch's own boundary, a check-in at its DateIn or a check-out at
                // its DateOut, changes nothing but still counts as handled, so no new punch is
                // created.
                if ((isPersonLogActionCheckIn && logPersonEntry.DateOfEvent == timePunchToBeSplit.DateIn) ||
                    (!isPersonLogActionCheckIn && logPersonEntry.DateOfEvent == timePunchToBeSplit.DateOut))
                {
                    return true; // Nothing to do in this case
                }

                // The copy keeps the original times and report fields; one of its times is cleared
                // below so it becomes the open half. Its HoursWorked is left unset.
                var newLogDataAddedBeforeSplit = new LogAttendanceTable
                {
                    CardHolderId = timePunchToBeSplit.CardHolderId,
                    CardSourceId = timePunchToBeSplit.CardSourceId,
                    DateIn = timePunchToBeSplit.DateIn,
                    DateOut = timePunchToBeSplit.DateOut,
                    ReportField1 = timePunchToBeSplit.ReportField1,
                    ReportField2 = timePunchToBeSplit.ReportField2,
                    ReportField3 = timePunchToBeSplit.ReportField3,
                    ReportField4 = timePunchToBeSplit.ReportField4,
                    ReportField5 = timePunchToBeSplit.ReportField5,
                    ReportField6 = timePunchToBeSplit.ReportField6,
                    ReportField7 = timePunchToBeSplit.ReportField7,
                    ReportField8 = timePunchToBeSplit.ReportField8
                };

                if (isPersonLogActionCheckIn)
                {
                    timePunchToBeSplit.DateIn = logPersonEntry.DateOfEvent;
                    timePunchToBeSplit.HoursWorked =
                        CalculateHoursWorked(Convert.ToDateTime(logPersonEntry.DateOfEvent), Convert.ToDateTime(timePunchToBeSplit.DateOut));
                    newLogDataAddedBeforeSplit.DateOut = null;
                }
                else
                {
                    timePunchToBeSplit.DateOut = logPersonEntry.DateOfEvent;
                    timePunchToBeSplit.HoursWorked =
                        CalculateHoursWorked(Convert.ToDateTime(timePunchToBeSplit.DateIn), Convert.ToDateTime(logPersonEntry.DateOfEvent));
                    newLogDataAddedBeforeSplit.DateIn = null;
                }

                // The shortened punch is written back, then the other half is inserted; the result
                // of that insert is what the caller sees.
                UpdateLogAttendanceRecord(tableSource, timePunchToBeSplit);
                return AddEntryToLogAttendance(tableSource, dataSet, newLogDataAddedBeforeSplit);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Completes an open punch near the event. A check-in takes the earliest punch with only a
        /// DateOut, after the event and less than 7 days later. A check-out takes the latest punch
        /// with only a DateIn, before the event and less than 7 days earlier. Example: an open
        /// punch in on a Monday at 08:00 plus a check-out that day at 16:30 sets DateOut to 16:30
        /// and HoursWorked to 8.5. The limits are strict, so exactly 7 days apart does not match.
        /// </summary>
        private bool CompleteNearestIncompleteAttendanceLog(TableSource tableSource, LogPersonTable logPersonEntry, bool isPersonLogActionCheckIn)
        {
            try
            {
                LogAttendanceTable incompleteAttendanceLog = null;
                var referenceData = new LogAttendanceTable {CardHolderId = ((LogPerson)logPersonEntry).CardHolderId, CardSourceId = ((LogPerson)logPersonEntry).CardSourceId};
                var existingLogEntries = ReadLogAttendanceRecords(tableSource, referenceData);
                var personLogDateOfEvent = Convert.ToDateTime(logPersonEntry.DateOfEvent);

                if (isPersonLogActionCheckIn)
                {
                    var dateOutLimit = personLogDateOfEvent.AddDays(7);
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().OrderBy(
                        record => record.DateOut).Where(
                            record => record.DateIn == null && record.DateOut != null &&
                                      record.DateOut > logPersonEntry.DateOfEvent &&
                                      record.DateOut < dateOutLimit))
                    {
                        incompleteAttendanceLog = record;
                        break;
                    }
                }
                else
                {
                    var dateInLimit = personLogDateOfEvent.AddDays(-7);
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().OrderByDescending(
                        record => record.DateIn).Where(
                            record => record.DateIn != null && record.DateOut == null &&
                                      record.DateIn < logPersonEntry.DateOfEvent &&
                                      record.DateIn > dateInLimit))
                    {
                        incompleteAttendanceLog = record;
                        break;
                    }
                }

                if (incompleteAttendanceLog == null)
                {
                    return false;
                }

                double hoursWorked;

                if (isPersonLogActionCheckIn)
                {
                    if (incompleteAttendanceLog.DateIn != null)
                    {
                        return false;
                    }
                    hoursWorked = CalculateHoursWorked(personLogDateOfEvent, Convert.ToDateTime(incompleteAttendanceLog.DateOut));
                    incompleteAttendanceLog.DateIn = personLogDateOfEvent;
                    
                }
                else
                {
                    if (incompleteAttendanceLog.DateOut != null)
                    {
                        return false;
                    }
                    hoursWorked = CalculateHoursWorked(Convert.ToDateTime(incompleteAttendanceLog.DateIn), personLogDateOfEvent);
                    incompleteAttendanceLog.DateOut = personLogDateOfEvent;
                }
                incompleteAttendanceLog.HoursWorked = hoursWorked;

                // True only when the update changed at least one row; otherwise
                // CreateOrModifyLogAttendanceRecord goes on to its next step.
                return UpdateLogAttendanceRecord(tableSource, incompleteAttendanceLog) > 0;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads inside the import's transaction with all four columns as exact-match keys,
        /// including the time that is null.
        /// </summary>
        private bool DoesIncompleteAttendanceLogExistForData(TableSource tableSource, LogPersonTable logPersonEntry, bool isPersonLogActionCheckIn)
        {
            try
            {
                if (tableSource == null || logPersonEntry == null)
                {
                    return false;
                }

                var incompleteLogData = new LogAttendanceTable
                {
                    CardHolderId = logPersonEntry.CardHolderId,
                    CardSourceId = logPersonEntry.CardSourceId,
                    DateIn = isPersonLogActionCheckIn ? logPersonEntry.DateOfEvent : null,
                    DateOut = isPersonLogActionCheckIn ? null : logPersonEntry.DateOfEvent
                };

                var dataManager = VeldaVioDataManager.Instance();
                return incompleteLogData.Read(tableSource, new List<string> {"CardHolderID", "CardSourceID", "DateIn", "DateOut"},
                                              true, dataManager.Connection, dataManager.Transaction);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Same flag rule as the TableSource overload, but the reads go straight through the
        /// Database object rather than the import's connection and transaction, and the stored
        /// record is written with a plain Update.
        /// </summary>
        private void ValidateLogEntryFlagId(Database database, LogPersonTable logEntry)
        {
            try
            {
                if (((LogPerson)logEntry).FlagId == 1)
                {
                    return;
                }

                var logRepeatEntry = new LogPersonTable {CardHolderId = ((LogPerson)logEntry).CardHolderId, CardSourceId = ((LogPerson)logEntry).CardSourceId, FlagId = 2};

                bool readLogResults = logRepeatEntry.Read(database, new List<string> {"CardHolderID", "CardSourceID", "FlagID"});

                if (readLogResults == false)
                {
                    logRepeatEntry.FlagId = 3;
                    readLogResults = logRepeatEntry.Read(database, new List<string> {"CardHolderID", "CardSourceID", "FlagID"});
                }

                if (readLogResults == false)
                {
                    return;
                }

                if (logRepeatEntry.DateOfEvent > logEntry.DateOfEvent)
                {
                    logEntry.FlagId = 1;
                    return;
                }

                logRepeatEntry.FlagId = 1;
                logRepeatEntry.Update(database);
            }
            catch (EntityCommandExecutionException)
            {
                throw;
            }
            catch (EntityException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same step order as the TableSource overload, calling the Database overloads below.
        /// </summary>
        private void CreateOrModifyLogAttendanceRecord(Database database, LogPersonTable logPersonEntry)
        {
            try
            {
                if (database == null || logPersonEntry == null)
                {
                    return;
                }

                if (logPersonEntry.ActionId != 4 && logPersonEntry.ActionId != 5
                                                 && logPersonEntry.ActionId != 6 && logPersonEntry.ActionId != 8
                                                 && logPersonEntry.ActionId != 7)
                {
                    return;
                }

                bool isPersonLogActionCheckIn = logPersonEntry.ActionId == 4 ||
                                                logPersonEntry.ActionId == 6 ||
                                                logPersonEntry.ActionId == 8;

                if (SplitExistingLogAttendanceRecord(database, logPersonEntry, isPersonLogActionCheckIn))
                {
                    return;
                }

                if (CompleteNearestIncompleteAttendanceLog(database, logPersonEntry, isPersonLogActionCheckIn))
                {
                    return;
                }

                if (DoesIncompleteAttendanceLogExistForData(database, logPersonEntry, isPersonLogActionCheckIn))
                {
                    return;
                }

                var logAttendanceEntry = BuildLogAttendanceEntryFromLogPersonEntry(logPersonEntry, isPersonLogActionCheckIn);

                AddEntryToLogAttendance(database, logAttendanceEntry);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same search and boundary rule as the TableSource overload; the result here is that of
        /// inserting the other half into the database.
        /// </summary>
        private bool SplitExistingLogAttendanceRecord(Database database, LogPersonTable logPersonEntry, bool isPersonLogActionCheckIn)
        {
            try
            {
                LogAttendanceTable timePunchToBeSplit = null;
                var existingLogEntries = new LogAttendanceTable {CardHolderId = ((LogPerson)logPersonEntry).CardHolderId, CardSourceId = ((LogPerson)logPersonEntry).CardSourceId}.ReadRecords(database, new List<string> {"CardHolderID", "CardSourceID"});

                if (isPersonLogActionCheckIn)
                {
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().Where(record => record.DateIn != null && record.DateOut != null && record.DateIn <= logPersonEntry.DateOfEvent && record.DateOut > logPersonEntry.DateOfEvent))
                    {
                        timePunchToBeSplit = record;
                        break;
                    }
                }
                else
                {
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().Where(record => record.DateIn != null && record.DateOut != null && record.DateIn <= logPersonEntry.DateOfEvent && record.DateOut >= logPersonEntry.DateOfEvent))
                    {
                        timePunchToBeSplit = record;
                        break;
                    }
                }

                if (timePunchToBeSplit == null)
                {
                    return false;
                }

                if ((isPersonLogActionCheckIn && logPersonEntry.DateOfEvent == timePunchToBeSplit.DateIn) ||
                    (!isPersonLogActionCheckIn && logPersonEntry.DateOfEvent == timePunchToBeSplit.DateOut))
                {
                    return true; // Nothing to do in this case
                }

                var newLogDataAddedBeforeSplit = new LogAttendanceTable
                {
                    CardHolderId = timePunchToBeSplit.CardHolderId,
                    CardSourceId = timePunchToBeSplit.CardSourceId,
                    DateIn = timePunchToBeSplit.DateIn,
                    DateOut = timePunchToBeSplit.DateOut,
                    ReportField1 = timePunchToBeSplit.ReportField1,
                    ReportField2 = timePunchToBeSplit.ReportField2,
                    ReportField3 = timePunchToBeSplit.ReportField3,
                    ReportField4 = timePunchToBeSplit.ReportField4,
                    ReportField5 = timePunchToBeSplit.ReportField5,
                    ReportField6 = timePunchToBeSplit.ReportField6,
                    ReportField7 = timePunchToBeSplit.ReportField7,
                    ReportField8 = timePunchToBeSplit.ReportField8
                };

                if (isPersonLogActionCheckIn)
                {
                    timePunchToBeSplit.DateIn = logPersonEntry.DateOfEvent;
                    timePunchToBeSplit.HoursWorked =
                        CalculateHoursWorked(Convert.ToDateTime(logPersonEntry.DateOfEvent), Convert.ToDateTime(timePunchToBeSplit.DateOut));
                    newLogDataAddedBeforeSplit.DateOut = null;
                }
                else
                {
                    timePunchToBeSplit.DateOut = logPersonEntry.DateOfEvent;
                    timePunchToBeSplit.HoursWorked =
                        CalculateHoursWorked(Convert.ToDateTime(timePunchToBeSplit.DateIn), Convert.ToDateTime(logPersonEntry.DateOfEvent));
                    newLogDataAddedBeforeSplit.DateIn = null;
                }

                return AddEntryToLogAttendance(database, newLogDataAddedBeforeSplit);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Picks a record from the card holder's attendance rows by the date filters below and
        /// writes it back through Update(database). Returns true only when a row changed.
        /// </summary>
        private bool CompleteNearestIncompleteAttendanceLog(Database database, LogPersonTable logPersonEntry, bool isPersonLogActionCheckIn)
        {
            try
            {
                LogAttendanceTable incompleteAttendanceLog = null;
                var referenceData = new LogAttendanceTable {CardHolderId = ((LogPerson)logPersonEntry).CardHolderId, CardSourceId = ((LogPerson)logPersonEntry).CardSourceId};
                var existingLogEntries = referenceData.ReadRecords(database, new List<string> {"CardHolderID", "CardSourceID"});
                var personLogDateOfEvent = Convert.ToDateTime(logPersonEntry.DateOfEvent);

                if (isPersonLogActionCheckIn)
                {
                    var dateOutLimit = personLogDateOfEvent.AddDays(7);
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().OrderBy(
                        record => record.DateOut).Where(
                            record => record.DateIn != null && record.DateOut != null &&
                                      record.DateOut > logPersonEntry.DateOfEvent &&
                                      record.DateOut < dateOutLimit))
                    {
                        incompleteAttendanceLog = record;
                        break;
                    }
                }
                else
                {
                    var dateInLimit = personLogDateOfEvent.AddDays(-7);
                    foreach (var record in existingLogEntries.Cast<LogAttendanceTable>().OrderBy(
                        record => record.DateIn).Where(
                            record => record.DateIn != null && record.DateOut != null &&
                                      record.DateOut < logPersonEntry.DateOfEvent &&
                                      record.DateOut > dateInLimit))
                    {
                        incompleteAttendanceLog = record;
                        break;
                    }
                }

                if (incompleteAttendanceLog == null)
                {
                    return false;
                }

                double hoursWorked;

                if (isPersonLogActionCheckIn)
                {
                    if (incompleteAttendanceLog.DateIn != null)
                    {
                        return false;
                    }
                    hoursWorked = CalculateHoursWorked(personLogDateOfEvent, Convert.ToDateTime(incompleteAttendanceLog.DateOut));
                    incompleteAttendanceLog.DateIn = personLogDateOfEvent;
                    
                }
                else
                {
                    if (incompleteAttendanceLog.DateOut != null)
                    {
                        return false;
                    }
                    hoursWorked = CalculateHoursWorked(Convert.ToDateTime(incompleteAttendanceLog.DateIn), personLogDateOfEvent);
                    incompleteAttendanceLog.DateOut = personLogDateOfEvent;
                }
                incompleteAttendanceLog.HoursWorked = hoursWorked;

                return incompleteAttendanceLog.Update(database) > 0;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Same check as the TableSource overload, made directly through the Database object.
        /// </summary>
        private bool DoesIncompleteAttendanceLogExistForData(Database database, LogPersonTable logPersonEntry, bool isPersonLogActionCheckIn)
        {
            try
            {
                if (database == null || logPersonEntry == null)
                {
                    return false;
                }

                var incompleteLogData = new LogAttendanceTable
                {
                    CardHolderId = logPersonEntry.CardHolderId,
                    CardSourceId = logPersonEntry.CardSourceId,
                    DateIn = isPersonLogActionCheckIn ? logPersonEntry.DateOfEvent : null,
                    DateOut = isPersonLogActionCheckIn ? null : logPersonEntry.DateOfEvent
                };

                return incompleteLogData.Read(database, new List<string> {"CardHolderID", "CardSourceID", "DateIn", "DateOut"});
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// A failed insert is reported through UpdateLogEvent with a translated prefix, the entry's
        /// text and the error message, and gives false. An insert that affects no row also gives
        /// false.
        /// </summary>
        private bool AddEntryToLogPerson(Database database, LogPersonTable logTable)
        {
            try
            {
                return logTable.Insert(database) > 0;
            }
            catch (Exception ex)
            {
                OnUpdateLogEvent(UiLocalizationUtilities.Translate("Unable to add log entry: ") + Environment.NewLine + logTable + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Unlike the log person insert, any insert that does not throw counts as success, whatever
        /// its row count.
        /// </summary>
        private bool AddEntryToLogAttendance(Database database, LogAttendanceTable logAttendanceEntry)
        {
            try
            {
                var results = logAttendanceEntry.Insert(database);
                return true;
            }
            catch (Exception ex)
            {
                OnUpdateLogEvent(UiLocalizationUtilities.Translate("Unable to add log entry: ") + Environment.NewLine + logAttendanceEntry + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds an open punch: one of DateIn or DateOut holds the event time and the other is
        /// null, the report fields are copied, and HoursWorked starts at 0.
        /// </summary>
        private static LogAttendanceTable BuildLogAttendanceEntryFromLogPersonEntry(LogPersonTable logPersonEntry, bool isPersonLogActionCheckIn)
        {
            if (logPersonEntry == null)
            {
                return null;
            }

            var result = new LogAttendanceTable
            {
                CardHolderId = ((LogPerson)logPersonEntry).CardHolderId,
                CardSourceId = ((LogPerson)logPersonEntry).CardSourceId,
                ReportField1 = ((LogPerson)logPersonEntry).ReportField1,
                ReportField2 = ((LogPerson)logPersonEntry).ReportField2,
                ReportField3 = ((LogPerson)logPersonEntry).ReportField3,
                ReportField4 = ((LogPerson)logPersonEntry).ReportField4,
                ReportField5 = ((LogPerson)logPersonEntry).ReportField5,
                ReportField6 = ((LogPerson)logPersonEntry).ReportField6,
                ReportField7 = ((LogPerson)logPersonEntry).ReportField7,
                ReportField8 = ((LogPerson)logPersonEntry).ReportField8,
                HoursWorked = 0
            };

            if (isPersonLogActionCheckIn)
            {
                result.DateIn = logPersonEntry.DateOfEvent;
                result.DateOut = null;
            }
            else
            {
                result.DateIn = null;
                result.DateOut = logPersonEntry.DateOfEvent;
            }

            return result;
        }

        private double CalculateHoursWorked(DateTime dateIn, DateTime dateOut)
        {
            // Minutes divided by 60, rounded to three decimals with Math.Round's default to-even
            // midpoint rule: 08:00 to 16:20 is 500 minutes, giving 8.333. A dateOut earlier than
            // dateIn gives a negative value.
            double hoursWorked = Math.Round((dateOut - dateIn).TotalMinutes / 60, 3);
            return hoursWorked;
        }

        /// <summary>
        /// The card holder's attendance records, read on the import's connection and transaction,
        /// so that the records added earlier in the same import are among them.
        /// </summary>
        private static Collection<IMapsToTable> ReadLogAttendanceRecords(TableSource tableSource, LogAttendanceTable referenceData)
        {
            var dataManager = VeldaVioDataManager.Instance();
            // The flag is set on the shared table source and stays set for later commands built
            // from it.
            tableSource.IgnoreParameterDbType = true;
            var command = referenceData.CreateSelectCommand(tableSource, new List<string> {"CardHolderID", "CardSourceID"}, true, null);
            command.Connection = dataManager.Connection;
            command.Transaction = dataManager.Transaction;
            return referenceData.ReadRecords(dataManager.Database, command);
        }

        /// <summary>
        /// Writes the record's times and hours on the import's connection and transaction.
        /// </summary>
        private static int UpdateLogAttendanceRecord(TableSource tableSource, LogAttendanceTable logAttendanceEntry)
        {
            var dataManager = VeldaVioDataManager.Instance();
            var propertyCollection = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("DateIn", logAttendanceEntry.DateIn),
                new KeyValuePair<string, object>("DateOut", logAttendanceEntry.DateOut),
                new KeyValuePair<string, object>("HoursWorked", logAttendanceEntry.HoursWorked)
            };
            // Only DateIn, DateOut and HoursWorked are written, matched on the record's ID; report
            // fields are not updated.
            var command = logAttendanceEntry.CreateUpdateCommand(tableSource, propertyCollection, new List<string> {"ID"}, true);
            command.Connection = dataManager.Connection;
            command.Transaction = dataManager.Transaction;
            return logAttendanceEntry.Update(tableSource, command);
        }

        /// <summary>
        /// Inserts through VeldaVioDataManager.Insert, with a row built on the dataset that is
        /// created once per import. Failures are reported through UpdateLogEvent and give false.
        /// </summary>
        private bool AddEntryToLogPerson(TableSource tableSource, DataSet dataSet, LogPersonTable logPersonTable)
        {
            try
            {
                var logPersonDataRow = logPersonTable.CreateNewRow(dataSet.Tables[0]);
                return VeldaVioDataManager.Instance().Insert(logPersonTable, tableSource, logPersonDataRow) > 0;
            }
            catch (Exception ex)
            {
                OnUpdateLogEvent(UiLocalizationUtilities.Translate("Unable to add log entry: ") + Environment.NewLine + logPersonTable + Environment.NewLine + ex.Message);
            }
            return false;
        }

        private bool AddEntryToLogAttendance(TableSource tableSource, DataSet dataSet, LogAttendanceTable logAttendanceEntry)
        {
            try
            {
                var logDataRow = logAttendanceEntry.CreateNewRow(dataSet.Tables[0]);
                return VeldaVioDataManager.Instance().Insert(logAttendanceEntry, tableSource, logDataRow) > 0;
            }
            catch (Exception ex)
            {
                OnUpdateLogEvent(UiLocalizationUtilities.Translate("Unable to add log entry: ") + Environment.NewLine + logAttendanceEntry + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds the photo bytes for a customer row from CurrentCardSource's image settings. When
        /// no photo field is configured or the row's value is empty, the StoredPath template is
        /// resolved against the row and loaded from disk. That path gives null when there is no
        /// template or no such file. A string value is taken as a file path and loaded; images
        /// loaded from files are JPEG-encoded, and byte arrays are used as they are. The result is
        /// then resized.
        /// </summary>
        private byte[] GetPhoto(DataRow recordData)
        {
            string photofield = CurrentCardSource.OptionsPgTrackInfo.ImageSaveOptions.PhotoField;
            string storedPath = CurrentCardSource.OptionsPgTrackInfo.ImageSaveOptions.StoredPath;

            var photoValue = recordData.GetColumnValue(photofield);
            byte[] image;
            if (string.IsNullOrEmpty(photofield) || photoValue == null || photoValue == DBNull.Value)
            {
                if (string.IsNullOrEmpty(storedPath))
                {
                    return null;
                }

                string filename = ResolveStoredPath(storedPath, recordData);

                if (!File.Exists(filename))
                {
                    return null;
                }
            
                image = Image.FromFile(filename).ImageToJpegByteArray();
            }
            else
            {
                var type = photoValue.GetType().ToString();
                if (type == "System.String")
                {
                    image = Image.FromFile(photoValue.ToString()).ImageToJpegByteArray();
                }
                else
                {
                    // A value that is neither a string nor a byte array throws
                    // InvalidCastException here, and the export's per-record catch reports it.
                    image = (byte[]) photoValue;
                }
            }

            return image.ResizeImage(MaxPhotoHeight, MaxPhotoWidth);
        }

        /// <summary>
        /// Replaces each "&lt;&lt;ColumnName&gt;&gt;" placeholder with that column's value from the
        /// row. A template "Photos\&lt;&lt;BadgeId&gt;&gt;.jpg" with BadgeId 1042 gives
        /// "Photos\1042.jpg". Matching is case-sensitive, and placeholders that name no column stay
        /// as they are.
        /// </summary>
        private static string ResolveStoredPath(string storedPath, DataRow row)
        {
            var resolvedString = storedPath;

            foreach (DataColumn column in row.Table.Columns)
            {
                resolvedString = resolvedString.Replace($"<<{column.ColumnName}>>", row[column.ColumnName].ToString());
            }

            return resolvedString;
        }

        /// <summary>
        /// Every cancellation check in this class goes through this method.
        /// </summary>
        private bool IsTaskCancelled()
        {
            OnCheckForCancelTaskEvent(out var cancelTask);
            return cancelTask;
        }

        /// <summary>
        /// Returned by the import and export methods; Failed covers both a null read and a handled
        /// exception.
        /// </summary>
        public enum ResultCodes
        {
            Success,
            Failed,
            Cancelled
        }
        #endregion
    }
}
