/*
 * Shared base for ODBC DSN connections, fixing the provider to System.Data.Odbc and leaving file
 * selection to subclasses. A custom connection string is passed through
 * OdbcConnectionStringBuilder. For the Dalladex server it is also rewritten with the database name
 * and credentials. Without a custom string, the connection string is built from the stored
 * credentials plus a FILEDSN or DSN key.
 */
using System.Data.Odbc;
using Dalladex.Database.Extensions;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// OdbcConnectionInfo builds connection strings for ODBC data sources (file or named DSN).
    /// </summary>
    public abstract class OdbcConnectionInfo : DatabaseConnectionInfo
    {
        private const string OdbcProvider = "System.Data.Odbc";
        private new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.OdbcConnectionInfo";

        #region Properties

        public override string XmlTag => XmlTagConst;

        /// <summary>
        /// Switches to Oracle-style "User Id" and "Password" keys only when two things hold: the
        /// provider found in the lowercased custom string or DataSource is Oracle, and this
        /// object's DatabaseType is also Oracle. Otherwise the base UID and PWD apply.
        /// </summary>
        protected override string ConnectionStringUserToken
        {
            get
            {
                var providerType = GetProviderConnectionString().GetUnderlyingProviderTypeFromOleDb();
                if (providerType == ProviderType.Oracle && DatabaseType == DatabaseType.Oracle)
                    return "User Id";
                return base.ConnectionStringUserToken;
            }
        }

        protected override string ConnectionStringPasswordToken
        {
            get
            {
                var providerType = GetProviderConnectionString().GetUnderlyingProviderTypeFromOleDb();
                if (providerType == ProviderType.Oracle && DatabaseType == DatabaseType.Oracle)
                    return "Password";
                return base.ConnectionStringPasswordToken;
            }
        }

        #endregion

        #region Constructors

        protected OdbcConnectionInfo()
        {
            ProviderName = OdbcProvider;
        }

        #endregion

        public override bool IsDatabaseSelectionSupported() { return false; }

        public override bool IsLoginIdSupported() { return true; }

        public override bool IsPasswordSupported() { return true; }

        /// <summary>
        /// Outside the Dalladex server case, a custom string keeps its own credentials, and the
        /// stored UserId and Password are not applied to it.
        /// </summary>
        public override string GetConnectionString()
        {
            if (!string.IsNullOrEmpty(CustomConnectionString))
            {
                return IsVeldaVio ?
                    GetCustomVeldaVioConnectionString(new OdbcConnectionStringBuilder(CustomConnectionString)) :
                    new OdbcConnectionStringBuilder(CustomConnectionString).ToString();
            }

            return BuildConnectionString();
        }

        protected override string BuildConnectionString()
        {
            var connectionStringBuilder = new OdbcConnectionStringBuilder();

            // Credentials come first and are added only when non-empty, so a DSN with no stored
            // credentials yields a string with just the DSN key.
            AddCredentialsToConnectionString(connectionStringBuilder);

            if (!string.IsNullOrEmpty(DataSource))
            {
                if (DatabaseType == DatabaseType.OdbcDsnFile)
                {
                    // Instead of using only the Dsn keyword, we also need to specify the FileDsn keyword.
                    // This is because the ODBC library does a lookup registry to find Dsn instead of FileDsn.
                    connectionStringBuilder.Add("FILEDSN", DataSource);
                }
                else
                {
                    connectionStringBuilder.Dsn = DataSource;
                }
            }

            return connectionStringBuilder.ToString();
        }
    }
}
