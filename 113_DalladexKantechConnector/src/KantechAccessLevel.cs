/*
 * Holds one Kantech access level and writes it in two forms. The settings form is read and written
 * element by element through the DalladexBaseClass hooks under the tag KantechAccessLevel. The
 * other is the CardAccessLevel fragment that BuildXml produces. The two forms spell the identifier
 * elements differently (GatewaySiteId against GatewaySiteID), and only the settings form carries
 * Description.
 */
using System.IO;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.KantechConnector
{
    public class KantechAccessLevel : DalladexBaseClass<KantechAccessLevel>
    {
        public string GatewaySiteId { get; set; }
        public string AccessLevelId { get; set; }
        public string Session { get; set; }
        public string Description { get; set; }

        public string BuildXml()
        {
            string cardAccessLevelXml;

            using (var stringWriter = new StringWriter())
            {
                var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                // OmitXmlDeclaration keeps the result a bare element, so it can be placed inside a
                // larger document.
                using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
                {
                    writer.WriteStartElement("CardAccessLevel");
                    writer.WriteElementString("GatewaySiteID", GatewaySiteId);
                    writer.WriteElementString("AccessLevelID", AccessLevelId);
                    // A null value gives an empty CardSecondaryAccessLevels element; ID and State
                    // are fixed text, not taken from any property.
                    writer.WriteElementString("CardSecondaryAccessLevels", null);
                    writer.WriteElementString("Session", Session);
                    writer.WriteElementString("ID", "-1");
                    writer.WriteElementString("State", "Added");
                    writer.WriteEndElement();
                    // Closing flushes the buffered writer; reading stringWriter before this could
                    // return an incomplete element.
                    writer.Close();

                    cardAccessLevelXml = stringWriter.ToString();
                }
            }

            return cardAccessLevelXml;
        }

        public override string XmlTag
        {
            get { return "KantechAccessLevel"; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "GatewaySiteId":
                    // The two identifiers are read through the ReadString overload given "0";
                    // Session and Description use the plain one.
                    GatewaySiteId = reader.ReadString("0");
                    break;
                case "AccessLevelId":
                    AccessLevelId = reader.ReadString("0");
                    break;
                case "Session":
                    Session = reader.ReadString();
                    break;
                case "Description":
                    Description = reader.ReadString();
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("GatewaySiteId", GatewaySiteId);
            xmlClassWriter.WriteString("AccessLevelId", AccessLevelId);
            xmlClassWriter.WriteString("Session", Session);
            xmlClassWriter.WriteString("Description", Description);
        }
    }
}
