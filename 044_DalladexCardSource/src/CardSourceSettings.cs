using System;
using System.Collections.Generic;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.Database;
using Dalladex.VeldaVio.Models;
using Dalladex.MobileSyncInfo;

namespace Dalladex.CardSource
{
    /// <summary>
    /// Settings for one card source, built either empty or from a stored card source record. Only
    /// reading from XML is supported; writing throws.
    /// </summary>
    public class CardSourceSettings : DalladexBaseClass<CardSourceSettings>, IComparable<CardSourceSettings>
    {
        #region Public Properties

        /// <summary>
        ///     Unique Id assigned to card source
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     Unique name assigned to card source
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Description of card source
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///     Indicates whether this is an Express built-in card source
        /// </summary>
        public bool IsBuiltIn { get; set; }

        /// <summary>
        ///     Keywords and their associated fields that customer defines to act as triggers
        /// </summary>
        public PgKeyFields PgKeyFields { get; set; }

        /// <summary>
        ///     Indicates whether this card source supports host lookup
        /// </summary>
        public bool EnableHostLookup { get; set; }

        /// <summary>
        ///     Host lookup settings
        /// </summary>
        public IDalladexSerializableObject HostLookupSettings { get; set; }

        /// <summary>
        ///     Indicates whether the card source supports borrower lookup
        /// </summary>
        public bool EnableBorrowerLookup { get; set; }

        /// <summary>
        ///     Indicates whether the card source supports import lookup
        /// </summary>
        public bool EnableImportLookup { get; set; }

        /// <summary>
        ///     Import lookup settings
        /// </summary>
        public IDalladexSerializableObject ImportLookupSettings { get; set; }

        /// <summary>
        ///     Card source options.  A combination of several sign in and sign out options
        /// </summary>
        public OptionsPgTrackInfo OptionsPgTrackInfo { get; set; }

        /// <summary>
        ///     Indicating whether the card source includes badge design information
        /// </summary>
        public bool IncludeBadgeDesign { get; set; }

        /// <summary>
        ///     Id of the printer that contributor selected to use to print badge at sign in
        /// </summary>
        public int WorkstationPrinterSelection { get; set; }

        /// <summary>
        ///     Indicates whether kiosk's entry fields should be limited to user specified fields
        /// </summary>
        public bool LimitKioskFields { get; set; }

        /// <summary>
        ///     Access control type assigned to card source information
        /// </summary>
        public int AccessControlType { get; set; }

        /// <summary>
        ///     Database settings
        /// </summary>
        public DalladexDatabaseSettings CustomerDatabaseSettings { get; set; }

        /// <summary>
        ///     List of columns in database with their caption and other attributes
        /// </summary>
        public Dictionary<string, ColumnAttributes> ColumnAttributesList { get; set; }

        /// <summary>
        ///     Date of most recent export to Express for Mobile Device
        /// </summary>
        public DateTime LastExportToDeviceDate { get; set; }

        /// <summary>
        ///     Number of records in the card source database
        /// </summary>
        public long RecordCount { get; set; }

        /// <summary>
        ///     Date of most recent import from Express for Mobile Device
        /// </summary>
        public DateTime LastImportFromDeviceDate { get; set; }

        /// <summary>
        ///     Date of most recent log update
        /// </summary>
        public DateTime LastLogUpdate { get; set; }

        /// <summary>
        ///     Number of logs in the card source database
        /// </summary>
        public long LogCount { get; set; }

        /// <summary>
        ///     List of Express for Activities sessions
        /// </summary>
        public List<ActivitySession> ActivitySessionList { get; set; }
        #endregion


        #region Constructors

        /// <summary>
        ///     Creates an instance of the CardSourceSettings class
        /// </summary>
        public CardSourceSettings()
        {
            // Every collection and nested settings object is created here, so callers never see
            // null for them before any XML is read.
            Initialize();
        }


