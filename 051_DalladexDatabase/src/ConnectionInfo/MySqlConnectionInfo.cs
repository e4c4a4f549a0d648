/*
 * Describes a MySQL server connection, with DataSource as the server name and DatabaseName as the
 * schema. Both are formatted into a Server/Database string, and the credentials are appended to
 * it. The same built string is used to connect and list the server's databases for selection,
 * minus MySQL's own system schemas.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using SyneRa;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// MySQL Server connection info.
    /// </summary>
    /// <remarks>
    /// .NET provider: MySQL Data Provider (MySql.Data.MySqlClient)
    /// http://dev.mysql.com/downloads/connector/net/1.0.html
    /// </remarks>
    /// <example>
    /// Server=myDataBaseServerMachineName;Database=myDatabase;User ID=user;Password=password;Pooling=false
    /// </example>
    public class MySqlConnectionInfo : DatabaseConnectionInfo
    {
        private const string MySqlProvider = "MySql.Data.MySqlClient";
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.MySqlConnectionInfo";

        // http://www.connectionstrings.com/mysql
        //Standard Security
        // Server=myDataBaseServerMachineName;Database=myDatabase;User ID=user;Password=password;Pooling=false 
        private const string ConnectionStringFormat = "Server={0};Database={1};";

        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.MySql;

        public MySqlConnectionInfo()
        {
            ProviderName = MySqlProvider;
        }

        public override bool IsFileSelectionSupported() { return false; }

        public override bool IsDatabaseSelectionSupported() { return true; }

        public override bool IsLoginIdSupported() { return true; }

        public override bool IsPasswordSupported() { return true; }

        /// <summary>
        /// When DataSource is empty, no Server or Database keys are written and the result holds
        /// only the credentials. For example, DataSource "db1" with DatabaseName "shop" gives
        /// Server=db1;Database=shop; followed by userid and password.
        /// </summary>
        protected override string BuildConnectionString()
        {
            var connectionStringBuilder = new DbConnectionStringBuilder();
            if (!string.IsNullOrEmpty(DataSource))
            {
                connectionStringBuilder.ConnectionString = string.Format(ConnectionStringFormat, DataSource, DatabaseName);
            }

            // Credentials are added unconditionally, unlike the empty checks used by the other
            // connection types.
            connectionStringBuilder.Add("userid", UserId);
            connectionStringBuilder.Add("password", Password);

            return connectionStringBuilder.ToString();
        }

        /// <summary>
        /// Opens a live connection with the built string, not CustomConnectionString, and runs
        /// "show databases". Returns null if the provider factory yields no connection or command.
        /// Failures in GetFactory, Open or the query are not caught here and reach the caller.
        /// </summary>
        public override List<string> GetDatabaseNames()
        {
            var factory = DbProviderFactories.GetFactory(ProviderName);

            using (var connection = factory.CreateConnection())
            {
                if (connection == null)
                    return null;

                connection.ConnectionString = BuildConnectionString();
                connection.Open();

                var command = factory.CreateCommand();
                if (command == null)
                    return null;

                command.Connection = connection;
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = "show databases";
                var reader = command.ExecuteReader();
                var dataTable = new DataTable();
                dataTable.Load(reader);

                var databaseNames = new List<string>();
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Null cells become empty names. information_schema, performance_schema and
                    // mysql are dropped, compared case-sensitively.
                    var databaseName = dataRow[0] != null ? dataRow[0].ToString() : string.Empty;
                    // Filter out MySQL default tables
                    if (!"information_schema;performance_schema;mysql".Split(';').Contains(databaseName))
                        databaseNames.Add(databaseName);
                }

                return databaseNames;
            }
        }
    }
}
