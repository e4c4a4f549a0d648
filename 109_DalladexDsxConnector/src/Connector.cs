/*
 * Holds the fixed strings that shape a DSX import script: table names, field tags, the delimiters
 * wrapped around each value, the write and delete commands, and file names. It also provides the
 * host-facing connector. That connector hands each command, with its settings and record XML, to
 * AccessControl.Dsx.Connector and returns that call's outcome as XML.
 */
using Dalladex.AccessControl.Base;
using IConnector = Dalladex.AccessConnector.Base.IConnector;
using SyneRa.Logging;

namespace Dalladex.DsxConnector {
    class Constants {
        public const string XmlNodeResult = "result";
        public const string XmlNodeErrorMessage = "errormessage";
        public const string XmlNodeDsxConnector = "connector";
        public const string XmlNodeSettings = "settings";
        public const string XmlNodeCardSourceProperties = "cardsourceproperties";
        public const string XmlNodeLoggerSettings = "loggersetting";

        public const string FilenameDsxXml = "dsx-config.xml";
        public const string FilenameDsxLog = "gardelor.log";

        /// <summary>
        /// Every field value in a script is written as the field tag, a space, then this prefix,
        /// the value and the suffix. For example, a first name of Ann becomes "F FName ^Ann^^^".
        /// </summary>
        public const string DsxDataPrefix = "^";
        public const string DsxDataSuffix = "^^^";

        /// <summary>
        /// Each table block in a script ends with one of these two commands, which decides whether
        /// the block's fields are written or deleted.
        /// </summary>
        public const string DsxTableCommandWrite = "W";
        public const string DsxTableCommandDelete = "D";

        public const string DsxTableNames = "T Names";
        public const string DsxTableUdf = "T UDF";
        public const string DsxTableCards = "T Cards";
        public const string DsxTableImages = "T Images";

        public const string DsxFieldFirstName = "F FName";
        public const string DsxFieldLastName = "F LName";
        public const string DsxFieldCompany = "F Company";
        public const string DsxFieldVisitor = "F Visitor";
        public const string DsxFieldUdfNum = "F UdfNum";
        public const string DsxfieldUdfText = "F UdfText";
        public const string DsxFieldCardCode = "F Code";
        public const string DsxFieldCardNum = "F CardNum";
        public const string DsxFieldPin = "F PIN";
        public const string DsxFieldStartDate = "F StartDate";
        public const string DsxFieldStopDate = "F StopDate";
        public const string DsxFieldAccessLevel = "F AddAcl";
        public const string DsxFieldImgType = "F ImgType";
        public const string DsxFieldFileName = "F FileName";

        /// <summary>
        /// GenerateImportFilePath uses the same prefix, written as a literal, both in its search
        /// pattern and in the names it creates.
        /// </summary>
        public const string ImportFileNamePrefix = "^Imp";
    }

    /// <summary>
    /// Entry point seen by the host; all work and state live in the DSX connector's DriverManager singleton.
    /// </summary>
    class Connector : IConnector {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml,
            ref string resultXml) {
            // The command runs on a new AccessControl.Dsx.Connector each call, and the
            // CommandResult comes back through the out parameter.
            var done = new AccessControl.Dsx.Connector().ExecuteCommand(command, settingsXml, recordValuesXml, out CommandResult result);
            // The result XML is filled in whether the command reported success or failure, so the
            // host always gets a result document.
            resultXml = result.GetResultXml();
            return done;
        }
    }
}
