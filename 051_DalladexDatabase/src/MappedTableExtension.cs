using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using SyneRa.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Database
{
    /// <summary>
    /// Extensions for DatabaseAccess
    /// </summary>
    public static class MappedTableExtension
    {
        /// <summary>
        /// Reads from the specified Database
        /// </summary>
        /// <param name="mappedTable"></param>
        /// <param name="database"></param>
        /// <param name="matchColumns">The matching criteria for reading data.
        /// If not specified, defaults to matching the Primary Key</param>
        /// <param name="exactMatch">True if all table columns should be read.
        ///     False to use more broad criteria.
        ///     Specify False if you need to look for multiple records whose matchColumns are similar
        /// </param>
        /// <returns>true if successful</returns>
        public static bool Read(this IMappedTable mappedTable, Microsoft.Practices.EnterpriseLibrary.Data.Database database, StringCollection matchColumns = null, bool exactMatch = false)
        {
            // Every public operation here uses the same error contract: InvalidDataException
            // always propagates, and any other exception goes to HandleException, which decides
            // whether to rethrow or to fall back to a failure result.
            try
            {
                var tableDatabaseLink = mappedTable.CreateTableDatabaseLink(database);
                // The link is built with new in CreateTableDatabaseLink, so this check cannot
                // fail; the real guards against a null mappedTable or link sit in the command
                // builders.
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();

                // Identify the row we're going to retrieve
                var cmd = 
                    matchColumns == null 
                        ? mappedTable.CreateSelectCommandForMatchingPrimaryColumn(tableDatabaseLink)
                        : mappedTable.CreateSelectCommandForMatchingColumns(tableDatabaseLink, matchColumns, exactMatch);
                // A null command means the builder swallowed an exception that HandleException
                // chose not to rethrow.
                if (cmd == null) return false;

                // Read the data
                var dataSet = tableDatabaseLink.ExecuteSelectCommand(cmd);
                // Only the first row of the first table is read. If nothing matches, Rows[0]
                // throws IndexOutOfRangeException, which goes to HandleException instead of
                // returning false here.
                if (dataSet == null) return false;
               
                // Save the data
                return mappedTable.ReadFromDataRow(dataSet.Tables[0].Rows[0]);
            }
            catch (InvalidDataException)
            {
                // Rethrown unchanged, so a caller can tell a configuration fault from an ordinary
                // false result.
                throw;
            }
            catch (Exception ex)
            {
                // HandleException decides the policy; true means rethrow with the original stack
                // trace kept, false means report failure.
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return false;
            }
        }

        /// <summary>
        /// Writes to the specified Database
        /// </summary>
        /// <returns>true if successful</returns>
        public static bool Update(this IMappedTable mappedTable, Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // The record is selected first and then modified through a DataAdapter built from the
            // same select command. That adapter creates the UPDATE from the select's shape, so the
            // select must return the primary key column.
            try
            {
                // Update a record on Database
                // - identify the record by data type of primary column,
                // value of primary column
                // - update with data type of columns
                var tableDatabaseLink = mappedTable.CreateTableDatabaseLink(database);
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();

                // If no record exists, then return false
                var cmd = mappedTable.CreateSelectCommandForMatchingPrimaryColumn(tableDatabaseLink);
                if (cmd == null) return false;

                // The select matches the primary key exactly, so at most one row is expected.
                // Writing goes to Rows[0], and an empty result throws into the general catch.
                var dataSet = tableDatabaseLink.ExecuteSelectCommand(cmd);
                if (dataSet == null) return false;

                var dataAdapter = tableDatabaseLink.CreateDataAdapter(cmd);
                if (dataAdapter == null) return false;

                // This write must come before Update; without it the row is unchanged and the
                // adapter sends nothing.
                if (!mappedTable.WriteToDataRow(dataSet.Tables[0].Rows[0])) return false;

                // The adapter writes back only the rows that WriteToDataRow changed. Its result
                // count is not checked, so true only means no exception was raised.
                dataAdapter.Update(dataSet);
                return true;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return false;
            }
        }

        /// <summary>
        /// Add the record to the specified Table.
        /// </summary>
        /// <returns>true if successful</returns>
        public static bool Add(this IMappedTable mappedTable, Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            try
            {
                // Add a blank row to the table
                var tableDatabaseLink = mappedTable.CreateTableDatabaseLink(database);
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();

                // The blank-row select gets the table schema without returning data rows, so the
                // new row holds only the columns the adapter can insert.
                var cmd = tableDatabaseLink.CreateSelectCommandForBlankRow();
                if (cmd == null) return false;

                var dataSet = tableDatabaseLink.ExecuteSelectCommand(cmd);
                if (dataSet == null) return false;

                var dataAdapter = tableDatabaseLink.CreateDataAdapter(cmd);
                if (dataAdapter == null) return false;

                // Save the data
                var newRow = dataSet.Tables[0].NewRow();
                // As in Update, a row that WriteToDataRow fails to fill is not inserted.
                if (!mappedTable.WriteToDataRow(newRow)) return false;
                dataSet.Tables[0].Rows.Add(newRow);

                dataAdapter.Update(dataSet);
                // AcceptChanges runs after the adapter update, so the inserted row ends up
                // Unchanged and would not be sent again if this DataSet were reused.
                dataSet.AcceptChanges();
                return true;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return false;
            }
        }

        /// <summary>
        /// Add all matching records via bulk insert command
        /// </summary>
        /// <param name="mappedTable"></param>
        /// <param name="tableSource"></param>
        /// <param name="command"></param>
        /// <returns>true if successful</returns>
        public static bool Add(this IMappedTable mappedTable, TableDatabaseLink tableSource, DbCommand command)
        {
            try
            {
                // Whether an insert happened is judged only by the row count. Zero affected rows
                // returns false even when no error occurred.
                var rowsAffected = tableSource.ExecuteBulkInsertCommand(command);
                return rowsAffected > 0;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return false;
            }
        }

        /// <summary>
        /// Delete a record from the specified Database
        /// </summary>
        /// <param name="mappedTable"></param>
        /// <param name="database"></param>
        /// <param name="matchColumns">The matching criteria for deleting data.
        /// If not specified, defaults to matching the Primary Key</param>
        /// <param name="exactMatch">True if matching criteria should be ==.
        ///     False to use more broad criteria.
        ///     Specify False if you need to look for multiple records whose matchColumns are similar
        /// </param>
        /// <returns>true if successful</returns>
        /// <exception cref="InvalidDataException">If tableDatabaseLink has not been configured, throws InvalidDataException</exception>
        public static bool Delete(this IMappedTable mappedTable, Microsoft.Practices.EnterpriseLibrary.Data.Database database, StringCollection matchColumns = null, bool exactMatch = false)
        {
            try
            {
                var tableDatabaseLink = mappedTable.CreateTableDatabaseLink(database);
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();
                
                // Identify the row(s) we're going to delete
                var command = matchColumns == null || matchColumns.Count == 0
                    ? mappedTable.CreateDeleteCommandForMatchingPrimaryColumn(tableDatabaseLink)
                    : mappedTable.CreateDeleteCommandForMatchingColumns(tableDatabaseLink, matchColumns, exactMatch);

                if (command == null) return false;

                // Deleting zero rows still returns true; the affected-row count is discarded.
                tableDatabaseLink.ExecuteNonQueryCommand(command);
                return true;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return false;
            }
        }

        /// <summary>
        /// Delete all records from the specified Database table
        /// </summary>
        /// <returns>true if successful</returns>
        /// <exception cref="InvalidDataException">If tableDatabaseLink has not been configured, throws InvalidDataException</exception>
        public static bool DeleteAll(this IMappedTable mappedTable, Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            try
            {
                var tableDatabaseLink = mappedTable.CreateTableDatabaseLink(database);
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();

                // Delete without any matching criteria
                var cmd = mappedTable.CreateDeleteCommandForDeletingAllRecords(tableDatabaseLink);
                if (cmd == null) return false;

                tableDatabaseLink.ExecuteNonQueryCommand(cmd);
                return true;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return false;
            }
        }

        /// <summary>
        /// Read records into a collection of IMappedTable instances.
        /// </summary>
        /// <param name="mappedTable"></param>
        /// <param name="database"></param>
        /// <param name="matchColumns">The matching criteria for reading data.
        /// If not specified, all records are read</param>
        /// <param name="exactMatch">True if matching criteria should be ==.
        ///     False to use more broad criteria.
        ///     Specify False if you need to look for multiple records whose matchColumns are similar
        /// </param>
        /// <returns>the collection of records, or null on failure</returns>
        /// <exception cref="InvalidDataException">If tableDatabaseLink has not been configured, throws InvalidDataException</exception>
        public static Collection<IMappedTable> ReadRecords(
            this IMappedTable mappedTable,
            Microsoft.Practices.EnterpriseLibrary.Data.Database database,
            StringCollection matchColumns = null,
            bool exactMatch = false)
        {
            try
            {
                var tableDatabaseLink = mappedTable.CreateTableDatabaseLink(database);
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();

                // Identify the rows we're going to retrieve
                var cmd = mappedTable.CreateSelectCommandForMatchingColumns(
                    tableDatabaseLink, matchColumns, exactMatch);
                if (cmd == null) return null;

                // Read the data
                var dataSet = database.ExecuteDataSet(cmd);
                if (dataSet == null) return null;
               
                // Build the collection, one instance for each row
                var mappedEnumerable = new Collection<IMappedTable>();
                // No rows gives an empty collection, not null; null is reserved for failure.
                foreach (var row in dataSet.Tables[0].Rows)
                {
                    // Each record is a new instance of the runtime type of mappedTable, so that
                    // type needs a public parameterless constructor. Otherwise Activator throws
                    // and the whole call returns null or rethrows.
                    var mapped = (IMappedTable) Activator.CreateInstance(mappedTable.GetType());
                    // The result of ReadFromDataRow is ignored, so a row that fails to map is
                    // still added.
                    mapped.ReadFromDataRow((DataRow) row);
                    mappedEnumerable.Add(mapped);
                }
                return mappedEnumerable;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Start an ADO.NET operation by returning a  
        /// valid, empty DataSet/DataTable.
        /// </summary>
        /// <returns>a valid, empty DataSet/DataTable</returns>
        public static DataSet CreateDataSet(this IMappedTable mapsToTable, TableDatabaseLink tableSource)
        {
            try
            {
                if (tableSource == null) 
                    throw new InvalidDataException();

                var cmd = tableSource.CreateSelectCommandForBlankRow();
                if (cmd == null) return null;

                var dataSet = tableSource.ExecuteSelectCommand(cmd);
                return dataSet;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Get a DataRow that can be added to an ADO.NET
        /// operation
        /// </summary>
        /// <param name="mapsToTable"></param>
        /// <param name="dataTable"></param>
        /// <returns>DataRow</returns>
        public static DataRow CreateNewRow(
            this IMappedTable mapsToTable,
            DataTable dataTable)
        {
            try
            {
                // NewRow attaches the row to the table's schema but not to its Rows collection;
                // the caller adds it.
                var newRow = dataTable.NewRow();
                var status = mapsToTable.WriteToDataRow(newRow);
                if (!status) return null;
                return newRow;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Creates an insert command for a single row
        /// </summary>
        /// <param name="mapsToTable">The Mapped Table implementation</param>
        /// <param name="tableSource">The TableDatabaseLink</param>
        /// <param name="newRow">The DataRow to insert</param>
        /// <param name="insertIdColumn">true to insert the Id column as part of the insert</param>
        /// <returns>DbCommand</returns>
        public static DbCommand CreateInsertCommand(
            this IMappedTable mapsToTable, 
            TableDatabaseLink tableSource,
            DataRow newRow,
            bool insertIdColumn)
        {
            try
            {
                //Commonize column collection. Format - column name, value
                var collectColumnData = CollectColumnData(mapsToTable, newRow, insertIdColumn);

                // Create the insert command
                var cmd = tableSource.CreateInsertCommand(collectColumnData);
                return cmd;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Commonize column collection. Format - column name, value
        /// </summary>
        /// <param name="mapsToTable"></param>
        /// <param name="newRow"></param>
        /// <param name="insertIdColumn"></param>
        /// <returns></returns>
        private static Dictionary<string, object> CollectColumnData(
            this IMappedTable mapsToTable, 
            DataRow newRow,
            bool insertIdColumn)
        {
            try
            {
                // Get the name of the Primary Key column
                var primaryKeyColumnName = mapsToTable.GetPrimaryColumnName();

                // Scan columns on the row matching object
                var columnData =
                    new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
                // The keys are compared case-insensitively with the invariant culture, so two
                // columns whose names differ only in case make Add throw, and that falls into the
                // general catch.
                foreach (DataColumn column in newRow.Table.Columns)
                {
                    // Name of column
                    var columnName = column.ToString();

                    // Value of column
                    var value = newRow[columnName];

                    // Advance if no value is provided
                    if (String.IsNullOrEmpty(value.ToString())) continue;

                    // If the Primary Key is empty, or does not match
                    // the column we are processing, then insert the data
                    var sendDataAsInsert =
                        String.IsNullOrEmpty(primaryKeyColumnName) ||
                        !columnName.Equals(primaryKeyColumnName) ||
                         insertIdColumn;
                    if (!sendDataAsInsert) continue;

                    // DateTime columns are sent as formatted strings and not as DateTime values;
                    // the false argument is passed to the formatter unchanged.
                    var updatedValue =
                        column.DataType != typeof(DateTime)
                            ? value
                            : TableDatabaseLink.GetDateTimeFormattedString(value, false);
                    columnData.Add(columnName, updatedValue);
                }
                return columnData;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Create a select command capable of retrieving
        /// record(s) where the Primary Key column is set to 
        /// the Primary Key column's value on the IMappedTable
        /// instance.
        /// </summary>
        /// <returns>DbCommand</returns>
        private static DbCommand CreateSelectCommandForMatchingPrimaryColumn(
            this IMappedTable mappedTable,
            TableDatabaseLink tableDatabaseLink)
        {
            try
            {
                // Exact equality on the single primary key column, so at most one record is
                // expected.
                return mappedTable.CreateSelectCommandForMatchingColumns(
                    tableDatabaseLink, 
                    new StringCollection {mappedTable.GetPrimaryColumnName()},
                    true);
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Create a select command capable of retrieving
        /// record(s) whose supplied columns match the
        /// column values on the IMappedTable instance;
        /// without columns, all records are retrieved.
        /// </summary>
        /// <returns>DbCommand</returns>
        private static DbCommand CreateSelectCommandForMatchingColumns(
            this IMappedTable mappedTable,
            TableDatabaseLink tableDatabaseLink,
            StringCollection matchColumns,
            bool exactMatch)
        {
            try
            {
                if (mappedTable == null) 
                    throw new InvalidDataException();
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();

                // Decide which "WHERE column LIKE 'value' (%)" clauses we need
                List<FilterCriteria> whereClause = null;
                // A null or empty column list gives a null WHERE list, so the select has no
                // filter. Read never reaches this, but ReadRecords does.
                if (matchColumns != null && matchColumns.Count > 0)
                {
                    //Read data. Filter settings collected via linq.
                    whereClause = matchColumns.Cast<string>()
                        .Select(column =>
                                    new FilterCriteria(
                                        column,
                                        exactMatch ? JdoCompareMethod.Equal : JdoCompareMethod.BeginsWith,
                                        mappedTable.GetColumnValue(column).ToString()
                                        )
                                        ).ToList();
                }

                // Project a Select statement against the IMappedTable
                // and pass in the WHERE clauses to the TableDatabaseLink
                // instance
                var cmd = tableDatabaseLink.CreateSelectCommand(null, whereClause, null);
                return cmd;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Create a delete command capable of deleting
        /// all records of the table.
        /// </summary>
        /// <returns>DbCommand</returns>
        private static DbCommand CreateDeleteCommandForDeletingAllRecords(
            this IMappedTable mappedTable,
            TableDatabaseLink tableDatabaseLink)
        {
            try
            {
                // A null column list is what removes the WHERE clause; any non-empty list would
                // restrict the delete.
                return mappedTable.CreateDeleteCommandForMatchingColumns(
                    tableDatabaseLink, null, false);
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Create a delete command capable of deleting a 
        /// record, whose Primary Key column is set to 
        /// the Primary Key column's value on the IMappedTable
        /// instance.
        /// </summary>
        /// <returns>DbCommand</returns>
        private static DbCommand CreateDeleteCommandForMatchingPrimaryColumn(
            this IMappedTable mappedTable,
            TableDatabaseLink tableDatabaseLink)
        {
            try
            {
                return mappedTable.CreateDeleteCommandForMatchingColumns(
                    tableDatabaseLink,
                    new StringCollection {mappedTable.GetPrimaryColumnName()},
                    true);
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Create a delete command capable of deleting a 
        /// record, a match by a supplied collection of column names
        /// </summary>
        /// <param name="mappedTable">The source matching criteria column values</param>
        /// <param name="tableDatabaseLink">The target table</param>
        /// <param name="matchColumns">The column name matching criteria</param>
        /// <param name="exactMatch">True if matching criteria should be ==; False if should be LIKE</param>
        /// <returns>DbCommand</returns>
        private static DbCommand CreateDeleteCommandForMatchingColumns(
            this IMappedTable mappedTable,
            TableDatabaseLink tableDatabaseLink,
            StringCollection matchColumns,
            bool exactMatch)
        {
            try
            {
                if (mappedTable == null)
                    throw new InvalidDataException();
                if (tableDatabaseLink == null) 
                    throw new InvalidDataException();

                // Decide which "WHERE column LIKE 'value'" clauses we need
                List<FilterCriteria> whereClause = null;
                // Both delete paths depend on this guard. A null or empty list yields an
                // unfiltered DELETE.
                if (matchColumns != null && matchColumns.Count > 0)
                {
                    //Read data. Filter settings collected via linq.
                    whereClause = matchColumns.Cast<string>()
                        .Select(column =>
                                    new FilterCriteria(
                                        column,
                                        exactMatch ? JdoCompareMethod.Equal : JdoCompareMethod.BeginsWith,
                                        mappedTable.GetColumnValue(column).ToString()
                                        )
                                        ).ToList();
                }

                // Project a Delete statement against the IMappedTable
                // and pass in the WHERE clauses to the TableDatabaseLink
                // instance
                var command = tableDatabaseLink.CreateDeleteCommand(whereClause);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var rethrowJustCaught = ex.HandleException();
                if (rethrowJustCaught) throw;
                return null;
            }
        }

        /// <summary>
        /// Create a TableDatabaseLink
        /// </summary>
        /// <returns>TableDatabaseLink</returns>
        public static TableDatabaseLink CreateTableDatabaseLink(this IMappedTable mappedTable, Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // Always builds a new link, so the null checks that callers run on the result never
            // fire.
            return new TableDatabaseLink(
                database,
                mappedTable.GetTableName(), 
                mappedTable.GetPrimaryColumnName());
        }

    }
}
