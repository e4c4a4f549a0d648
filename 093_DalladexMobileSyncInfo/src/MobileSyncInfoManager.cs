/*
 * Keeps one shared copy of the sync settings exchanged with a mobile device: app version, location
 * list, current location and card source ids, and per-card-source preferences.
 * LoadMobileDeviceSyncInfo fetches the device's sync-info.xml into a temp file through
 * MobileDeviceManager.CopyFile and parses it with a forward-only XmlTextReader. It then overlays
 * auto-select and field arrays from VeldaVioDataManager. WriteMobileDeviceSyncInfo builds XML from
 * the current state in memory, saves it to a temp file and hands it back to CopyFile. Card source
 * removals are only queued, and take effect when the XML is built. Parsing relies on index
 * counters shared by the reader methods and reset for each card source.
 */
using System;
using System.Collections.Generic;
using System.Devices;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.MobileDevice;

namespace Dalladex.MobileSyncInfo
{
    public class MobileSyncInfoManager
    {
        /// <summary>
        /// The same file name in the device's application data folder is used for both reading and
        /// writing.
        /// </summary>
        private const string SyncInfoFile = "sync-info.xml";

        /// <summary>
        /// StringWriter gives the XML declaration the utf-16 label; it is swapped for utf-8 just
        /// before the text is saved.
        /// </summary>
        private const string Utf16Key = "utf-16";
        private const string Utf8Key = "utf-8";
        /// <summary>
        /// Top-level settings are stored as key/value items, for example &lt;syncInfoItem
        /// key="appVersion" value="..."/&gt; inside the syncInfo root.
        /// </summary>
        private const string SyncInfoKey = "syncInfo";
        private const string SyncInfoItemKey = "syncInfoItem";
        private const string KeyValuePairKey = "key";
        private const string KeyValuePairValue = "value";

        private const string LocationsKey = "locations";
        private const string LocationKey = "location";
        private const string AppVersionKey = "appVersion";
        /// <summary>
        /// Public so callers can compare AppVersion with it and tell that no version was read,
        /// since Reset puts this value back.
        /// </summary>
        public const string UnknownAppVersion = "Unknown";
        private const string CurrentLocationIdKey = "currentLocationId";
        private const string CurrentCardSourceIdKey = "currentCardSourceId";

        private const string IdKey = "id";
        private const string DisplayNameKey = "displayName";

        private const string CardSourcesKey = "cardSources";
        private const string CardSourceKey = "cardSource";

        /// <summary>
        /// Attribute names on each cardSource element, next to id and displayName.
        /// </summary>
        private const string CardSourceRecordCountKey = "recordCount";
        private const string CardSourceLastUpdateToDeviceKey = "lastUpdateToDevice";
        private const string CardSourceLastUpdateFromDeviceKey = "lastUpdateFromDevice";

        private const string CardSourceGeneralPreferencesKey = "general";
        private const string CardSourceAutoSelectKey = "autoSelect";
        private const string CardSourceAutoSelectIsEnabledKey = "isEnabled";
        private const string CardSourceAutoSelectCompareMethodKey = "compareMethod";
        private const string CardSourceAutoSelectCompareValueKey = "compareValue";

        private const string CardSourceLogsAndReportsPreferencesKey = "logsAndReports";
        private const string DeviceLogKey = "deviceLog";
        private const string LogCountKey = "logCount";
        private const string LastLogUpdateKey = "lastUpdate";

        private const string CardSourceInfoFieldListKey = "infoFieldList";
        private const string InfoFieldKey = "infoField";
        /// <summary>
        /// The info field, caption and report field elements all use "name"/"value" attributes;
        /// reading ignores the name and places each value by its position.
        /// </summary>
        private const string InfoFieldNameKey = "name";
        private const string InfoFieldValueKey = "value";

        private const string CardSourceInfoFieldCaptionListKey = "infoFieldCaptionList";
        private const string InfoFieldCaptionKey = "infoFieldCaption";
        private const string InfoFieldCaptionNameKey = "name";
        private const string InfoFieldCaptionValueKey = "value";

