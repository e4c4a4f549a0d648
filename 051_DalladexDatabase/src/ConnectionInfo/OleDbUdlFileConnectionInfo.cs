namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// OledbUdlFileConnectionInfo - OLE DB connection described by a data link file (.udl).
    /// For example a UDL file named connectSQLOLEDB.udl contains the following lines:
    /// 
    /// [OLEDB]
    /// ; Everything after this line is an OLE DB initstring
    ///  Provider=SQLOLEDB.1;Password=myPassword;Persist Security Info=True;User ID=sa;Initial Catalog=Northwind;Data Source=mySQLServer
    /// </summary>
    public class OleDbUdlFileConnectionInfo : OleDbConnectionInfo
    {
        /// <summary>
        /// Variant where DataSource points to a .udl data link file picked by the user.
        /// </summary>
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.OleDbUdlFileConnectionInfo";
        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.OleDbUdlFile;


        public override bool IsFileSelectionSupported() { return true; }
    }
}
