/*
 * An Access connection pinned to the sample database file, shown as Internal, with no file or
 * password choice.
 */
using SyneRa;

namespace Dalladex.Database.ConnectionInfo
{
    public class SampleDatabaseConnectionInfo : MsAccessConnectionInfo
    {
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.SampleDatabaseConnectionInfo";
        /// <summary>
        /// Only the getter is overridden, so assigned values go to the inherited property while
        /// reads always return the sample path.
        /// </summary>
        public override string DataSource => AppFolderPaths.GetSampleDatabaseFilePath();
        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.SampleDatabase;

        public override bool IsFileSelectionSupported() { return false; }
        public override bool IsPasswordSupported() { return false; }

        public override string GetDatabaseNameForDisplay()
        {
            return "Internal";
        }
    }
}
