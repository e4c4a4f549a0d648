/*
 * Selects the custom OLE DB connection string form, where the whole string sits in
 * CustomConnectionString and no file is picked.
 */
namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// OleDbConnectionStringConnectionInfo uses a custom OLE DB connection string.
    /// </summary>
    public class OleDbConnectionStringConnectionInfo : OleDbConnectionInfo
    {
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.OleDbConnectionStringConnectionInfo";
        public override string XmlTag => XmlTagConst;
        /// <summary>
        /// ParseVeldaVioCompanyAddress puts Location into CustomConnectionString for this type.
        /// </summary>
        public override DatabaseType DatabaseType => DatabaseType.OleDbConnectionString;

        public override bool IsFileSelectionSupported() { return false; }
    }
}
