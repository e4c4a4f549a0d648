using System;

namespace Dalladex.Database
{
    /// <summary>
    /// Represents a Connection String configuration
    /// </summary>
    public class ConnectionInfo : ICloneable
    {
        /// <summary>
        /// Gets the name of Provider associated with the DataSource
        /// </summary>
        public string ProviderName
        {
            // The returned strings are ADO.NET provider invariant names that DbProviderFactories
            // resolves. The Oracle, MySQL and SQLite providers must be installed and registered
            // for the lookup to succeed.
            get
            {
                switch (DatabaseType)
                {
                    // The SampleDb type shares the OleDb provider with the file-based Access and
                    // Excel sources.
                    case DatabaseType.SampleDb:
                    case DatabaseType.MsAccess:
                    case DatabaseType.Excel:
                    case DatabaseType.OleDbUdlFile:
                    case DatabaseType.OleDbProvider:
                        return "System.Data.OleDb";
                    case DatabaseType.OdbcFileDsn:
                    case DatabaseType.OdbcNamedDsn:
                        return "System.Data.Odbc";
                    // The VeldaVio type connects through the SQL Server client provider.
                    case DatabaseType.VeldaVio:
                    case DatabaseType.MsSql:
                        return "System.Data.SqlClient";
                    case DatabaseType.Oracle:
                        return "Oracle.DataAccess.Client";
                    case DatabaseType.MySql:
                        return "MySql.Data.MySqlClient";
                    case DatabaseType.Sqlite:
                        return "System.Data.SQLite";
                    // An unlisted DatabaseType falls back to OleDb and raises no error, so each
                    // new enum member needs its own case here.
                    default:
                        return "System.Data.OleDb";
                }
            }
        }

        /// <summary>
        /// Gets/Sets the Data Source
        /// </summary>
        public string DataSource { get; set; }

        /// <summary>
        /// Gets/Sets the Database
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// Gets/Sets the UserId
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets/Sets the Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets/Sets a value indicating whether to use Dalladex Database password
        /// </summary>
        public bool UseDalladexDatabasePassword { get; set; }

        /// <summary>
        /// Gets/Sets the DatabaseType
        /// </summary>
        public DatabaseType DatabaseType { get; set; }

        /// <summary>
        /// Clone obj
        /// </summary>
        /// <returns>cloned object</returns>
        public object Clone()
        {
            // MemberwiseClone is shallow. Every field is a string, bool or enum, and strings
            // cannot be changed, so the clone shares no mutable state with the original, Password
            // included.
            return MemberwiseClone();
        }
    }
}
