/*
 * Describes a SQL Server connection on top of the shared connection-info base. It builds a
 * SqlClient connection string from the base DataSource, DatabaseName, UserId and Password plus its
 * own authentication flag. GetDatabaseNames opens a connection through the provider factory for
 * ProviderName and lists the user databases. The flag is added to the base XML reading and writing
 * and to equality.
 */
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Dalladex.Database.ConnectionInfo
{

    public class MsSqlServerConnectionInfo : DatabaseConnectionInfo
    {
        private const string MsSqlServerProvider = "System.Data.SqlClient";
        public const string XmlTagConst = "Dalladex.Database.ConnectionInfo.MsSqlServerConnectionInfo";

        public bool UseWindowsAuthentication { get; set; }

        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.MsSqlServer;

        /// <summary>
        /// Sets default values of base class
        /// </summary>
        public MsSqlServerConnectionInfo()
        {
            ProviderName = MsSqlServerProvider; //default Microsoft SQL Server provider
            UseWindowsAuthentication = true;    //default authentication
            // IncludeServerAndInstanceName is a base-class setting that is switched on by default
            // here.
            IncludeServerAndInstanceName = true;
        }

        /// <summary>
        /// SQL Server is reached by server name, so there is no file picker; a database can be
        /// picked from a list, and a login and password can be entered.
        /// </summary>
        public override bool IsFileSelectionSupported()
        {
            return false;
        }

        public override bool IsDatabaseSelectionSupported()
        {
            return true;
        }

        public override bool IsLoginIdSupported()
        {
            return true;
        }

        public override bool IsPasswordSupported()
        {
            return true;
        }

        /// <summary>
        /// Example: with DataSource set, DatabaseName empty and UseWindowsAuthentication true, the
        /// string holds only Integrated Security and Data Source; with the flag false it also holds
        /// User ID and Password.
        /// </summary>
        protected override string BuildConnectionString()
        {
            var csb = new SqlConnectionStringBuilder();
            csb.IntegratedSecurity = UseWindowsAuthentication;
            if(!string.IsNullOrEmpty(DataSource)) csb.DataSource = DataSource;
            if(!string.IsNullOrEmpty(DatabaseName)) csb.InitialCatalog = DatabaseName;
            if(!UseWindowsAuthentication)
            {
                csb.UserID = UserId;
                csb.Password = Password;
            }
            return csb.ConnectionString;
        }

        /// <summary>
        /// This function gets the databaseNames for a ConnectionString
        /// </summary>
        public override List<string> GetDatabaseNames()
        {
            // GetFactory finds the registered provider by ProviderName, which the constructor sets
            // to the SqlClient invariant name; a name that is not registered makes it throw.
            var providerFactory = DbProviderFactories.GetFactory(ProviderName);
            using (var connection = providerFactory.CreateConnection())
            {
                // A null connection or command from the factory gives null rather than a list, so
                // callers must handle null as well as an empty list.
                if (connection == null) return null;
                connection.ConnectionString = BuildConnectionString();
                connection.Open();
                var sqlCommand = providerFactory.CreateCommand();
                if (sqlCommand == null) return null;
                sqlCommand.Connection = connection;
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = "sp_databases";
                var sqlReader = sqlCommand.ExecuteReader();

                var dtMsSqlServerDatabaseNames = new DataTable();
                dtMsSqlServerDatabaseNames.Load(sqlReader);

                var msSqlServerDatabaseNames = new List<string>();
                foreach (DataRow row in dtMsSqlServerDatabaseNames.Rows)
                {
                    // The DataRow indexer returns DBNull rather than null for a missing value, and
                    // DBNull.ToString gives an empty string.
                    var databaseName = row[0] != null ? row[0].ToString() : string.Empty;
                    // The four system databases are dropped by an exact, case-sensitive match, so
                    // "master" is skipped but "Master" would be kept.
                    if (!"master;model;msdb;tempdb".Split(';').Contains(databaseName))
                        msSqlServerDatabaseNames.Add(databaseName);
                }
                return msSqlServerDatabaseNames;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            base.WriteXml(xmlClassWriter);
            xmlClassWriter.WriteBool("UseWindowsAuthentication", UseWindowsAuthentication);
        }

        /// <summary>
        /// The base class handles its own elements first; only UseWindowsAuthentication is read
        /// here.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            base.ReadXmlElement(reader, currentElement);
            if (currentElement == "UseWindowsAuthentication")
                UseWindowsAuthentication = reader.ReadBool(false);
        }

        /// <summary>
        /// base.Equals is checked first; only if it passes is other cast to this type and the
        /// authentication flag compared as well.
        /// </summary>
        public override bool Equals(DatabaseConnectionInfo other)
        {
            if (!base.Equals(other))
                return false;
            var otherConnectionInfo = (MsSqlServerConnectionInfo)other;
            return UseWindowsAuthentication.Equals(otherConnectionInfo.UseWindowsAuthentication);
        }
    }
}
