/*
 * Declares the callbacks that the export pipeline plugs into ExportRecords, and the singleton
 * service that runs the device export and import. Export reads the device's VeldaVio database into
 * a temp file, adds card source, filter and customer rows per card source, then writes the files
 * and sync info back. Import pulls the same database, imports log entries and customer updates,
 * then writes it back and zeroes log counts. Primary progress is raised per numbered step.
 * Secondary progress, log and cancel callbacks from MobileDataManager are passed through to this
 * class's events.
 */
using Dalladex.CardSource;
using Dalladex.Database;
using System.Data;

namespace Dalladex.MobileSync.Services
{
    /// <summary>
    /// Supplies the source rows for one card source; any result other than Success makes
    /// ExportRecords return that code before anything is saved.
    /// </summary>
    public delegate MobileSyncServices.ErrorCodes CollectRecordsDelegate(out TableRows sourceRecords, CardSourceSettings cardSourceSettings);
    /// <summary>
    /// Used with a target table for card source and filter rows. For customer rows, both the table
    /// and this converter are null and a GetCustomerRowDelegate is passed instead.
    /// </summary>
    public delegate IMapsToTable ConvertRecordDelegate(DataRow recordData, IMapsToTable mapsToTable);
    public delegate DataRow GetCustomerRowDelegate(DataRow currentRow, CardSourceSettings cardSourceInfo);
}

