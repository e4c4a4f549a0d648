/*
 * Adds the web address to the inherited login and carries it through XML. Reading takes the
 * Website element here and hands every other element to the base; writing puts Website after the
 * base's elements. DeepClone only narrows the type of the base's copy, so the cast holds only if
 * the base creates an instance of this same class.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver
{
    /// <summary>
    /// The DataDiver login: the web API's address, user name and password.
    /// </summary>
    public class DataDiverConnectionSettings : WatchListConnectionSettings
    {
        public string Website { get; set; }

        public new DataDiverConnectionSettings DeepClone()
        {
            return (DataDiverConnectionSettings)base.DeepClone();
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            if (currentElement == "Website")
            {
                Website = reader.GetElementValue();
                // Returning here stops the base from also handling the Website element.
                return;
            }
            base.ReadXmlElement(reader, currentElement);
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            base.WriteXml(xmlClassWriter);
            xmlClassWriter.WriteString("Website", Website);
        }
    }
}
