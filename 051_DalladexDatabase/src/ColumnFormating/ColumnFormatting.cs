/*
 * Groups the format settings of one column: an integer entry type plus optional binary, boolean,
 * date-time, numeric and text sections. Reading sends each element name either to an int
 * conversion or to the matching child object's ReadXml. WriteXml writes the entry type and then
 * each child through WriteClass in a fixed order. Children stay null until their element is read
 * or they are assigned.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;

// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class ColumnFormatting : DalladexBaseClass<ColumnFormatting>
    {
        /// <summary>
        /// DataEntryType is a plain int; nothing here checks its range or ties it to which child
        /// section is filled.
        /// </summary>
        public int DataEntryType { get; set; }

        public BinaryColumnFormat BinaryColumnFormat { get; set; }

        public BooleanColumnFormat BooleanColumnFormat { get; set; }

        public DateTimeColumnFormat DateTimeColumnFormat { get; set; }

        public NumericColumnFormat NumericColumnFormat { get; set; }

        public TextFormatting TextFormatting { get; set; }

        public override string XmlTag => "ColumnFormatting";

        /// <summary>
        /// Each child object is created on first use, so saved settings load into a new instance.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "DataEntryType":
                    DataEntryType = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "BinaryColumnFormat":
                    // A child that is already set is reused, so reading into a configured instance
                    // updates it in place instead of replacing it.
                    if (BinaryColumnFormat == null) BinaryColumnFormat = new BinaryColumnFormat();
                    BinaryColumnFormat.ReadXml(reader);
                    break;

                case "BooleanColumnFormat":
                    if (BooleanColumnFormat == null) BooleanColumnFormat = new BooleanColumnFormat();
                    BooleanColumnFormat.ReadXml(reader);
                    break;

                case "DateTimeColumnFormat":
                    if (DateTimeColumnFormat == null) DateTimeColumnFormat = new DateTimeColumnFormat();
                    DateTimeColumnFormat.ReadXml(reader);
                    break;

                case "NumericColumnFormat":
                    if (NumericColumnFormat == null) NumericColumnFormat = new NumericColumnFormat();
                    NumericColumnFormat.ReadXml(reader);
                    break;

                case "TextFormatting":
                    if (TextFormatting == null) TextFormatting = new TextFormatting();
                    TextFormatting.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // All five children are written whatever DataEntryType holds; how a null child comes
            // out depends on WriteClass.
            xmlClassWriter.WriteNumber("DataEntryType", DataEntryType);
            xmlClassWriter.WriteClass("BinaryColumnFormat", BinaryColumnFormat);
            xmlClassWriter.WriteClass("BooleanColumnFormat", BooleanColumnFormat);
            xmlClassWriter.WriteClass("DateTimeColumnFormat", DateTimeColumnFormat);
            xmlClassWriter.WriteClass("NumericColumnFormat", NumericColumnFormat);
            xmlClassWriter.WriteClass("TextFormatting", TextFormatting);

        }
    }
}
