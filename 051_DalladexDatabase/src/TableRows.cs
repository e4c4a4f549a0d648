/*
 * Keeps a cached DataTable of rows read through a TableSource, plus a cursor position into it, and
 * runs update, insert and delete statements against the database for the row at the cursor. Every
 * public Read overload ends in the private Read. That method builds a select from chosen schema
 * columns, can leave out binary columns, replaces the cache and resets the cursor to row 0. Update
 * and the single-row delete filter on the primary key value of the cached row at the cursor.
 * GetColumnValue re-selects the current row with all columns when the cache lacks the one asked
 * for. Most failures go to HandleException, which decides between rethrowing and returning false
 * or null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using SyneRa.Exceptions;
using Dalladex.Database.Exceptions;
using Dalladex.Database.Extensions;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace Dalladex.Database
{
    public class TableRows
    {
        /// <summary>
        /// Set only by the constructor; every database command is built and run through it.
        /// </summary>
        private TableSource TableSource { get; set; }

        /// <summary>
        /// When set, Update runs on this connection together with Transaction, and the private Read
        /// assigns both to its select command even when they are null. Add and Delete do not use
        /// them.
        /// </summary>
        public DbConnection Connection { get; set; }

        public DbTransaction Transaction { get; set; }

        public DataTable Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Returns 0 until a Read has stored a table.
        /// </summary>
        public int Count
        {
            get
            {
                if (AllRows == null) return 0;
                return AllRows.Count;
            }
        }

        public DataRowCollection AllRows
        {
            get
            {
                if (_table == null) return null;
                return _table.Rows;
            }
        }

        /// <summary>
        /// Requires a successful Read first, because AllRows is null before then. The row is cached
        /// until a MoveTo or a Read clears _currentRow. It may also be a fully-read copy that
        /// ReadCurrentRow stored, and that copy does not belong to Table.
        /// </summary>
        public DataRow CurrentRow
        {
            get
            {
                _currentRow = _currentRow ?? AllRows[_currentRowPosition];
                return _currentRow;
            }
        }

        /// <summary>
        /// Binary columns count as skipped until a Read says otherwise. As a result, ReadCurrentRow
        /// re-queries the row rather than reusing a cached one.
        /// </summary>
        public TableRows(TableSource tableSource)
        {
            TableSource = tableSource;
            _currentRowPosition = 0;
            _ignoreBinaryColumns = true;
        }

        /// <summary>
        /// Reads all schema columns except binary ones, with no filter and no ordering.
        /// </summary>
        public bool Read()
        {
            return Read(true, null, null);
        }

        /// <summary>
        /// Uses the full SchemaColumns dictionary. InvalidDataException reaches the caller
        /// unchanged, and other exceptions go to HandleException.
        /// </summary>
        public bool Read(bool ignoreBinaryColumns, List<FilterCriteria> filterCollection, List<KeyValuePair<string, bool>> orderCollection)
        {
            try
            {
                if (TableSource == null) throw new InvalidDataException();
                return Read(TableSource.SchemaColumns, ignoreBinaryColumns, filterCollection, orderCollection);
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        /// <summary>
        /// For reading only the specific columns.
        /// </summary>
        public bool Read(List<string> columnsToRead)
        {
            return Read(columnsToRead, true, null, null);
        }

        /// <summary>
        /// The parameter order is the reverse of the other overloads; this reads all schema
        /// columns.
        /// </summary>
        public bool Read(List<FilterCriteria> filterCriteria, bool ignoreBinaryColumns)
        {
            return Read(ignoreBinaryColumns, filterCriteria, null);
        }

        /// <summary>
        /// Requested names are matched to schema keys ignoring case, and each match is stored under
        /// the spelling the caller used. Names with no schema match are dropped without error. A
        /// name requested twice makes Dictionary.Add throw, and that exception goes to
        /// HandleException.
        /// </summary>
        public bool Read(IEnumerable<string> columnsToRead, bool ignoreBinaryColumns, List<FilterCriteria> filterCollection, List<KeyValuePair<string, bool>> orderCollection)
        {
            try
            {
                TableSource.IgnoreParameterDbType = true;
                if (TableSource == null) throw new InvalidDataException();
                // A null list means every schema column.
                if (columnsToRead == null) return Read(TableSource.SchemaColumns, ignoreBinaryColumns, filterCollection, orderCollection);

                var schemaColumns = new Dictionary<string, DalladexSchemaColumn>();

                foreach (var col in columnsToRead)
                {
                    foreach (var colSch in TableSource.SchemaColumns.Keys)
                    {
                        if (colSch.ToLower().Equals(col.ToLower()))
                        {
                            schemaColumns.Add(col, TableSource.SchemaColumns[colSch]);
                        }
                    }
                }
                
                return Read(schemaColumns, ignoreBinaryColumns, filterCollection, orderCollection);
            }
            catch (InvalidPrimaryKeyException)
            {
                throw;
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        /// <summary>
        /// Builds an UPDATE filtered on the primary key of the cached row at the cursor. The cached
        /// Table is not changed, so it keeps the old values until the next Read.
        /// </summary>
        public bool Update(ICollection<KeyValuePair<string, object>> columnValues)
        {
            try
            {
                var command = CreateUpdateCommandForCurrentRow(columnValues);
                if (command == null) return false;

                int x;
                if (Connection != null)
                {
                    command.Connection = Connection;
                    command.Transaction = Transaction;

                    x = TableSource.ExecuteBulkNonQueryCommand(command);
                }
                else
                {
                    x = TableSource.ExecuteNonQueryCommand(command);
                }


                var db = TableSource.Database;
                var providerType = db.GetProviderType();
                // For ODBC with MySQL underneath, 0 or 1 affected rows counts as success. For
                // every other provider at least one row must be affected. Example: x = 0 gives
                // true on ODBC over MySQL and false on SQL Server.
                return providerType == ProviderType.Odbc ? db.GetUnderlyingProviderTypeFromOdbc() == ProviderType.MySql ? x <= 1 : x > 0 : x > 0;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        public bool Add(ICollection<KeyValuePair<string, object>> columnValues)
        {
            try
            {
                // This select only provides the schema and the adapter for the insert. It names the
                // key column too, also when the database generates the key, as the adapter needs
                // it. columnValues is dereferenced here, so a null argument fails before the null
                // check below is reached.
                var columnsToSelect = columnValues.Select(column => column.Key).ToList();
                // The key column is compared ignoring case, so it is not selected twice.
                if (!columnsToSelect.Contains(TableSource.PrimaryKeyColumn, StringComparer.OrdinalIgnoreCase)) columnsToSelect.Add(TableSource.PrimaryKeyColumn);
                var select = TableSource.CreateSelectCommand(columnsToSelect, null, null);

                if (select == null) return false;

                // The result table supplies the schema that the new row is built against; it need
                // not hold any existing rows.
                var dataSet = TableSource.ExecuteSelectCommand(select);

                if (dataSet == null) return false;

                if (columnValues == null) throw new InvalidDataException();

                var dataTable = dataSet.Tables[0];
                var newRow = CreateNewRow(dataTable, columnValues);
                
                dataTable.Rows.Add(newRow);

                // The adapter is built from the same select, so Update sends the added row as an
                // insert.
                var adapter = TableSource.CreateDataAdapter(select);

                if (adapter == null) return false;

                // The row is written to the database first; the local cached copy is added only
                // after the adapter update succeeds. The connection stays open for the update, so a
                // key that the database generated is read on it afterwards.
                var key = newRow[TableSource.PrimaryKeyColumn];
                using (var connection = adapter.SelectCommand.Connection)
                {
                    connection.Open();
                    adapter.Update(dataSet);

                    // DBNull means CreateNewRow left the key unset, because the caller gave no key
                    // or gave null or an empty value. The identity is read on the same connection
                    // as the insert, and it becomes a string.
                    if (key == DBNull.Value)
                    {
                        string identity = null;
                        TableSource.GetIdentity(connection.CreateCommand(), ref identity);
                        key = identity;
                    }
                }
                dataSet.AcceptChanges();

                // When no Read came first, the cache is cloned from the insert's result schema and
                // holds only this row. Otherwise the row is added to the existing cache, and only
                // the values whose columns that cache has are set. The cursor does not move.
                _table = _table ?? dataSet.Tables[0].Clone();

                // A second row is built because a DataRow belongs to one table and cannot be added
                // to the cache table as well. It takes the key, so a later update or delete finds
                // the row.
                newRow = CreateNewRow(_table, columnValues);
                newRow[TableSource.PrimaryKeyColumn] = key;
                AllRows.Add(newRow);
                // AllRows[0].Table is the cache table itself, so every cached row is marked
                // unchanged.
                AllRows[0].Table.AcceptChanges();

                return true;
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        /// <summary>
        /// Opens its own connection from TableSource.Database and does not use Connection or
        /// Transaction. The delete runs between BEGIN and COMMIT sent as plain commands. The cached
        /// rows are not removed, so Count and the cursor still include the deleted row.
        /// </summary>
        public bool Delete(bool allRows)
        {
            var executeAttempted = false;
            DbConnection connection = null;

            try
            {
                var command = allRows ? CreateDeleteCommandForAllRows() : CreateDeleteCommandForCurrentRow();
                if (command == null) return false;

                connection = TableSource.Database.CreateConnection();
                connection.Open();

                command.Connection = connection;
                TableSource.ExecuteTransactionCommand(connection, "BEGIN");
                TableSource.ExecuteBulkNonQueryCommand(command);
                TableSource.ExecuteTransactionCommand(connection, "COMMIT");
                executeAttempted = true;

                return true;
            }
            catch (Exception exception)
            {
                // ROLLBACK is sent before a rethrow, so the transaction is closed even when the
                // exception leaves this method.
                var handleException = exception.HandleException();

                TableSource.ExecuteTransactionCommand(connection, "ROLLBACK");
                executeAttempted = true;

                if (handleException)
                    throw;
                return false;
            }
            finally
            {
                if (connection != null)
                {
                    // executeAttempted is false here only when the ROLLBACK in the catch block
                    // itself threw. In that case END is sent before the connection is closed.
                    if (!executeAttempted)
                    {
                        TableSource.ExecuteTransactionCommand(connection, "END");
                    }

                    connection.Close();
                }
            }
        }

        /// <summary>
        /// A column present in the cache is read straight from the row at the cursor. Otherwise the
        /// current row is fetched again with all schema columns, for example a binary "Photo"
        /// column that Read left out. A column missing even then raises ArgumentException to the
        /// caller. The method returns null before any Read.
        /// </summary>
        public object GetColumnValue(string column)
        {
            try
            {
                if (_table == null) return null;

                if (_table.Columns.Contains(column))
                {
                    return AllRows[_currentRowPosition][column];
                }

                if (_currentRow == null || !_currentRow.Table.Columns.Contains(column))
                {
                    ReadCurrentRow();
                }

                if (_currentRow == null) return null;

                if (!_currentRow.Table.Columns.Contains(column))
                    throw new ArgumentException();

                return CurrentRow[column];
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return null;
            }
        }

        public bool MoveTo(int newPosition)
        {
            try
            {
                if (TableSource == null) throw new InvalidDataException();
                if (AllRows == null) throw new InvalidDataException();

                // The position must lie in 0..Count-1. With three rows, MoveTo(3) returns false
                // and leaves the cursor where it was.
                if (newPosition >= 0 && newPosition < _table.Rows.Count)
                {
                    _currentRowPosition = newPosition;
                    // Clearing the cached row makes CurrentRow and GetColumnValue load the row at
                    // the new position.
                    _currentRow = null;
                    return true;
                }

                return false;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        public bool MoveTo(object primaryKeyValue)
        {
            try
            {
                if (TableSource == null) throw new InvalidDataException();
                if (_table == null) throw new InvalidDataException();
                if (AllRows == null) throw new InvalidDataException();

                // DataRowCollection.Find needs a primary key defined on the cached table. Without
                // one it throws MissingPrimaryKeyException, and that exception goes to
                // HandleException.
                var row = AllRows.Find(primaryKeyValue);
                if (row != null)
                {
                    _currentRowPosition = AllRows.IndexOf(row);
                    _currentRow = null;
                    return true;
                }

                return false;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        public bool MoveTo(ICollection<FilterCriteria> filterCollection)
        {
            try
            {
                if (TableSource == null) throw new InvalidDataException();
                if (AllRows == null) throw new InvalidDataException();

                // An empty filter list is rejected rather than treated as matching every row.
                if (filterCollection == null || filterCollection.Count <= 0) throw new InvalidDataException();

                var whereClause = TableSource.CreateFilterExpression(filterCollection, null, false, true);
                // The filter is evaluated by DataTable.Select against the cached rows only, not
                // against the database. The cursor moves to the first row that Select returns.
                var rows = _table.Select(whereClause);

                if (rows.Length == 0) return false;

                _currentRowPosition = AllRows.IndexOf(rows[0]);
                _currentRow = null;

                return true;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        public static Collection<KeyValuePair<string, object>> ConvertDataRow(DataRow row)
        {
            return ConvertDataRow(row, false);
        }

        /// <summary>
        /// Gives column name and value pairs in column order. With ignorePrimaryKey, the column
        /// whose name exactly matches the first primary key column is skipped. That lookup runs
        /// only when the flag is true, so only then must the table have a primary key.
        /// </summary>
        public static Collection<KeyValuePair<string, object>> ConvertDataRow(DataRow row, bool ignorePrimaryKey)
        {
            var convertedRow = new Collection<KeyValuePair<string, object>>();

            foreach (DataColumn column in row.Table.Columns)
            {
                if (!ignorePrimaryKey || !column.ColumnName.Equals(column.Table.PrimaryKey[0].ColumnName))
                {
                    convertedRow.Add(new KeyValuePair<string, object>(column.ColumnName, row[column.ColumnName]));
                }
            }

            return convertedRow;
        }

        /// <summary>
        /// Builds a detached row that has not yet been added to dataTable. Keys that do not match a
        /// column of dataTable are ignored.
        /// </summary>
        private DataRow CreateNewRow(DataTable dataTable, IEnumerable<KeyValuePair<string, object>> columnValues)
        {
            var newRow = dataTable.NewRow();
            
            foreach (var columnValue in columnValues.Where(columnValue => dataTable.Columns.Contains(columnValue.Key)))
            {
                // A null value, or one whose text is empty, leaves the column at its default. For
                // example, ("Name", "") is skipped.
                if (columnValue.Value == null || columnValue.Value.ToString().Length <= 0) continue;
                // Booleans are stored as integers: ("Active", true) becomes 1.
                var val = columnValue.Value.GetType().Name.Equals("Boolean") ? Convert.ToInt32(columnValue.Value) : columnValue.Value;
                newRow[columnValue.Key] = val;
            }

            return newRow;
        }

        /// <summary>
        /// Example: for a schema {Id: Int32, Name: String, Photo: Binary} with ignoreBinaryColumns
        /// true, the select names Id and Name only. If no column remains, InvalidDataException is
        /// raised.
        /// </summary>
        private bool Read(Dictionary<string, DalladexSchemaColumn> schemaColumns,
                          bool ignoreBinaryColumns,
                          List<FilterCriteria> filterCollection,
                          List<KeyValuePair<string, bool>> orderCollection)
        {
            try
            {
                if (TableSource == null) throw new InvalidDataException();
                if (schemaColumns == null) throw new InvalidDataException();

                var columnsToRead = (from schemaColumn in schemaColumns where !ignoreBinaryColumns || schemaColumn.Value.DbType != DbType.Binary select schemaColumn.Key).ToList();

                if (columnsToRead.Count < 1) throw new InvalidDataException();

                var command = TableSource.CreateSelectCommand(columnsToRead, filterCollection, orderCollection);

                command.Connection = Connection;
                command.Transaction = Transaction;

                var dataSet = TableSource.ExecuteSelectCommand(command);

                // A null data set leaves the previous cache and cursor in place.
                if (dataSet == null) return false;

                _table = dataSet.Tables[0];
                _currentRowPosition = 0;
                _currentRow = null;
                // Records whether binary columns were read, so ReadCurrentRow knows whether
                // re-querying would add columns.
                _ignoreBinaryColumns = ignoreBinaryColumns;
                // On an empty result this returns false, but the cursor is already 0, and Read
                // still reports success.
                MoveTo(0);

                return AllRows != null;
            }
            catch (InvalidPrimaryKeyException)
            {
                throw;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        /// <summary>
        /// Only the keys of columnValues are used, as column names; the values are ignored. The row
        /// is found by its key value from the cache, given as a string.
        /// </summary>
        private DbCommand CreateSelectCommandForCurrentRow(IEnumerable<KeyValuePair<string, object>> columnValues)
        {
            try
            {
                // Passing null here throws in Select; the catch then returns null unless the
                // handler rethrows.
                List<string> columnsToRead = columnValues.Select(column => column.Key).ToList();
                List<FilterCriteria> filterCriteria = new List<FilterCriteria>()
                        {
                            new FilterCriteria(TableSource.PrimaryKeyColumn, DalladexCompareMethod.Equal,
                                               AllRows[_currentRowPosition][TableSource.PrimaryKeyColumn].ToString())
                                                               };
                return TableSource.CreateSelectCommand(columnsToRead, filterCriteria, null);
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return null;
            }
        }

        /// <summary>
        /// The cached row at the cursor must contain the primary key column. If the Read left it
        /// out, indexing throws, and Update returns false unless the handler rethrows.
        /// </summary>
        private DbCommand CreateUpdateCommandForCurrentRow(ICollection<KeyValuePair<string, object>> columnValues)
        {
            try
            {
                var filterCriteria = new List<FilterCriteria>
                                         {
                                             new FilterCriteria(TableSource.PrimaryKeyColumn, DalladexCompareMethod.Equal,
                                                                AllRows[_currentRowPosition][TableSource.PrimaryKeyColumn].ToString())
                                         };

                return TableSource.CreateUpdateCommand(columnValues, filterCriteria);
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return null;
            }
        }

        private DbCommand CreateDeleteCommandForCurrentRow()
        {
            try
            {
                var filterCriteria = new List<FilterCriteria>
                                         {
                                             new FilterCriteria(TableSource.PrimaryKeyColumn, DalladexCompareMethod.Equal,
                                                                AllRows[_currentRowPosition][TableSource.PrimaryKeyColumn].ToString())
                                         };

                // The filter holds one primary key equality only, so at most the rows with that
                // key value are deleted.
                return TableSource.CreateDeleteCommand(filterCriteria);
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return null;
            }
        }

        private DbCommand CreateDeleteCommandForAllRows()
        {
            try
            {
                // No filter criteria are passed to CreateDeleteCommand.
                return TableSource.CreateDeleteCommand(null);
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return null;
            }
        }

        /// <summary>
        /// A re-read is skipped only when a row is already held and the last Read included binary
        /// columns. Otherwise the row at the cursor is selected again with every schema column and
        /// kept in _currentRow, in a table separate from the cache.
        /// </summary>
        private bool ReadCurrentRow()
        {
            try
            {
                if (_currentRow != null
                    && _ignoreBinaryColumns == false)
                {
                    return true; //we already have current row with all columns.
                }

                _currentRow = null;

                if (_currentRowPosition < 0 ||
                    _currentRowPosition >= AllRows.Count)
                {
                    // An out-of-range cursor leaves _currentRow null, so GetColumnValue returns
                    // null.
                    return false;
                }

                var command = CreateSelectCommandForCurrentRow(TableSource.SchemaColumns.Keys.Select(key => new KeyValuePair<string, object>(key, null)).ToList());

                var dataSet = TableSource.ExecuteSelectCommand(command);

                if (dataSet == null || dataSet.Tables.Count < 1) return false;

                var dataTable = dataSet.Tables[0];

                if (dataTable.Rows.Count < 1) return false;

                _currentRow = dataTable.Rows[0];

                return _currentRow != null;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        /// <summary>
        /// Index into AllRows; changed only by Read and the MoveTo overloads.
        /// </summary>
        private int _currentRowPosition;
        private bool _ignoreBinaryColumns;
        private DataTable _table;
        /// <summary>
        /// Null, the cached row at the cursor, or a fully-read copy from ReadCurrentRow; every move
        /// clears it.
        /// </summary>
        private DataRow _currentRow;
    }
}
