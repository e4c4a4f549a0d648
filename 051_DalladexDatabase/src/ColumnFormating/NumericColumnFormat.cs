/*
 * Keeps the number of decimal places for numeric columns and round-trips it through XML under the
 * NumDecimalPlaces element. Any other element name passed to ReadXmlElement is ignored.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;

// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class NumericColumnFormat : DalladexBaseClass<NumericColumnFormat>
    {
        #region Properties

        [XmlElement("NumDecimalPlaces")]
        public int NumDecimalPlaces { get; set; }

        #endregion

        public override string XmlTag => "NumericColumnFormat";

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "NumDecimalPlaces":
                    // Non-numeric text throws FormatException and a null value gives 0 decimal
                    // places.
                    NumDecimalPlaces = Convert.ToInt32(reader.GetElementValue());
                    break;

            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("NumDecimalPlaces", NumDecimalPlaces);
        }
    }
}
