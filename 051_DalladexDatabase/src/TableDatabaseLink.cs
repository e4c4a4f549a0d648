using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using SyneRa.Exceptions;
using Dalladex.Database.DataObjects.Database;
using Dalladex.Database.Exceptions;

namespace Dalladex.Database
{
    /// <summary>
    /// TableDatabaseLink manages IO with a single database table
    /// </summary>
    public class TableDatabaseLink
    {
        /// <summary>
        /// Database
        /// </summary>
        internal Microsoft.Practices.EnterpriseLibrary.Data.Database Database { get; set; }

        /// <summary>
        /// The name of the table that the link will connect to.
        /// </summary>
        internal string TableName { get; set; }

        /// <summary>
        /// The table's primary key column.  By keeping the primary-key information with the link instead of deriving it
        /// when needed this saves a fair amount of runtime overhead.  Also the existence of the primary-key a function
        /// of the logic/application that uses the database monitored by this link.
        /// </summary>
        internal string PrimaryKeyColumn { get; set; }
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TableDatabaseLink()
            : this(null, string.Empty, string.Empty)
        {
            // empty //
        }

        /// <summary>
        /// Constructor with arguments
        /// </summary>
        /// <param name="database">Database</param>
        /// <param name="tableName">Database table name</param>
        /// <param name="primaryColumn">The database table's primary-key column</param>
        /// <exception cref="DalladexException"></exception>
        /// <exception cref="Exception"></exception>
        public TableDatabaseLink(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName, string primaryColumn)
        {
            // The link only works against a table that exists in the schema. If the requested name
            // matches no table, the first table the schema reports is used instead of failing.
            List<string> tableNameList;

            try
            {
                // With no database given, an OLE DB database is created, so the parameterless
                // constructor still has a database to read the schema from.
                Database = database ?? DalladexDatabaseFactory.CreateDatabase(ProviderType.OleDb, "System.Data.OleDb", string.Empty);
                tableNameList = new List<string>(Database.ReadSchemaTables().Keys);
                // When the schema has no tables, TableName and PrimaryKeyColumn stay unset. Later
                // statements and key assignment then have no table or key to use.
                if (tableNameList.Count > 0)
                {
                    TableName = tableNameList[0];
                    foreach (string table in tableNameList)
                    {
                        // The match ignores case, but the caller's spelling is the one kept, not
                        // the schema's.
                        if (table.ToLower().Equals(tableName.ToLower()))
                        {
                            TableName = tableName;
                            break;
                        }
                    }
                    // The primary key is stored as given and is not checked against the table's
                    // columns here. A wrong name surfaces later as InvalidPrimaryKeyException from
                    // ExecuteSelectCommand.
                    PrimaryKeyColumn = primaryColumn;
                }
            }
            catch (NotSupportedException)
            {
                throw;  // just re-throw
            }
            catch (Exception exception)
            {
                // The match is on the type name rather than the type, so this assembly needs no
                // reference to the SQL Server, Oracle or MySQL client libraries.
                switch (exception.GetType().FullName)
                {
                    case "System.Data.SqlClient.SqlException":
                    case "System.Data.OracleClient.OracleException":
                    case "MySql.Data.MySqlClient.MySqlException":
                        throw; // Do not wrap as DalladexException already done in ReadSchemaTables() method
                    default:
                        break;
                }

                var dalladexException = new DalladexException(exception);

                // Extract database exception information.
                dalladexException.CollectDbExceptionInfo(database);

                // extract additional exception information
                dalladexException.AddExtendedProperty("tableName", tableName);
                dalladexException.AddExtendedProperty("primaryColumn", primaryColumn);

                throw;
            }
        }

        #endregion Constructors


        // Methods
        // =====================================

        #region Execute Commands