        /// <summary>
        ///     Creates an instance of the CardSourceSettings class
        /// </summary>
        /// <param name="cardSource">Primary link to card source's document and contents information</param>
        public CardSourceSettings(Dalladex.VeldaVio.Models.CardSource cardSource)
        {
            // Defaults must be set before parsing, because the parser fills PgKeyFields in place
            // and reads its lookup fields.
            Initialize();

            // Reads the contents blob, then the document blob, so the keys read first can get
            // their captions from the column list.
            CardSourceXmlParser.LoadFromXml(this, cardSource);
        }

        #endregion


        #region Private Methods

        /// <summary>
        ///     Ensures that all memebers are initialized
        /// </summary>
        private void Initialize()
        {
            PgKeyFields = new PgKeyFields();
            OptionsPgTrackInfo = new OptionsPgTrackInfo();

            // Column names are looked up without regard to case, so "Name" and "NAME" find the
            // same entry.
            ColumnAttributesList = new Dictionary<string, ColumnAttributes>(StringComparer.OrdinalIgnoreCase);
            CustomerDatabaseSettings = new DalladexDatabaseSettings();

            // DateTime.MinValue marks a sync date that has never been set.
            LastExportToDeviceDate = DateTime.MinValue;
            RecordCount = 0;
            LastImportFromDeviceDate = DateTime.MinValue;

            LastLogUpdate = DateTime.MinValue;
            LogCount = 0;

            ActivitySessionList = new List<ActivitySession>();
        }

        #endregion


        #region Public Methods

        /// <summary>
        ///     Updates LastExport to current date
        /// </summary>
        public void UpdateLastExport()
        {
            // Sync dates are kept in UTC, not local time.
            LastExportToDeviceDate = DateTime.UtcNow;
        }

        /// <summary>
        ///     Updates LastImport to current date
        /// </summary>
        public void UpdateLastImport()
        {
            LastImportFromDeviceDate = DateTime.UtcNow;
        }

        /// <summary>
        ///     Updates LastLogUpdate to current date
        /// </summary>
        public void UpdateLastLogUpdate()
        {
            LastLogUpdate = DateTime.UtcNow;
        }

        /// <summary>
        ///     Updates the creation date of the specified SessionName to current date/time
        /// </summary>
        /// <param name="sessionName">
        ///     <see cref="ActivitySessionList" />
        /// </param>
        public void UpdateLastSessionUpdate(string sessionName)
        {
            // Only the first session whose name matches is updated. The match is ordinal and
            // case-sensitive, and an unknown name changes nothing.
            foreach (ActivitySession activitySession in ActivitySessionList)
            {
                if (activitySession.Name.Equals(sessionName))
                {
                    activitySession.LastUpdate = DateTime.UtcNow;
                    break;
                }
            }
        }

        /// <summary>
        ///     Creates a deep copy of current card source settings
        /// </summary>
        /// <returns>Cloned <see cref="CardSourceSettings" /></returns>
        public CardSourceSettings DeepClone()
        {
            // Lookup settings are copied by reference, so the clone and the source share one
            // HostLookupSettings and one ImportLookupSettings object.
            CardSourceSettings settings = new CardSourceSettings
                                          {
                                              Id = Id,
                                              Name = Name,
                                              Description = Description,
                                              IsBuiltIn = IsBuiltIn,
                                              PgKeyFields = PgKeyFields.DeepClone(),
                                              EnableHostLookup = EnableHostLookup,
                                              EnableBorrowerLookup = EnableBorrowerLookup,
                                              HostLookupSettings = HostLookupSettings,
                                              EnableImportLookup = EnableImportLookup,
                                              ImportLookupSettings = ImportLookupSettings,
                                              OptionsPgTrackInfo = OptionsPgTrackInfo.DeepClone(),
                                              IncludeBadgeDesign = IncludeBadgeDesign,
                                              WorkstationPrinterSelection = WorkstationPrinterSelection,
                                              LimitKioskFields = LimitKioskFields,
                                              AccessControlType = AccessControlType,
                                              LastExportToDeviceDate = LastExportToDeviceDate,
                                              RecordCount = RecordCount,
                                              LastImportFromDeviceDate = LastImportFromDeviceDate,
                                              LastLogUpdate = LastLogUpdate,
                                              LogCount = LogCount
                                          };

            // Keys are lowercased as they are copied. Two keys that differ only in case would
            // collide under the case-insensitive comparer, and Add would throw.
            foreach (KeyValuePair<string, ColumnAttributes> entry in ColumnAttributesList)
            {
                settings.ColumnAttributesList.Add(entry.Key.ToLower(), entry.Value.DeepClone());
            }

            settings.CustomerDatabaseSettings = CustomerDatabaseSettings.DeepClone();
            settings.ActivitySessionList = new List<ActivitySession>(ActivitySessionList);

            return settings;
        }


