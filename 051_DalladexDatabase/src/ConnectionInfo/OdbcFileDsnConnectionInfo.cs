namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// OdbcFileDsnConnectionInfo uses a file based ODBC connection to a Microsoft® Access database (.mdb) 
    /// or to a Microsoft® Excel file in an Excel 97 – 2003 workbook (.xls).
    /// </summary>
    public class OdbcFileDsnConnectionInfo : OdbcConnectionInfo
    {
        /// <summary>
        /// File DSN variant: DataSource is a DSN file path and is written under the FILEDSN key.
        /// </summary>
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.OdbcFileDsnConnectionInfo";
        
        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.OdbcDsnFile;

        public override bool IsFileSelectionSupported() { return true; }        
    }
}
