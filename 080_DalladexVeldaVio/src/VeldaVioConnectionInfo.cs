/*
 * Connection details for an Entity Framework model. The ConnectionString property fills a fixed
 * template, which names the model's metadata resources and the SqlClient provider, with the
 * inherited DataSource, Database and credentials. QuoteValue wraps each value in single quotes for
 * the inner SQL connection string and doubles any double quotes. This is needed because that inner
 * string sits inside double quotes in the outer one.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio
{
    public class VeldaVioConnectionInfo : ConnectionInfo
    {
        public const string VeldaVioDefaultInstanceName = "\\DALLADEX";
        public const string VeldaVioDefaultDatabaseName = "Dalladex";
        /// <summary>
        /// Placeholders are replaced textually; values are quoted before insertion.
        /// </summary>
        private const string TokenizedConnectionString =
            @"metadata=res://*/VeldaVioDataModel.csdl|res://*/VeldaVioDataModel.ssdl|res://*/VeldaVioDataModel.msl;provider=System.Data.SqlClient;provider connection string=""data source=@ServerName;initial catalog=@Database;@Authentication;multipleactiveresultsets=True;App=EntityFramework""";

        private const string ConnectionStringTokenServerName = "@ServerName";
        private const string ConnectionStringTokenDatabase = "@Database";
        private const string ConnectionStringTokenAuthentication = "@Authentication";

        public VeldaVioConnectionInfo()
        {
            // Only DatabaseType gets a value here. DataSource, Database, UserId and Password come
            // from the base class and are read each time ConnectionString is built.
            DatabaseType = DatabaseType.TdConnection;
        }

        public string ConnectionString
        {
            get
            {
                // DataSource and Database are inserted quoted. Given ServerName "srv" and
                // Database "Dalladex", this yields "data source='srv';initial catalog='Dalladex'".
                string connectionString = TokenizedConnectionString.Replace(ConnectionStringTokenServerName, QuoteValue(DataSource));
                connectionString = connectionString.Replace(ConnectionStringTokenDatabase, QuoteValue(Database));

                // SQL authentication needs both a user id and a password; if either is null or
                // empty the token becomes integrated security. Example: user app with password a'b
                // gives user id='app';password='a''b'.
                if (!string.IsNullOrEmpty(UserId) && !string.IsNullOrEmpty(Password))
                {
                    string authentication = "user id=" + QuoteValue(UserId) + ";password=" + QuoteValue(Password);
                    connectionString = connectionString.Replace(ConnectionStringTokenAuthentication, authentication);
                }
                else
                {
                    connectionString = connectionString.Replace(ConnectionStringTokenAuthentication, "integrated security=True");
                }

                return connectionString;
            }
        }

        private static string QuoteValue(string value)
        {
            // Null or empty input is returned unquoted, and string.Replace with a null replacement
            // simply removes the token.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            string quoted = "'" + value.Replace("'", "''") + "'";
            // A value of ab"c becomes 'ab""c', so its quote does not end the outer provider
            // connection string.
            return quoted.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Reports false for the listed types and true for any other, such as the type set in the
        /// constructor.
        /// </summary>
        public bool IsDatabaseTypeSupported()
        {
            switch (DatabaseType)
            {
                case DatabaseType.Unknown:
                case DatabaseType.OdbcDsn:
                case DatabaseType.OdbcDsnLess:
                case DatabaseType.OleDbConnection:
                case DatabaseType.SqlConnection:
                    return false;

                default:
                    return true;
            }
        }
    }
}
