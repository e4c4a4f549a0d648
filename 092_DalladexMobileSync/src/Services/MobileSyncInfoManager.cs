namespace Dalladex.MobileSync.Services
{
    #region Namespace Imports

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;

    using Dalladex.CardSource;
    using SyneRa.Exceptions;
    using Dalladex.Database;
    using Dalladex.VeldaVio;
    using Dalladex.MobileSyncInfo;

    using Exception = System.Exception;

    #endregion

    /// <summary>
    /// This class handles the management of the synchronization information of the mobile device.
    /// </summary>
    public class MobileSyncInfoManager
    {
        #region Constructors and Destructors

        /// <summary>
        /// Prevents a default instance of the <see cref="MobileSyncInfoManager" /> class from being created. Constructs a <see cref="MobileSyncInfoManager" /> object.
        /// </summary>
        private MobileSyncInfoManager()
        {
            try
            {
                this.Reset();
            }
            catch (Exception ex)
            {
                // HandleException decides whether the error is rethrown. If it returns false,
                // construction completes without the reset having finished.
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// The file path of the device sync information.
        /// </summary>
        private const string SyncInfoFile = "sync-info.xml";

        /// <summary>
        /// The utf-16 key used as a place holder to be replaced.
        /// </summary>
        private const string Utf16Key = "utf-16";

        /// <summary>
        /// The utf-8 key used as a replacement for portability.
        /// </summary>
        private const string Utf8Key = "utf-8";

        /// <summary>
        /// The key used to represent the root element of the sync Info.
        /// </summary>
        private const string SyncInfoKey = "syncInfo";

        /// <summary>
        /// The key used to represent the root element of the sync Info.
        /// </summary>
        private const string SyncInfoItemKey = "syncInfoItem";

        /// <summary>
        /// The key pair key of the element.
        /// </summary>
        private const string KeyValuePairKey = "key";

        /// <summary>
        /// The key pair value of the element.
        /// </summary>
        private const string KeyValuePairValue = "value";

        /// <summary>
        /// The key used to represent the root element of the device locations.
        /// </summary>
        private const string LocationsKey = "locations";

        /// <summary>
        /// The key used to represent the root element of the device locations.
        /// </summary>
        private const string LocationKey = "location";

        /// <summary>
        /// The key used to represent the app version.
        /// </summary>
        private const string AppVersionKey = "appVersion";

        /// <summary>
        /// THe Unknown app version.
        /// </summary>
        public const string UnknownAppVersion = "Unknown";

        /// <summary>
        /// The key used to represent the device's current location id.
        /// </summary>
        private const string CurrentLocationIdKey = "currentLocationId";

        /// <summary>
        /// The key used to represent the device's current card source id.
        /// </summary>
        private const string CurrentCardSourceIdKey = "currentCardSourceId";

        /// <summary>
        /// The key used to represent the device's id.
        /// </summary>
        private const string IdKey = "id";

        /// <summary>
        /// The key used to represent the device's name.
        /// </summary>
        private const string DisplayNameKey = "displayName";

        /// <summary>
        /// The key used to represent the root element of the device's card source.
        /// </summary>
        private const string CardSourcesKey = "cardSources";

        /// <summary>
        /// The key used to represent the root element of the device's card source.
        /// </summary>
        private const string CardSourceKey = "cardSource";

        /// <summary>
        /// The key used to represent the root element of the device's record count.
        /// </summary>
        private const string CardSourceRecordCountKey = "recordCount";

        /// <summary>
        /// The key used to represent the root element of the device's last update to device date.
        /// </summary>
        private const string CardSourceLastUpdateToDeviceKey = "lastUpdateToDevice";

        /// <summary>
        /// The key used to represent the root element of the device's last update from device date.
        /// </summary>
        private const string CardSourceLastUpdateFromDeviceKey = "lastUpdateFromDevice";

        /// <summary>
        /// The key used to represent the root element of the device's general preferences.
        /// </summary>
        private const string CardSourceGeneralPreferencesKey = "general";

        /// <summary>
        /// The key used to represent the root element of the device's auto select general preferences.
        /// </summary>
        private const string CardSourceAutoSelectKey = "autoSelect";

        /// <summary>
        /// The key used to represent the device's auto select is set to enabled.
        /// </summary>
        private const string CardSourceAutoSelectIsEnabledKey = "isEnabled";

        /// <summary>
        /// The key used against the device's auto select compare method.
        /// </summary>
        private const string CardSourceAutoSelectCompareMethodKey = "compareMethod";

        /// <summary>
        /// The key used against the Device's Auto select compare value.
        /// </summary>
        private const string CardSourceAutoSelectCompareValueKey = "compareValue";

        /// <summary>
        /// The key used to represent the root element of the device's log or report preferences.
        /// </summary>
        private const string CardSourceLogsAndReportsPreferencesKey = "logsAndReports";

        /// <summary>
        /// The key used to represent the root element of the device's Log or Report preferences.
        /// </summary>
        private const string DeviceLogKey = "deviceLog";

        /// <summary>
        /// The key used record count of the device log or reports.
        /// </summary>
        private const string LogCountKey = "logCount";

        /// <summary>
        /// The key used record count of the device log or reports.
        /// </summary>
        private const string LastLogUpdateKey = "lastUpdate";

        /// <summary>
        /// The key used to represent the root element of the device's session list preferences.
        /// </summary>
        private const string CardSourceSessionListPreferencesKey = "sessionList";

        /// <summary>
        /// The key used to represent the root element of the device's session list.
        /// </summary>
        private const string SessionKey = "session";

        /// <summary>
        /// The key used against the device session list's name.
        /// </summary>
        private const string SessionNameKey = "name";

        /// <summary>
        /// The key used against the device session list's name.
        /// </summary>
        private const string LastSessionUpdateKey = "lastSessionUpdate";

        /// <summary>
        /// An object used for syncronization logging purposes to ensure that write access is mutually exclusive.
        /// </summary>
        private static readonly object LockObject = new object();

        #endregion

        #region Static Fields

        /// <summary>
        /// The singleton instance of the mobile sync info manager
        /// </summary>
        private static MobileSyncInfoManager _instance;

        #endregion

        #region Fields

        /// <summary>
        /// The card source list of card sources been deleted.
        /// </summary>
        private List<CardSourceSettings> _deleteCardSourceList;

        /// <summary>
        /// The reader index which is pointed to currect session being read from sync.info.
        /// </summary>        
        private int _currentSessionIndex;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the application version from the sync-info.xml
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Gets or sets the list of locations
        /// </summary>
        public List<LocationInfo> LocationList { get; set; }

        /// <summary>
        /// Gets or sets the current location id of the mobile device
        /// </summary>
        public int CurrentLocationId { get; set; }

        /// <summary>
        /// Gets the current location instance of the mobile device
        /// </summary>
        public LocationInfo CurrentLocation
        {
            get
            {
                // When the id matches no location, a fresh default LocationInfo is returned each
                // time, so changes made to it are not kept.
                return this.LocationList.Find(l => l.Id == this.CurrentLocationId) ?? new LocationInfo();
            }
        }

        /// <summary>
        /// Gets the mobile device's card source list
        /// </summary>
        public List<CardSourceSettings> CardSourceList { get; private set; }

        /// <summary>
        /// Gets or sets the current card source id of the mobile device's
        /// </summary>
        public int CurrentCardSourceId { get; set; }

        /// <summary>
        /// Gets the current card source instance of the mobile device
        /// </summary>
        public CardSourceSettings CurrentCardSource
        {
            get
            {
                return this.CardSourceList.Find(cs => cs.Id == this.CurrentCardSourceId) ?? new CardSourceSettings();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [auto select card source].
        /// </summary>
        /// <value><c>true</c> if [auto select card source]; otherwise, <c>false</c>.</value>
        public bool AutoSelectCardSource { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The instance.
        /// </summary>
        /// <returns>
        /// A single instance of the mobile sync info manager class.
        /// </returns>
        public static MobileSyncInfoManager Instance()
        {
            CreateInstance();
            return _instance;
        }

        /// <summary>
        /// Creates a new instance of the SyncInfo manager manually.
        /// </summary>
        private static void CreateInstance()
        {
            // Double instantiation is prevented under the lock. Each call to Instance takes the
            // lock even after creation.
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new MobileSyncInfoManager();
                }
            }
        }

        /// <summary>
        /// Resets the mobile sync info to the default state
        /// </summary>
        public void Reset()
        {
            this.LocationList = new List<LocationInfo>();
            // -1 marks "none selected". It is also what WriteSyncInfo falls back to once all card
            // sources are deleted.
            this.CurrentLocationId = -1;
            this.CardSourceList = new List<CardSourceSettings>();
            this.CurrentCardSourceId = -1;
            this._deleteCardSourceList = new List<CardSourceSettings>();
            this._currentSessionIndex = 0;

            // Stays "Unknown" if the file has no appVersion item, and is written back as that
            // string.
            this.AppVersion = UnknownAppVersion;
        }

        /// <summary>
        /// Updates the card source list with the given card source list
        /// </summary>
        /// <param name="cardSourceList">
        /// The list of card sources.
        /// </param>
        public void UpdateCardSourceList(IEnumerable<CardSourceSettings> cardSourceList)
        {
            foreach (var cardSource in cardSourceList)
            {
                // Existing entries with the same id are kept, so settings passed in for a known id
                // are ignored.
                if (this.CardSourceList.Find(cs => cs.Id == cardSource.Id) == null)
                {
                    this.CardSourceList.Add(cardSource);
                }
            }

            this.CardSourceList.Sort();
        }

        /// <summary>
        /// Updates the location list with the given location list
        /// </summary>
        /// <param name="locations">
        /// The list of locations.
        /// </param>
        public void UpdateLocationList(Dictionary<int, string> locations)
        {
            // The incoming dictionary fully replaces the locations. Sort relies on the IComparable
            // ordering of LocationInfo.
            this.LocationList.Clear();

            foreach (var location in locations)
            {
                var locationInfo = new LocationInfo
                {
                    Id = location.Key,
                    Name = location.Value
                };

                this.LocationList.Add(locationInfo);
            }

            this.LocationList.Sort();
        }

        /// <summary>
        /// The get card source.
        /// </summary>
        /// <param name="cardSourceId">
        /// The card source id.
        /// </param>
        /// <returns>
        /// A single instance of the current card source referenced by the given card source id 
        /// </returns>
        public CardSourceSettings GetCardSource(int cardSourceId)
        {
            foreach (var cs in this.CardSourceList)
            {
                if (cs.Id == cardSourceId)
                {
                    return cs;
                }
            }

            return null;
        }

        /// <summary>
        /// Marks the card source for removal; it leaves the card source list when the sync info is
        /// next written.
        /// </summary>
        /// <param name="cardSourceId">
        /// The card source id.
        /// </param>
        /// <returns>
        /// True, if any removal is pending.
        /// </returns>
        public bool RemoveCardSource(int cardSourceId)
        {
            foreach (var cs in this.CardSourceList)
            {
                if (cs.Id == cardSourceId)
                {
                    this._deleteCardSourceList.Add(cs);
                }
            }

            return this._deleteCardSourceList.Count > 0;
        }

        /// <summary>
        /// Copies the sync info file from the mobile device to a temporary local file, reads it and deletes the local file.
        /// </summary>
        /// <returns>
        /// True, if successful.
        /// </returns>
        public bool LoadMobileDeviceSyncInfo()
        {
            var localSyncInfoFile = Path.GetTempFileName();

            try
            {
                // Copy the mobile sync info file from the mobile device
                if (this.CopySyncInfoFromDevice(localSyncInfoFile))
                {
                    // Clears the previous device's locations, card sources and flags before the
                    // new file is read, because readers only add entries and never remove them.
                    // ReadSyncInfo resets again, so this call is redundant but harmless.
                    this.Reset();
                    this.ReadSyncInfo(localSyncInfoFile);
                }
                else
                {
                    // The copy from the device failed: the in-memory state is reset and false is
                    // returned.
                    this.Reset();
                    return false;
                }

                return true;
            }
            catch (Exception error)
            {
                if (error.HandleException())
                {
                    throw;
                }

                return false;
            }
            finally
            {
                // Path.GetTempFileName creates an empty file on disk, so the local copy is always
                // removed whether the load succeeds, fails or throws.
                if (File.Exists(localSyncInfoFile))
                {
                    File.Delete(localSyncInfoFile);
                }
            }
        }

        /// <summary>
        /// Updates the sync info to the mobile device. Writes the sync info to a temporary local file, copies it to the Mobile Device and deletes the local file.
        /// </summary>
        /// <returns>
        /// True, if successful.
        /// </returns>
        public bool WriteMobileDeviceSyncInfo()
        {
            var localSyncInfoFile = Path.GetTempFileName();

            try
            {
                // Save the sync info file locally
                if (!this.WriteSyncInfo(localSyncInfoFile))
                {
                    return false;
                }

                // Copies the file to the Mobile Device
                return this.CopySyncInfoToDevice(localSyncInfoFile);
            }
            catch (Exception error)
            {
                if (error.HandleException())
                {
                    throw;
                }

                return false;
            }
            finally
            {
                // Also removes the zero-byte file Path.GetTempFileName created when WriteSyncInfo
                // returns early.
                if (File.Exists(localSyncInfoFile))
                {
                    File.Delete(localSyncInfoFile);
                }
            }
        }

        /// <summary>
        /// Update the card source information to device's sync.info
        /// </summary>
        /// <param name="cardSourceId">
        /// The card source Id.
        /// </param>
        /// <param name="logCount">
        /// The card source log count.
        /// </param>
        public void UpdateSyncInfo(int cardSourceId, int logCount)
        {
            try
            {
                // The id of the resolved CurrentCardSource is saved, not CurrentCardSourceId. If
                // the current id matches no card source, this is the default CardSourceSettings
                // id, and that id is restored after the write.
                var orignalCardSourceId = this.CurrentCardSource.Id;

                this.CurrentCardSourceId = cardSourceId;
                // CurrentCardSource performs a fresh Find on every access. If cardSourceId is not
                // in the list, each access returns a separate new object, so the count and update
                // date are lost and the write still runs.
                this.CurrentCardSource.LogCount = logCount;

                // Update Sync info here 
                this.CurrentCardSource.UpdateLastLogUpdate();

                // The boolean result is ignored, so a failed copy to the device still leads to the
                // original id being restored, with no signal to the caller.
                this.WriteMobileDeviceSyncInfo();

                // This is to keep the current 'selected' card source, this is not related to anything
                this.CurrentCardSourceId = orignalCardSourceId;
            }
            catch (Exception error)
            {
                if (error.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The copy sync info.
        /// </summary>
        /// <param name="localFilePath">
        /// The local file path.
        /// </param>
        /// <returns>
        /// True, if successful.
        /// </returns>
        private bool CopySyncInfoFromDevice(string localFilePath)
        {
            // The fourth argument is the copy direction: true copies from the device, and false in
            // CopySyncInfoToDevice copies to it.
            return MobileDeviceManager.Instance().CopyFile(System.Devices.SpecialFolder.ApplicationData, SyncInfoFile, localFilePath, true, true);
        }

        /// <summary>
        /// The copy sync info.
        /// </summary>
        /// <param name="localFilePath">
        /// The local file path.
        /// </param>
        /// <returns>
        /// True, if successful.
        /// </returns>
        private bool CopySyncInfoToDevice(string localFilePath)
        {
            return MobileDeviceManager.Instance().CopyFile(System.Devices.SpecialFolder.ApplicationData, SyncInfoFile, localFilePath, false, true);
        }

        /// <summary>
        /// Reads and outputs the information from the sync info file of the mobile devices.
        /// </summary>
        /// <param name="syncInfoPath">
        /// The path to the sync information file.
        /// </param>
        private void ReadSyncInfo(string syncInfoPath)
        {
            this.Reset();

            using (var reader = new XmlTextReader(syncInfoPath))
            {
                // With no resolver, external DTDs and entities are not fetched while the file from
                // the device is parsed.
                reader.XmlResolver = null;

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            // Every start element in the document reaches this dispatcher,
                            // including those nested in a card source. The card source reader
                            // consumes its own subtree, so its inner elements are not seen here.
                            this.ReadSyncInfoElementFromXml(reader);
                            break;

                        case XmlNodeType.EndElement:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the information to the sync info file of the mobile device.
        /// </summary>
        /// <param name="syncInfoPath">
        /// The path to the sync information file.
        /// </param>
        /// <returns>The result of success or failure.</returns>
        private bool WriteSyncInfo(string syncInfoPath)
        {
            // Write the sync info xml to local path
            string xmlString = this.WriteSyncInfo();

            // Writing to a side file first means an exception while writing leaves any existing
            // syncInfoPath untouched until the move.
            string tempFilePath = syncInfoPath + ".tmp";

            try
            {
                if (File.Exists(tempFilePath))
                {
                    File.Delete(tempFilePath);
                }

                using (var sw = new StreamWriter(tempFilePath))
                {
                    sw.WriteLine(xmlString);
                    sw.Flush();
                    // Dispose at the end of the using block flushes and closes as well, so these
                    // calls repeat what it does. Close must happen before the move, because the
                    // open handle would block File.Move.
                    sw.Close();
                }

                // Delete the file if it exists, then copy the file over.
                if (File.Exists(syncInfoPath))
                {
                    // File.Move throws if the destination exists. Path.GetTempFileName has already
                    // created this file, so the delete is always needed here.
                    File.Delete(syncInfoPath);
                }

                File.Move(tempFilePath, syncInfoPath);
            }
            catch (Exception error)
            {
                if (error.HandleException())
                {
                    throw;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the sync info elements from the xml and maps the content to a MobileSyncInfo instance
        /// </summary>
        /// <param name="reader">
        /// The xml file reader.
        /// </param>
        private void ReadSyncInfoElementFromXml(XmlTextReader reader)
        {
            switch (reader.Name)
            {
                case SyncInfoItemKey:
                    this.ReadSyncInfoItem(reader);
                    break;

                case LocationKey:
                    this.ReadLocationInfo(reader);
                    break;

                case CardSourceKey:

                    // Make sure that this is reset to 0, because it is always 0 for each card source
                    _currentSessionIndex = 0;

                    this.ReadCardSourceInfo(reader);
                    break;
            }
        }

        /// <summary>
        /// Reads the sync info attributes from the xml and maps the content to a MobileSyncInfo instance
        /// </summary>
        /// <param name="reader">
        /// The xml file reader.
        /// </param>
        private void ReadSyncInfoItem(XmlTextReader reader)
        {
            var key = string.Empty;
            var val = string.Empty;

            // Read the attributes
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case KeyValuePairKey:
                        key = reader.Value;
                        break;

                    case KeyValuePairValue:
                        val = reader.Value;
                        break;
                }
            }

            // Plot the corresponding value to the respective key
            switch (key)
            {
                case AppVersionKey:
                    this.AppVersion = val;
                    break;

                case CurrentLocationIdKey:
                    // Convert.ToInt32 throws on non-numeric text, which aborts the whole load. An
                    // empty value (a missing attribute) also throws, because FormatException is
                    // raised for an empty string.
                    this.CurrentLocationId = Convert.ToInt32(val);
                    break;

                case CurrentCardSourceIdKey:
                    this.CurrentCardSourceId = Convert.ToInt32(val);
                    break;
            }
        }

        /// <summary>
        /// Reads the location information from the xml and maps the content to a list of mobile device locations
        /// </summary>
        /// <param name="reader">
        /// The xml file reader.
        /// </param>
        private void ReadLocationInfo(XmlTextReader reader)
        {
            var locationInfo = new LocationInfo();

            // Read the attributes
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case IdKey:
                        locationInfo.Id = Convert.ToInt32(reader.Value);
                        break;

                    case DisplayNameKey:
                        locationInfo.Name = reader.Value;
                        break;
                }
            }

            // The first location with a given id wins, and later duplicates are ignored.
            if (this.LocationList.Find(l => l.Id == locationInfo.Id) == null)
            {
                this.LocationList.Add(locationInfo);
            }
        }

        /// <summary>
        /// Reads the card source information from the xml and maps the content to the list of mobile device card sources
        /// </summary>
        /// <param name="reader">
        /// The xml file reader.
        /// </param>
        private void ReadCardSourceInfo(XmlTextReader reader)
        {
            // Read the device card source attributes
            var cardSourceID = 0;
            var name = string.Empty;
            var lastUpdateToDevice = DateTime.MinValue;
            var count = 0;
            var lastUpdateFromDevice = DateTime.MinValue;
            var veldaVioMgr = VeldaVioDataManager.Instance();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case IdKey:
                        cardSourceID = Convert.ToInt32(reader.Value);
                        break;

                    case DisplayNameKey:
                        name = reader.Value;
                        break;

                    case CardSourceLastUpdateToDeviceKey:
                        lastUpdateToDevice = Convert.ToDateTime(reader.Value);
                        break;

                    case CardSourceRecordCountKey:
                        count = Convert.ToInt32(reader.Value);
                        break;

                    case CardSourceLastUpdateFromDeviceKey:
                        lastUpdateFromDevice = Convert.ToDateTime(reader.Value);
                        break;
                }
            }

            // Always load card source from sever, no longer fake it when the card source does not exist.
            var cardSource = veldaVioMgr.GetCardSource(cardSourceID);

            // A card source that the server no longer returns is dropped from the device data. It
            // is then omitted the next time the file is written, because writing only serialises
            // CardSourceList.
            if (cardSource == null)
            {
                return;
            }

            // A name read from the file is used only when the server gives none, so the server's
            // name always wins.
            if (string.IsNullOrEmpty(cardSource.Name) && !string.IsNullOrEmpty(name))
            {
                cardSource.Name = name;
            }

            // The dates and count from the file overwrite what the server returned. A missing
            // attribute leaves DateTime.MinValue or 0 here, not the server value.
            cardSource.LastExportToDeviceDate = lastUpdateToDevice;
            cardSource.RecordCount = count;
            cardSource.LastImportFromDeviceDate = lastUpdateFromDevice;

            // Read the device card source preferences            
            this.ReadCardSourcePreferences(reader, cardSource);

            // New card source need to be added into card source list.
            if (this.CardSourceList.Find(cs => cs.Id == cardSource.Id) == null)
            {
                // We have mutilple devices so need to check if the card source
                // exist in our card source list because of the other device
                this.CardSourceList.Add(cardSource);
            }
        }

        /// <summary>
        /// Reads the simplified general preferences from the XML and maps the content
        /// to the card source preferences.
        /// </summary>
        /// <param name="reader">
        /// The XML file reader.
        /// </param>
        /// <param name="cardSourceSettings">
        /// The card source settings.
        /// </param>
        private void ReadCardSourcePreferences(XmlTextReader reader, CardSourceSettings cardSourceSettings)
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        this.ReadPreferenceElementFromXml(reader, cardSourceSettings);
                        break;

                    case XmlNodeType.EndElement:

                        // Only the closing cardSource tag ends this loop, so nested end tags such
                        // as general, logsAndReports and sessionList are passed over. If the file
                        // is truncated before that tag, this loop reads to the end of the
                        // document, and the outer loop in ReadSyncInfo then ends as well.
                        if (reader.Name.Equals(CardSourceKey))
                        {
                            return;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Reads the simplified general preferences from the XML and maps the content
        /// to the card source preferences.
        /// </summary>
        /// <param name="reader">
        /// The XML file reader.
        /// </param>
        /// <param name="cardSourceSettings">
        /// The card source settings.
        /// </param>
        private void ReadPreferenceElementFromXml(XmlTextReader reader, CardSourceSettings cardSourceSettings)
        {
            switch (reader.Name)
            {
                case CardSourceAutoSelectKey:
                    this.ReadCardSourceAutoSelectPreferences(reader, cardSourceSettings);
                    break;

                case DeviceLogKey:
                    this.ReadCardSourceLogsandReportsPreferences(reader, cardSourceSettings);
                    break;

                case SessionKey:
                    // The empty session is appended before its attributes are read, so index
                    // _currentSessionIndex points at it. If the card source already held sessions
                    // before this read, the index and the new entry no longer line up.
                    cardSourceSettings.ActivitySessionList.Add(new ActivitySession());
                    this.ReadCardSourceSessionListPreferences(reader, cardSourceSettings, _currentSessionIndex);
                    // Advanced even when the session has no attributes, so the index stays one
                    // step behind the list count.
                    _currentSessionIndex++;
                    break;
            }
        }

        /// <summary>
        /// Reads the card source auto select preferences from the XML 
        /// and maps the content to the card source preferences.
        /// </summary>
        /// <param name="reader">
        /// The XML file reader.
        /// </param>
        /// <param name="cardSourceSettings">
        /// The card source settings.
        /// </param>
        private void ReadCardSourceAutoSelectPreferences(XmlTextReader reader, CardSourceSettings cardSourceSettings)
        {
            // Read the device card source auto select preferences.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case CardSourceAutoSelectIsEnabledKey:
                        cardSourceSettings.OptionsPgTrackInfo.OptionsPgAutoSelect.AutoSelectIsEnabled = Convert.ToBoolean(reader.Value);
                        if (cardSourceSettings.OptionsPgTrackInfo.OptionsPgAutoSelect.AutoSelectIsEnabled)
                        {
                            // Only ever set to true while reading. Reset does not clear it, so
                            // once any card source has auto-select enabled, the flag stays true
                            // across later loads.
                            this.AutoSelectCardSource = true;
                        }

                        break;

                    case CardSourceAutoSelectCompareMethodKey:
                        // The integer is cast without a range check, so unknown numbers become
                        // unnamed enum values and are written back unchanged.
                        cardSourceSettings.OptionsPgTrackInfo.OptionsPgAutoSelect.AutoSelectCompareMethod = (DalladexCompareMethod)Convert.ToInt32(reader.Value);
                        break;

                    case CardSourceAutoSelectCompareValueKey:
                        cardSourceSettings.OptionsPgTrackInfo.OptionsPgAutoSelect.AutoSelectCompareValue = reader.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the card source logs and reports preferences from the XML 
        /// and maps the content to the card source preferences.
        /// </summary>
        /// <param name="reader">
        /// The XML file reader.
        /// </param>
        /// <param name="cardSourceSettings">
        /// The card source settings.
        /// </param>
        private void ReadCardSourceLogsandReportsPreferences(XmlTextReader reader, CardSourceSettings cardSourceSettings)
        {
            // Read the device card source log preferences.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case LogCountKey:
                        cardSourceSettings.LogCount = Convert.ToInt32(reader.Value);
                        break;

                    case LastLogUpdateKey:
                        cardSourceSettings.LastLogUpdate = Convert.ToDateTime(reader.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the card source session list preferences from the XML 
        /// and maps the content to the card source preferences.
        /// </summary>
        /// <param name="reader">
        /// The XML file reader.
        /// </param>
        /// <param name="cardSourceSettings">
        /// The card source settings.
        /// </param>
        /// <param name="index"> The device session array index.</param>
        private void ReadCardSourceSessionListPreferences(XmlTextReader reader, CardSourceSettings cardSourceSettings, int index)
        {
            // Read the device card source session preferences.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case SessionNameKey:
                        cardSourceSettings.ActivitySessionList[index].Name = reader.Value;
                        break;

                    case LastSessionUpdateKey:
                        cardSourceSettings.ActivitySessionList[index].LastUpdate = Convert.ToDateTime(reader.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the sync info elements from the xml and maps the content to a MobileSyncInfo instance
        /// </summary>
        /// <returns>The device information in xml string format.</returns>
        private string WriteSyncInfo()
        {
            using (var strWriter = new StringWriter())
            {
                var settings = new XmlWriterSettings { Indent = true };

                using (var writer = XmlWriter.Create(strWriter, settings))
                {
                    // Always Have the partent node first
                    writer.WriteStartElement(SyncInfoKey);

                    // Write the app version to the xml writer
                    this.WriteSyncInfoElementToXml(writer, AppVersionKey, this.AppVersion);

                    // Get the sync information key value pairs
                    this.WriteSyncInfoElementToXml(writer, CurrentLocationIdKey, this.CurrentLocationId.ToString(CultureInfo.InvariantCulture));
                    this.WriteSyncInfoElementToXml(writer, CurrentCardSourceIdKey, this.CurrentCardSourceId.ToString(CultureInfo.InvariantCulture));

                    // Serialize the list of locations to xml
                    writer.WriteStartElement(LocationsKey);

                    // All locations need to be stored including those that were added to the server after the Sync utility was installed  
                    this.LocationList.Sort();

                    foreach (var location in this.LocationList)
                    {
                        writer.WriteStartElement(LocationKey);
                        writer.WriteAttributeString(IdKey, location.Id.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString(DisplayNameKey, location.Name);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    // Serialize the list of card sources to xml
                    writer.WriteStartElement(CardSourcesKey);

                    // We need to remove those card sources from the list before we start ot save the 
                    // list in the sync.info. 
                    if (this._deleteCardSourceList != null && this._deleteCardSourceList.Count > 0)
                    {
                        foreach (var delCs in this._deleteCardSourceList)
                        {
                            this.CardSourceList.Remove(delCs);
                        }

                        // Clear the card source list, as we don't need those card sources anymore.
                        this._deleteCardSourceList.Clear();

                        // May be we need to deal with the situation - deleting all card sources.
                        this.CurrentCardSourceId = this.CardSourceList.Count > 0 ? this.CardSourceList[0].Id : -1;
                    }

                    // Always need to sort the card source list at first, so the data write into
                    // xml will be ordered.
                    this.CardSourceList.Sort();

                    foreach (var cs in this.CardSourceList)
                    {
                        writer.WriteStartElement(CardSourceKey);
                        writer.WriteAttributeString(IdKey, cs.Id.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString(DisplayNameKey, cs.Name);
                        writer.WriteAttributeString(CardSourceRecordCountKey, cs.RecordCount.ToString(CultureInfo.InvariantCulture));
                        // This fixed format is invariant and has no time zone. Convert.ToDateTime
                        // on read uses the current culture, and this pattern is accepted for the
                        // common cultures. DateTime.MinValue is written as 0001-01-01 00:00:00.
                        writer.WriteAttributeString(CardSourceLastUpdateToDeviceKey, cs.LastExportToDeviceDate.ToString("yyyy-MM-dd HH:mm:ss"));
                        writer.WriteAttributeString(CardSourceLastUpdateFromDeviceKey, cs.LastImportFromDeviceDate.ToString("yyyy-MM-dd HH:mm:ss"));

                        writer.WriteStartElement(CardSourceGeneralPreferencesKey);
                        var compareMethod = Convert.ToString((int)cs.OptionsPgTrackInfo.OptionsPgAutoSelect.AutoSelectCompareMethod);
                        this.WriteAutoSelectElementToXml(writer, cs.OptionsPgTrackInfo.OptionsPgAutoSelect.AutoSelectIsEnabled, compareMethod, cs.OptionsPgTrackInfo.OptionsPgAutoSelect.AutoSelectCompareValue);
                        writer.WriteEndElement();

                        writer.WriteStartElement(CardSourceLogsAndReportsPreferencesKey);
                        var countStr = cs.LogCount.ToString(CultureInfo.InvariantCulture);
                        var dateStr = cs.LastLogUpdate.ToString("yyyy-MM-dd HH:mm:ss");
                        this.WriteDeviceLogElementToXml(writer, countStr, dateStr);
                        writer.WriteEndElement();

                        writer.WriteStartElement(CardSourceSessionListPreferencesKey);

                        foreach (var item in cs.ActivitySessionList)
                        {
                            // Name must not be null here, or the ToString call throws before the
                            // empty check in WriteSessionListElementToXml runs.
                            var activityName = item.Name.ToString(CultureInfo.InvariantCulture);
                            var lastUpdate = item.LastUpdate.ToString("yyyy-MM-dd HH:mm:ss");
                            this.WriteSessionListElementToXml(writer, activityName, lastUpdate);
                        }

                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();

                    // XmlWriter over a StringWriter declares encoding="utf-16" in the XML header,
                    // because a .NET string is UTF-16. The StreamWriter in WriteSyncInfo(string)
                    // writes UTF-8 by default, so the header is rewritten to match the bytes
                    // actually saved. The replace is a plain text substitution, so any name,
                    // compare value or session name containing "utf-16" is also changed to
                    // "utf-8".
                    return strWriter.ToString().Replace(Utf16Key, Utf8Key);
                }
            }
        }

        /// <summary>
        /// Writes the key value pair information to the xml.
        /// </summary>
        /// <param name="writer">
        /// The xml file stream.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        private void WriteSyncInfoElementToXml(XmlWriter writer, string key, string value)
        {
            if (writer == null || string.IsNullOrEmpty(key))
            {
                return;
            }

            writer.WriteStartElement(SyncInfoItemKey);
            writer.WriteAttributeString(KeyValuePairKey, key);
            writer.WriteAttributeString(KeyValuePairValue, value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the key value pair information to the xml.
        /// </summary>
        /// <param name="writer">
        /// The xml file stream.
        /// </param>
        /// <param name="isEnabled">
        /// The isEnabled.
        /// </param>
        /// <param name="compareMethod">
        /// The Compare Method.
        /// </param>
        /// <param name="compareValue">
        /// The compare value.
        /// </param>
        private void WriteAutoSelectElementToXml(XmlWriter writer, bool isEnabled, string compareMethod, string compareValue)
        {
            if (writer == null)
            {
                return;
            }

            writer.WriteStartElement(CardSourceAutoSelectKey);

            writer.WriteAttributeString(CardSourceAutoSelectIsEnabledKey, isEnabled.ToString(CultureInfo.InvariantCulture));
            // The compare method is written only together with a non-empty compare value. On
            // reading, a missing compareMethod leaves the card source's existing setting in place.
            if (!string.IsNullOrEmpty(compareValue))
            {
                writer.WriteAttributeString(CardSourceAutoSelectCompareMethodKey, compareMethod);
                writer.WriteAttributeString(CardSourceAutoSelectCompareValueKey, compareValue);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the key value pair information to the xml.
        /// </summary>
        /// <param name="writer">
        /// The xml file stream.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        /// <param name="lastUpdateDate">
        /// The last Update date.
        /// </param>
        private void WriteDeviceLogElementToXml(XmlWriter writer, string count, string lastUpdateDate)
        {
            // count is produced by int.ToString, so it is never empty and this guard only stops a
            // null writer.
            if (writer == null || string.IsNullOrEmpty(count))
            {
                return;
            }

            writer.WriteStartElement(DeviceLogKey);
            writer.WriteAttributeString(LogCountKey, count);
            writer.WriteAttributeString(LastLogUpdateKey, lastUpdateDate);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the key value pair information to the xml.
        /// </summary>
        /// <param name="writer">
        /// The xml file stream.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="lastUpdateDate">
        /// The last Update date.
        /// </param>
        private void WriteSessionListElementToXml(XmlWriter writer, string name, string lastUpdateDate)
        {
            // Sessions with a null or empty name are skipped on write, so they disappear from the
            // file. On the next read the session indices shift to match.
            if (writer == null || string.IsNullOrEmpty(name))
            {
                return;
            }

            writer.WriteStartElement(SessionKey);
            writer.WriteAttributeString(SessionNameKey, name);
            writer.WriteAttributeString(LastSessionUpdateKey, lastUpdateDate);
            writer.WriteEndElement();
        }

        #endregion
    }
}
