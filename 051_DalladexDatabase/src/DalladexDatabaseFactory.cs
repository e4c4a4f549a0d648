using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Database
{
    public static class DalladexDatabaseFactory
    {
        public const string VeldaVioDefaultInstanceName = "\\DALLADEX";
        public const string VeldaVioDefaultDatabaseName = "Dalladex";
        public const string VeldaVioGroupTablesDatabaseName = "GroupTables";


        /// <summary>
        /// Reads database schema information returning a 
        /// Dictionary&lt; string, DalladexSchemaTable &gt; containing the tables.
        /// </summary>
        /// <param name="databaseConnectionInfo">The Dalladex Database Connection Information</param>
        /// <returns>All the Tables on the given Dalladex server.</returns>
        public static Dictionary<string, DalladexSchemaTable> GetDalladexSchemaTables(DatabaseConnectionInfo databaseConnectionInfo)
        {
            // A null connection gives an empty dictionary rather than an exception, so callers can
            // always enumerate the result.
            if (databaseConnectionInfo == null)
                return new Dictionary<string, DalladexSchemaTable>();
            // The ?? keeps the promise of a non-null result even when the schema read returns
            // null.
            return databaseConnectionInfo.CreateDatabase().ReadSchemaTables(databaseConnectionInfo.DatabaseName) ?? new Dictionary<string, DalladexSchemaTable>();
        }



        /// <summary>
        /// Reads database schema information returning a 
        /// Dictionary&lt; string, DalladexSchemaColumn &gt; containing the columns.
        /// </summary>
        /// <param name="databaseConnectionInfo">The Dalladex Database Connection Information</param>
        /// <param name="tableName">The table to obtain column information from.</param>
        /// <returns>All the columns on a given table.</returns>
        public static Dictionary<string, DalladexSchemaColumn> GetDalladexSchemaColumns(DatabaseConnectionInfo databaseConnectionInfo, string tableName)
        {
            // An empty table name counts as missing and yields an empty dictionary without
            // touching the database.
            if (databaseConnectionInfo == null || String.IsNullOrEmpty(tableName))
                return new Dictionary<string, DalladexSchemaColumn>();
            return databaseConnectionInfo.CreateDatabase().ReadSchemaColumns(databaseConnectionInfo.DatabaseType, tableName, databaseConnectionInfo.DatabaseName) ?? new Dictionary<string, DalladexSchemaColumn>();
        }


        /// <summary>
        /// Obtains the first primary key column in a table. Returns
        /// an empty string when the primary key could not be found.
        /// </summary>
        /// <param name="databaseConnectionInfo">The Dalladex Database Connection Information</param>
        /// <param name="tableName">The table to obtain primary key information from.</param>
        /// <returns>Returns a column name.</returns>
        public static string GetPrimaryKeyColumn(DatabaseConnectionInfo databaseConnectionInfo, string tableName)
        {
            if (databaseConnectionInfo == null || String.IsNullOrEmpty(tableName))
            {
                return String.Empty;
            }
            // Only the first key is used, so on a composite primary key the other key columns are
            // ignored.
            List<string> primaryKeyColumns = databaseConnectionInfo.CreateDatabase().GetPrimaryKeys(tableName, databaseConnectionInfo.DatabaseName);
            // An empty list gives String.Empty, which DetermineAndSetPrimaryKey treats as "no key
            // found".
            return primaryKeyColumns.Count > 0 ? primaryKeyColumns[0] : String.Empty;
        }



        /// <summary>
        /// Obtains all the column names in a table. Returns
        /// an empty List string when the columns could not be found.
        /// </summary>
        /// <param name="databaseConnectionInfo">The Dalladex Database Connection Information</param>
        /// <param name="tableName">The table to obtain primary key information from.</param>
        /// <returns>Returns a List of column names with column names in all lower case.</returns>
        public static List<String> GetSchemaColumnNames(DatabaseConnectionInfo databaseConnectionInfo, string tableName)
        {
            if (databaseConnectionInfo == null || String.IsNullOrEmpty(tableName))
            {
                return new List<string>();
            }
            Dictionary<string, DalladexSchemaColumn> columnInfos = GetDalladexSchemaColumns(databaseConnectionInfo, tableName);
            // Keys come straight from the schema dictionary, so their case is whatever
            // ReadSchemaColumns used for the keys.
            return columnInfos == null ? new List<string>() : columnInfos.Keys.ToList();
        }


        /// <summary>
        /// Obtains all the Binary column names in a table. Returns
        /// an empty List string when the columns could not be found.
        /// </summary>
        /// <param name="databaseConnectionInfo">The Dalladex Database Connection Information</param>
        /// <param name="tableName">The table to obtain binary column information from.</param>
        /// <returns>Returns a List of binary column names with column names in all lower case.</returns>
        public static List<String> GetSchemaBinaryColumnNames(DatabaseConnectionInfo databaseConnectionInfo, string tableName)
        {
            if (databaseConnectionInfo == null || String.IsNullOrEmpty(tableName))
            {
                return new List<String>();
            }
            Dictionary<string, DalladexSchemaColumn> columnInfos = GetDalladexSchemaColumns(databaseConnectionInfo, tableName);
            // A column counts as binary only when its DbType is exactly DbType.Binary; every other
            // type lands in the text list.
            return columnInfos == null
                       ? new List<String>()
                       : columnInfos.Where(column => column.Value.DbType == DbType.Binary).Select(
                           column => column.Key).
                             ToList();
        }


        /// <summary>
        /// Obtains all the Non Binary column names in a table. Returns
        /// an empty List string when the columns could not be found.
        /// </summary>
        /// <param name="databaseConnectionInfo">The Dalladex Database Connection Information</param>
        /// <param name="tableName">The table to obtain non binary column information from.</param>
        /// <returns>Returns a List of non binary column names with column names in all lower case.</returns>
        public static List<String> GetSchemaTextColumnNames(DatabaseConnectionInfo databaseConnectionInfo, string tableName)
        {
            if (databaseConnectionInfo == null || String.IsNullOrEmpty(tableName))
            {
                return new List<String>();
            }
            Dictionary<string, DalladexSchemaColumn> columnInfos = GetDalladexSchemaColumns(databaseConnectionInfo, tableName);
            // This is the complement of the binary filter, so each column appears in exactly one
            // of the two lists.
            return columnInfos != null
                       ? columnInfos.Where(column => column.Value.DbType != DbType.Binary).Select(
                             column => column.Key).ToList()
                       : new List<String>();
        }


        /// <summary>
        /// Returns an empty list when the provider has no enumerator or finds no sources.
        /// </summary>
        internal static List<String> SearchForDatabaseServers(string providerName, bool includeServerAndInstanceName)
        {
            if (String.IsNullOrEmpty(providerName))
                return new List<string>();

            List<String> serverList = new List<String>();
            // GetFactory throws ArgumentException for a provider name that is not registered.
            DbDataSourceEnumerator dbDataSourceEnumerator = DbProviderFactories.GetFactory(providerName).CreateDataSourceEnumerator();
            if (dbDataSourceEnumerator != null)
            {
                DataTable dataTable = dbDataSourceEnumerator.GetDataSources();
                if (dataTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // Column 0 holds the server name and column 1 the instance name in the
                        // data source table.
                        String serverName = row[0] != null ? row[0].ToString() : String.Empty;
                        String instanceName = row[1] != null ? row[1].ToString() : String.Empty;
                        // Servers with no named instance are left out of the list entirely, even
                        // when only server names are requested.
                        if (instanceName.Length > 0)
                        {
                            // For example server "HOST" with instance "SQLEXPRESS" gives
                            // "HOST\SQLEXPRESS", or just "HOST" when the flag is false.
                            string instance = serverName + (includeServerAndInstanceName ? "\\" + instanceName : String.Empty);
                            serverList.Add(instance);
                        }
                    }
                }
            }
            return serverList;
        }


        /// <summary>
        /// Creates an instance of a Dalladex Database Connection info class.
        /// </summary>
        /// <param name="databaseType">The database type to create.</param>
        /// <returns>A members of database connection class.</returns>
        public static DatabaseConnectionInfo CreateDatabaseConnectionInfo(DatabaseType databaseType)
        {
            // Unknown, DBase, FoxPro and Paradox throw NotSupportedException; values outside the
            // enum throw ArgumentOutOfRangeException.
            switch (databaseType)
            {
                case DatabaseType.Unknown:
                    throw new NotSupportedException();
                case DatabaseType.VeldaVio:
                    return new VeldaVioConnectionInfo();
                case DatabaseType.Sqlite:
                    return new SqliteConnectionInfo();
                case DatabaseType.SampleDatabase:
                    return new SampleDatabaseConnectionInfo();
                case DatabaseType.MsAccess:
                    return new MsAccessConnectionInfo();
                case DatabaseType.Excel:
                    return new ExcelConnectionInfo();
                case DatabaseType.JltFile:
                    return new JltFileConnectionInfo();
                // TextFile maps to the CSV connection type.
                case DatabaseType.TextFile:
                    return new CsvConnectionInfo();
                case DatabaseType.DBase:
                    throw new NotSupportedException();
                case DatabaseType.FoxPro:
                    throw new NotSupportedException();
                case DatabaseType.Paradox:
                    throw new NotSupportedException();
                case DatabaseType.OdbcDsnFile:
                    return new OdbcFileDsnConnectionInfo();
                case DatabaseType.OdbcNamedDsn:
                    return new OdbcNamedDsnConnectionInfo();
                case DatabaseType.OleDbUdlFile:
                    return new OleDbUdlFileConnectionInfo();
                case DatabaseType.OleDbConnectionString:
                    return new OleDbConnectionStringConnectionInfo();
                case DatabaseType.MsSqlServer:
                    return new MsSqlServerConnectionInfo();
                case DatabaseType.MySql:
                    return new MySqlConnectionInfo();
                case DatabaseType.Oracle:
                    return new OracleConnectionInfo();
                default:
                    throw new ArgumentOutOfRangeException("databaseType");
            }
        }

        /// <summary>
        /// Turns an Address XElement DbType attribute into a JdoDatabaseType.
        /// </summary>
        public static DatabaseType ConvertAddressDbTypeToJdoDatabaseType(string addressDbType)
        {
            // The codes are strings "0" to "7"; any other text, including null, maps to Unknown.
            switch (addressDbType)
            {
                case "0":
                    return DatabaseType.JltFile;
                case "1":
                    return DatabaseType.VeldaVio;
                case "2":
                    return DatabaseType.MsAccess;
                case "3":
                    return DatabaseType.OdbcDsnFile;
                case "4":
                    return DatabaseType.OdbcNamedDsn;
                case "5":
                    return DatabaseType.OleDbUdlFile;
                case "6":
                    return DatabaseType.OleDbConnectionString;
                case "7":
                    return DatabaseType.MySql;
            }
            return DatabaseType.Unknown;
        }
    }
}
