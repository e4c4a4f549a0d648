/*
 * Nested classes shaped for XmlSerializer that mirror the stored XML of the layout's column list.
 * The root holds an AttributesList, whose ArrayList holds Item entries; each Item wraps one
 * ColumnAttributes, which holds the bounds and a formatting block with one sub-object per kind of
 * data. Element names come from the property names, so renaming a property changes the XML it
 * reads and writes. Types, styles, placements and formats are kept as raw integers with no enums,
 * as the file stores them.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList
{
    /// <summary>
    /// The layout's column list, stored as the items of the VB6 collection clsJDOColumnAttributes.
    /// </summary>
    public class JDOColumnAttributesList
    {
        public AttributesList AttributesList { get; set; }
    }

    public class AttributesList
    {
        /// <summary>
        /// Each entry is written as an Item element inside a wrapper element that takes the
        /// property's name, ArrayList.
        /// </summary>
        [XmlArrayItem("Item")]
        public ObservableCollection<Item> ArrayList { get; set; }
    }

    /// <summary>
    /// One entry of the list; TypeName names the VB6 class of the entry.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Written as an attribute of the Item element rather than as a child element.
        /// </summary>
        [XmlAttribute("TypeName")]
        public string TypeName { get; set; }

        public ColumnAttributes ColumnAttributes { get; set; }
    }

    /// <summary>
    /// A field of the layout: its column, caption, colours, fonts, bounds and formatting codes.
    /// </summary>
    public class ColumnAttributes
    {
        public string ColumnName { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// A numeric code stored as is; nothing in these classes checks its range.
        /// </summary>
        public int ColumnType { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsRequired { get; set; }

        public bool IsVisible { get; set; }

        public bool SaveFormattedData { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// Colours are kept as strings in whatever text form the file holds; no conversion happens
        /// here.
        /// </summary>
        public string CaptionBackColor { get; set; }

        public string CaptionForeColor { get; set; }

        public string DataBackColor { get; set; }

        public string DataForeColor { get; set; }

        public int CaptionFontStyle { get; set; }

        public int DataFontStyle { get; set; }

        public int CaptionPlacement { get; set; }

        public ColumnBounds ColumnBounds { get; set; }

        /// <summary>
        /// Holds a sub-object for each kind of data; a sub-object left null is omitted from the XML
        /// when written.
        /// </summary>
        public DBColumnFormatting DBColumnFormatting { get; set; }
    }

    public class ColumnBounds
    {
        public BoundingBox BoundingBox { get; set; }
    }

    /// <summary>
    /// The shared rectangle shape, used for a column's bounds, the crop area of ImageAttributes and
    /// the layout's preview bounds in RecordView and CommonData.
    /// </summary>
    public class BoundingBox
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    public class DBColumnFormatting
    {
        public int DataEntryType { get; set; }

        public BinaryColumnFormat BinaryColumnFormat { get; set; }

        public NumericColumnFormat NumericColumnFormat { get; set; }

        public DateTimeColumnFormat DateTimeColumnFormat { get; set; }

        public TextFormatting TextFormatting { get; set; }

        public BooleanColumnFormat BooleanColumnFormat { get; set; }
    }

    public class BinaryColumnFormat
    {
        public string DeviceName { get; set; }

        public int MaxImageHeight { get; set; }

        public int MaxImageSize { get; set; }

        public int MaxImageWidth { get; set; }

        public bool ShowDeviceSelection { get; set; }

        public int AutoReduceMethod { get; set; }

        public int CompressionMethod { get; set; }

        public int ImageFormat { get; set; }

        public ImageAttributes ImageAttributes { get; set; }
    }

    public class NumericColumnFormat
    {
        public int NumDecimalPlaces { get; set; }
    }

    public class DateTimeColumnFormat
    {
        public int DateTimeOption { get; set; }

        public int DateFormat { get; set; }

        public int TimeFormat { get; set; }
    }

    public class TextFormatting
    {
        public DbTextColumnFormat DbTextColumnFormat { get; set; }
    }

    public class DbTextColumnFormat
    {
        public int DbTextFormat { get; set; }

        public string DropDownListName { get; set; }

        public bool GenerateDropDownListFromDB { get; set; }

        public string DeviceName { get; set; }

        public bool ShowDeviceSelection { get; set; }

        public PathOptions PathOptions { get; set; }
    }

    public class BooleanColumnFormat
    {
        public int BooleanStyle { get; set; }
    }

    /// <summary>
    /// How a captured picture is cropped and adjusted before it is stored.
    /// </summary>
    public class ImageAttributes
    {
        public int MeasuringUnit { get; set; }

        public bool MaintainAspectRatio { get; set; }

        public bool CropEnabled { get; set; }

        public BoundingBox BoundingBox { get; set; }

        public int Flip { get; set; }

        public int Angle { get; set; }

        public int Brightness { get; set; }

        public int Contrast { get; set; }

        public int Exposure { get; set; }

        public int LastUsedExtension { get; set; }
    }

    public class PathOptions
    {
        public OptionsImagePath OptionsImagePath { get; set; }
    }

    /// <summary>
    /// Where and how an image path field stores its picture file.
    /// </summary>
    public class OptionsImagePath
    {
        public int FileType { get; set; }

        public int CompressionMethod { get; set; }

        public string StoredPath { get; set; }
    }
}
