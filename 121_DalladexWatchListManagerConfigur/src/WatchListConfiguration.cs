/*
 * Holds the watch list settings: whether to check a database list and an online list, which online
 * provider to use, how matches are shown, and who gets e-mail notifications. The online setup
 * object follows OnlineWatchListType. Whenever the type changes, through UpdateOnlineWatchListType
 * or while reading XML, a new setup of the matching class replaces the old one. Reading and
 * writing go through the base class's XML hooks. The type is written before the provider setup, so
 * a reload creates the right setup class before filling it.
 */
using System.Globalization;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.WatchListManager.AmberRoad;
using Dalladex.WatchListManager.Database;
using Dalladex.WatchListManager.DataDiver;
using Dalladex.WatchListManager.FirstAdvantage;
using Dalladex.WatchListManager.MKDenial;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Configuration
{
    public class WatchListConfiguration : DalladexBaseClass<WatchListConfiguration>
    {
        public bool CheckDatabaseWatchList { get; set; }
        public bool SkipWatchListForRepeatVisitors { get; set; }
        public DbWatchListSetup DatabaseWatchListSetup { get; set; }
        public bool CheckOnlineWatchList { get; set; }
        public WatchListTypes OnlineWatchListType { get; set; }
        public IWatchListSetup OnlineWatchListSetup { get; set; }
        public bool ShowMatches { get; set; }
        public bool ShowMatchesInKioskMode { get; set; }
        public bool SendEmailNotifications { get; set; }
        public string ToAddresses { get; set; }
        public string CcAddresses { get; set; }
        public string BccAddresses { get; set; }

        /// <summary>
        /// OnlineWatchListType still has its default enum value here, so that value decides which
        /// online setup class is created first. ShowMatches is the only flag that starts as true.
        /// </summary>
        public WatchListConfiguration()
        {
            DatabaseWatchListSetup = new DbWatchListSetup();
            InitializeOnlineWatchListSetup();
            ShowMatches = true;
        }

        /// <summary>
        /// Setting the same type again returns early and keeps the current setup and its data. Any
        /// other type throws the old setup away and puts a new, empty one of the new class in its
        /// place.
        /// </summary>
        public void UpdateOnlineWatchListType(WatchListTypes watchListType)
        {
            if (OnlineWatchListType == watchListType)
                return;

            OnlineWatchListType = watchListType;
            InitializeOnlineWatchListSetup();
        }

        /// <summary>
        /// Picks the setup class for the current type. A type with no case here leaves the previous
        /// OnlineWatchListSetup in place.
        /// </summary>
        private void InitializeOnlineWatchListSetup()
        {
            switch (OnlineWatchListType)
            {
                case WatchListTypes.DbWatchList:
                    OnlineWatchListSetup = new DbWatchListSetup();
                    break;
                case WatchListTypes.MkDenial:
                    OnlineWatchListSetup = new MkDenialSetup();
                    break;
                case WatchListTypes.FirstAdvantage:
                    OnlineWatchListSetup = new FirstAdvantageSetup();
                    break;
                case WatchListTypes.AmberRoad:
                    OnlineWatchListSetup = new AmberRoadSetup();
                    break;
                case WatchListTypes.DataDiver:
                    OnlineWatchListSetup = new DataDiverSetup();
                    break;
            }
        }

        public override string XmlTag
        {
            get { return "WatchListConfig"; }
        }

        /// <summary>
        /// Handles one child element per call. Unknown element names are ignored.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "CheckDatabaseWatchList":
                    CheckDatabaseWatchList = reader.ReadBool();
                    break;
                // Both element names fill the same database setup, so files that use either name
                // load.
                case "DatabaseWatchListSetup":
                case "DbWatchListSetup":
                    DatabaseWatchListSetup.ReadXml(reader);
                    break;
                case "CheckOnlineWatchList":
                    CheckOnlineWatchList = reader.ReadBool();
                    break;
                case "OnlineWatchListType":
                    // The integer is cast to the enum and the online setup is rebuilt at once. For
                    // that reason this element must come before OnlineWatchListSetup, or the setup
                    // data is read into the wrong class and then replaced.
                    OnlineWatchListType = (WatchListTypes)reader.ReadInt();
                    InitializeOnlineWatchListSetup();
                    break;
                case "OnlineWatchListSetup":
                    OnlineWatchListSetup.ReadXml(reader);
                    break;
                case "ShowMatches":
                    ShowMatches = reader.ReadBool();
                    break;
                case "ShowMatchesInKioskMode":
                    ShowMatchesInKioskMode = reader.ReadBool();
                    break;
                case "SendEmailNotifications":
                    SendEmailNotifications = reader.ReadBool();
                    break;
                case "ToAddresses":
                    ToAddresses = reader.ReadString();
                    break;
                case "CcAddresses":
                    CcAddresses = reader.ReadString();
                    break;
                case "BccAddresses":
                    BccAddresses = reader.ReadString();
                    break;
                // Accepts two spellings that differ only in the case of "list".
                case "SkipWatchlistForRepeatVisitors":
                case "SkipWatchListForRepeatVisitors":
                    SkipWatchListForRepeatVisitors = reader.ReadBool(false);
                    break;
                // An older single-address element loads into ToAddresses. It is never written
                // back, so a save turns it into ToAddresses.
                case "EmailAddresses":
                    ToAddresses = reader.ReadString();
                    break;
                default:
                    return;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Booleans written as strings use invariant-culture ToString, so they come out as
            // "True" or "False" whatever the machine's culture is.
            xmlClassWriter.WriteString("CheckDatabaseWatchList", CheckDatabaseWatchList.ToString(CultureInfo.InvariantCulture));
            xmlClassWriter.WriteBool("SkipWatchListForRepeatVisitors", SkipWatchListForRepeatVisitors);
            DatabaseWatchListSetup.WriteXml(xmlClassWriter.XmlWriter);

            xmlClassWriter.WriteString("CheckOnlineWatchList", CheckOnlineWatchList.ToString(CultureInfo.InvariantCulture));
            // The enum is stored as its integer value, which ReadXmlElement casts back.
            // Renumbering WatchListTypes changes what saved files mean.
            xmlClassWriter.WriteString("OnlineWatchListType", ((int)OnlineWatchListType).ToString(CultureInfo.InvariantCulture));
            OnlineWatchListSetup.WriteXml(xmlClassWriter.XmlWriter);

            xmlClassWriter.WriteString("ShowMatches", ShowMatches.ToString(CultureInfo.InvariantCulture));
            xmlClassWriter.WriteBool("ShowMatchesInKioskMode", ShowMatchesInKioskMode);
            xmlClassWriter.WriteString("SendEmailNotifications", SendEmailNotifications.ToString(CultureInfo.InvariantCulture));

            xmlClassWriter.WriteString("ToAddresses", ToAddresses);
            xmlClassWriter.WriteString("CcAddresses", CcAddresses);
            xmlClassWriter.WriteString("BccAddresses", BccAddresses);
        }

        /// <summary>
        /// The object initializer runs the constructor first, so default setups are created and
        /// then replaced by the clones. Setting OnlineWatchListType through the property does not
        /// call InitializeOnlineWatchListSetup, so the cloned setup is kept. The string fields
        /// share their values with the source.
        /// </summary>
        public override WatchListConfiguration DeepClone()
        {
            return new WatchListConfiguration
                   {
                       CheckDatabaseWatchList = CheckDatabaseWatchList,
                       SkipWatchListForRepeatVisitors = SkipWatchListForRepeatVisitors,
                       DatabaseWatchListSetup = (DbWatchListSetup) DatabaseWatchListSetup.DeepClone(),
                       CheckOnlineWatchList = CheckOnlineWatchList,
                       OnlineWatchListType = OnlineWatchListType,
                       OnlineWatchListSetup = OnlineWatchListSetup.DeepClone(),
                       ShowMatches = ShowMatches,
                       ShowMatchesInKioskMode = ShowMatchesInKioskMode,
                       SendEmailNotifications = SendEmailNotifications,
                       ToAddresses = ToAddresses,
                       CcAddresses = CcAddresses,
                       BccAddresses = BccAddresses                    
                   };
        }
    }
}
