/*
 * Shared base for OLE DB connections, fixing the provider to System.Data.OleDb. With a custom
 * connection string, any uid, pwd, user id or password keys in it are replaced by this object's
 * UserId and Password. The Dalladex server path also sets the database name. Without a custom
 * string, the connection string is built from DataSource as a data link file name plus the
 * credentials, and the credential key names follow the underlying provider.
 */
using System.Data.OleDb;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database.Extensions;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// OleDbConnectionInfo builds connection strings for OLE DB data sources, such as an OLE DB data link file (.udl).
    /// </summary>
    public abstract class OleDbConnectionInfo : DatabaseConnectionInfo
    {
        private const string OleDbProvider = "System.Data.OleDb";
        private new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.OleDbConnectionInfo";

        #region Properties

        public override string XmlTag => XmlTagConst;

        /// <summary>
        /// Uses Oracle-style "User Id" and "Password" only when the provider found in the
        /// lowercased custom string or DataSource is Oracle. Any other provider gets UID and PWD.
        /// </summary>
        protected override string ConnectionStringUserToken
        {
            get
            {
                var providerType = GetProviderConnectionString().GetUnderlyingProviderTypeFromOleDb();
                if (providerType == ProviderType.Oracle)
                    return "User Id";
                return base.ConnectionStringUserToken;
            }
        }

        protected override string ConnectionStringPasswordToken
        {
            get
            {
                var providerType = GetProviderConnectionString().GetUnderlyingProviderTypeFromOleDb();
                if (providerType == ProviderType.Oracle)
                    return "Password";
                return base.ConnectionStringPasswordToken;
            }
        }

        #endregion

        #region Constructor

        protected OleDbConnectionInfo()
        {
            ProviderName = OleDbProvider;
        }

        #endregion

        public override bool IsDatabaseSelectionSupported() { return false; }

        public override bool IsLoginIdSupported() { return true; }

        public override bool IsPasswordSupported() { return true; }

        /// <summary>
        /// Because the stored credentials replace those in the custom string, an empty UserId and
        /// Password strip all credentials from it.
        /// </summary>
        public override string GetConnectionString()
        {
            if (!string.IsNullOrEmpty(CustomConnectionString))
            {
                if (!IsVeldaVio)
                {
                    // Need to replace the credentials saved in the custom connection string with the connectionInfo class
                    return GetCustomConnectionStringWithCredentials();
                }
                else
                {
                    // If Dalladex Server, use the connection string as is, and add the database name at the end of the string if it is not there.
                    return GetCustomVeldaVioConnectionString(new OleDbConnectionStringBuilder(CustomConnectionString));
                }
            }

            return BuildConnectionString();
        }

        /// <summary>
        /// Both parameters are optional, and with the defaults the method parses
        /// CustomConnectionString and swaps its credentials. Passing false returns the builder's
        /// normalized string with its own credentials intact. Removal must come before addition, or
        /// the class values would be deleted.
        /// </summary>
        private string GetCustomConnectionStringWithCredentials(OleDbConnectionStringBuilder connectionStringBuilder = null,
                                                                bool replaceCredentialsWithClassValues = true)
        {
            if (connectionStringBuilder == null)
            {
                connectionStringBuilder = new OleDbConnectionStringBuilder(CustomConnectionString);
            }

            if (replaceCredentialsWithClassValues)
            {
                RemoveCredentialsFromConnectionString(connectionStringBuilder);
                AddCredentialsToConnectionString(connectionStringBuilder);
            }

            return connectionStringBuilder.ToString();
        }

        protected override string BuildConnectionString()
        {
            var connectionStringBuilder = new OleDbConnectionStringBuilder();

            if (!string.IsNullOrEmpty(DataSource))
            {
                // The data link file path goes under the File Name key, and an empty DataSource
                // leaves that key out.
                connectionStringBuilder.FileName = DataSource;
            }

            AddCredentialsToConnectionString(connectionStringBuilder);

            return connectionStringBuilder.ToString();
        }
    }
}
