using System.Xml;

namespace SyneRa
{
    /// <summary>
    /// An object that saves itself to XML under its own tag and reads itself back.
    /// </summary>
    public interface IDalladexSerializableObject
    {
        string XmlTag { get; }

        void ReadXml(string xml);

        void ReadXml(XmlReader reader);

        string WriteXml();

        void WriteXml(XmlWriter xmlWriter);
    }
}
