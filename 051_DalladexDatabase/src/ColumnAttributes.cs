using System;
using System.Xml;
using SyneRa;
using Dalladex.Database.ColumnFormating;
using SyneRa.Extensions;

namespace Dalladex.Database
{
    /// <summary>
    /// Per-column display, input and default-value settings, saved to XML and loaded from it
    /// element by element.
    /// </summary>
    public class ColumnAttributes : DalladexBaseClass<ColumnAttributes>
    {
        public string ColumnName { get; set; }
 
        public AdoDataTypes ColumnType { get; set; }

        public string Caption { get; set; }

        public bool IsAutoNumber { get; set; }

        public string ScannerField { get; set; }

        public FontStyles CaptionFontStyle { get; set; }

        public int CaptionForeColor { get; set; }

        public int CaptionBackColor { get; set; }

        public int CaptionFontSize { get; set; }

        public string CaptionFontFamily { get; set; }

        public CaptionPlacements CaptionPlacement { get; set; }

        public FontStyles DataFontStyle { get; set; }

        public int DataForeColor { get; set; }

        public int DataBackColor { get; set; }

        public int DataFontSize { get; set; }

        public string DataFontFamily { get; set; }

        public int MaxInputLength { get; set; }

        public int TabIndex { get; set; }

        public bool IsVisible { get; set; }

        public bool IsRequired { get; set; }

        public bool IsReadOnly { get; set; }

        public string DefaultValue { get; set; }

        public AutoUpdateFormula DefaultValueFormula { get; set; }

        public bool SaveFormattedData { get; set; }

        public int FlexGridColumnWidth { get; set; }

        public ColumnFormatting ColumnFormatting { get; set; }

        public BoundingBox BoundingBox { get; set; }

        public bool EnableAutonumberProcessing { get; set; }

        /// <summary>
        /// Falls back to the column name when the caption is null or empty.
        /// </summary>
        public string ColumnDisplayName
        {
            get
            {
                return string.IsNullOrEmpty(Caption) ? ColumnName : Caption;
            }
        }

        public ColumnAttributes(string columnName, AdoDataTypes columnType, string caption)
        {
            ColumnName = columnName;
            ColumnType = columnType;
            Caption = caption;
        }

        public ColumnAttributes()
        {}

        public enum AutoUpdateFormula
        {
            None,	                                // Label: None                          Accepted: Any	Template: Any Value
            RemoveBinaryObject,	                    // Label: Remove image                  Accepted: Binary	Template: Binary object
            SetBooleanValueTrue,	                // Label: Set as True	                Accepted: True/False	Template: True
            SetBooleanValueFalse,	                // Label: Set as False	                Accepted: True/False	Template: False
            ReplaceText,	                        // Label: Replace with the text	        Accepted: Text	        Template: Any replacement text
            AppendText,	                            // Label: Add suffix with the text      Accepted: Text	        Template: Any suffix text
            RemoveText,	                            // Label: Remove text	                Accepted: Text	        Template: N/A
            ReplaceNumber,	                        // Label: Replace with the number	    Accepted: Numbers	    Template: Any replacement number
            IncrementNumber,	                    // Label: Add by the number	            Accepted: Numbers	    Template: Any number to increment
            RemoveNumber,	                        // Label: Remove number	                Accepted: Numbers	    Template: N/A
            SpecificDate,	                        // Label: Use specified date	        Accepted: Date/Time	    Template: Any date
            CurrentDatePlusFixedTime,	            // Label: Set at ..	                    Accepted: Date/Time	    Template: Any time
            CurrentDatePlusDays,	                // Label: Set as current date plus ..	Accepted: Date/Time	    Template: Any number of days
            CurrentTimePlusHours,	                // Label: Set as current time plus ..	Accepted: Date/Time	    Template: Any number of hours
            SpecificValue,	                        // Label: Use specified value	        Accepted: Any	        Template: Any value
            CurrentLocation,	                    // Label: Set as current location	    Accepted: Text	        Template: N/A
            CurrentUser,	                        // Label: Set as current user	        Accepted: Text	        Template: N/A
            RemoveDate,	                            // Label: Remove Date	                Accepted: Date/Time	    Template: N/A
            DecrementNumber,	                    // Label: Decrement Number	            Accepted: Numbers	    Template: N/A
            CurrentDateMinusDays,	                // Label: Set as current date minus ..	Accepted: Date/Time	    Template: Any number of days
            CurrentTimeMinusHours,	                // Label: Set as current time minus ..	Accepted: Date/Time	    Template: Any number of hours
            CurrentDate,                            // Label: Set as current date.          Accepted: Date/Time     Template: N/A
            CurrentDateTime,                        // Label: Set as current date and time. Accepted: Date/Time     Template: N/A
            CurrentTimePlusMinutes,                 // Label: Set as current time plus ..   Accepted: Date/Time     Template: Any number of minutes
            CurrentTimeMinusMinutes,                // Label: Set as current time minus ..  Accepted: Date/Time     Template: Any number of minutes
            Timestamp
        }

        public enum FontStyles
        {
            Normal,
            Bold,
            Italic
        }

