/*
 * Moves data between a form editor and the customer records of the card source currently selected
 * in VeldaVioDataManager. Column definitions come either from Config.xml (when IsSerialized is
 * true) or from the card source's attribute list. ConvertToColumnDatas turns them into ColumnData
 * items carrying a layout position and display labels, and ConvertToColumnAttributeses maps those
 * labels back to stored codes. Each record method opens its own CustomerDataManager and calls
 * DisposeTransaction before querying. Reads and image loads filter on GetKeyColumnName, while
 * create, update and delete rely on the static IdColumnName, which callers set beforehand. Column
 * sizes are cached statically by SetColumnsSizes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml;
using Dalladex.CardSource;
using Dalladex.CustomerData;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database.ColumnFormating;
using Dalladex.Database.Extensions;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.Database.FormEditor.ViewModels.Template;
using Dalladex.VeldaVio;
using BoundingBox = Dalladex.Database.BoundingBox;
using ImageAttributes = Dalladex.Database.ImageAttributes;

namespace Dalladex.Database.FormEditor.Models.DataAcess
{
    /// <summary>
    /// Mixes per-instance state (ColumnData, read by UpdateRecord and CheckSize) with static
    /// settings shared by every instance, such as IdColumnName, IsSerialized and the ColumnsSizes
    /// cache.
    /// </summary>
    public class DataAdapter
    {
        /// <summary>
        /// UpdateRecord and CheckSize match incoming keys against this collection, so it must be
        /// filled before either is called; if it is null, their loops throw.
        /// </summary>
        public ObservableCollection<ColumnData> ColumnData { get; set; }
        public static BackgroundOption BackgroundOption { get; set; }

        /// <summary>
        /// Stays null until SetColumnsSizes runs, and after that is never rebuilt; CheckSize reads
        /// it for column types 0 to 3, so those cases need SetColumnsSizes to have run first.
        /// </summary>
        private static Dictionary<string, int> ColumnsSizes { get; set; }

        /// <summary>
        /// The filter column for DeleteRecord and UpdateRecord, and the column whose values
        /// CreateRecord scans for the next id; nothing here assigns it.
        /// </summary>
        public static string IdColumnName { get; set; }
        public static string IdColumnType { get; private set; }
        public static DatabaseTypes DatabaseTypes { private get; set; }
        public static string CurrentTable { get; set; }
        /// <summary>
        /// Write-only from outside; GetAllColumnsData reads it to decide whether column definitions
        /// come from Config.xml or from the selected card source.
        /// </summary>
        public static bool IsSerialized { private get; set; }

        /// <summary>
        /// Builds a new collection on each call, so positions and labels are recomputed from the
        /// source every time and earlier edits to returned items are not kept.
        /// </summary>
        public static ObservableCollection<ColumnData> GetAllColumnsData()
        {
            return
                ConvertToColumnDatas(IsSerialized
                    ? GetColumnsAttributesFromXml()
                    : VeldaVioDataManager.Instance().SelectedCardSource.ColumnAttributesList);
        }

        /// <summary>
        /// Returns a new empty collection that has no link to any stored column data.
        /// </summary>
        public static ObservableCollection<ColumnData> GetColumnDataList()
        {
            return new ObservableCollection<ColumnData>();
        }

        /// <summary>
        /// Queries every record with an empty filter list, selecting only uniqueColumnName, then
        /// turns the first cell of each row into a string; a DBNull cell becomes an empty string.
        /// </summary>
        public List<string> GetAllRecordsId(string uniqueColumnName)
        {
            // The same steps recur in every database method here: create a manager for the
            // currently selected card source, then call DisposeTransaction before any query.
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();

            var customerRecords = manager.GetCustomerRecords(new List<FilterCriteria>(), new List<string> { uniqueColumnName }, false);
            return customerRecords.Table.Rows.Cast<DataRow>().Select(dataRow => dataRow[0].ToString()).ToList();
        }

        /// <summary>
        /// Returns the whole customer table, with no filter criteria, straight from the manager's
        /// result.
        /// </summary>
        public DataTable GetTableData()
        {
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();

            var customerRecords = manager.GetCustomerRecords(new List<FilterCriteria>(), true, false);

            return customerRecords.Table;
        }

        /// <summary>
        /// Resolves which column identifies a record. A non-empty primary key is returned
        /// lowercased, for example "IDNumber" becomes "idnumber". Otherwise it returns the first
        /// key in the card source's attribute list, unchanged in case, and when that list is empty
        /// it returns "idnumber". Each call builds a new manager, and ConvertToColumnDatas calls
        /// this once per column.
        /// </summary>
        public static string GetKeyColumnName()
        {
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();
            if (!string.IsNullOrEmpty(manager.GetCustomerRecordPrimaryKey().ToLower()))
                return manager.GetCustomerRecordPrimaryKey().ToLower();
            // The return inside the loop ends it on the first entry, so only the first attribute
            // key is ever used.
            foreach (var columnAttributese in VeldaVioDataManager.Instance().SelectedCardSource.ColumnAttributesList)
                return columnAttributese.Key;

            return "idnumber";
        }

        /// <summary>
        /// Reads one cell. Columns listed in LayoutEditorViewModel.ManualyAddedFields (compared
        /// case-insensitively) return "" without a query. Otherwise it filters on the key column
        /// equal to id, selects only columnName, and returns the first row's first cell as a
        /// string, or "" when no row matches.
        /// </summary>
        public string ReadRecord(string id, string columnName)
        {
            if (LayoutEditorViewModel.ManualyAddedFields != null && LayoutEditorViewModel.ManualyAddedFields.Any(field => field.ToLower() == columnName.ToLower()))
                return "";
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();

            var filterCriterias = new List<FilterCriteria> { new FilterCriteria(GetKeyColumnName(), DalladexCompareMethod.Equal, id) };

            var customerRecord = manager.GetCustomerRecords(filterCriterias, new List<string> { columnName }, false);
            if (customerRecord.Table.Rows.Count > 0)
                return customerRecord.Table.Rows[0][0].ToString();

            return "";
        }

        /// <summary>
        /// Loads an image cell for the record whose key column equals id. Only a byte[] cell is
        /// decoded; any other cell value gives an empty BitmapImage.
        /// </summary>
        public static BitmapImage GetImage(string id, string columnName)
        {
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();

            var filterCriterias = new List<FilterCriteria> { new FilterCriteria(GetKeyColumnName(), DalladexCompareMethod.Equal, id) };
            var customerRecord = manager.GetCustomerRecords(filterCriterias, new List<string> { columnName }, false);

            var arrayImages = customerRecord.Table.Rows[0][0] as byte[];
            var image = new BitmapImage();
            if (arrayImages != null)
            {
                using (var stream = new MemoryStream(arrayImages))
                {
                    image.BeginInit();
                    // With OnLoad, EndInit reads the whole stream into the bitmap, so the image
                    // stays usable after the using block disposes the MemoryStream.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    return image;
                }
            }
            return new BitmapImage();
        }

        /// <summary>
        /// Deletes every record whose IdColumnName value equals id. It filters on IdColumnName
        /// rather than GetKeyColumnName, so IdColumnName must already be set.
        /// </summary>
        public void DeleteRecord(string id)
        {
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();
            var filterCriterias = new List<FilterCriteria>
            {
                new FilterCriteria(IdColumnName, DalladexCompareMethod.Equal, id)
            };
            manager.DeleteCustomerRecord(filterCriterias);
        }

        /// <summary>
        /// Inserts a record built from values, with a new numeric id. Because globalvalues is the
        /// same dictionary object as values, the removals below also change the caller's
        /// dictionary.
        /// </summary>
        public void CreateRecord(Dictionary<string, object> values)
        {
            var globalvalues = values;
            // Pairs each entry with every column from GetAllColumnsData, which is rebuilt for each
            // entry. Keys are removed when the column's ActualColumnName matches exactly and
            // either its ColumnType is one of the listed codes, its Type is "IDNumber", or the
            // value is null. ActualColumnName is lowercased, so a key in another case is never
            // removed. ToList finishes the query before any Remove, so the dictionary is not
            // changed while it is being enumerated.
            foreach (var value in globalvalues.SelectMany(value => GetAllColumnsData(),
                (value, columnData) => new { value, columnData })
                         .Where(a => a.columnData.ActualColumnName == a.value.Key)
                         .Where(a => a.columnData.ColumnType == 128 || a.columnData.ColumnType == 8192 || a.columnData.ColumnType == 204 ||
                         a.columnData.ColumnType == 136 || a.columnData.ColumnType == 14 || a.columnData.ColumnType == 0 ||
                         a.columnData.ColumnType == 10 || a.columnData.ColumnType == 64 || a.columnData.ColumnType == 72 || a.columnData.Type == "IDNumber" ||
                         a.value.Value == null)
                         .Select(a => a.value.Key).ToList())
            {
                globalvalues.Remove(value);
            }

            // Keeps only the existing ids that parse as int. Entries that fail to parse are
            // skipped rather than treated as errors.
            var keys = new List<int>();
            foreach (var key in GetAllRecordsId(IdColumnName))
            {
                int parsedKey;
                if (int.TryParse(key, out parsedKey))
                    keys.Add(parsedKey);
            }

            int availableNumberId;

            // The next id is the largest parsed id plus one, or 1 when there is none. For example,
            // ids "3", "10" and "abc" give 11.
            if (keys.Count == 0)
                availableNumberId = 1;
            else
            {
                availableNumberId = keys.Max() + 1;
            }

            // Formatting with the invariant culture keeps the id as plain digits, with no
            // culture-specific characters.
            var numberId = availableNumberId.ToString(CultureInfo.InvariantCulture);
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();

            // numberId is passed by ref, but its value after the insert is not read here.
            manager.InsertCustomerRecord(globalvalues, ref numberId);
        }

        /// <summary>
        /// Updates the records whose IdColumnName equals id. Before that it strips some entries
        /// from values in place, like CreateRecord does, but it matches against the instance
        /// ColumnData collection and uses a different list of type codes, plus the same "IDNumber"
        /// and null-value rules.
        /// </summary>
        public void UpdateRecord(string id, Dictionary<string, object> values)
        {
            var globalvalues = values;
            foreach (var value in globalvalues.SelectMany(value => ColumnData,
                (value, columnData) => new { value, columnData })
                         .Where(a => a.columnData.ActualColumnName == a.value.Key)
                         .Where(a => a.columnData.ColumnType == 23 || a.columnData.ColumnType == 22 || a.columnData.ColumnType == 24 ||
                         a.columnData.ColumnType == 21 || a.columnData.ColumnType == -99 || a.columnData.ColumnType == 25 ||
                         a.columnData.ColumnType == 8 || a.columnData.ColumnType == 10 || a.columnData.ColumnType == 9 || a.columnData.Type == "IDNumber" ||
                         a.value.Value == null)
                         .Select(a => a.value.Key).ToList())
            {
                globalvalues.Remove(value);
            }
            var manager = CustomerDataManager.Create(VeldaVioDataManager.Instance().SelectedCardSource);
            manager.DisposeTransaction();

            var filterCriterias = new List<FilterCriteria> { new FilterCriteria(IdColumnName, DalladexCompareMethod.Equal, id) };
            manager.UpdateCustomerRecord(globalvalues, filterCriterias);
        }

        /// <summary>
        /// Always returns a new empty list.
        /// </summary>
        public static List<string> GetTablesNames()
        {
            return new List<string>();
        }

        /// <summary>
        /// Fills the static ColumnsSizes cache from the database schema the first time it is
        /// called. The manager and owner are created before the null check, so that work happens on
        /// every call, even when the cache is already filled.
        /// </summary>
        public static void SetColumnsSizes()
        {
            var cardSource = VeldaVioDataManager.Instance().SelectedCardSource;
            var manager = CustomerDataManager.Create(cardSource);
            manager.DisposeTransaction();

            // TrimEnd removes every trailing 's', so a card source named "Customers" gives the
            // owner "Customer".
            string owner = cardSource.Name.TrimEnd('s');

            if (ColumnsSizes != null)
                return;

            // The cache is assigned before the schema is read. If ReadSchemaColumns returns null,
            // the cache stays empty and later calls do not try again.
            ColumnsSizes = new Dictionary<string, int>();
            var columns =
                manager.Database.ReadSchemaColumns(cardSource.CustomerDatabaseSettings.DatabaseConnectionInfo.DatabaseType, owner, manager.CreateConnection().Database);
            if (columns == null)
                return;
            foreach (var column in columns)
            {
                // Dictionary.Add throws if two schema entries have the same column name; FieldSize
                // is cast to int.
                ColumnsSizes.Add(column.Value.ColumnName, (int)column.Value.FieldSize);
            }
        }

        /// <summary>
        /// Returns a copy of values in which each value is cut to fit its column type. A key with
        /// no matching ColumnData entry passes through unchanged, and so does any ColumnType not
        /// handled by the switch.
        /// </summary>
        private Dictionary<string, string> CheckSize(Dictionary<string, string> values)
        {
            var returnedValues = new Dictionary<string, string>();
            int size;
            foreach (var keyValuePair in values)
            {
                var value = keyValuePair.Value;
                var key = keyValuePair.Key;
                foreach (var columnData in ColumnData)
                {
                    if (keyValuePair.Key != columnData.ActualColumnName)
                        continue;
                    switch (columnData.ColumnType)
                    {
                        // Types 8 through 25 leave the value unchanged.
                        case 8:
                            break;
                        case 9:
                            break;
                        case 10:
                            break;
                        case 11:
                            break;
                        case 12:
                            break;
                        case 13:
                            break;
                        case 14:
                            break;
                        case 15:
                            break;
                        case 16:
                            break;
                        case 17:
                            break;
                        case 18:
                            break;
                        case 19:
                            break;
                        case 20:
                            break;
                        case 21:
                            break;
                        case 22:
                            break;
                        case 23:
                            break;
                        case 24:
                            break;
                        case 25:
                            break;
                        // Values longer than 19 characters are cut to 19; if the result does not
                        // parse as a long, it is cut again to 18. For example,
                        // "9999999999999999999" is above long.MaxValue, so it becomes 18 nines.
                        case 7:
                            if (value.Length > 19)
                            {
                                value = value.Substring(0, 19);
                                long decimalValue;
                                if (!long.TryParse(value, out decimalValue))
                                    value = value.Substring(0, 18);
                            }
                            break;
                        case 3:
                            // Types 0 to 3 use the schema length from ColumnsSizes. The whole
                            // cache is scanned for the key, and the original value is cut to that
                            // length when it is longer. For example, "abcdef" with size 4 gives
                            // "abcd".
                            foreach (var columnSize in ColumnsSizes)
                            {
                                if (columnSize.Key == keyValuePair.Key && keyValuePair.Value.Length > columnSize.Value)
                                    value = keyValuePair.Value.Substring(0, columnSize.Value);
                            }
                            break;
                        // Values longer than 10 characters are cut to 10; if that is not a valid
                        // int, they are cut again to 9.
                        case 4:
                            if (value.Length > 10)
                            {
                                value = value.Substring(0, 10);
                                int intValue;
                                if (!int.TryParse(value, out intValue))
                                    value = value.Substring(0, 9);
                            }
                            break;
                        case 2:
                            foreach (var columnSize in ColumnsSizes)
                            {
                                if (columnSize.Key == keyValuePair.Key && keyValuePair.Value.Length > columnSize.Value)
                                    value = keyValuePair.Value.Substring(0, columnSize.Value);
                            }
                            break;
                        case 0:
                            foreach (var columnSize in ColumnsSizes)
                            {
                                if (columnSize.Key == keyValuePair.Key && keyValuePair.Value.Length > columnSize.Value)
                                    value = keyValuePair.Value.Substring(0, columnSize.Value);
                            }
                            break;
                        // Values longer than 5 characters are cut to 5, then to 4 if the 5
                        // characters do not parse as an int; "123456" becomes "12345".
                        case 6:
                            if (value.Length > 5)
                            {
                                value = value.Substring(0, 5);
                                int intValue;
                                if (!int.TryParse(value, out intValue))
                                    value = value.Substring(0, 4);
                            }
                            break;
                        // Only values longer than 3 characters are changed. They are cut to 3, and
                        // a parsable result is clamped to the range 0 to 255 and written back. For
                        // example, "9001" becomes "900" and then "255"; "-123" becomes "-12" and
                        // then "0".
                        case 5:
                            if (value.Length > 3)
                            {
                                value = value.Substring(0, 3);
                                if (int.TryParse(value, out size))
                                {
                                    if (size > 255)
                                        size = 255;
                                    if (size < 0)
                                        size = 0;
                                    value = size.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                            break;
                        case 1:
                            foreach (var columnSize in ColumnsSizes)
                            {
                                if (columnSize.Key == keyValuePair.Key && keyValuePair.Value.Length > columnSize.Value)
                                    value = keyValuePair.Value.Substring(0, columnSize.Value);
                            }
                            break;
                    }
                }
                returnedValues.Add(key, value);
            }
            return returnedValues;
        }

        /// <summary>
        /// Turns stored column attributes into editor items. Names and captions are lowercased,
        /// colours are set to fixed values, a Type label is chosen from the column type, a position
        /// is set, and the formatting codes are turned into the text labels that
        /// ConvertToColumnAttributeses maps back.
        /// </summary>
        public static ObservableCollection<ColumnData> ConvertToColumnDatas(Dictionary<string, ColumnAttributes> columnAttributeses)
        {
            var columnDatasList = new ObservableCollection<ColumnData>();
            // Running vertical position for columns that have no stored bounding box; it starts at
            // 10 and grows as such columns are laid out.
            var y = 10.0;
            foreach (var columnAttributese in columnAttributeses)
            {
                var columnData = new ColumnData
                {
                    ActualColumnName = columnAttributese.Key.ToLower(),
                    ColumnName = columnAttributese.Value.Caption.ToLower(),
                    DataFontStyle = Enum.GetName(typeof(ColumnAttributes.FontStyles), columnAttributese.Value.DataFontStyle),
                    DefaultValue = columnAttributese.Value.DefaultValue,
                    FontStyle = Enum.GetName(typeof(ColumnAttributes.FontStyles), columnAttributese.Value.CaptionFontStyle),
                    IsReadOnly = columnAttributese.Value.IsReadOnly,
                    IsRequiredField = columnAttributese.Value.IsRequired,
                    SaveFormattedData = columnAttributese.Value.SaveFormattedData,
                    ColumnType = (int)columnAttributese.Value.ColumnType,
                    ColumnNameBackground = "#fff",
                    ColumnNameFontColor = "#000",
                    DataRowBackground = "#c4c1c1",
                    DataRowFontColor = "#000",
                    DataFontFamily = columnAttributese.Value.DataFontFamily,
                    DataFontSize = columnAttributese.Value.DataFontSize,
                    CaptionFontFamily = columnAttributese.Value.CaptionFontFamily,
                    CaptionFontSize = columnAttributese.Value.CaptionFontSize,
                    DisplayImageEditorAfterCapturing = false,
                    IsAutomalicallySaveImage = false,
                    IsVisible = true,
                    NotReduceImage = false,
                    PathOptions = new ViewModels.Template.JDOColumnAttributesList.PathOptions
                    {
                    }
                };
                // Binary, LongVarBinary and VarBinary become "Binary"; Date, DbDate, DbTime,
                // DbTimeStamp and FileTime become "Date"; every other listed type becomes "Text".
                // A type not listed leaves Type at its ColumnData default.
                switch (columnAttributese.Value.ColumnType)
                {
                    case AdoDataTypes.AdArray:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.BStr:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.BigInt:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Binary:
                        columnData.Type = "Binary";
                        break;
                    case AdoDataTypes.Boolean:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Chapter:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Char:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Currency:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.DbDate:
                        columnData.Type = "Date";
                        break;
                    case AdoDataTypes.DbTime:
                        columnData.Type = "Date";
                        break;
                    case AdoDataTypes.DbTimeStamp:
                        columnData.Type = "Date";
                        break;
                    case AdoDataTypes.Date:
                        columnData.Type = "Date";
                        break;
                    case AdoDataTypes.Decimal:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Empty:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Error:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.FileTime:
                        columnData.Type = "Date";
                        break;
                    case AdoDataTypes.Guid:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.IDispatch:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.IUnknown:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Integer:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.LongVarBinary:
                        columnData.Type = "Binary";
                        break;
                    case AdoDataTypes.LongVarChar:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.LongVarWChar:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Numeric:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.PropVariant:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Single:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.SmallInt:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.TinyInt:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.UnsignedBigInt:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.UnsignedInt:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.UnsignedSmallInt:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.UnsignedTinyInt:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.UserDefined:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.VarBinary:
                        columnData.Type = "Binary";
                        break;
                    case AdoDataTypes.VarChar:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.VarNumeric:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.VarWChar:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.Variant:
                        columnData.Type = "Text";
                        break;
                    case AdoDataTypes.WChar:
                        columnData.Type = "Text";
                        break;
                }
                // The key column name is compared with the lowercased ColumnName, and a match
                // marks the column "IDNumber". The DataEntryType switch further down can still
                // replace this label.
                var idNumberColumn = GetKeyColumnName();
                if (columnAttributese.Value.ColumnName.ToLower() == idNumberColumn)
                {
                    columnData.Type = "IDNumber";
                }
                // calculate data positions
                if (columnAttributese.Value.BoundingBox != null)
                {
                    // A stored bounding box is copied as it is and does not advance y, so only
                    // columns without one are stacked.
                    columnData.Height = columnAttributese.Value.BoundingBox.Height;
                    columnData.Y = columnAttributese.Value.BoundingBox.Y;
                    columnData.X = columnAttributese.Value.BoundingBox.X;
                    columnData.Width = columnAttributese.Value.BoundingBox.Width;
                }
                else
                {
                    // Columns without a stored box are placed at X 20, width 300. Binary columns
                    // are 300 high and move y down by 300; the default case is 25 high and moves y
                    // down by 30. For example, Text, Binary, Text give Y values of 10, 40 and 340.
                    switch (columnData.Type)
                    {
                        case "Binary":
                            columnData.Height = 300;
                            columnData.Y = y;
                            columnData.X = 20;
                            columnData.Width = 300;
                            y = y + 300;
                            break;
                        case "Date":
                            columnData.Height = 25;
                            columnData.Y = y;
                            columnData.X = 20;
                            columnData.Width = 300;
                            break;
                        default:
                            columnData.Height = 25;
                            columnData.Y = y;
                            columnData.X = 20;
                            columnData.Width = 300;
                            y = y + 30;
                            break;
                    }
                }

                // The branch reads every nested part directly: BinaryColumnFormat with its
                // ImageAttributes and BoundingBox, DateTimeColumnFormat, NumericColumnFormat and
                // TextFormatting.DbTextColumnFormat. None of them is checked for null here.
                if (columnAttributese.Value.ColumnFormatting != null)
                {
                    columnData.CaptureDevice = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.DeviceName;
                    columnData.DateFormat = columnAttributese.Value.ColumnFormatting.DateTimeColumnFormat.DateFormat;
                    columnData.DateStyle = Adapter.ConvertDateTimeFotmatToString(columnAttributese.Value.ColumnFormatting.DateTimeColumnFormat.DateFormat);
                    columnData.DecimalPlaces = columnAttributese.Value.ColumnFormatting.NumericColumnFormat.NumDecimalPlaces;
                    columnData.DisplayDeviceSelectionBeforeCapturing = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ShowDeviceSelection;
                    columnData.DropDownListName = columnAttributese.Value.ColumnFormatting.TextFormatting.DbTextColumnFormat.DropDownListName;
                    columnData.GenerateFromColumnValues = columnAttributese.Value.ColumnFormatting.TextFormatting.DbTextColumnFormat.GenerateDropDownListFromDB;
                    // Copies the image settings field by field into the editor's own
                    // ImageAttributes and BoundingBox types. ConvertToColumnAttributeses copies
                    // them back the same way.
                    columnData.ImageAttributes = new ViewModels.Template.JDOColumnAttributesList.ImageAttributes

                    {
                        Angle = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.Angle,
                        BoundingBox =
                            new ViewModels.Template.JDOColumnAttributesList.BoundingBox
                            {
                                Height = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.BoundingBox.Height,
                                X = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.BoundingBox.X,
                                Y = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.BoundingBox.Y,
                                Width = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.BoundingBox.Width
                            },
                        Brightness = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.Brightness,
                        Contrast = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.Contrast,
                        CropEnabled = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.CropEnabled,
                        Exposure = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.Exposure,
                        Flip = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.Flip,
                        LastUsedExtension = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.LastUsedExtension,
                        MaintainAspectRatio = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.MaintainAspectRatio,
                        MeasuringUnit = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageAttributes.MeasuringUnit
                    };
                    columnData.MaxImageHeight = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.MaxImageHeight;
                    columnData.MaxImageSize = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.MaxImageSize;
                    columnData.MaxImageWidth = columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.MaxImageWidth;
                    // Decimal places are stored as an invariant-culture string, and
                    // ConvertToColumnAttributeses parses it back. For example, 2 becomes "2" and
                    // then 2 again.
                    columnData.NumericFormatStyle = columnAttributese.Value.ColumnFormatting.NumericColumnFormat.NumDecimalPlaces.ToString(CultureInfo.InvariantCulture);
                    columnData.TimeStyle = Adapter.ConvertDateTimeFotmatToString(columnAttributese.Value.ColumnFormatting.DateTimeColumnFormat.TimeFormat);


                    // Sets the CurrentFormat label and usually overrides Type. For code 0 and
                    // unknown codes, Type becomes "IDNumber" only when ColumnType is 25 and "Text"
                    // otherwise, which replaces an "IDNumber" set by the key-column match. Code 8
                    // keeps the earlier Type. ConvertToColumnAttributeses maps these labels back,
                    // and "No Format" goes back as -1.
                    switch (columnAttributese.Value.ColumnFormatting.DataEntryType)
                    {
                        case 0:
                            columnData.CurrentFormat = "Text";
                            columnData.Type = columnData.ColumnType == 25 ? "IDNumber" : "Text";
                            break;
                        case 8:
                            columnData.CurrentFormat = "Barcode";
                            break;
                        case 5:
                            columnData.CurrentFormat = "Binary image";
                            columnData.Type = "Binary";
                            break;
                        case 7:
                            columnData.CurrentFormat = "Boolean";
                            columnData.Type = "Text";
                            break;
                        case 3:
                            columnData.Type = "Date";
                            columnData.CurrentFormat = "Date and time";
                            break;
                        case 6:
                            columnData.CurrentFormat = "Drop-Down List";
                            columnData.Type = "Text";
                            break;
                        case 4:
                            columnData.CurrentFormat = "Image Path";
                            columnData.Type = "Text";
                            break;
                        default:
                            columnData.CurrentFormat = "No Format";
                            columnData.Type = columnData.ColumnType == 25 ? "IDNumber" : "Text";
                            break;
                        case 2:
                            columnData.CurrentFormat = "Numeric";
                            columnData.Type = "Text";
                            break;
                    }

                    // Code 0 means date and time, 2 means date only, 3 means time only, and -1
                    // means neither. Any other code leaves both flags at their ColumnData
                    // defaults. ConvertToColumnAttributeses rebuilds the code from the two flags.
                    switch (columnAttributese.Value.ColumnFormatting.DateTimeColumnFormat.DateTimeOption)
                    {
                        case 2:
                            columnData.IsDateAvailable = true;
                            columnData.IsTimeAvailable = false;
                            break;
                        case 0:
                            columnData.IsDateAvailable = true;
                            columnData.IsTimeAvailable = true;
                            break;
                        case 3:
                            columnData.IsDateAvailable = false;
                            columnData.IsTimeAvailable = true;
                            break;
                        case -1:
                            columnData.IsDateAvailable = false;
                            columnData.IsTimeAvailable = false;
                            break;
                    }

                    // Codes 0 to 4 become text-style labels; any other code leaves TextFormatStyle
                    // unset. The reverse map in ConvertToColumnAttributeses uses the same strings.
                    switch (columnAttributese.Value.ColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat)
                    {
                        case 0:
                            columnData.TextFormatStyle = "None";
                            break;
                        case 1:
                            columnData.TextFormatStyle = "Capitalize";
                            break;
                        case 2:
                            columnData.TextFormatStyle = "All Uppercase";
                            break;
                        case 3:
                            columnData.TextFormatStyle = "All Lowercase";
                            break;
                        case 4:
                            columnData.TextFormatStyle = "Masked";
                            break;
                    }

                    // Sets exactly one of the three reduce flags for codes 0 to 2.
                    // ConvertToColumnAttributeses writes AutoReduceMethod back only when it finds
                    // one of these three exact flag combinations.
                    switch (columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.AutoReduceMethod)
                    {
                        case 0:
                            columnData.NotReduceImage = true;
                            columnData.ReduceDimensions = false;
                            columnData.ReduceFileSize = false;
                            break;
                        case 1:
                            columnData.NotReduceImage = false;
                            columnData.ReduceDimensions = false;
                            columnData.ReduceFileSize = true;
                            break;
                        case 2:
                            columnData.NotReduceImage = false;
                            columnData.ReduceDimensions = true;
                            columnData.ReduceFileSize = false;
                            break;
                    }

                    // Codes 0 to 3 name an image format and anything else becomes "No Format". The
                    // reverse map sends "No Format" and any other unknown label to -1.
                    switch (columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.ImageFormat)
                    {
                        case 0:
                            columnData.ImageFormat = "Bitmap";
                            break;
                        case 1:
                            columnData.ImageFormat = "JPEG";
                            break;
                        default:
                            columnData.ImageFormat = "No Format";
                            break;
                        case 2:
                            columnData.ImageFormat = "PNG";
                            break;
                        case 3:
                            columnData.ImageFormat = "TIFF";
                            break;
                    }
                    // Only codes 0 and 1 get a label; any other code leaves BooleanFormatStyle
                    // unset.
                    switch (columnAttributese.Value.ColumnFormatting.BooleanColumnFormat.BooleanStyle)
                    {
                        case 0:
                            columnData.BooleanFormatStyle = "True/False";
                            break;
                        case 1:
                            columnData.BooleanFormatStyle = "Yes/No";
                            break;
                    }
                    // Maps compression codes to quality labels, with 256 shown as "No Quality".
                    // Going back, both "No Quality" and any unknown label become 256.
                    switch (columnAttributese.Value.ColumnFormatting.BinaryColumnFormat.CompressionMethod)
                    {
                        case 3:
                            columnData.CompressionFormat = "Average Quality";
                            break;
                        case 0:
                            columnData.CompressionFormat = "Best Quality";
                            break;
                        case 1:
                            columnData.CompressionFormat = "Good Quality";
                            break;
                        case 256:
                            columnData.CompressionFormat = "No Quality";
                            break;
                        case 2:
                            columnData.CompressionFormat = "Normal Quality";
                            break;
                        case 4:
                            columnData.CompressionFormat = "Worst Quality";
                            break;
                    }
                }
                else
                {
                    // Without stored formatting, text settings are cleared, CurrentFormat becomes
                    // "No Format", and both date and time are enabled. DefaultValue is also
                    // overwritten with "", which replaces the value copied from the attributes
                    // above.
                    columnData.AutomaticallySaveImageFormat = "";
                    columnData.AutomaticallySaveImagePath = "";
                    columnData.BooleanFormatStyle = "";
                    columnData.CaptureDevice = "";
                    columnData.CompressionFormat = "";
                    columnData.CurrentFormat = "No Format";
                    columnData.DefaultValue = "";
                    columnData.DropDownListName = "";
                    columnData.ImageFormat = "";
                    columnData.NumericFormatStyle = "";
                    columnData.TextFormatStyle = "";
                    columnData.TimeStyle = "";
                    columnData.DateFormat = 0;
                    columnData.IsTimeAvailable = true;
                    columnData.IsDateAvailable = true;
                    columnData.DateStyle = Adapter.ConvertDateTimeFotmatToString(columnData.DateFormat);
                    // Empty image attributes with a default box, plus the image path options, are
                    // created here because ConvertToColumnAttributeses reads both without null
                    // checks. PathOptions already exists from the initializer above.
                    columnData.ImageAttributes = new ViewModels.Template.JDOColumnAttributesList.ImageAttributes { BoundingBox = new ViewModels.Template.JDOColumnAttributesList.BoundingBox() };
                    columnData.PathOptions.OptionsImagePath = new ViewModels.Template.JDOColumnAttributesList.OptionsImagePath
                    {
                        CompressionMethod = 0,
                        FileType = 0,
                        StoredPath = ""
                    };
                }
                // The placement strings, including "Bellow", must match the cases in
                // ConvertToColumnAttributeses exactly, or the placement is lost on the way back.
                switch (columnAttributese.Value.CaptionPlacement)
                {
                    case ColumnAttributes.CaptionPlacements.Above:
                        columnData.PositionStyle = "Above";
                        break;
                    case ColumnAttributes.CaptionPlacements.Below:
                        columnData.PositionStyle = "Bellow";
                        break;
                    case ColumnAttributes.CaptionPlacements.Left:
                        columnData.PositionStyle = "Left";
                        break;
                    case ColumnAttributes.CaptionPlacements.LeftRightJustfied:
                        columnData.PositionStyle = "Left(R)";
                        break;
                }

                columnDatasList.Add(columnData);
            }
            return columnDatasList;
        }

        /// <summary>
        /// Rebuilds storable attributes from editor items. The current X, Y, Width and Height
        /// become the stored bounding box, so automatically placed columns keep their positions on
        /// the next load. Colours, tab index, autonumber and similar fields are reset to fixed
        /// values. Each item's ImageAttributes and its BoundingBox, and
        /// PathOptions.OptionsImagePath, must not be null.
        /// </summary>
        public static Dictionary<string, ColumnAttributes> ConvertToColumnAttributeses(IEnumerable<ColumnData> columnDataCollection)
        {
            var columnAttributeses = new Dictionary<string, ColumnAttributes>();
            foreach (var columnData in columnDataCollection)
            {
                var columnAttributese = new ColumnAttributes
                {
                    ColumnName = columnData.ActualColumnName,
                    Caption = columnData.ColumnName,
                    BoundingBox = new BoundingBox
                    {
                        X = columnData.X,
                        Y = columnData.Y,
                        Height = columnData.Height,
                        Width = columnData.Width
                    },
                    DefaultValue = columnData.DefaultValue,
                    IsReadOnly = columnData.IsReadOnly,
                    IsRequired = columnData.IsRequiredField,
                    IsVisible = columnData.IsVisible,
                    ColumnType = (AdoDataTypes)columnData.ColumnType,
                    CaptionBackColor = 0,
                    CaptionForeColor = 0,
                    DataBackColor = 0,
                    DataForeColor = 0,
                    ColumnFormatting = new ColumnFormatting
                    {
                        BinaryColumnFormat = new BinaryColumnFormat
                        {
                            ActionAfterCapture = 0,
                            DeviceName = columnData.CaptureDevice,
                            ImageAttributes = new ImageAttributes
                            {
                                Angle = columnData.ImageAttributes.Angle,
                                BoundingBox = new BoundingBox
                                {
                                    Y = columnData.ImageAttributes.BoundingBox.Y,
                                    X = columnData.ImageAttributes.BoundingBox.X,
                                    Height = columnData.ImageAttributes.BoundingBox.Height,
                                    Width = columnData.ImageAttributes.BoundingBox.Width
                                },
                                Brightness = columnData.ImageAttributes.Brightness,
                                Contrast = columnData.ImageAttributes.Contrast,
                                CropEnabled = columnData.ImageAttributes.CropEnabled,
                                Exposure = columnData.ImageAttributes.Exposure,
                                Flip = columnData.ImageAttributes.Flip,
                                LastUsedExtension = columnData.ImageAttributes.LastUsedExtension,
                                MaintainAspectRatio = columnData.ImageAttributes.MaintainAspectRatio,
                                MeasuringUnit = columnData.ImageAttributes.MeasuringUnit
                            },
                            MaxImageHeight = columnData.MaxImageHeight,
                            MaxImageSize = columnData.MaxImageSize,
                            MaxImageWidth = columnData.MaxImageWidth,
                            ShowDeviceSelection = columnData.DisplayDeviceSelectionBeforeCapturing,
                        },
                        DateTimeColumnFormat = new DateTimeColumnFormat
                        {
                            TimeFormat = ConvertDateTimeFormatToInt(columnData.TimeStyle),
                            DateFormat = ConvertDateTimeFormatToInt(columnData.DateStyle)
                        },
                        NumericColumnFormat = new NumericColumnFormat(),
                        TextFormatting = new TextFormatting
                        {
                            DbTextColumnFormat = new DbTextColumnFormat
                            {
                                DropDownListName = columnData.DropDownListName,
                                PathOptions = new PathOptions
                                {
                                    OptionsImagePath = new OptionsImagePath
                                    {
                                        CompressionMethod = columnData.PathOptions.OptionsImagePath.CompressionMethod,
                                        FileType = columnData.PathOptions.OptionsImagePath.FileType,
                                        StoredPath = columnData.PathOptions.OptionsImagePath.StoredPath
                                    }
                                },
                                GenerateDropDownListFromDB = columnData.GenerateFromColumnValues,
                                DeviceName = columnData.CaptureDevice,
                                ShowDeviceSelection = columnData.DisplayDeviceSelectionBeforeCapturing
                            }
                        }
                    },
                    DataFontSize = columnData.DataFontSize,
                    DataFontFamily = columnData.DataFontFamily,
                    CaptionFontSize = columnData.CaptionFontSize,
                    CaptionFontFamily = columnData.CaptionFontFamily,
                    DefaultValueFormula = ColumnAttributes.AutoUpdateFormula.None,
                    EnableAutonumberProcessing = false,
                    FlexGridColumnWidth = 0,
                    IsAutoNumber = false,
                    MaxInputLength = 0,
                    SaveFormattedData = columnData.SaveFormattedData,
                    ScannerField = "",
                    TabIndex = 0,
                };

                // Reverse of the DbTextFormat labels; an unknown label leaves DbTextFormat at its
                // initial value.
                switch (columnData.TextFormatStyle)
                {
                    case "None":
                        columnAttributese.ColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 0;
                        break;
                    case "Capitalize":
                        columnAttributese.ColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 1;
                        break;
                    case "All Uppercase":
                        columnAttributese.ColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 2;
                        break;
                    case "All Lowercase":
                        columnAttributese.ColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 3;
                        break;
                    case "Masked":
                        columnAttributese.ColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 4;
                        break;
                }
                // A numeric style string sets the decimal places; a non-numeric or empty string
                // leaves NumericColumnFormat as it was built.
                int numResult;
                if (int.TryParse(columnData.NumericFormatStyle, out numResult))
                {
                    columnAttributese.ColumnFormatting.NumericColumnFormat.NumDecimalPlaces = numResult;
                }
                int numCurrentFormat;
                if (int.TryParse(columnData.NumericFormatStyle, out numCurrentFormat))
                    columnAttributese.ColumnFormatting.NumericColumnFormat.NumDecimalPlaces = int.Parse(columnData.NumericFormatStyle);
                // Encodes the two flags as DateTimeOption: both set gives 0, date only gives 2,
                // time only gives 3, and neither gives -1.
                if (columnData.IsDateAvailable)
                {
                    if (columnData.IsTimeAvailable)
                        columnAttributese.ColumnFormatting.DateTimeColumnFormat.DateTimeOption = 0;
                    else
                        columnAttributese.ColumnFormatting.DateTimeColumnFormat.DateTimeOption = 2;
                }
                else if (columnData.IsTimeAvailable)
                    columnAttributese.ColumnFormatting.DateTimeColumnFormat.DateTimeOption = 3;
                else
                    columnAttributese.ColumnFormatting.DateTimeColumnFormat.DateTimeOption = -1;

                // Turns the CurrentFormat label back into DataEntryType; "No Format" and any other
                // unlisted label become -1.
                switch (columnData.CurrentFormat)
                {
                    case "Text":
                        columnAttributese.ColumnFormatting.DataEntryType = 0;
                        break;
                    case "Drop-Down List":
                        columnAttributese.ColumnFormatting.DataEntryType = 6;
                        break;
                    case "Date and time":
                        columnAttributese.ColumnFormatting.DataEntryType = 3;
                        break;
                    case "Binary image":
                        columnAttributese.ColumnFormatting.DataEntryType = 5;
                        break;
                    case "Image Path":
                        columnAttributese.ColumnFormatting.DataEntryType = 4;
                        break;
                    case "Numeric":
                        columnAttributese.ColumnFormatting.DataEntryType = 2;
                        break;
                    case "Boolean":
                        columnAttributese.ColumnFormatting.DataEntryType = 7;
                        break;
                    case "Barcode":
                        columnAttributese.ColumnFormatting.DataEntryType = 8;
                        break;
                    default:
                        columnAttributese.ColumnFormatting.DataEntryType = -1;
                        break;
                }

                // A BooleanColumnFormat is created only for the two known labels; for any other
                // label it is not assigned here.
                switch (columnData.BooleanFormatStyle)
                {
                    case "True/False":
                        columnAttributese.ColumnFormatting.BooleanColumnFormat = new BooleanColumnFormat
                        {
                            BooleanStyle = 0
                        };
                        break;
                    case "Yes/No":
                        columnAttributese.ColumnFormatting.BooleanColumnFormat = new BooleanColumnFormat
                        {
                            BooleanStyle = 1
                        };
                        break;
                }

                // Unknown or empty image-format labels, such as "No Format" or "", are stored as
                // -1.
                switch (columnData.ImageFormat)
                {
                    case "JPEG":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.ImageFormat = 1;
                        break;
                    case "TIFF":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.ImageFormat = 3;
                        break;
                    case "Bitmap":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.ImageFormat = 0;
                        break;
                    case "PNG":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.ImageFormat = 2;
                        break;
                    default:
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.ImageFormat = -1;
                        break;

                }
                // Any label not listed, including "No Quality" and "", is stored as 256, which
                // ConvertToColumnDatas shows as "No Quality".
                switch (columnData.CompressionFormat)
                {
                    case "Average Quality":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.CompressionMethod = 3;
                        break;
                    case "Best Quality":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.CompressionMethod = 0;
                        break;
                    case "Good Quality":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.CompressionMethod = 1;
                        break;
                    default:
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.CompressionMethod = 256;
                        break;
                    case "Normal Quality":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.CompressionMethod = 2;
                        break;
                    case "Worst Quality":
                        columnAttributese.ColumnFormatting.BinaryColumnFormat.CompressionMethod = 4;
                        break;
                }

                // Only "Italic" and "Bold" are recognised; any other name that Enum.GetName
                // produced becomes Normal.
                switch (columnData.FontStyle)
                {
                    case "Italic":
                        columnAttributese.CaptionFontStyle = ColumnAttributes.FontStyles.Italic;
                        break;
                    case "Bold":
                        columnAttributese.CaptionFontStyle = ColumnAttributes.FontStyles.Bold;
                        break;
                    default:
                        columnAttributese.CaptionFontStyle = ColumnAttributes.FontStyles.Normal;
                        break;
                }

                // A label that does not match leaves CaptionPlacement at its default value.
                switch (columnData.PositionStyle)
                {
                    case "Left":
                        columnAttributese.CaptionPlacement = ColumnAttributes.CaptionPlacements.Left;
                        break;
                    case "Left(R)":
                        columnAttributese.CaptionPlacement = ColumnAttributes.CaptionPlacements.LeftRightJustfied;
                        break;
                    case "Above":
                        columnAttributese.CaptionPlacement = ColumnAttributes.CaptionPlacements.Above;
                        break;
                    case "Bellow":
                        columnAttributese.CaptionPlacement = ColumnAttributes.CaptionPlacements.Below;
                        break;
                }

                switch (columnData.DataFontStyle)
                {
                    case "Italic":
                        columnAttributese.DataFontStyle = ColumnAttributes.FontStyles.Italic;
                        break;
                    case "Bold":
                        columnAttributese.DataFontStyle = ColumnAttributes.FontStyles.Bold;
                        break;
                    default:
                        columnAttributese.DataFontStyle = ColumnAttributes.FontStyles.Normal;
                        break;
                }
                // AutoReduceMethod is set only when exactly one flag is on in one of these three
                // combinations; any other mix leaves it unset.
                if (columnData.NotReduceImage && !columnData.ReduceDimensions && !columnData.ReduceFileSize)
                {
                    columnAttributese.ColumnFormatting.BinaryColumnFormat.AutoReduceMethod = 0;
                }
                else if (!columnData.NotReduceImage && columnData.ReduceDimensions && !columnData.ReduceFileSize)
                {
                    columnAttributese.ColumnFormatting.BinaryColumnFormat.AutoReduceMethod = 2;

                }
                else if (!columnData.NotReduceImage && !columnData.ReduceDimensions && columnData.ReduceFileSize)
                {
                    columnAttributese.ColumnFormatting.BinaryColumnFormat.AutoReduceMethod = 1;
                }

                // Keys are lowercased, so two items whose names differ only in case make Add
                // throw.
                columnAttributeses.Add(columnData.ActualColumnName.ToLower(), columnAttributese);
            }
            return columnAttributeses;
        }

        /// <summary>
        /// Parses a numeric format string; a null or non-numeric string gives 0, and "12" gives 12.
        /// </summary>
        private static int ConvertDateTimeFormatToInt(string dateFormat)
        {
            int numCurrentFormat;
            return !int.TryParse(dateFormat, out numCurrentFormat) ? 0 : int.Parse(dateFormat);
        }

        /// <summary>
        /// Reads column attributes from Config.xml, which File.Exists and XmlReader resolve against
        /// the current working directory. A missing file gives an empty dictionary. Keys are the
        /// raw ColumnName values, which ConvertToColumnDatas lowercases later.
        /// </summary>
        public static Dictionary<string, ColumnAttributes> GetColumnsAttributesFromXml()
        {
            try
            {
                var columnAttributesesList = new List<ColumnAttributes>();
                if (!File.Exists("Config.xml"))
                    return new Dictionary<string, ColumnAttributes>();
                using (XmlReader reader = XmlReader.Create("Config.xml"))
                {
                    XmlListReader<ColumnAttributes>.ProcessList(reader, columnAttributesesList);
                }
                // ToDictionary throws on a duplicate ColumnName. That exception, like any read or
                // parse error, is caught below, and the method returns an empty dictionary after
                // HandleException.
                return columnAttributesesList.ToDictionary(columnAttributese => columnAttributese.ColumnName);
            }
            catch (Exception e)
            {
                e.HandleException();
                return new Dictionary<string, ColumnAttributes>();
            }
        }
    }
}