        private const string CardSourceReportFieldListKey = "reportFieldList";
        private const string ReportFieldKey = "reportField";
        private const string ReportFieldNameKey = "name";
        private const string ReportFieldValueKey = "value";

        /// <summary>
        /// Guards singleton creation in CreateInstance.
        /// </summary>
        private static readonly object LockObject = new object();
        /// <summary>
        /// Card sources queued by RemoveCardSource; WriteClassToXml removes them from
        /// CardSourceList and then clears this list.
        /// </summary>
        private List<CardSource> _deleteCardSourceList;
        /// <summary>
        /// Running slot positions in the InfoField, InfoFieldCaption and ReportField arrays of the
        /// card source being parsed. ReadCardSourceInfo sets them to 0, and each matching child
        /// element moves its counter on by one, so the third infoField element fills InfoField[2].
        /// </summary>
        private int _currentInfoFieldIndex;
        private int _currentInfoFieldCaptionIndex;
        private int _currentReportFieldIndex;

        private static MobileSyncInfoManager _instance;
        public string AppVersion { get; set; }
        public List<LocationInfo> LocationList { get; set; }
        public int CurrentLocationId { get; set; }
        /// <summary>
        /// Never null: when no location has CurrentLocationId, including the -1 set by Reset, it
        /// returns a new blank LocationInfo with Id 0 and Name null.
        /// </summary>
        public LocationInfo CurrentLocation
        {
            get
            {
                return LocationList.Find(l => l.Id == CurrentLocationId) ?? new LocationInfo();
            }
        }
        public List<CardSource> CardSourceList { get; private set; }
        public int CurrentCardSourceId { get; set; }
        /// <summary>
        /// Same pattern as CurrentLocation: a blank CardSource is returned instead of null when no
        /// entry has CurrentCardSourceId.
        /// </summary>
        public CardSource CurrentCardSource
        {
            get
            {
                return CardSourceList.Find(cs => cs.Id == CurrentCardSourceId) ?? new CardSource();
            }
        }
        /// <summary>
        /// Set to true while reading whenever a card source has auto-select enabled. Neither Reset
        /// nor any other method here sets it back to false.
        /// </summary>
        public bool AutoSelectCardSource { get; set; }