        /// <inheritdoc />
        public int CompareTo(CardSourceSettings other)
        {
            // Ordinal compare, so ordering is case-sensitive and uppercase names sort before
            // lowercase ones. Throws if other is null.
            return string.Compare(this.Name, other.Name, StringComparison.Ordinal);
        }
        #endregion


        #region Implementation of IDalladexSerializableObject<CardSourceSettings>

        /// <inheritdoc />
        public override string XmlTag
        {
            get { return "CardSource"; }
        }

        /// <inheritdoc />
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            try
            {
                switch (currentElement)
                {
                    case "CardSourceId":
                        Id = Convert.ToInt32(reader.GetElementValue());
                        break;
                    case "Name":
                        // Nested elements can also be named "Name", so only the top-level one is
                        // taken as the card source name.
                        if (reader.Depth == 1)
                        {
                            Name = reader.GetElementValue();
                        }

                        break;
                    case "Description":
                        Description = reader.GetElementValue();
                        break;
                    case "IsBuiltIn":
                        IsBuiltIn = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "PGKeyFields":
                        PgKeyFields = new PgKeyFields();
                        PgKeyFields.ReadXml(reader);
                        break;
                    case "EnableHostLookup":
                        EnableHostLookup = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "EnableBorrowerLookup":
                        EnableBorrowerLookup = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "EnableImportLookup":
                        EnableImportLookup = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "HostLookupSettings":
                        // The type is loaded by reflection from a separate assembly. If that
                        // assembly is missing, this returns null and the ReadXml call below throws
                        // a NullReferenceException.
                        HostLookupSettings = CardSourceXmlParser.LoadIDalladexSerializableObject("Dalladex.RecordLookup.dll", "Dalladex.RecordLookup.Settings.HostLookupSettings",
                                                                                              string.Empty);
                        HostLookupSettings.ReadXml(reader);
                        break;
                    case "ImportLookupSettings":
                        ImportLookupSettings = CardSourceXmlParser.LoadIDalladexSerializableObject("Dalladex.RecordLookup.dll",
                                                                                                "Dalladex.RecordLookup.Settings.ImportLookupSettings", string.Empty);
                        ImportLookupSettings.ReadXml(reader);
                        break;

                    case "OptionsPGTrack":
                        OptionsPgTrackInfo = new OptionsPgTrackInfo();
                        OptionsPgTrackInfo.ReadXml(reader);
                        break;
                    case "IncludeBadgeDesign":
                        IncludeBadgeDesign = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "WorkstationPrinterSelection":
                        WorkstationPrinterSelection = Convert.ToInt32(reader.GetElementValue());
                        break;
                    case "LimitKioskFields":
                        LimitKioskFields = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "AccessControlType":
                        AccessControlType = Convert.ToInt32(reader.GetElementValue());
                        break;

                    // Assigned incorrectly in VB6.  Should be CardSourceId
                    case "CardSourceID":
                        Id = Convert.ToInt32(reader.GetElementValue());
                        break;
                }
            }
            catch (Exception e)
            {
                // Rethrows only when HandleException asks for it; otherwise the bad element is
                // skipped and reading carries on.
                if (e.HandleException())
                {
                    throw;
                }
            }
        }

        /// <inheritdoc />
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
