/*
 * Holds the layout, formatting, image-capture and display settings of one form column as plain
 * read/write properties, so that XmlSerializer can write them out and read them back. Each
 * [XmlElement] name fixes the element that property binds to. When a file lacks an element, the
 * property keeps its default: null for strings and nested objects, 0 for numbers and false for
 * flags.
 */
using System;
using System.Xml.Serialization;

namespace Dalladex.Database.FormEditor.Models.DataAcess
{
    /// <summary>
    /// Column data.
    /// </summary>
    public class ColumnData
    {             
        /// <summary>
        /// The element name, not the property name, is what binds to the XML, so renaming an
        /// element name changes the file format and leaves existing files unread for that property.
        /// </summary>
        [XmlElement("ActualColumnName")]
        public string ActualColumnName { get; set; }       
        
        /// <summary>
        /// An int, so a file without this element yields 0.
        /// </summary>
        [XmlElement("DecimalPlaces")]
        public int DecimalPlaces { get; set; }

        [XmlElement("ColumnName")]
        public string ColumnName { get; set; } 

        [XmlElement("IsVisible")]
        public bool IsVisible { get; set; }

        /// <summary>
        /// X, Y, Width and Height are doubles, so fractional positions and sizes survive a round
        /// trip unchanged.
        /// </summary>
        [XmlElement("X")]
        public double X { get; set; }

        [XmlElement("Y")]
        public double Y { get; set; }

        [XmlElement("Type")]
        public string Type { get; set; }

        [XmlElement("Width")]
        public double Width { get; set; }

        /// <summary>
        /// The element is spelled "Heigth" while the property is Height; reading and writing go
        /// through that exact spelling, so both must keep using it.
        /// </summary>
        [XmlElement("Heigth")]
        public double Height { get; set; }
                       
        [XmlElement("CurrentFormat")]
        public string CurrentFormat { get; set; }

        [XmlElement("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [XmlElement("IsRequiredField")]
        public bool IsRequiredField { get; set; }

        [XmlElement("SaveFormattedData")]
        public bool SaveFormattedData { get; set; }

        [XmlElement("FontStyle")]
        public string FontStyle { get; set; }

        [XmlElement("PositionStyle")]
        public string PositionStyle { get; set; }

        [XmlElement("DataFontStyle")]
        public string DataFontStyle { get; set; }

        [XmlElement("TextFormatStyle")]
        public string TextFormatStyle { get; set; }

        [XmlElement("NumericFormatStyle")]
        public string NumericFormatStyle { get; set; }

        [XmlElement("BooleanFormatStyle")]
        public string BooleanFormatStyle { get; set; }

        [XmlElement("DateStyle")]
        public string DateStyle { get; set; }

        [XmlElement("TimeStyle")]
        public string TimeStyle { get; set; }

        [XmlElement("IsDateAvailable")]
        public bool IsDateAvailable { get; set; }

        [XmlElement("IsTimeAvailable")]
        public bool IsTimeAvailable { get; set; }
                

        [XmlElement("ReduceFileSize")]
        public bool ReduceFileSize { get; set; }

        [XmlElement("NotReduceImage")]
        public bool NotReduceImage { get; set; }

        [XmlElement("ReduceDimensions")]
        public bool ReduceDimensions { get; set; }

        [XmlElement("MaxImageSize")]
        public int MaxImageSize { get; set; }

        [XmlElement("MaxImageHeight")]
        public int MaxImageHeight { get; set; }

        [XmlElement("MaxImageWidth")]
        public int MaxImageWidth { get; set; }

        [XmlElement("ImageFormat")]
        public string ImageFormat { get; set; }

        [XmlElement("CompressionFormat")]
        public string CompressionFormat { get; set; }

        /// <summary>
        /// The element is "AutomaticallySaveImageAs" while the property ends in "Format"; only the
        /// element name matters in the XML.
        /// </summary>
        [XmlElement("AutomaticallySaveImageAs")]
        public string AutomaticallySaveImageFormat { get; set; }

        [XmlElement("AutomaticallySaveImagePath")]
        public string AutomaticallySaveImagePath { get; set; }

        [XmlElement("DisplayDeviceSelectionBeforeCapturing")]
        public bool DisplayDeviceSelectionBeforeCapturing { get; set; }

        [XmlElement("DisplayImageEditorAfterCapturing")]
        public bool DisplayImageEditorAfterCapturing { get; set; }

        [XmlElement("CaptureDevice")]
        public string CaptureDevice { get; set; }

        /// <summary>
        /// Element names are case-sensitive, and this one ends in a lowercase "saveimage" that
        /// differs from the property name; files must use that exact casing.
        /// </summary>
        [XmlElement("IsAutomalicallySaveimage")]
        public bool IsAutomalicallySaveImage { get; set; }

        [XmlElement("DefaultValue")]
        public string DefaultValue { get; set; }

        [XmlElement("DropDownListName")]
        public string DropDownListName { get; set; }

        [XmlElement("GenerateFromColumnValues")]
        public bool GenerateFromColumnValues { get; set; }

        [XmlElement("ColumnNameFontColor")]
        public string ColumnNameFontColor { get; set; }

        [XmlElement("ColumnNameBackground")]
        public string ColumnNameBackground { get; set; }

        [XmlElement("DataRowFontColor")]
        public string DataRowFontColor { get; set; }

        [XmlElement("DataRowBackground")]
        public string DataRowBackground { get; set; }

        /// <summary>
        /// ColumnType, DateFormat and TimeFormat are stored as ints, unlike the string-valued style
        /// properties above.
        /// </summary>
        [XmlElement("ColumnType")]
        public int ColumnType { get; set; }

        [XmlElement("DateFormat")]
        public int DateFormat { get; set; }

        [XmlElement("TimeFormat")]
        public int TimeFormat { get; set; }

        /// <summary>
        /// Both nested objects are written as child elements, so their types must also be
        /// serializable by XmlSerializer; each stays null when its element is absent.
        /// </summary>
        [XmlElement("ImageAttributes")]
        public ViewModels.Template.JDOColumnAttributesList.ImageAttributes ImageAttributes { get; set; }

        [XmlElement("PathOptions")]
        public ViewModels.Template.JDOColumnAttributesList.PathOptions PathOptions { get; set; }

        /// <summary>
        /// These four font properties have no [XmlElement], but XmlSerializer still writes public
        /// read/write properties by default, using the property name as the element name.
        /// </summary>
        public string DataFontFamily { get; set; }

        public int DataFontSize { get; set; }

        public string CaptionFontFamily { get; set; }

        public int CaptionFontSize { get; set; }
    }
}
