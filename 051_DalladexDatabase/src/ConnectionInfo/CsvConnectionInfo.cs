/*
 * Builds the OLE DB connection string for a delimited text file and reports which settings apply
 * to it: a file can be chosen, but no database, login or password.
 */
using System.Data.OleDb;
using System.IO;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// A delimited text file read through the OLE DB text driver: the file's folder is the
    /// database and the file name is the table.
    /// </summary>
    public class CsvConnectionInfo : DatabaseConnectionInfo
    {
        private const string CsvProviderName = "System.Data.OleDb";
        private const string MsJetProvider = "Microsoft.Jet.OLEDB.4.0";
        public const string XmlTagConst = "Dalladex.Database.ConnectionInfo.CsvConnectionInfo";

        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.TextFile;

        public CsvConnectionInfo()
        {
            ProviderName = CsvProviderName;
        }

        public override bool IsFileSelectionSupported() { return true; }

        public override bool IsDatabaseSelectionSupported() { return false; }

        public override bool IsLoginIdSupported() { return false; }

        public override bool IsPasswordSupported() { return false; }

        protected override string BuildConnectionString()
        {
            // With no file set there is nothing to connect to, so the caller gets an empty
            // connection string.
            if (string.IsNullOrEmpty(DataSource))
            {
                return string.Empty;
            }

            var connectionStringBuilder = new OleDbConnectionStringBuilder();
            connectionStringBuilder.Provider = MsJetProvider;
            // Path.GetDirectoryName drops the file name, so C:\data\cards.csv gives C:\data; a
            // bare name such as cards.csv gives an empty folder.
            connectionStringBuilder.DataSource = Path.GetDirectoryName(DataSource);
            // HDR=Yes reads the first line as column names, and FMT=Delimited splits fields on a
            // delimiter instead of fixed widths.
            connectionStringBuilder.Add("Extended Properties", "text;HDR=Yes;FMT=Delimited");
            return connectionStringBuilder.ToString();
        }
    }
}
