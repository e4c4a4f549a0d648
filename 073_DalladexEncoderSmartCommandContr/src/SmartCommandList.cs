/*
 * Holds smart commands in an ArrayList that serializes itself to XML. Writing emits
 * XmlArrayListSerializer's text raw, and reading hands the element's inner XML back to that
 * serializer.
 */
using System.Xml.Serialization;
using Dalladex.Encoder.CustomSerialization;
using System.Xml.Schema;
using System.Xml;

namespace Dalladex.Encoder.SmartCommandControls
{
    public class SmartCommandList : System.Collections.ArrayList, IXmlSerializable
    {
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Deserialized items are appended, so entries already in the list stay.
            AddRange(XmlArrayListSerializer.DeserializeArrayList(reader.ReadInnerXml()));
        }

        public void WriteXml(XmlWriter writer)
        {
            string commands = XmlArrayListSerializer.SerializeArrayList(this);
            // WriteRaw inserts the text unescaped, so it must already be well-formed XML for
            // ReadXml to read back.
            writer.WriteRaw(commands);
        }

        #endregion
    }
}
