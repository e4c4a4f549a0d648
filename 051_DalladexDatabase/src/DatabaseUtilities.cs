using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Dalladex.Database.Extensions;
using SyneRa;

namespace Dalladex.Database
{
    public static class DatabaseUtilities
    {
        /// <summary>
        /// Tokens of a log caption list (a TokenValueDictionary) for the registered card's custom (search) fields.
        /// </summary>
        public enum RegisteredCardFields
        {
            CustomField1Idx = 1,
            CustomField2Idx,
            CustomField3Idx,
            CustomField4Idx
        }

        /// <summary>
        /// Tokens of a log caption list for the report fields, after the custom fields.
        /// </summary>
        public enum ReportFields
        {
            Field1Idx = 5,
            Field2Idx,
            Field3Idx,
            Field4Idx,
            Field5Idx,
            Field6Idx,
            Field7Idx,
            Field8Idx
        }

        private const string HiddenPassword = "*****";
        private static readonly string[] PasswordKeys = { "password", "pwd", "jet oledb:database password" };
        private static readonly string[] Vb6OnlyKeys = { "provider", "driver" };

        /// <summary>
        /// The table used when external databases are not allowed: the current product's
        /// free-edition sample table.
        /// </summary>
        public static string GetDefaultTableName()
        {
            return SampleTableTypeUtils.GetFreeEditionTableName(Features.Instance().Product);
        }

        /// <summary>
        /// The text that encloses a date-time literal in the SQL of the database type.
        /// </summary>
        public static string GetDateTimeIdentifierPrefixForDbType(DatabaseType dbType)
        {
            return FilterHelper.GetDateTimeIdentifierPrefixForDbType(dbType);
        }

        /// <summary>
        /// The connection string with each password value replaced by asterisks; a string that
        /// cannot be parsed gives an empty string.
        /// </summary>
        public static string HidePasswordInConnectionString(string connectionString)
        {
            return EditPasswordKeys(connectionString, (builder, key) => builder[key] = HiddenPassword);
        }

        /// <summary>
        /// The connection string without its password entries; a string that cannot be parsed
        /// gives an empty string.
        /// </summary>
        public static string RemovePasswordFromConnectionString(string connectionString)
        {
            return EditPasswordKeys(connectionString, (builder, key) => builder.Remove(key));
        }

        /// <summary>
        /// The connection string that the .NET provider of the type takes, from the setting a VB6
        /// caller holds: a file or DSN for the types whose session settings hold one (as
        /// ConnectionInfoUtilities.ParseJdoSessionXml reads them), else an ADO connection string,
        /// whose OLE DB provider or ODBC driver the .NET provider of the type replaces.
        /// </summary>
        public static string AdjustConnectionStringFromVb6(DatabaseType dbType, string connectionString)
        {
            switch (dbType)
            {
                case DatabaseType.SampleDatabase:
                case DatabaseType.MsAccess:
                case DatabaseType.Excel:
                case DatabaseType.TextFile:
                case DatabaseType.OdbcDsnFile:
                case DatabaseType.OdbcNamedDsn:
                case DatabaseType.OleDbUdlFile:
                    var connectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(dbType);
                    connectionInfo.DataSource = connectionString;
                    return connectionInfo.GetConnectionString();
                case DatabaseType.OleDbConnectionString:
                    return connectionString;
                default:
                    var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                    foreach (var key in Vb6OnlyKeys)
                        builder.Remove(key);
                    return builder.ConnectionString;
            }
        }

        /// <summary>
        /// The names of the table's text columns, as the database spells them.
        /// </summary>
        public static List<string> GetCharacterFieldNames(DatabaseType dbType, string connectionString, string tableName)
        {
            var columns = CreateDatabase(dbType, connectionString).ReadSchemaColumns(dbType, tableName, null, false);
            return columns == null
                ? new List<string>()
                : columns.Values.Where(column => column.DbType.IsCharacterDataType()).Select(column => column.ColumnName).ToList();
        }

        /// <summary>
        /// The distinct values of a column, empty values left out.
        /// </summary>
        public static List<string> GetUniqueFieldValues(DatabaseType dbType, string connectionString, string tableName, string primaryField, string fieldName)
        {
            var tableSource = new TableSource(CreateDatabase(dbType, connectionString), tableName, primaryField, dbType);
            var values = new List<string>();
            tableSource.ExecuteSelectCommand(tableSource.CreateDistinctCommand(fieldName, null), (row, state) =>
            {
                var value = row[0].ToString();
                if (value.Length > 0)
                    values.Add(value);
            }, null);
            return values;
        }

        private static Microsoft.Practices.EnterpriseLibrary.Data.Database CreateDatabase(DatabaseType dbType, string connectionString)
        {
            var connectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(dbType);
            connectionInfo.CustomConnectionString = connectionString;
            return connectionInfo.CreateDatabase();
        }

        private static string EditPasswordKeys(string connectionString, Action<DbConnectionStringBuilder, string> edit)
        {
            if (string.IsNullOrEmpty(connectionString))
                return string.Empty;

            try
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                List<string> passwordKeys = builder.Keys.Cast<string>().Where(key => PasswordKeys.Contains(key.ToLowerInvariant())).ToList();
                foreach (var key in passwordKeys)
                    edit(builder, key);
                return builder.ConnectionString;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }
    }
}
