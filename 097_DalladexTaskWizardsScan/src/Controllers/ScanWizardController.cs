/*
 * Holds the state of one scan session and carries out the wizard's actions on it. It lists,
 * renames, closes and deletes the session's activity items through VeldaVioDataManager, marks
 * items present using the manual-update values set beforehand, and resets selected items inside
 * one transaction. Closing first writes one log row per item, and can push manual-update values
 * back to the customer database, before the session's items are deleted. The methods share
 * SessionName, SelectedSessionItemRecordIds, the manual-update values, the report-to-manual-field
 * map built in Reset, a cached table source and LastActionResult. Callers set SessionName, the
 * selection and the manual values before calling the methods that read them.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Linq;
using Dalladex.CardSource;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.CustomerData;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.LocalApplicationData;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Dalladex.UiLocalization;
using Dalladex.TaskWizards.Scan.Views;
using Dalladex.WorkstationTaskSettings;

namespace Dalladex.TaskWizards.Scan.Controllers
{
    /// <summary>
    /// A single shared instance is handed out by Instance(), and its fields carry state from one
    /// wizard step to the next. Call Reset to clear the session name, the selection and the
    /// manual-update values before starting a new session.
    /// </summary>
    public class ScanWizardController
    {
        /// <summary>
        /// Created lazily by CreateInstance under LockObject and never replaced afterwards.
        /// </summary>
        private static ScanWizardController _instance;
        private readonly static Object LockObject = new Object();

        /// <summary>
        /// Sizes _manualUpdateField and the result of GetManualUpdateColumnNamesAndValues, and
        /// matches the four ManualUpdateField1..4 columns of a session item.
        /// </summary>
        private const int NumManualUpdateFields = 4;

        /// <summary>
        /// Never returns null: the constructor sets a default, and the setter turns null into a new
        /// default object. Any other value is stored as value.DeepClone(), not as the caller's
        /// object.
        /// </summary>
        internal AuditTaskSettings WorkstationSettings
        {
            get { return _workstationSettings; }
            set
            {
                if (value == null)
                {
                    _workstationSettings = new AuditTaskSettings();
                }
                else
                {
                    _workstationSettings = value.DeepClone();
                }
            }
        }

        /// <summary>
        /// Same null handling as WorkstationSettings: null becomes a new default, and other values
        /// are stored as their DeepClone() result.
        /// </summary>
        internal TaskSearchSettings SearchSettings
        {
            get { return _searchSettings; }
            set
            {
                if (value == null)
                {
                    _searchSettings = new TaskSearchSettings();
                }
                else
                {
                    _searchSettings = value.DeepClone();
                }
            }
        }

        public string SessionName { get; set; }
        /// <summary>
        /// Ids of the items picked in the UI. ResetSelectedRecords, MarkSelectedRecordsPresent and
        /// GetManualUpdateColumnNamesAndValues enumerate or index this list without a null check,
        /// so it must be set before they run. Reset and ResetSelectedRecords set it back to null.
        /// </summary>
        public List<string> SelectedSessionItemRecordIds;
        /// <summary>
        /// Values given to SetManualUpdateFields, written into every item that MarkPresent updates.
        /// Reset recreates the array with four nulls.
        /// </summary>
        private string[] _manualUpdateField;
        /// <summary>
        /// Outcome of the last wizard action. Most actions set it, each with its own rule,
        /// described at each method.
        /// </summary>
        public bool LastActionResult;
        /// <summary>
        /// Holds one entry per report field. Each entry is the 1-based index of the manual-update
        /// field that names the same column, or 0 when none does. CreateLogEntry uses it to log the
        /// manual value in place of the report value.
        /// </summary>
        private int[] _reportManualUpdate;

        /// <summary>
        /// Created on the first private GetSessionItem call and reused afterwards.
        /// UpdateSessionItem relies on it, which works because ResetStatus always reads the item
        /// first.
        /// </summary>
        private TableSource _tableSource;
        private AuditTaskSettings _workstationSettings;
        private TaskSearchSettings _searchSettings;

        private ScanWizardController()
        {
            _workstationSettings = new AuditTaskSettings();
            _searchSettings = new TaskSearchSettings();
            // Reset builds _reportManualUpdate from VeldaVioDataManager's selected card source, so
            // that card source is read as soon as the instance is first created.
            Reset();
        }

        public static ScanWizardController Instance()
        {
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            // The lock stops two threads that call Instance() at the same time from each creating
            // a controller.
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new ScanWizardController();
                }
            }
        }

        /// <summary>
        /// Clears per-session state. The report-field map is rebuilt from whichever card source is
        /// selected at the moment of the call.
        /// </summary>
        public void Reset()
        {
            SelectedSessionItemRecordIds = null;
            SessionName = string.Empty;
            LastActionResult = false;

            // After Reset the four values are null, and marking an item present before
            // SetManualUpdateFields writes those nulls.
            _manualUpdateField = new string[NumManualUpdateFields];
            MapManualUpdatesToReportFields();
        }

        /// <summary>
        /// Builds a dictionary with one entry per ActivitySessionItemStatus value. The key is the
        /// enum's integer as a string and the value is its localized caption, so a status whose
        /// value is 2 gets key "2".
        /// </summary>
        public static TokenValueDictionary GetSessionItemStatesDictionary()
        {
            var itemList = new TokenValueDictionary();
            foreach (ActivitySessionItemStatus state in EnumHelper.GetEnumValues<ActivitySessionItemStatus>())
            {
                var id = (int) state;
                itemList.Add(id.ToString(), Localization.GetCaptionForSessionItemStatus(state));
            }
            return itemList;
        }

        /// <summary>
        /// Returns false when SessionName is empty or no rows were deleted. LastActionResult is set
        /// to true either way.
        /// </summary>
        public bool DeleteActivitySession()
        {
            var retValue = false;

            if (!string.IsNullOrEmpty(SessionName))
            {
                retValue = DeleteActivitySessionItems();
            }

            LastActionResult = true;
            return retValue;
        }

        /// <summary>
        /// Log entries are written before the items are deleted. If logging fails, the items are
        /// kept and LastActionResult stays false, so the close can be tried again without losing
        /// data.
        /// </summary>
        public bool CloseActivitySession()
        {
            LastActionResult = false;

            if (!CreateLogEntriesForSessionItems())
            {
                return false;
            }

            var retValue = DeleteActivitySessionItems();

            LastActionResult = true;
            return retValue;
        }

        /// <summary>
        /// Matches each report field name against the four manual-update field names and stores the
        /// first match, 1-based. Example: report fields [A, B, C, …] and manual fields [null, C, D,
        /// null] give _reportManualUpdate[2] = 2 and _reportManualUpdate[0] = 0. Null manual
        /// entries are skipped.
        /// </summary>
        private void MapManualUpdatesToReportFields()
        {
            _reportManualUpdate = new[] {0, 0, 0, 0, 0, 0, 0, 0};
            var selectedCardSource = VeldaVioDataManager.Instance().SelectedCardSource;
            var reportFields = selectedCardSource.PgKeyFields.ReportField;
            var manualUpdateFields = selectedCardSource.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent;
            for (var i = 0; i < reportFields.Length; i++)
            {
                var reportField = reportFields[i];
                for (var j = 0; j < manualUpdateFields.Length; j++)
                {
                    var manualUpdateField = manualUpdateFields[j];
                    if ((manualUpdateField != null) && (manualUpdateField.Equals(reportField)))
                    {
                        // The stored index is j + 1 so that 0 can mean "no manual field"; the
                        // break keeps the first matching manual field when a name appears twice.
                        _reportManualUpdate[i] = j + 1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Renames every row whose SessionName equals oldName to the current SessionName, so
        /// SessionName must already hold the new name. Returns true whatever the number of rows
        /// updated.
        /// </summary>
        public bool RenameSession(string oldName)
        {
            var item = new ActivitySessionItemTable {SessionName = oldName};
            var updateColumns = new List<string> { "SessionName" };
            var cvList = new List<KeyValuePair<string, object>>
                             {
                                 new KeyValuePair<string, object>("SessionName", SessionName)
                             };
            VeldaVioDataManager.Instance().Update(item, cvList, updateColumns, true);

            return true;
        }

        /// <summary>
        /// Resets all selected items on one connection and transaction. An item that fails is
        /// logged and skipped, and the rest are still committed. An exception is rethrown only when
        /// HandleException asks for it.
        /// </summary>
        public void ResetSelectedRecords()
        {
            DbTransaction transaction = null;
            try
            {
                using (var connection = VeldaVioDataManager.Instance().Database.CreateConnection())
                {
                    connection.Open();
                    transaction = connection.BeginTransaction();

                    foreach (var selectedSessionItemRecordId in SelectedSessionItemRecordIds)
                    {
                        if (!ResetStatus(connection, transaction, selectedSessionItemRecordId))
                        {
                            LogErrorMessage("unable to reset session item", selectedSessionItemRecordId);
                        }
                    }
                    // Commits even when some items failed to reset, so the successful resets are
                    // kept.
                    transaction.Commit();
                }
            }
            catch (Exception exc)
            {
                if (exc.HandleException())
                {
                    throw;
                }
            }
            finally
            {
                // The finally block runs on both success and failure: it disposes the transaction
                // if one was started, sets LastActionResult to true and clears the selection.
                if (transaction != null)
                {
                    transaction.Dispose();    
                }
                LastActionResult = true;
                SelectedSessionItemRecordIds = null;
            }
        }

        /// <summary>
        /// Returns every item of the current session, sorted by StatusId and then by ItemId.
        /// </summary>
        public List<ActivitySessionItem> GetSessionItems()
        {
            var item = new ActivitySessionItemTable{SessionName = SessionName};
            var filterColumns = new List<string>
                                    {
                                        "SessionName"
                                    };
            var sortColumns = new List<KeyValuePair<string, bool>>
                                  {
                                      new KeyValuePair<string, bool>("StatusId", true),
                                      new KeyValuePair<string, bool>("ItemId", true)
                                  };
            return VeldaVioDataManager.Instance().GetRecordList<ActivitySessionItemTable, ActivitySessionItem>
                (item, filterColumns, true, sortColumns).ToList();
        }

        /// <summary>
        /// Runs the lookup without a connection or transaction. Returns null when no item with that
        /// id exists in the current session.
        /// </summary>
        public ActivitySessionItemTable GetSessionItem(string itemId)
        {
            return GetSessionItem(null, null, itemId);
        }

        /// <summary>
        /// Comparison ignores case, so "Audit1" matches an existing "AUDIT1". Only names under the
        /// selected card source are checked, because GetSessionNames filters by CardSourceId.
        /// </summary>
        public bool IsSessionNameInUse(string sessionName)
        {
            var n = GetSessionNames();
            var isUsed = n.Any(s => s.Equals(sessionName, StringComparison.OrdinalIgnoreCase));

            return isUsed;
        }

        /// <summary>
        /// Distinct SessionName values among the rows whose CardSourceId equals the selected card
        /// source's id.
        /// </summary>
        public List<string> GetSessionNames()
        {
            var columnList = new List<string>{"CardSourceId"};
            var dalladex = VeldaVioDataManager.Instance();
            return dalladex.GetListOfUniqueColumnValues<ActivitySessionItemTable>(
                new ActivitySessionItemTable {CardSourceId = VeldaVioDataManager.Instance().SelectedCardSource.Id},
                "SessionName", columnList, false);
        }

        /// <summary>
        /// Looks up the scanned id in the customer database through the card source's barcode
        /// field. It returns null unless exactly one row matches, so both unknown and duplicate
        /// barcodes give null. It builds a new, unsaved session item that copies the key, lookup,
        /// report and original manual-update values from that row.
        /// </summary>
        public ActivitySessionItemTable GetSessionItemFromCustomerDatabase(string itemId)
        {
            var dmCustomer = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            var filterColumns = new List<FilterCriteria>();
            var fc = new FilterCriteria(VeldaVioDataManager.Instance().SelectedCardSource.PgKeyFields.BarcodeField,
                                        DalladexCompareMethod.Equal, itemId);
            filterColumns.Add(fc);
            var tableRows = dmCustomer.GetCustomerRecords(filterColumns, true, true);
            if (tableRows.Count != 1)
            {
                return null;
            }

            //Always returns at most 1 item; index is set to the first (and only) item
            var tableRow = tableRows.CurrentRow;
            var cs = VeldaVioDataManager.Instance().SelectedCardSource;
            // This initializer reads LookupField[0..3], ReportField[0..7] and
            // ManualUpdateFieldsOnFixedAssetPresent[0..3], so the card source arrays must have at
            // least those lengths.
            var item = new ActivitySessionItemTable
                            {
                                SessionName = SessionName,
                                CardSourceId = cs.Id,
                                ItemPrimaryKey =
                                    tableRow.GetColumnStringValue(cs.CustomerDatabaseSettings.TableInfo.PrimaryKey),
                                ItemId = itemId,
                                LookupField1 = tableRow.GetColumnStringValue(cs.PgKeyFields.LookupField[0]),
                                LookupField2 = tableRow.GetColumnStringValue(cs.PgKeyFields.LookupField[1]),
                                LookupField3 = tableRow.GetColumnStringValue(cs.PgKeyFields.LookupField[2]),
                                LookupField4 = tableRow.GetColumnStringValue(cs.PgKeyFields.LookupField[3]),
                                ReportField1 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[0]),
                                ReportField2 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[1]),
                                ReportField3 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[2]),
                                ReportField4 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[3]),
                                ReportField5 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[4]),
                                ReportField6 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[5]),
                                ReportField7 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[6]),
                                ReportField8 = tableRow.GetColumnStringValue(cs.PgKeyFields.ReportField[7]),
                                ManualUpdateField1OriginalValue = tableRow.GetColumnStringValue(cs.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent[0]),
                                ManualUpdateField2OriginalValue = tableRow.GetColumnStringValue(cs.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent[1]),
                                ManualUpdateField3OriginalValue = tableRow.GetColumnStringValue(cs.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent[2]),
                                ManualUpdateField4OriginalValue = tableRow.GetColumnStringValue(cs.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent[3]),
                            };
            return item;
        }

        /// <summary>
        /// The values stay in place for every later MarkPresent call until this is called again or
        /// Reset runs.
        /// </summary>
        public void SetManualUpdateFields(string manualUpdateField1Value, string manualUpdateField2Value, string manualUpdateField3Value, string manualUpdateField4Value)
        {
            _manualUpdateField[0] = manualUpdateField1Value;
            _manualUpdateField[1] = manualUpdateField2Value;
            _manualUpdateField[2] = manualUpdateField3Value;
            _manualUpdateField[3] = manualUpdateField4Value;
        }

        /// <summary>
        /// A timeFound of DateTime.MinValue is replaced with the current time in MarkPresent. A
        /// failure is logged with the session name and item id.
        /// </summary>
        public bool MarkSessionItemAsPresent(string sessionItemId, DateTime timeFound)
        {
            if (!MarkPresent(sessionItemId, timeFound))
            {
                DalladexFileLogger.Instance().Write("Session " + SessionName + ": unable to mark session item present " + sessionItemId, MessageType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks every selected item, continuing past failures and counting them. LastActionResult
        /// is true only when none failed, and an empty selection also gives true.
        /// </summary>
        public bool MarkSelectedRecordsPresent()
        {
            var numFailedScans = 0;

            foreach (var sessionItemId in SelectedSessionItemRecordIds)
            {
                if (!MarkPresent(sessionItemId))
                {
                    numFailedScans++;
                    DalladexFileLogger.Instance().Write("Session " + SessionName + ": unable to mark session item present " + sessionItemId, MessageType.Error);
                }
            }
            LastActionResult = numFailedScans == 0;
            return LastActionResult;
        }

        /// <summary>
        /// Opens a modal list of the session's Unprocessed items. It returns true and sets the out
        /// id only when the dialog closes with a true result; a false or null result returns false
        /// with an empty id.
        /// </summary>
        public bool ShowUnprocessedItemsWindow(out string seletedSessionItemId)
        {
            seletedSessionItemId = string.Empty;
            // Only items still Unprocessed are offered.
            var sessionUnprocessedItems = new List<ActivitySessionItem>(GetSessionItems().Where(item => item.StatusId == ActivitySessionItemStatus.Unprocessed));
            var wndUnprocessedItemsList = new UnprocessedItemsListWindow(sessionUnprocessedItems);
            var dialogResult = wndUnprocessedItemsList.ShowDialog();
            if ((dialogResult != null) && ((bool)dialogResult))
            {
                seletedSessionItemId = wndUnprocessedItemsList.SelectedSessionItemId;
            }
            if ((dialogResult == null) || (!((bool) dialogResult)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads one item by SessionName and ItemId. Connection and transaction may be null when
        /// called from the public overload. Returns the first match, or null when nothing matches
        /// or no select command is built; only the no-match case is logged.
        /// </summary>
        private ActivitySessionItemTable GetSessionItem(DbConnection connection, DbTransaction transaction, string itemId)
        {
            var item = new ActivitySessionItemTable{SessionName = SessionName, ItemId = itemId};
            var dalladex = VeldaVioDataManager.Instance();
            if (_tableSource == null)
            {
                _tableSource = item.CreateTableSource(dalladex.Database);
            }
            var filterColumns = new List<string> { "SessionName", "ItemId" };
            var cmd = item.CreateSelectCommand(_tableSource, filterColumns, true, null);
            if (cmd != null)
            {
                cmd.Connection = connection;
                cmd.Transaction = transaction;
                var retrievedItems = item.ReadRecords(dalladex.Database, cmd);
                if (retrievedItems.Count == 0)
                {
                    LogErrorMessage("unable to retrieve session item", itemId);
                    return null;
                }
                return (ActivitySessionItemTable)retrievedItems[0];
            }
            return null;
        }

        /// <summary>
        /// Builds messages such as "Session S1: unable to retrieve session item 42" and writes them
        /// to the file log as errors.
        /// </summary>
        private void LogErrorMessage(string subMessage, string itemId)
        {
            var message = "Session " + SessionName + ": " + subMessage + " " + itemId;
            DalladexFileLogger.Instance().Write(message, MessageType.Error);
        }

        /// <summary>
        /// Items with status New are deleted, while every other status is restored by
        /// UpdateSessionItem. Exceptions are passed to HandleException, whose result is ignored
        /// here, and turn into false, so the transaction in ResetSelectedRecords carries on with
        /// the next item.
        /// </summary>
        private bool ResetStatus(DbConnection connection, DbTransaction transaction, string itemId)
        {
            bool retValue;
            try
            {
                var item = GetSessionItem(connection, transaction, itemId);
                if (item == null)
                {
                    return false;
                }
                if (item.StatusId == ActivitySessionItemStatus.New)
                {
                    retValue = DeleteActivitySessionItem(connection, transaction, item);
                }
                else
                {
                    retValue = UpdateSessionItem(connection, transaction, item);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Restores the Unprocessed status, the original manual-update values, IsUpdated = false and
        /// an empty scan time. Only columns that differ are written, and the row is matched by Id.
        /// </summary>
        private bool UpdateSessionItem(DbConnection connection, DbTransaction transaction, ActivitySessionItemTable sessionItem)
        {
            var filterColumns = new List<string>
                                          {
                                              "Id"
                                          };
            var updateFields = new List<KeyValuePair<string, object>>();
            if (sessionItem.StatusId != ActivitySessionItemStatus.Unprocessed)
            {
                updateFields.Add(new KeyValuePair<string, object>("StatusId", ActivitySessionItemStatus.Unprocessed));
            }

            if (sessionItem.ManualUpdateField1 != sessionItem.ManualUpdateField1OriginalValue)
            {
                updateFields.Add(new KeyValuePair<string, object>("ManualUpdateField1", sessionItem.ManualUpdateField1OriginalValue));
            }

            if (sessionItem.ManualUpdateField2 != sessionItem.ManualUpdateField2OriginalValue)
            {
                updateFields.Add(new KeyValuePair<string, object>("ManualUpdateField2", sessionItem.ManualUpdateField2OriginalValue));
            }

            if (sessionItem.ManualUpdateField3 != sessionItem.ManualUpdateField3OriginalValue)
            {
                updateFields.Add(new KeyValuePair<string, object>("ManualUpdateField3", sessionItem.ManualUpdateField3OriginalValue));
            }

            if (sessionItem.ManualUpdateField4 != sessionItem.ManualUpdateField4OriginalValue)
            {
                updateFields.Add(new KeyValuePair<string, object>("ManualUpdateField4", sessionItem.ManualUpdateField4OriginalValue));
            }

            if (sessionItem.IsUpdated)
            {
                updateFields.Add(new KeyValuePair<string, object>("IsUpdated", false));
            }

            if (sessionItem.ScanDateTime != null)
            {
                updateFields.Add(new KeyValuePair<string, object>("ScanDateTime", null));
            }

            // An item already in its reset state needs no command and counts as success.
            if (updateFields.Count == 0)
            {
                return true;
            }

            // Uses the _tableSource cached by the GetSessionItem call that ResetStatus makes just
            // before this.
            var cmd = sessionItem.CreateUpdateCommand(_tableSource, updateFields, filterColumns, true);
            cmd.Connection = connection;
            cmd.Transaction = transaction;
            var retValue = sessionItem.Update(_tableSource, cmd) > 0;
            return retValue;
        }

        /// <summary>
        /// Writes one log row per session item. Empty sessions return true so the close can
        /// proceed. A missing primary key in the customer table settings returns false before any
        /// connection opens. Both data managers' transactions are committed only after every item
        /// succeeds. Any early return skips the commits, and the finally block disposes both
        /// transactions.
        /// </summary>
        private bool CreateLogEntriesForSessionItems()
        {
            var items = GetSessionItems();
            if (items == null || (!items.Any()))
            {
                return true;
            }
            var veldaVioData = VeldaVioDataManager.Instance();
            // A workstation without a LocationId logs location 0, and a missing current user is
            // logged as user -1.
            var locationId = LocalApplicationDataManager.Instance().GetWorkstationOptions().LocationId ?? 0;

            var cs = veldaVioData.SelectedCardSource;
            var dalladexCustomerData = CustomerDataManager.Create(cs);
            var userId = veldaVioData.CurrentUser != null ? veldaVioData.CurrentUser.UserId : -1;

            var primaryKeyField = cs.CustomerDatabaseSettings.TableInfo.PrimaryKey;
            if (string.IsNullOrEmpty(primaryKeyField))
            {
                return false;
            }
            try
            {
                using (dalladexCustomerData.CreateConnection())
                using (veldaVioData.CreateConnection())
                {
                    // One LogPersonTable is reused for all items; CreateLogEntry sets every logged
                    // field before each insert.
                    var logEntry = new LogPersonTable();
                    foreach (var item in items)
                    {
                        //update any manual update field on the customer database
                        if (((item.StatusId == null) || (item.StatusId != ActivitySessionItemStatus.Unprocessed)) && cs.OptionsPgTrackInfo.ManualUpdateOnFixedAssetPresent)
                        {
                            if (!dalladexCustomerData.UpdateCustomerRecordWithManualUpdateData(primaryKeyField, item))
                            {
                                return false;
                            }
                        }

                        if (!CreateLogEntry(logEntry, item, userId, locationId))
                        {
                            return false;
                        }
                    }
                    // The customer transaction is committed before the VeldaVio transaction.
                    dalladexCustomerData.Transaction.Commit();
                    veldaVioData.Transaction.Commit();
                }
            }
            catch (Exception exc)
            {
                if (exc.HandleException())
                {
                    throw;
                }
                return false;
            }
            finally
            {
                dalladexCustomerData.DisposeTransaction();
                veldaVioData.DisposeTransaction();
            }
            return true;
        }

        private bool CreateLogEntry(LogPersonTable logTable, ActivitySessionItem activitySessionItem, int userId, int locationId)
        {
            // An item whose status is null or Unprocessed is logged as not found and stamped with
            // the current time. Other items are logged as found at their scan time.
            var isNewItem = activitySessionItem.StatusId == null || activitySessionItem.StatusId == ActivitySessionItemStatus.Unprocessed;
            var dalladex = VeldaVioDataManager.Instance();
            var cs = dalladex.SelectedCardSource;
            var cardSourceId = cs.Id;
            logTable.ActionId = isNewItem ? (int?)ActionList.PgKeyItemNotFound : (int?)ActionList.PgKeyItemFound;
            logTable.ResultId = (int)LogActionResults.Success;
            logTable.DateOfEvent = isNewItem ? DateTime.Now : activitySessionItem.ScanDateTime;
            logTable.UserId = userId;
            logTable.LocationId = locationId;
            logTable.CardSourceId = cardSourceId;
            logTable.CardHolderId =  Convert.ToString(activitySessionItem.ItemId);
            logTable.SessionName = SessionName;
            // A lookup field left blank in the card source settings is logged as an empty string,
            // whatever the item holds.
            logTable.LookupField1 = (!string.IsNullOrEmpty(cs.PgKeyFields.LookupField[0])) ? activitySessionItem.LookupField1 : string.Empty;
            logTable.LookupField2 = (!string.IsNullOrEmpty(cs.PgKeyFields.LookupField[1])) ? activitySessionItem.LookupField2 : string.Empty;
            logTable.LookupField3 = (!string.IsNullOrEmpty(cs.PgKeyFields.LookupField[2])) ? activitySessionItem.LookupField3 : string.Empty;
            logTable.LookupField4 = (!string.IsNullOrEmpty(cs.PgKeyFields.LookupField[3])) ? activitySessionItem.LookupField4 : string.Empty;
            
            // Blank report fields log an empty string. A report field mapped to a manual-update
            // field logs the item's manual value: with _reportManualUpdate[0] = 2, ReportField1
            // takes GetManualUpdateField(2) instead of the item's ReportField1.
            logTable.ReportField1 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[0])) ? (_reportManualUpdate[0] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[0]) : activitySessionItem.ReportField1 : string.Empty;
            logTable.ReportField2 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[1])) ? (_reportManualUpdate[1] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[1]) : activitySessionItem.ReportField2 : string.Empty;
            logTable.ReportField3 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[2])) ? (_reportManualUpdate[2] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[2]) : activitySessionItem.ReportField3 : string.Empty;
            logTable.ReportField4 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[3])) ? (_reportManualUpdate[3] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[3]) : activitySessionItem.ReportField4 : string.Empty;
            logTable.ReportField5 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[4])) ? (_reportManualUpdate[4] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[4]) : activitySessionItem.ReportField5 : string.Empty;
            logTable.ReportField6 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[5])) ? (_reportManualUpdate[5] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[5]) : activitySessionItem.ReportField6 : string.Empty;
            logTable.ReportField7 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[6])) ? (_reportManualUpdate[6] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[6]) : activitySessionItem.ReportField7 : string.Empty;
            logTable.ReportField8 = (!string.IsNullOrEmpty(cs.PgKeyFields.ReportField[7])) ? (_reportManualUpdate[7] != 0) ? activitySessionItem.GetManualUpdateField(_reportManualUpdate[7]) : activitySessionItem.ReportField8 : string.Empty;
            // A table source and dataset are built for each insert, and the new row is created
            // from the dataset's first table.
            logTable.GetTableSourceAndDataSetForInsert(dalladex.Database, out var tableSource, out var dataSet);
            return dalladex.Insert(logTable, tableSource, logTable.CreateNewRow(dataSet.Tables[0])) > 0;
        }

        private bool DeleteActivitySessionItems()
        {
            //is used when the session is complete e.g. with Close or Delete session buttons
            if (String.IsNullOrEmpty(SessionName))
            {
                return false;
            }

            var filterColumns = new List<string>
                                          {
                                              "SessionName"
                                          };

            // Deletes every row carrying this session name, without filtering by card source.
            // Returns true only when at least one row was removed, so an already empty session
            // gives false.
            return VeldaVioDataManager.Instance().Delete(new ActivitySessionItemTable{SessionName = SessionName}, null, null, filterColumns, true) > 0;
        }

        /// <summary>
        /// Deletes the single row matching the item's SessionName and ItemId, and it runs in the
        /// caller's transaction. Returns true only when exactly one row was removed.
        /// </summary>
        private bool DeleteActivitySessionItem(DbConnection connection, DbTransaction transaction, ActivitySessionItemTable activitySessionItemTable)
        {
            var filterColumns = new List<string>
                                          {
                                              "SessionName",
                                              "ItemId"
                                          };
            
            return VeldaVioDataManager.Instance().Delete(activitySessionItemTable, connection, transaction, filterColumns, true) == 1;
        }

        private bool MarkPresent(string itemId)
        {
            //use time on machine that ActiveAdmin is running on
            return MarkPresent(itemId, DateTime.Now);
        }

        /// <summary>
        /// Loads the item without a transaction, stamps the scan time and the stored manual-update
        /// values, and saves it. Any exception is reported through HandleException, whose result is
        /// ignored, so it returns false instead of throwing.
        /// </summary>
        private bool MarkPresent(string itemId, DateTime timeFound)
        {
            try
            {
                ActivitySessionItemTable item = GetSessionItem(itemId);
                if (item == null)
                {
                    return false;
                }
                //timeFound is always determined on the machine that ActiveAdmin is running on
                var foundDate = (timeFound == DateTime.MinValue) ? DateTime.Now : timeFound;
                // New and Present items keep their status. Every other status becomes Present.
                if (item.StatusId != ActivitySessionItemStatus.New && item.StatusId != ActivitySessionItemStatus.Present)
                {
                    item.StatusId = ActivitySessionItemStatus.Present;
                }
                // All four values are written, including nulls, replacing whatever the item held
                // before.
                item.ManualUpdateField1 = _manualUpdateField[0];
                item.ManualUpdateField2 = _manualUpdateField[1];
                item.ManualUpdateField3 = _manualUpdateField[2];
                item.ManualUpdateField4 = _manualUpdateField[3];
                // IsUpdated marks the item as holding scanned manual values. UpdateSessionItem
                // clears it, and GetManualUpdateColumnNamesAndValues reads it to choose between
                // current and original values.
                item.IsUpdated = true;
                item.ScanDateTime = foundDate;
                // Success means the update reported at least one affected row.
                return item.Update(VeldaVioDataManager.Instance().Database) > 0;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Returns four caption/value pairs for the first selected item, or null when that item
        /// cannot be read. SelectedSessionItemRecordIds must hold at least one id. Values come from
        /// the current manual fields once the item is updated, and otherwise from the original
        /// values.
        /// </summary>
        public KeyValuePair<string, string>[] GetManualUpdateColumnNamesAndValues()
        {
            var itemList = new KeyValuePair<string, string>[NumManualUpdateFields];
            //Use the first
            var item = GetSessionItem(SelectedSessionItemRecordIds[0]);
            if (item == null)
            {
                return null;
            }
            var cs = VeldaVioDataManager.Instance().SelectedCardSource;
            for (var i = 0; i < NumManualUpdateFields; i++)
            {
                var columnName = cs.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent[i];
                var columnValue = (item.IsUpdated) ? item.GetManualUpdateField(i + 1) : item.GetManualUpdateFieldOriginalValue(i + 1);
                if (!string.IsNullOrEmpty(columnName))
                {
                    // Non-empty column names are replaced with their caption from the card
                    // source's column attributes. Empty names stay as they are, paired with their
                    // value.
                    columnName = cs.ColumnAttributesList[columnName].Caption;
                }
                itemList[i] = new KeyValuePair<string, string>(columnName, columnValue);
            }
            return itemList;
        }
    }
}
