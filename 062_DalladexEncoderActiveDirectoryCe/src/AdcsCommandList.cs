/*
 * Stores commands in an untyped ArrayList so that XmlSerializer can treat them as one element. In
 * both directions, the contents pass through XmlArrayListSerializer as an XML string.
 */
using System.Collections;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dalladex.Encoder.CustomSerialization;

namespace Dalladex.Encoder.ActiveDirectoryCertificateServices
{
    public class AdcsCommandList : ArrayList, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The read adds to any items already in the list rather than replacing them.
            this.AddRange(XmlArrayListSerializer.DeserializeArrayList(reader.ReadInnerXml()));
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            string xmlString = XmlArrayListSerializer.SerializeArrayList(this);
            writer.WriteRaw(xmlString);
        }
    }
}
