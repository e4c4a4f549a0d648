/*
 * Converts form-layout settings both ways between the editable CommonData model and the RecordView
 * template model. ConvertToRecordView builds the nested RecordView object graph. It copies the
 * drop-down lists and, for each column, turns the editor's display strings (format, style,
 * quality, placement) into the integer codes the template stores. ConvertToCommonData walks the
 * same graph and turns those codes back into display strings and flags. The switches in the two
 * methods pair up, so a string or code added to one needs its partner in the other for the value
 * to survive a round trip. The static helpers do the small string/int conversions for colors and
 * date/time formats and keep no state.
 */
using System.Collections.ObjectModel;
using System.Globalization;

using CommonDataImports = Dalladex.Database.FormEditor.Models.DataAcess;

using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Template;
using Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList;
using Dalladex.Database.FormEditor.ViewModels.Template.VbDropDownListsData;

using System;
using System.Linq;

namespace Dalladex.Database.FormEditor.Helpers
{
    // Inside the namespace, so that these win over Dalladex.Database's classes of the same names.
    using JDOColumnAttributesList = Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList;
    using ColumnAttributes = Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList.ColumnAttributes;
    using BoundingBox = Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList.BoundingBox;

    /// <summary>
    /// Holds only static converters and no fields, so calls can be made in any order and share
    /// nothing between them.
    /// </summary>
    public class Adapter
    {
        /// <summary>
        /// Builds a new RecordView from commonData and creates every nested container up front, so
        /// the loops below can add into them without null checks. Drop-down lists are keyed by
        /// ListName, and each column becomes one Item. A display string the switches do not
        /// recognise either falls to a default code or leaves the property as constructed, as noted
        /// at each switch.
        /// </summary>
        public static RecordView ConvertToRecordView(CommonData commonData)
        {
            // RecordsPerPage comes from the differently named RecordsPerPageData. PreviewBounds,
            // FilterDataList and the display flags are assigned as they are, not rebuilt.
            var recordView = new RecordView
            {
                JDOColumnAttributesList = new JDOColumnAttributesList.JDOColumnAttributesList
                {
                    AttributesList = new AttributesList { ArrayList = new ObservableCollection<Item>() }
                },
                PreviewBounds = commonData.PreviewBounds,
                VbDropDownLists = new VbDropDownLists
                {
                    NewDropDownLists = new NewDropDownLists
                    {
                        DropDownLists = new DropDownLists
                        {
                            Lists = new SerializableDictionary<string, DropDownListProperties>()
                        }
                    }
                },
                ShowDesignPreview = commonData.ShowDesignPreview,
                UseDefaultPositions = commonData.UseDefaultPositions,
                RecordsPerPage = commonData.RecordsPerPageData,
                FilterDataList = commonData.FilterDataList
            };


            // Produces one DropDownListProperties per list, keyed in Lists by ListName.
            // ConvertToCommonData reads that key back as the list name.
            foreach (var item in commonData.DropDownListDataList)
            {
                // Copies Items in enumeration order into an array of exactly Items.Count slots.
                // The reverse conversion turns EntryList back into a list with ToList.
                var items = new string[item.Items.Count];
                int i = 0;

                foreach (var element in item.Items)
                {
                    items[i] = element;
                    ++i;
                }

                var vbDropDowList = new DropDownListProperties
                {
                    AllowNonListEntries = item.AllowNonListEntries,
                    Name = item.ListName,
                    SortListAlphabetically = item.SortListAlphabetically,
                    EntryList = items
                };

                // The dictionary key and the Name property both hold ListName.
                recordView.VbDropDownLists.NewDropDownLists.DropDownLists.Lists.Add(item.ListName, vbDropDowList);
            }


            // Each ColumnData becomes one ColumnAttributes wrapped in an Item, appended in
            // ColumnDataList order.
            foreach (var item in commonData.ColumnDataList)
            {
                // The names cross over: ColumnData.ActualColumnName fills ColumnName, while
                // ColumnData.ColumnName fills Caption. Every nested formatting object is created
                // here, even for formats the column does not use, because the switches below and
                // ConvertToCommonData dereference the full paths. CaptureDevice and
                // DisplayDeviceSelectionBeforeCapturing are written to both the binary and the
                // text format, but ConvertToCommonData reads them back only from
                // BinaryColumnFormat.
                var column = new ColumnAttributes
                {
                    ColumnName = item.ActualColumnName, 
                    Caption = item.ColumnName,
                    IsReadOnly = item.IsReadOnly, 
                    IsRequired = item.IsRequiredField, 
                    IsVisible = item.IsVisible,
                    SaveFormattedData = item.SaveFormattedData,
                    DefaultValue = item.DefaultValue,
                    ColumnType = item.ColumnType,
                    CaptionBackColor = item.ColumnNameBackground,
                    CaptionForeColor = item.ColumnNameFontColor,
                    DataBackColor = item.DataRowBackground,
                    DataForeColor = item.DataRowFontColor,
                    ColumnBounds = new ColumnBounds
                    {
                        BoundingBox = new BoundingBox
                        {
                            Height = item.Height,
                            Width = item.Width,
                            X = item.X,
                            Y = item.Y
                        }
                    },

                    DBColumnFormatting = new DBColumnFormatting
                    {
                        BinaryColumnFormat = new BinaryColumnFormat
                        {
                            DeviceName = item.CaptureDevice,
                            MaxImageHeight = item.MaxImageHeight,
                            MaxImageSize = item.MaxImageSize,
                            MaxImageWidth = item.MaxImageWidth,
                            ShowDeviceSelection = item.DisplayDeviceSelectionBeforeCapturing,
                            ImageAttributes = item.ImageAttributes
                        },
                        NumericColumnFormat = new NumericColumnFormat(),
                        DateTimeColumnFormat = new DateTimeColumnFormat
                        {
                            TimeFormat = ConvertDateTimeFormatToInt(item.TimeStyle),
                            DateFormat = ConvertDateTimeFormatToInt(item.DateStyle)
                        },
                        TextFormatting = new TextFormatting
                        {
                            DbTextColumnFormat = new DbTextColumnFormat
                            {
                                DropDownListName = item.DropDownListName,
                                PathOptions = item.PathOptions,
                                GenerateDropDownListFromDB = item.GenerateFromColumnValues,
                                DeviceName = item.CaptureDevice,
                                ShowDeviceSelection = item.DisplayDeviceSelectionBeforeCapturing
                            }
                        },
                        BooleanColumnFormat = new BooleanColumnFormat()
                    }
                };

                // Shared out variable for the TryParse checks below.
                int val;

                // NumericFormatStyle holds the decimal-place count as text. For example, "2" sets
                // NumDecimalPlaces to 2, while null or non-numeric text leaves the value
                // NumericColumnFormat was created with.
                if (int.TryParse(item.NumericFormatStyle, out val))
                {
                    column.DBColumnFormatting.NumericColumnFormat.NumDecimalPlaces = val;
                }

                // True/False gives 0 and Yes/No gives 1. Any other string leaves BooleanStyle as
                // constructed, and ConvertToCommonData decodes only 0 and 1.
                switch (item.BooleanFormatStyle)
                {
                    case "True/False":
                        column.DBColumnFormatting.BooleanColumnFormat.BooleanStyle = 0;
                        break;
                    case "Yes/No":
                        column.DBColumnFormatting.BooleanColumnFormat.BooleanStyle = 1;
                        break;
                }

                // Text styles map to codes 0 to 4 in the order None, Capitalize, All Uppercase,
                // All Lowercase, Masked. An unrecognised string leaves DbTextFormat unassigned.
                switch (item.TextFormatStyle)
                {
                    case "None":
                        column.DBColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 0;
                        break;
                    case "Capitalize":
                        column.DBColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 1;
                        break;
                    case "All Uppercase":
                        column.DBColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 2;
                        break;
                    case "All Lowercase":
                        column.DBColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 3;
                        break;
                    case "Masked":
                        column.DBColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat = 4;
                        break;
                }

                if (int.TryParse(item.NumericFormatStyle, out val))
                {
                    column.DBColumnFormatting.NumericColumnFormat.NumDecimalPlaces = int.Parse(item.NumericFormatStyle);
                }


                // Two flags collapse into one DateTimeOption: date and time gives 0, date only
                // gives 2, time only gives 3, neither gives -1. Code 1 is never produced here, and
                // ConvertToCommonData decodes exactly these four values.
                if (item.IsDateAvailable)
                {
                    if (item.IsTimeAvailable)
                    {
                        column.DBColumnFormatting.DateTimeColumnFormat.DateTimeOption = 0;
                    }
                    else
                    {
                        column.DBColumnFormatting.DateTimeColumnFormat.DateTimeOption = 2;
                    }
                }
                else if (item.IsTimeAvailable)
                {
                    column.DBColumnFormatting.DateTimeColumnFormat.DateTimeOption = 3;
                }
                else
                {
                    column.DBColumnFormatting.DateTimeColumnFormat.DateTimeOption = -1;
                }

                // The three reduce flags are read as a single choice. Only the exact patterns
                // assign AutoReduceMethod: not-reduce alone gives 0, file size alone gives 1,
                // dimensions alone gives 2. Any other mix, for example all three false or
                // ReduceDimensions and ReduceFileSize both true, assigns nothing.
                if (item.NotReduceImage && (!item.ReduceDimensions && !item.ReduceFileSize))
                {
                    column.DBColumnFormatting.BinaryColumnFormat.AutoReduceMethod = 0;
                }

                if ((!item.NotReduceImage && item.ReduceDimensions) && !item.ReduceFileSize)
                {
                    column.DBColumnFormatting.BinaryColumnFormat.AutoReduceMethod = 2;
                }

                if ((!item.NotReduceImage && !item.ReduceDimensions) && item.ReduceFileSize)
                {
                    column.DBColumnFormatting.BinaryColumnFormat.AutoReduceMethod = 1;
                }

                // Quality labels map from 0 (Best) to 4 (Worst). Any other string, including null,
                // gives 256. ConvertToCommonData turns 256 into "No Quality", so an unknown label
                // comes back as that text rather than as itself.
                switch (item.CompressionFormat)
                {
                    case "Average Quality":
                        column.DBColumnFormatting.BinaryColumnFormat.CompressionMethod = 3;
                        break;
                    case "Best Quality":
                        column.DBColumnFormatting.BinaryColumnFormat.CompressionMethod = 0;
                        break;
                    case "Good Quality":
                        column.DBColumnFormatting.BinaryColumnFormat.CompressionMethod = 1;
                        break;
                    case "Normal Quality":
                        column.DBColumnFormatting.BinaryColumnFormat.CompressionMethod = 2;
                        break;
                    case "Worst Quality":
                        column.DBColumnFormatting.BinaryColumnFormat.CompressionMethod = 4;
                        break;
                    default:
                        column.DBColumnFormatting.BinaryColumnFormat.CompressionMethod = 256;
                        break;
                }

                // Bitmap gives 0, JPEG 1, PNG 2 and TIFF 3. Anything else becomes -1, which
                // ConvertToCommonData reads back as "No Format".
                switch (item.ImageFormat)
                {
                    case "JPEG":
                        column.DBColumnFormatting.BinaryColumnFormat.ImageFormat = 1;
                        break;
                    case "TIFF":
                        column.DBColumnFormatting.BinaryColumnFormat.ImageFormat = 3;
                        break;
                    case "Bitmap":
                        column.DBColumnFormatting.BinaryColumnFormat.ImageFormat = 0;
                        break;
                    case "PNG":
                        column.DBColumnFormatting.BinaryColumnFormat.ImageFormat = 2;
                        break;
                    default:
                        column.DBColumnFormatting.BinaryColumnFormat.ImageFormat = -1;
                        break;
                }

                // CurrentFormat selects DataEntryType, and the codes do not follow the case order:
                // Text 0, Numeric 2, Date and time 3, Image Path 4, Binary image 5, Drop-Down List
                // 6, Boolean 7, Barcode 8. Code 1 is never produced. An unknown format gives -1,
                // which is decoded later as "No Format".
                switch (item.CurrentFormat)
                {
                    case "Text":
                        column.DBColumnFormatting.DataEntryType = 0;
                        break;
                    case "Drop-Down List":
                        column.DBColumnFormatting.DataEntryType = 6;
                        break;
                    case "Date and time":
                        column.DBColumnFormatting.DataEntryType = 3;
                        break;
                    case "Binary image":
                        column.DBColumnFormatting.DataEntryType = 5;
                        break;
                    case "Image Path":
                        column.DBColumnFormatting.DataEntryType = 4;
                        break;
                    case "Numeric":
                        column.DBColumnFormatting.DataEntryType = 2;
                        break;
                    case "Boolean":
                        column.DBColumnFormatting.DataEntryType = 7;
                        break;
                    case "Barcode":
                        column.DBColumnFormatting.DataEntryType = 8;
                        break;
                    default:
                        column.DBColumnFormatting.DataEntryType = -1;
                        break;
                }



                // For the caption font, Italic gives 2, Bold gives 1, and anything else, including
                // null, gives 0. The reverse direction goes through Enums.FontStyle member names
                // rather than a mirror of this switch.
                switch (item.FontStyle)
                {
                    case "Italic":
                        column.CaptionFontStyle = 2;
                        break;
                    case "Bold":
                        column.CaptionFontStyle = 1;
                        break;
                    default:
                        column.CaptionFontStyle = 0;
                        break;
                }

                // Uses the same mapping as the caption font, applied to the data text.
                switch (item.DataFontStyle)
                {
                    case "Italic":
                        column.DataFontStyle = 2;
                        break;
                    case "Bold":
                        column.DataFontStyle = 1;
                        break;
                    default:
                        column.DataFontStyle = 0;
                        break;
                }

                // Placement strings map to 0 to 3, and an unlisted string leaves CaptionPlacement
                // as constructed. To turn a placement back into "Left(R)", ConvertToCommonData
                // matches the enum name "LeftR", since an enum member name cannot contain
                // parentheses.
                switch (item.PositionStyle)
                {
                    case "Left":
                        column.CaptionPlacement = 0;
                        break;
                    case "Left(R)":
                        column.CaptionPlacement = 1;
                        break;
                    case "Above":
                        column.CaptionPlacement = 2;
                        break;
                    case "Bellow":
                        column.CaptionPlacement = 3;
                        break;
                }

                // An IDNumber type overrides the ColumnType copied above with 25. On the way back,
                // ConvertToCommonData treats 25 as IDNumber only provisionally (see its entry-type
                // and ColumnType switches).
                if (item.Type == "IDNumber")
                {
                    column.ColumnType = 25;
                }


                // Wraps each column in an Item with the fixed TypeName string shown, then appends
                // it to ArrayList.
                var tempItem = new Item
                {
                    TypeName = "clsJDOColumnAttributes",
                    ColumnAttributes = column
                };

                recordView.JDOColumnAttributesList.AttributesList.ArrayList.Add(tempItem);
            }
            return recordView;
        }

