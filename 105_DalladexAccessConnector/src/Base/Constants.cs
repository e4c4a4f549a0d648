/*
 * Declares the shared vocabulary of the connector. It covers the supported access control system
 * types, the commands a connector can run and the result codes it reports. It also names the XML
 * elements and attributes used in settings, record and result documents, and declares the two
 * interfaces for running commands and closing the UI.
 */
using System.Runtime.InteropServices;

namespace Dalladex.AccessConnector.Base
{
    public enum AcsTypes
    {
        Unknown = -1,
        Brivo = 0,
        Lenel = 1,
        ShiCCure9000 = 2,
        Amag = 3,
        Ge = 4,
        JohnsonControls = 5,
        S2  = 6,
        Dsx = 7,
        ShiCCure800 = 8,
        Kantech = 9
    }

    [ComVisible(true)]
    public enum AcsCommands
    {
        Unknown = -1,
        AddVisitor = 0,
        ModifyVisitor = 1,
        DeactivateVisitor = 2,
        DeleteVisitor = 3,
        GetBadgeIdColumnName = 4
    }

    [ComVisible(true)]
    public enum AcsCommandResultCodes
    {
        Success = 0,
        UnknownError = -1,
        Unauthorized = -2,
        ConnectionTimeout = -3,
        InvalidBadgeId = -4,
        BadgeIdInUse = -5
    }

    [ComVisible(false)]
    public static class Constants
    {
        public const string XmlNodeAccessManager = "accessmanager";
        public const string XmlNodeSettings = "settings";

        public const string XmlNodeCardSourceProperties = "cardsourceproperties";
        public const string XmlNodeCardSourceName = "cardsourcename";
        public const string XmlNodeDbColumn = "databasecolumn";
        public const string XmlNodeDbFields = "databasefields";

        public const string XmlNodeCommandResult = "commandresult";
        public const string XmlNodeCommand = "command";

        public const string XmlNodeResultCode = "resultcode";
        public const string XmlNodeErrorMessage = "errormessage";
        public const string XmlNodeResultText = "resulttext";
        public const string XmlNodeDbColumnUpdate = "dbcolumnupdate";

        public const string XmlNodeRecordValues = "recordvalues";
        public const string XmlAttributeColumnName = "columnname";
    }

    [ComVisible(false)]
    public interface IConnector
    {
        /// <summary>
        /// Runs one command using the settings XML and the record values XML. The bool reports the
        /// outcome, and the result document comes back through resultXml.
        /// </summary>
        bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml);
    }

    [ComVisible(false)]
    public interface IAccessManagerUi
    {
        void ExitApp();
    }
}
