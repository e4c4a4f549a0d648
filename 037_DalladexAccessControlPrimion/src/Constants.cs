/*
 * Holds the fixed strings the connector shares: the two import file name prefixes, the CSV column
 * names that need no mapping, and the names of the config file, the log file and the XML elements
 * that the settings readers look for.
 */
namespace Dalladex.AccessControl.Primion
{
    class Constants
    {
        /// <summary>
        /// Prefix for activation import files; GenerateImportFilePath chooses it when isForCheckIn
        /// is true and numbers the files after it.
        /// </summary>
        public const string AddFileNamePrefix = "Schnittstelle_luft_raumfahrt_1";
        public const string DeactivateFileNamePrefix = "Schnittstelle_luft_raumfahrt_2";
        public const string BookingReferenceColumnName = "Pers-Nr";
        /// <summary>
        /// Header of the extra column that GetDeactivateVisitorScript always appends, with the
        /// value 1 on the data line.
        /// </summary>
        public const string DeleteFlagColumnName = "Löschflag";

        public const string FileNamePrimionXml = "primion-config.xml";
        public const string FileNamePrimionLog = "primion-connector.log";

        public const string XmlNodePrimionConnector = "connector";
        public const string XmlNodeSettings = "settings";
        public const string XmlNodeCardSourceProperties = "cardsourceproperties";
        public const string XmlNodeLoggerSettings = "loggersettings";
    }
}
