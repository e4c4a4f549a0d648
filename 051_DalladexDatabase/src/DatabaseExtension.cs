/*
 * Reads table and column metadata through an Enterprise Library Database and maps provider type
 * names to DbType, with helpers that read server, user and password values out of connection
 * strings. GetProviderType drives every branch from the factory's type name. For ODBC the product
 * is then read from DataSourceInformation over a fresh connection, and for OLE DB it is inferred
 * from connection-string text. ReadSchemaTables and ReadSchemaColumns build a positional
 * restriction array, fetch the schema collection and key the rows by name. NotSupportedException
 * passes through, while other failures go to the shared handler, which chooses between rethrowing
 * and a fallback value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using SyneRa.Exceptions;
using Dalladex.Database.Properties;
using Microsoft.Practices.EnterpriseLibrary;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Database
{
    /// <summary>
    /// Database extension methods.
    /// </summary>
    public static class DatabaseExtension
    {
        /// <summary>
        /// Returns the schema tables found in the database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>The schema tables.</returns>
        public static Dictionary<string, DalladexSchemaTable> ReadSchemaTables(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // One connection is opened for the Tables query, but the restriction and schema
            // helpers called inside may open further short-lived connections of their own, for
            // instance to ask an ODBC source for its product name.
            try
            {
                using (DbConnection connection = database.CreateConnection())
                {
                    connection.Open();

                    // The "Table" literal becomes the table-type restriction; for Oracle behind
                    // ODBC or OLE DB it is upper-cased to "TABLE", and the native Oracle branch
                    // replaces it with "User".
                    string[] restriction = GetTableRestrictions(database, "Table");

                    // Depending on the provider this returns the Tables collection unrestricted,
                    // restricted by the array, or filtered row by row in memory, so the row set
                    // differs between providers.
                    DataTable tableSchema = GetTableSchema(database, connection, restriction);

                    // The schema DataTable is detached data, so the connection can be closed
                    // before the rows are read; the using block still disposes it if anything
                    // above throws.
                    connection.Close();

                    // A null schema is turned into InvalidDataException, which the catch below
                    // rethrows untouched instead of routing it through the exception handler.
                    if (tableSchema == null)
                    {
                        throw new InvalidDataException();
                    }

                    // Oracle's native Tables collection names its type column TYPE while the
                    // others use TABLE_TYPE; asking a row for a column it lacks would throw
                    // ArgumentException from the row indexer.
                    string tableTypeColumnName = DatabaseExtension.GetTableDataTypeColumnName(database);

                    Dictionary<string, DalladexSchemaTable> schemaTables = new Dictionary<string, DalladexSchemaTable>();

                    for (int i = 0; i < tableSchema.Rows.Count; i++)
                    {
                        DataRow dataRow = tableSchema.Rows[i];
                        // Cell values go through ToString, so a DBNull type becomes an empty
                        // string rather than null.
                        DalladexSchemaTable schemaTable = new DalladexSchemaTable { TableName = dataRow["TABLE_NAME"].ToString(), TableType = dataRow[tableTypeColumnName].ToString() };
                        // Keys are table names as returned; if an unrestricted collection lists
                        // the same name twice, for example under two owners, Add throws
                        // ArgumentException, which lands in the general catch below.
                        schemaTables.Add(schemaTable.TableName, schemaTable);
                    }

                    return schemaTables;
                }
            }
            catch (NotSupportedException)
            {
                // NotSupportedException comes from GetProviderType for an unrecognised factory and
                // is passed up as is.
                throw;
            }
            catch (InvalidDataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // if exception is one of the known import database exception types - allow the exception to be handled upstream
                if (ex.GetType().FullName != null)
                {
                    // Comparing full type names recognises the Oracle and MySQL exception types
                    // without referencing their assemblies; these provider errors skip the info
                    // collection and the handler and go straight to the caller.
                    if (ex.GetType().FullName.Equals("System.Data.SqlClient.SqlException") || ex.GetType().FullName.Equals("System.Data.OracleClient.OracleException") || ex.GetType().FullName.Equals("MySql.Data.MySqlClient.MySqlException"))
                        throw;
                }

                // Any other exception is annotated with connection details and offered to the
                // handler, whose boolean result decides between rethrowing with the original stack
                // and returning null, so callers must accept a null dictionary.
                DbExceptionInfo.CollectDbExceptionInfo(ex, database);
                bool rethrow = SyneRa.Exceptions.ExceptionExtension.HandleException(ex);

                if (rethrow)
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the schema tables found in the database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="tableName">The table to retrieve.</param>
        /// <param name="databaseName">The database name.</param>
        /// <returns>The schema tables, or null if the table doesn't exist.</returns>
        public static Dictionary<string, DalladexSchemaColumn> ReadSchemaColumns(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName, string databaseName)
        {
            // Passing the literal true selects the bool overload below; the table name is
            // forwarded and lower-casing of column names is switched on.
            return database.ReadSchemaColumns(tableName, true);
        }

        /// <summary>
        /// Returns the schema tables found in the database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="tableName">The table to retrieve.</param>
        /// <param name="forceColumnNameToLowerCase">Force the column name to lower case.</param>
        /// <returns></returns>
        public static Dictionary<string, DalladexSchemaColumn> ReadSchemaColumns(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName, bool forceColumnNameToLowerCase = true)
        {
            // Same error policy as ReadSchemaTables, except that provider exceptions are not
            // singled out and the table name and lower-case flag are attached to the exception
            // before handling.
            try
            {
                using (DbConnection connection = database.CreateConnection())
                {
                    connection.Open();

                    // The restriction array limits the Columns collection to one table. A null
                    // tableName leaves the table slot empty for non-Oracle providers, so columns
                    // of every table come back, while the Oracle branches call ToUpper on it and
                    // throw NullReferenceException into the general catch.
                    string[] restriction = GetColumnRestrictions(database, tableName);
                    DataTable tableSchema = connection.GetSchema("Columns", restriction);

                    connection.Close();

                    if (tableSchema == null)
                    {
                        throw new InvalidDataException();
                    }

                    // Names the type column per provider: DATATYPE for native Oracle, TYPE_NAME
                    // for ODBC, DATA_TYPE otherwise; GetColumnSizeIdentifier does the same for the
                    // length column.
                    string dataTypeColumn = GetColumnDataTypeColumnName(database);

                    Dictionary<string, DalladexSchemaColumn> schemaTable = new Dictionary<string, DalladexSchemaColumn>();

                    for (int i = 0; i < tableSchema.Rows.Count; i++)
                    {
                        DataRow dataRow = tableSchema.Rows[i];

                        // The raw type text keeps its original case for the DbType lookup, because
                        // the Oracle table matches upper-case names and the SQL Server, SQLite and
                        // MySQL tables lower-case ones; only the stored ProviderDataType is
                        // lower-cased.
                        string providerDataType = dataRow[dataTypeColumn].ToString();
                        // ToLower uses the current culture; with lower-casing on, two columns
                        // differing only in case, such as Name and NAME, share one dictionary key
                        // and Add throws into the general catch.
                        string columnName = forceColumnNameToLowerCase ? tableSchema.Rows[i]["COLUMN_NAME"].ToString().ToLower() : tableSchema.Rows[i]["COLUMN_NAME"].ToString();

                        // Determine field size
                        long fieldSize = 0;
                        // Looked up again for each row; it depends only on the provider, so the
                        // same name comes back every time.
                        string sizeIdentifier = GetColumnSizeIdentifier(database);
                        // A DBNull size cell prints as an empty string and leaves fieldSize at 0,
                        // as for a column with no maximum length; a non-numeric value makes
                        // Convert.ToInt64 throw FormatException, which the general catch handles.
                        if (!String.IsNullOrEmpty(tableSchema.Rows[i][sizeIdentifier].ToString()))
                        {
                            fieldSize = Convert.ToInt64(tableSchema.Rows[i][sizeIdentifier].ToString());
                        }

                        // Example for native Oracle: a DATATYPE of "VARCHAR2" maps to
                        // DbType.AnsiString and is stored as "varchar2". A NotSupportedException
                        // from the mapping, such as for BFILE, leaves this method through the
                        // catch below unchanged.
                        DalladexSchemaColumn schemaColumn = new DalladexSchemaColumn { ColumnName = columnName, ProviderDataType = providerDataType.ToLower(), DbType = database.ProviderDataTypeToDbType(providerDataType), FieldSize = fieldSize };
                        schemaTable.Add(schemaColumn.ColumnName, schemaColumn);
                    }

                    return schemaTable;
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
            catch (Exception ex)
            {
                DbExceptionInfo.CollectDbExceptionInfo(ex, database);
                SyneRa.Exceptions.ExceptionExtension.AddExtendedProperty(ex, "tableName", tableName);
                SyneRa.Exceptions.ExceptionExtension.AddExtendedProperty(ex, "forceColumnNameToLowerCase", forceColumnNameToLowerCase.ToString(CultureInfo.InvariantCulture));
                bool rethrow = SyneRa.Exceptions.ExceptionExtension.HandleException(ex);

                if (rethrow)
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the database type that's associated with a specified provider data type.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="providerDataType">The provider data type (a value that can be read from the data source schema information).</param>
        /// <returns></returns>
        public static DbType ProviderDataTypeToDbType(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, string providerDataType)
        {
            // Each call detects the provider again; for ODBC, GetOdbcType then opens another
            // connection to read the product name, so ReadSchemaColumns pays that once per column.
            try
            {
                // Query the data source type
                ProviderType providerType = GetProviderType(database);

                // Get the database type, specific to the provider
                switch (providerType)
                {
                    // The OLE DB branch expects a numeric OleDbType code, which GetOleDbType
                    // converts with Convert.ToInt32; text such as "varchar" fails there with
                    // FormatException and reaches the general catch.
                    case ProviderType.OleDb:
                        return GetOleDbType(providerDataType);
                    case ProviderType.Odbc:
                        return GetOdbcType(database, providerDataType);
                    case ProviderType.Oracle:
                        return GetOracleDbType(providerDataType);
                    case ProviderType.MsSql:
                        return GetMsSqlDbType(providerDataType);
                    case ProviderType.Sqlite:
                        return GetSqliteDbType(providerDataType);
                    case ProviderType.MySql:
                        return GetMySqlDbType(providerDataType);
                    default:
                        throw new NotSupportedException(providerType.ToString());
                }
            }
            catch (NotSupportedException)
            {
                // NotSupportedException from an unknown provider, an ODBC source other than SQL
                // Server, Oracle or MySQL, or an Oracle BFILE or REF CURSOR type goes to the
                // caller untouched.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures, such as a non-numeric OLE DB code, are annotated with the type
                // text; if the handler does not ask for a rethrow the column is treated as
                // DbType.String, matching the default of the lookup tables.
                DbExceptionInfo.CollectDbExceptionInfo(ex, database);
                SyneRa.Exceptions.ExceptionExtension.AddExtendedProperty(ex, "providerDataType", providerDataType);
                bool rethrow = SyneRa.Exceptions.ExceptionExtension.HandleException(ex);

                if (rethrow)
                {
                    throw;
                }

                return DbType.String;
            }
        }

        /// <summary>
        /// Returns an associated display string for the specified DbType (ie. 'Decimal' returns 'Decimal Number').
        /// </summary>
        /// <param name="dbType">Type of the database.</param>
        /// <returns></returns>
        public static string GetDisplayStringForDbType(DbType dbType)
        {
            // Several DbTypes share one label. All string kinds map to the text label, and Int16,
            // Int32, Int64 and SByte map to the integer label. Byte and the unsigned types map to
            // the unsigned label, Object maps to the binary label, and DateTime2 shares the
            // DateTime label. Every DbType member has a case, so the default only catches integers
            // cast to DbType that name no member.
            switch (dbType)
            {
                case DbType.AnsiString:
                    return Resources.DatabaseTypeDisplayStringText;
                case DbType.AnsiStringFixedLength:
                    return Resources.DatabaseTypeDisplayStringText;
                case DbType.Binary:
                    return Resources.DatabaseTypeDisplayStringBinary;
                case DbType.Boolean:
                    return Resources.DatabaseTypeDisplayStringBoolean;
                case DbType.Byte:
                    return Resources.DatabaseTypeDisplayStringUnsignedInt;
                case DbType.Currency:
                    return Resources.DatabaseTypeDisplayStringCurrency;
                case DbType.Date:
                    return Resources.DatabaseTypeDisplayStringDate;
                case DbType.DateTime:
                    return Resources.DatabaseTypeDisplayStringDateTime;
                case DbType.DateTime2:
                    return Resources.DatabaseTypeDisplayStringDateTime;
                case DbType.DateTimeOffset:
                    return Resources.DatabaseTypeDisplayStringDateOffset;
                case DbType.Decimal:
                    return Resources.DatabaseTypeDisplayStringDecimal;
                case DbType.Double:
                    return Resources.DatabaseTypeDisplayStringDouble;
                case DbType.Guid:
                    return Resources.DatabaseTypeDisplayStringGuid;
                case DbType.Int16:
                    return Resources.DatabaseTypeDisplayStringInteger;
                case DbType.Int32:
                    return Resources.DatabaseTypeDisplayStringInteger;
                case DbType.Int64:
                    return Resources.DatabaseTypeDisplayStringInteger;
                case DbType.Object:
                    return Resources.DatabaseTypeDisplayStringBinary;
                case DbType.SByte:
                    return Resources.DatabaseTypeDisplayStringInteger;
                case DbType.Single:
                    return Resources.DatabaseTypeDisplayStringSingle;
                case DbType.String:
                    return Resources.DatabaseTypeDisplayStringText;
                case DbType.StringFixedLength:
                    return Resources.DatabaseTypeDisplayStringText;
                case DbType.Time:
                    return Resources.DatabaseTypeDisplayStringTime;
                case DbType.UInt16:
                    return Resources.DatabaseTypeDisplayStringUnsignedInt;
                case DbType.UInt32:
                    return Resources.DatabaseTypeDisplayStringUnsignedInt;
                case DbType.UInt64:
                    return Resources.DatabaseTypeDisplayStringUnsignedInt;
                case DbType.VarNumeric:
                    return Resources.DatabaseTypeDisplayStringNumber;
                case DbType.Xml:
                    return Resources.DatabaseTypeDisplayStringXml;
                default:
                    return Resources.DatabaseTypeDisplayStringUnknown;
            }
        }

        /// <summary>
        /// Wraps an item in a database's designated prefix / suffix.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="item">The item to wrap.</param>
        /// <returns>The wrapped string.</returns>
        public static string WrapItemInPrefixSuffix(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, string item)
        {
            string quotePrefix = String.Empty;
            string quoteSuffix = String.Empty;

            // The provider factory supplies a command builder whose QuotePrefix and QuoteSuffix
            // serve as the identifier quotes; a factory that offers no builder yields null, and
            // the item is returned with the empty defaults around it.
            DbCommandBuilder commandBuilder = database.DbProviderFactory.CreateCommandBuilder();

            if (commandBuilder != null)
            {
                quotePrefix = commandBuilder.QuotePrefix;
                quoteSuffix = commandBuilder.QuoteSuffix;
            }

            // Example: with prefix "[" and suffix "]", the item Orders becomes [Orders]; the item
            // text itself is only concatenated, not altered.
            return quotePrefix + item + quoteSuffix;
        }

        /// <summary>
        /// Returns the data source information for the connected data source.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>The data source information <see langword="object" /> for the specified connection.</returns>
        public static DataSourceInformation GetDataSourceInformation(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // Each call opens a new connection through GetUnderlyingProviderInfo and wraps the
            // returned row set.
            DataTable dataSourceInfo = GetUnderlyingProviderInfo(database);
            DataSourceInformation returnValue = new DataSourceInformation(dataSourceInfo);

            return returnValue;
        }

        /// <summary>
        /// Returns the provider type.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>The provider type.</returns>
        public static ProviderType GetProviderType(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // The variable holds the factory's type name, not a connection string; the switch
            // relies on ToString returning the full type name, e.g.
            // System.Data.SqlClient.SqlClientFactory for MsSql.
            string connectionString = database.DbProviderFactory.ToString();

            switch (connectionString)
            {
                case "System.Data.Odbc.OdbcFactory":
                    return ProviderType.Odbc;
                case "System.Data.OleDb.OleDbFactory":
                    return ProviderType.OleDb;
                case "System.Data.SqlClient.SqlClientFactory":
                    return ProviderType.MsSql;
                case "System.Data.OracleClient.OracleClientFactory":
                // Both the System.Data.OracleClient and the Oracle.DataAccess factories count as
                // Oracle.
                case "Oracle.DataAccess.Client.OracleClientFactory":
                    return ProviderType.Oracle;
                case "System.Data.SQLite.SQLiteFactory":
                    return ProviderType.Sqlite;
                case "MySql.Data.MySqlClient.MySqlClientFactory":
                    return ProviderType.MySql;
                default:
                    // Any other factory type is rejected with its name as the message;
                    // ReadSchemaTables and ReadSchemaColumns pass this exception on unchanged.
                    throw new NotSupportedException(connectionString);
            }
        }

        /// <summary>
        /// Returns the "true" underlying data source type from an Odbc connection.
        /// </summary>
        /// <param name="database"></param>
        /// <returns>MsSql | Oracle | MySql | Unknown</returns>
        public static DataSourceType GetOdbcDataSourceType(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // The product name comes from the DataSourceInformation read over a fresh connection
            // and must equal one of these strings exactly, including case; anything else is
            // Unknown.
            DataSourceInformation dataSourceInfo = GetDataSourceInformation(database);

            switch (dataSourceInfo.DataSourceProductName)
            {
                case "Microsoft SQL Server":
                    return DataSourceType.MsSql;
                case "Oracle":
                    return DataSourceType.Oracle;
                case "MySQL":
                    return DataSourceType.MySql;
                default:
                    return DataSourceType.Unknown;
            }
        }

        /// <summary>
        /// Returns the "true" underlying data source type from an OleDb connection.
        /// </summary>
        /// <param name="database"></param>
        /// <returns>Oracle | Unknown</returns>
        public static DataSourceType GetOleDbDataSourceType(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            string connectionString = database.ConnectionString;

            // Unlike GetUnderlyingProviderTypeFromOleDb, this test is case-sensitive: MSDAORA or
            // any text containing Oracle counts, but lower-case "oracle" does not.
            if (connectionString.Contains("MSDAORA") || connectionString.Contains("Oracle"))
            {
                return DataSourceType.Oracle;
            }

            return DataSourceType.Unknown;
        }
        
        public static string GetServerName(string connectionString)
        {
            // Oracle method:
            Match m = Regex.Match(connectionString, @"(?<=Data Source=)(.*?)(?=\\Dalladex;)", RegexOptions.IgnoreCase);
            // Each pattern uses lookbehind and lookahead so only the value between the key and its
            // terminator is returned; the patterns are tried in order and the first hit wins. This
            // one needs the value to end in \Dalladex;, so Data Source=dbhost\Dalladex; yields
            // dbhost.
            if (m.Success)
            {
                // found a match using this method
                return m.ToString();
            }
            
            // SQL Method
            m = Regex.Match(connectionString, @"(?<=Server=)(.*?)(?=\\Dalladex;)", RegexOptions.IgnoreCase);
            // Same shape for a Server= key: Server=sqlhost\Dalladex; yields sqlhost.
            if (m.Success)
            {
                // found a match using this method
                return m.ToString();
            }
            
            // Oracle ODBC method
            m = Regex.Match(connectionString, @"(?<=HOST=)(.*?)(?=\))", RegexOptions.IgnoreCase);
            // For descriptor-style text such as (HOST=dbhost) the value runs up to the first
            // closing parenthesis, giving dbhost.
            if (m.Success)
            {
                // found a match using this method
                return m.ToString();
            }
            
            // Other Oracle Odbc method!
            m = Regex.Match(connectionString, @"(?<=Data Source=)(.*?)(?=;)", RegexOptions.IgnoreCase);
            // Plain Data Source= values ending at a semicolon; a Data Source given last without a
            // trailing semicolon does not match here and falls through.
            if (m.Success)
            {
                // found a match using this method
                return m.ToString();
            }

            // try mysql ODBC connection
            m = Regex.Match(connectionString, @"(?<=server=)(.*?)(?=;)", RegexOptions.IgnoreCase);
            // With IgnoreCase this also matches Server=; the value ends at the next semicolon, so
            // Server=host;Database=x; yields host. If no pattern matched, an empty string is
            // returned.
            if (m.Success)
            {
                // found a match using this method
                return m.ToString();
            }
            
            // give up
            return string.Empty;
        }
        
        public static string GetUser(string connectionString)
        {
            // The user is the User Id or UID value found by GetOwner, with its trailing-semicolon
            // requirement.
            return GetOwner(connectionString);
        }
        
        public static string GetPassword(string connectionString)
        {
            // Matches "Password=", "PWD=" or "pwd=" case-insensitively and continues to the next
            // semicolon or the end of the line. The key is removed from the match in any letter case.
            Match m = Regex.Match(connectionString, @"(?i)P(?:asswor)?W?D?w?d=(?:[^\r\n;])+");
            string password = string.Empty;

            if (m.Success)
            {
                // Example: Server=h;Password= abc ;Database=d gives the match "Password= abc ",
                // and once the key is stripped here, the Trim below returns "abc". The match stops
                // before a semicolon, so a value containing one is cut there.
                password = Regex.Replace(m.ToString(), @"(?i)^P(?:asswor)?W?D?w?d=", string.Empty);
                password = password.Replace("PWD=", string.Empty);
                password = password.Replace("pwd=", string.Empty);
                password = password.Replace(";", string.Empty);
            }

            // Trim removes spaces around the value; a missing key yields an empty string.
            return password.Trim();
        }
        #region Private methods

        /// <summary>
        /// Returns the name of the table type column used in ReadSchemaTables
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        private static string GetTableDataTypeColumnName(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            string tableTypeColumnName;

            // Only native Oracle differs; ODBC sources, including Oracle behind ODBC, use
            // TABLE_TYPE, which matches the column GetSchemaTables filters on in that case.
            ProviderType providerType = GetProviderType(database);
            switch (providerType)
            {
                case ProviderType.Oracle:
                    tableTypeColumnName = "TYPE"; // Oracle-specific
                    break;
                default:
                    tableTypeColumnName = "TABLE_TYPE"; // Odbc/SQL
                    break;
            }

            return tableTypeColumnName;
        }

        /// <summary>
        /// Returns the database-specific column for "UserDataType" (this is a special database type for Oracle).
        /// The field that is used is just an indication - using it without a connection to Oracle produces 
        /// invalid results!
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        private static string GetColumnDataTypeColumnName(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            ProviderType providerType = GetProviderType(database);
            string dataTypeColumnName;

            switch (providerType)
            {
                case ProviderType.Oracle:
                    dataTypeColumnName = "DATATYPE";
                    break;
                // The ODBC type text is later matched against the SQL Server, Oracle or MySQL
                // table chosen by the product name.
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
        /// Returns the maximum character length column name.
        /// Like the DATATYPE column name, this is specific to the source provider.
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        private static string GetColumnSizeIdentifier(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {            
            ProviderType providerType = GetProviderType(database);
            string columnSizeIdentifierName;

            switch (providerType)
            {
                // These names must exist as columns in each provider's Columns collection; a
                // missing one makes the row indexer in ReadSchemaColumns throw ArgumentException,
                // which goes to its general catch.
                case ProviderType.Oracle:
                    columnSizeIdentifierName = "LENGTH";
                    break;
                case ProviderType.Odbc:
                    columnSizeIdentifierName = "COLUMN_SIZE";
                    break;
                default: // Sql Server:
                    columnSizeIdentifierName = "CHARACTER_MAXIMUM_LENGTH";
                    break;
            }

            return columnSizeIdentifierName;
        }

        /// <summary>
        /// Returns an array of restrictions that *should* work for all Odbc/OleDb servers.
        /// All tables / tablenames are assumed to be UPPERCASE for Oracle.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableType">base table</param>
        /// <returns></returns>
        private static string[] GetTableRestrictions(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableType)
        {
            // Four positional slots: index 1 holds the owner and index 3 the table type, and null
            // slots leave that field unrestricted. Example: for Oracle over ODBC with User Id=app;
            // and tableType Table, the array is {null, APP, null, TABLE}.
            string[] restrictions = new string[4];

            ProviderType providerType = GetProviderType(database);
            string connectionString = database.ConnectionString;

            switch (providerType)
            {
                case ProviderType.Odbc:
                    // Finding the ODBC product opens its own connection.
                    DataSourceType dataSourceType = GetOdbcDataSourceType(database);
                    switch (dataSourceType)
                    {
                        case DataSourceType.Oracle:
                            // Oracle requires UPPERCASE or mixed case, ODBC...
                            restrictions[1] = GetOwner(connectionString).ToUpper();
                            restrictions[3] = tableType.ToUpper();
                            break;
                        case DataSourceType.MySql:
                            // MySQL uses the default restrictions - Don't do anything...
                            break;
                        default:
                            restrictions[3] = tableType;
                            break;
                    }
                    break;
                case ProviderType.OleDb:
                    DataSourceType oleDbDataSourceType = GetOleDbDataSourceType(database);
                    // For OLE DB the array goes straight to GetSchema("Tables") unless the
                    // provider is one of the MySQL ones, so Oracle sources are restricted by the
                    // upper-case values and others by the unchanged tableType.
                    if (oleDbDataSourceType == DataSourceType.Oracle)
                    {
                        restrictions[1] = GetOwner(connectionString).ToUpper();
                        restrictions[3] = tableType.ToUpper();
                    }
                    else
                    {
                        restrictions[3] = tableType;
                    }
                    break;
                case ProviderType.Oracle:
                    restrictions[1] = GetOwner(connectionString).ToUpper();
                    // Native Oracle is filtered in memory by GetSchemaTables, where this slot is
                    // compared with the TYPE column, so only rows typed User are kept, and slot 1
                    // must equal OWNER.
                    restrictions[3] = "User";
                    break;
                // An all-null array restricts nothing, so every table the connection can list
                // comes back.
                case ProviderType.MySql:
                    // MySql uses the default restrictions - Don't do anything...
                    break;
                // SQL Server and SQLite place the unchanged tableType in slot 3.
                default:
                    restrictions[3] = tableType;
                    break;
            }

            return restrictions;
        }
        /// <summary>
        /// Returns an array of restrictions that *should* work for all Odbc/OleDb servers
        /// </summary>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static string[] GetColumnRestrictions(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, string tableName)
        {
            string[] restrictions;

            ProviderType providerType = GetProviderType(database);

            // Columns restrictions are positional as well: for ODBC, OLE DB and the default case
            // the table name sits in slot 2 of four. Example: Oracle over OLE DB with table orders
            // gives {null, null, ORDERS, null}.
            switch (providerType)
            {
                case ProviderType.Odbc:
                    DataSourceType dataSourceType = GetOdbcDataSourceType(database);
                    if (dataSourceType == DataSourceType.Oracle)
                    {
                        restrictions = new string[] {null, null, tableName.ToUpper(),null};
                    }
                    else
                    {
                        restrictions = new string[] {null, null, tableName, null};
                    }
                    break;
                case ProviderType.OleDb:
                    DataSourceType oleDbDataSourceType = GetOleDbDataSourceType(database);
                    if (oleDbDataSourceType == DataSourceType.Oracle)
                    {
                        restrictions = new string[] { null, null, tableName.ToUpper(), null };
                    }
                    else
                    {
                        restrictions = new string[] { null, null, tableName, null };
                    }
                    break;
                case ProviderType.Oracle:
                    // The native Oracle array has three slots with the upper-cased table name in
                    // the second one.
                    restrictions = new string[] { null, tableName.ToUpper(), null };
                    break;
                default:
                    restrictions = new string[] { null, null, tableName, null };
                    break;
            }

            return restrictions;
        }
        /// <summary>
        /// Returns the owner of the specified database.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        private static string GetOwner(string connectionString)
        {
            // The match requires a trailing semicolon, so a user id given as the last key without
            // ";" is not found and an empty string is returned. The key is removed afterwards in
            // any letter case.
            Match m = Regex.Match(connectionString, @"(?i)U(?:ser )?I?D?d=[^;]+;");
            string userId = string.Empty;
            
            if (m.Success)
            {
                // Example: Server=h;User Id=app;Password=x; matches User Id=app;, the key is
                // stripped to app; and the semicolon removal below gives app. The value keeps its
                // case; the Oracle callers upper-case it themselves.
                userId = Regex.Replace(m.ToString(), @"(?i)^U(?:ser )?I?D?d=", string.Empty);
                userId = userId.Replace("User ID=", string.Empty);
                userId = userId.Replace("User Id=", string.Empty);
                userId = userId.Replace(";", string.Empty);
            }

            return userId;
        }

        /// <summary>
        /// Returns the table schema for the provider of the specified database.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="connection"></param>
        /// <param name="restrictions"></param>
        /// <returns>DataTable detailing the runtime available tables</returns>
        private static DataTable GetTableSchema(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, DbConnection connection, string[] restrictions)
        {
            // ODBC and native Oracle may leave the switch and reach the in-memory filter at the
            // end, while the other providers return directly. SQL Server is read unrestricted, so
            // its tables and views all come back.
            ProviderType providerType = GetProviderType(database);
            DataTable tableSchema;

            string tableOwnerColumnName;
            string tableTypeColumnName;

            switch (providerType)
            {
                case ProviderType.OleDb:
                    return GetOleDbTableSchema(database, connection, restrictions);
                case ProviderType.Odbc:
                    // A null result signals an Oracle source behind ODBC; the out parameters then
                    // hold its owner and type column names for the filter below.
                    tableSchema = GetOdbcTableSchema(database, connection, restrictions, out tableOwnerColumnName, out tableTypeColumnName);
                    if (tableSchema != null)
                    {
                        return tableSchema;
                    }
                    break;
                case ProviderType.MsSql:
                    return connection.GetSchema("Tables");
                case ProviderType.Oracle:
                    // Native Oracle's Tables collection has OWNER and TYPE columns, which the
                    // filter compares with restriction slots 1 and 3.
                    tableOwnerColumnName = "OWNER";
                    tableTypeColumnName = "TYPE";
                    break;
                default:
                    return connection.GetSchema("Tables", restrictions);
            }

            // Reached for native Oracle, and for ODBC when GetOdbcTableSchema returned null, as it
            // does for an Oracle source.
            tableSchema = GetSchemaTables(connection, restrictions, tableOwnerColumnName, tableTypeColumnName);

            return tableSchema;
        }

        private static DataTable GetOleDbTableSchema(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, DbConnection connection, string[] restrictions)
        {
            DataTable schema;
            // A second connection, never opened, is created only to read its OLE DB Provider
            // value; the cast holds because GetTableSchema calls this only when the factory is the
            // OLE DB one.
            string providerName = ((OleDbConnection)database.CreateConnection()).Provider;
            switch (providerName)
            {
                // The two MySQL OLE DB provider names get the unrestricted collection; every other
                // provider receives the restriction array.
                case "OleMySql.MySqlSource.1":
                case "MySQL Provider":
                    schema = connection.GetSchema("Tables");
                    break;
                default:
                    schema = connection.GetSchema("Tables", restrictions);
                    break;
            }

            return schema;
        }

        private static DataTable GetOdbcTableSchema(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, DbConnection connection, string[] restrictions, out string tableOwnerColumnName, out string tableTypeColumnName)
        {
            tableOwnerColumnName = string.Empty;
            tableTypeColumnName = string.Empty;

            DataTable tableSchema = null;
            // Oracle sources return null so GetTableSchema filters in memory on TABLE_SCHEM and
            // TABLE_TYPE; SQL Server and MySQL get the whole collection; anything else is
            // restricted by the array.
            DataSourceType dataSourceType = GetOdbcDataSourceType(database);
            switch (dataSourceType)
            {
                case DataSourceType.Oracle:
                    tableOwnerColumnName = "TABLE_SCHEM";
                    tableTypeColumnName = "TABLE_TYPE";
                    break;
                case DataSourceType.MsSql:
                case DataSourceType.MySql:
                    // Returns all the available tables
                    tableSchema = connection.GetSchema("Tables");
                    break;
                default:
                    tableSchema = connection.GetSchema("Tables", restrictions);
                    break;
            }
            return tableSchema;
        }

        private static DataTable GetSchemaTables(DbConnection connection, string[] restrictions, string tableOwnerColumnName, string tableTypeColumnName)
        {
            // Reads all tables, then copies matching rows into an empty clone with the same
            // columns. A row is kept when its type equals slot 3 and, if slot 1 is set, its owner
            // equals slot 1. Comparisons are ordinal and case-sensitive, and a null slot 3 matches
            // nothing because Equals(null) is false.
            DataTable tables = connection.GetSchema("Tables");
            DataTable tableSchema = tables.Clone();

            foreach (DataRow dr in tables.Rows)
            {
                bool conditionA = dr[tableOwnerColumnName].ToString().Equals(restrictions[1]);
                bool conditionB = dr[tableTypeColumnName].ToString().Equals(restrictions[3]);
                // Example: slots {null, APP, null, User} keep a row with OWNER APP and TYPE User
                // but drop one owned by SYS or typed System.
                bool finalCondition = (restrictions[1] == null && conditionB != false) ||
                                      (conditionA && restrictions[1] != null && conditionB != false);
                if (finalCondition)
                {
                    DataRow addrow = tableSchema.NewRow();
                    // Values are copied by column index, which lines up because the clone has the
                    // same column order as the source.
                    for (int i = 0; i < tableSchema.Columns.Count; i++)
                        addrow[i] = dr[i];
                    tableSchema.Rows.Add(addrow);
                }
            }
            return tableSchema;
        }

        /// <summary>
        /// Returns the underlying provider information for the current connection, used for ODBC/OLEDB connections only
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>A schema instance.</returns>
        private static DataTable GetUnderlyingProviderInfo(this Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // The returned DataTable is independent data, so disposing the connection on leaving
            // the block leaves it usable.
            using (DbConnection connection = database.CreateConnection())
            {
                connection.Open();
                DataTable table = connection.GetSchema(DbMetaDataCollectionNames.DataSourceInformation);
                return table;
            }
        }

        /// <summary>
        /// Returns the actual underlying ODBC/OLEDB provider type from the connection string
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static ProviderType GetUnderlyingProviderTypeFromOleDb(string connectionString)
        {
            // Tests run on the lower-cased string in a fixed order and the first hit wins: a
            // provider name containing .ace. gives MsAccess, and a string containing both sqlncli
            // and oracle gives MsSql.
            if (connectionString.ToLower().Contains("sqlncli"))
            {
                return ProviderType.MsSql;
            }

            if (connectionString.ToLower().Contains(".jet.") || connectionString.ToLower().Contains(".ace."))
            {
                return ProviderType.MsAccess;
            }

            // Unlike GetOleDbDataSourceType, matching here ignores case, so oracle in any spelling
            // counts.
            if (connectionString.ToLower().Contains("msdaora") || connectionString.ToLower().Contains("oracle"))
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
        /// Get the database type, specific to the OleDb Provider
        /// http://support.microsoft.com/kb/249126
        /// (this works for an OleDb Connection -
        /// http://www.connectionstrings.com/oledb)
        /// </summary>
        private static DbType GetOleDbType(string providerDataType)
        {
            // The numeric text is taken as an OleDbType code; setting it on a parameter lets
            // OleDbParameter derive the matching DbType, e.g. OleDbType.Integer yields
            // DbType.Int32.
            OleDbParameter oleDbParameter = new OleDbParameter
                                                {
                                                    OleDbType = (OleDbType)Convert.ToInt32(providerDataType)
                                                };

            return oleDbParameter.DbType;
        }

        /// <summary>
        /// Get the database type, specific to the Odbc Provider
        /// </summary>
        private static DbType GetOdbcType(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, string providerDataType)
        {
            // Since the odbc provider can connect to any odbc conformant database, we'll need to query
            // the source data source once more to see what this source actually is.
            DataSourceType dataSourceType = GetOdbcDataSourceType(database);
            // Only three products are mapped; an Unknown source throws NotSupportedException named
            // after Odbc, which ProviderDataTypeToDbType and ReadSchemaColumns pass on.
            switch (dataSourceType)
            {
                case DataSourceType.Oracle:
                    return GetOracleDbType(providerDataType);
                case DataSourceType.MsSql:
                    return GetMsSqlDbType(providerDataType);
                case DataSourceType.MySql:
                    return GetMySqlDbType(providerDataType);
                default:
                    throw new NotSupportedException(ProviderType.Odbc.ToString());
            }
        }

        /// <summary>
        /// Get the database type, specific to the MSSQL Provider.
        /// </summary>
        /// <param name="providerDataType"></param>
        /// <returns></returns>
        private static DbType GetMsSqlDbType(string providerDataType)
        {
            //Microsoft SQL Server data providers use different parameter tokens to identify the SQL Server
            // data type.
            switch (providerDataType)
            {
                // Keys are exact lower-case SQL Server names; any other text, including upper-case
                // spellings or names with a length such as varchar(50), falls to DbType.String.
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
        /// Get the database type, specific to the Oracle Provider.
        /// </summary>
        /// <param name="providerDataType"></param>
        /// <returns></returns>
        private static DbType GetOracleDbType(string providerDataType)
        {
            //Oracle data providers use different parameter tokens to identify the Oracle data type.
            switch (providerDataType)
            {
                // Keys are exact upper-case Oracle names. BFILE and REF CURSOR throw
                // NotSupportedException instead of mapping, which ends ReadSchemaColumns for the
                // whole table.
                case "BFILE":
                    throw new NotSupportedException("BFILE");
                case "BLOB":
                    return DbType.Binary;
                case "CHAR":
                    return DbType.AnsiStringFixedLength;
                case "CLOB":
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
                    return DbType.DateTime;
                case "TIMESTAMP WITH LOCAL TIME ZONE":
                    return DbType.DateTime;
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
        /// Gets the Sqlite db type.
        /// </summary>
        /// <param name="providerDataType">Type of the provider data.</param>
        /// <returns></returns>
        private static DbType GetSqliteDbType(string providerDataType)
        {
            // Only four exact lower-case names are recognised; everything else, including text,
            // real or upper-case spellings, maps to DbType.String.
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

        /// <summary>
        /// Get the database type, specific to the MySql Provider
        /// http://www.homeandlearn.co.uk/php/MySQLDatatypes
        /// http://dev.mysql.com/doc/refman/5.0/en/index.html
        /// http://codetrick.net/net-connector-mapping-mysql-types-to-dotnet-types/
        /// </summary>
        /// <param name="providerDataType"></param>
        /// <returns></returns>
        private static DbType GetMySqlDbType(string providerDataType)
        {
            switch (providerDataType)
            {
                // Matches are exact and case-sensitive on lower-case MySQL names, with unsigned
                // variants listed separately; tinyint maps to Boolean whether signed or not, and
                // unlisted names such as varchar map to DbType.String.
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
                    return DbType.Boolean;
                case "tinyint unsigned":
                    return DbType.Boolean;
				default:
         			return DbType.String;
            }
        }

        #endregion
    }
}
