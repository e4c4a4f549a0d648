/*
 * Wraps one optional DbTextColumnFormat so text settings sit inside a column's formatting. The
 * DbTextColumnFormat element is read through that object's ReadXml and written through WriteClass.
 */
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class TextFormatting : DalladexBaseClass<TextFormatting>
    {
        #region Properties

        [XmlElement("DbTextColumnFormat")]
        public DbTextColumnFormat DbTextColumnFormat { get; set; }

        #endregion

        public override string XmlTag => "ColumnFormatting";

        /// <summary>
        /// DbTextColumnFormat is created on first use.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "DbTextColumnFormat":
                    if (DbTextColumnFormat == null) DbTextColumnFormat = new DbTextColumnFormat();
                    DbTextColumnFormat.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // The element name written here must stay the same as the case label in
            // ReadXmlElement, or saved text settings are skipped on reading.
            xmlClassWriter.WriteClass("DbTextColumnFormat", DbTextColumnFormat);
        }
      
    }
}