        /// <summary>
        /// Reads the RecordView graph and rebuilds a CommonData with new collections, undoing
        /// ConvertToRecordView. It reads DropDownLists.Lists and, for each Item, ColumnAttributes,
        /// ColumnBounds and every part of DBColumnFormatting without checks, so a null on any of
        /// those paths throws NullReferenceException. A code the switches do not list leaves the
        /// matching ColumnData property at its initial value.
        /// </summary>
        public static CommonData ConvertToCommonData(RecordView recordView)
        {
            // ColumnDataList and DropDownListDataList start empty and are filled by the loops
            // below. RecordsPerPage goes back into RecordsPerPageData.
            var commonData = new CommonData
            {
                PreviewBounds = recordView.PreviewBounds,
                ShowDesignPreview = recordView.ShowDesignPreview,
                UseDefaultPositions = recordView.UseDefaultPositions,
                ColumnDataList = new ObservableCollection<ColumnData>(),
                DropDownListDataList = new ObservableCollection<DropDownListData>(),
                RecordsPerPageData = recordView.RecordsPerPage,
                FilterDataList = recordView.FilterDataList
            };


            // The dictionary key becomes ListName, and EntryList is copied with ToList into a new
            // list. Later edits to Items therefore do not touch the RecordView's array, and a null
            // EntryList throws ArgumentNullException.
            foreach (var item in recordView.VbDropDownLists.NewDropDownLists.DropDownLists.Lists)
            {
                var dropDownList = new DropDownListData
                {
                    ListName = item.Key,
                    AllowNonListEntries = item.Value.AllowNonListEntries,
                    SortListAlphabetically = item.Value.SortListAlphabetically,
                    Items = item.Value.EntryList.ToList()
                };

                commonData.DropDownListDataList.Add(dropDownList);
            }



            // Produces one ColumnData per Item, in ArrayList order.
            foreach (var item in recordView.JDOColumnAttributesList.AttributesList.ArrayList)
            {

                // Reverses the name crossover: ColumnName becomes ActualColumnName and Caption
                // becomes ColumnName. NumericFormatStyle is the decimal count as invariant text (2
                // becomes "2"), and DecimalPlaces keeps the same number as an int. Font styles
                // become Enums.FontStyle member names, or null when the number matches no member.
                // Device settings come only from BinaryColumnFormat.
                var data = new ColumnData
                {
                    ActualColumnName = item.ColumnAttributes.ColumnName,
                    ColumnName = item.ColumnAttributes.Caption,
                    IsReadOnly = item.ColumnAttributes.IsReadOnly,
                    IsVisible = item.ColumnAttributes.IsVisible,
                    IsRequiredField = item.ColumnAttributes.IsRequired,
                    SaveFormattedData = item.ColumnAttributes.SaveFormattedData,
                    DefaultValue = item.ColumnAttributes.DefaultValue,
                    X = item.ColumnAttributes.ColumnBounds.BoundingBox.X,
                    Y = item.ColumnAttributes.ColumnBounds.BoundingBox.Y,
                    Width = item.ColumnAttributes.ColumnBounds.BoundingBox.Width,
                    Height = item.ColumnAttributes.ColumnBounds.BoundingBox.Height,
                    CaptureDevice = item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.DeviceName,
                    MaxImageHeight = item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.MaxImageHeight,
                    MaxImageSize = item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.MaxImageSize,
                    MaxImageWidth = item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.MaxImageWidth,
                    DisplayDeviceSelectionBeforeCapturing =
                        item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.ShowDeviceSelection,
                    DropDownListName = item.ColumnAttributes.DBColumnFormatting.TextFormatting.DbTextColumnFormat.DropDownListName,
                    GenerateFromColumnValues = item.ColumnAttributes.DBColumnFormatting.TextFormatting.DbTextColumnFormat.GenerateDropDownListFromDB,
                    NumericFormatStyle = item.ColumnAttributes.DBColumnFormatting.NumericColumnFormat.NumDecimalPlaces.ToString(CultureInfo.InvariantCulture),
                    PathOptions = item.ColumnAttributes.DBColumnFormatting.TextFormatting.DbTextColumnFormat.PathOptions,
                    FontStyle = Enum.GetName(typeof(Enums.FontStyle), item.ColumnAttributes.CaptionFontStyle),
                    DataFontStyle = Enum.GetName(typeof(Enums.FontStyle), item.ColumnAttributes.DataFontStyle),
                    ColumnType = item.ColumnAttributes.ColumnType,
                    ColumnNameBackground = item.ColumnAttributes.CaptionBackColor,
                    ColumnNameFontColor = item.ColumnAttributes.CaptionForeColor,
                    DataRowBackground = item.ColumnAttributes.DataBackColor,
                    DataRowFontColor = item.ColumnAttributes.DataForeColor,
                    DateStyle = ConvertDateTimeFotmatToString(item.ColumnAttributes.DBColumnFormatting.DateTimeColumnFormat.DateFormat),
                    TimeStyle = ConvertDateTimeFotmatToString(item.ColumnAttributes.DBColumnFormatting.DateTimeColumnFormat.TimeFormat),
                    ImageAttributes = item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.ImageAttributes,
                    DecimalPlaces = item.ColumnAttributes.DBColumnFormatting.NumericColumnFormat.NumDecimalPlaces
                };

                #region Popuate Commondata Record

                // Decodes codes 0 to 4 back to the text-style labels. Other codes leave
                // TextFormatStyle unset.
                switch (item.ColumnAttributes.DBColumnFormatting.TextFormatting.DbTextColumnFormat.DbTextFormat)
                {
                    case 0:
                        data.TextFormatStyle = "None";
                        break;
                    case 1:
                        data.TextFormatStyle = "Capitalize";
                        break;
                    case 2:
                        data.TextFormatStyle = "All Uppercase";
                        break;
                    case 3:
                        data.TextFormatStyle = "All Lowercase";
                        break;
                    case 4:
                        data.TextFormatStyle = "Masked";
                        break;
                }

                // Turns AutoReduceMethod back into the three flags with exactly one set true.
                // Codes other than 0, 1 and 2 leave all three at their initial values.
                switch (item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.AutoReduceMethod)
                {
                    case 0:
                        data.NotReduceImage = true;
                        data.ReduceDimensions = false;
                        data.ReduceFileSize = false;
                        break;
                    case 1:
                        data.NotReduceImage = false;
                        data.ReduceDimensions = false;
                        data.ReduceFileSize = true;
                        break;
                    case 2:
                        data.NotReduceImage = false;
                        data.ReduceDimensions = true;
                        data.ReduceFileSize = false;
                        break;
                }

                // Any code outside 0 to 3, such as the -1 written for an unknown format, reads
                // back as "No Format".
                switch (item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.ImageFormat)
                {
                    case 0:
                        data.ImageFormat = "Bitmap";
                        break;
                    case 1:
                        data.ImageFormat = "JPEG";
                        break;
                    case 2:
                        data.ImageFormat = "PNG";
                        break;
                    case 3:
                        data.ImageFormat = "TIFF";
                        break;
                    default:
                        data.ImageFormat = "No Format";
                        break;
                }
   
                // Decodes the four DateTimeOption values that ConvertToRecordView writes. Any
                // other code, for example 1, leaves both flags unset.
                switch (item.ColumnAttributes.DBColumnFormatting.DateTimeColumnFormat.DateTimeOption)
                {
                    case 0:
                        data.IsDateAvailable = true;
                        data.IsTimeAvailable = true;
                        break;
                    case 2:
                        data.IsDateAvailable = true;
                        data.IsTimeAvailable = false;
                        break;
                    case 3:
                        data.IsDateAvailable = false;
                        data.IsTimeAvailable = true;
                        break;
                    case -1:
                        data.IsDateAvailable = false;
                        data.IsTimeAvailable = false;
                        break;
                }

                // Sets CurrentFormat and a provisional Type. The ColumnType switch below
                // overwrites Type for every code it lists, and the id-column check runs last.
                // Barcode (8) sets no Type here.
                switch (item.ColumnAttributes.DBColumnFormatting.DataEntryType)
                {
                    case 0:
                        data.CurrentFormat = "Text";
                        // With ColumnType 25 this gives IDNumber, but case 25 below resets Type to
                        // Text. The column therefore ends as IDNumber only if its actual name
                        // equals DataAdapter.IdColumnName.
                        data.Type = item.ColumnAttributes.ColumnType == 25 ? "IDNumber" : "Text";
                        break;
                    case 8:
                        data.CurrentFormat = "Barcode";
                        break;
                    case 5:
                        data.CurrentFormat = "Binary image";
                        data.Type = "Binary";
                        break;
                    case 7:
                        data.CurrentFormat = "Boolean";
                        data.Type = "Text";
                        break;
                    case 3:
                        data.Type = "Date";
                        data.CurrentFormat = "Date and time";
                        break;
                    case 6:
                        data.CurrentFormat = "Drop-Down List";
                        data.Type = "Text";
                        break;
                    case 4:
                        data.CurrentFormat = "Image Path";
                        data.Type = "Text";
                        break;
                    case 2:
                        data.CurrentFormat = "Numeric";
                        data.Type = "Text";
                        break;
                    default:
                        data.CurrentFormat = "No Format";
                        data.Type = item.ColumnAttributes.ColumnType == 25 ? "IDNumber" : "Text";
                        break;
                }

                // Turns the CaptionPlacement number into its Enums.CaptionPlacement member name,
                // then into the display string. GetName returns null for a number with no member;
                // that, or any unlisted name, leaves PositionStyle unset.
                switch (Enum.GetName(typeof(Enums.CaptionPlacement), item.ColumnAttributes.CaptionPlacement))
                {
                    case "Left":
                        data.PositionStyle = "Left";
                        break;
                    case "LeftR":
                        data.PositionStyle = "Left(R)";
                        break;
                    case "Above":
                        data.PositionStyle = "Above";
                        break;
                    case "Bellow":
                        data.PositionStyle = "Bellow";
                        break;
                }

                // Decodes the quality codes, showing 256 as "No Quality". Other codes leave
                // CompressionFormat unset.
                switch (item.ColumnAttributes.DBColumnFormatting.BinaryColumnFormat.CompressionMethod)
                {
                    case 3:
                        data.CompressionFormat = "Average Quality";
                        break;
                    case 0:
                        data.CompressionFormat = "Best Quality";
                        break;
                    case 1:
                        data.CompressionFormat = "Good Quality";
                        break;
                    case 2:
                        data.CompressionFormat = "Normal Quality";
                        break;
                    case 4:
                        data.CompressionFormat = "Worst Quality";
                        break;
                    case 256:
                        data.CompressionFormat = "No Quality";
                        break;
                }

                // Codes 0 and 1 decode to the two boolean styles. Other codes leave
                // BooleanFormatStyle unset.
                switch (item.ColumnAttributes.DBColumnFormatting.BooleanColumnFormat.BooleanStyle)
                {
                    case 0:
                        data.BooleanFormatStyle = "True/False";
                        break;
                    case 1:
                        data.BooleanFormatStyle = "Yes/No";
                        break;
                }

                // ColumnType takes precedence over the entry-type guess: each listed code fixes
                // Type as Text, Date or Binary. Unlisted codes, such as 13 or anything outside -99
                // and 0 to 25, keep what the entry-type switch set. For example, DataEntryType 3
                // with ColumnType 0 ends up Text, not Date.
                switch (item.ColumnAttributes.ColumnType)
                {
                    case -99:
                        data.Type = "Text";
                        break;
                    case 0:
                        data.Type = "Text";
                        break;
                    case 1:
                        data.Type = "Text";
                        break;
                    case 2:
                        data.Type = "Text";
                        break;
                    case 3:
                        data.Type = "Text";
                        break;
                    case 4:
                        data.Type = "Text";
                        break;
                    case 5:
                        data.Type = "Text";
                        break;
                    case 6:
                        data.Type = "Text";
                        break;
                    case 7:
                        data.Type = "Text";
                        break;
                    case 8:
                        data.Type = "Text";
                        break;
                    case 9:
                        data.Type = "Text";
                        break;
                    case 10:
                        data.Type = "Text";
                        break;
                    case 11:
                        data.Type = "Text";
                        break;
                    case 12:
                        data.Type = "Text";
                        break;
                    case 14:
                        data.Type = "Text";
                        break;
                    case 15:
                        data.Type = "Date";
                        break;
                    case 16:
                        data.Type = "Date";
                        break;
                    case 17:
                        data.Type = "Date";
                        break;
                    case 18:
                        data.Type = "Date";
                        break;
                    case 19:
                        data.Type = "Date";
                        break;
                    case 20:
                        data.Type = "Date";
                        break;
                    case 21:
                        data.Type = "Date";
                        break;
                    case 22:
                        data.Type = "Binary";
                        break;
                    case 23:
                        data.Type = "Binary";
                        break;
                    case 24:
                        data.Type = "Binary"; 
                        break;
                    // Code 25 maps to Text here too, undoing the IDNumber set by the entry-type
                    // switch unless the check that follows restores it.
                    case 25:
                        data.Type = "Text";
                        break;
                }


                // Runs last, so it wins over both switches: a column whose actual name equals
                // DataAdapter.IdColumnName is always typed IDNumber, whatever its codes.
                if (data.ActualColumnName == CommonDataImports.DataAdapter.IdColumnName)
                {
                    data.Type = "IDNumber";
                }

                #endregion

                // Appending in ArrayList order keeps the column order through the round trip.
                commonData.ColumnDataList.Add(data);
            }


            return commonData;
        }

