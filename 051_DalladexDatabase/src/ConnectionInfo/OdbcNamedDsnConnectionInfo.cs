namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// OdbcNamedDsnConnectionInfo uses an ODBC data source name (DSN) for a connection to an ODBC data source.  
    /// </summary>
    public class OdbcNamedDsnConnectionInfo : OdbcConnectionInfo
    {
        /// <summary>
        /// Named DSN variant: DataSource is the DSN name and is written under the Dsn key.
        /// </summary>
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.OdbcNamedDsnConnectionInfo";
        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.OdbcNamedDsn;

        public override bool IsFileSelectionSupported() { return false; }
    }
}
