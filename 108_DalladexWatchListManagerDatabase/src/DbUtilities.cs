/*
 * Creates ADO.NET provider objects for a watch-list DatabaseType and reads table structure through
 * them. Access and OLE DB connection strings use the OleDb classes and ODBC DSNs use Odbc, while
 * the internal server type picks one or the other from
 * ApplicationServices.GetVeldaVioDatabaseType() on each call. CreateDbConnection, CreateDbCommand
 * and CreateDbDataAdapter cast each other's results, so they must be called in that order with the
 * same dbType. GetColumnsDataSet chains them to fetch an empty result that carries the table's
 * columns, and two helpers give the delimiters for date literals.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using Dalladex.Database;
using Dalladex.Desktop.Common.Services;

namespace Dalladex.WatchListManager.Database
{
    /// <summary>
    /// Enumeration of the supported database types.
    /// </summary>
    public enum DatabaseType
    {
        ///<summary>
        /// Microsoft Access database.
        ///</summary>
        DbTypeAccess = 0,

        ///<summary>
        /// OleDb connection.
        ///</summary>
        DbTypeConnectionString = 1,

        ///<summary>
        /// ODBC connection.
        ///</summary>
        DbTypeOdbcDsn = 2,

        ///<summary>
        /// Internal Dalladex Server Database
        ///</summary>
        DbTypeSample = 3
    }

    public static class DbUtiities
    {
        /// <summary>
        /// Create a connection object of the correct type.
        /// </summary>
        public static DbConnection CreateDbConnection(DatabaseType dbType, string connectionString)
        {
            // Stays null, and null is returned, when no case matches, including an internal server
            // setting other than the five values handled below.
            DbConnection connection = null;

            switch (dbType)
            {
                case DatabaseType.DbTypeAccess:
                case DatabaseType.DbTypeConnectionString:
                       connection = new OleDbConnection(connectionString);
                       break;

                case DatabaseType.DbTypeOdbcDsn:
                    connection = new OdbcConnection(connectionString);
                    break;

                case DatabaseType.DbTypeSample:
                    // Read anew on every call, so the provider follows the application's current
                    // database setting.
                    Dalladex.Database.DatabaseType veldaVioDbType = ApplicationServices.GetVeldaVioDatabaseType();
                    switch (veldaVioDbType)
                    {
                        // Only MsSqlServer maps to Odbc here and the other listed values map to
                        // OleDb. The command and adapter factories below must pick the same class,
                        // or their casts fail.
                        case Dalladex.Database.DatabaseType.MsSqlServer:
                            connection = new OdbcConnection(connectionString);
                            break;
                        case Dalladex.Database.DatabaseType.OleDbConnectionString:
                        case Dalladex.Database.DatabaseType.MsAccess:
                        case Dalladex.Database.DatabaseType.Unknown:
                            connection = new OleDbConnection(connectionString);
                            break;
                        case Dalladex.Database.DatabaseType.MySql:
                            connection = new OleDbConnection(connectionString);
                            break;
                    }

                    break;
            }

           
            return connection;
        }

        /// <summary>
        /// Create a command object of the correct type.
        /// </summary>
        public static DbCommand CreateDbCommand(DatabaseType dbType, string commandText, DbConnection connection)
        {
            DbCommand command = null;

            // The connection must come from CreateDbConnection with the same dbType, or the cast
            // to OleDbConnection or OdbcConnection throws InvalidCastException.
            switch (dbType)
            {
                case DatabaseType.DbTypeAccess:
                case DatabaseType.DbTypeConnectionString:
                    command = new OleDbCommand(commandText, (OleDbConnection)connection);
                    break;

                case DatabaseType.DbTypeSample:
                    Dalladex.Database.DatabaseType veldaVioDbType = ApplicationServices.GetVeldaVioDatabaseType();
                    switch (veldaVioDbType)
                    {
                        case Dalladex.Database.DatabaseType.Unknown:
                        case Dalladex.Database.DatabaseType.OleDbConnectionString:
                        case Dalladex.Database.DatabaseType.MsAccess:
                        case Dalladex.Database.DatabaseType.MySql:
                            command = new OleDbCommand(commandText, (OleDbConnection)connection);
                            break;
                        // Covers MsSqlServer and any value not listed, which matches the Odbc
                        // connection that CreateDbConnection makes for MsSqlServer.
                        default:
                            command = new OdbcCommand(commandText, (OdbcConnection)connection);
                            break;
                    }
                    break;

                case DatabaseType.DbTypeOdbcDsn:
                    command = new OdbcCommand(commandText, (OdbcConnection)connection);
                    break;

            }

            return command;
        }


        /// <summary>
        /// Get a data adapter of the correct type.
        /// </summary>
        public static DbDataAdapter CreateDbDataAdapter(DatabaseType dbType, DbCommand command)
        {
            DbDataAdapter dataAdapter = null;

            // Takes the command from CreateDbCommand with the same dbType, or the cast to
            // OleDbCommand or OdbcCommand throws.
            switch (dbType)
            {
                case DatabaseType.DbTypeAccess:
                case DatabaseType.DbTypeConnectionString:
                    dataAdapter = new OleDbDataAdapter((OleDbCommand)command);
                    break;

                case DatabaseType.DbTypeSample:
                    Dalladex.Database.DatabaseType veldaVioDbType = ApplicationServices.GetVeldaVioDatabaseType();
                    switch (veldaVioDbType)
                    {
                        case Dalladex.Database.DatabaseType.Unknown:
                        case Dalladex.Database.DatabaseType.OleDbConnectionString:
                        case Dalladex.Database.DatabaseType.MsAccess:
                        case Dalladex.Database.DatabaseType.MySql:
                            dataAdapter = new OleDbDataAdapter((OleDbCommand)command);
                            break;
                        default:
                            dataAdapter = new OdbcDataAdapter((OdbcCommand)command);
                            break;
                    }
                    break;

                case DatabaseType.DbTypeOdbcDsn:
                    dataAdapter = new OdbcDataAdapter((OdbcCommand)command);
                    break;
            }

            return dataAdapter;
        }

        /// <summary>
        /// Get the table literals for the database type.
        /// </summary>
        public static void GetDbTableLiterals(DbConnection connection, out string tablePrefix, out string tableSuffix)
        {
            // Opens and closes the connection itself, so the connection must be closed on entry,
            // because DbConnection.Open throws InvalidOperationException on an open connection.
            connection.Open();
            DataTable dt = connection.GetSchema("DataSourceInformation");
            connection.Close();
            // Takes the first schema row and turns the item at the constant position into text.
            // For a value "[]" the prefix is "[" and the suffix is "]". A one-character value
            // gives that character for both, and an empty value makes the indexing throw
            // IndexOutOfRangeException.
            string tableLiterals = dt.Rows[0].ItemArray[Constants.DataSourceInformationLiteralsIndex].ToString();
            tablePrefix = tableLiterals[0].ToString();
            tableSuffix = tableLiterals[tableLiterals.Length-1].ToString();

        }

        /// <summary>
        /// Retrieve the column structure 
        /// </summary>
        public static DataSet GetColumnsDataSet(DbWatchListConnectionSettings connectionSettings)
        {
            // Builds the connection from the stored settings. It is closed again after
            // GetDbTableLiterals, and Fill opens and closes it itself.
            DbConnection connection = CreateDbConnection(connectionSettings.DbType, connectionSettings.BuildConnectionString());
            string tablePrefix;
            string tableSuffix;
            GetDbTableLiterals(connection, out tablePrefix, out tableSuffix);
            DataSet dsWorkingData = new DataSet();
            DatabaseType dbType = connectionSettings.DbType;
            // WHERE (1=0) matches no row, so only the column structure comes back. With TableName
            // Orders and literals [ and ], the text is SELECT * FROM [Orders] WHERE (1=0).
            DbCommand command = CreateDbCommand(dbType, "SELECT * FROM " + tablePrefix + connectionSettings.TableName + tableSuffix + " WHERE (1=0)", connection);
            DbDataAdapter dataAdapter = CreateDbDataAdapter(connectionSettings.DbType, command);
            // AddWithKey makes Fill also load primary key information into the new table's schema,
            // not only the column names and types.
            dataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            // No table name is given, so Fill puts the result in a table named Table.
            dataAdapter.Fill(dsWorkingData);
            return dsWorkingData;
        }


        /// <summary>
        /// Access dates go between # marks. Every other type, and any integer cast to the enum
        /// outside its members, uses single quotes.
        /// </summary>
        public static char GetDateTimeIdentifierPrefixForDatabaseType(DatabaseType dbType)
        {
            switch (dbType)
            {
                case DatabaseType.DbTypeAccess:
                    return '#';
                case DatabaseType.DbTypeConnectionString:
                case DatabaseType.DbTypeOdbcDsn:
                case DatabaseType.DbTypeSample:
                    return '\'';

            }
            return '\'';
        }

        /// <summary>
        /// Returns the same character as the prefix method for each type, so a date literal is
        /// closed with the character that opened it.
        /// </summary>
        public static char GetDateTimeIdentifierSuffixForDatabaseType(DatabaseType dbType)
        {
            switch (dbType)
            {
                case DatabaseType.DbTypeAccess:
                    return '#';
                case DatabaseType.DbTypeConnectionString:
                case DatabaseType.DbTypeOdbcDsn:
                case DatabaseType.DbTypeSample:
                    return '\'';
               
            }
            return '\'';
        }
    }
}
