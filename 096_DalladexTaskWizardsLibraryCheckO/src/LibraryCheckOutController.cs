/*
 * Runs a library check-out wizard: it collects the selected item records, applies manual and
 * event-driven field updates to each one, and writes borrow and log records for it. A single
 * shared instance holds the state across wizard steps: the selected rows, eight manual update
 * values, the borrower, a copy of the card source's library settings, and the last due date. Items
 * are added by barcode lookup, and ProcessCheckOut then handles each item in order: manual update,
 * auto update, borrow entry, log entry, and finally the email event. Reset restores the starting
 * state by reloading the settings copy from the selected card source and clearing the selection,
 * borrower and due date.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.CardSource;
using Dalladex.RecordLookup.ViewModels;
using Dalladex.CustomerData;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.WorkstationTaskSettings;
using LoanPeriodUnitOptions = Dalladex.TaskWizards.LibraryCheckOut.LibraryCheckOutSettings.LoanPeriodUnitOptions;
using DueDateStyles = Dalladex.TaskWizards.LibraryCheckOut.LibraryCheckOutSettings.DueDateStyles;
using ItemDescriptor = Dalladex.TaskWizards.LibraryCheckOut.ViewModels.ItemDescriptor;
using LoanPeriodTimeOptions = Dalladex.TaskWizards.LibraryCheckOut.LibraryCheckOutSettings.LoanPeriodTimeOptions;

#endregion

namespace Dalladex.TaskWizards.LibraryCheckOut
{
    /// <summary>
    /// Wizard steps share one instance through Instance, so any state set in one step stays until
    /// Reset is called again.
    /// </summary>
    internal class LibraryCheckOutController
    {
        #region private fields

        /// <summary>
        /// Lazy creates the controller on the first read of Instance and returns that same object
        /// on every later read.
        /// </summary>
        private static Lazy<LibraryCheckOutController> _instance = new Lazy<LibraryCheckOutController>(() => new LibraryCheckOutController());

        /// <summary>
        /// Set only when a borrow entry is created, so it holds the due date of the most recently
        /// checked-out item; Reset sets it back to null.
        /// </summary>
        private DateTime? _dueDate;
        /// <summary>
        /// Eight slots, one for each manual update field setting, matched by position.
        /// SetManualUpdateFields fills them and UpdateCustomerRecordWithManualUpdateData reads
        /// them.
        /// </summary>
        private string[] _manualUpdateField;
        private CheckOutReturnTaskSettings _workstationSettings;
        /// <summary>
        /// Customer database rows for the items picked for this check out. A row is added only when
        /// its barcode lookup finds exactly one record.
        /// </summary>
        private List<DataRow> _selectedItems;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private LibraryCheckOutController()
        {
            // instantiate private members
            try
            {
                // Starts with default workstation settings. If Reset throws, the exception is
                // passed to HandleException and the selected list can stay null, which is why
                // later methods check it for null.
                _workstationSettings = new CheckOutReturnTaskSettings();

                // reset
                Reset();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        #region public members

        public static LibraryCheckOutController Instance => _instance.Value;

        /// <summary>
        /// Public code can set this but not read it; when it is null, the borrow and log entries
        /// leave all borrower fields unset.
        /// </summary>
        public SearchResult BorrowerInfo
        {
            private get;
            set;
        }

        /// <summary>
        /// Holds the outcome of the most recent ProcessCheckOut call. It is also true when no items
        /// were selected.
        /// </summary>
        public bool LastActionResult
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns an empty string until a check out has set the due date, and also whenever the
        /// loan period is off in the settings copy.
        /// </summary>
        public string DueDateDisplayText
        {
            get
            {
                if (LibraryCheckOutSettings == null || !LibraryCheckOutSettings.EnableLoanPeriod || !_dueDate.HasValue)
                {
                    return string.Empty;
                }

                // Both patterns depend on the current culture: "f" gives the long date with a
                // short time, and "D" gives the long date only.
                return _dueDate.Value.ToString(LibraryCheckOutSettings.ShowTime ? "f" : "D");
            }
        }

        public LibraryCheckOutSettings LibraryCheckOutSettings { get; set; }

        /// <summary>
        /// The getter returns the stored instance itself, so changes made to the returned object
        /// change the controller's settings.
        /// </summary>
        public CheckOutReturnTaskSettings WorkstationSettings
        {
            get
            {
                return _workstationSettings;
            }
            set
            {
                // A null value is replaced with new default settings, so the getter never returns
                // null after a set.
                if (value == null)
                {
                    _workstationSettings = new CheckOutReturnTaskSettings();
                    return;
                }

                // Stores the result of DeepClone rather than the object the caller passed in.
                _workstationSettings = value.DeepClone();
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Handlers receive an asset barcode and return, through the out parameter, the field
        /// values to write to that asset's record.
        /// </summary>
        public delegate void PerformAutoUpdatesHandler(string assetBarcodeValue, out TokenValueDictionary updatedFieldValues);

        /// <summary>
        /// Raised once for each item checked out, after both its borrow entry and its log entry
        /// were inserted.
        /// </summary>
        public delegate void SendEmailDelegate(string assetPrimaryKey, int borrowPrimaryKey);

        public event SendEmailDelegate SendEmail;

        public event PerformAutoUpdatesHandler PerformAutoUpdates;

        private void OnSendEmail(string assetPrimaryKey, int borrowPrimaryKey)
        {
            if (SendEmail == null)
            {
                return;
            }

            SendEmail(assetPrimaryKey, borrowPrimaryKey);
        }

        /// <summary>
        /// When no handler is attached, an empty dictionary is returned, so
        /// AutoUpdateCustomerRecord stops before it queries the database.
        /// </summary>
        private void OnPerformAutoUpdates(string assetBarcodeValue, out TokenValueDictionary updatedFieldValues)
        {
            if (PerformAutoUpdates == null)
            {
                updatedFieldValues = new TokenValueDictionary();
                return;
            }

            // When several handlers are attached, the out value comes from the last handler
            // invoked, as with any multicast delegate.
            PerformAutoUpdates(assetBarcodeValue, out updatedFieldValues);
        }

        #endregion

        #region controller methods

        /// <summary>
        /// Callable at any time to begin a new check out; any items selected so far are dropped
        /// without being logged.
        /// </summary>
        public void Reset()
        {
            _selectedItems = new List<DataRow>();
            // Replacing the array sets all eight manual values back to null until
            // SetManualUpdateFields is called.
            _manualUpdateField = new string[8];

            // storing the system-wide workstation settings, as the user may change these settings in the UI.
            var settings = (LibraryCheckOutSettings)Dalladex.VeldaVio.VeldaVioDataManager.Instance().SelectedCardSource.OptionsPgTrackInfo.LibraryCheckOutSettings;
            // Later edits such as SetDueDate go to this copy. IsManualUpdateEnabled,
            // IsLoanPeriodEnabled and UpdateCustomerRecordWithManualUpdateData read the card
            // source settings directly instead of this copy.
            LibraryCheckOutSettings = settings == null ? new LibraryCheckOutSettings() : settings.DeepClone();

            BorrowerInfo = null;
            _dueDate = null;
        }

        public void ClearSelectedItems()
        {
            _selectedItems.Clear();
        }

        /// <summary>
        /// Returns null and selects nothing when the barcode matches zero records or more than one.
        /// Duplicates are not checked here; IsItemAlreadySelected is the separate test for that.
        /// </summary>
        public ItemDescriptor GetItemDescriptorFromCustomerDatabase(string itemId)
        {
            var itemDataRow = GetItemFromCustomerDatabase(itemId);
            if (itemDataRow == null)
            {
                return null;
            }

            // Adding the row here is what makes the item part of the next ProcessCheckOut.
            _selectedItems.Add(itemDataRow);

            return GetItemDescriptorFromDataRow(itemDataRow);
        }

        /// <summary>
        /// Compares the barcode column with an exact, case-sensitive string match and removes only
        /// the first matching row.
        /// </summary>
        public bool RemoveItemFromSelectedList(string itemId)
        {
            var cardSource = VeldaVioDataManager.Instance().SelectedCardSource;

            foreach (var item in _selectedItems)
            {
                if (string.Equals(item.GetColumnStringValue(cardSource.PgKeyFields.BarcodeField), itemId))
                {
                    // Returning right after Remove keeps the foreach from moving on over the list
                    // it just changed.
                    _selectedItems.Remove(item);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True only when manual updates are turned on and at least one of the first eight field
        /// names is non-empty. A missing settings object throws, and the catch turns that into
        /// false.
        /// </summary>
        public bool IsManualUpdateEnabled()
        {
            try
            {
                var librarySettings = (LibraryCheckOutSettings)Dalladex.VeldaVio.VeldaVioDataManager.Instance().SelectedCardSource.OptionsPgTrackInfo.LibraryCheckOutSettings;

                if (!librarySettings.EnableManualUpdates)
                {
                    return false;
                }

                // For example, if only slot 5 holds a column name, the loop reaches i = 4 and
                // returns true.
                for (var i = 0; i < 8; i++)
                {
                    if (!string.IsNullOrEmpty(librarySettings.ManualUpdateFields[i]))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Reads the card source settings rather than the settings copy, so SetDueDate has no
        /// effect on this result; IsDueDateEnabled reads the copy.
        /// </summary>
        public bool IsLoanPeriodEnabled()
        {
            try
            {
                return ((LibraryCheckOutSettings)Dalladex.VeldaVio.VeldaVioDataManager.Instance().SelectedCardSource.OptionsPgTrackInfo.LibraryCheckOutSettings).EnableLoanPeriod;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Matches with ToString on the barcode column, so a DBNull barcode matches only an empty
        /// itemId.
        /// </summary>
        public bool IsItemAlreadySelected(string itemId)
        {
            var idColumn = Dalladex.VeldaVio.VeldaVioDataManager.Instance().SelectedCardSource.PgKeyFields.BarcodeField;
            return _selectedItems.Any(item => item[idColumn].ToString() == itemId);
        }

        /// <summary>
        /// The eight values go into slots 0 to 7 and are later written to the columns named at the
        /// same positions in ManualUpdateFields.
        /// </summary>
        public void SetManualUpdateFields(string manualUpdateField1Value, string manualUpdateField2Value, string manualUpdateField3Value, string manualUpdateField4Value, string manualUpdateField5Value, string manualUpdateField6Value, string manualUpdateField7Value, string manualUpdateField8Value)
        {
            _manualUpdateField[0] = manualUpdateField1Value;
            _manualUpdateField[1] = manualUpdateField2Value;
            _manualUpdateField[2] = manualUpdateField3Value;
            _manualUpdateField[3] = manualUpdateField4Value;
            _manualUpdateField[4] = manualUpdateField5Value;
            _manualUpdateField[5] = manualUpdateField6Value;
            _manualUpdateField[6] = manualUpdateField7Value;
            _manualUpdateField[7] = manualUpdateField8Value;
        }

        public bool IsDueDateEnabled()
        {
            return LibraryCheckOutSettings.EnableLoanPeriod;
        }

        /// <summary>
        /// Changes only the settings copy, which CalculateDueDate reads at check out; the card
        /// source settings stay unchanged.
        /// </summary>
        public void SetDueDate(DueDateStyles dueDateStyle, DateTime fixedDueDate, int loanLength, LoanPeriodUnitOptions dueDateUnit)
        {
            LibraryCheckOutSettings.DueDateStyle = dueDateStyle;
            LibraryCheckOutSettings.FixedDueDate = fixedDueDate;
            LibraryCheckOutSettings.LoanPeriod = loanLength;
            LibraryCheckOutSettings.LoanPeriodUnit = dueDateUnit;
        }

        /// <summary>
        /// Computes a loan-period due date whatever due date style is chosen, by switching the
        /// style to LoanPeriod for the calculation and then switching it back.
        /// </summary>
        public DateTime GetDefaultDueDate()
        {
            var holdStyle = LibraryCheckOutSettings.DueDateStyle;
            LibraryCheckOutSettings.DueDateStyle = DueDateStyles.LoanPeriod;

            var dueDate = CalculateDueDate();

            // CalculateDueDate catches its own exceptions, so the saved style is always put back.
            LibraryCheckOutSettings.DueDateStyle = holdStyle;

            // When the loan period is off or the calculation failed, the fallback is midnight at
            // the start of tomorrow.
            return dueDate ?? DateTime.Today.AddDays(1);
        }

        /// <summary>
        /// Gives the UI the current values of the configured manual update columns, read from the
        /// first selected item only. Returns null when nothing is selected.
        /// </summary>
        public KeyValuePair<string, string>[] GetManualUpdateColumnNamesAndValues()
        {
            if (_selectedItems == null || _selectedItems.Count < 1)
            {
                return null;
            }

            // The array always has eight entries; slots whose setting is empty stay as default
            // pairs with a null key and a null value.
            var manualUpdateColumnValues = new KeyValuePair<string, string>[8];

            var itemRecord = _selectedItems[0];

            for (var manualUpdateIndex = 0; manualUpdateIndex < 8; manualUpdateIndex++)
            {
                var columnName = LibraryCheckOutSettings.ManualUpdateFields[manualUpdateIndex];

                if (string.IsNullOrEmpty(columnName))
                {
                    continue;
                }

                // The DataRow indexer throws when the column is absent, and that exception is not
                // caught here. A DBNull value turns into an empty string through ToString.
                var columnValue = itemRecord[columnName] ?? string.Empty;

                manualUpdateColumnValues[manualUpdateIndex] = new KeyValuePair<string, string>(columnName, columnValue.ToString());
            }

            return manualUpdateColumnValues;
        }

        /// <summary>
        /// Runs the whole check out for every selected row. The selection is not cleared
        /// afterwards.
        /// </summary>
        public void ProcessCheckOut()
        {
            LastActionResult = CreateLogEntriesForItems();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Determines the loan period end date/time. If loan period settings are disabled, returns Null.
        /// </summary>
        private DateTime? CalculateDueDate()
        {
            // Any exception is passed to HandleException and gives null, the same result as a
            // disabled loan period.
            try
            {
                if (LibraryCheckOutSettings == null || !LibraryCheckOutSettings.EnableLoanPeriod)
                {
                    return null;
                }

                var hourIncluded = false;
                // Starts from the current local time, so every call gives a slightly different due
                // date.
                var loanPeriodEnd = DateTime.Now;

                switch (LibraryCheckOutSettings.DueDateStyle)
                {
                    case DueDateStyles.LoanPeriod:
                        switch (LibraryCheckOutSettings.LoanPeriodUnit)
                        {
                            case LoanPeriodUnitOptions.Hours:

                                /* With hours, due dates will be set for a point in time a certain number of
                                 * hours after the item is checked out (e.g., if an item is checked out at
                                 * 9:30am on Tuesday, January 20th, 2015 with a loan period of 12 hours, it will be due
                                 * at 9:30pm on Tuesday, January 20th, 2015).
                                 */
                                loanPeriodEnd = loanPeriodEnd.AddHours(LibraryCheckOutSettings.LoanPeriod);
                                // Marks the result as an exact time, so the specific-time step
                                // below leaves it unchanged.
                                hourIncluded = true;
                                break;
                            case LoanPeriodUnitOptions.Days:
                                loanPeriodEnd = loanPeriodEnd.AddDays(LibraryCheckOutSettings.LoanPeriod);
                                break;
                            case LoanPeriodUnitOptions.Weeks:
                                // Weeks become days, so a loan period of 2 gives AddDays(14).
                                loanPeriodEnd = loanPeriodEnd.AddDays(LibraryCheckOutSettings.LoanPeriod * 7);
                                break;
                            case LoanPeriodUnitOptions.Months:
                                // AddMonths clamps to the end of the month, so January 31 plus one
                                // month gives the last day of February.
                                loanPeriodEnd = loanPeriodEnd.AddMonths(LibraryCheckOutSettings.LoanPeriod);
                                break;
                            case LoanPeriodUnitOptions.Years:
                                loanPeriodEnd = loanPeriodEnd.AddYears(LibraryCheckOutSettings.LoanPeriod);
                                break;
                            default:
                                // An unknown unit is treated as days.
                                loanPeriodEnd = loanPeriodEnd.AddDays(LibraryCheckOutSettings.LoanPeriod);
                                break;
                        }
                        break;
                    case DueDateStyles.Fixed:
                        // A missing fixed date falls back to now. A style other than LoanPeriod or
                        // Fixed also leaves the result at now.
                        loanPeriodEnd = LibraryCheckOutSettings.FixedDueDate ?? loanPeriodEnd;
                        break;
                }

                // Runs for both due date styles, so a fixed due date also gets its time of day
                // replaced here.
                switch (LibraryCheckOutSettings.LoanPeriodTime)
                {
                    case LoanPeriodTimeOptions.SpecificTime:
                        if (LibraryCheckOutSettings.LoanPeriodFixedTime != null && !hourIncluded)
                        {
                            var chosenTime = LibraryCheckOutSettings.LoanPeriodFixedTime.Value;
                            var newTime = new TimeSpan(chosenTime.Hour, chosenTime.Minute, 0);
                            // Keeps the date and sets the chosen hour and minute, with zero
                            // seconds. For example, checked out at 10:15 with a 3-day loan and a
                            // fixed time of 17:00, the item is due three days later at 17:00.
                            loanPeriodEnd = loanPeriodEnd.Date + newTime;
                        }
                        break;
                }

                return loanPeriodEnd;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return null;
            }
        }

        /// <summary>
        /// Create necessary log entries for the selected asset(s).
        /// </summary>
        private bool CreateLogEntriesForItems()
        {
            // An empty or null selection counts as success even though nothing is written.
            if (_selectedItems == null || !_selectedItems.Any())
            {
                return true;
            }

            // The workstation location and the data manager are looked up once and then shared by
            // every item.
            var server = VeldaVioDataManager.Instance();
            var workstationLocationId = ApplicationServices.GetWorkstationLocation();
            var customerDataManager = CustomerDataManager.Create(server.SelectedCardSource);

            try
            {
                // for each selected item create a borrow log
                foreach (var item in _selectedItems)
                {
                    // Update all manual fields for the selected item record
                    UpdateCustomerRecordWithManualUpdateData(customerDataManager, item);

                    // Perform any auto-updates configured for the selected item record
                    AutoUpdateCustomerRecord(customerDataManager, item);

                    // Create a log entry in the borrow table
                    int borrowLogId;
                    // On failure the loop stops at once. Entries written for earlier items remain,
                    // and later items get no entries.
                    if (!CreateBorrowTableEntry(item, workstationLocationId, out borrowLogId))
                    {
                        return false;
                    }

                    // Create a log entry in the LogPerson table
                    if (!CreateLogPersonEntry(item, workstationLocationId))
                    {
                        return false;
                    }

                    // Raised only after both inserts for this item succeeded.
                    SendCheckOutEmail(item, borrowLogId);
                }
            }
            catch (Exception exception)
            {
                // The exception is rethrown only when HandleException returns true. Otherwise the
                // check out is reported as failed.
                if (exception.HandleException())
                {
                    throw;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the eight manual values to this item's database record and then copies them into
        /// the in-memory row. Returns false when there is nothing to write or the update fails.
        /// </summary>
        private bool UpdateCustomerRecordWithManualUpdateData(CustomerDataManager customerDataManager, DataRow item)
        {
            var cardSource = VeldaVioDataManager.Instance().SelectedCardSource;
            var idColumn = cardSource.PgKeyFields.BarcodeField;
            var librarySettings = (LibraryCheckOutSettings)cardSource.OptionsPgTrackInfo.LibraryCheckOutSettings;

            if (librarySettings == null)
            {
                return false;
            }

            if (!librarySettings.EnableManualUpdates)
            {
                return false;
            }

            // Finds the record again by barcode so that the update goes through the customer data
            // manager's record set.
            var cardSourceRecordFilterCriteria = new List<FilterCriteria> { new FilterCriteria(idColumn, DalladexCompareMethod.Equal, item[idColumn]) };
            var cardSourceRecords = customerDataManager.GetCustomerRecords(cardSourceRecordFilterCriteria);

            // Zero or several matches are skipped, so that a non-unique barcode never causes
            // several records to be updated.
            if (cardSourceRecords.Count != 1)
            {
                return false;
            }

            var cardSourceRecord = cardSourceRecords.CurrentRow;

            var updatedField = new List<KeyValuePair<string, object>>();

            for (var manualUpdateIndex = 0; manualUpdateIndex < librarySettings.ManualUpdateFields.Count(); manualUpdateIndex++)
            {
                var fieldName = librarySettings.ManualUpdateFields[manualUpdateIndex];

                // Skips empty slots and names the record's table lacks, so a mistyped column name
                // in the settings is ignored silently.
                if (string.IsNullOrEmpty(fieldName) || !cardSourceRecord.Table.Columns.Contains(fieldName))
                {
                    continue;
                }

                // The value comes from the slot at the same index. A slot that
                // SetManualUpdateFields never filled since Reset holds null.
                updatedField.Add(new KeyValuePair<string, object>(fieldName, _manualUpdateField[manualUpdateIndex]));
            }

            if (!updatedField.Any())
            {
                return false;
            }

            if (!customerDataManager.UpdateCustomerRecords(cardSourceRecords, updatedField))
            {
                return false;
            }

            // Copying the values into the row keeps the later borrow and log entries, which read
            // this row, consistent with the database.
            foreach (var updatedKeyValuePair in updatedField)
            {
                item[updatedKeyValuePair.Key] = updatedKeyValuePair.Value;
            }

            return true;
        }

        /// <summary>
        /// Asks the PerformAutoUpdates handlers for values for this barcode, writes them to the
        /// single matching record, and mirrors them into the row. Any failure gives false and does
        /// not stop the check out.
        /// </summary>
        private bool AutoUpdateCustomerRecord(CustomerDataManager customerDataManager, DataRow item)
        {
            try
            {
                var idColumn = VeldaVioDataManager.Instance().SelectedCardSource.PgKeyFields.BarcodeField;

                TokenValueDictionary updatedFieldValues;

                OnPerformAutoUpdates(item[idColumn].ToString(), out updatedFieldValues);

                if (updatedFieldValues == null || updatedFieldValues.GetNumberOfEntries() < 1)
                {
                    return false;
                }

                var cardSourceRecordFilterCriteria = new List<FilterCriteria>
                {
                    new FilterCriteria(idColumn, DalladexCompareMethod.Equal, item[idColumn])
                };
                var cardSourceRecords = customerDataManager.GetCustomerRecords(cardSourceRecordFilterCriteria);

                if (cardSourceRecords.Count != 1)
                {
                    return false;
                }
                
                // Converts the dictionary into column/value pairs, using the record's table
                // columns; a null result means there is nothing to apply.
                var updatedField = updatedFieldValues.ToKeyValuePairList(cardSourceRecords.Table.Columns);

                if (updatedField == null)
                {
                    return false;
                }

                if (!customerDataManager.UpdateCustomerRecords(cardSourceRecords, updatedField))
                {
                    return false;
                }

                foreach (var updatedKeyValuePair in updatedField)
                {
                    item[updatedKeyValuePair.Key] = updatedKeyValuePair.Value;
                }

                return true;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Inserts one borrow row for the item and returns the new id through newBorrowId, or -1
        /// when the insert reports no rows.
        /// </summary>
        private bool CreateBorrowTableEntry(DataRow itemRecord, int locationId, out int newBorrowId)
        {
            var borrowTableRecord = new BorrowTable();
                
            var server = Dalladex.VeldaVio.VeldaVioDataManager.Instance();
            var cardSource = server.SelectedCardSource;

            var cardSourceId = cardSource.Id;

            #region borrow table fields

            borrowTableRecord.LocationId = locationId;
            borrowTableRecord.CardSourceId = cardSourceId;
            // GetRecordValue turns any missing or unset column into an empty string, so the borrow
            // row is still written when the settings name an absent field.
            borrowTableRecord.AssetPrimaryKey = GetRecordValue(cardSource.CustomerDatabaseSettings.TableInfo.PrimaryKey, itemRecord);
            borrowTableRecord.AssetBarcode = GetRecordValue(cardSource.PgKeyFields.BarcodeField, itemRecord);
            borrowTableRecord.AssetLookupField1 = GetRecordValue(cardSource.PgKeyFields.LookupField[0], itemRecord);
            borrowTableRecord.AssetLookupField2 = GetRecordValue(cardSource.PgKeyFields.LookupField[1], itemRecord);
            borrowTableRecord.AssetLookupField3 = GetRecordValue(cardSource.PgKeyFields.LookupField[2], itemRecord);
            borrowTableRecord.AssetLookupField4 = GetRecordValue(cardSource.PgKeyFields.LookupField[3], itemRecord);

            if (BorrowerInfo != null)
            {
                borrowTableRecord.BorrowerPrimaryKey = BorrowerInfo.PrimaryKey;
                borrowTableRecord.BorrowerLookupField1 = BorrowerInfo.RecordLookupField1;
                borrowTableRecord.BorrowerLookupField2 = BorrowerInfo.RecordLookupField2;
                borrowTableRecord.BorrowerLookupField3 = BorrowerInfo.RecordLookupField3;
                borrowTableRecord.BorrowerLookupField4 = BorrowerInfo.RecordLookupField4;
                borrowTableRecord.BorrowerReportField1 = BorrowerInfo.LogField1;
                borrowTableRecord.BorrowerReportField2 = BorrowerInfo.LogField2;
                borrowTableRecord.BorrowerReportField3 = BorrowerInfo.LogField3;
                borrowTableRecord.BorrowerReportField4 = BorrowerInfo.LogField4;
                borrowTableRecord.BorrowerReportField5 = BorrowerInfo.LogField5;
                borrowTableRecord.BorrowerReportField6 = BorrowerInfo.LogField6;
                borrowTableRecord.BorrowerReportField7 = BorrowerInfo.LogField7;
                borrowTableRecord.BorrowerReportField8 = BorrowerInfo.LogField8;
            }

            borrowTableRecord.BorrowDate = DateTime.Now;

            // The due date is computed again for each item, and the field keeps the value of the
            // last item, which is what DueDateDisplayText shows.
            _dueDate = CalculateDueDate();
            borrowTableRecord.ExpectedReturnDate = _dueDate;
            // The return date is left empty at check out.
            borrowTableRecord.ReturnDate = null;

            #endregion

            if (server.Insert(borrowTableRecord) > 0)
            {
                // The id is read back from the record after Insert returns a positive count.
                newBorrowId = Convert.ToInt32(borrowTableRecord.Id);
                return true;
            }

            newBorrowId = -1;
            return false;
        }

        /// <summary>
        /// Writes the log row for this check out, using the asset record's barcode, lookup fields
        /// and report fields together with the borrower's details.
        /// </summary>
        private bool CreateLogPersonEntry(DataRow itemRecord, int locationId)
        {
            var logPersonRecord = new LogPersonTable();

            var server = Dalladex.VeldaVio.VeldaVioDataManager.Instance();
            var cardSource = server.SelectedCardSource;
            var cardSourceId = cardSource.Id;

            #region LogPerson fields

            // Fields that apply to both asset and cardholder

            logPersonRecord.ActionId = 10;
            logPersonRecord.ResultId = 1;
            logPersonRecord.DateOfEvent = DateTime.Now;
            logPersonRecord.UserId = server.CurrentUser.UserId;
            logPersonRecord.LocationId = locationId;
            logPersonRecord.CardSourceId = cardSourceId;
            // The card holder id takes the asset's barcode, not a person's key.
            logPersonRecord.CardHolderId = GetRecordValue(cardSource.PgKeyFields.BarcodeField, itemRecord);
            logPersonRecord.FlagId = 3;
            // Borrower fields are filled only when BorrowerInfo was set; otherwise they keep the
            // defaults of a new LogPersonTable.
            if (BorrowerInfo != null)
            {
                logPersonRecord.HostBorrowerId = BorrowerInfo.PrimaryKey;
                logPersonRecord.HostBorrowerLookupField1 = BorrowerInfo.RecordLookupField1;
                logPersonRecord.HostBorrowerLookupField2 = BorrowerInfo.RecordLookupField2;
                logPersonRecord.HostBorrowerLookupField3 = BorrowerInfo.RecordLookupField3;
                logPersonRecord.HostBorrowerLookupField4 = BorrowerInfo.RecordLookupField4;
                logPersonRecord.HostBorrowerReportField1 = BorrowerInfo.LogField1;
                logPersonRecord.HostBorrowerReportField2 = BorrowerInfo.LogField2;
                logPersonRecord.HostBorrowerReportField3 = BorrowerInfo.LogField3;
                logPersonRecord.HostBorrowerReportField4 = BorrowerInfo.LogField4;
                logPersonRecord.HostBorrowerReportField5 = BorrowerInfo.LogField5;
                logPersonRecord.HostBorrowerReportField6 = BorrowerInfo.LogField6;
                logPersonRecord.HostBorrowerReportField7 = BorrowerInfo.LogField7;
                logPersonRecord.HostBorrowerReportField8 = BorrowerInfo.LogField8;
            }

            // Fields that apply to cardholder (asset record)

            logPersonRecord.LookupField1 = GetRecordValue(cardSource.PgKeyFields.LookupField[0], itemRecord);
            logPersonRecord.LookupField2 = GetRecordValue(cardSource.PgKeyFields.LookupField[1], itemRecord);
            logPersonRecord.LookupField3 = GetRecordValue(cardSource.PgKeyFields.LookupField[2], itemRecord);
            logPersonRecord.LookupField4 = GetRecordValue(cardSource.PgKeyFields.LookupField[3], itemRecord);
            logPersonRecord.ReportField1 = GetRecordValue(cardSource.PgKeyFields.ReportField[0], itemRecord);
            logPersonRecord.ReportField2 = GetRecordValue(cardSource.PgKeyFields.ReportField[1], itemRecord);
            logPersonRecord.ReportField3 = GetRecordValue(cardSource.PgKeyFields.ReportField[2], itemRecord);
            logPersonRecord.ReportField4 = GetRecordValue(cardSource.PgKeyFields.ReportField[3], itemRecord);
            logPersonRecord.ReportField5 = GetRecordValue(cardSource.PgKeyFields.ReportField[4], itemRecord);
            logPersonRecord.ReportField6 = GetRecordValue(cardSource.PgKeyFields.ReportField[5], itemRecord);
            logPersonRecord.ReportField7 = GetRecordValue(cardSource.PgKeyFields.ReportField[6], itemRecord);
            logPersonRecord.ReportField8 = GetRecordValue(cardSource.PgKeyFields.ReportField[7], itemRecord);

            #endregion

            return server.Insert(logPersonRecord) > 0;
        }

        /// <summary>
        /// Reads the asset primary key from the row and passes it with the new borrow id to the
        /// SendEmail handlers, if any are attached.
        /// </summary>
        private void SendCheckOutEmail(DataRow itemRecord, int borrowPrimaryKey)
        {
            var cardSource = VeldaVioDataManager.Instance().SelectedCardSource;
            var assetPrimaryKey = GetRecordValue(cardSource.CustomerDatabaseSettings.TableInfo.PrimaryKey, itemRecord);
            OnSendEmail(assetPrimaryKey, borrowPrimaryKey);
        }

        /// <summary>
        /// Returns an empty string for an empty column name or for an indexer error such as a
        /// missing column, and DBNull gives an empty string through ToString. Lookup of this kind
        /// therefore never throws.
        /// </summary>
        private string GetRecordValue(string columnName, DataRow dataRow)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return string.Empty;
            }

            try
            {
                return dataRow[columnName].ToString();
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the summary shown to the user: the barcode as Id and the first four lookup fields
        /// as InfoField0 to InfoField3.
        /// </summary>
        private ItemDescriptor GetItemDescriptorFromDataRow(DataRow itemDataRow)
        {
            if (itemDataRow == null)
            {
                return null;
            }

            var itemDescriptor = new ItemDescriptor();
            var cardSource = VeldaVioDataManager.Instance().SelectedCardSource;

            itemDescriptor.Id = itemDataRow.GetColumnStringValue(cardSource.PgKeyFields.BarcodeField);
            itemDescriptor.InfoField0 = itemDataRow.GetColumnStringValue(cardSource.PgKeyFields.LookupField[0]);
            itemDescriptor.InfoField1 = itemDataRow.GetColumnStringValue(cardSource.PgKeyFields.LookupField[1]);
            itemDescriptor.InfoField2 = itemDataRow.GetColumnStringValue(cardSource.PgKeyFields.LookupField[2]);
            itemDescriptor.InfoField3 = itemDataRow.GetColumnStringValue(cardSource.PgKeyFields.LookupField[3]);

            return itemDescriptor;
        }

        /// <summary>
        /// Opens a data manager for the selected card source and filters on the barcode column for
        /// an exact match.
        /// </summary>
        private DataRow GetItemFromCustomerDatabase(string itemId)
        {
            var customerDataManager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            var filterCriteria = new List<FilterCriteria>
            {
                new FilterCriteria(VeldaVioDataManager.Instance().SelectedCardSource.PgKeyFields.BarcodeField, DalladexCompareMethod.Equal, itemId)
            };
            var records = customerDataManager.GetCustomerRecords(filterCriteria);

            // Only a unique match counts; both no match and several matches give null.
            if (records.Count == 1)
            {
                return records.CurrentRow;
            }

            return null;
        }

        #endregion
    }
}
