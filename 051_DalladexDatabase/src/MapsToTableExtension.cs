/*
 * Extension methods that give any IMapsToTable object read, update, insert and delete operations
 * against an Enterprise Library Database by way of a TableSource. Most operations create a fresh
 * TableSource from the object's table name and primary column name. They turn the supplied match
 * column names into FilterCriteria whose values come from the object's own current fields, ask the
 * TableSource for a command, execute it, and move data between rows and the object through
 * ReadFromDataRow and WriteToDataRow. When a command carries a transaction (or a connection is
 * supplied), the bulk execute variants run instead of the plain ones. Most methods share one error
 * pattern: an InvalidDataException is rethrown, and any other exception goes to HandleException,
 * which either rethrows it or lets the method return a neutral value such as false, null or 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using SyneRa.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SyneRa;

namespace Dalladex.Database
{
    using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

    /// <summary>
    /// Holds no state of its own; everything a call needs lives in the IMapsToTable object and in
    /// the TableSource each call creates, so no two calls share settings unless a caller passes the
    /// same TableSource.
    /// </summary>
    public static class MapsToTableExtension
    {
        #region Read
        /// <summary>
        /// Loads the object from the row whose primary key equals the object's current primary key
        /// value, because a null matchColumns list falls through to the primary-key select.
        /// </summary>
        public static bool Read(this IMapsToTable mapsToTable, Database database)
        {
            return Read(mapsToTable, database, null, false);
        }

        /// <summary>
        /// Matches on the given columns with Like comparison, since exactMatch defaults to false
        /// here; a null list still means a primary-key match.
        /// </summary>
        public static bool Read(this IMapsToTable mapsToTable, Database database, List<string> matchColumns)
        {
            return Read(mapsToTable, database, matchColumns, false);
        }

        /// <summary>
        /// Runs with a null connection and transaction, so the select is executed by the
        /// TableSource on its own and never joins a caller's transaction.
        /// </summary>
        public static bool Read(
            this IMapsToTable mapsToTable,
            Database database,
            List<string> matchColumns,
            bool exactMatch)
        {
            try
            {
                TableSource tableSource = GetTableSource(mapsToTable, database);
                return Read(mapsToTable, tableSource, matchColumns, exactMatch, null, null);
            }
            catch (InvalidDataException)
            {
                throw;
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
        /// Core single-row read: only the first row of the first result table is mapped into the
        /// object, and any further matches are ignored. The result is true only when a row was
        /// found and ReadFromDataRow itself returned true, so "not found" and "mapping failed" both
        /// come back as false.
        /// </summary>
        public static bool Read(
            this IMapsToTable mapsToTable,
            TableSource tableSource,
            List<string> matchColumns,
            bool exactMatch,
            DbConnection connection,
            DbTransaction transaction)
        {
            try
            {
                // This mutates the caller's TableSource, so the flag stays set for any later
                // command built from the same instance.
                tableSource.IgnoreParameterDbType = true;
                // Null matchColumns selects by primary key with exact match; an empty list instead
                // reaches the other overload, which builds no FilterCriteria at all.
                DbCommand command = matchColumns == null ?
                    CreateSelectCommand(mapsToTable, tableSource)
                    : CreateSelectCommand(mapsToTable, tableSource, matchColumns, exactMatch);
                if (command == null) { return false; }
                // Both values are assigned even when null, leaving ExecuteSelectCommand to decide
                // how the command runs.
                command.Connection = connection;
                command.Transaction = transaction;
                DataSet dataSet = tableSource.ExecuteSelectCommand(command);
                // Each of these three checks ends in false, so a missing dataset, a dataset with
                // no tables and an empty result all look the same to the caller.
                if (dataSet == null) { return false; }
                if (dataSet.Tables.Count == 0) { return false; }
                if (dataSet.Tables[0].Rows.Count == 0) { return false; }
                return mapsToTable.ReadFromDataRow(dataSet.Tables[0].Rows[0]);
            }
            catch (InvalidDataException)
            {
                throw;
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
        #endregion

        #region ReadRecords
        /// <summary>
        /// With a null match list no FilterCriteria are built, and one object is returned for every
        /// row the resulting select yields.
        /// </summary>
        public static Collection<IMapsToTable> ReadRecords(
            this IMapsToTable mapsToTable,
            Database database)
        {
            return ReadRecords(mapsToTable, database, null, false, null);
        }

        /// <summary>
        /// Like comparison by default, because exactMatch is passed as false.
        /// </summary>
        public static Collection<IMapsToTable> ReadRecords(
            this IMapsToTable mapsToTable,
            Database database,
            List<string> matchColumns)
        {
            return ReadRecords(mapsToTable, database, matchColumns, false, null);
        }

        /// <summary>
        /// Unlike the Database-based overloads, this one defaults exactMatch to true, so the same
        /// match list gives Equal comparisons here and Like comparisons there.
        /// </summary>
        public static Collection<IMapsToTable> ReadRecords(
            this IMapsToTable mapsToTable,
            TableSource tableSource,
            List<string> matchColumns)
        {
            return ReadRecords(mapsToTable, tableSource, matchColumns, true, null);
        }

        public static Collection<IMapsToTable> ReadRecords(
            this IMapsToTable mapsToTable,
            Database database,
            List<string> matchColumns,
            bool exactMatch)
        {
            return ReadRecords(mapsToTable, database, matchColumns, exactMatch, null);
        }

        /// <summary>
        /// Turns a null result from CreateTableSource into an InvalidDataException, which every
        /// caller's catch rethrows instead of passing it to HandleException.
        /// </summary>
        public static TableSource GetTableSource(
            this IMapsToTable mapsToTable,
            Database database)
        {
            TableSource tableSource = CreateTableSource(mapsToTable, database);
            if (tableSource == null) { throw new InvalidDataException(); }
            return tableSource;
        }

        /// <summary>
        /// The command is built from this method's TableSource but run through
        /// database.ExecuteDataSet. Returns null when no command could be built or a handled error
        /// occurred, and an empty collection when the query returns no rows. The orderCollection
        /// pairs a column name with a bool and is passed unchanged to the TableSource.
        /// </summary>
        public static Collection<IMapsToTable> ReadRecords(
            this IMapsToTable mapsToTable,
            Database database,
            List<string> matchColumns,
            bool exactMatch,
            ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            Collection<IMapsToTable> collection;
            try
            {
                TableSource tableSource = GetTableSource(mapsToTable, database); 
                
                tableSource.IgnoreParameterDbType = true;
                DbCommand command = CreateSelectCommand(mapsToTable, tableSource,
                    matchColumns, exactMatch, orderCollection);
                if (command == null) { return null; }
                collection = ReadRecords(mapsToTable, database, command);
                return collection;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Same as the Database overload, but it uses the caller's TableSource and runs the command
        /// on that TableSource's Database.
        /// </summary>
        public static Collection<IMapsToTable> ReadRecords(
            this IMapsToTable mapsToTable,
            TableSource tableSource,
            List<string> matchColumns,
            bool exactMatch,
            ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            try
            {
                tableSource.IgnoreParameterDbType = true;
                DbCommand command = CreateSelectCommand(mapsToTable, tableSource,
                    matchColumns, exactMatch, orderCollection);
                if (command == null) { return null; }
                Collection<IMapsToTable> collection = ReadRecords(mapsToTable, tableSource.Database, command);
                return collection;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// The caller's object serves only as a type template. For each returned row a new instance
        /// of its runtime type is created with Activator.CreateInstance, so the concrete class
        /// needs a public parameterless constructor. ReadFromDataRow's return value is not checked,
        /// so every row adds one entry. A result with no tables makes Tables[0] throw, and that
        /// exception goes through HandleException.
        /// </summary>
        public static Collection<IMapsToTable> ReadRecords(
            this IMapsToTable mapsToTable,
            Database database,
            DbCommand command)
        {
            try
            {
                Collection<IMapsToTable> collection = new Collection<IMapsToTable>();
                DataSet dataSet = database.ExecuteDataSet(command);
                if (dataSet == null) { return null; }
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    IMapsToTable loadedCit = (IMapsToTable)Activator.CreateInstance(mapsToTable.GetType());
                    loadedCit.ReadFromDataRow(row);
                    collection.Add(loadedCit);
                }
                return collection;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Saves the object's fields over the stored row that has the same primary key; returns the
        /// number of rows written, or 0 when nothing matched or a handled error occurred.
        /// </summary>
        public static int Update(this IMapsToTable mapsToTable, Database database)
        {
            try
            {
                TableSource tableSource = CreateTableSource(mapsToTable, database);
                if (tableSource == null) { throw new InvalidDataException(); }
                int count = Update(mapsToTable, tableSource);
                return count;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
        }

        /// <summary>
        /// Works as read-modify-write: it selects the stored row by primary key, copies the
        /// object's values into that DataRow, then uses a data adapter built from the same select
        /// command to push the changed row back. Only the first matching row is used. If
        /// WriteToDataRow leaves the row Added or Unchanged, nothing is sent to the database and 1
        /// is returned as though one row had been updated.
        /// </summary>
        public static int Update(this IMapsToTable mapsToTable, TableSource tableSource)
        {
            try
            {
                DbCommand selectCommand = CreateSelectCommand(mapsToTable, tableSource);
                if (selectCommand == null) { return 0; }
                DataSet dataSet = tableSource.ExecuteSelectCommand(selectCommand);
                if (dataSet == null) { return 0; }
                DataTable dataTable = dataSet.Tables[0];
                int rowCount = dataTable.Rows.Count;
                if (rowCount == 0) { return 0; }
                DataRow dataRow = dataTable.Rows[0];
                bool ok = mapsToTable.WriteToDataRow(dataRow);
                if (!ok) { return 0; }
                if (dataRow.RowState == DataRowState.Added || dataRow.RowState == DataRowState.Unchanged) { return 1; }
                // The adapter is built from the select command so that it can generate the update
                // for the fetched row.
                DbDataAdapter dataAdapter = tableSource.CreateDataAdapter(selectCommand);
                if (dataAdapter == null) { return 0; }
                int updateCount = dataAdapter.Update(dataSet);
                return updateCount;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
        }

        /// <summary>
        /// Builds an UPDATE that sets newColumnValues on the rows whose match columns equal (or are
        /// Like) the object's current values for those columns. The bulk path runs only when the
        /// command the TableSource produced already carries a transaction.
        /// </summary>
        public static int Update(this IMapsToTable mapsToTable,
            Database database,
            ICollection<KeyValuePair<string, object>> newColumnValues,
            List<string> matchColumns, bool exactMatch)
        {
            try
            {
                TableSource tableSource = CreateTableSource(mapsToTable, database);
                if (tableSource == null) { throw new InvalidDataException(); }
                DbCommand command = CreateUpdateCommand(mapsToTable,
                    tableSource, newColumnValues, matchColumns, exactMatch);
                int result = command.Transaction == null ?
                    tableSource.ExecuteNonQueryCommand(command)
                    : tableSource.ExecuteBulkNonQueryCommand(command);
                return result;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
        }

        /// <summary>
        /// Runs a command the caller built; attaching a transaction to it beforehand is what
        /// selects the bulk path.
        /// </summary>
        public static int Update(this IMapsToTable mapsToTable, TableSource tableSource, DbCommand command)
        {
            try
            {
                int result = command.Transaction == null ?
                    tableSource.ExecuteNonQueryCommand(command)
                    : tableSource.ExecuteBulkNonQueryCommand(command);
                return result;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
        }
        #endregion

        #region Insert
        /// <summary>
        /// Insert flow: fetch an empty dataset only for its table schema, fill a detached row from
        /// the object, build the insert from that row, run it, then copy the generated key back.
        /// The row is never added to the DataTable; it only holds values. The using disposes the
        /// command once the insert has run.
        /// </summary>
        public static int Insert(this IMapsToTable mapsToTable, Database database)
        {
            try
            {
                TableSource tableSource;
                DataSet dataSet;
                mapsToTable.GetTableSourceAndDataSetForInsert(database, out tableSource, out dataSet);
                DataRow dataRow = CreateNewRow(mapsToTable, dataSet.Tables[0]);
                int result;
                using (DbCommand command = CreateInsertCommand(mapsToTable, tableSource, dataRow))
                {
                    result = Insert(mapsToTable, tableSource, command, dataRow);
                }
                return result;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
        }

        public static int Insert(this IMapsToTable mapsToTable, 
            TableSource tableSource, 
            DbCommand command, 
            DataRow newRow)
        {
            // Filled by reference from the TableSource execute call and then written into the
            // primary column.
            string identity = string.Empty;
            try
            {
                int result;
                // Both paths copy the generated key back into newRow and the object. Inside a
                // transaction the identity comes back from the bulk call.
                if (command.Transaction == null)
                {
                    result = tableSource.ExecuteInsertCommand(command, ref identity);
                    SetIdentityValue(mapsToTable, newRow, identity);
                }
                else
                {
                    result = tableSource.ExecuteBulkInsertCommand(command, ref identity);
                    SetIdentityValue(mapsToTable, newRow, identity);
                }
                return result;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
        }

        /// <summary>
        /// Throws InvalidDataException when no TableSource can be made. The DataSet comes from the
        /// blank-row select and is used only for its columns.
        /// </summary>
        public static void GetTableSourceAndDataSetForInsert(this IMapsToTable mapsToTable,
            Database database,
            out TableSource tableSource,
            out DataSet dataSet)
        {
            tableSource = CreateTableSource(mapsToTable, database);
            if (tableSource == null) { throw new InvalidDataException(); }
            dataSet = CreateDataSet(mapsToTable, tableSource);
        }

        /// <summary>
        /// Writes the returned key into the primary column (not the identity column), then re-reads
        /// the whole row so the object picks up the key. The string goes through the DataRow
        /// indexer, which converts it to the column's type or throws.
        /// </summary>
        public static void SetIdentityValue(this IMapsToTable mapsToTable, DataRow newRow, string identity)
        {
            newRow[mapsToTable.GetPrimaryColumnName()] = identity;
            mapsToTable.ReadFromDataRow(newRow);
        }
        #endregion
        #region Delete
        /// <summary>
        /// Deletes the stored row whose primary key equals the object's, without a caller
        /// connection or transaction.
        /// </summary>
        public static int Delete(this IMapsToTable mapsToTable, Database database)
        {
            return Delete(mapsToTable, database, null, null, null, false);
        }

        /// <summary>
        /// A transaction is attached only when a connection is also given; a transaction passed
        /// with a null connection is ignored, and the plain execute path runs.
        /// </summary>
        public static int Delete(this IMapsToTable mapsToTable, Database database, DbConnection connection,
            DbTransaction transaction, List<string> matchColumns, bool exactMatch)
        {
            try
            {
                TableSource tableSource = CreateTableSource(mapsToTable, database);
                if (tableSource == null) { throw new InvalidDataException(); }
                DbCommand command;
                // A null or empty matchColumns list falls back to the primary key, so an empty
                // list never builds an unfiltered delete.
                if (matchColumns == null || matchColumns.Count == 0)
                {
                    command = CreateDeleteCommandUsingPrimaryColumn(mapsToTable, tableSource);
                }
                else
                {
                    command = CreateDeleteCommand(mapsToTable, tableSource, matchColumns, exactMatch);
                }
                if (command == null) { return 0; }
                int count;
                if (connection != null)
                {
                    command.Connection = connection;
                    command.Transaction = transaction;
                    count = tableSource.ExecuteBulkNonQueryCommand(command);
                }
                else
                {
                    count = tableSource.ExecuteNonQueryCommand(command);
                }
                return count;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
        }

        /// <summary>
        /// Deletes with no match columns, so no FilterCriteria reach the delete command. With
        /// useTransaction it opens its own connection, runs the bulk delete inside a new
        /// transaction and commits it. If anything throws before Commit, the finally block disposes
        /// the transaction without committing.
        /// </summary>
        public static int DeleteAll(this IMapsToTable mapsToTable, Database database, bool useTransaction)
        {
            // Declared outside the try so the finally block can reach it.
            DbTransaction transaction = null;
            try
            {
                TableSource tableSource = CreateTableSource(mapsToTable, database);
                if (tableSource == null) { throw new InvalidDataException(); }
                // Set before the command is built, so the TableSource knows about the transaction
                // when it creates the delete.
                tableSource.UseTransaction = useTransaction;
                DbCommand command = CreateDeleteAllCommand(mapsToTable, tableSource);
                if (command == null) { return 0; }
                int count;
                if (useTransaction)
                {
                    using (DbConnection connection = database.CreateConnection())
                    {
                        connection.Open();
                        command.Connection = connection;
                        transaction = connection.BeginTransaction();
                        command.Transaction = transaction;
                        count = tableSource.ExecuteBulkNonQueryCommand(command);
                        transaction.Commit();
                        connection.Close();
                    }
                }
                else
                {
                    count = tableSource.ExecuteNonQueryCommand(command);
                }
                return count;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return 0;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }
        #endregion

        #region Read a single column data
        /// <summary>
        /// Returns the values of one column from the rows matching the given columns, converted
        /// with GetColumnStringValue. There is one entry per returned row, sorted in memory with
        /// the default string comparer after the query; for example, returned rows "pear" and
        /// "apple" come back as "apple", "pear". Returns null when no command could be built, no
        /// dataset came back, or a handled error occurred.
        /// </summary>
        public static List<string> GetListOfUniqueColumnValues(
            this IMapsToTable mapsToTable,
            Database database,
            string columnName,     
            List<string> matchColumns,
            bool exactMatch)
        {
            try
            {
                TableSource tableSource = CreateTableSource(mapsToTable, database);
                if (tableSource == null) { throw new InvalidDataException(); }
                // Mutates only this call's freshly created TableSource.
                tableSource.IgnoreParameterDbType = true;
                DbCommand command = CreateSelectCommand(mapsToTable, tableSource, columnName, matchColumns, exactMatch);
                if (command == null) { return null; }
                DataSet dataSet = database.ExecuteDataSet(command);
                if (dataSet == null) { return null; }
                List<string> records = new List<string>();
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    records.Add(row.GetColumnStringValue(columnName));
                }
                records.Sort();
                return records;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }
        #endregion
        #region Utility Methods
        /// <summary>
        /// Creates a new TableSource on each call from the object's table and primary column names;
        /// nothing is cached, so flags such as IgnoreParameterDbType or UseTransaction do not carry
        /// over between calls.
        /// </summary>
        public static TableSource CreateTableSource(this IMapsToTable mapsToTable, Database database)
        {
            return new TableSource(database, mapsToTable.GetTableName(), mapsToTable.GetPrimaryColumnName());
        }

        /// <summary>
        /// Provides a DataSet whose first table has the target table's columns, which Insert needs
        /// before it can create a matching row. Returns null when the TableSource cannot produce
        /// the blank-row select.
        /// </summary>
        public static DataSet CreateDataSet(this IMapsToTable mapsToTable, TableSource tableSource)
        {
            try
            {
                if (tableSource == null) { throw new InvalidDataException(); }
                DbCommand command = tableSource.CreateSelectCommandForBlankRow();
                if (command == null) { return null; }
                DataSet dataSet = tableSource.ExecuteSelectCommand(command);
                return dataSet;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// NewRow gives a detached row that follows the table's schema but is not part of its Rows.
        /// Returns null when WriteToDataRow reports failure.
        /// </summary>
        public static DataRow CreateNewRow(this IMapsToTable mapsToTable, DataTable dataTable)
        {
            try
            {
                DataRow newRow = dataTable.NewRow();
                bool ok = mapsToTable.WriteToDataRow(newRow);
                if (!ok) { return null; }
                return newRow;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Query by example: each name in matchColumns becomes one FilterCriteria that compares
        /// that column with the object's own current value, using Equal when exactMatch is true and
        /// Like otherwise. For instance, {"City","Zip"} with exactMatch true gives two Equal
        /// criteria holding the object's City and Zip values. This overload passes the value as an
        /// object, while the update, delete and distinct builders pass its string form. A null or
        /// empty list leaves filterCriteria null.
        /// </summary>
        public static DbCommand CreateSelectCommand(
            this IMapsToTable mapsToTable,
            TableSource tableSource,
            List<string> matchColumns,
            bool exactMatch,
            ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            try
            {
                if (mapsToTable == null) { throw new InvalidDataException(); }
                if (tableSource == null) { throw new InvalidDataException(); }
                List<FilterCriteria> filterCriteria = null;
                if (matchColumns != null && matchColumns.Count > 0)
                {
                    filterCriteria = matchColumns.Cast<string>().Select(
                        column => new FilterCriteria(column,
                            exactMatch ? DalladexCompareMethod.Equal : DalladexCompareMethod.Like,
                            mapsToTable.GetColumnValue(column))).ToList<FilterCriteria>();
                }
                DbCommand command = tableSource.CreateSelectCommand(null, filterCriteria, orderCollection);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Leaves the identity column out of the insert.
        /// </summary>
        public static DbCommand CreateInsertCommand(this IMapsToTable mapsToTable, TableSource tableSource, DataRow newRow)
        {
            return CreateInsertCommand(mapsToTable, tableSource, newRow, false);
        }

        /// <summary>
        /// insertIdColumn true also sends the identity column's value, provided that value's string
        /// form is not empty.
        /// </summary>
        public static DbCommand CreateInsertCommand(this IMapsToTable mapsToTable,
            TableSource tableSource, DataRow newRow, bool insertIdColumn)
        {
            try
            {
                Dictionary<string, object> columnData = CollectColumnData(mapsToTable, newRow, insertIdColumn);
                DbCommand command = tableSource.CreateInsertCommand(columnData);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// The SET values come only from newColumnValues, while the match values come from the
        /// object's current fields converted with ToString, so every match column must hold a
        /// non-null value. A null value makes ToString throw, and that exception goes through
        /// HandleException.
        /// </summary>
        public static DbCommand CreateUpdateCommand(this IMapsToTable mapsToTable,
            TableSource tableSource,
            ICollection<KeyValuePair<string, object>> newColumnValues,
            List<string> matchColumns, bool exactMatch)
        {
            try
            {
                if (mapsToTable == null) { throw new InvalidDataException(); }
                if (tableSource == null) { throw new InvalidDataException(); }
                List<FilterCriteria> filterCriteria = null;
                if (matchColumns != null && matchColumns.Count > 0)
                {
                    filterCriteria = matchColumns.Cast<string>().Select(
                        column => new FilterCriteria(column,
                            exactMatch ? DalladexCompareMethod.Equal : DalladexCompareMethod.Like,                            
                            mapsToTable.GetColumnValue(column).ToString())).ToList<FilterCriteria>();
                }
                DbCommand command = tableSource.CreateUpdateCommand(newColumnValues, filterCriteria);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Writes the value only when the row's table has that column and otherwise does nothing,
        /// so a mapper can set fields that some tables lack without failing.
        /// </summary>
        public static void SetField(this IMapsToTable mapsToTable, DataRow dataRow, string columnName, object value)
        {
            if (dataRow.Table.Columns.Contains(columnName))
            {
                dataRow.SetField<object>(columnName, value);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Gathers the column values that go into an insert, keyed case-insensitively. A column is
        /// skipped when its value's string form is empty, which drops DBNull values and empty
        /// strings. The identity column is skipped unless insertIdColumn is true or the object
        /// reports no identity column name; that name check is case-sensitive. DateTime columns are
        /// sent as strings formatted by TableSource. For example, Id (identity) 0, Name "Ann", Note
        /// DBNull and Created DateTime give {Name: "Ann", Created: formatted text}.
        /// </summary>
        private static Dictionary<string, object> CollectColumnData(
            this IMapsToTable mapsToTable, DataRow newRow, bool insertIdColumn)
        {
            try
            {
                string identityColumnName = mapsToTable.GetIdentityColumnName();
                Dictionary<string, object> columnData = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
                foreach (DataColumn dc in newRow.Table.Columns)
                {
                    string dataColumnName = dc.ToString();
                    object value = newRow[dataColumnName];
                    if (!string.IsNullOrEmpty(value.ToString()))
                    {
                        if (string.IsNullOrEmpty(identityColumnName) || 
                            !dataColumnName.Equals(identityColumnName) || 
                            insertIdColumn)
                        {
                            columnData.Add(dataColumnName, 
                                dc.DataType != typeof(DateTime) ? value : 
                                TableSource.GetDateTimeFormattedString(value, false));
                        }
                    }
                }
                return columnData;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Primary-key select with exact match and no ordering, used by Read and Update to find the
        /// object's stored row.
        /// </summary>
        private static DbCommand CreateSelectCommand(this IMapsToTable mapsToTable, TableSource tableSource)
        {
            return CreateSelectCommand(mapsToTable, tableSource,
                new List<string>() { mapsToTable.GetPrimaryColumnName() }, true, null);
        }

        /// <summary>
        /// Same as the public builder but without an ordering collection.
        /// </summary>
        private static DbCommand CreateSelectCommand(this IMapsToTable mapsToTable, TableSource tableSource,
            List<string> matchColumns,
            bool exactMatch)
        {
            return CreateSelectCommand(mapsToTable, tableSource,
                matchColumns, exactMatch, null);
        }

        /// <summary>
        /// Builds the distinct command over columnName for GetListOfUniqueColumnValues, filtering
        /// on the object's current values for the match columns converted with ToString.
        /// </summary>
        private static DbCommand CreateSelectCommand(
            this IMapsToTable mapsToTable,
            TableSource tableSource,
            string columnName,
            List<string> matchColumns,
            bool exactMatch)
        {
            try
            {
                if (mapsToTable == null) { throw new InvalidDataException(); }
                if (tableSource == null) { throw new InvalidDataException(); }
                List<FilterCriteria> filterCriteria = null;
                if (matchColumns != null && matchColumns.Count > 0)
                {
                    filterCriteria = matchColumns.Cast<string>().Select(
                        column => new FilterCriteria(column,
                            exactMatch ? DalladexCompareMethod.Equal : DalladexCompareMethod.Like,
                            mapsToTable.GetColumnValue(column).ToString())).ToList<FilterCriteria>();
                }
                DbCommand command = tableSource.CreateDistinctCommand(columnName, filterCriteria);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Passes a null match list, so the delete command gets no FilterCriteria. This catch has
        /// no InvalidDataException clause, so that exception also goes through HandleException
        /// here.
        /// </summary>
        private static DbCommand CreateDeleteAllCommand(this IMapsToTable mapsToTable, TableSource tableSource)
        {
            try
            {
                return CreateDeleteCommand(mapsToTable, tableSource, null, false);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Builds a delete that matches exactly on the object's primary key value.
        /// </summary>
        private static DbCommand CreateDeleteCommandUsingPrimaryColumn(this IMapsToTable mapsToTable, TableSource tableSource)
        {
            try
            {
                return CreateDeleteCommand(mapsToTable, tableSource,
                    new List<string>() { mapsToTable.GetPrimaryColumnName() }, true);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Shared delete builder: each match column becomes an Equal or Like criterion holding the
        /// object's current value as a string, and a null or empty list leaves filterCriteria null.
        /// </summary>
        private static DbCommand CreateDeleteCommand(
            this IMapsToTable mapsToTable,
            TableSource tableSource,
            List<string> matchColumns,
            bool exactMatch)
        {
            try
            {
                if (mapsToTable == null) { throw new InvalidDataException(); }
                if (tableSource == null) { throw new InvalidDataException(); }
                List<FilterCriteria> filterCriteria = null;
                if (matchColumns != null && matchColumns.Count > 0)
                {
                    filterCriteria = matchColumns.Cast<string>().Select(
                        column => new FilterCriteria(column,
                            exactMatch ? DalladexCompareMethod.Equal : DalladexCompareMethod.Like,
                            mapsToTable.GetColumnValue(column).ToString())).ToList<FilterCriteria>();
                }
                DbCommand command = tableSource.CreateDeleteCommand(filterCriteria);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }
        #endregion
    }
}
