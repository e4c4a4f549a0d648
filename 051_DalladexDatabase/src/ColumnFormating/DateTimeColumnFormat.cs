/*
 * Keeps three integer settings for date and time columns and round-trips them through XML by
 * element name. ReadXmlElement converts each value with Convert.ToInt32, and WriteXml writes the
 * same three names in the order of the properties.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;

// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class DateTimeColumnFormat : DalladexBaseClass<DateTimeColumnFormat>
    {
        #region Properties

        [XmlElement("DateTimeOption")]
        public int DateTimeOption { get; set; }

        [XmlElement("DateFormat")]
        public int DateFormat { get; set; }

        [XmlElement("TimeFormat")]
        public int TimeFormat { get; set; }

        #endregion

        public override string XmlTag => "DateTimeColumnFormat";

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Any other element name is ignored, so DateTimeOption, DateFormat and TimeFormat keep
            // their previous values when their elements are missing.
            switch (currentElement)
            {
                case "DateTimeOption":
                    DateTimeOption = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "DateFormat":
                    DateFormat = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "TimeFormat":
                    // Non-numeric text throws FormatException and a null value gives 0, as in the
                    // two cases above.
                    TimeFormat = Convert.ToInt32(reader.GetElementValue());
                    break;
                
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("DateTimeOption", DateTimeOption);
            xmlClassWriter.WriteNumber("DateFormat", DateFormat);
            xmlClassWriter.WriteNumber("TimeFormat", TimeFormat);
        }
    }
}
