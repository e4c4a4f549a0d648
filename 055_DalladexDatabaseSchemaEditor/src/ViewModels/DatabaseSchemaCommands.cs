/*
 * Builds and runs the schema changes behind the schema editor. Each public operation creates a
 * Database from the connection info and resolves the engine with GetEngine, which looks through
 * ODBC and OLE DB to the product behind them. It quotes names with the provider's command builder
 * and passes one statement to Execute, which opens a fresh connection for each call. Column types
 * come from GetFieldTypeDefinition: the engine's entry in EngineFieldTypes when there is one,
 * otherwise the upper-cased DbFieldTypes name, with the size added for sized types.
 * IsSchemaEditable and IsRenameSupported let a caller check an engine before offering an
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;

namespace Dalladex.Database.SchemaEditor.ViewModels
{
    /// <summary>
    /// The DDL that the schema editor runs, in the dialect of the engine behind a connection
    /// (ODBC and OLE DB connections by the product underneath): create, rename and drop a table,
    /// add and drop a column. Names are quoted the engine's way.
    /// </summary>
    internal static class DatabaseSchemaCommands
    {
        /// <summary>
        /// Column types whose definition takes the column size.
        /// </summary>
        private static readonly DbFieldTypes[] SizedFieldTypes =
        {
            DbFieldTypes.NVarChar, DbFieldTypes.VarChar, DbFieldTypes.NChar, DbFieldTypes.Char, DbFieldTypes.Binary, DbFieldTypes.VarBinary
        };

        /// <summary>
        /// Where an engine does not take the SQL Server type name (the name of the DbFieldTypes
        /// member), its own type; {0} is the column size.
        /// </summary>
        private static readonly Dictionary<ProviderType, Dictionary<DbFieldTypes, string>> EngineFieldTypes = new Dictionary<ProviderType, Dictionary<DbFieldTypes, string>>
        {
            {
                ProviderType.MsSql, new Dictionary<DbFieldTypes, string>
                {
                    { DbFieldTypes.AutoNumber, "INT IDENTITY(1,1) PRIMARY KEY" }
                }
            },
            {
                ProviderType.MySql, new Dictionary<DbFieldTypes, string>
                {
                    { DbFieldTypes.AutoNumber, "INT AUTO_INCREMENT PRIMARY KEY" },
                    { DbFieldTypes.SmallMoney, "DECIMAL(10,4)" }, { DbFieldTypes.Money, "DECIMAL(19,4)" }, { DbFieldTypes.Float, "DOUBLE" },
                    { DbFieldTypes.DateTime2, "DATETIME(6)" }, { DbFieldTypes.DateTimeOffset, "VARCHAR(34)" }, { DbFieldTypes.SmallDateTime, "DATETIME" },
                    { DbFieldTypes.Image, "LONGBLOB" }, { DbFieldTypes.UniqueIdentifier, "CHAR(36)" }
                }
            },
            {
                ProviderType.Sqlite, new Dictionary<DbFieldTypes, string>
                {
                    { DbFieldTypes.AutoNumber, "INTEGER PRIMARY KEY AUTOINCREMENT" }
                }
            },
            {
                ProviderType.MsAccess, new Dictionary<DbFieldTypes, string>
                {
                    { DbFieldTypes.AutoNumber, "COUNTER PRIMARY KEY" },
                    { DbFieldTypes.NVarChar, "TEXT({0})" }, { DbFieldTypes.VarChar, "TEXT({0})" }, { DbFieldTypes.NChar, "TEXT({0})" }, { DbFieldTypes.Char, "TEXT({0})" },
                    { DbFieldTypes.TinyInt, "BYTE" }, { DbFieldTypes.BigInt, "DECIMAL(19,0)" }, { DbFieldTypes.SmallMoney, "CURRENCY" }, { DbFieldTypes.Money, "CURRENCY" },
                    { DbFieldTypes.Float, "DOUBLE" }, { DbFieldTypes.Real, "SINGLE" },
                    { DbFieldTypes.DateTime2, "DATETIME" }, { DbFieldTypes.DateTimeOffset, "DATETIME" }, { DbFieldTypes.SmallDateTime, "DATETIME" },
                    { DbFieldTypes.Date, "DATETIME" }, { DbFieldTypes.Time, "DATETIME" }, { DbFieldTypes.TimeStamp, "BINARY(8)" },
                    { DbFieldTypes.Image, "LONGBINARY" }, { DbFieldTypes.VarBinary, "BINARY({0})" }, { DbFieldTypes.UniqueIdentifier, "GUID" }
                }
            },
            {
                ProviderType.Oracle, new Dictionary<DbFieldTypes, string>
                {
                    { DbFieldTypes.AutoNumber, "NUMBER(10) PRIMARY KEY" },
                    { DbFieldTypes.NVarChar, "NVARCHAR2({0})" }, { DbFieldTypes.VarChar, "VARCHAR2({0})" },
                    { DbFieldTypes.Int, "NUMBER(10)" }, { DbFieldTypes.TinyInt, "NUMBER(3)" }, { DbFieldTypes.SmallInt, "NUMBER(5)" }, { DbFieldTypes.BigInt, "NUMBER(19)" },
                    { DbFieldTypes.SmallMoney, "NUMBER(10,4)" }, { DbFieldTypes.Money, "NUMBER(19,4)" }, { DbFieldTypes.Float, "BINARY_DOUBLE" }, { DbFieldTypes.Real, "BINARY_FLOAT" },
                    { DbFieldTypes.Bit, "NUMBER(1)" }, { DbFieldTypes.DateTime, "DATE" }, { DbFieldTypes.DateTime2, "TIMESTAMP" }, { DbFieldTypes.SmallDateTime, "DATE" },
                    { DbFieldTypes.DateTimeOffset, "TIMESTAMP WITH TIME ZONE" }, { DbFieldTypes.Time, "INTERVAL DAY TO SECOND" },
                    { DbFieldTypes.Image, "BLOB" }, { DbFieldTypes.Binary, "RAW({0})" }, { DbFieldTypes.VarBinary, "RAW({0})" }, { DbFieldTypes.UniqueIdentifier, "RAW(16)" }
                }
            }
        };

        /// <summary>
        /// Spreadsheets, text files and the desktop database files are read, not restructured.
        /// </summary>
        public static bool IsSchemaEditable(DatabaseConnectionInfo connectionInfo)
        {
            // File-based types are refused before any engine lookup. Every other type is editable
            // only when its resolved engine has an entry in EngineFieldTypes, so an engine missing
            // from that table returns false.
            switch (connectionInfo.DatabaseType)
            {
                case DatabaseType.Excel:
                case DatabaseType.TextFile:
                case DatabaseType.DBase:
                case DatabaseType.FoxPro:
                case DatabaseType.Paradox:
                    return false;
                default:
                    return EngineFieldTypes.ContainsKey(GetEngine(connectionInfo.CreateDatabase()));
            }
        }

        /// <summary>
        /// Access (Jet) has no DDL that renames a table.
        /// </summary>
        public static bool IsRenameSupported(DatabaseConnectionInfo connectionInfo)
        {
            // The resolved engine is compared, so an ODBC or OLE DB connection to Access also
            // returns false.
            return GetEngine(connectionInfo.CreateDatabase()) != ProviderType.MsAccess;
        }

        public static void CreateTable(DatabaseConnectionInfo connectionInfo, string tableName, IEnumerable<TableColumnViewModel> columns)
        {
            var database = connectionInfo.CreateDatabase();
            var engine = GetEngine(database);
            // Each column becomes its quoted name followed by its type. For example, an NVarChar
            // column of size 50 gives NVARCHAR(50) on SQL Server and TEXT(50) on Access. With no
            // columns, the brackets hold an empty list.
            var definitions = columns.Select(column => Quote(database, column.ColumnName) + " " + GetFieldTypeDefinition(engine, column.FieldType, column.FieldSize));
            Execute(connectionInfo, database, "CREATE TABLE " + Quote(database, tableName) + " (" + string.Join(", ", definitions) + ")");
        }

        public static void RenameTable(DatabaseConnectionInfo connectionInfo, string tableName, string newTableName)
        {
            var database = connectionInfo.CreateDatabase();
            switch (GetEngine(database))
            {
                case ProviderType.MsSql:
                    // sp_rename receives the names as values bound to @objname and @newname in
                    // that order, not as quoted identifiers.
                    Execute(connectionInfo, database, "EXEC sp_rename @objname, @newname", tableName, newTableName);
                    break;
                case ProviderType.MySql:
                    Execute(connectionInfo, database, "RENAME TABLE " + Quote(database, tableName) + " TO " + Quote(database, newTableName));
                    break;
                case ProviderType.MsAccess:
                    // This is reached only by a caller that did not check IsRenameSupported first.
                    throw new NotSupportedException("RENAME TABLE");
                default:
                    // SQLite, Oracle and any other engine use ALTER TABLE with RENAME TO.
                    Execute(connectionInfo, database, "ALTER TABLE " + Quote(database, tableName) + " RENAME TO " + Quote(database, newTableName));
                    break;
            }
        }

        public static void DropTable(DatabaseConnectionInfo connectionInfo, string tableName)
        {
            var database = connectionInfo.CreateDatabase();
            Execute(connectionInfo, database, "DROP TABLE " + Quote(database, tableName));
        }

        public static void AddColumn(DatabaseConnectionInfo connectionInfo, string tableName, TableColumnViewModel column)
        {
            var database = connectionInfo.CreateDatabase();
            var engine = GetEngine(database);
            // The definition is built as in CreateTable, so an AutoNumber column carries its
            // PRIMARY KEY clause here too.
            var definition = Quote(database, column.ColumnName) + " " + GetFieldTypeDefinition(engine, column.FieldType, column.FieldSize);
            // SQL Server takes no COLUMN keyword, Oracle a list in brackets, Jet needs the keyword.
            switch (engine)
            {
                case ProviderType.MsSql:
                    definition = "ADD " + definition;
                    break;
                case ProviderType.Oracle:
                    definition = "ADD (" + definition + ")";
                    break;
                // MySQL, SQLite and Access all take this branch and get ADD COLUMN.
                default:
                    definition = "ADD COLUMN " + definition;
                    break;
            }
            Execute(connectionInfo, database, "ALTER TABLE " + Quote(database, tableName) + " " + definition);
        }

        public static void DropColumn(DatabaseConnectionInfo connectionInfo, string tableName, string columnName)
        {
            var database = connectionInfo.CreateDatabase();
            // Every engine gets the same DROP COLUMN form; only the quoting differs.
            Execute(connectionInfo, database, "ALTER TABLE " + Quote(database, tableName) + " DROP COLUMN " + Quote(database, columnName));
        }

        public static string GetFieldTypeDefinition(ProviderType engine, DbFieldTypes fieldType, long fieldSize)
        {
            string definition;
            Dictionary<DbFieldTypes, string> engineTypes;
            // The fallback applies when the engine has no table or the type has no entry. For
            // example, MySQL Float gives DOUBLE from the table, while MySQL Int has no entry and
            // becomes INT.
            if (!EngineFieldTypes.TryGetValue(engine, out engineTypes) || !engineTypes.TryGetValue(fieldType, out definition))
            {
                // The invariant culture keeps the upper-casing independent of the user's culture.
                // For example, SQL Server VarChar becomes VARCHAR({0}) because it is a sized type.
                definition = fieldType.ToString().ToUpper(CultureInfo.InvariantCulture) + (SizedFieldTypes.Contains(fieldType) ? "({0})" : string.Empty);
            }
            // The size fills {0} where present, so VARCHAR({0}) with size 100 gives VARCHAR(100).
            // Entries without {0} ignore the size: Oracle Int is always NUMBER(10).
            return string.Format(CultureInfo.InvariantCulture, definition, fieldSize);
        }

        /// <summary>
        /// The engine of the connection; for ODBC and OLE DB the product they reach.
        /// </summary>
        private static ProviderType GetEngine(Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            // GetProviderType names the client library, so ODBC and OLE DB are resolved one step
            // further to pick the product's dialect.
            var providerType = database.GetProviderType();
            switch (providerType)
            {
                case ProviderType.Odbc:
                    return database.GetUnderlyingProviderTypeFromOdbc();
                case ProviderType.OleDb:
                    return database.GetUnderlyingProviderTypeFromOleDb();
                default:
                    return providerType;
            }
        }

        private static string Quote(Microsoft.Practices.EnterpriseLibrary.Data.Database database, string name)
        {
            // The provider's command builder supplies the quote characters; when there is no
            // builder, the name is used unquoted.
            var commandBuilder = database.DbProviderFactory.CreateCommandBuilder();
            if (commandBuilder == null)
            {
                return name;
            }
            // The prefix and suffix are read only after FixupQuotePrefixSuffix has run on the
            // builder.
            database.FixupQuotePrefixSuffix(commandBuilder);
            // A suffix inside the name is doubled so it cannot end the quoting early. With [ and ]
            // as quotes, a]b becomes [a]]b].
            return commandBuilder.QuotePrefix + name.Replace(commandBuilder.QuoteSuffix, commandBuilder.QuoteSuffix + commandBuilder.QuoteSuffix) + commandBuilder.QuoteSuffix;
        }

        /// <summary>
        /// Runs one statement in the connection's database; values go in as parameters @objname,
        /// @newname in that order.
        /// </summary>
        private static void Execute(DatabaseConnectionInfo connectionInfo, Microsoft.Practices.EnterpriseLibrary.Data.Database database, string commandText, params string[] values)
        {
            // Each call opens and disposes its own connection, so consecutive statements from the
            // editor each run on a fresh connection.
            using (var connection = database.CreateConnection())
            {
                connection.Open();
                // When the info names a database other than the one the connection opened on, the
                // code switches to it. The comparison is case-sensitive, so a name that differs
                // only in case also triggers ChangeDatabase.
                if (!string.IsNullOrEmpty(connectionInfo.DatabaseName) && !connection.Database.Equals(connectionInfo.DatabaseName, StringComparison.InvariantCulture))
                {
                    connection.ChangeDatabase(connectionInfo.DatabaseName);
                }
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    // Values bind to names by position. Only the SQL Server rename passes values,
                    // so every other statement runs with no parameters.
                    var names = new[] { "@objname", "@newname" };
                    for (var i = 0; i < values.Length; i++)
                    {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = names[i];
                        parameter.Value = values[i];
                        command.Parameters.Add(parameter);
                    }
                    // Errors raised by the engine are not caught here and reach the caller.
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