namespace Dalladex.MobileSync.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Devices;
    using System.IO;
    using System.Linq;
    using Dalladex.CustomerData;
    using Dalladex.CustomerData.Exceptions;
    using Dalladex.Database.ConnectionInfo;
    using Dalladex.Desktop.Common.Services;
    using Dalladex.VeldaVio;
    using Dalladex.VeldaVio.Models;
    using SyneRa.Exceptions;
    using SyneRa.ProgressBar;

    /// <summary>
    /// The sync views' one way to the handheld: runs an export or an import as numbered steps over
    /// MobileDataManager (records and logs), MobileDeviceManager (files) and MobileSyncInfoManager
    /// (sync-info.xml), and passes on their progress, log and cancel callbacks.
    /// </summary>
    public class MobileSyncServices
    {
        /// <summary>
        /// Unknown is the first member and so the enum's default value; the controller starts from
        /// it before a task sets a real code.
        /// </summary>
        public enum ErrorCodes
        {
            Unknown,
            Success,
            CompletedWithErrors,
            TaskCancelled,
            DatabaseTypeNotSupported,
            RecordLookupFieldValuesNotUnique,
            UnableToCreateMobileDataManager,
            UnableToExportData,
            UnableToImportData,
            UnableToCopyDatabaseToDevice,
            UnableToCopyDatabaseFromDevice
        }

        public delegate void PrimaryProgressBarEventHandler(object sender, PrimaryProgressBarEventArgs e);

        public delegate void EnableCancelTaskButtonEventHandler(bool enable);

        /// <summary>
        /// A lock file beside the device app's own app.lock: the app does not start while it is there.
        /// </summary>
        private const string SyncLockFileName = "sync.lock";

        /// <summary>
        /// Export reports steps 0 (started), 1 (validate), 2 (retrieve or upgrade), 3 (exporting),
        /// 4 (updating device), 5 (saving settings) and 6 (done).
        /// </summary>
        private const int ExportSteps = 6;
        /// <summary>
        /// Import reports steps 0 (started), 1 (validate), 2 (retrieve), 3 (log entries), 4
        /// (customer data), 5 (updating device), 6 (saving settings) and 7 (done).
        /// </summary>
        private const int ImportSteps = 7;

        /// <summary>
        /// Guards only the creation of the single instance in Instance.
        /// </summary>
        private static readonly object LockObject = new object();
        private static MobileSyncServices _instance;

        /// <summary>
        /// The card source whose device log was last imported or removed; -1 for all of them.
        /// </summary>
        private int _syncLogForCardSourceId = -1;

        public event PrimaryProgressBarEventHandler PrimaryProgressBarEvent;
        public event MobileDataManager.SecondaryProgressBarEventHandler SecondaryProgressBarEvent;
        public event MobileDataManager.UpdateLogEventHandler UpdateLogEvent;
        public event MobileDataManager.CheckForCancelTaskEventHandler CheckForCancelTaskEvent;
        public event EnableCancelTaskButtonEventHandler EnableCancelTaskButtonEvent;

        public static MobileSyncServices Instance()
        {
            // The null check runs inside the lock, so concurrent first calls still create just one
            // instance; every later call returns that same object.
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new MobileSyncServices();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Subscribes to MobileDataManager once for the life of the instance. Secondary progress is
        /// re-raised with this service as sender, and the log and cancel events go through the
        /// On... forwarders below.
        /// </summary>
        private MobileSyncServices()
        {
            var mobileDataManager = MobileDataManager.Instance();
            mobileDataManager.SecondaryProgressBarEvent += (sender, e) => SecondaryProgressBarEvent?.Invoke(this, e);
            mobileDataManager.UpdateLogEvent += OnUpdateLogEvent;
            mobileDataManager.CheckForCancelTaskEvent += OnCheckForCancelTaskEvent;
        }

        #region Device lock, location and removal

        /// <summary>
        /// False while the device app runs or another sync holds the lock.
        /// </summary>
        public bool CreateSyncLock()
        {
            // Refused while the device is disconnected or the device app is running; otherwise the
            // lock file is created in the device's ApplicationData folder.
            if (!MobileDeviceManager.Instance().IsMobileDeviceConnected || IsMobileAppRunning())
            {
                return false;
            }
            var lockFile = MobileDeviceManager.Instance().CreateFile(SpecialFolder.ApplicationData, SyncLockFileName, false);
            if (lockFile == null)
            {
                return false;
            }
            // Only the file's presence matters, so the handle is closed right away.
            lockFile.Close();
            return true;
        }

        public void DeleteSyncLock()
        {
            MobileDeviceManager.Instance().DeleteFile(SpecialFolder.ApplicationData, SyncLockFileName, true, false);
        }

        public bool IsMobileAppRunning()
        {
            return MobileDataManager.Instance().IsMobileAppRunning();
        }

        public int GetMobileDeviceLocationId()
        {
            // Reads the sync info afresh from the device each time, so it reflects the connected
            // device, not an earlier one.
            var syncInfo = LoadSyncInfo();
            return syncInfo.CurrentLocationId;
        }

        /// <summary>
        /// Writes the server's locations with the chosen one as the device's current location.
        /// </summary>
        public bool WriteLocationInfoToDevice(int locationId)
        {
            var syncInfo = LoadSyncInfo();
            // The location list is refreshed from the server before the current id is set and the
            // info is written back.
            syncInfo.UpdateLocationList(ApplicationServices.GetLocations());
            syncInfo.CurrentLocationId = locationId;
            return syncInfo.WriteMobileDeviceSyncInfo();
        }

        public bool DeleteLogEntriesOnDevice(bool deleteAllRecords)
        {
            // GetTempFileName creates the local file; finally deletes it whether or not the copy
            // succeeded.
            var localVeldaVioFileName = Path.GetTempFileName();
            try
            {
                var mobileDataManager = MobileDataManager.Instance();
                // Set before the copy so that a later ClearImportSyncInfo targets the same card
                // sources: -1 for all when deleteAllRecords is true, otherwise the selected card
                // source's id.
                _syncLogForCardSourceId = deleteAllRecords ? -1 : GetSelectedCardSourceId();
                if (!mobileDataManager.CopyVeldaVioFromDevice(localVeldaVioFileName))
                {
                    return false;
                }
                // The log records are removed from the local copy, which then replaces the
                // device's database; the return value is the result of that copy.
                mobileDataManager.DeleteLogPersonRecords(localVeldaVioFileName, _syncLogForCardSourceId);
                return mobileDataManager.CopyVeldaVioToDevice(localVeldaVioFileName);
            }
            finally
            {
                File.Delete(localVeldaVioFileName);
            }
        }

        /// <summary>
        /// The log count of the card source(s) whose log was last imported or removed goes to 0.
        /// </summary>
        public bool ClearImportSyncInfo()
        {
            var syncInfo = LoadSyncInfo();
            // With -1 every listed card source matches; with, say, 5 only the entry with Id 5 is
            // zeroed and has its last-log time updated.
            foreach (var cardSource in syncInfo.CardSourceList.Where(cs => _syncLogForCardSourceId < 0 || cs.Id == _syncLogForCardSourceId))
            {
                cardSource.LogCount = 0;
                cardSource.UpdateLastLogUpdate();
            }
            return syncInfo.WriteMobileDeviceSyncInfo();
        }

        public bool DeleteCustomerRecordsOnDevice(bool deleteAllRecords)
        {
            return MobileDataManager.Instance().DeleteCustomerRecordsOnDevice(deleteAllRecords);
        }

        /// <summary>
        /// The removed groups leave the device's card source list.
        /// </summary>
        public bool ClearExportSyncInfo(bool deleteAllRecords)
        {
            var syncInfo = LoadSyncInfo();
            var selectedCardSourceId = GetSelectedCardSourceId();
            // deleteAllRecords true matches every entry; otherwise only the selected id matches.
            // With nothing selected the id is -1, which matches only an entry with that id.
            foreach (var cardSource in syncInfo.CardSourceList.Where(cs => deleteAllRecords || cs.Id == selectedCardSourceId))
            {
                syncInfo.RemoveCardSource(cardSource.Id);
            }
            return syncInfo.WriteMobileDeviceSyncInfo();
        }

        public bool DeleteAllDataOnDevice()
        {
            return MobileDataManager.Instance().DeleteAllDataOnDevice();
        }

        #endregion

        #region Export

        /// <summary>
        /// Sends the selected card source (or every one the device holds) with its filters and
        /// customer records to the device. upgradeDatabases starts the device database anew from
        /// the template in the app's program folder, which is also used when the device has none.
        /// </summary>
        public ErrorCodes ExportDataToDevice(bool exportAllCardSources, bool upgradeDatabases)
        {
            var veldaVioDataManager = VeldaVioDataManager.Instance();
            var mobileDataManager = MobileDataManager.Instance();
            // Loaded once and held for the whole export; the card source entries and locations are
            // changed in memory and written back at step 5.
            var syncInfo = LoadSyncInfo();
            var selectedCardSource = veldaVioDataManager.SelectedCardSource;
            var localVeldaVioFileName = Path.GetTempFileName();
            var localCustomerFileName = Path.GetTempFileName();
            // Both counters accumulate across every card source and every table kind (card source,
            // filter, customer rows); step 6 and the final result compare them.
            long exportedRecordCount = 0;
            long totalRecordCount = 0;

            try
            {
                OnPrimaryProgressBarEvent(ExportSteps, 0, ETaskActions.ExportStarted);
                OnPrimaryProgressBarEvent(ExportSteps, 1, ETaskActions.ValidateDevice);
                if (selectedCardSource == null || !MobileDeviceManager.Instance().IsMobileDeviceConnected)
                {
                    // Checked after steps 0 and 1 are reported, so the bar already shows
                    // validation when this failure returns.
                    return ErrorCodes.UnableToExportData;
                }
                // Export-all takes its ids from the device's sync info, not the server: a device
                // listing card sources 3 and 7 gets both re-exported; otherwise only the selected
                // one is exported.
                var cardSourceIds = exportAllCardSources ? syncInfo.CardSourceList.Select(cs => cs.Id).ToList() : new List<int> { selectedCardSource.Id };

                OnPrimaryProgressBarEvent(ExportSteps, 2, upgradeDatabases ? ETaskActions.UpgradingDatabases : ETaskActions.RetrievingDataFromDevice);
                // A failed copy ends the export with UnableToCopyDatabaseFromDevice before
                // anything on the device has changed.
                if (!mobileDataManager.CopyVeldaVioFromDevice(localVeldaVioFileName, upgradeDatabases || !mobileDataManager.DoesVeldaVioExistOnDevice()))
                {
                    return ErrorCodes.UnableToCopyDatabaseFromDevice;
                }
                // Runs on the local copy before any new record is written into it, with the
                // export-all flag passed along.
                mobileDataManager.DeleteMobileVeldaVioRecords(localVeldaVioFileName, exportAllCardSources);
                var veldaVioConnectionInfo = new SqliteConnectionInfo { DataSource = localVeldaVioFileName };

                foreach (var cardSourceId in cardSourceIds)
                {
                    // LoadCardSource changes the shared selected card source; an id that fails to
                    // load is skipped without touching the counts. The finally block restores the
                    // original selection.
                    if (!veldaVioDataManager.LoadCardSource(cardSourceId))
                    {
                        continue;
                    }
                    var cardSource = veldaVioDataManager.SelectedCardSource;
                    mobileDataManager.CurrentCardSource = cardSource;
                    OnPrimaryProgressBarEvent(ExportSteps, 3, ETaskActions.ExportingRecords, cardSource.Name);

                    // Card source, filter and customer rows are saved in that order, each only if
                    // the previous save returned Success. The first two go into the shared local
                    // VeldaVio copy; customer rows go into a separate per-card-source file.
                    var result = ExportRecords(CollectCardSourceRecords, new CardSourceTable(), mobileDataManager.ConvertRecordToCardSourceRecord, null,
                                               veldaVioConnectionInfo, cardSource, ref exportedRecordCount, ref totalRecordCount);
                    if (result == ErrorCodes.Success)
                    {
                        result = ExportRecords(CollectFilterRecords, new FilterTable(), mobileDataManager.ConvertRecordToFilterRecord, null,
                                               veldaVioConnectionInfo, cardSource, ref exportedRecordCount, ref totalRecordCount);
                    }

                    // Counted separately so that the device's RecordCount for this source holds
                    // only its customer rows, then added to the export-wide exported count.
                    long customerRecordCount = 0;
                    if (result == ErrorCodes.Success)
                    {
                        // The customer temp file is reused for every card source. Deleting it
                        // first means CREATE TABLE never meets the previous source's table.
                        File.Delete(localCustomerFileName);
                        var customerConnectionInfo = new SqliteConnectionInfo { DataSource = localCustomerFileName };
                        CreateDeviceCustomerTable(customerConnectionInfo, cardSource);
                        result = ExportRecords(CollectCustomerRecords, null, null, mobileDataManager.GetCustomerRecord,
                                               customerConnectionInfo, cardSource, ref customerRecordCount, ref totalRecordCount);
                        exportedRecordCount += customerRecordCount;
                    }
                    // Any failure stops the whole export, and only TaskCancelled also reports the
                    // cancel step. Customer databases already copied for earlier card sources stay
                    // on the device, while the VeldaVio database and sync info are not written.
                    if (result != ErrorCodes.Success)
                    {
                        return Cancelled(result, ETaskActions.ExportCancelled);
                    }

                    OnPrimaryProgressBarEvent(ExportSteps, 4, ETaskActions.UpdatingDevice);
                    // Each card source's customer database goes to the device inside the loop,
                    // before the shared VeldaVio copy.
                    if (!mobileDataManager.CopyCustomerDatabaseToDevice(localCustomerFileName, cardSource.Id))
                    {
                        return ErrorCodes.UnableToCopyDatabaseToDevice;
                    }

                    // The changes to the card source entry are in memory only until
                    // WriteMobileDeviceSyncInfo at step 5.
                    syncInfo.UpdateCardSourceList(new[] { cardSource });
                    var deviceCardSource = syncInfo.GetCardSource(cardSource.Id);
                    deviceCardSource.RecordCount = customerRecordCount;
                    deviceCardSource.UpdateLastExport();
                }

                OnPrimaryProgressBarEvent(ExportSteps, 4, ETaskActions.UpdatingDevice);
                // From here the device writes cannot be cancelled: the cancel button stays off
                // until the finally block turns it back on.
                OnEnableCancelTaskButtonEvent(false);
                if (!mobileDataManager.CopyVeldaVioToDevice(localVeldaVioFileName))
                {
                    return ErrorCodes.UnableToCopyDatabaseToDevice;
                }

                OnPrimaryProgressBarEvent(ExportSteps, 5, ETaskActions.SavingSyncSettingsOnDevice);
                // Every export also refreshes the device's location list from the server.
                syncInfo.UpdateLocationList(ApplicationServices.GetLocations());
                if (!syncInfo.WriteMobileDeviceSyncInfo())
                {
                    return ErrorCodes.UnableToCopyDatabaseToDevice;
                }

                OnPrimaryProgressBarEvent(ExportSteps, ExportSteps, ETaskActions.ExportDone, exportedRecordCount.ToString(), totalRecordCount.ToString());
                // For example, 95 of 100 rows saved gives CompletedWithErrors; only equal counts
                // give Success.
                return exportedRecordCount == totalRecordCount ? ErrorCodes.Success : ErrorCodes.CompletedWithErrors;
            }
            catch (Exception ex)
            {
                // The failure is reported at the final step with the exception message. The
                // exception is rethrown only when HandleException returns true; otherwise the
                // export returns UnableToExportData.
                OnPrimaryProgressBarEvent(ExportSteps, ExportSteps, ETaskActions.GeneralError, ex.Message);
                if (ex.HandleException())
                {
                    throw;
                }
                return ErrorCodes.UnableToExportData;
            }
            finally
            {
                // Restores the selection that existed before the loop, passing null when none was
                // selected. Like the rest of finally, this runs on every return path.
                veldaVioDataManager.LoadCardSource(selectedCardSource?.Id);
                OnEnableCancelTaskButtonEvent(true);
                File.Delete(localVeldaVioFileName);
                File.Delete(localCustomerFileName);
            }
        }

        /// <summary>
        /// Checks for cancel once before collecting rows; cancellation during the save shows up as
        /// the Cancelled result code. The counts reported by the save are added even when it fails
        /// or is cancelled.
        /// </summary>
        private ErrorCodes ExportRecords(CollectRecordsDelegate collectRecords, IMapsToTable recordsTable, ConvertRecordDelegate convertRecord,
                                         GetCustomerRowDelegate getCustomerRow, SqliteConnectionInfo sqliteConnectionInfo, CardSourceSettings cardSource,
                                         ref long exportedRecordCount, ref long totalRecordCount)
        {
            if (IsTaskCancelled())
            {
                return ErrorCodes.TaskCancelled;
            }

            var result = collectRecords(out var records, cardSource);
            if (result != ErrorCodes.Success)
            {
                return result;
            }

            var saved = MobileDataManager.Instance().SaveRecordsToTemporaryDatabase(records, recordsTable, convertRecord, getCustomerRow, sqliteConnectionInfo,
                                                                                    out var exported, out var total);
            exportedRecordCount += exported;
            totalRecordCount += total;
            switch (saved)
            {
                case MobileDataManager.ResultCodes.Success:
                    return ErrorCodes.Success;
                case MobileDataManager.ResultCodes.Cancelled:
                    return ErrorCodes.TaskCancelled;
                default:
                    return ErrorCodes.UnableToExportData;
            }
        }

        private ErrorCodes CollectCardSourceRecords(out TableRows sourceRecords, CardSourceSettings cardSourceSettings)
        {
            // Selects the single card source row whose Id matches.
            sourceRecords = VeldaVioDataManager.Instance().GetTableRecords(CardSourceTable.TableName, CardSourceTable.ColumnId,
                new List<FilterCriteria> { new FilterCriteria(CardSourceTable.ColumnId, DalladexCompareMethod.Equal, cardSourceSettings.Id) }, null);
            return ErrorCodes.Success;
        }

        private ErrorCodes CollectFilterRecords(out TableRows sourceRecords, CardSourceSettings cardSourceSettings)
        {
            // Selects every filter row whose CardSourceId matches.
            sourceRecords = VeldaVioDataManager.Instance().GetTableRecords(FilterTable.TableName, FilterTable.ColumnId,
                new List<FilterCriteria> { new FilterCriteria(FilterTable.ColumnCardSourceId, DalladexCompareMethod.Equal, cardSourceSettings.Id) }, null);
            return ErrorCodes.Success;
        }

        /// <summary>
        /// The keys of the card source's customer records.
        /// </summary>
        private ErrorCodes CollectCustomerRecords(out TableRows sourceRecords, CardSourceSettings cardSourceSettings)
        {
            // Only the duplicate-key exception becomes a result code, with sourceRecords left
            // null. Any other exception reaches ExportDataToDevice's catch.
            sourceRecords = null;
            try
            {
                sourceRecords = CustomerDataManager.Create(cardSourceSettings).GetCustomerRecords();
            }
            catch (RecordLookupFieldValuesNotUniqueException)
            {
                return ErrorCodes.RecordLookupFieldValuesNotUnique;
            }
            return ErrorCodes.Success;
        }

        /// <summary>
        /// The device's customer database gets the customer table with the customer database's
        /// columns, binary ones as BLOB.
        /// </summary>
        private static void CreateDeviceCustomerTable(SqliteConnectionInfo deviceConnectionInfo, CardSourceSettings cardSourceSettings)
        {
            var tableInfo = cardSourceSettings.CustomerDatabaseSettings.TableInfo;
            var customerTableSource = new TableSource(CustomerDataManager.Create(cardSourceSettings).Database, tableInfo.TableName, tableInfo.PrimaryKey);
            // The column schema comes from a select that returns a blank row, so no customer data
            // is read here.
            var customerColumns = customerTableSource.ExecuteSelectCommand(customerTableSource.CreateSelectCommandForBlankRow()).Tables[0].Columns;
            // Each column gets its bracketed name, and binary ones get a BLOB type. For example,
            // Name (string) and Photo (byte[]) become "[Name], [Photo] BLOB".
            var columns = customerColumns.Cast<DataColumn>().Select(column => "[" + column.ColumnName + "]" + (column.DataType == typeof(byte[]) ? " BLOB" : string.Empty));
            var deviceDatabase = deviceConnectionInfo.CreateDatabase();
            using (var command = deviceDatabase.CreateConnection().CreateCommand())
            {
                // For a table T with those columns this builds CREATE TABLE [T] ([Name], [Photo]
                // BLOB).
                command.CommandText = "CREATE TABLE [" + tableInfo.TableName + "] (" + string.Join(", ", columns) + ")";
                deviceDatabase.ExecuteNonQuery(command);
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Adds the device's log entries to the server (pairing attendance), applies its manual
        /// updates to the customer records, and leaves the device without the imported entries.
        /// A card source id of -1 imports the entries of every card source.
        /// </summary>
        public ErrorCodes ImportDataFromDevice(int syncLogForCardSourceId, string syncLogForCardSourceName)
        {
            var mobileDataManager = MobileDataManager.Instance();
            var localVeldaVioFileName = Path.GetTempFileName();
            long importedRecordCount = 0;
            long totalRecordCount = 0;

            try
            {
                OnPrimaryProgressBarEvent(ImportSteps, 0, ETaskActions.ImportStarted);
                OnPrimaryProgressBarEvent(ImportSteps, 1, ETaskActions.ValidateDevice);
                if (!MobileDeviceManager.Instance().IsMobileDeviceConnected)
                {
                    return ErrorCodes.UnableToImportData;
                }

                OnPrimaryProgressBarEvent(ImportSteps, 2, ETaskActions.RetrievingDataFromDevice);
                // Unlike export, there is no template fallback: a device without the database
                // makes the import fail here.
                if (!mobileDataManager.CopyVeldaVioFromDevice(localVeldaVioFileName))
                {
                    return ErrorCodes.UnableToCopyDatabaseFromDevice;
                }

                OnPrimaryProgressBarEvent(ImportSteps, 3, ETaskActions.ImportingLogEntries, syncLogForCardSourceName);
                var currentUser = VeldaVioDataManager.Instance().CurrentUser;
                // The imported entries are attributed to user id 0 when no user is signed in. The
                // two counts decide between Success and CompletedWithErrors at the end.
                var result = mobileDataManager.ImportLogDataFromTemporaryMobileVeldaVio(localVeldaVioFileName, ref importedRecordCount, ref totalRecordCount,
                                                                                        currentUser?.UserId ?? 0, syncLogForCardSourceId);
                if (result == MobileDataManager.ResultCodes.Success)
                {
                    // Customer updates run only after the log import succeeds. Their counts stay
                    // local and do not affect the final result.
                    OnPrimaryProgressBarEvent(ImportSteps, 4, ETaskActions.UpdatingCustomerData, syncLogForCardSourceName);
                    long updatedRecordCount = 0;
                    long totalUpdateCount = 0;
                    result = mobileDataManager.ImportCustomerDataFromMobileDevice(localVeldaVioFileName, ref updatedRecordCount, ref totalUpdateCount, syncLogForCardSourceId);
                }
                // A cancel from either stage ends the import before the device copy is replaced.
                if (result == MobileDataManager.ResultCodes.Cancelled)
                {
                    return Cancelled(ErrorCodes.TaskCancelled, ETaskActions.ImportCancelled);
                }
                if (result == MobileDataManager.ResultCodes.Failed)
                {
                    // The failure label takes the card source name as its error argument.
                    OnPrimaryProgressBarEvent(ImportSteps, ImportSteps, ETaskActions.ImportFailed, syncLogForCardSourceName);
                    return ErrorCodes.UnableToImportData;
                }

                OnPrimaryProgressBarEvent(ImportSteps, 5, ETaskActions.UpdatingDevice);
                // As in export, the device copy and sync-info write cannot be cancelled; the
                // cancel button comes back in finally.
                OnEnableCancelTaskButtonEvent(false);
                if (!mobileDataManager.CopyVeldaVioToDevice(localVeldaVioFileName))
                {
                    return ErrorCodes.UnableToCopyDatabaseToDevice;
                }

                OnPrimaryProgressBarEvent(ImportSteps, 6, ETaskActions.SavingSyncSettingsOnDevice);
                // Stored so that ClearImportSyncInfo zeroes the log counts of exactly the card
                // sources just imported: all of them for -1.
                _syncLogForCardSourceId = syncLogForCardSourceId;
                ClearImportSyncInfo();

                OnPrimaryProgressBarEvent(ImportSteps, ImportSteps, ETaskActions.ImportDone, importedRecordCount.ToString(), totalRecordCount.ToString());
                // For example, 40 of 40 entries gives Success, and 38 of 40 gives
                // CompletedWithErrors.
                return importedRecordCount == totalRecordCount ? ErrorCodes.Success : ErrorCodes.CompletedWithErrors;
            }
            catch (Exception ex)
            {
                OnPrimaryProgressBarEvent(ImportSteps, ImportSteps, ETaskActions.ImportFailed, ex.Message);
                if (ex.HandleException())
                {
                    throw;
                }
                return ErrorCodes.UnableToImportData;
            }
            finally
            {
                OnEnableCancelTaskButtonEvent(true);
                File.Delete(localVeldaVioFileName);
            }
        }

        #endregion

        /// <summary>
        /// For TaskCancelled, the bar shows step 1 of 1 with the cancelled text; any other code is
        /// returned without a progress event.
        /// </summary>
        private ErrorCodes Cancelled(ErrorCodes result, ETaskActions cancelledAction)
        {
            if (result == ErrorCodes.TaskCancelled)
            {
                OnPrimaryProgressBarEvent(1, 1, cancelledAction);
            }
            return result;
        }

        /// <summary>
        /// The connected device's sync info; none (no file) leaves the defaults, not what another
        /// device had.
        /// </summary>
        private static MobileSyncInfoManager LoadSyncInfo()
        {
            // All callers share one MobileSyncInfoManager, so each call discards in-memory changes
            // that an earlier caller has not yet written.
            var syncInfo = MobileSyncInfoManager.Instance();
            syncInfo.Reset();
            syncInfo.LoadMobileDeviceSyncInfo();
            return syncInfo;
        }

        private static int GetSelectedCardSourceId()
        {
            var selectedCardSource = VeldaVioDataManager.Instance().SelectedCardSource;
            return selectedCardSource == null ? -1 : selectedCardSource.Id;
        }

        private bool IsTaskCancelled()
        {
            // With no subscriber the answer stays false and the work goes on. With several
            // subscribers, the out value set by the last one called is the one used.
            OnCheckForCancelTaskEvent(out var cancelTask);
            return cancelTask;
        }

        private void OnCheckForCancelTaskEvent(out bool cancelTask)
        {
            cancelTask = false;
            CheckForCancelTaskEvent?.Invoke(out cancelTask);
        }

        private void OnUpdateLogEvent(string message)
        {
            UpdateLogEvent?.Invoke(message);
        }

        private void OnEnableCancelTaskButtonEvent(bool enable)
        {
            EnableCancelTaskButtonEvent?.Invoke(enable);
        }

        private void OnPrimaryProgressBarEvent(int totalSteps, int currentStep, ETaskActions currentAction, params string[] arguments)
        {
            // Bundles the step data for the controller's primary handler; with no subscriber
            // nothing happens.
            PrimaryProgressBarEvent?.Invoke(this, new PrimaryProgressBarEventArgs(totalSteps, currentStep, currentAction, arguments));
        }
    }
}