        /// <summary>
        /// Executes a select statement represented by the given DbCommand.
        /// </summary>
        /// <param name="command">
        /// DbCommand: must be a SELECT SQL statement.
        /// </param>
        /// <returns>
        /// DataSet: selected rows.  A table-level exception occurring here returns an existing dataset with the table-level exception appended to the database-level error collection.  A performance hit occurs when getting all available attributes about a table-exception, so only perform when needed.
        /// </returns>
        /// <remarks>
        /// This is a public interface so it supports 0, 1, or more result-sets.
        /// </remarks>
        public DataSet ExecuteSelectCommand(DbCommand command)
        {
            DataSet dataSet = null;
            DataTable dataTable = null;

            try
            {
                // ExecuteDataSet opens and closes its own connection, so the command needs no
                // connection set beforehand.
                dataSet = Database.ExecuteDataSet(command);
                // Only the first result set gets a primary key. Any further result sets are
                // returned untouched.
                dataTable = dataSet.Tables[0];

                var columnArray = new DataColumn[1];
                // If the table has no column with this name, the indexer yields null and the
                // assignment below rejects the key.
                columnArray[0] = dataTable.Columns[PrimaryKeyColumn];
                try
                {
                    // A primary key lets callers find rows by key and lets an adapter's generated
                    // commands identify rows.
                    dataTable.PrimaryKey = columnArray;
                }
                catch (ArgumentException argumentException)
                {
                    var newException = new InvalidPrimaryKeyException(argumentException);
                    argumentException.CollectDbExceptionInfo(Database);
                    argumentException.CollectCommandExceptionInfo(command);
                    newException.AddExtendedProperty("PrimaryKeyColumn", PrimaryKeyColumn);
                    throw newException; // return new exception as leaving in the state of having an invalid primary key
                }
                try
                {
                    // Null keys are allowed so that new or place-holder rows can be added before
                    // the database assigns the key value.
                    dataTable.PrimaryKey[0].AllowDBNull = true;
                }
                catch (IndexOutOfRangeException indexOutOfRangeException)
                {
                    var newException = new InvalidPrimaryKeyException(indexOutOfRangeException);
                    indexOutOfRangeException.CollectDbExceptionInfo(Database);
                    indexOutOfRangeException.CollectCommandExceptionInfo(command);
                    newException.AddExtendedProperty("PrimaryKeyColumn", PrimaryKeyColumn);
                    throw newException; // return new exception as leaving in the state of having an invalid primary key
                }
                return dataSet;
            }
            catch (InvalidPrimaryKeyException)
            {
                // InvalidPrimaryKeyException already carries its diagnostics, so it passes through
                // without the generic handling below.
                throw;
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                // Manually add in table-level information.  Table-information maybe NULL (empty object with ToString() method) as the exception maybe at the database or command runtime level.
                if (dataSet != null)
                {
                    // dataSet and dataTable are set step by step, so a null here shows how far
                    // execution got before the failure.
                    exception.AddExtendedProperty("dataSet.DataSetName", dataSet.DataSetName); exception.AddExtendedProperty("dataSet", dataSet.ToString());
                }
                else
                {
                    exception.AddExtendedProperty("dataSet", "dataSet is NULL");
                }
                if (dataTable != null)
                {
                    exception.AddExtendedProperty("dataTable.TableName", dataTable.TableName); exception.AddExtendedProperty("dataTable", dataTable.ToString());
                }
                else
                {
                    exception.AddExtendedProperty("dataTable", "dataTable is NULL");
                }

                // HandleException decides between rethrowing and swallowing. When it swallows, the
                // caller receives null instead of a DataSet and must check for it.
                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Executes a non-query command, such as UPDATE, INSERT, or DELETE.
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <returns>Count of the number of records affected by the command.</returns>
        public int ExecuteNonQueryCommand(DbCommand command)
        {
            // Stays 0 if the command fails and the exception is swallowed, so 0 can mean either no
            // rows affected or a handled failure.
            int returnValue = 0;
            try
            {
                returnValue = Database.ExecuteNonQuery(command);
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Executes a an insert command, such as INSERT.
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <param name="identity">
        /// When left NULL or string.empty, receives the @@IDENTITY value of the just inserted record.
        /// </param>
        /// <returns>Count of the number of records affected by the command.</returns>
        /// <remarks>
        /// By having a ready-to-go local connection selecting @@IDENTITY in a follow-up command, you ACHIEVE LOCKING and
        /// prevent any other INSERT command from interfering with the locking.  This allows us -without a second roud-trip
        /// to the database- reliably get the @@IDENTITY of the just inserted record.  To interleave another INSERT after
        /// an ExecuteNonQuery is call ACHIEVES NO LOCKING.  Therefore, an immediate call to @@IDENTITY can still return
        /// any identity generated by any other insert command.
        /// </remarks>
        public int ExecuteInsertCommand(DbCommand command, ref string identity)
        {
            int returnValue = 0;

            try
            {
                // The insert and the identity query share this one connection. @@IDENTITY is
                // scoped to the connection, so a separate connection would not see the value from
                // this insert.
                using (DbConnection connection = Database.CreateConnection())
                {
                    connection.Open();

                    // Any connection the command already had is replaced by the local one.
                    command.Connection = connection;

                    returnValue = command.ExecuteNonQuery();

                    // An identity is fetched only when the caller passes null or empty. Any other
                    // value is left as is and no second query runs.
                    if (string.IsNullOrEmpty(identity))
                    {
                        // The same command object is reused, so its insert parameters stay
                        // attached. The bare SELECT has no placeholders for them, so they go
                        // unused.
                        command.CommandText = "SELECT @@IDENTITY";
                        // ToString is applied to the scalar result, so a null result from
                        // ExecuteScalar throws here. A DBNull result becomes an empty string.
                        identity = command.ExecuteScalar().ToString();
                    }

                    connection.Close();
                }
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                exception.AddExtendedProperty("identity", identity);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Executes a an bulk insert command, such as INSERT.
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <returns>Count of the number of records affected by the command.</returns>
        public int ExecuteBulkInsertCommand(DbCommand command)
        {
            int returnValue = 0;

            try
            {
                // The command runs on whatever connection the caller has already attached and
                // opened. This method does not assign one.
                returnValue = command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                var newException = new DalladexException(exception);

                // Extract database exception information.
                newException.CollectDbExceptionInfo(Database);
                newException.CollectCommandExceptionInfo(command);

                var returnException = newException.HandleException();
                if (returnException)
                {
                    throw;
                }
            }
            return returnValue;
        }
        #endregion Execute Commands

        #region Create Adapter
        /// <summary>
        /// Creates a <see cref="DbDataAdapter"/> initialized with the information represented by the given SELECT <see cref="DbCommand"/>.
        /// </summary>
        /// <param name="command">The DbCommand that contains the SELECT statement on the Infrastructure Asset Registry table.</param>
        /// <returns>An initialized DbDataAdapter.</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is used to initialize a command builder.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        public DbDataAdapter CreateDataAdapter(DbCommand command)
        {
            DbDataAdapter dataAdapter = null;

            try
            {
                dataAdapter = Database.DbProviderFactory.CreateDataAdapter();
                if (dataAdapter == null)
                {
                    throw new InvalidDataException();
                }

                // AddWithKey brings the key information into filled tables, which the
                // builder-generated update and delete commands rely on to locate rows.
                dataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                dataAdapter.SelectCommand = command;
                // The command builder reads the select command's schema over this connection. The
                // connection is not opened here, and the adapter owns it.
                dataAdapter.SelectCommand.Connection = Database.CreateConnection();

                DbCommandBuilder commandBuilder = Database.DbProviderFactory.CreateCommandBuilder();
                if (commandBuilder == null)
                {
                    // A provider without a command builder yields null rather than an adapter that
                    // lacks insert, update and delete commands.
                    return null;
                }
                commandBuilder.DataAdapter = dataAdapter;
                // The Get*Command calls fix the generated statements now, from the current select.
                // A later change to the select text does not regenerate them.
                dataAdapter.DeleteCommand = commandBuilder.GetDeleteCommand();
                dataAdapter.InsertCommand = commandBuilder.GetInsertCommand();
                dataAdapter.UpdateCommand = commandBuilder.GetUpdateCommand();

                return dataAdapter;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level entities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);
                exception.CollectDataAdapterExceptionInfo(dataAdapter);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
                return null;
            }
        }
        #endregion Create Adapter

        #region Create Formatted Statements

        /// <summary>
        /// Creates a simple DbCommand selecting a blank row to act as a place-holder row.  This needs to work before the user even logs into the application.
        /// </summary>
        /// <returns>DbCommand</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is passed to the CreateSelectCommand() method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        public DbCommand CreateSelectCommandForBlankRow()
        {
            DbCommand command = null;

            try
            {
                command = CreateCommand();

                // "(1 = 0)" is never true, so the query returns the table's columns with zero
                // rows. This gives a schema-only template row source.
                return SetupSelectCommand(command, "*", "(1 = 0)", string.Empty);
            }
            catch (InvalidDataException)
            {
                throw;  // previously logged
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Creates a DbCommand that can be used to update the schema of the infrastructure table via a ADO.Net data adapter.
        /// </summary>
        /// <param name="columnNames">A collection of column names à la "Attribute"</param>
        /// <param name="filterCollection">A collection of filters à la "Condition"</param>
        /// <param name="orderCollection">A collection of attributes and their sorting direction à la "Ordering"</param>
        /// <returns>A <see cref="DbCommand"/> SELECT statement from the given components.</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is passed to the several nested methods.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        public DbCommand CreateSelectCommand(ICollection<string> columnNames, ICollection<FilterCriteria> filterCollection, ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            DbCommand command = null;
            string columnExpression = string.Empty;
            string filterExpression = string.Empty;
            string orderExpression = string.Empty;

            try
            {
                command = CreateCommand();

                // The filter text and its parameters are built from the same collection in the
                // same order. Placeholder names and positions depend on both walking it
                // identically.
                columnExpression = CreateSelectExpression(columnNames);
                // The expression is always parameterized here, so values reach the database only
                // through AddFilterParameters.
                filterExpression = CreateFilterExpression(filterCollection, true);
                AddFilterParameters(command, filterCollection);
                orderExpression = CreateOrderExpression(orderCollection);

                return SetupSelectCommand(command, columnExpression, filterExpression, orderExpression);
            }
            catch (InvalidDataException)
            {
                throw;  // previously logged
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectColumnNamesCollectionExceptionInfo(columnNames);
                exception.CollectFilterCollectionExceptionInfo(filterCollection);
                exception.CollectOrderCollectionExceptionInfo(orderCollection);

                // Extract extra information.9
                exception.AddExtendedProperty("columnExpression", columnExpression);
                exception.AddExtendedProperty("filterExpression", filterExpression);
                exception.AddExtendedProperty("orderExpression", orderExpression);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Creates a string that represents the list of column names themselves to be used in a database query.  This method will perform all the needed formatting so the caller does not need to be concered about the exact char(s) to surround these elements.
        /// </summary>
        /// <param name="columnCollection">This collection of KeyValuePairs is the basic way we convey the schema with data to database.  We strip-away the column values and just return a string of the colum names for use in a database query.</param>
        /// <returns>A Quoted string of column names representing the schema present in the infrastructure asset registry.  If no columns exist, "*" will be returned so just a sub query can be performed.</returns>
        public List<string> CreateSelectColumnCollection(ICollection<KeyValuePair<string, object>> columnCollection)
        {
            List<string> columns = new List<string>();

            // An empty or null collection yields " * " so that callers can still form a select
            // over all columns.
            if ((columnCollection == null) || (columnCollection.Count == 0))
            {
                columns.Add(" * ");
                return columns;
            }
            foreach (KeyValuePair<string, object> kvp in columnCollection)
            {
                columns.Add(kvp.Key);
            }
            return columns;
        }

        /// <summary>
        /// Creates a <see cref="DbCommand"/> containing an INSERT statement from the given <see cref="KeyValuePair{TKey,TValue}"/> collection of attributes and their associated values.
        /// </summary>
        /// <param name="columnCollection">The collection of attribute/value pairs to insert into the Infrastructure Asset Registry table.</param>
        /// <returns>A <see cref="DbCommand"/> containing an INSERT statement.</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is pass to the CreateNonQueryCommand() method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        public DbCommand CreateInsertCommand(ICollection<KeyValuePair<string, object>> columnCollection)
        {
            DbCommand command = null;

            try
            {
                command = CreateNonQueryCommand(SqlCommandType.SqlInsert, columnCollection, null);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;  // previously logged
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectColumnCollectionExceptionInfo(columnCollection);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Create a <see cref="DbCommand"/> containing a UPDATE statement from the given components.
        /// </summary>
        /// <param name="columnCollection">Collection of attributes and their respective values.</param>
        /// <param name="filterCollection">Collection that allows certain rows in a database to be filtered-out.</param>
        /// <returns>DbCommand</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is pass to the CreateNonQueryCommand() method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        public DbCommand CreateUpdateCommand(ICollection<KeyValuePair<string, object>> columnCollection, ICollection<FilterCriteria> filterCollection)
        {
            DbCommand command = null;

            try
            {
                command = CreateNonQueryCommand(SqlCommandType.SqlUpdate, columnCollection, filterCollection);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;  // previously logged
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectColumnCollectionExceptionInfo(columnCollection);
                exception.CollectFilterCollectionExceptionInfo(filterCollection);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Create a <see cref="DbCommand"/> containing a DELETE statement from the given components.
        /// </summary>
        /// <param name="filterCollection">Collection that allows certain rows in a database to be filtered-out.</param>
        /// <returns>DbCommand</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is pass to the CreateNonQueryCommand() method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        public DbCommand CreateDeleteCommand(ICollection<FilterCriteria> filterCollection)
        {
            DbCommand command = null;

            try
            {
                command = CreateNonQueryCommand(SqlCommandType.SqlDelete, null, filterCollection);
                return command;
            }
            catch (InvalidDataException)
            {
                throw;  // previously logged
            }
            catch (Exception exception)
            {
                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectDbExceptionInfo(Database);
                exception.CollectCommandExceptionInfo(command);

                // These are database-level collection calls, so database-level endities will always be returned.
                exception.CollectFilterCollectionExceptionInfo(filterCollection);

                var returnException = exception.HandleException();
                if (returnException)
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Creates the filter expression for use in a select or non-query command (i.e. replace, update, delete).
        /// </summary>
        /// <param name="filterCollection">Collection of file selection filters.</param>
        /// <param name="useParameters">If true, the generated filter expression will use named parameters; if false, the filter values are wrapped in single quotes.</param>
        /// <returns>Filter expression or an empty string if the given filter list is null or empty.</returns>
        /// <remarks>
        /// This would be ideal as an extension method.  Unfortunately, the inability to apply an extension method to an interface makes this a less than ideal scenario (otherwise we could define it on ICollection and make it available to all collection types).
        /// </remarks>
        public string CreateFilterExpression(ICollection<FilterCriteria> filterCollection, bool useParameters = true)
        {
            // An empty result means SetupSelectCommand and CreateNonQueryCommand add no WHERE
            // clause, so an update or delete with no filters applies to every row.
            if ((filterCollection == null) || (filterCollection.Count == 0))
            {
                return string.Empty;
            }
            // Counts repeats of each column so each placeholder gets a unique suffix. For example,
            // two filters on Name give @Name1 and @Name2. AddFilterParameters counts the same way
            // so the names line up.
            var leftValueCounts = new Dictionary<string, int>();
            var providerType = Database.GetProviderType();
            var filterExpression = new StringBuilder(2000);
            foreach (FilterCriteria rule in filterCollection)
            {
                if (filterExpression.Length > 0)
                {
                    // Every condition is joined with AND. There is no OR grouping.
                    filterExpression.Append(" AND ");
                }
                // An unmapped compare method returns empty text, leaving the column and value with
                // no operator between them.
                string comparisonOperator = GetComparisonOperator(rule.CompareMethod);
                filterExpression.Append("(" + Database.WrapItemInPrefixSuffix(rule.LeftValue) + comparisonOperator);
                // leftValueCounts
                if (useParameters)
                {
                    if (leftValueCounts.ContainsKey(rule.LeftValue))
                    {
                        leftValueCounts[rule.LeftValue]++;
                    }
                    else
                    {
                        leftValueCounts.Add(rule.LeftValue, 1);
                    }
                    switch (providerType)
                    {
                        case ProviderType.MsSql:
                        case ProviderType.MySql:
                            filterExpression.Append("@" + rule.LeftValue + leftValueCounts[rule.LeftValue] + ")");
                            break;
                        case ProviderType.Oracle:
                            filterExpression.Append(":" + rule.LeftValue + leftValueCounts[rule.LeftValue] + ")");
                            break;
                        default:
                            // Providers without named parameters get a positional "?". The
                            // parameters must then be added in the exact order the conditions
                            // appear, which AddFilterParameters does.
                            filterExpression.Append(" ? )");
                            break;
                    }
                }
                else
                {
                    // Values are inlined as quoted literals with embedded single quotes doubled.
                    // For example, it's becomes 'it''s'. Every value is written as a string,
                    // whatever its type.
                    filterExpression.Append("'" + Convert.ToString((object)rule.RightValue).Replace("'", "''") + "')");
                }
            }

            return filterExpression.ToString();
        }

        /// <summary>
        /// Same as DateTime.ToString() a popular rendering for a date-time value.
        /// </summary>
        /// <param name="dateTimeValue">Should be DateTime but if it is not, then it checks the data-value's type first.</param>
        /// <param name="useHumanReadableFormat">If true, will display as "Thursday, October 15, 2009 2:13 PM".  If false, will display in database-friendly format.</param>
        /// <returns>Display-Friendly date-time string</returns>
        /// <remarks>
        /// Technically a date-time object can also contain DateTimeKind which distingueshes between a value representing a Local time, UTC a value that is neither, but this definition ignores it and assumes all entities with this object are the same.
        /// </remarks>
        public static string GetDateTimeFormattedString(object dateTimeValue, bool useHumanReadableFormat)
        {
            if (dateTimeValue == null)
            {
                return string.Empty;
            }
            // Convert.ToDateTime accepts a DateTime or a parsable string. Any other type throws.
            DateTime dateTime = Convert.ToDateTime(dateTimeValue);

            if (useHumanReadableFormat)
            {
                // Example: 15 Oct 2009 14:13 gives "Thursday, October 15, 2009 2:13 PM" under an
                // English culture. Day and month names follow the current culture.
                return dateTime.ToString("dddd, MMMM d, yyyy h:mm tt");
            }
            // Example: the same moment gives "2009-10-15 14:13:00". The 24-hour, year-first form
            // sorts correctly as text.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion Create Formatted Statements

        // Helpers
        // =====================================

        /// <summary>
        /// Evaluates the specified JdoCompareMethod to determine the matching operator, if any, for the specified X-Y value comparison.
        /// </summary>
        /// <param name="compareMethod">Specifies X-Y value comparison type</param>
        /// <returns>String representing the operator for the specified X-Y value comparison, or empty string for CompareMethods that do not have an operator representation.</returns>
        private string GetComparisonOperator(JdoCompareMethod compareMethod)
        {
            switch (compareMethod)
            {
                case JdoCompareMethod.LessThan:
                    return " < ";
                case JdoCompareMethod.LessThanOrEqual:
                    return " <= ";
                case JdoCompareMethod.Equal:
                    return " = ";
                case JdoCompareMethod.NotEqual:
                    return " <> ";
                case JdoCompareMethod.GreaterThan:
                    return " > ";
                case JdoCompareMethod.GreaterThanOrEqual:
                    return " >= ";
                case JdoCompareMethod.Like:
                    return " LIKE ";
                case JdoCompareMethod.NotLike:
                    return " NOT LIKE ";
                case JdoCompareMethod.In:
                    return " IN ";
                case JdoCompareMethod.Bewteen:
                    return " BETWEEN ";
                case JdoCompareMethod.IsEmpty:
                    return " IS EMPTY ";
                case JdoCompareMethod.IsNotEmpty:
                    return " IS NOT EMPTY ";
                case JdoCompareMethod.StartsWith:
                    // StartsWith, Contains and EndsWith all map to LIKE. Only the operator is
                    // produced here, so any wildcard characters must be in the supplied value
                    // itself.
                    return " LIKE ";
                case JdoCompareMethod.Contains:
                    return " LIKE ";
                case JdoCompareMethod.EndsWith:
                    return " LIKE ";
                case JdoCompareMethod.Matches:
                    return " = ";
                case JdoCompareMethod.Before:
                    return " < ";
                case JdoCompareMethod.On:
                    return " = ";
                case JdoCompareMethod.After:
                    return " > ";
                case JdoCompareMethod.NotStartsWith:
                    return " NOT LIKE ";
                case JdoCompareMethod.NotContains:
                    return " NOT LIKE ";
                case JdoCompareMethod.NotEndsWith:
                    return " NOT LIKE ";
                case JdoCompareMethod.NotMatches:
                    return " <> ";
                case JdoCompareMethod.NotBefore:
                    return " >= ";
                case JdoCompareMethod.NotOn:
                    return " <> ";
                case JdoCompareMethod.NotAfter:
                    return " <= ";
                case JdoCompareMethod.Is:
                    return " = ";
                case JdoCompareMethod.IsNot:
                    return " <> ";
                case JdoCompareMethod.BooleanEqual:
                    return " = ";
                case JdoCompareMethod.BooleanNotEqual:
                    return " <> ";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Creates a <see cref="Microsoft.Practices.EnterpriseLibrary.Data"/> for use in building all the specific SQL statements
        /// </summary>
        /// <returns>A <see cref="System.Data.Common.DbCommand"/></returns>
        /// <exception cref="InvalidDataException">If a non-existant command is passed to the method.</exception>
        /// <exception cref="ArgumentException">If an invalid command type is used.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        private DbCommand CreateCommand()
        {
            if (Database == null)
            {
                // Thrown as InvalidDataException, which the public builders rethrow without the
                // generic diagnostic handling.
                throw new InvalidDataException();
            }

            DbCommand command = Database.DbProviderFactory.CreateCommand();
            if (command == null)
            {
                throw new InvalidDataException();
            }
            // All statements here are plain SQL text, never stored procedure names.
            command.CommandType = CommandType.Text;

            return command;
        }

        /// <summary>
        /// Constructs the SELECT command expression for the <paramref name="command"/> given based on the expression arguments given.
        /// </summary>
        /// <param name="command"><see cref="DbCommand"/> to build the query in.</param>
        /// <param name="columnExpression">Selected attributes, if any, The string is separated the columns using commas.</param>
        /// <param name="filterExpression">The <see cref="DbCommand"/> component of the WHERE clause.</param>
        /// <param name="orderExpression">The <see cref="DbCommand"/> component of the ORDER BY clause.</param>
        /// <returns>A <see cref="DbCommand"/> containing the given pieces</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is passed to the method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        private DbCommand SetupSelectCommand(DbCommand command, string columnExpression, string filterExpression, string orderExpression)
        {
            // The base statement already ends with a space after the table name, so the appended
            // clauses join without running words together.
            var cmdString = BuildBaseStatement(SqlCommandType.SqlSelect, columnExpression);
            if (!string.IsNullOrEmpty(filterExpression))
            {
                cmdString.Append(" WHERE ");
                cmdString.Append(filterExpression);
            }
            if (!string.IsNullOrEmpty(orderExpression))
            {
                cmdString.Append(" ORDER BY ");
                cmdString.Append(orderExpression);
            }
            command.CommandText = cmdString.ToString();

            return command;
        }

        /// <summary>
        /// Creates a non-query <see cref="DbCommand"/> containing the <paramref name="commandType"/> SQL statements using the given components.
        /// </summary>
        /// <param name="commandType">Type of non-query statement to generate.</param>
        /// <param name="columnCollection">Attribute value collection for insert or update commands.</param>
        /// <param name="filterCollection">Filter-system for update or delete commands.</param>
        /// <returns>DbCommand</returns>
        /// <exception cref="InvalidDataException">If a non-existant command is passed to the method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        private DbCommand CreateNonQueryCommand(SqlCommandType commandType, ICollection<KeyValuePair<string, object>> columnCollection, ICollection<FilterCriteria> filterCollection)
        {
            string columnExpression = string.Empty;
            string filterExpression = string.Empty;
            DbCommand command = CreateCommand();

            switch (commandType)
            {
                case SqlCommandType.SqlInsert:
                    // The column list and the VALUES list come from the same collection in the
                    // same order. Positional "?" placeholders depend on that to pair each value
                    // with its column.
                    columnExpression = " (" + CreateSelectExpression(columnCollection) + ")";
                    columnExpression += " VALUES (" + CreateInsertExpression(command, columnCollection) + ")";
                    break;
                case SqlCommandType.SqlUpdate:
                    columnExpression = CreateUpdateExpression(command, columnCollection);
                    filterExpression = CreateFilterExpression(filterCollection, true);
                    break;
                case SqlCommandType.SqlDelete:
                    filterExpression = CreateFilterExpression(filterCollection, true);
                    break;
            }

            // The INSERT text starts with " (", so BuildBaseStatement appends it directly after
            // the table name with no extra space.
            StringBuilder cmdString = BuildBaseStatement(commandType, columnExpression);

            if (filterExpression.Length > 0)
            {
                cmdString.Append(" WHERE ");
                cmdString.Append(filterExpression);
            }
            command.CommandText = cmdString.ToString();

            // Parameters are added after the text is built and in statement order: SET values
            // first, then WHERE values. Positional providers bind purely by that order.
            switch (commandType)
            {
                case SqlCommandType.SqlInsert:
                    AddInsertUpdateParameters(command, columnCollection);
                    break;
                case SqlCommandType.SqlUpdate:
                    AddInsertUpdateParameters(command, columnCollection);
                    AddFilterParameters(command, filterCollection);
                    break;
                case SqlCommandType.SqlDelete:
                    AddFilterParameters(command, filterCollection);
                    break;
            }

            return command;
        }

        /// <summary>
        /// Builds the base query statement for a given type of query.
        /// </summary>
        /// <param name="commandType">SQL script type to be built.</param>
        /// <param name="columnExpression">SELECT attributes in SELECT query .</param>
        /// <returns>Link <see cref="StringBuilder"/> representation of the query statement constructed from the given parameters.</returns>
        private StringBuilder BuildBaseStatement(SqlCommandType commandType, string columnExpression)
        {
            var returnValue = new StringBuilder(2000);

            var wrappedTableName = Database.WrapItemInPrefixSuffix(TableName);

            switch (commandType)
            {
                case SqlCommandType.SqlSelect:
                {
                    if (string.IsNullOrEmpty(columnExpression))
                    {
                        // An empty column list selects every column.
                        columnExpression = "*";
                    }
                    returnValue.Append("SELECT " + columnExpression + " FROM " + wrappedTableName + " ");
                    break;
                }
                case SqlCommandType.SqlInsert:
                    returnValue.Append("INSERT INTO " + wrappedTableName + columnExpression);
                    break;
                case SqlCommandType.SqlUpdate:
                    returnValue.Append("UPDATE " + wrappedTableName + " SET " + columnExpression);
                    break;
                case SqlCommandType.SqlDelete:
                    returnValue.Append("DELETE FROM " + wrappedTableName + " ");
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Creates the column expression of a SELECT statement from the given columns.
        /// </summary>
        /// <param name="columnNames">Column names to be extracted in a SELECT command from a database table.</param>
        /// <returns>String</returns>
        private string CreateSelectExpression(ICollection<string> columnNames)
        {
            if ((columnNames == null) || (columnNames.Count == 0))
            {
                return " * ";
            }
            StringBuilder columnExpression = new StringBuilder(2000);
            foreach (string column in columnNames)
            {
                if (columnExpression.Length > 0)
                {
                    columnExpression.Append(" , ");
                }
                columnExpression.Append(Database.WrapItemInPrefixSuffix(column));
            }
            return columnExpression.ToString();
        }

        /// <summary>
        /// Creates the column expression of a SELECT statement from the given columns.
        /// </summary>
        /// <param name="columnValues">Attributes and their Values for a column in a SELECT command from a database table.</param>
        /// <returns>String</returns>
        private string CreateSelectExpression(ICollection<KeyValuePair<string, object>> columnValues)
        {
            if ((columnValues == null) || (columnValues.Count == 0))
            {
                return " * ";
            }
            StringBuilder columnExpression = new StringBuilder(2000);
            foreach (KeyValuePair<string, object> columnSpec in columnValues)
            {
                if (columnExpression.Length > 0)
                {
                    columnExpression.Append(" , ");
                }
                columnExpression.Append(Database.WrapItemInPrefixSuffix(columnSpec.Key));
            }
            return columnExpression.ToString();
        }

        /// <summary>
        /// Note: SQLEXPRESS is not-case-insensitive as these SQL attribute names are inherited types from C# name names.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="columnCollection"></param>
        /// <returns></returns>
        private string CreateInsertExpression(DbCommand command, ICollection<KeyValuePair<string, object>> columnCollection)
        {
            StringBuilder columnExpression = new StringBuilder(2000);
            foreach (KeyValuePair<string, object> column in columnCollection)
            {
                if (columnExpression.Length > 0)
                {
                    columnExpression.Append(", ");
                }
                // The placeholder style is chosen by the command's runtime type name: "@" for SQL
                // Server and MySQL, ":" for Oracle, and "?" for any other provider.
                switch (command.GetType().Name)
                {
                    case "SqlCommand":
                        columnExpression.Append("@" + column.Key);
                        break;
                    case "MySqlCommand":
                        columnExpression.Append("@" + column.Key);
                        break;
                    case "OracleCommand":
                        columnExpression.Append(":" + column.Key);
                        break;
                    default:
                        columnExpression.Append("?");
                        break;
                }
            }
            return columnExpression.ToString();
        }

        /// <summary>
        /// This method introduces wrapping for SQL-Server based name types.
        /// </summary>
        /// <param name="command">The DataBase command</param>
        /// <param name="columnCollection">A collection of column names toinclude in command</param>
        /// <returns>String with the column names used in the command</returns>
        private string CreateUpdateExpression(DbCommand command, ICollection<KeyValuePair<string, object>> columnCollection)
        {
            StringBuilder columnExpression = new StringBuilder(2000);
            foreach (KeyValuePair<string, object> column in columnCollection)
            {
                if (columnExpression.Length > 0)
                {
                    columnExpression.Append(", ");
                }
                // The column name is wrapped in the provider's quoting characters, but the
                // placeholder uses the raw name. Column names must therefore also be valid
                // parameter names.
                columnExpression.Append(Database.WrapItemInPrefixSuffix(column.Key) + " = ");
                switch (command.GetType().Name)
                {
                    case "SqlCommand":
                        columnExpression.Append("@" + column.Key);
                        break;
                    case "MySqlCommand":
                        columnExpression.Append("@" + column.Key);
                        break;
                    case "OracleCommand":
                        columnExpression.Append(":" + column.Key);
                        break;
                    default:
                        columnExpression.Append(" ?");
                        break;
                }
            }
            return columnExpression.ToString();
        }

        /// <summary>
        /// Adds parameters for INSERT and UPDATE commands to the given DbCommand
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <param name="columnCollection">Corresponding value for each column</param>
        /// <remarks>
        /// Parameter names are column names prefixed with '@' as required by Microsoft SQL Server.  Using
        /// a named value, while not required, makes it easier to debug.
        /// </remarks>
        /// <exception cref="InvalidDataException">If a non-existant command is pass to the method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        private void AddInsertUpdateParameters(DbCommand command, ICollection<KeyValuePair<string, object>> columnCollection)
        {
            // Read the schema information to get the datatype information needed for parameters.
            Dictionary<string, DalladexSchemaColumn> schemaColumns = Database.ReadSchemaColumns(TableName, true);
            // The schema supplies each parameter's DbType, so parameters cannot be built without
            // it.
            if (schemaColumns == null)
            {
                throw new InvalidDataException();
            }

            foreach (KeyValuePair<string, object> kvp in columnCollection)
            {
                DbParameter parameter = Database.DbProviderFactory.CreateParameter();
                if (parameter == null)
                {
                    throw new InvalidDataException();
                }
                // Lower-cased to match the schema dictionary keys, which this lookup expects in
                // lower case. A column missing from the schema makes the indexer below throw
                // KeyNotFoundException.
                string columnName = kvp.Key.ToLower();
                parameter.SourceColumn = columnName;
                switch (command.GetType().Name)
                {
                    case "SqlCommand":
                        parameter.ParameterName = "@" + columnName;
                        break;
                    case "MySqlCommand":
                        parameter.ParameterName = "@" + columnName;
                        break;
                    // ODBC parameters stay unnamed because ODBC binds by position to the "?"
                    // placeholders.
                    case "OdbcCommand":
                        break;
                    default:
                        parameter.ParameterName = columnName;
                        break;
                }
                parameter.DbType = schemaColumns[columnName].DbType;
                // Null values are sent as DBNull so the column is set to NULL rather than the
                // parameter being treated as missing.
                parameter.Value = kvp.Value ?? DBNull.Value;

                command.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Adds parameters for filters to the given DbCommand.
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <param name="filterCollection">Collection of file selection filters</param>
        /// <remarks>
        /// Parameter names are column names prefixed with '@' as required by Microsoft SQL Server and suffixed
        /// with a sequence number starting from one.  If for example there are two filter conditions on the same
        /// 'Name' column, then the parameter names will be "@Name1" and "@Name2," respectively.
        /// </remarks>
        /// <exception cref="InvalidDataException">If a non-existant command is pass to the method.</exception>
        /// <exception cref="Exception">General exception from an method call which could not be dealt locally.</exception>
        private void AddFilterParameters(DbCommand command, ICollection<FilterCriteria> filterCollection)
        {
            // With no filters there is no WHERE clause, so no parameters are needed and the schema
            // is not read.
            if ((filterCollection == null) || (filterCollection.Count == 0))
            {
                return;
            }
            // Read the schema information to get the datatype information needed for parameters.
            var schemaColumns = Database.ReadSchemaColumns(TableName, true);
            if (schemaColumns == null)
            {
                throw new InvalidDataException();
            }
            var leftValueCounts = new Dictionary<string, int>();
            foreach (FilterCriteria rule in filterCollection)
            {
                DbParameter parameter = Database.DbProviderFactory.CreateParameter();
                if (parameter == null)
                {
                    throw new InvalidDataException();
                }
                // This numbering must reproduce CreateFilterExpression's count exactly. The third
                // filter on a column is suffixed 3 in both places.
                if (leftValueCounts.ContainsKey(rule.LeftValue))
                {
                    leftValueCounts[rule.LeftValue]++;
                }
                else
                {
                    leftValueCounts.Add(rule.LeftValue, 1);
                }
                string columnName = rule.LeftValue.ToLower();
                parameter.SourceColumn = columnName;
                switch (command.GetType().Name)
                {
                    case "SqlCommand":
                        parameter.ParameterName = "@" + columnName + leftValueCounts[rule.LeftValue];
                        break;
                    case "MySqlCommand":
                        parameter.ParameterName = "@" + columnName + leftValueCounts[rule.LeftValue];
                        break;
                    case "OdbcCommand":
                        break;
                    default:
                        parameter.ParameterName = columnName + leftValueCounts[rule.LeftValue];
                        break;
                }
                parameter.DbType = schemaColumns[columnName].DbType;
                // RightValue is passed as is, with no null-to-DBNull conversion as in the insert
                // and update parameters.
                parameter.Value = rule.RightValue;

                command.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Creates an ORDER BY expression based on the given order collection.
        /// </summary>
        /// <param name="orderCollection">Collection of attributes and their sorting direction.</param>
        /// <returns>Sort-Order expression where "true" results in " ASC " and "false" results in " DESC ".</returns>
        private string CreateOrderExpression(ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            if ((orderCollection == null) || (orderCollection.Count == 0))
            {
                return string.Empty;
            }
            var orderExpression = new StringBuilder(2000);
            string expressionType;
            foreach (KeyValuePair<string, bool> kvp in orderCollection)
            {
                if (orderExpression.Length > 0)
                {
                    orderExpression.Append(", ");
                }
                // true sorts ascending and false sorts descending. The keys are sorted in
                // collection order, so the first pair is the primary sort.
                expressionType = kvp.Value ? " ASC " : " DESC ";
                orderExpression.Append(Database.WrapItemInPrefixSuffix(kvp.Key) + expressionType);
            }
            return orderExpression.ToString();
        }
    }
}
