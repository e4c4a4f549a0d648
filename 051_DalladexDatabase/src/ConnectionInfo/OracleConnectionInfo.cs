using System.Data.Common;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// OracleConnectionInfo - Specifies options that control a connection to an Oracle database.
    /// </summary>
    /// <remarks>
    /// You can use the OracleConnectionInfo to build or adjust the contents of 
    /// a connection string that is used to connect to an Oracle database.
    /// By default, no options are specified.
    /// </remarks>
    public class OracleConnectionInfo : DatabaseConnectionInfo
    {
        private const string OracleProvider = "Oracle.DataAccess.Client";

        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.OracleConnectionInfo";

        private const string ConnectionStringFormat = "Data Source={0}";

        public override string XmlTag => XmlTagConst;
        protected override string ConnectionStringUserToken => "User Id";
        protected override string ConnectionStringPasswordToken => "Password";
        public override DatabaseType DatabaseType => DatabaseType.Oracle;

        public OracleConnectionInfo()
        {
            ProviderName = OracleProvider;
        }

        public override bool IsFileSelectionSupported() { return false; }

        public override bool IsDatabaseSelectionSupported() { return false; }

        public override bool IsLoginIdSupported() { return true; }

        public override bool IsPasswordSupported() { return true; }

        /// <summary>
        /// Data Source is always written, even when empty; User Id and Password are added only when
        /// set.
        /// </summary>
        protected override string BuildConnectionString()
        {
            var connectionStringBuilder = new DbConnectionStringBuilder
            {
                ConnectionString = string.Format(ConnectionStringFormat, DataSource)
            };
            if (!string.IsNullOrEmpty(UserId))
            {
                connectionStringBuilder.Add("User Id", UserId);
            }

            if (!string.IsNullOrEmpty(Password))
            {
                connectionStringBuilder.Add("Password", Password);
            }

            return connectionStringBuilder.ToString();
        }
    }
}