        /// <summary>
        /// Creates the instance on first call. The lock in CreateInstance makes concurrent first
        /// calls share one instance.
        /// </summary>
        public static MobileSyncInfoManager Instance()
        {
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new MobileSyncInfoManager();
                }
            }
        }

        /// <summary>
        /// Exceptions from Reset go to the HandleException extension, whose result decides whether
        /// the constructor rethrows.
        /// </summary>
        private MobileSyncInfoManager()
        {
            try
            {
                Reset();
            }
            catch (Exception e)
            {
                bool rethrow = e.HandleException();
                if (rethrow)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Restores the empty state: -1 marks no current location or card source. It also drops
        /// queued deletions and zeroes the field counters, but leaves AutoSelectCardSource
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            LocationList = new List<LocationInfo>();
            CurrentLocationId = -1;
            CardSourceList = new List<CardSource>();
            CurrentCardSourceId = -1;
            _deleteCardSourceList = new List<CardSource>();
            AppVersion = UnknownAppVersion;
            _currentInfoFieldIndex = 0;
            _currentInfoFieldCaptionIndex = 0;
            _currentReportFieldIndex = 0;
        }

        /// <summary>
        /// Merges rather than replaces: an input card source is added only when no entry with its
        /// id exists, so existing entries win. Within the input itself, the first of two equal ids
        /// wins. The list is then sorted by CardSource's own ordering.
        /// </summary>
        public void UpdateCardSourceList(IEnumerable<CardSource> cardSourceList)
        {
            foreach (CardSource cardSource in cardSourceList)
            {
                if (CardSourceList.Find(cs => cs.Id == cardSource.Id) == null)
                {
                    CardSourceList.Add(cardSource);
                }
            }
            CardSourceList.Sort();
        }

        /// <summary>
        /// Only queues matching entries; CardSourceList keeps them until WriteClassToXml runs. The
        /// result reflects the whole queue, so it is also true when the id matched nothing but an
        /// earlier call queued something.
        /// </summary>
        public bool RemoveCardSource(int cardSourceId)
        {
            foreach (CardSource currentCardSource in CardSourceList)
            {
                if (currentCardSource.Id == cardSourceId)
                {
                    _deleteCardSourceList.Add(currentCardSource);
                }
            }
            return _deleteCardSourceList.Count > 0;
        }

        /// <summary>
        /// Replaces the whole list, so locations read from the device are discarded. Dictionary
        /// keys are unique, so no duplicate ids arise here, and the result is sorted by name.
        /// </summary>
        public void UpdateLocationList(Dictionary<int, string> locations)
        {
            LocationList.Clear();
            foreach (KeyValuePair<int, string> location in locations)
            {
                LocationInfo newLocation = new LocationInfo { Id = location.Key, Name = location.Value };
                LocationList.Add(newLocation);
            }
            LocationList.Sort();
        }

        /// <summary>
        /// Returns null when the id is absent, whereas CurrentCardSource returns a blank object.
        /// </summary>
        public CardSource GetCardSource(int cardSourceId)
        {
            foreach (CardSource cardSource in CardSourceList)
            {
                if (cardSource.Id == cardSourceId)
                {
                    return cardSource;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false when the copy from the device fails (the state is then reset) or an
        /// exception is swallowed by HandleException. The temporary file is removed in every case.
        /// </summary>
        public bool LoadMobileDeviceSyncInfo()
        {
            // GetTempFileName creates an empty file and returns its path; that path becomes the
            // copy target.
            string tempPath = Path.GetTempFileName();
            try
            {
                bool result = CopySyncInfoFromDevice(tempPath);
                // When the copy fails the state is cleared, so data from an earlier load does not
                // remain.
                if (result)
                {
                    ReadSyncInfo(tempPath);
                }
                else
                {
                    Reset();
                }
                return result;
            }
            catch (Exception e)
            {
                bool rethrow = e.HandleException();
                if (rethrow)
                {
                    throw;
                }
                return false;
            }
            finally
            {
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
        }

        /// <summary>
        /// Returns false when WriteSyncInfo fails or CopyFile reports failure. Building the XML
        /// also applies queued removals and sorts the lists, so the in-memory state changes even if
        /// the copy then fails.
        /// </summary>
        public bool WriteMobileDeviceSyncInfo()
        {
            string tempPath = Path.GetTempFileName();
            try
            {
                // Overwrites the empty temp file made above with the serialized settings.
                bool result = WriteSyncInfo(tempPath);
                if (!result)
                {
                    return false;
                }
                return CopySyncInfoToDevice(tempPath);
            }
            catch (Exception e)
            {
                bool rethrow = e.HandleException();
                if (rethrow)
                {
                    throw;
                }
                return false;
            }
            finally
            {
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
        }

        private bool CopySyncInfoFromDevice(string localFilePath)
        {
            // This call differs from CopySyncInfoToDevice only in its first argument, true here
            // and false there.
            return MobileDeviceManager.Instance().CopyFile(true, true, SpecialFolder.ApplicationData, SyncInfoFile, localFilePath);
        }

        private bool CopySyncInfoToDevice(string localFilePath)
        {
            return MobileDeviceManager.Instance().CopyFile(false, true, SpecialFolder.ApplicationData, SyncInfoFile, localFilePath);            
        }

        private void ReadSyncInfo(string syncInfoPath)
        {
            // Clears everything first so the file's contents replace the current state. This also
            // zeroes the field counters.
            Reset();
            using (XmlTextReader reader = new XmlTextReader(syncInfoPath))
            {
                // A null resolver keeps the reader from fetching external DTDs or entities
                // referenced by the file.
                reader.XmlResolver = null;
                // Each start element is dispatched by name. The children of a cardSource are
                // consumed inside ReadCardSourcePreferences, so this loop resumes after that card
                // source's end tag.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            ReadSyncInfoElementFromXml(reader);
                            break;
                        case XmlNodeType.EndElement:
                            break;
                    }
                }
            }
            // After parsing, server-side info replaces each card source's auto-select flag and its
            // three field arrays. Compare method and value, counts and dates stay as read from the
            // file. Card sources with no server info keep the parsed values.
            var serverDataManager = VeldaVioDataManager.Instance();
            foreach (var cardSource in CardSourceList)
            {
                var cardSourceInfo = serverDataManager.GetCardSourceInfo(cardSource.Id);
                if (cardSourceInfo != null)
                {
                    cardSource.AutoSelectIsEnabled = cardSourceInfo.CardSource.AutoSelectIsEnabled;
                    if (cardSource.AutoSelectIsEnabled)
                    {
                        AutoSelectCardSource = true;
                    }
                    cardSource.InfoField = cardSourceInfo.CardSource.InfoField;
                    cardSource.InfoFieldCaption = cardSourceInfo.CardSource.InfoFieldCaption;
                    cardSource.ReportField = cardSourceInfo.CardSource.ReportField;
                }
            }
        }

        private void ReadSyncInfoElementFromXml(XmlTextReader reader)
        {
            // Wrapper elements such as syncInfo, locations and cardSources reach the default
            // branch and are skipped; their children are then read by the outer loop.
            switch (reader.Name)
            {
                case SyncInfoItemKey:
                    ReadSyncInfoItem(reader);
                    break;
                case LocationKey:
                    ReadLocationInfo(reader);
                    break;
                case (CardSourceKey):
                    ReadCardSourceInfo(reader);
                    break;
                default:
                    break;
            }
        }

        private void ReadSyncInfoItem(XmlTextReader reader)
        {
            // Attributes may come in any order. If the key is missing it stays empty and matches
            // no case. An empty or non-numeric id value makes Convert.ToInt32 throw
            // FormatException, which reaches the caller's handler.
            string key = string.Empty;
            string value = string.Empty;
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case KeyValuePairKey:
                        key = reader.Value;
                        break;
                    case KeyValuePairValue:
                        value = reader.Value;
                        break;
                }
            }
            switch (key)
            {
                case AppVersionKey:
                    AppVersion = value;
                    break;
                case CurrentLocationIdKey:
                    CurrentLocationId = Convert.ToInt32(value);
                    break;
                case CurrentCardSourceIdKey:
                    CurrentCardSourceId = Convert.ToInt32(value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A missing id attribute leaves Id at 0. When a location's id is already present the first
        /// one is kept. Locations are not sorted here; WriteClassToXml sorts them.
        /// </summary>
        private void ReadLocationInfo(XmlTextReader reader)
        {
            LocationInfo locationInfo = new LocationInfo();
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

            if (LocationList.Find(l => l.Id == locationInfo.Id) == null)
            {
                LocationList.Add(locationInfo);
            }
        }

        /// <summary>
        /// Dates are parsed with Convert.ToDateTime under the current culture. A missing attribute
        /// leaves the CardSource default for that member.
        /// </summary>
        private void ReadCardSourceInfo(XmlTextReader reader)
        {
            CardSource cardSource = new CardSource();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case IdKey:
                        cardSource.Id = Convert.ToInt32(reader.Value);
                        break;
                    case DisplayNameKey:
                        cardSource.Name = reader.Value;
                        break;
                    case CardSourceLastUpdateToDeviceKey:
                        cardSource.LastExportToDeviceDate = Convert.ToDateTime(reader.Value);
                        break;
                    case CardSourceRecordCountKey:
                        cardSource.RecordCount = Convert.ToInt32(reader.Value);
                        break;
                    case CardSourceLastUpdateFromDeviceKey:
                        cardSource.LastImportFromDeviceDate = Convert.ToDateTime(reader.Value);
                        break;
                    default:
                        break;
                }
            }

            // Restarting the counters makes this card source's field elements fill from slot 0
            // instead of continuing after the previous card source's values.
            _currentInfoFieldIndex = 0;
            _currentInfoFieldCaptionIndex = 0;
            _currentReportFieldIndex = 0;

            // Runs before the duplicate check so the cardSource's children are consumed even when
            // the card source itself is then dropped as a duplicate id.
            ReadCardSourcePreferences(reader, cardSource);
            if (CardSourceList.Find(cs => cs.Id == cardSource.Id) == null)
            {
                CardSourceList.Add(cardSource);
            }
        }

        /// <summary>
        /// Reads forward until the closing cardSource tag. Nested wrappers like general,
        /// logsAndReports and infoFieldList are passed over, and only their leaf elements are acted
        /// on.
        /// </summary>
        private void ReadCardSourcePreferences(XmlTextReader reader, CardSource cardSource)
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        ReadPreferenceElementFromXml(reader, cardSource);
                        break;
                    case XmlNodeType.EndElement:
                        // Only the cardSource end tag stops the loop; end tags such as </general>
                        // or </infoFieldList> are passed over.
                        if (reader.Name.Equals(CardSourceKey))
                        {
                            return;
                        }
                        break;
                }
            }
        }

        private void ReadPreferenceElementFromXml(XmlTextReader reader, CardSource cardSource)
        {
            switch (reader.Name)
            {
                case CardSourceAutoSelectKey:
                    ReadCardSourceAutoSelectPreferences(reader, cardSource);
                    break;
                case DeviceLogKey:
                    ReadCardSourceLogsandReportsPreferences(reader, cardSource);
                    break;
                case InfoFieldKey:
                    ReadCardSourceInfoFieldPreferences(reader, cardSource);
                    break;
                case InfoFieldCaptionKey:
                    ReadCardSourceInfoFieldCaptionPreferences(reader, cardSource);
                    break;
                case ReportFieldKey:
                    ReadCardSourceReportFieldPreferences(reader, cardSource);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// isEnabled accepts the "True"/"False" text that bool.ToString writes. compareMethod is
        /// read as an integer and cast to DalladexCompareMethod with no check that it is a defined
        /// member.
        /// </summary>
        private void ReadCardSourceAutoSelectPreferences(XmlTextReader reader, CardSource cardSource)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case CardSourceAutoSelectIsEnabledKey:
                        cardSource.AutoSelectIsEnabled = Convert.ToBoolean(reader.Value);
                        if (cardSource.AutoSelectIsEnabled)
                        {
                            AutoSelectCardSource = true;
                        }
                        break;
                    case CardSourceAutoSelectCompareMethodKey:
                        cardSource.AutoSelectCompareMethod = (DalladexCompareMethod) Convert.ToInt32(reader.Value); 
                        break;
                    case CardSourceAutoSelectCompareValueKey:
                        cardSource.AutoSelectCompareValue = reader.Value;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the deviceLog element's count and last-update attributes; any other attribute is
        /// ignored.
        /// </summary>
        private void ReadCardSourceLogsandReportsPreferences(XmlTextReader reader, CardSource cardSource)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case LogCountKey:
                        cardSource.LogCount = Convert.ToInt32(reader.Value);
                        break;
                    case LastLogUpdateKey:
                        cardSource.LastLogUpdate = Convert.ToDateTime(reader.Value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The name attribute is ignored and the value goes into the slot at the counter. The
        /// counter moves on even without a value attribute, so that slot keeps its old content. A
        /// slot past the array's length throws IndexOutOfRangeException.
        /// </summary>
        private void ReadCardSourceInfoFieldPreferences(XmlTextReader reader, CardSource cardSource)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case InfoFieldNameKey:
                        break;
                    case InfoFieldValueKey:
                        cardSource.InfoField[_currentInfoFieldIndex] = reader.Value;
                        break;
                }
            }
            _currentInfoFieldIndex++;
        }

        /// <summary>
        /// Works like ReadCardSourceInfoFieldPreferences, filling InfoFieldCaption in element
        /// order.
        /// </summary>
        private void ReadCardSourceInfoFieldCaptionPreferences(XmlTextReader reader, CardSource cardSource)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case InfoFieldCaptionNameKey:
                        break;
                    case InfoFieldCaptionValueKey:
                        cardSource.InfoFieldCaption[_currentInfoFieldCaptionIndex] = reader.Value;
                        break;
                }
            }
            _currentInfoFieldCaptionIndex++;
        }

        /// <summary>
        /// Works like the info field reader. The values in the file are the "ReportFieldN" labels
        /// built in WriteClassToXml rather than field contents, and ReadSyncInfo later replaces
        /// them when server info exists.
        /// </summary>
        private void ReadCardSourceReportFieldPreferences(XmlTextReader reader, CardSource cardSource)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case ReportFieldNameKey:
                        break;
                    case ReportFieldValueKey:
                        cardSource.ReportField[_currentReportFieldIndex] = reader.Value;
                        break;
                }
            }
            _currentReportFieldIndex++;
        }

        /// <summary>
        /// Writes to a side file first and only then replaces the target, so a failed write leaves
        /// the previous file in place. Returns false when an exception is swallowed by
        /// HandleException.
        /// </summary>
        private bool WriteSyncInfo(string syncInfoPath)
        {
            // Write the XML Serialized document of the SyncInfo class into memory.
            string serializedClassAsString = WriteClassToXml();

            // Saving the serialization into the file                
            string syncInfoTempPath = syncInfoPath + ".tmp";
            try
            {
                // Removes a leftover side file from an earlier run so StreamWriter starts from an
                // empty file.
                if (File.Exists(syncInfoTempPath))
                {
                    File.Delete(syncInfoTempPath);
                }

                using (StreamWriter writer = new StreamWriter(syncInfoTempPath))
                {
                    writer.WriteLine(serializedClassAsString);
                    writer.Flush();
                    writer.Close();
                }

                // File.Move throws when the destination exists, so the target is deleted first.
                // StreamWriter's default encoding is UTF-8, which matches the declaration label
                // swapped in WriteClassToXml.
                if (File.Exists(syncInfoPath))
                {
                    File.Delete(syncInfoPath);
                }
                File.Move(syncInfoTempPath, syncInfoPath);
            }
            catch (Exception e)
            {
                bool rethrow = e.HandleException();
                if (rethrow)
                {
                    throw;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the whole document as a string and changes state as it goes: it sorts both lists,
        /// applies queued card source removals, and may change CurrentCardSourceId. Layout: a
        /// syncInfo root holding three syncInfoItem elements, then locations, then cardSources with
        /// nested preference elements.
        /// </summary>
        private string WriteClassToXml()
        {
            string serializedClassAsString;
            using (StringWriter textWriter = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings() { Indent = true };
                // Indent only affects layout. The XML declaration this writer emits carries the
                // StringWriter's utf-16 encoding label.
                XmlWriter writer = XmlWriter.Create(textWriter, settings);
                try
                {
                    writer.WriteStartElement(SyncInfoKey);
                    WriteSyncInfoElementToXml(writer, AppVersionKey, AppVersion);
                    WriteSyncInfoElementToXml(writer, CurrentLocationIdKey,
                                              CurrentLocationId.ToString(CultureInfo.InvariantCulture));
                    WriteSyncInfoElementToXml(writer, CurrentCardSourceIdKey,
                                              CurrentCardSourceId.ToString(CultureInfo.InvariantCulture));
                    writer.WriteStartElement(LocationsKey);
                    LocationList.Sort();
                    foreach (LocationInfo locationInfo in LocationList)
                    {
                        writer.WriteStartElement(LocationKey);
                        writer.WriteAttributeString(IdKey, locationInfo.Id.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString(DisplayNameKey, locationInfo.Name);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement(CardSourcesKey);
                    // Queued removals are applied here, on the write path. Afterwards the current
                    // card source becomes the first entry in the list's present order, taken
                    // before the sort below, or -1 when no card source is left. This happens even
                    // if the removed card source was not the current one.
                    if (_deleteCardSourceList != null && _deleteCardSourceList.Count > 0)
                    {
                        foreach (CardSource deleteCardSource in _deleteCardSourceList)
                        {
                            // The queued entries are the same instances RemoveCardSource found in
                            // this list.
                            CardSourceList.Remove(deleteCardSource);
                        }
                        _deleteCardSourceList.Clear();
                        CurrentCardSourceId = CardSourceList.Count > 0 ? CardSourceList[0].Id : -1;
                    }
                    CardSourceList.Sort();
                    foreach (CardSource cardSource in CardSourceList)
                    {
                        writer.WriteStartElement(CardSourceKey);
                        writer.WriteAttributeString(IdKey, cardSource.Id.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString(DisplayNameKey, cardSource.Name);
                        writer.WriteAttributeString(CardSourceRecordCountKey, cardSource.RecordCount.ToString(CultureInfo.InvariantCulture));
                        // Dates use a year-month-day, 24-hour pattern, which ReadCardSourceInfo
                        // parses back with Convert.ToDateTime.
                        writer.WriteAttributeString(CardSourceLastUpdateToDeviceKey, cardSource.LastExportToDeviceDate.ToString("yyyy-MM-dd HH:mm:ss"));
                        writer.WriteAttributeString(CardSourceLastUpdateFromDeviceKey, cardSource.LastImportFromDeviceDate.ToString("yyyy-MM-dd HH:mm:ss"));
                        
                        writer.WriteStartElement(CardSourceGeneralPreferencesKey);
                        // The enum is stored as its integer value, matching the integer cast on
                        // read.
                        string compareMethod = Convert.ToString((int)cardSource.AutoSelectCompareMethod);
                        WriteAutoSelectElementToXml(writer, cardSource.AutoSelectIsEnabled, compareMethod, cardSource.AutoSelectCompareValue);
                        writer.WriteEndElement();
                        
                        writer.WriteStartElement(CardSourceLogsAndReportsPreferencesKey);
                        string deviceLogCount = cardSource.LogCount.ToString(CultureInfo.InvariantCulture);
                        string deviceLogLastUpdateDate = cardSource.LastLogUpdate.ToString("yyyy-MM-dd HH:mm:ss");
                        WriteDeviceLogElementToXml(writer, deviceLogCount, deviceLogLastUpdateDate);
                        writer.WriteEndElement();
                        
                        // Field contents are not written. Each non-empty slot i gets the label
                        // "DisplayField{i+1}" and each null or empty slot gets an empty string.
                        // For example, InfoField {"A", null, "B"} gives InfoField1=DisplayField1,
                        // InfoField2="", InfoField3=DisplayField3.
                        writer.WriteStartElement(CardSourceInfoFieldListKey);
                        for (int i = 0; i < cardSource.InfoField.Length; i++)
                        {
                            string fieldName = "InfoField" + (i + 1);
                            string fieldValue = String.IsNullOrEmpty(cardSource.InfoField[i]) ? 
                                String.Empty : "DisplayField" + (i + 1);
                            WriteInfoFieldElementToXml(writer, fieldName, fieldValue);
                        }
                        writer.WriteEndElement();

                        writer.WriteStartElement(CardSourceInfoFieldCaptionListKey);
                        for (int i = 0; i < cardSource.InfoFieldCaption.Length; i++)
                        {
                            string fieldName = "InfoFieldCaption" + (i + 1);
                            // The regex puts a space before every run of one or two capitals and
                            // every digit run, then the leading space is trimmed. "CardHolderName"
                            // becomes " Card Holder Name" and then "Card Holder Name"; "ID2"
                            // becomes "ID 2". A null caption is written as an empty string.
                            string fieldValue = cardSource.InfoFieldCaption[i] != null ?
                                System.Text.RegularExpressions.Regex.Replace(cardSource.InfoFieldCaption[i], "([A-Z]{1,2}|[0-9]+)", " $1").TrimStart() 
                                : String.Empty;
                            WriteInfoFieldCaptionElementToXml(writer, fieldName, fieldValue);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement(CardSourceReportFieldListKey);
                        // Always four entries, reading InfoField[0] to InfoField[3]. Each looks up
                        // that info field's value in ReportField and writes
                        // "ReportField{index+1}", or an empty string when it is absent. For
                        // example, InfoField[1]="Phone" with ReportField {"Name","Phone"} gives
                        // DisplayField2 = ReportField2.
                        for (int i = 0; i < 4; i++)
                        {
                            string fieldName = "DisplayField" + (i + 1);
                            int index = Array.IndexOf(cardSource.ReportField, cardSource.InfoField[i]);
                            string fieldValue = index < 0 ? String.Empty : "ReportField" + (index + 1);
                            WriteReportFieldElementToXml(writer, fieldName, fieldValue);
                        }
                        writer.WriteEndElement();
                        
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();

                    // Convert the default encoding from UTF-16 to UTF-8.
                    serializedClassAsString = textWriter.ToString().Replace(Utf16Key, Utf8Key);
                }
                finally
                {
                    // Close has already run on success; Dispose here releases the writer when an
                    // exception leaves the try block early.
                    if (writer != null)
                    {
                        writer.Dispose();
                    }
                }
            }
            return serializedClassAsString;
        }

        /// <summary>
        /// Writes nothing when the key is empty, so the reader never sees a keyless item from this
        /// path.
        /// </summary>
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
        /// The compare method and value are written only when a compare value exists. Otherwise the
        /// file carries just isEnabled, and a later read leaves those CardSource members at their
        /// defaults.
        /// </summary>
        private void WriteAutoSelectElementToXml(XmlWriter writer, bool isEnabled, string compareMethod, string compareValue)
        {
            if (writer == null)
            {
                return;
            }
            writer.WriteStartElement(CardSourceAutoSelectKey);
            writer.WriteAttributeString(CardSourceAutoSelectIsEnabledKey, isEnabled.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(compareValue))
            {
                writer.WriteAttributeString(CardSourceAutoSelectCompareMethodKey, compareMethod);
                writer.WriteAttributeString(CardSourceAutoSelectCompareValueKey, compareValue);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// The count comes from int.ToString, so it is never empty and the deviceLog element is
        /// written for every card source.
        /// </summary>
        private void WriteDeviceLogElementToXml(XmlWriter writer, string count, string lastUpdateDate)
        {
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
        /// The name is always a non-empty "InfoFieldN" label here. The value is a "DisplayFieldN"
        /// label or an empty string.
        /// </summary>
        private void WriteInfoFieldElementToXml(XmlWriter writer, string name, string value)
        {
            if (writer == null || string.IsNullOrEmpty(name))
            {
                return;
            }
            writer.WriteStartElement(InfoFieldKey);
            writer.WriteAttributeString(InfoFieldNameKey, name);
            writer.WriteAttributeString(InfoFieldValueKey, value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The caption value arrives already spaced by the regex in WriteClassToXml.
        /// </summary>
        private void WriteInfoFieldCaptionElementToXml(XmlWriter writer, string name, string value)
        {
            if (writer == null || string.IsNullOrEmpty(name))
            {
                return;
            }
            writer.WriteStartElement(InfoFieldCaptionKey);
            writer.WriteAttributeString(InfoFieldCaptionNameKey, name);
            writer.WriteAttributeString(InfoFieldCaptionValueKey, value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The name is a "DisplayFieldN" label and the value a "ReportFieldN" label or an empty
        /// string; the reader uses only the value.
        /// </summary>
        private void WriteReportFieldElementToXml(XmlWriter writer, string name, string value)
        {
            if (writer == null || string.IsNullOrEmpty(name))
            {
                return;
            }
            writer.WriteStartElement(ReportFieldKey);
            writer.WriteAttributeString(ReportFieldNameKey, name);
            writer.WriteAttributeString(ReportFieldValueKey, value);
            writer.WriteEndElement();
        }
    }
}
