using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using SyneRa.Exceptions;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Exceptions;
using Dalladex.Database.Extensions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Database
{
    /// <summary>
    /// You can wrap any item in the SQL statement with the proper table, column, and alias prefix and suffix characters
    /// using this API function:
    /// 
    /// public String WrapItemInPrefixSuffix
    ///   (Boolean isAlias)
    /// 
    /// Table name example (will be formatted with table prefix and suffix characters):
    /// 
    /// "SELECT <*> FROM " + WrapItemInPrefixSuffix("customer")
    /// 
    /// Column name example (will be formatted with column prefix and suffix characters):
    /// 
    /// WrapItemInPrefixSuffix("customerId")
    /// 
    /// Alias name example (will be formatted with alias prefix and suffix characters):
    /// 
    /// WrapItemInPrefixSuffix("customerId", true)
    /// 
    /// Column alias example (this illustrates a column alias):
    /// 
    /// "SELECT " + WrapItemInPrefixSuffix("customerId") + " AS " + WrapItemInPrefixSuffix("Id", true) + " FROM ..."
    /// 
    /// Table alias example (this illustrates a table alias):
    /// 
    /// "SELECT <*> FROM " + WrapItemInPrefixSuffix("customer") + " AS " + WrapItemInPrefixSuffix("Cust", true)
    /// 
    /// SQL Server does not allow any special prefix / suffix characters surround the table name. You can use table
    /// aliases but not the table name itself with SQL Server.
    /// 
    /// Tables, columns, and aliases are examples. This function will WRAP any item in the statement that you supply
    /// to it with the proper prefix and suffix.
    /// </summary>
    public class TableSource
    {
        #region Private Fields

        private Microsoft.Practices.EnterpriseLibrary.Data.Database _database;
        private string _tableName;

        #endregion Private Fields

        #region Internal Properties

        /// <summary>
        /// </summary>
        internal Microsoft.Practices.EnterpriseLibrary.Data.Database Database
        {
            get
            {
                return _database;
            }

            set
            {
                _database = value;

                // The schema is read only once both the database and the table name are set, so
                // either may be assigned first.
                if (_tableName == null || _tableName.Length <= 0)
                {
                    return;
                }

                // A null schema is treated as unusable and stops construction with
                // InvalidDataException.
                SchemaColumns = _database.ReadSchemaColumns(DbType, _tableName, null);

                if (SchemaColumns == null)
                {
                    throw new InvalidDataException();
                }
            }
        }

        /// <summary>
        /// </summary>
        internal string TableName
        {
            get
            {
                return _tableName;
            }

            set
            {
                _tableName = value;

                if (_database == null)
                {
                    return;
                }

                SchemaColumns = _database.ReadSchemaColumns(DbType, _tableName, null);

                if (SchemaColumns == null)
                {
                    throw new InvalidDataException();
                }
            }
        }

        #endregion Internal Properties

        #region Public Properties

        /// <summary>
        /// Get or set the name of the primary key column in the source table
        /// </summary>
        public string PrimaryKeyColumn { get; set; }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Get or set the database type
        /// </summary>
        private DatabaseType DbType { get; set; }

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Get the the database schema collection
        /// </summary>
        public Dictionary<string, DalladexSchemaColumn> SchemaColumns { get; private set; }

        /// <summary>
        /// Get or set the value determining if transactions will wrap SQL commands
        /// </summary>
        public bool UseTransaction { get; set; }

        /// <summary>
        /// Get or set the value determining if the parameter's type will be set based upon the source table
        /// column types. Setting this value to TRUE overrides the default setting. The default setting is
        /// FALSE.
        /// </summary>
        public bool IgnoreParameterDbType { get; set; }

        #endregion Public Properties

        #region Constructors and Destructor

        /// <summary>
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryColumn"></param>
        /// <param name="dbType"></param>
        public TableSource(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName,
            string primaryColumn, DatabaseType dbType)
        {
            DbType = dbType;

            // Text-file sources skip the table-name lookup and take the name as given.
            if (DbType == DatabaseType.TextFile)
            {
                Database = database;
                TableName = tableName;
                PrimaryKeyColumn = primaryColumn;

                return;
            }

            Initialize(database, tableName, primaryColumn);
        }

        /// <summary>
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryColumn"></param>
        public TableSource(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName,
            string primaryColumn)
        {
            Initialize(database, tableName, primaryColumn);
        }

        /// <summary>
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryColumn"></param>
        /// <param name="databaseName"></param>
        public TableSource(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName,
            string primaryColumn, string databaseName)
        {
            Initialize(database, tableName, primaryColumn, databaseName);
        }

        #endregion Constructors and Destructor

        #region Public Methods

        /// <summary>
        /// Return a dataset that contains the select results
        /// </summary>
        /// <param name="command">Select command to be executed</param>
        /// <returns>
        /// DataSet that contains the result rows of a select command
        /// </returns>
        public DataSet ExecuteSelectCommand(DbCommand command)
        {
            DataSet dataSet = null;
            DataTable source = null;

            try
            {
                // When the command has no connection, a new one is created. It is opened and
                // disposed inside ExecuteDataSet.
                if (command.Connection == null)
                {
                    command.Connection = Database.CreateConnection();
                }

                dataSet = ExecuteDataSet(command);
                source = dataSet.Tables[0];
                // The result table is keyed on PrimaryKeyColumn. A name missing from the result
                // gives a null column, and that null entry is rejected with ArgumentException,
                // which is caught just below.
                DataColumn[] primaryKey = { source.Columns[PrimaryKeyColumn] };

                try
                {
                    source.PrimaryKey = primaryKey;
                }
                catch (ArgumentException ex)
                {
                    var dalladexException = new DalladexException(ex);
                    DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                    DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);
                    dalladexException.AddExtendedProperty("PrimaryKeyColumn", PrimaryKeyColumn);

                    throw new InvalidPrimaryKeyException(dalladexException);
                }

                try
                {
                    if (source.PrimaryKey.Length != 0)
                    {
                        // The key column is allowed to hold nulls, so new rows can be added before
                        // the database supplies their key.
                        source.PrimaryKey[0].AllowDBNull = true;
                    }
                }
                catch (IndexOutOfRangeException ex)
                {
                    var dalladexException = new DalladexException(ex);
                    DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                    DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);
                    dalladexException.AddExtendedProperty("PrimaryKeyColumn", PrimaryKeyColumn);

                    throw new InvalidPrimaryKeyException(dalladexException);
                }

                return dataSet;
            }
            catch (InvalidPrimaryKeyException)
            {
                throw;
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);

                if (dataSet != null)
                {
                    dalladexException.AddExtendedProperty("dataSet.DataSetName", dataSet.DataSetName);
                    dalladexException.AddExtendedProperty("dataSet", dataSet.ToString());
                }
                else
                {
                    dalladexException.AddExtendedProperty("dataSet", "dataSet is NULL");
                }

                if (source != null)
                {
                    dalladexException.AddExtendedProperty("dataTable.TableName", source.TableName);
                    dalladexException.AddExtendedProperty("dataTable", source.ToString());
                }
                else
                {
                    dalladexException.AddExtendedProperty("dataTable", "dataTable is NULL");
                }

                // When HandleException returns false, the error is absorbed and the caller
                // receives null instead of a DataSet.
                if (dalladexException.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Executes a select command and passes each result row to a delegate. Only the current row is kept
        /// in memory at a time allowing for arbitrary large select results.
        /// </summary>
        /// <param name="command">Select command to be executed</param>
        /// <param name="currentRowDelegate">The delegate that will be called with the current row</param>
        /// <param name="state">The external variable to save accumulated data</param>
        public void ExecuteSelectCommand(DbCommand command, CurrentRowDelegate currentRowDelegate, object state)
        {
            try
            {
                if (command.Connection == null)
                {
                    command.Connection = Database.CreateConnection();
                }

                ExecuteDataSet(command, currentRowDelegate, state);
            }
            catch (InvalidPrimaryKeyException)
            {
                throw;
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);

                if (dalladexException.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="command">DbCommand to be executed</param>
        /// <returns>
        /// Return value of the non-query
        /// </returns>
        public int ExecuteNonQueryCommand(DbCommand command)
        {
            var retVal = 0;

            try
            {
                // Each call opens and disposes its own connection, so this method cannot join a
                // caller's transaction.
                using (DbConnection connection = Database.CreateConnection())
                {
                    connection.Open();
                    command.Connection = connection;
                    retVal = Database.ExecuteNonQuery(command);
                    connection.Close();
                }
            }
            catch (Exception exception)
            {
                DbExceptionInfo.CollectDbExceptionInfo(exception, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(exception, command);

                if (exception.HandleException())
                {
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// </summary>
        /// <param name="command">DbCommand to be executed</param>
        /// <returns>
        /// Return value of the non-query
        /// </returns>
        public int ExecuteBulkNonQueryCommand(DbCommand command)
        {
            var retVal = 0;

            try
            {
                // The bulk variants use whatever connection and transaction are already on the
                // command, which must be open.
                retVal = command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                DbExceptionInfo.CollectDbExceptionInfo(exception, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(exception, command);

                if (exception.HandleException())
                {
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Set up a DbCommand for all non-query and insert commands
        /// </summary>
        /// <param name="connection">DbConnection to be accessed</param>
        /// <param name="commandText">The command text to be executed</param>
        /// <returns>
        /// The number of rows effected
        /// </returns>
        public int ExecuteTransactionCommand(DbConnection connection, string commandText)
        {
            DbCommand command;
            var retVal = 0;

            try
            {
                // The command runs only when UseTransaction is set; otherwise nothing executes and
                // 0 is returned.
                if (UseTransaction)
                {
                    using (command = connection.CreateCommand())
                    {
                        command.Connection = connection;
                        command.CommandText = commandText;
                        retVal = command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                // The connection string is logged without its password.
                dalladexException.AddExtendedProperty("connection.ConnectionString", connection.ConnectionStringWithoutPassword());
                dalladexException.AddExtendedProperty("commandText", commandText);

                if (dalladexException.HandleException())
                {
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Return the identity value created by the insert command
        /// </summary>
        /// <param name="command">DbCommand to be executed</param>
        /// <param name="identity">Get the identity value inserted by this command</param>
        /// <returns>
        /// The number of rows effected
        /// </returns>
        public int ExecuteInsertCommand(DbCommand command, ref string identity)
        {
            var retVal = 0;

            try
            {
                using (DbConnection connection = Database.CreateConnection())
                {
                    connection.Open();
                    command.Connection = connection;
                    retVal = command.ExecuteNonQuery();
                    // The identity must be read before the connection closes, because a new
                    // connection would not see the last insert.
                    GetIdentity(command, ref identity);
                    connection.Close();
                }
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);
                dalladexException.AddExtendedProperty("identity", identity);

                if (dalladexException.HandleException())
                {
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Return the identity value created by the insert command
        /// </summary>
        /// <param name="command">DbCommand to be executed</param>
        /// <param name="identity">Get the identity value inserted by this command</param>
        /// <returns>
        /// The number of rows effected
        /// </returns>
        public int ExecuteBulkInsertCommand(DbCommand command, ref string identity)
        {
            var retVal = 0;

            try
            {
                // The identity is read on the command's own connection and transaction, which
                // still see the insert.
                retVal = command.ExecuteNonQuery();
                GetIdentity(command, ref identity);
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);
                dalladexException.AddExtendedProperty("identity", identity);

                if (dalladexException.HandleException())
                {
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Read the identity value created by the last insert when no identity was supplied
        /// </summary>
        /// <param name="command">DbCommand that executed the insert</param>
        /// <param name="identity">Receives the identity value inserted by the command</param>
        internal void GetIdentity(DbCommand command, ref string identity)
        {
            try
            {
                // A caller-supplied identity is kept as is; the database is queried only when none
                // was given.
                if (!string.IsNullOrEmpty(identity))
                {
                    return;
                }

                // SQLite reads last_insert_rowid(); every other provider reads @@IDENTITY.
                ProviderType providerType = Database.GetProviderType();

                if (providerType == ProviderType.Sqlite)
                {
                    // This replaces the insert text on the same command. The query runs on the
                    // connection that did the insert, which these connection-scoped functions
                    // need.
                    command.CommandText = "SELECT last_insert_rowid() as Id";
                }
                else
                {
                    command.CommandText = "SELECT @@IDENTITY";
                }

                // ExecuteScalar returning null makes ToString throw. That exception is then routed
                // through the handler below.
                identity = command.ExecuteScalar().ToString();
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);
                dalladexException.AddExtendedProperty("identity", identity);

                if (dalladexException.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="selectCommand"></param>
        /// <returns>
        /// The DataAdapter
        /// </returns>
        public DbDataAdapter CreateDataAdapter(DbCommand selectCommand)
        {
            return CreateDataAdapter(selectCommand, false);
        }

        /// <summary>
        /// </summary>
        /// <param name="selectCommand"></param>
        /// <param name="ignoreUpdateDelete"></param>
        /// <returns>
        /// The DataAdapter
        /// </returns>
        public DbDataAdapter CreateDataAdapter(DbCommand selectCommand, bool ignoreUpdateDelete)
        {
            DbDataAdapter retVal = null;

            try
            {
                retVal = Database.DbProviderFactory.CreateDataAdapter();

                if (retVal == null)
                {
                    throw new InvalidDataException();
                }

                // AddWithKey brings in key information on fill, which the command builder needs to
                // produce UPDATE and DELETE statements.
                retVal.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                retVal.SelectCommand = selectCommand;
                // The select command always gets a new connection here, replacing any it had.
                retVal.SelectCommand.Connection = Database.CreateConnection();
                DbCommandBuilder builder = Database.DbProviderFactory.CreateCommandBuilder();

                if (builder == null)
                {
                    // A provider without a command builder gives no adapter at all, not one
                    // without write commands.
                    return null;
                }

                // Quote characters are set on the builder before it generates any command, so the
                // generated statements use them.
                Database.FixupQuotePrefixSuffix(builder);
                builder.DataAdapter = retVal;
                retVal.InsertCommand = builder.GetInsertCommand();

                // With ignoreUpdateDelete set, the adapter can only insert.
                if (!ignoreUpdateDelete)
                {
                    retVal.UpdateCommand = builder.GetUpdateCommand();
                    retVal.DeleteCommand = builder.GetDeleteCommand();
                }

                return retVal;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                DbExceptionInfo.CollectDbExceptionInfo(exception, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(exception, selectCommand);
                DbExceptionInfo.CollectDataAdapterExceptionInfo(exception, retVal);

                if (exception.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// </summary>
        /// <returns>
        /// The select command
        /// </returns>
        public DbCommand CreateSelectCommandForBlankRow()
        {
            DbCommand command = null;

            try
            {
                command = CreateCommand();

                // The filter "(1 = 0)" matches no rows, so the result carries the table's columns
                // with no data.
                return SetupSelectCommand(command, "*", "(1 = 0)", string.Empty);
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                DbExceptionInfo.CollectDbExceptionInfo(exception, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(exception, command);

                if (exception.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// The SelectCommand is responsible for the values given to insert, update, and delete actions.
        /// Setting SelectCommand to "WHERE currency_id = 'CAD'" would only display all
        /// of the Canadian Currency data in the DataSet. This makes it possible to perform an insert,
        /// update, or delete only on the specified column(s).
        /// </summary>
        /// <param name="columnNames"></param>
        /// <param name="filterCollection"></param>
        /// <param name="orderCollection"></param>
        /// <returns>
        /// The DbCommand
        /// </returns>
        public DbCommand CreateSelectCommand(ICollection<string> columnNames,
            ICollection<FilterCriteria> filterCollection,
            ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            DbCommand command = null;
            var selectExpression = string.Empty;
            var filterExpression = string.Empty;
            var orderExpression = string.Empty;

            try
            {
                command = CreateCommand();
                // Filter parameters are added before the filter text is built, so criteria dropped
                // for a null value are also left out of the WHERE clause.
                AddFilterParameters(command, filterCollection);
                selectExpression = CreateSelectExpression(columnNames);
                filterExpression = CreateFilterExpression(filterCollection, null, true, false);
                orderExpression = CreateOrderExpression(orderCollection);

                return SetupSelectCommand(command, selectExpression, filterExpression, orderExpression);
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);
                DbExceptionInfo.CollectColumnNamesCollectionExceptionInfo(dalladexException, columnNames);
                DbExceptionInfo.CollectFilterCollectionExceptionInfo(dalladexException, filterCollection);
                DbExceptionInfo.CollectOrderCollectionExceptionInfo(dalladexException, orderCollection);
                dalladexException.AddExtendedProperty("columnExpression", selectExpression);
                dalladexException.AddExtendedProperty("filterExpression", filterExpression);
                dalladexException.AddExtendedProperty("orderExpression", orderExpression);

                if (dalladexException.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// The SelectCommand is responsible for the values given to insert, update, and delete actions.
        /// Setting SelectCommand to "WHERE currency_id = 'CAD'" would only display all
        /// of the Canadian Currency data in the DataSet. This makes it possible to perform an insert,
        /// update, or delete only on the specified column(s).
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="filterCollection"></param>
        /// <returns>
        /// The DbCommand
        /// </returns>
        public DbCommand CreateDistinctCommand(string columnName, ICollection<FilterCriteria> filterCollection)
        {
            DbCommand command = null;
            var selectExpression = string.Empty;
            var filterExpression = string.Empty;

            try
            {
                command = CreateCommand();
                // As in CreateSelectCommand, parameters come first, so criteria dropped for a null
                // value are also left out of the WHERE clause.
                AddFilterParameters(command, filterCollection);
                selectExpression = CreateDistinctExpression(columnName);
                filterExpression = CreateFilterExpression(filterCollection, null, true, false);

                return SetupSelectCommand(command, selectExpression, filterExpression, null);
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(dalladexException, command);
                DbExceptionInfo.CollectColumnNamesCollectionExceptionInfo(dalladexException, new List<string> { columnName });
                DbExceptionInfo.CollectFilterCollectionExceptionInfo(dalladexException, filterCollection);
                dalladexException.AddExtendedProperty("columnExpression", selectExpression);
                dalladexException.AddExtendedProperty("filterExpression", filterExpression);

                if (dalladexException.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// The InsertCommand is responsible for the values given to columns not set by the DataSets
        /// DataTables DataRow while inserting a record into the database.
        /// </summary>
        /// <param name="columnCollection"></param>
        /// <returns>
        /// The DbCommand
        /// </returns>
        public DbCommand CreateInsertCommand(ICollection<KeyValuePair<string, object>> columnCollection)
        {
            DbCommand command = null;

            try
            {
                command = CreateCommand();
                SetNonQueryCommand(command, SqlCommandType.SqlInsert, columnCollection, null);
                SetNonQueryCommandParameters(command, SqlCommandType.SqlInsert, columnCollection, null);

                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                DbExceptionInfo.CollectDbExceptionInfo(exception, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(exception, command);
                DbExceptionInfo.CollectColumnCollectionExceptionInfo(exception, columnCollection);

                if (exception.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// The UpdateCommand is responsible for the values given to columns while changing a
        /// data row's data
        /// </summary>
        /// <param name="newColumnValues"></param>
        /// <param name="filterCollection"></param>
        /// <returns>
        /// The DbCommand
        /// </returns>
        public DbCommand CreateUpdateCommand(ICollection<KeyValuePair<string, object>> newColumnValues,
            ICollection<FilterCriteria> filterCollection)
        {
            DbCommand command = null;

            try
            {
                command = CreateCommand();
                // As in CreateSelectCommand, parameters come first, so criteria dropped for a null
                // value are also left out of the WHERE clause.
                SetNonQueryCommandParameters(command, SqlCommandType.SqlUpdate, newColumnValues, filterCollection);
                SetNonQueryCommand(command, SqlCommandType.SqlUpdate, newColumnValues, filterCollection);

                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                DbExceptionInfo.CollectDbExceptionInfo(exception, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(exception, command);
                DbExceptionInfo.CollectColumnCollectionExceptionInfo(exception, newColumnValues);
                DbExceptionInfo.CollectFilterCollectionExceptionInfo(exception, filterCollection);

                if (exception.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// The DeleteCommand is responsible for the values given to columns while deleting a
        /// data row
        /// </summary>
        /// <param name="filterCollection"></param>
        /// <returns>
        /// The DbCommand
        /// </returns>
        public DbCommand CreateDeleteCommand(ICollection<FilterCriteria> filterCollection)
        {
            DbCommand command = null;

            try
            {
                command = CreateCommand();
                SetNonQueryCommandParameters(command, SqlCommandType.SqlDelete, null, filterCollection);
                SetNonQueryCommand(command, SqlCommandType.SqlDelete, null, filterCollection);

                return command;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception exception)
            {
                DbExceptionInfo.CollectDbExceptionInfo(exception, Database);
                DbExceptionInfo.CollectCommandExceptionInfo(exception, command);
                DbExceptionInfo.CollectFilterCollectionExceptionInfo(exception, filterCollection);

                if (exception.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="filterCollection"></param>
        /// <returns>
        /// A formatted filter expression
        /// </returns>
        public string CreateFilterExpression(ICollection<FilterCriteria> filterCollection)
        {
            return CreateFilterExpression(filterCollection, null, true, false);
        }

        /// <summary>
        /// </summary>
        /// <param name="filterCollection"></param>
        /// <param name="columnCollection"></param>
        /// <returns>
        /// A formatted filter expression
        /// </returns>
        public string CreateFilterExpression(ICollection<FilterCriteria> filterCollection,
            ICollection<KeyValuePair<string, object>> columnCollection)
        {
            return CreateFilterExpression(filterCollection, columnCollection, true, false);
        }

        /// <summary>
        /// Creates a filter expression based on a collection of filter criteria
        /// Includes a flag to specify parameter use
        /// </summary>
        /// <param name="filterCollection"></param>
        /// <param name="columnCollection"></param>
        /// <param name="useParameters"></param>
        /// <returns>
        /// A formatted filter expression
        /// </returns>
        public string CreateFilterExpression(ICollection<FilterCriteria> filterCollection,
            ICollection<KeyValuePair<string, object>> columnCollection, bool useParameters)
        {
            return CreateFilterExpression(filterCollection, columnCollection, useParameters, false);
        }

        /// <summary>
        /// Creates a filter expression based on a collection of filter criteria
        /// Includes a flag to specify parameter use
        /// </summary>
        /// <param name="filterCollection"></param>
        /// <param name="columnCollection"></param>
        /// <param name="useParameters"></param>
        /// <param name="isDataTableFilter"></param>
        /// <returns>
        /// A formatted filter expression
        /// </returns>
        public string CreateFilterExpression(ICollection<FilterCriteria> filterCollection,
            ICollection<KeyValuePair<string, object>> columnCollection,
            bool useParameters, bool isDataTableFilter)
        {
            if (filterCollection == null || filterCollection.Count == 0)
            {
                return string.Empty;
            }

            var nameIndex = new Dictionary<string, int>();

            if (columnCollection != null)
            {
                foreach (KeyValuePair<string, object> pair in columnCollection)
                {
                    string columnName = pair.Key.ToLower();

                    if (nameIndex.ContainsKey(columnName))
                    {
                        nameIndex[columnName]++;
                    }
                    else
                    {
                        nameIndex.Add(columnName, 1);
                    }
                }
            }

            ProviderType providerType = Database.GetProviderType();
            var stringBuilder = new StringBuilder(2000);

            FilterCriteria previousCriteria = null;

            foreach (FilterCriteria criteria in filterCollection)
            {
                if (previousCriteria != null)
                {
                    // Each criterion is joined to the one before it by the previous criterion's
                    // LogicalOperationString. When that is blank the join is " AND ", so criteria
                    // A and B with no operators give "A AND B".
                    stringBuilder.Append(string.IsNullOrWhiteSpace(previousCriteria.LogicalOperationString)
                        ? " AND "
                        : previousCriteria.LogicalOperationString);
                }

                string compareOperator = GetComparisonOperator(criteria.CompareMethod);
                // The column name is lowercased both for wrapping and for the parameter name built
                // below.
                string leftValue = criteria.LeftValue.Value.ToString().ToLower();

                stringBuilder.Append(criteria.BeginParenthesis + Database.WrapItemInPrefixSuffix(leftValue, isDataTableFilter) + compareOperator);

                if (!ComparisonOperatorUsesParameter(criteria.CompareMethod))
                {
                    // Operators without a parameter, such as IS NULL, take no right-hand value;
                    // only the closing parenthesis follows them.
                    stringBuilder.Append(criteria.EndParenthesis);
                }
                else
                {
                    if (useParameters)
                    {
                        if (nameIndex.ContainsKey(leftValue))
                        {
                            nameIndex[leftValue]++;
                        }
                        else
                        {
                            nameIndex.Add(leftValue, 1);
                        }

                        switch (providerType)
                        {
                            case ProviderType.MsSql:
                            case ProviderType.MySql:
                                // The parameter name is "@" or ":" plus the lowercased column plus
                                // a running count for that column. The count starts from the
                                // columns already used in the SET list, so an update that sets
                                // "Price" and filters on "price" uses @price1 in SET and @price2
                                // in WHERE. AddFilterParameters seeds its counts the same way, so
                                // the names built here match the parameters it adds.
                                stringBuilder.Append("@" + leftValue + nameIndex[leftValue] + criteria.EndParenthesis);
                                break;
                            case ProviderType.Oracle:
                                stringBuilder.Append(":" + leftValue + nameIndex[leftValue] + criteria.EndParenthesis);
                                break;
                            case ProviderType.MsAccess:
                            case ProviderType.OleDb:
                            default:
                                // Other providers use the positional "?" marker. Parameters are
                                // then bound by position, so they must be added in the same order
                                // the placeholders appear in the text.
                                stringBuilder.Append(" ? " + criteria.EndParenthesis);
                                break;
                        }
                    }
                    else
                    {
                        // Without parameters the value is always written as a quoted text literal,
                        // with the wildcards of the LIKE family, and each single quote is doubled.
                        // For example, O'Neil becomes 'O''Neil'.
                        string rightValue = Convert.ToString(WrapParameterValueWithWildcards(criteria)).Replace("'", "''");
                        stringBuilder.Append("'" + rightValue + "'" + criteria.EndParenthesis);
                    }
                }

                previousCriteria = criteria;
            }

            return stringBuilder.ToString();
        }

        #endregion Public Methods

        #region Public Static Methods

        public static string GetDateTimeFormattedString(object dateTimeValue, bool useHumanReadableFormat)
        {
            // A null input gives an empty string rather than an exception.
            if (dateTimeValue == null)
            {
                return string.Empty;
            }

            DateTime name = Convert.ToDateTime(dateTimeValue);

            if (useHumanReadableFormat)
            {
                // The human-readable form gives, for example, "Monday, March 4, 2019 3:05 PM". The
                // other form gives "2019-03-04 15:05:00".
                return name.ToString("dddd, MMMM d, yyyy h:mm tt");
            }

            return name.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Fills a DataSet object with DataTables returned from a database
        /// </summary>
        /// <param name="command"></param>
        /// <returns>
        /// A new DataSet object
        /// </returns>
        public static DataSet ExecuteDataSet(DbCommand command)
        {
            var dataSet = new DataSet();

            try
            {
                DataTable dataTable;

                // Without a transaction, the command's connection is opened here and disposed
                // afterwards, so it must be set and closed on entry. With a transaction, the
                // connection is expected to be open already.
                if (command.Transaction == null)
                {
                    using (DbConnection connection = command.Connection)
                    {
                        connection.Open();
                        dataTable = GetDataTable(command);
                    }
                }
                else
                {
                    dataTable = GetDataTable(command);
                }

                dataSet.Tables.Add(dataTable);
                // AcceptChanges marks every loaded row as Unchanged, so later updates only see
                // rows that are edited afterwards.
                dataSet.AcceptChanges();
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }

            return dataSet;
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="currentRowDelegate"></param>
        /// <param name="state"></param>
        private static void ExecuteDataSet(DbCommand command, CurrentRowDelegate currentRowDelegate, object state)
        {
            try
            {
                if (command.Transaction == null)
                {
                    using (DbConnection connection = command.Connection)
                    {
                        connection.Open();
                        GetData(command, currentRowDelegate, state);
                    }
                }
                else
                {
                    GetData(command, currentRowDelegate, state);
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
        }

        #endregion Public Static Methods

        #region Private Methods

        /// <summary>
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryColumn"></param>
        private void Initialize(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName,
            string primaryColumn)
        {
            try
            {
                var connectionInfo = new OleDbConnectionStringConnectionInfo();
                // A null database falls back to one created from the OLE DB connection settings.
                Database = database ?? connectionInfo.CreateDatabase();
                var tables = new List<string>(Database.ReadSchemaTables().Keys);

                if (tables.Count > 0)
                {
                    // Table names are compared case-insensitively, but TableName keeps the
                    // caller's spelling.
                    string compareTableName = tableName.ToLower();

                    foreach (string tableItem in tables)
                    {
                        if (!tableItem.ToLower().Equals(compareTableName))
                        {
                            continue;
                        }

                        TableName = tableName;

                        break;
                    }

                    // The primary key is set whenever the schema lists any tables, even when no
                    // name matched.
                    PrimaryKeyColumn = primaryColumn;
                }
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                string exceptionType = exception.GetType().FullName;

                // Provider exceptions from SQL Server, Oracle and MySQL are rethrown unchanged;
                // they are recognised by type name, so no reference to those assemblies is needed.
                if (exceptionType != null && (exceptionType.Equals("System.Data.SqlClient.SqlException") ||
                                              exceptionType.Equals("System.Data.OracleClient.OracleException") || exceptionType.Equals("MySql.Data.MySqlClient.MySqlException")))
                {
                    throw;
                }

                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, database);
                dalladexException.AddExtendedProperty("tableName", tableName);
                dalladexException.AddExtendedProperty("primaryColumn", primaryColumn);

                throw;
            }

            // A table name that matched nothing, or a schema with no tables, leaves TableName null
            // and ends construction here.
            if (TableName == null)
            {
                throw new InvalidDataException();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryColumn"></param>
        /// <param name="databaseName"></param>
        private void Initialize(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName,
            string primaryColumn, string databaseName)
        {
            try
            {
                var connectionInfo = new OleDbConnectionStringConnectionInfo();
                Database = database ?? connectionInfo.CreateDatabase();
                // This overload reads the table list of the named database.
                var tables = new List<string>(Database.ReadSchemaTables(databaseName).Keys);

                if (tables.Count > 0)
                {
                    string compareTableName = tableName.ToLower();

                    foreach (string tableItem in tables)
                    {
                        if (!tableItem.ToLower().Equals(compareTableName))
                        {
                            continue;
                        }

                        TableName = tableName;

                        break;
                    }

                    PrimaryKeyColumn = primaryColumn;
                }
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                var dalladexException = new DalladexException(exception);
                DbExceptionInfo.CollectDbExceptionInfo(dalladexException, database);
                dalladexException.AddExtendedProperty("tableName", tableName);
                dalladexException.AddExtendedProperty("primaryColumn", primaryColumn);

                throw;
            }

            if (TableName == null)
            {
                throw new InvalidDataException();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <returns>
        /// A DataTable
        /// </returns>
        private static DataTable GetDataTable(DbCommand command)
        {
            DataTable dataTable = null;

            try
            {
                using (DbDataReader reader = command.ExecuteReader())
                {
                    // The table is always named "Table", whatever the source table is called.
                    dataTable = new DataTable { TableName = "Table" };

                    // Columns take their names and types from the reader, so the table matches the
                    // query's column list and not the schema.
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        Type type = reader.GetFieldType(i);
                        var column = new DataColumn(name, type);
                        dataTable.Columns.Add(column);
                    }

                    while (reader.Read())
                    {
                        DataRow row = dataTable.NewRow();

                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            string name = reader.GetName(i);
                            row[name] = reader.GetValue(i);
                        }

                        dataTable.Rows.Add(row);
                    }
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="currentRowDelegate"></param>
        /// <param name="state"></param>
        private static void GetData(DbCommand command, CurrentRowDelegate currentRowDelegate, object state)
        {
            try
            {
                using (DbDataReader reader = command.ExecuteReader())
                {
                    var dataTable = new DataTable { TableName = "Table" };

                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        Type type = reader.GetFieldType(i);
                        var column = new DataColumn(name, type);
                        dataTable.Columns.Add(column);
                    }

                    while (reader.Read())
                    {
                        // Each row is created from a fresh clone of the empty table and is never
                        // added to it. This way only the current row stays referenced, unless the
                        // delegate keeps it.
                        DataRow row = dataTable.Clone().NewRow();

                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            string name = reader.GetName(i);
                            row[name] = reader.GetValue(i);
                        }

                        currentRowDelegate(row, state);
                    }
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="filterCriteria"></param>
        /// <returns>
        /// The parameter value
        /// </returns>
        private object WrapParameterValueWithWildcards(FilterCriteria filterCriteria)
        {
            switch (filterCriteria.CompareMethod)
            {
                case DalladexCompareMethod.Like:
                case DalladexCompareMethod.NotLike:
                case DalladexCompareMethod.Contains:
                case DalladexCompareMethod.NotContains:
                    return "%" + filterCriteria.RightValue.Value + "%";
                case DalladexCompareMethod.StartsWith:
                case DalladexCompareMethod.NotStartsWith:
                    return filterCriteria.RightValue.Value + "%";
                case DalladexCompareMethod.EndsWith:
                case DalladexCompareMethod.NotEndsWith:
                    return "%" + filterCriteria.RightValue.Value;
                case DalladexCompareMethod.LessThan:
                case DalladexCompareMethod.LessThanOrEqual:
                case DalladexCompareMethod.Equal:
                case DalladexCompareMethod.NotEqual:
                case DalladexCompareMethod.GreaterThan:
                case DalladexCompareMethod.GreaterThanOrEqual:
                case DalladexCompareMethod.In:
                case DalladexCompareMethod.Between:
                case DalladexCompareMethod.Empty:
                case DalladexCompareMethod.NotEmpty:
                case DalladexCompareMethod.Matches:
                case DalladexCompareMethod.Before:
                case DalladexCompareMethod.On:
                case DalladexCompareMethod.After:
                case DalladexCompareMethod.NotMatches:
                case DalladexCompareMethod.NotBefore:
                case DalladexCompareMethod.NotOn:
                case DalladexCompareMethod.NotAfter:
                case DalladexCompareMethod.Is:
                case DalladexCompareMethod.IsNot:
                case DalladexCompareMethod.BooleanEqual:
                case DalladexCompareMethod.BooleanNotEqual:
                default:
                    return filterCriteria.RightValue.Value;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="compareMethod"></param>
        /// <returns>
        /// The string value of a comparison
        /// </returns>
        private string GetComparisonOperator(DalladexCompareMethod compareMethod)
        {
            ProviderType providerType = Database.GetProviderType();

            switch (compareMethod)
            {
                case DalladexCompareMethod.LessThan:
                case DalladexCompareMethod.Before:
                    return " < ";
                case DalladexCompareMethod.LessThanOrEqual:
                case DalladexCompareMethod.NotAfter:
                    return " <= ";
                case DalladexCompareMethod.Equal:
                case DalladexCompareMethod.Matches:
                case DalladexCompareMethod.On:
                case DalladexCompareMethod.Is:
                case DalladexCompareMethod.BooleanEqual:
                    return " = ";
                case DalladexCompareMethod.NotEqual:
                case DalladexCompareMethod.NotMatches:
                case DalladexCompareMethod.NotOn:
                case DalladexCompareMethod.IsNot:
                case DalladexCompareMethod.BooleanNotEqual:
                    return " <> ";
                case DalladexCompareMethod.GreaterThan:
                case DalladexCompareMethod.After:
                    return " > ";
                case DalladexCompareMethod.GreaterThanOrEqual:
                case DalladexCompareMethod.NotBefore:
                    return " >= ";
                case DalladexCompareMethod.In:
                    return " IN ";
                case DalladexCompareMethod.Between:
                    return " BETWEEN ";
                case DalladexCompareMethod.Empty:
                    switch (providerType)
                    {
                        // The zero value of ProviderType shares the NULL form with Access and OLE
                        // DB. Every other provider gets the EMPTY form.
                        case default(ProviderType):
                        case ProviderType.MsAccess:
                        case ProviderType.OleDb:
                            return " IS NULL ";
                        default:
                            return " IS EMPTY ";
                    }
                case DalladexCompareMethod.NotEmpty:
                    switch (providerType)
                    {
                        case default(ProviderType):
                        case ProviderType.MsAccess:
                        case ProviderType.OleDb:
                            return " IS NOT NULL ";
                        default:
                            return " IS NOT EMPTY ";
                    }
                case DalladexCompareMethod.Like:
                case DalladexCompareMethod.StartsWith:
                case DalladexCompareMethod.Contains:
                case DalladexCompareMethod.EndsWith:
                    return " LIKE ";
                case DalladexCompareMethod.NotLike:
                case DalladexCompareMethod.NotStartsWith:
                case DalladexCompareMethod.NotContains:
                case DalladexCompareMethod.NotEndsWith:
                    return " NOT LIKE ";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// https://www.tutorialspoint.com/sqlite/sqlite_and_or_clause.htm
        /// https://www.tutorialspoint.com/sqlite/sqlite_operators.htm
        ///
        /// </summary>
        /// <param name="compareMethod"></param>
        /// <returns>
        /// True if the comparison uses a parameter
        /// </returns>
        private bool ComparisonOperatorUsesParameter(DalladexCompareMethod compareMethod)
        {
            switch (compareMethod)
            {
                case DalladexCompareMethod.Empty:
                case DalladexCompareMethod.NotEmpty:
                    // Only these two methods produce no placeholder, and both
                    // CreateFilterExpression and AddFilterParameters rely on this rule.
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// </summary>
        /// <returns>
        /// The database command
        /// </returns>
        private DbCommand CreateCommand()
        {
            if (Database == null)
            {
                throw new InvalidDataException();
            }

            DbCommand command = Database.DbProviderFactory.CreateCommand();

            if (command == null)
            {
                throw new InvalidDataException();
            }

            // Every command built here is plain text SQL, never a stored procedure name.
            command.CommandType = CommandType.Text;

            return command;
        }

        /// <summary>
        /// Format the SELECT SQL statement with filter and order strings
        /// </summary>
        /// <param name="command"></param>
        /// <param name="columnExpression"></param>
        /// <param name="filterExpression"></param>
        /// <param name="orderExpression"></param>
        /// <returns>
        /// The SELECT SQL statement on the database command
        /// </returns>
        private DbCommand SetupSelectCommand(DbCommand command, string columnExpression,
            string filterExpression, string orderExpression)
        {
            StringBuilder statement = BuildBaseStatement(SqlCommandType.SqlSelect, columnExpression);

            // Add the where filter

            if (!string.IsNullOrEmpty(filterExpression))
            {
                statement.Append(" WHERE ");
                statement.Append(filterExpression);
            }

            // Add the order by statement

            if (!string.IsNullOrEmpty(orderExpression))
            {
                statement.Append(" ORDER BY ");
                statement.Append(orderExpression);
            }

            command.CommandText = statement.ToString();

            return command;
        }

        /// <summary>
        /// Format the INSERT, UPDATE, or DELETE SQL statement
        /// </summary>
        /// <param name="command"></param>
        /// <param name="commandType"></param>
        /// <param name="columnCollection"></param>
        /// <param name="filterCollection"></param>
        public void SetNonQueryCommand(DbCommand command, SqlCommandType commandType,
            ICollection<KeyValuePair<string, object>> columnCollection,
            ICollection<FilterCriteria> filterCollection)
        {
            var statementExpression = string.Empty;
            var filterExpression = string.Empty;

            switch (commandType)
            {
                case SqlCommandType.SqlInsert:
                    // The column list and the VALUES placeholders are built from the same
                    // collection in the same order, so position n of one matches position n of the
                    // other.
                    statementExpression = " (" + CreateSelectExpression(columnCollection) + ")";
                    statementExpression = statementExpression + " VALUES (" + CreateInsertExpression(command, columnCollection) + ")";

                    break;

                case SqlCommandType.SqlUpdate:
                    statementExpression = CreateUpdateExpression(command, columnCollection);
                    // Update filters are numbered after the SET columns; see the counting in
                    // CreateFilterExpression.
                    filterExpression = CreateFilterExpression(filterCollection, columnCollection, true, false);

                    break;

                case SqlCommandType.SqlDelete:
                    filterExpression = CreateFilterExpression(filterCollection, null, true, false);

                    break;
            }

            // Insert, Update, and Delete Queries

            StringBuilder command2 = BuildBaseStatement(commandType, statementExpression);

            // A delete or update with no usable filter gets no WHERE clause and so affects every
            // row.
            if (filterExpression.Length > 0)
            {
                command2.Append(" WHERE ");
                command2.Append(filterExpression);
            }

            command.CommandText = command2.ToString();
        }

        /// <summary>
        /// Assembles the query command parameters for the update command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="commandType"></param>
        /// <param name="columnCollection"></param>
        /// <param name="filterCollection"></param>
        public void SetNonQueryCommandParameters(DbCommand command, SqlCommandType commandType,
            ICollection<KeyValuePair<string, object>> columnCollection, ICollection<FilterCriteria> filterCollection)
        {
            switch (commandType)
            {
                case SqlCommandType.SqlInsert:
                    AddInsertUpdateParameters(command, columnCollection);

                    break;
                case SqlCommandType.SqlUpdate:
                    AddInsertUpdateParameters(command, columnCollection);
                    AddFilterParameters(command, filterCollection, columnCollection);

                    break;
                case SqlCommandType.SqlDelete:
                    AddFilterParameters(command, filterCollection);

                    break;
            }
        }

        /// <summary>
        /// Build a base statement of Select, Insert, Update, or Delete
        /// </summary>
        /// <param name="commandType"></param>
        /// <param name="columnExpression"></param>
        /// <returns>
        /// The SQL statment to be executed
        /// </returns>
        private StringBuilder BuildBaseStatement(SqlCommandType commandType, string columnExpression)
        {
            var retVal = new StringBuilder(2000);
            string tableName = Database.WrapItemInPrefixSuffix(TableName, false);

            switch (commandType)
            {
                case SqlCommandType.SqlSelect:

                    // An empty column list selects every column.
                    if (string.IsNullOrEmpty(columnExpression))
                    {
                        columnExpression = "*";
                    }

                    retVal.Append("SELECT " + columnExpression + " FROM " + tableName + " ");

                    break;
                case SqlCommandType.SqlInsert:

                    // For INSERT the column list and VALUES list are appended directly after the
                    // table name.
                    retVal.Append("INSERT INTO " + tableName + columnExpression);

                    break;
                case SqlCommandType.SqlUpdate:

                    retVal.Append("UPDATE " + tableName + " SET " + columnExpression);

                    break;
                case SqlCommandType.SqlDelete:

                    retVal.Append("DELETE FROM " + tableName + " ");

                    break;
            }

            return retVal;
        }

        /// <summary>
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns>
        /// The SELECT DISTINCT statement
        /// </returns>
        private string CreateDistinctExpression(string columnName)
        {
            // The distinct column is inserted without prefix or suffix wrapping.
            return " DISTINCT " + columnName + " ";
        }

        /// <summary>
        /// </summary>
        /// <param name="columnNames"></param>
        /// <returns>
        /// The select columns
        /// </returns>
        private string CreateSelectExpression(ICollection<string> columnNames)
        {
            // No columns means all columns.
            if (columnNames == null || columnNames.Count == 0)
            {
                return " * ";
            }

            var returnValue = new StringBuilder(2000);

            foreach (string columnName in columnNames)
            {
                if (returnValue.Length > 0)
                {
                    returnValue.Append(" , ");
                }

                // Each name is wrapped with the column prefix and suffix and joined with " , ".
                returnValue.Append(Database.WrapItemInPrefixSuffix(columnName, false));
            }

            return returnValue.ToString();
        }

        /// <summary>
        /// Create a SELECT statement string from the given columns
        /// </summary>
        /// <param name="columnValues"></param>
        /// <returns>
        /// The SELECT statement with columns
        /// </returns>
        private string CreateSelectExpression(ICollection<KeyValuePair<string, object>> columnValues)
        {
            if (columnValues == null || columnValues.Count == 0)
            {
                return " * ";
            }

            var returnValue = new StringBuilder(2000);

            foreach (KeyValuePair<string, object> column in columnValues)
            {
                if (returnValue.Length > 0)
                {
                    returnValue.Append(" , ");
                }

                returnValue.Append(Database.WrapItemInPrefixSuffix(column.Key, false));
            }

            return returnValue.ToString();
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="columnCollection"></param>
        /// <returns>
        /// The parameter list
        /// </returns>
        private string CreateInsertExpression(DbCommand command,
            IEnumerable<KeyValuePair<string, object>> columnCollection)
        {
            var retVal = new StringBuilder(2000);
            var namesIndex = new Dictionary<string, int>();

            foreach (KeyValuePair<string, object> item in columnCollection)
            {
                if (retVal.Length > 0)
                {
                    retVal.Append(", ");
                }

                retVal.Append(GetParameterName(command, true, item, namesIndex));
            }

            return retVal.ToString();
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="columnCollection"></param>
        /// <returns>
        /// The parameter list
        /// </returns>
        private string CreateUpdateExpression(DbCommand command,
            IEnumerable<KeyValuePair<string, object>> columnCollection)
        {
            var retVal = new StringBuilder(2000);
            var paramsIndex = new Dictionary<string, int>();

            foreach (KeyValuePair<string, object> pair in columnCollection)
            {
                if (retVal.Length > 0)
                {
                    retVal.Append(", ");
                }

                string columnName = pair.Key.ToLower();
                string columnWrapped = Database.WrapItemInPrefixSuffix(columnName, false);
                retVal.Append(columnWrapped + " = ");

                retVal.Append(GetParameterName(command, true, pair, paramsIndex));
            }

            return retVal.ToString();
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="isExpression"></param>
        /// <param name="columnItem"></param>
        /// <param name="parameterCounts"></param>
        /// <returns>
        /// The parameter name
        /// </returns>
        private string GetParameterName(DbCommand command, bool isExpression,
            KeyValuePair<string, object> columnItem, IDictionary<string, int> parameterCounts)
        {
            string parameterName;
            // Spaces are removed from the name used for the parameter only. The column itself is
            // still wrapped with its original name elsewhere.
            string columnName = columnItem.Key.ToLower().Replace(" ", "");

            if (parameterCounts.ContainsKey(columnName))
            {
                parameterCounts[columnName]++;
            }
            else
            {
                parameterCounts.Add(columnName, 1);
            }

            // Pass the name of the data provider we are using

            if (isExpression)
            {
                // The provider is chosen by the runtime type name of the command, so a provider
                // whose command class has another name falls to the default branch.
                switch (command.GetType().Name)
                {
                    case "SqlCommand":
                    case "MySqlCommand":
                        parameterName = "@" + columnName + parameterCounts[columnName];
                        break;
                    case "OracleCommand":
                        parameterName = ":" + columnName + parameterCounts[columnName];
                        break;
                    default:
                        parameterName = "?";
                        break;
                }
            }
            else
            {
                switch (command.GetType().Name)
                {
                    case "OdbcCommand":
                        // ODBC parameters are named p1, p2 and so on by their position in the
                        // collection, not by column.
                        parameterName = "p" + (command.Parameters.Count + 1);
                        break;
                    case "SqlCommand":
                    case "MySqlCommand":
                    case "OleDbCommand":
                        parameterName = "@" + columnName + parameterCounts[columnName];
                        break;
                    default:
                        parameterName = columnName + parameterCounts[columnName];
                        break;
                }
            }

            return parameterName;
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="columnCollection"></param>
        private void AddInsertUpdateParameters(DbCommand command,
            IEnumerable<KeyValuePair<string, object>> columnCollection)
        {
            var parameterCounts = new Dictionary<string, int>();

            //// Check if command already has parameters declared

            bool parametersInitialized = command.Parameters.Count > 0;

            // Loop through columnCollection, getting each column name and checking
            // if a parameter exists at that index, add parameter if it doesnt
            // create parameter name based on column name and provider type

            int parameterIndex = 0;

            foreach (KeyValuePair<string, object> pair in columnCollection)
            {
                DbParameter parameter;

                if (!parametersInitialized)
                {
                    parameter = Database.DbProviderFactory.CreateParameter();

                    if (parameter == null)
                    {
                        throw new InvalidDataException();
                    }

                    string columnName = pair.Key.ToLower();
                    parameter.SourceColumn = columnName;

                    parameter.ParameterName = GetParameterName(command, false, pair, parameterCounts);
                    command.Parameters.Add(parameter);
                }
                else
                {
                    // When the command already has parameters, only their values are replaced.
                    // This relies on the existing parameters being in the same order as
                    // columnCollection, matched by index.
                    parameter = command.Parameters[parameterIndex];
                    parameterIndex++;
                }

                // An empty string is stored as DBNull, so an empty text value is written as NULL,
                // not as an empty string.
                if (pair.Value is string && string.IsNullOrEmpty(pair.Value.ToString()))
                {
                    //// Prior to .Net 4.0, you cannot set a null string to a column that allows for null values.
                    //// For some database providers, if you try to assign a string.empty value to a column
                    //// that allows for null values, it will throw a ArgumentNullException.
                    //// Setting a null string equal to a DBNull.Value will insert/update the value as null into
                    //// the field's value.

                    parameter.Value = DBNull.Value;
                }
                else
                {
                    parameter.Value = pair.Value ?? DBNull.Value;
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="command"></param>
        /// <param name="filterCollection"></param>
        /// <param name="columnCollection"></param>
        private void AddFilterParameters(DbCommand command, ICollection<FilterCriteria> filterCollection,
            ICollection<KeyValuePair<string, object>> columnCollection = null)
        {
            if (filterCollection == null || filterCollection.Count == 0)
            {
                return;
            }

            // Counts are seeded from the value columns exactly as CreateFilterExpression seeds
            // them. If the two stop matching, WHERE placeholders will no longer find their
            // parameters.
            var nameIndex = new Dictionary<string, int>();

            if (columnCollection != null)
            {
                foreach (KeyValuePair<string, object> pair in columnCollection)
                {
                    string columnName = pair.Key.ToLower();

                    if (nameIndex.ContainsKey(columnName))
                    {
                        nameIndex[columnName]++;
                    }
                    else
                    {
                        nameIndex.Add(columnName, 1);
                    }
                }
            }

            var removeList = new List<FilterCriteria>();

            foreach (FilterCriteria criteria in filterCollection)
            {
                // Empty and NotEmpty have no right side and therefore no parameter. Skipping them
                // keeps the counts in step with the filter text.
                if (!ComparisonOperatorUsesParameter(criteria.CompareMethod))
                {
                    continue;
                }

                // The left value is lowercased here exactly as in CreateFilterExpression, so the
                // counts and names agree.
                string columnName = criteria.LeftValue.Value.ToString().ToLower();
                DbParameter parameter = Database.DbProviderFactory.CreateParameter();

                if (parameter == null)
                {
                    throw new InvalidDataException();
                }

                if (nameIndex.ContainsKey(columnName))
                {
                    nameIndex[columnName]++;
                }
                else
                {
                    nameIndex.Add(columnName, 1);
                }

                parameter.SourceColumn = columnName;

                switch (command.GetType().Name)
                {
                    case "OdbcCommand":
                        parameter.ParameterName = "p" + (command.Parameters.Count + 1);
                        break;
                    case "SqlCommand":
                    case "MySqlCommand":
                    case "OleDbCommand":
                        parameter.ParameterName = "@" + columnName + nameIndex[columnName];

                        if (IgnoreParameterDbType)
                        {
                            break;
                        }

                        // The schema lookup uses the lowercased column name. A name missing from
                        // SchemaColumns throws KeyNotFoundException unless IgnoreParameterDbType
                        // is set.
                        parameter.DbType = SchemaColumns[columnName].DbType;
                        break;
                    case "OracleCommand":
                        // For Oracle the source column is uppercased, while the parameter name
                        // stays lowercase to match the filter text.
                        parameter.SourceColumn = columnName.ToUpper();
                        parameter.ParameterName = ":" + columnName + nameIndex[columnName];

                        if (IgnoreParameterDbType)
                        {
                            break;
                        }

                        parameter.DbType = SchemaColumns[columnName].DbType;
                        break;
                    default:
                        parameter.ParameterName = columnName + nameIndex[columnName];

                        if (!IgnoreParameterDbType)
                        {
                            parameter.DbType = SchemaColumns[columnName].DbType;
                        }

                        break;
                }

                // For the LIKE family the value carries its wildcards: Contains "abc" becomes
                // "%abc%", StartsWith "abc%" and EndsWith "%abc". All other methods pass the value
                // through unchanged.
                parameter.Value = WrapParameterValueWithWildcards(criteria);

                // A criterion whose value is null gets no parameter. It is collected for removal
                // from the caller's collection, so that collection must be writable. A filter
                // expression built afterwards from the same collection will leave that criterion
                // out.
                if (parameter.Value != null)
                {
                    command.Parameters.Add(parameter);
                }
                else
                {
                    removeList.Add(criteria);
                    nameIndex[columnName]--;
                }
            }

            // Removal happens after the loop because the collection cannot be changed while it is
            // being enumerated.
            foreach (FilterCriteria filter in removeList)
            {
                filterCollection.Remove(filter);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="orderCollection"></param>
        /// <returns>
        /// The order by clause
        /// </returns>
        private string CreateOrderExpression(ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            if (orderCollection == null || orderCollection.Count == 0)
            {
                return string.Empty;
            }

            var retVal = new StringBuilder(2000);

            foreach (KeyValuePair<string, bool> pair in orderCollection)
            {
                if (retVal.Length > 0)
                {
                    retVal.Append(", ");
                }

                // A value of true sorts ascending; false sorts descending.
                string sortAscending = pair.Value ? " ASC " : " DESC ";
                retVal.Append(Database.WrapItemInPrefixSuffix(pair.Key, false) + sortAscending);
            }

            return retVal.ToString();
        }

        #endregion Private Methods
    }
}
