/*
 * Describes a SQLite connection that is opened from a database file. It sets the SQLite provider
 * name, reports file selection as the only supported choice, and builds a connection string from
 * DataSource alone.
 */
using System.Data.Common;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// Connection information related to a Sqlite database connection
    /// </summary>
    public class SqliteConnectionInfo : DatabaseConnectionInfo
    {
        public const string XmlTagConst = "Dalladex.Database.ConnectionInfo.SqliteConnectionInfo";

        private const string SqLiteProvider = "System.Data.SQLite";

        public bool UseWindowsAuthentication { get; set; }

        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.Sqlite;

        public SqliteConnectionInfo()
        {
            ProviderName = SqLiteProvider;
        }

        public override bool IsFileSelectionSupported()
        {
            return true;
        }

        public override bool IsDatabaseSelectionSupported()
        {
            return false;
        }

        public override bool IsLoginIdSupported()
        {
            return false;
        }

        public override bool IsPasswordSupported()
        {
            return false;
        }

        /// <summary>
        /// Only Data Source is set, so an empty DataSource gives an empty connection string; the
        /// builder adds quotes around the value when its characters need them.
        /// </summary>
        protected override string BuildConnectionString()
        {
            var csb = new DbConnectionStringBuilder();
            if(!string.IsNullOrEmpty(DataSource)) csb.Add("Data Source", DataSource);
            return csb.ToString();
        }
    }
}
