/*
 * Configuration for one card source. It holds the customer table and id field; fixed-size info,
 * caption and report field name arrays; photo capture and storage settings; auto-select comparison
 * settings; and device export, import and log counters. The constructor sizes the arrays and calls
 * Reset, which zeroes only the counters and dates. The Update methods stamp a date with the
 * current UTC time. Instances sort by Name, and Clone copies every property.
 */
using System;
using Dalladex.Database;

namespace Dalladex.VeldaVio
{
    public class CardSource : IComparable<CardSource>, ICloneable
    {
        /// <summary>
        /// Lengths the constructor gives InfoField and InfoFieldCaption (4) and ReportField (8);
        /// assigning other arrays through the setters can change those lengths.
        /// </summary>
        public const int NumInfoFields = 4;
        public const int NumReportFields = 8;

        public int Id { get; set; }
        public string Name { get; set; }

        public string CustomerDatabaseTable { get; set; }
        public string CustomerDatabaseIdField { get; set; }
        public string[] InfoField { get; set; }
        public string[] InfoFieldCaption { get; set; }
        public string[] ReportField { get; set; }

        public bool IsCapturePhoto { get; set; }
        public string ImageSaveOption { get; set; }
        public bool IsSaveImagePathInDb { get; set; }
        public string ImageType { get; set; }

        public string PhotoField { get; set; }
        public string StoredPath { get; set; }

        public bool AutoSelectIsEnabled { get; set; }
        public DalladexCompareMethod AutoSelectCompareMethod { get; set; }
        public string AutoSelectCompareValue { get; set; }

        public DateTime LastExportToDeviceDate { get; set; }
        public long RecordCount { get; set; }
        public DateTime LastImportFromDeviceDate { get; set; }
        public DateTime LastLogUpdate { get; set; }
        public long LogCount { get; set; }

        public CardSource()
        {
            // Elements start as null; only the lengths are set here.
            InfoField = new string[NumInfoFields];
            InfoFieldCaption = new string[NumInfoFields];
            ReportField = new string[NumReportFields];

            Reset();
        }

        /// <summary>
        /// Puts DateTime.MinValue in all three dates and zero in both counts; names, fields, photo
        /// and auto-select settings keep their values.
        /// </summary>
        public void Reset()
        {
            LastExportToDeviceDate = DateTime.MinValue;
            RecordCount = 0;
            LastImportFromDeviceDate = DateTime.MinValue;
            LastLogUpdate = DateTime.MinValue;
            LogCount = 0;
        }

        public void UpdateLastExport()
        {
            // UTC, not local time, so compare against DateTime.UtcNow when reading these dates.
            LastExportToDeviceDate = DateTime.UtcNow;
        }

        public void UpdateLastImport()
        {
            LastImportFromDeviceDate = DateTime.UtcNow;
        }

        public void UpdateLastLogUpdate()
        {
            LastLogUpdate = DateTime.UtcNow;
        }

        public int CompareTo(CardSource other)
        {
            // Culture-sensitive comparison of Name. It throws NullReferenceException when this
            // Name or other is null, while a null other.Name sorts before this one.
            return Name.CompareTo(other.Name);
        }

        public object Clone()
        {
            // The arrays are assigned, not copied, so the clone shares them with the original:
            // writing ReportField[0] on one shows on the other. The arrays the constructor
            // allocated for the clone are discarded.
            var newCardSource = new CardSource
                                    {
                                        Id = Id,
                                        Name = Name,
                                        CustomerDatabaseTable = CustomerDatabaseTable,
                                        CustomerDatabaseIdField = CustomerDatabaseIdField,
                                        InfoField = InfoField,
                                        InfoFieldCaption = InfoFieldCaption,
                                        ReportField = ReportField,

                                        IsCapturePhoto = IsCapturePhoto,
                                        ImageSaveOption = ImageSaveOption,
                                        IsSaveImagePathInDb = IsSaveImagePathInDb,
                                        ImageType = ImageType,

                                        PhotoField = PhotoField,
                                        StoredPath = StoredPath,

                                        AutoSelectIsEnabled = AutoSelectIsEnabled,
                                        AutoSelectCompareMethod = AutoSelectCompareMethod,
                                        AutoSelectCompareValue = AutoSelectCompareValue,

                                        LastExportToDeviceDate = LastExportToDeviceDate,
                                        RecordCount = RecordCount,
                                        LastImportFromDeviceDate = LastImportFromDeviceDate,
                                        LastLogUpdate = LastLogUpdate,
                                        LogCount = LogCount,
                                    };

            return newCardSource;
        }
    }
}
