/*
 * Builds the OLE DB connection string for an Excel workbook, picking the provider and the Excel
 * format from the file extension. It also reports which settings apply: a file can be chosen, but
 * no database, login or password.
 */
using System;
using System.Data.OleDb;
using System.IO;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// An Excel workbook read through OLE DB; each sheet is a table.
    /// </summary>
    public class ExcelConnectionInfo : DatabaseConnectionInfo
    {
        private const string ExcelProviderName = "System.Data.OleDb";
        private const string MsAceProvider = "Microsoft.ACE.OLEDB.12.0";
        private const string MsJetProvider = "Microsoft.Jet.OLEDB.4.0";
        private const string Excel2007FileExtension = ".xlsx";
        public const string XmlTagConst = "Dalladex.Database.ConnectionInfo.ExcelConnectionInfo";

        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.Excel;

        public ExcelConnectionInfo()
        {
            ProviderName = ExcelProviderName;
        }

        public override bool IsFileSelectionSupported() { return true; }

        public override bool IsDatabaseSelectionSupported() { return false; }

        public override bool IsLoginIdSupported() { return false; }

        public override bool IsPasswordSupported() { return false; }

        /// <summary>
        /// Workbooks saved as .xlsx use the ACE provider; older ones use Jet. The first row holds
        /// the column names.
        /// </summary>
        protected override string BuildConnectionString()
        {
            var extension = Path.GetExtension(DataSource);
            // Path.GetExtension gives null only for a null path; an empty path, or a file with no
            // extension, gives an empty string and falls through to Jet.
            if (extension == null)
            {
                return string.Empty;
            }

            // The comparison ignores case, so .XLSX also uses ACE, while any other extension, such
            // as .xlsm or .xls, goes to Jet.
            var isExcel2007 = extension.Equals(Excel2007FileExtension, StringComparison.OrdinalIgnoreCase);
            var connectionStringBuilder = new OleDbConnectionStringBuilder();
            connectionStringBuilder.Provider = isExcel2007 ? MsAceProvider : MsJetProvider;
            // Unlike the text-file driver, the workbook's full path is the data source, not its
            // folder.
            connectionStringBuilder.DataSource = DataSource;
            // The two property sets must match the provider: "Excel 12.0 Xml" goes with ACE for
            // .xlsx, and "Excel 8.0" goes with Jet for the older binary format.
            connectionStringBuilder.Add("Extended Properties", isExcel2007 ? "Excel 12.0 Xml;HDR=YES" : "Excel 8.0;HDR=YES");
            return connectionStringBuilder.ToString();
        }
    }
}
