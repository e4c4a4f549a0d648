namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// A company file (*.jlt): an Access database under its own extension, opened through Jet.
    /// </summary>
    public class JltFileConnectionInfo : MsAccessConnectionInfo
    {
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.JltFileConnectionInfo";

        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.JltFile;
    }
}