        /// <summary>
        /// Prefixes '#' to the invariant decimal form, so 255 gives "#255" and -1 gives "#-1". No
        /// hexadecimal conversion takes place.
        /// </summary>
        public static string ConvertColor(int color)
        {
            return "#" + color.ToString(CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Reads a decimal number after removing any leading '/' characters, so "/42" and "//42"
        /// both give 42. Null, empty or non-numeric text gives 0.
        /// </summary>
        public static int ConvertColor(string color)
        {
            if (String.IsNullOrEmpty(color))
                return 0;

            int val;

            if (int.TryParse(color.TrimStart('/'), out val))
            {
                return int.Parse(color.TrimStart('/')) ;
            }

            return 0;
        }


        /// <summary>
        /// Parses a numeric date/time format code, so "3" gives 3. Null, empty or non-numeric text
        /// such as "long" gives 0. TryParse here follows the current culture.
        /// </summary>
        public static int ConvertDateTimeFormatToInt(string dateFormat)
        {
            int val;

            if (int.TryParse(dateFormat, out val))
            {
               return int.Parse(dateFormat);
            }

            return 0;
        }

        /// <summary>
        /// Returns the code as invariant-culture text, so 3 gives "3" in any locale.
        /// ConvertToRecordView reads it back through ConvertDateTimeFormatToInt.
        /// </summary>
        public static string ConvertDateTimeFotmatToString(int dateFormat)
        {
            return dateFormat.ToString(CultureInfo.InvariantCulture);
        }
    }
}
