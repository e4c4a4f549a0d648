using System.Collections;
using System.Xml;
using Dalladex.Encoder.CustomSerialization;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Dalladex.Encoder.SmartCommand
{
    /// <summary>
	/// We need to create a custom version of the array list so that we can serialize and deserialize
	/// the contents in XML format
	/// </summary>
    public class SmartCommandList : ArrayList, IXmlSerializable
	{
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// ReadInnerXml takes in the whole element content and moves the reader past it. Items
			// are appended after whatever the list already holds.
			AddRange(XmlArrayListSerializer.DeserializeArrayList(reader.ReadInnerXml()));
		}

		public void WriteXml(XmlWriter writer)
		{
            var xmlString = XmlArrayListSerializer.SerializeArrayList(this);
			// WriteRaw writes the serialized text unescaped, so it must already be well-formed
			// XML.
			writer.WriteRaw(xmlString);
		}
	}
}
