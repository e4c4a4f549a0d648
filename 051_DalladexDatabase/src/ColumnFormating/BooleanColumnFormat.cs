/*
 * Stores one integer style for boolean columns and round-trips it through XML under the
 * BooleanStyle element. ReadXmlElement ignores every other element name, and non-numeric text
 * makes Convert.ToInt32 throw FormatException while a null value gives 0.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;

// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class BooleanColumnFormat : DalladexBaseClass<BooleanColumnFormat>
    {
        #region Properties

        [XmlElement("BooleanStyle")]
        public int BooleanStyle { get; set; }

        #endregion

        public override string XmlTag => "BooleanColumnFormat";

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "BooleanStyle":
                    BooleanStyle = Convert.ToInt32(reader.GetElementValue());
                    break;

            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("BooleanStyle", BooleanStyle);
        }
    }
}
