// Stands in for XML-RPC.NET's (CookComputing.XmlRpcV2) serialisation helper that writes one value to a stream.
using System.IO;
using System.Text;

namespace CookComputing.XmlRpc
{
    public static class Utils
    {
        /// <summary>
        /// Writes obj as an XML-RPC value document whose root is the element named by name, in the
        /// given encoding. Null struct members are left out when action is Ignore. The stream is
        /// returned positioned after what was written.
        /// </summary>
        public static Stream SerializeToStream(string name, object obj, Encoding encoding, MappingAction action)
        {
            var stream = new MemoryStream();
            var writer = new System.Xml.XmlTextWriter(stream, encoding);
            writer.WriteStartDocument();
            writer.WriteStartElement(name);
            new XmlRpcSerializer { NullMembers = action }.WriteValue(writer, obj);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            return stream;
        }
    }
}
