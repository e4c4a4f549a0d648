namespace Dalladex.Database.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using SyneRa.Exceptions;
    using Dalladex.Database.Properties;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Provides helper methods to <see cref="Database" />.
    /// </summary>
    public static class DatabaseExtension
    {
        /// <summary>
        /// The prefix for DATATABLE filter column accounting for spaces.
        /// </summary>
        private const string TableQuotePrefix = "[";

        /// <summary>
        /// The suffix for DATATABLE filter column accounting for spaces.
        /// </summary>
        private const string TableQuoteSuffix = "]";

        /// <summary>
        /// The prefix for MSACCESS tables with column names that have spaces.
        /// </summary>
        private const string MsAccessQuotePrefix = "[";

        /// <summary>
        /// The suffix for MSACCESS tables with column names that have spaces.
        /// </summary>
        private const string MsAccessQuoteSuffix = "]";

        /// <summary>
        /// The prefix for SQLSERVER tables with column names that have spaces.
        /// </summary>
        private const string MsSqlQuotePrefix = "[";

        /// <summary>
        /// The suffix for SQLSERVER tables with column names that have spaces.
        /// </summary>
        private const string MsSqlQuoteSuffix = "]";

        /// <summary>
        /// The prefix for ORACLE tables with column names that have spaces.
        /// </summary>
        private const string OracleQuotePrefix = "\"";

        /// <summary>
        /// The suffix for ORACLE tables with column names that have spaces.
        /// </summary>
        private const string OracleQuoteSuffix = "\"";

        /// <summary>
        /// The prefix for MYSQL columns with column names that have spaces.
        /// </summary>
        private const string MySqlQuotePrefix = "`";

        /// <summary>
        /// The suffix for MYSQL columns with column names that have spaces.
        /// </summary>
        private const string MySqlQuoteSuffix = "`";

        /// <summary>
        /// The prefix for SQLITE columns with column names that have spaces.
        /// </summary>
        private const string SqliteQuotePrefix = "[";

        /// <summary>
        /// The suffix for SQLITE columns with column names that have spaces.
        /// </summary>
        private const string SqliteQuoteSuffix = "]";

        /// <summary>
        /// This method reads table schema information for the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// Returns Dictionary of <see cref="DalladexSchemaTable" />s found.
        /// </returns>
        public static Dictionary<string, DalladexSchemaTable> ReadSchemaTables(this Database database)
        {
            // Passes a null database name, so the connection stays on whatever database the
            // connection string opens.
            return ReadSchemaTables(database, null);
        }

        /// <summary>
        /// This method reads table schema information for the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="databaseName">The database name to switch to.</param>
        /// <returns>
        /// Returns Dictionary of <see cref="DalladexSchemaTable" />s found.
        /// </returns>
        /// <exception cref="System.IO.InvalidDataException">
        /// Invalid data.
        /// </exception>
        public static Dictionary<string, DalladexSchemaTable> ReadSchemaTables(this Database database, string databaseName)
        {
            using (var connection = database.CreateConnection())
            {
                connection.Open();

                // The switch happens only when a name is given and differs by exact,
                // case-sensitive comparison from the current database, so a name that differs only
                // in case still triggers ChangeDatabase.
                if (!string.IsNullOrEmpty(databaseName) &&
                    !connection.Database.Equals(databaseName, StringComparison.InvariantCulture))
                {
                    connection.ChangeDatabase(databaseName);
                }

                // The "Table" filter applies only where GetTableRestrictions writes it; for Oracle
                // it is replaced by "User", and for MySQL and MySQL over ODBC no restriction is
                // set at all.
                var restrictions = GetTableRestrictions(database, @"Table");
                var schema = GetTableSchema(database, connection, restrictions);

                // The schema table is already filled in memory, so the connection can close before
                // the rows are read.
                connection.Close();

                if (schema == null)
                {
                    throw new InvalidDataException();
                }

                var dataTypeColumnName = GetTableDataTypeColumnName(database);

                var dictionarySchemaColumns = new Dictionary<string, DalladexSchemaTable>();
                foreach (DataRow row in schema.Rows)
                {
                    try
                    {
                        var schemaTable = new DalladexSchemaTable
                        {
                            TableName = row["TABLE_NAME"].ToString(),
                            TableType = row[dataTypeColumnName].ToString()
                        };

                        // The same key is copied into every table entry, and it is taken from the
                        // schema result itself, not from each table. In practice this is usually
                        // empty; use GetPrimaryKeys for the real keys of a table.
                        if (schema.PrimaryKey.Length > 0)
                        {
                            schemaTable.PrimaryKey = schema.PrimaryKey[0].ColumnName;
                        }

                        // Duplicate table names, for example the same name under two owners, keep
                        // only the first row that appears.
                        if (dictionarySchemaColumns.ContainsKey(schemaTable.TableName))
                        {
                            continue;
                        }

                        dictionarySchemaColumns.Add(schemaTable.TableName, schemaTable);
                    }
                    catch (Exception exception)
                    {
                        // A bad row is handed to the exception handler and the loop goes on, so
                        // one row with a missing column does not stop the rest. Any rethrow
                        // depends on how HandleException is set up.
                        exception.HandleException();
                    }
                }

                return dictionarySchemaColumns;
            }
        }

        /// <summary>
        /// This method reads column schema information for the <paramref name="tableName" /> within the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="dbType">The database type.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="databaseName">The database name to switch to.</param>
        /// <returns>
        /// Returns Dictionary of <see cref="DalladexSchemaColumn" />s found within <paramref name="tableName" />.
        /// </returns>
        public static Dictionary<string, DalladexSchemaColumn> ReadSchemaColumns(this Database database, DatabaseType dbType, string tableName, string databaseName)
        {
            // Column names are lower-cased by default, so callers must look up dictionary keys in
            // lower case.
            return ReadSchemaColumns(database, dbType, tableName, databaseName, true);
        }

        /// <summary>
        /// This method reads column schema information for the <paramref name="tableName" /> within the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="dbType">The database type.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="databaseName">The database name to switch to.</param>
        /// <param name="forceColumnNameToLowerCase">Forces column names to lower case.</param>
        /// <returns>
        /// Returns List of <see cref="DalladexSchemaColumn" />s found within <paramref name="tableName" />.
        /// </returns>
        public static Dictionary<string, DalladexSchemaColumn> ReadSchemaColumns(this Database database, DatabaseType dbType, string tableName, string databaseName, bool forceColumnNameToLowerCase)
        {
            // Text files go through OLE DB and an empty query, because the "Columns" schema
            // collection does not describe their fields.
            if (dbType == DatabaseType.TextFile)
            {
                return ReadTextFileSchemaColumns(database, tableName, databaseName, forceColumnNameToLowerCase);
            }

            return ReadSchemaColumns(database, tableName, databaseName, forceColumnNameToLowerCase);
        }

        /// <summary>
        /// This method reads column schema information for the <paramref name="tableName" /> within the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="databaseName">The database name to switch to.</param>
        /// <returns>
        /// Returns Dictionary of <see cref="DalladexSchemaColumn" />s found within <paramref name="tableName" />.
        /// </returns>
        public static Dictionary<string, DalladexSchemaColumn> ReadSchemaColumns(this Database database, string tableName, string databaseName)
        {
            return ReadSchemaColumns(database, tableName, databaseName, true);
        }

        /// <summary>
        /// This method reads column schema information for the <paramref name="tableName" /> within the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="databaseName">The database name to switch to.</param>
        /// <param name="forceColumnNameToLowerCase">Forces column names to lower case.</param>
        /// <returns>
        /// Returns Dictionary of <see cref="DalladexSchemaColumn" />s found within <paramref name="tableName" />.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// Unsupported provider Data Type
        /// </exception>
        /// <exception cref="System.IO.InvalidDataException">
        /// Invalid data.
        /// </exception>
        public static Dictionary<string, DalladexSchemaColumn> ReadSchemaColumns(this Database database, string tableName, string databaseName, bool forceColumnNameToLowerCase)
        {
            try
            {
                using (var connection = database.CreateConnection())
                {
                    connection.Open();

                    if (!string.IsNullOrEmpty(databaseName) &&
                        !connection.Database.Equals(databaseName, StringComparison.InvariantCulture))
                    {
                        connection.ChangeDatabase(databaseName);
                    }

                    var restrictions = GetColumnRestrictions(database, tableName);
                    // The restriction array lines up its positions with the provider's "Columns"
                    // collection. Oracle uses three slots with the table in slot 1; the others use
                    // four with the table in slot 2.
                    var schema = connection.GetSchema("Columns", restrictions);

                    connection.Close();

                    if (schema == null)
                    {
                        throw new InvalidDataException();
                    }

                    var dataTypeColumnName = GetColumnDataTypeColumnName(database);

                    var dictionarySchemaColumns = new Dictionary<string, DalladexSchemaColumn>();
                    foreach (DataRow row in schema.Rows)
                    {
                        var providerDataType = row[dataTypeColumnName].ToString();
                        // ToLower uses the current culture. Two columns whose names differ only in
                        // case become the same key, and Add below then throws.
                        var columnName = forceColumnNameToLowerCase ? row["COLUMN_NAME"].ToString().ToLower() : row["COLUMN_NAME"].ToString();
                        long fieldLength = 0;

                        // The size column name depends only on the provider, yet it is looked up
                        // again for every row.
                        var columnSize = GetColumnSizeIdentifier(database);

                        // Size is blank (DBNull) for types that have no length, such as integers.
                        // Those keep FieldSize 0 instead of failing in Convert.
                        if (!string.IsNullOrEmpty(row[columnSize].ToString()))
                        {
                            fieldLength = Convert.ToInt64(row[columnSize].ToString());
                        }

                        var schemaColumn = new DalladexSchemaColumn()
                        {
                            ColumnName = columnName,
                            ProviderDataType = providerDataType.ToLower(),
                            DbType = ProviderDataTypeToDbType(database, providerDataType),
                            FieldSize = fieldLength
                        };

                        dictionarySchemaColumns.Add(schemaColumn.ColumnName, schemaColumn);
                    }

                    return dictionarySchemaColumns;
                }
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
                var innerException = new DalladexException(exception);

                // Dalladex custom properties
                innerException.CollectDbExceptionInfo(database);
                innerException.AddExtendedProperty("tableName", tableName);
                innerException.AddExtendedProperty("forceColumnNameToLowerCase", forceColumnNameToLowerCase.ToString(CultureInfo.InvariantCulture));

                // When the handler does not ask for a rethrow, the caller gets null, not an empty
                // dictionary.
                if (innerException.HandleException())
                {
                    // A bare throw rethrows the original exception, not the wrapped
                    // DalladexException.
                    throw;
                }

                return null;
            }
        }
        /// <summary>
        /// This method reads table schema information for the <paramref name="tableName" /> within the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="databaseName">The database name to switch to.</param>
        /// <returns>
        /// Returns list of primary keys found within <paramref name="tableName" />.
        /// </returns>
        public static List<string> GetPrimaryKeys(this Database database, string tableName, string databaseName)
        {
            var primaryKeys = new List<string>();

            // This changes the adapter returned by GetDataAdapter. It has no effect on the reader
            // below, which requests key info through its CommandBehavior flags.
            database.GetDataAdapter().MissingSchemaAction = MissingSchemaAction.AddWithKey;

            using (var connection = database.CreateConnection())
            {
                connection.Open();

                if (!string.IsNullOrEmpty(databaseName) &&
                    !connection.Database.Equals(databaseName, StringComparison.InvariantCulture))
                {
                    connection.ChangeDatabase(databaseName);
                }

                var command = connection.CreateCommand();

                command.CommandType = CommandType.Text;
                // The table name is quoted and upper-cased by WrapItemInPrefixSuffix. On servers
                // with case-sensitive quoted names, a table not stored in upper case will not be
                // found.
                command.CommandText = "SELECT * FROM " + WrapItemInPrefixSuffix(database, tableName);

                // SchemaOnly returns column metadata without running the query for rows. KeyInfo
                // is what fills the IsKey column read below.
                var dataTable = command.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo).GetSchemaTable();

                // The reader is not disposed here; closing the connection is what ends it.
                connection.Close();

                if (dataTable == null)
                {
                    return primaryKeys;
                }

                foreach (DataRow column in dataTable.Rows)
                {
                    // The cast assumes IsKey is never DBNull. A provider that leaves it null for
                    // some columns would throw InvalidCastException here.
                    if ((bool)column["IsKey"])
                    {
                        primaryKeys.Add(column["ColumnName"].ToString());
                    }
                }
            }

            return primaryKeys;
        }

        /// <summary>
        /// This method gets the display string representing the database type.
        /// </summary>
        /// <param name="dbType">The database type.</param>
        /// <returns>
        /// Returns the display string representing the database type.
        /// </returns>
        public static string GetDisplayStringForDbType(DbType dbType)
        {
            // Signed integer types share one label and unsigned types plus Byte share another, so
            // the display cannot tell sizes apart. Any DbType not listed, such as UInt64 or
            // AnsiString, is covered here; unlisted ones fall to "Unknown".
            switch (dbType)
            {
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                case DbType.SByte:
                    return Resources.DatabaseTypeDisplayStringInteger;
                case DbType.UInt16:
                case DbType.UInt32:
                case DbType.UInt64:
                case DbType.Byte:
                    return Resources.DatabaseTypeDisplayStringUnsignedInt;
                case DbType.Double:
                    return Resources.DatabaseTypeDisplayStringDouble;
                case DbType.Single:
                    return Resources.DatabaseTypeDisplayStringSingle;
                case DbType.Decimal:
                    return Resources.DatabaseTypeDisplayStringDecimal;
                case DbType.Binary:
                case DbType.Object:
                    return Resources.DatabaseTypeDisplayStringBinary;
                case DbType.Boolean:
                    return Resources.DatabaseTypeDisplayStringBoolean;
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.String:
                case DbType.StringFixedLength:
                    return Resources.DatabaseTypeDisplayStringText;
                case DbType.DateTime:
                case DbType.DateTime2:
                    return Resources.DatabaseTypeDisplayStringDateTime;
                case DbType.DateTimeOffset:
                    return Resources.DatabaseTypeDisplayStringDateOffset;
                case DbType.Guid:
                    return Resources.DatabaseTypeDisplayStringGuid;
                case DbType.Currency:
                    return Resources.DatabaseTypeDisplayStringCurrency;
                case DbType.Date:
                    return Resources.DatabaseTypeDisplayStringDate;
                case DbType.Time:
                    return Resources.DatabaseTypeDisplayStringTime;
                case DbType.Xml:
                    return Resources.DatabaseTypeDisplayStringXml;
                case DbType.VarNumeric:
                    return Resources.DatabaseTypeDisplayStringNumber;
                default:
                    return Resources.DatabaseTypeDisplayStringUnknown;
            }
        }

        /// <summary>
        /// Wraps the specified item with a quote prefix and suffix.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="item">The item to wrap (usually a column or table name).</param>
        /// <param name="isDataTableFilter">true, if item is a DataTable filter consisting of one or more items to wrap.</param>
        /// <returns>
        /// Returns the item wrapped with prefix and suffix.
        /// </returns>
        public static string WrapItemInPrefixSuffix(this Database database, string item, bool isDataTableFilter)
        {
            // Quotes for a DataTable filter are always square brackets whatever the provider,
            // because DataColumn expressions use that syntax.
            if (isDataTableFilter == false)
            {
                var commandBuilder = database.DbProviderFactory.CreateCommandBuilder();

                // When the provider has no command builder, the item is returned unquoted and not
                // upper-cased.
                if (commandBuilder == null)
                {
                    return item;
                }

                // Fixup quote prefix suffix needed for Access
                database.FixupQuotePrefixSuffix(commandBuilder);

                // Upper-casing means mixed-case names quoted here only match where the server
                // folds case or the name is stored in upper case.
                return commandBuilder.QuotePrefix + item.ToUpper(CultureInfo.InvariantCulture) + commandBuilder.QuoteSuffix;
            }

            // Item is upper-cased here as well. DataTable filters compare column names without
            // regard to case, so this does not affect the match.
            return TableQuotePrefix + item.ToUpper(CultureInfo.InvariantCulture) + TableQuoteSuffix;
        }

        /// <summary>
        /// Determines the type of database for the <see cref="Database" />.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// Returns the type of database for the <see cref="Database" />.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public static ProviderType GetProviderType(this Database database)
        {
            // Matching is on the factory's full type name as given by ToString. A provider factory
            // that overrides ToString, or is not listed here, throws NotSupportedException.
            var factoryName = database.DbProviderFactory.ToString();

            switch (factoryName)
            {
                case "System.Data.Odbc.OdbcFactory":
                    return ProviderType.Odbc;
                case "System.Data.OleDb.OleDbFactory":
                    return ProviderType.OleDb;
                case "System.Data.SqlClient.SqlClientFactory":
                    return ProviderType.MsSql;
                case "System.Data.OracleClient.OracleClientFactory":
                    return ProviderType.Oracle;
                case "Oracle.DataAccess.Client.OracleClientFactory":
                    return ProviderType.Oracle;
                case "System.Data.SQLite.SQLiteFactory":
                    return ProviderType.Sqlite;
                case "MySql.Data.MySqlClient.MySqlClientFactory":
                    return ProviderType.MySql;
                default:
                    throw new NotSupportedException(factoryName);
            }
        }

        /// <summary>
        /// Gets the underlying provider type from the specified <see cref="Database" />.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// The underlying provider type.
        /// </returns>
        public static ProviderType GetUnderlyingProviderTypeFromOdbc(this Database database)
        {
            // This opens a separate connection just to read DataSourceInformation, each time it is
            // called. Restriction building and type mapping for ODBC can call it several times per
            // operation.
            return GetUnderlyingProviderTypeFromOdbc(database.GetDataSourceInformation().DataSourceProductName);
        }

        /// <summary>
        /// Gets the underlying provider type from the specified <see cref="Database" />.
        /// </summary>
        /// <param name="dataSourceProductName">The ODBC data source product name.</param>
        /// <returns>
        /// The underlying provider type.
        /// </returns>
        private static ProviderType GetUnderlyingProviderTypeFromOdbc(string dataSourceProductName)
        {
            // The product name must match exactly, including case. Any other driver gives Unknown,
            // which GetOdbcType then rejects.
            switch (dataSourceProductName)
            {
                case "Microsoft SQL Server":
                    return ProviderType.MsSql;
                case "Oracle":
                    return ProviderType.Oracle;
                case "MySQL":
                    return ProviderType.MySql;
                default:
                    return ProviderType.Unknown;
            }
        }

        /// <summary>
        /// Gets the underlying provider type from the specified <see cref="Database" />.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// The underlying provider type.
        /// </returns>
        public static ProviderType GetUnderlyingProviderTypeFromOleDb(this Database database)
        {
            return GetUnderlyingProviderTypeFromOleDb(database.ConnectionString);
        }

        /// <summary>
        /// Gets the underlying provider type from the specified connectionString.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>
        /// The underlying provider type.
        /// </returns>
        public static ProviderType GetUnderlyingProviderTypeFromOleDb(this string connectionString)
        {
            // Checks run in order and the first match wins. A string containing "sqlncli" is
            // classed as SQL Server even if "oracle" also appears, for example in a path.
            if (connectionString.ToLower().Contains("sqlncli"))
            {
                return ProviderType.MsSql;
            }

            if ((connectionString.ToLower().Contains(".jet.")) || (connectionString.ToLower().Contains(".ace.")))
            {
                return ProviderType.MsAccess;
            }

            // Both tests ignore case, so "MSDAORA.1" and "OraOLEDB.Oracle" are both caught.
            if ((connectionString.ToLower().Contains("msdaora")) || (connectionString.ToLower().Contains("oracle")))
            {
                return ProviderType.Oracle;
            }

            if (connectionString.ToLower().Contains("mysql"))
            {
                return ProviderType.MySql;
            }

            return ProviderType.Unknown;
        }

        /// <summary>
        /// Parses out the server name from a connectionString.
        /// </summary>
        /// <param name="connectionString">The provider connection string.</param>
        /// <returns>
        /// Returns provider server name or an empty string.
        /// </returns>
        public static string GetServerName(string connectionString)
        {
            // The first two patterns accept only a server whose instance name is "Dalladex" and
            // return the host without "\Dalladex". For example, "Data Source=srv1\Dalladex;" gives
            // "srv1".
            var match = Regex.Match(connectionString, @"(?<=Data Source=)(.*?)(?=\\Dalladex;)", RegexOptions.IgnoreCase);

            if (match.Success)
            {
                return match.ToString();
            }

            match = Regex.Match(connectionString, @"(?<=Server=)(.*?)(?=\\Dalladex;)", RegexOptions.IgnoreCase);

            if (match.Success)
            {
                return match.ToString();
            }

            // This covers Oracle descriptors such as "(HOST=dbhost)(PORT=1521)", which give
            // "dbhost". It is checked before the plain "Data Source=" pattern, because that one
            // would otherwise return the whole descriptor up to the first ";".
            match = Regex.Match(connectionString, @"(?<=HOST=)(.*?)(?=\))", RegexOptions.IgnoreCase);

            if (match.Success)
            {
                return match.ToString();
            }

            // These last patterns need a ";" after the value, so a Data Source or Server entry
            // placed last with no trailing semicolon is not found.
            match = Regex.Match(connectionString, @"(?<=Data Source=)(.*?)(?=;)", RegexOptions.IgnoreCase);

            if (match.Success)
            {
                return match.ToString();
            }

            match = Regex.Match(connectionString, @"(?<=server=)(.*?)(?=;)", RegexOptions.IgnoreCase);

            if (match.Success)
            {
                return match.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses out the username name from a connectionString.
        /// </summary>
        /// <param name="connectionString">The provider connection string.</param>
        /// <returns>
        /// Returns provider username or an empty string.
        /// </returns>
        public static string GetUser(string connectionString)
        {
            // User name and owner are the same value. GetOwner's pattern gives the rules for which
            // keys are recognised.
            return GetOwner(connectionString);
        }

        /// <summary>
        /// Parses out the password from a connectionString.
        /// </summary>
        /// <param name="connectionString">The provider connection string.</param>
        /// <returns>
        /// Returns provider password or an empty string.
        /// </returns>
        public static string GetPassword(string connectionString)
        {
            // The optional groups let one pattern match "Password=", "PWD=", "pwd=" and other
            // mixed-case or shortened forms. After the "=", the match runs to the next ";" or the
            // end of the line.
            var match = Regex.Match(connectionString, @"(?i)P(?:asswor)?W?D?w?d=(?:[^\r\n;])+");

            var pwd = string.Empty;
            if (match.Success)
            {
                // The key is removed in any letter case.
                pwd = Regex.Replace(match.ToString(), @"(?i)^P(?:asswor)?W?D?w?d=", string.Empty);
                pwd = pwd.Replace("PWD=", string.Empty);
                pwd = pwd.Replace("pwd=", string.Empty);
                pwd = pwd.Replace(";", string.Empty);
            }

            return pwd.Trim();
        }

        /// <summary>
        /// Wraps the specified item with a quote prefix and suffix.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="item">The item to wrap (usually a column or table name).</param>
        /// <returns>
        /// Returns the item wrapped with prefix and suffix.
        /// </returns>
        public static string WrapItemInPrefixSuffix(this Database database, string item)
        {
            return WrapItemInPrefixSuffix(database, item, false);
        }

        /// <summary>
        /// Fixup both QuotePrefix and QuoteSuffix properties depending on the provider type.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="commandBuilder">The instance of <see cref="DbCommandBuilder" />.</param>
        public static void FixupQuotePrefixSuffix(this Database database, DbCommandBuilder commandBuilder)
        {
            // The builder's own quotes are kept when the provider already supplied both. Otherwise
            // both are replaced together, even if only one was missing.
            if ((string.IsNullOrEmpty(commandBuilder.QuotePrefix)) || (string.IsNullOrEmpty(commandBuilder.QuoteSuffix)))
            {
                var providerType = database.GetProviderType();

                // Fix up quote prefix and suffix when needed
                switch (providerType)
                {
                    case ProviderType.Odbc:
                        // ODBC and OLE DB builders are set from the server found behind them. An
                        // Unknown server leaves both quotes empty, so items are wrapped in
                        // nothing.
                        SetQuotePrefixSuffix(database.GetUnderlyingProviderTypeFromOdbc(), commandBuilder);
                        break;
                    case ProviderType.OleDb:
                        SetQuotePrefixSuffix(database.GetUnderlyingProviderTypeFromOleDb(), commandBuilder);
                        break;
                    default:
                        SetQuotePrefixSuffix(providerType, commandBuilder);
                        break;
                }
            }
        }

        /// <summary>
        /// Converts the specified database type to the SQLITE equivalent.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="fieldType">Type of the field.</param>
        /// <returns>
        /// Returns the SQLITE equivalent for the specified database type.
        /// </returns>
        public static string ConvertDbTypeToSqliteDbType(this Database database, Type fieldType)
        {
            // Matching is on the short CLR type name. Every other type is stored as TEXT. "Binary"
            // is not a CLR type name and matches only a type that happens to be named that.
            switch (fieldType.Name)
            {
                case "Int32":
                case "Int64":
                case "Boolean":
                    return "INTEGER";
                case "Double":
                    return "REAL";
                case "DateTime":
                    return "DATETIME";
                case "Binary":
                case "Byte[]":
                    return "BLOB";
                default:
                    return "TEXT";
            }
        }

        /// <summary>
        /// Sets the quote prefix and suffix to the specified <see cref="DbCommandBuilder" />.
        /// </summary>
        /// <param name="providerType">Type of the provider.</param>
        /// <param name="commandBuilder">The instance of <see cref="DbCommandBuilder" />.</param>
        private static void SetQuotePrefixSuffix(ProviderType providerType, DbCommandBuilder commandBuilder)
        {
            // Providers not listed here, such as Unknown, Odbc and OleDb, leave the builder's
            // quotes unchanged.
            switch (providerType)
            {
                case ProviderType.MsAccess:
                    commandBuilder.QuotePrefix = MsAccessQuotePrefix;
                    commandBuilder.QuoteSuffix = MsAccessQuoteSuffix;
                    break;
                case ProviderType.MsSql:
                    commandBuilder.QuotePrefix = MsSqlQuotePrefix;
                    commandBuilder.QuoteSuffix = MsSqlQuoteSuffix;
                    break;
                case ProviderType.Oracle:
                    commandBuilder.QuotePrefix = OracleQuotePrefix;
                    commandBuilder.QuoteSuffix = OracleQuoteSuffix;
                    break;
                case ProviderType.MySql:
                    commandBuilder.QuotePrefix = MySqlQuotePrefix;
                    commandBuilder.QuoteSuffix = MySqlQuoteSuffix;
                    break;
                case ProviderType.Sqlite:
                    commandBuilder.QuotePrefix = SqliteQuotePrefix;
                    commandBuilder.QuoteSuffix = SqliteQuoteSuffix;
                    break;
            }
        }

        /// <summary>
        /// This method reads provider information for the specified <see cref="Database" />.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// The Data Source Information.
        /// </returns>
        private static DataSourceInformation GetDataSourceInformation(this Database database)
        {
            return new DataSourceInformation(database.GetUnderlyingProviderInfo());
        }

        /// <summary>
        /// This method maps provider data type to a DbType.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="providerDataType">Type of the provider data.</param>
        /// <returns>
        /// Returns a DbType.
        /// </returns>
        /// <remarks>
        /// Unsupported provider data types are mapped to the DbType <see cref="DbType.String"/>.
        /// </remarks>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        private static DbType ProviderDataTypeToDbType(this Database database, string providerDataType)
        {
            // Failures other than NotSupportedException fall back to DbType.String, unless the
            // handler asks for a rethrow. A bad OLE DB type code therefore becomes String, not an
            // error.
            try
            {
                switch (database.GetProviderType())
                {
                    case ProviderType.OleDb:
                        return GetOleDbType(providerDataType);
                    case ProviderType.Odbc:
                        return database.GetOdbcType(providerDataType);
                    case ProviderType.Oracle:
                        return GetOracleDbType(providerDataType);
                    case ProviderType.MsSql:
                        return GetMsSqlDbType(providerDataType);
                    case ProviderType.MySql:
                        return GetMySqlDbType(providerDataType);
                    case ProviderType.Sqlite:
                        return GetSqliteDbType(providerDataType);
                    default:
                        throw new NotSupportedException(database.GetProviderType().ToString());
                }
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                var innerException = new DalladexException(exception);

                // Dalladex custom properties
                innerException.CollectDbExceptionInfo(database);
                innerException.AddExtendedProperty("providerDataType", providerDataType);

                if (innerException.HandleException())
                {
                    throw;
                }

                return DbType.String;
            }
        }

        /// <summary>
        /// This method gets the table data type column name from the database.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// Returns the table data type column name as a string.
        /// </returns>
        private static string GetTableDataTypeColumnName(this Database database)
        {
            string dataTypeColumnName;

            // The Oracle schema collection names its type column "TYPE"; other providers follow
            // "TABLE_TYPE". ODBC to Oracle still uses TABLE_TYPE here, matching
            // GetOdbcTableSchema.
            switch (database.GetProviderType())
            {
                case ProviderType.Oracle:
                    dataTypeColumnName = "TYPE";
                    break;
                default:
                    dataTypeColumnName = "TABLE_TYPE";
                    break;
            }

            return dataTypeColumnName;
        }

        /// <summary>
        /// This method gets the column data type column name from the database.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// Returns the column data type column name as a string.
        /// </returns>
        private static string GetColumnDataTypeColumnName(this Database database)
        {
            string dataTypeColumnName;

            // This must name the column that holds the type name in the "Columns" collection. For
            // OLE DB, DATA_TYPE holds a numeric OleDbType code, which GetOleDbType converts.
            switch (database.GetProviderType())
            {
                case ProviderType.Oracle:
                    dataTypeColumnName = "DATATYPE";
                    break;
                case ProviderType.Odbc:
                    dataTypeColumnName = "TYPE_NAME";
                    break;
                default:
                    dataTypeColumnName = "DATA_TYPE";
                    break;
            }

            return dataTypeColumnName;
        }

        /// <summary>
        /// This method gets the column size identifier from the database.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// Returns the column size identifier as a string.
        /// </returns>
        private static string GetColumnSizeIdentifier(this Database database)
        {
            string columnSizeIdentifier;

            // Oracle gives "LENGTH" and ODBC gives "COLUMN_SIZE". The default
            // "CHARACTER_MAXIMUM_LENGTH" is filled only for character columns, so other types end
            // up with size 0.
            switch (database.GetProviderType())
            {
                case ProviderType.Oracle:
                    columnSizeIdentifier = "LENGTH";
                    break;
                case ProviderType.Odbc:
                    columnSizeIdentifier = "COLUMN_SIZE";
                    break;
                default:
                    columnSizeIdentifier = "CHARACTER_MAXIMUM_LENGTH";
                    break;
            }

            return columnSizeIdentifier;
        }

        /// <summary>
        /// This is an overloaded method that generates a String array of Table restrictions. It requires that you specify a
        /// target Database.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="tableType">The type of the table.</param>
        /// <returns>Returns a String array of Table restrictions.</returns>
        public static string[] GetTableRestrictions(this Database database, string tableType)
        {
            // The slots follow the common Tables layout: 0 catalog, 1 owner/schema, 2 table name,
            // 3 table type. A null slot means no filter.
            var restrictions = new string[4];

            var providerType = database.GetProviderType();
            var connectionString = database.ConnectionString;

            switch (providerType)
            {
                case ProviderType.Odbc:
                    switch (database.GetUnderlyingProviderTypeFromOdbc())
                    {
                        case ProviderType.MySql:
                            // For MySQL, no table-type filter is set, so views come back along
                            // with tables.
                            break;
                        case ProviderType.Oracle:
                            // Oracle stores unquoted owner and type names in upper case, so filter
                            // values are upper-cased to match. The user name from the connection
                            // string becomes the owner, limiting results to that user's objects.
                            restrictions[1] = GetOwner(connectionString).ToUpper();
                            restrictions[3] = tableType.ToUpper();
                            break;
                        default:
                            restrictions[3] = tableType;
                            break;
                    }
                    break;
                case ProviderType.OleDb:
                    var underlyingProvider = database.GetUnderlyingProviderTypeFromOleDb();
                    switch (underlyingProvider)
                    {
                        case ProviderType.Oracle:
                            restrictions[1] = GetOwner(connectionString).ToUpper();
                            restrictions[3] = tableType.ToUpper();
                            break;
                        default:
                            restrictions[3] = tableType;
                            break;
                    }
                    break;
                case ProviderType.Oracle:
                    restrictions[1] = GetOwner(connectionString).ToUpper();
                    // For the Oracle client the type slot is "User" rather than the tableType
                    // passed in. It is used only by GetSchemaTables, which compares it with the
                    // TYPE column.
                    restrictions[3] = @"User";
                    break;
                case ProviderType.MySql:
                    // For MySQL, no restrictions are set; the "Tables" collection is read
                    // unfiltered.
                    break;
                default:
                    restrictions[3] = tableType;
                    break;
            }

            return restrictions;
        }

        /// <summary>
        /// This is an overloaded method that generates a string array of column restrictions. It requires that you specify a
        /// target Database.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="tableName">The name of a table to query columns.</param>
        /// <returns>Returns a String array of column restrictions.</returns>
        public static string[] GetColumnRestrictions(this Database database, string tableName)
        {
            string[] restrictions;

            var providerType = database.GetProviderType();

            switch (providerType)
            {
                case ProviderType.Odbc:
                    var underlyingProvider = database.GetUnderlyingProviderTypeFromOdbc();
                    if (underlyingProvider == ProviderType.Oracle)
                    {
                        restrictions = new string[4];
                        // The Oracle table name is upper-cased because unquoted Oracle names are
                        // stored that way. A table created with a quoted mixed-case name will not
                        // be found.
                        restrictions[2] = tableName.ToUpper();
                    }
                    else
                    {
                        restrictions = new string[4];
                        restrictions[2] = tableName;
                    }
                    break;
                case ProviderType.OleDb:
                    underlyingProvider = database.GetUnderlyingProviderTypeFromOleDb();
                    if (underlyingProvider == ProviderType.Oracle)
                    {
                        restrictions = new string[4];
                        restrictions[2] = tableName.ToUpper();
                    }
                    else
                    {
                        restrictions = new string[4];
                        restrictions[2] = tableName;
                    }
                    break;
                case ProviderType.Oracle:
                    // The Oracle client's Columns collection takes three restrictions (owner,
                    // table, column), so the table goes in slot 1. Four slots would be rejected.
                    restrictions = new string[3];
                    restrictions[1] = tableName.ToUpper();
                    break;
                default:
                    restrictions = new string[4];
                    restrictions[2] = tableName;
                    break;
            }

            return restrictions;
        }

        /// <summary>
        /// This method parses the User ID from a .NET connection String.
        /// </summary>
        /// <param name="connectionString">The .NET connection string.</param>
        /// <returns>
        /// Returns the User ID from the .NET connection String.
        /// </returns>
        private static string GetOwner(string connectionString)
        {
            // A ";" is appended so a last key without a semicolon still matches. The optional
            // groups accept "User Id=", "UID=" and similar forms. The key has to end in "d=", so
            // "User=" is not matched.
            var match = Regex.Match(connectionString + ";", @"(?i)U(?:ser )?I?D?d=[^;]+;");

            var result = string.Empty;
            if (match.Success)
            {
                // The key is removed in any letter case.
                result = Regex.Replace(match.ToString(), @"(?i)^U(?:ser )?I?D?d=", string.Empty);
                result = result.Replace("User ID=", string.Empty);
                result = result.Replace("User Id=", string.Empty);
                result = result.Replace(";", string.Empty);
            }

            return result;
        }

        /// <summary>
        /// This method gets schema information for tables for the specified <see cref="Database" />.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="connection">The instance of <see cref="DbConnection" />.</param>
        /// <param name="restrictions">The restrictions.</param>
        /// <returns>
        /// Returns schema information for tables.
        /// </returns>
        public static DataTable GetTableSchema(this Database database, DbConnection connection, string[] restrictions)
        {
            DataTable table;

            string tableOwnerColumnName;
            string tableTypeColumnName;

            switch (database.GetProviderType())
            {
                case ProviderType.Odbc:
                    // For ODBC to Oracle, this returns null and sets the owner and type column
                    // names. Control then falls through to the filtering in GetSchemaTables below.
                    table = GetOdbcTableSchema(database, connection, restrictions, out tableOwnerColumnName, out tableTypeColumnName);
                    if (table != null)
                    {
                        return table;
                    }
                    break;
                case ProviderType.MsSql:
                case ProviderType.OleDb:
                    // SQL Server and OLE DB ignore the restrictions built by the caller and return
                    // every table and view.
                    return connection.GetSchema("Tables");
                case ProviderType.Oracle:
                    tableOwnerColumnName = "OWNER";
                    tableTypeColumnName = "TYPE";
                    break;
                default:
                    return connection.GetSchema("Tables", restrictions);
            }

            // Reached only for Oracle and ODBC to Oracle. Both read all tables and filter in
            // memory, because the provider restrictions do not give the owner and type match
            // needed.
            table = GetSchemaTables(connection, restrictions, tableOwnerColumnName, tableTypeColumnName);

            return table;
        }

        /// <summary>
        /// This method gets schema information for tables within a connection.
        /// </summary>
        /// <param name="connection">The instance of <see cref="DbConnection" />.</param>
        /// <param name="restrictions">The restrictions.</param>
        /// <param name="tableOwnerColumnName">Name of the table owner column.</param>
        /// <param name="tableTypeColumnName">Name of the table type column.</param>
        /// <returns>
        /// Returns the <see cref="DataTable"/> of table schema information.
        /// </returns>
        private static DataTable GetSchemaTables(DbConnection connection, string[] restrictions, string tableOwnerColumnName, string tableTypeColumnName)
        {
            var schemaTables = connection.GetSchema("Tables");
            // Clone copies the columns only, giving an empty table of the same shape to take the
            // filtered rows.
            var tables = schemaTables.Clone();

            foreach (DataRow dataRow in schemaTables.Rows)
            {
                var owner = dataRow[tableOwnerColumnName].ToString();
                var tableType = dataRow[tableTypeColumnName].ToString();

                // With no owner restriction, rows are filtered by type only. With an owner, both
                // must match exactly, case included, which is why the restrictions are
                // upper-cased.
                var hasNullRestrictionSpecified = restrictions[1] == null;
                var matchesTableType = tableType.Equals(restrictions[3]);
                var ownerMatches = owner.Equals(restrictions[1]);

                if ((hasNullRestrictionSpecified && matchesTableType) ||
                    (ownerMatches && matchesTableType && (restrictions[1] != null)))
                {
                    var row = tables.NewRow();

                    // Values are copied one by one by index. DataRow objects cannot be added to a
                    // table other than the one that owns them.
                    for (var i = 0; i < tables.Columns.Count; i++)
                    {
                        row[i] = dataRow[i];
                    }

                    tables.Rows.Add(row);
                }
            }

            return tables;
        }

        /// <summary>
        /// This method reads column schema information for the <paramref name="tableName" /> within the specified <see cref="Database" /> instance.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="databaseName">The database name to switch to.</param>
        /// <param name="forceColumnNameToLowerCase">Forces column names to lower case.</param>
        /// <returns>
        /// Returns Dictionary of <see cref="DalladexSchemaColumn" />s found within <paramref name="tableName" />.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// Unsupported provider Data Type
        /// </exception>
        /// <exception cref="System.IO.InvalidDataException">
        /// Invalid data.
        /// </exception>
        private static Dictionary<string, DalladexSchemaColumn> ReadTextFileSchemaColumns(this Database database, string tableName, string databaseName, bool forceColumnNameToLowerCase)
        {
            try
            {
                using (var connection = database.CreateConnection())
                {
                    connection.Open();

                    if (!string.IsNullOrEmpty(databaseName) &&
                        !connection.Database.Equals(databaseName, StringComparison.InvariantCulture))
                    {
                        connection.ChangeDatabase(databaseName);
                    }

                    // "WHERE (0=1)" returns no rows but still fills the column definitions. The
                    // table name is put in as it stands, with no quoting.
                    var command = "Select * FROM " + tableName + " WHERE (0=1)";
                    // The cast fails with InvalidCastException for any non-OLE DB connection. That
                    // exception is then handled by the general catch below.
                    var dataAdapter = new OleDbDataAdapter(new OleDbCommand(command, (OleDbConnection)connection));
                    var dataSet = new DataSet();

                    dataAdapter.Fill(dataSet);

                    connection.Close();

                    if (dataSet.Tables.Count < 1)
                    {
                        throw new InvalidDataException();
                    }

                    var columnCollection = dataSet.Tables[0].Columns;

                    var dictionarySchemaColumns = new Dictionary<string, DalladexSchemaColumn>();
                    foreach (DataColumn dataColumn in columnCollection)
                    {
                        // The type name here is the CLR name, such as "System.String", not a
                        // provider type. With OLE DB, GetOleDbType cannot parse it as a number, so
                        // under the handler it maps to String.
                        var providerDataType = dataColumn.DataType.ToString();
                        var columnName = forceColumnNameToLowerCase ? dataColumn.ColumnName.ToLower() : dataColumn.ColumnName;
                        // MaxLength is -1 when no length is known, so FieldSize can be -1 here
                        // where the other column reader gives 0.
                        var fieldLength = dataColumn.MaxLength;
                        var schemaColumn = new DalladexSchemaColumn()
                        {
                            ColumnName = columnName,
                            ProviderDataType = providerDataType.ToLower(),
                            DbType = ProviderDataTypeToDbType(database, providerDataType),
                            FieldSize = fieldLength
                        };
                        dictionarySchemaColumns.Add(schemaColumn.ColumnName, schemaColumn);
                    }

                    return dictionarySchemaColumns;
                }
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
                var innerException = new DalladexException(exception);

                // Dalladex custom properties
                innerException.CollectDbExceptionInfo(database);
                innerException.AddExtendedProperty("tableName", tableName);

                if (innerException.HandleException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the underlying provider the information for the specified <see cref="Database" />.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <returns>
        /// Returns the underlying provider information.
        /// </returns>
        private static DataTable GetUnderlyingProviderInfo(this Database database)
        {
            using (var connection = database.CreateConnection())
            {
                connection.Open();
                // The schema table is filled before the using block disposes of the connection, so
                // the returned data stays valid afterwards.
                return connection.GetSchema(DbMetaDataCollectionNames.DataSourceInformation);
            }
        }

        /// <summary>
        /// Gets schema information for tables for the Odbc provider the specified <see cref="Database" />.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="connection">The instance of <see cref="DbConnection" />.</param>
        /// <param name="restrictions">The restrictions.</param>
        /// <param name="tableOwnerColumnName">Name of the table owner column.</param>
        /// <param name="tableTypeColumnName">Name of the table type column.</param>
        /// <returns>
        /// Returns schema information for tables.
        /// </returns>
        private static DataTable GetOdbcTableSchema(this Database database, DbConnection connection, string[] restrictions, out string tableOwnerColumnName, out string tableTypeColumnName)
        {
            tableOwnerColumnName = string.Empty;
            tableTypeColumnName = string.Empty;
            DataTable table = null;

            switch (database.GetUnderlyingProviderTypeFromOdbc())
            {
                case ProviderType.Oracle:
                    tableOwnerColumnName = "TABLE_SCHEMA";
                    // The ODBC-to-Oracle rows name their owner and type columns after the ODBC
                    // standard, not the Oracle client. Returning null sends the caller on to the
                    // in-memory filter.
                    tableTypeColumnName = "TABLE_TYPE";
                    break;
                case ProviderType.MsSql:
                case ProviderType.MySql:
                    // SQL Server and MySQL over ODBC ignore restrictions. Passing the four-slot
                    // array to their drivers can fail or filter wrongly.
                    table = connection.GetSchema("Tables");
                    break;
                default:
                    table = connection.GetSchema("Tables", restrictions);
                    break;
            }

            return table;
        }

        /// <summary>
        /// This method maps a provider data type to an OLEDB type.
        /// </summary>
        /// <param name="providerDataType">Type of the provider data.</param>
        /// <returns>
        /// Returns a DbType for the specified provider type.
        /// </returns>
        private static DbType GetOleDbType(string providerDataType)
        {
            // Valid only where the provider gives the column type as an OleDbType number.
            // Non-numeric text throws FormatException, and an undefined number is rejected when
            // DbType is read.
            var parameter = new OleDbParameter { OleDbType = (OleDbType)Convert.ToInt32(providerDataType) };
            return parameter.DbType;
        }

        /// <summary>
        /// This method gets the ODBC type for the provider.
        /// </summary>
        /// <param name="database">The instance of <see cref="Database" />.</param>
        /// <param name="providerDataType">Type of the provider data.</param>
        /// <returns>
        /// Returns a DbType for the specified provider type.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        private static DbType GetOdbcType(this Database database, string providerDataType)
        {
            // Only ODBC servers in the three listed families are mapped. Any other server, such as
            // Access or SQLite over ODBC, throws.
            switch (database.GetUnderlyingProviderTypeFromOdbc())
            {
                case ProviderType.Oracle:
                    return GetOracleDbType(providerDataType);
                case ProviderType.MsSql:
                    return GetMsSqlDbType(providerDataType);
                case ProviderType.MySql:
                    return GetMySqlDbType(providerDataType);
                default:
                    throw new NotSupportedException(ProviderType.Odbc.ToString());
            }
        }

        /// <summary>
        /// This method gets the MSSQL type for the MSSQL provider.
        /// </summary>
        /// <param name="providerDataType">Type of the MSSQL provider data.</param>
        /// <returns>
        /// Returns a DbType for the MSSQL provider type.
        /// </returns>
        /// <remarks>Unsupported provider data types are mapped to <see cref="DbType.String"/></remarks>
        private static DbType GetMsSqlDbType(string providerDataType)
        {
            // Names must be lower case. Upper-case names, or names with a length attached such as
            // "varchar(50)", fall through to String.
            switch (providerDataType)
            {
                case "bigint":
                    return DbType.Int64;
                case "binary":
                    return DbType.Binary;
                case "bit":
                    return DbType.Boolean;
                case "char":
                    return DbType.String;
                case "date":
                    return DbType.Date;
                case "datetime":
                    return DbType.DateTime;
                case "datetime2":
                    return DbType.DateTime2;
                case "datetimeoffset":
                    return DbType.DateTimeOffset;
                case "decimal":
                    return DbType.Decimal;
                case "float":
                    return DbType.Double;
                case "image":
                    return DbType.Binary;
                case "int":
                    return DbType.Int32;
                case "int identity":
                    return DbType.Int32;
                case "money":
                    return DbType.Currency;
                case "nchar":
                    return DbType.StringFixedLength;
                case "ntext":
                    return DbType.String;
                case "numeric":
                    return DbType.Decimal;
                case "nvarchar":
                    return DbType.String;
                case "real":
                    return DbType.Single;
                case "rowversion":
                    return DbType.Binary;
                case "smalldatetime":
                    return DbType.DateTime;
                case "smallint":
                    return DbType.Int16;
                case "smallmoney":
                    return DbType.Currency;
                case "sql_variant":
                    return DbType.Object;
                case "text":
                    return DbType.String;
                case "time":
                    return DbType.Time;
                case "timestamp":
                    return DbType.Binary;
                case "tinyint":
                    return DbType.Byte;
                case "uniqueidentifier":
                    return DbType.Guid;
                case "varbinary":
                    return DbType.Binary;
                case "varchar":
                    return DbType.String;
                case "xml":
                    return DbType.Xml;
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// This method gets the Oracle type for the Oracle provider.
        /// </summary>
        /// <param name="providerDataType">Type of the Oracle provider data.</param>
        /// <returns>
        /// Returns a DbType for the Oracle provider type.
        /// </returns>
        /// <remarks>Unsupported provider data types are mapped to <see cref="DbType.String"/></remarks>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        private static DbType GetOracleDbType(string providerDataType)
        {
            switch (providerDataType)
            {
                case "BFILE":
                    // BFILE and REF CURSOR are refused outright instead of defaulting to String.
                    // ReadSchemaColumns rethrows this to the caller.
                    throw new NotSupportedException("BFILE");
                case "BLOB":
                    return DbType.Binary;
                case "CHAR":
                    return DbType.AnsiStringFixedLength;
                case "CLOB":
                    // CLOB and NCLOB map to Binary, not a string type, so callers see character
                    // LOBs as binary data.
                    return DbType.Binary;
                case "DATE":
                    return DbType.DateTime;
                case "DECIMAL":
                    return DbType.Decimal;
                case "DOUBLE PRECISION":
                    return DbType.Double;
                case "FLOAT":
                    return DbType.Decimal;
                case "INTEGER":
                    // INTEGER maps to Int64, but NUMBER and FLOAT map to Decimal. Integer columns
                    // declared as NUMBER(n) therefore come back as Decimal.
                    return DbType.Int64;
                case "INTERVAL YEAR TO MONTH":
                    return DbType.Int32;
                case "INTERVAL DAY TO SECOND":
                    return DbType.Object;
                case "LONG":
                    return DbType.AnsiString;
                case "LONG RAW":
                    return DbType.Binary;
                case "NCHAR":
                    return DbType.StringFixedLength;
                case "NCLOB":
                    return DbType.Binary;
                case "NUMBER":
                    return DbType.Decimal;
                case "NVARCHAR2":
                    return DbType.String;
                case "RAW":
                    return DbType.Binary;
                case "REF CURSOR":
                    throw new NotSupportedException("REF CURSOR");
                case "ROWID":
                    return DbType.AnsiString;
                case "TIMESTAMP":
                case "TIMESTAMP WITH LOCAL TIME ZONE":
                case "TIMESTAMP WITH TIME ZONE":
                    return DbType.DateTime;
                case "UNSIGNED INTEGER":
                    return DbType.UInt64;
                case "VARCHAR2":
                    return DbType.AnsiString;
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// This method gets the MySQL type for the MySQL provider.
        /// </summary>
        /// <param name="providerDataType">Type of the MySQL provider data.</param>
        /// <returns>
        /// Returns a DbType for the MySQL provider type.
        /// </returns>
        /// <remarks>Unsupported provider data types are mapped to <see cref="DbType.String"/></remarks>
        private static DbType GetMySqlDbType(string providerDataType)
        {
            // Names must be lower case. "timeStamp" has a capital S, so a lower-case "timestamp"
            // from the server falls to String, as do varchar, text and char.
            switch (providerDataType)
            {
                case "bigint":
                    return DbType.Int64;
                case "bigint unsigned":
                    return DbType.UInt64;
                case "blob":
                    return DbType.Binary;
                case "date":
                    return DbType.Date;
                case "datetime":
                    return DbType.DateTime;
                case "decimal":
                    return DbType.Decimal;
                case "float":
                    return DbType.Double;
                case "double":
                    return DbType.Double;
                case "int":
                    return DbType.Int32;
                case "integer unsigned":
                    return DbType.UInt32;
                case "mediumblob":
                    return DbType.Binary;
                case "mediumint":
                    return DbType.Int32;
                case "mediumint unsigned":
                    return DbType.UInt32;
                case "longblob":
                    return DbType.Binary;
                case "smallint":
                    return DbType.Int16;
                case "time":
                    return DbType.Time;
                case "timeStamp":
                    return DbType.Binary;
                case "tinyint":
                    // Both tinyint forms map to Boolean. This follows the common MySQL habit of
                    // storing booleans as tinyint(1), even for wider tinyint values.
                    return DbType.Boolean;
                case "tinyint unsigned":
                    return DbType.Boolean;
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// This method gets the SQLITE type for the SQLITE provider.
        /// </summary>
        /// <param name="providerDataType">Type of the SQLITE provider data.</param>
        /// <returns>
        /// Returns a DbType for the SQLITE provider type.
        /// </returns>
        /// <remarks>Unsupported provider data types are mapped to <see cref="DbType.String"/></remarks>
        private static DbType GetSqliteDbType(string providerDataType)
        {
            // SQLite names are matched exactly and in lower case. Any other type name, such as
            // "text" or "INTEGER", becomes String.
            switch (providerDataType)
            {
                case "int":
                    return DbType.Int32;
                case "integer":
                    return DbType.Int64;
                case "datetime":
                    return DbType.DateTime;
                case "blob":
                    return DbType.Binary;
                default:
                    return DbType.String;
            }
        }
    }
}
