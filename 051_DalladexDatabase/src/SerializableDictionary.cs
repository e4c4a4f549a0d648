/*
 * Writes each pair as an item element holding key and value elements, each filled by an
 * XmlSerializer for its own type, and reads that same shape back into the dictionary. ReadXml
 * expects the reader to be on the wrapping element, while WriteXml writes only the items because
 * the outer serializer writes the wrapper.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dalladex.Database
{
    /// <summary>
    /// A dictionary that XmlSerializer can write and read: one item element per pair, holding its
    /// key and its value, each written by XmlSerializer.
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        private const string ItemTag = "item";
        private const string KeyTag = "key";
        private const string ValueTag = "value";

        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }

        public XmlSchema GetSchema()
        {
            // IXmlSerializable lets GetSchema return null; no schema is offered.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            // Read moves past the start tag, so the empty flag has to be taken first; an empty
            // element such as <dict/> has no end tag to read.
            var isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty)
                return;

            reader.MoveToContent();
            // The loop stops when the reader reaches the wrapper's end tag, which is not an
            // element.
            while (reader.NodeType == XmlNodeType.Element)
            {
                reader.ReadStartElement(ItemTag);
                reader.ReadStartElement(KeyTag);
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement(ValueTag);
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // Add throws on a key that is already present, including keys left from before the
                // read, since the dictionary is not cleared.
                Add(key, value);
                // Skips the whitespace between items so that the loop test sees the next element
                // or the end tag.
                reader.MoveToContent();
            }

            // Reading the wrapper's end tag leaves the reader on the next sibling, where the outer
            // serializer expects it.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            var namespaces = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace keeps the xsi and xsd declarations off
            // every key and value.
            namespaces.Add(string.Empty, string.Empty);

            foreach (var pair in this)
            {
                writer.WriteStartElement(ItemTag);
                writer.WriteStartElement(KeyTag);
                keySerializer.Serialize(writer, pair.Key, namespaces);
                writer.WriteEndElement();
                writer.WriteStartElement(ValueTag);
                valueSerializer.Serialize(writer, pair.Value, namespaces);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