        public enum CaptionPlacements
        {
            Left,
            LeftRightJustfied,
            Above,
            Below
        }

        /// <summary>
        /// Copies only the name, type and caption. Every other setting, including the formatting
        /// and the bounding box, is left at its default in the copy.
        /// </summary>
        public ColumnAttributes DeepClone()
        {
            return new ColumnAttributes(ColumnName, ColumnType, Caption);
        }

        public override string XmlTag
        {
            get { return "ColumnAttributes"; }
        }

        /// <summary>
        /// Each value is converted as it is read, so a missing or malformed element either throws
        /// or leaves the default in place. Enum values are read as integers.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ColumnName":
                    ColumnName = reader.GetElementValue();
                    break;
                case "ColumnType":
                    ColumnType = (AdoDataTypes)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "Caption":
                    Caption = reader.GetElementValue();
                    break;
                case "IsAutoNumber":
                    IsAutoNumber = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "DataFontSize":
                    DataFontSize = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "CaptionFontSize":
                    CaptionFontSize = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "CaptionFontFamily":
                    CaptionFontFamily = Convert.ToString(reader.GetElementValue());
                    break;
                case "DataFontFamily":
                    DataFontFamily = Convert.ToString(reader.GetElementValue());
                    break;
                case "ScannerField":
                    ScannerField = reader.GetElementValue();
                    break;
                case "CaptionFontStyle":
                    CaptionFontStyle = (FontStyles)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "CaptionForeColor":
                    CaptionForeColor = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "CaptionBackColor":
                    CaptionBackColor = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "CaptionPlacement":
                    CaptionPlacement = (CaptionPlacements)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "DataFontStyle":
                    DataFontStyle = (FontStyles)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "DataForeColor":
                    DataForeColor = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "DataBackColor":
                    DataBackColor = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "MaxInputLength":
                    MaxInputLength = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "TabIndex":
                    TabIndex = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "IsVisible":
                    IsVisible = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "IsRequired":
                    IsRequired = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "IsReadOnly":
                    IsReadOnly = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "DefaultValue":
                    DefaultValue = reader.GetElementValue();
                    break;
                case "SaveFormattedData":
                    SaveFormattedData = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "FlexGridColumnWidth":
                    FlexGridColumnWidth = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "EnableAutonumberProcessing":
                    EnableAutonumberProcessing = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "ColumnFormatting":
                    // The formatting is created on first use, as the box is below, so saved
                    // formatting loads when none was set before.
                    if (ColumnFormatting == null) ColumnFormatting = new ColumnFormatting();
                    ColumnFormatting.ReadXml(reader);
                    break;
                case "BoundingBox":
                    // The box is created on first use, so a saved box loads even when none was set
                    // before.
                    if (BoundingBox == null) BoundingBox = new BoundingBox {Height = 0, Y = 0, Width = 0, X = 0};
                    BoundingBox.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("ColumnName", ColumnName);
            xmlClassWriter.WriteEnum("ColumnType", ColumnType);
            xmlClassWriter.WriteString("Caption", Caption);
            xmlClassWriter.WriteBool("IsAutoNumber", IsAutoNumber);
            xmlClassWriter.WriteString("ScannerField", ScannerField);
            xmlClassWriter.WriteEnum("CaptionFontStyle", CaptionFontStyle);
            // The colours are written with WriteEnum but read back as Int32, so the written form
            // has to parse as an integer.
            xmlClassWriter.WriteEnum("CaptionForeColor", CaptionForeColor);
            xmlClassWriter.WriteEnum("CaptionBackColor", CaptionBackColor);
            xmlClassWriter.WriteEnum("CaptionPlacement", CaptionPlacement);
            xmlClassWriter.WriteEnum("DataFontStyle", DataFontStyle);
            xmlClassWriter.WriteEnum("DataForeColor", DataForeColor);
            xmlClassWriter.WriteNumber("DataBackColor", DataBackColor);
            xmlClassWriter.WriteNumber("MaxInputLength", MaxInputLength);
            xmlClassWriter.WriteNumber("TabIndex", TabIndex);
            xmlClassWriter.WriteBool("IsVisible", IsVisible);
            xmlClassWriter.WriteBool("IsRequired", IsRequired);
            xmlClassWriter.WriteBool("IsReadOnly", IsReadOnly);
            xmlClassWriter.WriteString("DefaultValue", DefaultValue);
            xmlClassWriter.WriteBool("SaveFormattedData", SaveFormattedData);
            xmlClassWriter.WriteNumber("FlexGridColumnWidth", FlexGridColumnWidth);
            xmlClassWriter.WriteBool("EnableAutonumberProcessing", EnableAutonumberProcessing);
            xmlClassWriter.WriteNumber("DataFontSize", DataFontSize);
            xmlClassWriter.WriteString("DataFontFamily", DataFontFamily);
            xmlClassWriter.WriteNumber("CaptionFontSize", CaptionFontSize);
            xmlClassWriter.WriteString("CaptionFontFamily", CaptionFontFamily);
            xmlClassWriter.WriteClass("ColumnFormatting", ColumnFormatting);
            xmlClassWriter.WriteClass("BoundingBox", BoundingBox);
        }
    }
}
