/*
 * Reads, updates, inserts and deletes rows in a card source's customer table. The private
 * constructor resolves connection info from the card source settings, falling back to a group
 * tables database when those settings are missing or flagged VeldaVio. It then builds one
 * TableSource and one shared TableRows over that table. CreateConnection opens a connection,
 * starts a transaction and rebuilds TableRows with both, so it should run before reads that must
 * share them. The list-based GetCustomerRecords overloads all read into the shared TableRows. The
 * DataTable overloads build their own table source from settings passed in, and report errors
 * through HandleException instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Dalladex.CardSource;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.CustomerData.Exceptions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.CustomerData
{
    public class CustomerDataManager
    {
        #region Fields

        /// <summary>
        /// Card source settings given to Create; they supply the customer table settings and the
        /// barcode, photo, lookup, report and manual-update field names used to choose columns.
        /// </summary>
        private readonly CardSourceSettings _cardSourceInfo;

        #endregion

        #region Properties

        /// <summary>
        /// Null until CreateConnection runs.
        /// </summary>
        private DbConnection Connection { get; set; }
        private TableSource TableSource { get; set; }
        private TableRows TableRows { get; set; }

        /// <summary>
        /// Created from the resolved connection info in the constructor; CreateConnection opens
        /// each new connection from it.
        /// </summary>
        public Microsoft.Practices.EnterpriseLibrary.Data.Database Database { get; private set; }
        public DbTransaction Transaction { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The only way to build an instance, since the constructor is private.
        /// </summary>
        public static CustomerDataManager Create(CardSourceSettings cardSourceInfo)
        {
            return new CustomerDataManager(cardSourceInfo);
        }

        private CustomerDataManager(CardSourceSettings cardSourceInfo)
        {
            _cardSourceInfo = cardSourceInfo;

            // Null or incomplete settings, or settings flagged VeldaVio, are routed to the group
            // tables database here.
            DatabaseConnectionInfo databaseConnectionInfo = GetConnectionInfoFromCardSource();
            Database = databaseConnectionInfo.CreateDatabase();

            DalladexDatabaseSettings customerDatabaseSettings = _cardSourceInfo.CustomerDatabaseSettings;
            // For MS Access the table name is the data source's file name with its extension, e.g.
            // a DataSource of C:\Data\Cards.mdb gives Cards.mdb.
            if (databaseConnectionInfo.DatabaseType == DatabaseType.MsAccess)
            {
                customerDatabaseSettings.TableInfo.TableName = Path.GetFileName(databaseConnectionInfo.DataSource);
            }

            TableSource = new TableSource(Database, customerDatabaseSettings.TableInfo.TableName, customerDatabaseSettings.TableInfo.PrimaryKey, databaseConnectionInfo.DatabaseType);
            // Connection and Transaction are still null at this point; CreateConnection replaces
            // this TableRows with one that carries both.
            TableRows = new TableRows(TableSource)
            {
                Connection = Connection,
                Transaction = Transaction
            };
        }

        /// <summary>
        /// Builds connection info for the group tables database, working on the DeepClone result of
        /// VeldaVioDataManager's connection info; returns null when that result is null.
        /// </summary>
        public static DatabaseConnectionInfo GetVeldaVioGroupTablesConnectionInfo()
        {
            DatabaseConnectionInfo databaseConnectionInfo = VeldaVioDataManager.Instance().ConnectionInfo.DeepClone();
            if (databaseConnectionInfo == null)
            {
                return null;
            }

            if (databaseConnectionInfo.DatabaseType == DatabaseType.VeldaVio)
            {
                // This can't be VeldaVio because we don't support a veldavio in a veldavio, yet,
                // blow away whatever is here and set up access to the blank sqlce database we become when
                // not the primaryserver.
                databaseConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.Sqlite);
                // Marked as the server so that later IsVeldaVio checks keep routing here
                // instead of to a customer database.
                databaseConnectionInfo.IsVeldaVio = true;
            }
            else
            {
                // Any other database type keeps its server settings and only switches to the
                // GroupTables database.
                databaseConnectionInfo.DatabaseName = "GroupTables";
            }
            return databaseConnectionInfo;
        }

        #endregion

        #region CreateConnection, BeginTransaction, DisposeTransaction Methods

        /// <summary>
        /// The transaction is begun only after Open, as ADO.NET needs an open connection to start
        /// one, and TableRows is rebuilt afterwards so later reads through it use this connection
        /// and transaction.
        /// </summary>
        public DbConnection CreateConnection()
        {
            Connection = Database.CreateConnection();
            Connection.Open();
            BeginTransaction();
            TableRows = new TableRows(TableSource)
            {
                Connection = Connection,
                Transaction = Transaction
            };
            return Connection;
        }

        private void BeginTransaction()
        {
            Transaction = Connection.BeginTransaction();
        }

        public void DisposeTransaction()
        {
            // Nothing to dispose when CreateConnection has not run yet.
            if (Transaction == null)
            {
                return;
            }

            Transaction.Dispose();
        }

        #endregion

        #region Query-Related Methods

        /// <summary>
        /// Reads every row, since no filter is given, but only the primary key column.
        /// </summary>
        public TableRows GetCustomerRecords()
        {
            var filterColumns = new List<string> { TableSource.PrimaryKeyColumn };

            return GetCustomerRecords(null, filterColumns, false);
        }

        /// <summary>
        /// Matches the one row whose primary key equals dataRow's key value, so dataRow must
        /// contain the key column.
        /// </summary>
        public TableRows GetCustomerRecords(DataRow dataRow)
        {
            // We're going to include all the data here because the evaluation process needs the data.
            var filterCriteria = new List<FilterCriteria>
            {
                new FilterCriteria(TableSource.PrimaryKeyColumn, DalladexCompareMethod.Equal, dataRow[TableSource.PrimaryKeyColumn])
            };

            return GetCustomerRecords(filterCriteria, null, false);
        }

        /// <summary>
        /// The records that match the criteria, with all their columns.
        /// </summary>
        public TableRows GetCustomerRecords(List<FilterCriteria> filterCriteria)
        {
            return GetCustomerRecords(filterCriteria, null, false);
        }

        public TableRows GetCustomerRecords(List<FilterCriteria> filterCriteria, bool getAllColumns, bool ignoreBinaryColumns)
        {
            // With getAllColumns the column list is null, which the other overload reads as all
            // columns.
            if (getAllColumns)
            {
                return GetCustomerRecords(filterCriteria, null, ignoreBinaryColumns);
            }

            // Otherwise only configured fields are read: the barcode field, the photo field, then
            // up to four lookup, four manual-update and eight report fields, at most 18 names.
            var columnNames = new List<string> { _cardSourceInfo.PgKeyFields.BarcodeField };
            columnNames.AddIfNotEmpty(_cardSourceInfo.OptionsPgTrackInfo.ImageSaveOptions.PhotoField);
            for (int i = 0; i < 4; i++)
            {
                columnNames.AddIfNotEmpty(_cardSourceInfo.PgKeyFields.LookupField[i]);
            }

            for (int i = 0; i < 4; i++)
            {
                columnNames.AddIfNotEmpty(_cardSourceInfo.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent[i]);
            }

            for (int i = 0; i < 8; i++)
            {
                columnNames.AddIfNotEmpty(_cardSourceInfo.PgKeyFields.ReportField[i]);
            }

            return GetCustomerRecords(filterCriteria, columnNames, ignoreBinaryColumns);
        }

        /// <summary>
        /// Returns the same shared TableRows instance on every call, not a new one. A duplicate
        /// primary key reported by Read is rethrown as RecordLookupFieldValuesNotUniqueException
        /// with its default message.
        /// </summary>
        public TableRows GetCustomerRecords(List<FilterCriteria> filterCriteria, List<string> columnNames, bool ignoreBinaryColumns)
        {
            try
            {
                TableRows.Read(columnNames, ignoreBinaryColumns, filterCriteria, null);
                return TableRows;
            }
            catch (Dalladex.Database.Exceptions.InvalidPrimaryKeyException ex)
            {
                throw new RecordLookupFieldValuesNotUniqueException(ex);
            }
        }

        /// <summary>
        /// Same as the overload above, except that orderCollection is passed to Read for ordering
        /// the rows.
        /// </summary>
        public TableRows GetCustomerRecords(List<FilterCriteria> filterCriteria, List<string> columnNames, bool ignoreBinaryColumns, List<KeyValuePair<string, bool>> orderCollection)
        {
            try
            {
                TableRows.Read(columnNames, ignoreBinaryColumns, filterCriteria, orderCollection);
                return TableRows;
            }
            catch (Dalladex.Database.Exceptions.InvalidPrimaryKeyException ex)
            {
                throw new RecordLookupFieldValuesNotUniqueException(ex);
            }
        }

        /// <summary>
        /// Searches the table described by databaseSettings rather than this manager's table, using
        /// a TableSource and TableRows of its own; the shared connection and transaction are not
        /// handed to them.
        /// </summary>
        public DataTable GetCustomerRecords(DalladexDatabaseSettings databaseSettings, TokenValueDictionary searchFieldsAndValues, bool ignoreBinaryColumns)
        {
            try
            {
                DatabaseConnectionInfo databaseConnectionInfo = databaseSettings.DatabaseConnectionInfo;
                // Settings flagged VeldaVio are redirected to the group tables database.
                if (databaseConnectionInfo.IsVeldaVio)
                {
                    databaseConnectionInfo = GetVeldaVioGroupTablesConnectionInfo();
                }
                var tableSource = new TableSource(databaseConnectionInfo.CreateDatabase(), databaseSettings.TableInfo.TableName, databaseSettings.TableInfo.PrimaryKey, databaseConnectionInfo.DatabaseType);

                var filterCriteria = new List<FilterCriteria>();
                foreach (var item in searchFieldsAndValues)
                {
                    // Blank search values are skipped, so a dictionary holding only blanks adds no
                    // filter at all.
                    if (!String.IsNullOrEmpty(item.Value))
                    {
                        filterCriteria.Add(new FilterCriteria(item.Key, DalladexCompareMethod.Matches, item.Value));
                    }
                }
                var tableRows = new TableRows(tableSource);
                tableRows.Read(filterCriteria, ignoreBinaryColumns);
                return tableRows.Table;
            }
            catch (Exception ex)
            {
                // Any failure goes to HandleException and null is returned, so callers must check
                // for null.
                ex.HandleException();
                return null;
            }
        }

        /// <summary>
        /// Like the overload above, but reads only the columns named by displayFields' keys; the
        /// dictionary's values are not used.
        /// </summary>
        public DataTable GetCustomerRecords(DalladexDatabaseSettings databaseSettings, TokenValueDictionary searchFieldsAndValues, TokenValueDictionary displayFields, bool ignoreBinaryColumns)
        {
            try
            {
                DatabaseConnectionInfo databaseConnectionInfo = databaseSettings.DatabaseConnectionInfo;
                if (databaseConnectionInfo.IsVeldaVio)
                {
                    databaseConnectionInfo = GetVeldaVioGroupTablesConnectionInfo();
                }
                var tableSource = new TableSource(databaseConnectionInfo.CreateDatabase(), databaseSettings.TableInfo.TableName, databaseSettings.TableInfo.PrimaryKey, databaseConnectionInfo.DatabaseType);

                var filterCriteria = new List<FilterCriteria>();
                foreach (var item in searchFieldsAndValues)
                {
                    if (!String.IsNullOrEmpty(item.Value))
                    {
                        filterCriteria.Add(new FilterCriteria(item.Key, DalladexCompareMethod.Matches, item.Value));
                    }
                }
                var tableRows = new TableRows(tableSource);
                var columnNames = new List<string>();
                columnNames.AddRange(displayFields.Keys.ToArray());
                tableRows.Read(columnNames, ignoreBinaryColumns, filterCriteria, null);
                return tableRows.Table;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }

        #endregion

        #region Customer Data Update Methods

        /// <summary>
        /// Applies the given column values to the rows held in tableRows and returns Update's
        /// result.
        /// </summary>
        public bool UpdateCustomerRecords(TableRows tableRows, ICollection<KeyValuePair<string, object>> columnValues)
        {
            return tableRows.Update(columnValues);
        }

        /// <summary>
        /// True only when exactly one row was changed; a filter matching no rows, or two, returns
        /// false.
        /// </summary>
        public bool UpdateCustomerRecord(Dictionary<string, object> recordData, List<FilterCriteria> filterColumns)
        {
            DbCommand command = TableSource.CreateUpdateCommand(recordData, filterColumns);
            return TableSource.ExecuteNonQueryCommand(command) == 1;
        }

        public bool UpdateCustomerRecord(Dictionary<string, object> recordData)
        {
            // recordData must contain the primary key column, since the dictionary indexer throws
            // KeyNotFoundException otherwise; that key value becomes the update's only filter.
            var customerRecordPrimaryKey = GetCustomerRecordPrimaryKey();
            var filterCriteria = new FilterCriteria(customerRecordPrimaryKey, DalladexCompareMethod.Equal, recordData[customerRecordPrimaryKey]);
            DbCommand command = TableSource.CreateUpdateCommand(recordData, new Collection<FilterCriteria> { filterCriteria });
            return TableSource.ExecuteNonQueryCommand(command) == 1;
        }

        public bool UpdateCustomerRecord(Dictionary<string, object> recordData, string primaryKeyValue)
        {
            var filterCriteria = new FilterCriteria(GetCustomerRecordPrimaryKey(), DalladexCompareMethod.Equal, primaryKeyValue);
            DbCommand command = TableSource.CreateUpdateCommand(recordData, new Collection<FilterCriteria> { filterCriteria });
            return TableSource.ExecuteNonQueryCommand(command) == 1;
        }

        /// <summary>
        /// identityValue is passed by reference to ExecuteInsertCommand; success means exactly one
        /// row was inserted.
        /// </summary>
        public bool InsertCustomerRecord(Dictionary<string, object> recordData, ref string identityValue)
        {
            DbCommand command = TableSource.CreateInsertCommand(recordData);
            return TableSource.ExecuteInsertCommand(command, ref identityValue) == 1;
        }

        /// <summary>
        /// Copies an activity session item's manual-update values into the customer row whose key
        /// matches the item's primary key.
        /// </summary>
        public bool UpdateCustomerRecordWithManualUpdateData(string primaryKey, ActivitySessionSyncItem activitySessionItem)
        {
            // The manual-update field names come from VeldaVioDataManager's selected card source,
            // not from _cardSourceInfo.
            CardSourceSettings cardSourceSettings = VeldaVioDataManager.Instance().SelectedCardSource;

            var filterCriteria = new List<FilterCriteria>
            {
                new FilterCriteria(primaryKey, DalladexCompareMethod.Equal, activitySessionItem.ItemPrimaryKey)
            };

            // All columns are read so the column check below can see every configured field.
            TableRows tableRows = GetCustomerRecords(filterCriteria, true, false);
            // No match or several matches both count as success, with nothing written.
            if (tableRows.Count != 1)
            {
                return true;
            }
            DataRow dataRow = tableRows.CurrentRow;

            var manualUpdateFieldsToUpdate = new List<KeyValuePair<string, object>>();
            // Slot i takes ManualUpdateField(i+1); e.g. slots Room, blank, Dept, blank with both
            // columns present give Room = ManualUpdateField1 and Dept = ManualUpdateField3.
            for (int i = 0; i < 4; i++)
            {
                string manualUpdateField = cardSourceSettings.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent[i];
                if (String.IsNullOrEmpty(manualUpdateField) || !dataRow.Table.Columns.Contains(manualUpdateField))
                {
                    continue;
                }
                var field = GetUpdatedManualUpdateFieldValue(activitySessionItem, i);
                var kvPair = new KeyValuePair<string, object>(manualUpdateField, field);
                manualUpdateFieldsToUpdate.Add(kvPair);
            }
            if (!manualUpdateFieldsToUpdate.Any())
            {
                return true; // good, nothing to update
            }

            return UpdateCustomerRecords(tableRows, manualUpdateFieldsToUpdate);
        }

        /// <summary>
        /// True only when exactly one row was deleted.
        /// </summary>
        public bool DeleteCustomerRecord(List<FilterCriteria> filterColumns)
        {
            DbCommand command = TableSource.CreateDeleteCommand(filterColumns);
            return TableSource.ExecuteNonQueryCommand(command) == 1;
        }

        #endregion

        #region Utility Methods

        public string GetCustomerRecordPrimaryKey()
        {
            return TableSource.PrimaryKeyColumn;
        }

        /// <summary>
        /// Index 0 to 3 maps to ManualUpdateField1 to ManualUpdateField4; any other index yields an
        /// empty string.
        /// </summary>
        private string GetUpdatedManualUpdateFieldValue(ActivitySessionSyncItem activitySessionItem, int index)
        {
            switch (index)
            {
                case 0: return activitySessionItem.ManualUpdateField1; 
                case 1: return activitySessionItem.ManualUpdateField2;
                case 2: return activitySessionItem.ManualUpdateField3;
                case 3: return activitySessionItem.ManualUpdateField4;

                default: return String.Empty;
            }
        }

        /// <summary>
        /// Falls back to the group tables database when the card source, its customer settings or
        /// their connection info is null, or the connection info is flagged VeldaVio.
        /// </summary>
        private DatabaseConnectionInfo GetConnectionInfoFromCardSource()
        {
            if (_cardSourceInfo == null
             || _cardSourceInfo.CustomerDatabaseSettings == null
             || _cardSourceInfo.CustomerDatabaseSettings.DatabaseConnectionInfo == null
             || _cardSourceInfo.CustomerDatabaseSettings.DatabaseConnectionInfo.IsVeldaVio)
            {
                return GetVeldaVioGroupTablesConnectionInfo();
            }

            return _cardSourceInfo.CustomerDatabaseSettings.DatabaseConnectionInfo;
        }

        #endregion
    }
}
