/*
 * Base for watch list setups that pair connection settings with search data. The constructor
 * creates both, so neither is null after construction. The XML tag comes from the constructor
 * argument. Reading hands child elements to the matching sub-object, writing emits both
 * sub-objects in turn, and DeepClone builds a new TS and clones both parts into it.
 */
using System.Xml;
using SyneRa;

namespace Dalladex.WatchListManager.Utilities
{
    /// <summary>
    /// Base class to be inherited by watchlist setups to utilize common methods
    /// </summary>
    /// <typeparam name="TCs"></typeparam>
    /// <typeparam name="TSd"></typeparam>
    /// <typeparam name="TS"></typeparam>
    public abstract class WatchListSetup<TCs, TSd, TS> : DalladexBaseClass<WatchListSetup<TCs, TSd, TS>>, IWatchListSetup 
        where TCs : WatchListConnectionSettings, new() 
        where TSd : WatchListSearchData, new()
        where TS : WatchListSetup<TCs, TSd, TS>, new()
    {
        #region Constants

        public const string DefaultXmlTagText = "WatchListSetup";

        public const string DefaultDbXmlTagText = "DbWatchListSetup";

        public const string DefaultOnlineXmlTagText = "OnlineWatchListSetup";

        #endregion Constants

        /// <summary>
        /// Connection settings for the watch list service
        /// </summary>
        public TCs ConnectionSettings { get; set; }

        /// <summary>
        ///  Search data mapping
        /// </summary>
        public TSd SearchData { get; set; }

        #region Constructors

        protected WatchListSetup()
        {
            SetupXmlTag = DefaultXmlTagText;
            Init();
        }

        /// <summary>
        /// Lets a derived setup choose its XML tag, such as DefaultDbXmlTagText or
        /// DefaultOnlineXmlTagText; the parameterless form uses DefaultXmlTagText.
        /// </summary>
        protected WatchListSetup(string setupXmlTag)
        {
            SetupXmlTag = setupXmlTag;
            Init();
        }

        private void Init()
        {
            ConnectionSettings = new TCs();
            SearchData = new TSd();
        }

        #endregion Constructors

        #region DalladexBaseClass

        protected string SetupXmlTag { get; set; }

        /// <summary>
        /// implements abstract xml function
        /// </summary>
        public override string XmlTag
        {
            get { return SetupXmlTag; }
        }

        /// <summary>
        /// overrides abstract xml read-in
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="currentElement"></param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                // The setup's own outer tags carry no data, so they are passed over.
                case DefaultDbXmlTagText:
                case DefaultOnlineXmlTagText:
                    break;
                case "ConnectionSettings":
                // Both spellings are read into the same connection settings object.
                case "ConnecionSettings":
                    ConnectionSettings.ReadXml(reader);
                    break;
                case "SearchData":
                    SearchData.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Each sub-object writes its own element through the underlying XmlWriter, connection
            // settings first.
            ConnectionSettings.WriteXml(xmlClassWriter.XmlWriter);
            SearchData.WriteXml(xmlClassWriter.XmlWriter);
        }
        #endregion DalladexBaseClass

        #region IWatchListSetup
        /// <summary>
        /// Checks only that user name and password are non-empty; any text counts.
        /// </summary>
        public virtual bool AreConnectionSettingsConfigured()
        {
            return !string.IsNullOrEmpty(ConnectionSettings.UserName) &&
                   !string.IsNullOrEmpty(ConnectionSettings.Password);
        }
        /// <summary>
        /// A list is replaced only when its tag has content; a missing or empty tag keeps the
        /// current list.
        /// </summary>
        public void ReadSearchData(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;

            var keyList = StringHelper.ReadTagValue(xml, "SearchCriteria1");
            if (!string.IsNullOrEmpty(keyList))
                SearchData.SearchCriteria1 = XmlUtilities.ReadKeyValuesFromNameValueListXml(keyList);

            keyList = StringHelper.ReadTagValue(xml, "SearchCriteria2");
            if (!string.IsNullOrEmpty(keyList))
                SearchData.SearchCriteria2 = XmlUtilities.ReadKeyValuesFromNameValueListXml(keyList);
        }
        #endregion IWatchListSetup

        #region DalladexBaseClass implementation
        public IWatchListSetup DeepClone()
        {
            // The clone's XML tag comes from TS's parameterless constructor, not from this
            // instance. The sub-objects that constructor made are replaced by clones of this
            // setup's parts.
            var clone = new TS
                            {
                                ConnectionSettings = (TCs)ConnectionSettings.DeepClone(),
                                SearchData = (TSd)SearchData.DeepClone()
                            };

            return clone;
        }
        #endregion DalladexBaseClass
    }
}
