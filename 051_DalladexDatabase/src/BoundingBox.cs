/*
 * Holds a rectangle as X, Y, Width and Height doubles and stores it in XML through the base class.
 * ReadXmlElement handles one child element at a time by name, and WriteXml writes all four values.
 * Both use the invariant culture, so a value such as 12.5 reads back the same under any locale.
 */
using System;
using System.Globalization;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.Database
{
    public class BoundingBox : DalladexBaseClass<BoundingBox>
    {
        [System.Xml.Serialization.XmlElement("X")]
        public double X { get; set; }

        [System.Xml.Serialization.XmlElement("Y")]
        public double Y { get; set; }

        [System.Xml.Serialization.XmlElement("Height")]
        public double Height { get; set; }

        [System.Xml.Serialization.XmlElement("Width")]
        public double Width { get; set; }

        /// <summary>
        /// Names the element that wraps this box's four values in XML.
        /// </summary>
        public override string XmlTag
        {
            get { return "BoundingBox"; }
        }

        /// <summary>
        /// Values are parsed with the invariant culture, matching the format written by WriteXml.
        /// Unknown elements are ignored.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "X":
                    X = Convert.ToDouble(reader.GetElementValue(), CultureInfo.InvariantCulture);
                    break;
                case "Y":
                    Y = Convert.ToDouble(reader.GetElementValue(), CultureInfo.InvariantCulture);
                    break;
                case "Height":
                    Height = Convert.ToDouble(reader.GetElementValue(), CultureInfo.InvariantCulture);
                    break;
                case "Width":
                    Width = Convert.ToDouble(reader.GetElementValue(), CultureInfo.InvariantCulture);
                    break;
            }
        }

        /// <summary>
        /// Writes Width before Height; reading goes by element name, so that order does not affect
        /// loading.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("X", X.ToString(CultureInfo.InvariantCulture));
            xmlClassWriter.WriteString("Y", Y.ToString(CultureInfo.InvariantCulture));
            xmlClassWriter.WriteString("Width", Width.ToString(CultureInfo.InvariantCulture));
            xmlClassWriter.WriteString("Height", Height.ToString(CultureInfo.InvariantCulture));
        }
    }
}
