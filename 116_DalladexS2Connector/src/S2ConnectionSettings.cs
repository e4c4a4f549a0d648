/*
 * Holds the NetBox address, port and login used by the S2 connector, and converts them to and from
 * a connectionsettings XML element. WriteXmlNode writes the four values as child elements, with
 * the password passed through Encryption.EncryptString. ReadXmlNode reads the same element names
 * back and passes the password through Encryption.DecryptString.
 */
using System;
using System.IO;
using System.Xml;
using Dalladex.AccessConnector.Base;
using SyneRa;

namespace Dalladex.S2Connector
{
    internal class S2ConnectionSettings : BaseClass<S2ConnectionSettings>
    {
        private const string SaveTag = "connectionsettings";

        public string IpAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public long Port { get; set; }

        public override string GetXmlNodeName()
        {
            return SaveTag;
        }

        public string GenerateWebAddress()
        {
            // Builds the NetBox API address from the stored values; for example, Port 8080 puts
            // ":8080" between IpAddress and the fixed /goforms/nbapi path.
            return ("http://" + IpAddress + ":" + Port + "/goforms/nbapi");
        }

        public override void Assign(S2ConnectionSettings s2Connectionsettings)
        {
            IpAddress = s2Connectionsettings.IpAddress;
            Username = s2Connectionsettings.Username;
            Password = s2Connectionsettings.Password;
            Port = s2Connectionsettings.Port;
        }

        public override string WriteXmlNode()
        {
            using (var strWriter = new StringWriter())
            {
                var settings = new XmlWriterSettings {Indent = true, OmitXmlDeclaration = true};
                using (var xmlWriter = XmlWriter.Create(strWriter, settings))
                {
                    if (xmlWriter == null)
                    {
                        return string.Empty;
                    }

                    xmlWriter.WriteStartElement(SaveTag);
                    xmlWriter.WriteElementString("ipaddress", IpAddress);
                    xmlWriter.WriteElementString("username", Username);
                    xmlWriter.WriteElementString("password", Encryption.EncryptString(Password));
                    xmlWriter.WriteElementString("port", Port.ToString());
                    xmlWriter.WriteEndElement();
                    // Closing the writer flushes its buffer into strWriter; reading strWriter
                    // before this could return incomplete XML.
                    xmlWriter.Close();
                    return strWriter.ToString();
                }
            }
        }

        public override void ReadXmlNode(XmlNode xmlNode)
        {
            // A null node leaves all four properties as they were.
            if (xmlNode == null)
            {
                return;
            }
            // A missing child element makes SelectSingleNode return null, so InnerText throws; a
            // non-numeric port makes long.Parse throw. The catch then only resets IpAddress to
            // 0.0.0.0. Values read before the failure keep their new values, and the rest keep
            // their old ones.
            try
            {
                IpAddress = xmlNode.SelectSingleNode("ipaddress").InnerText;
                Username = xmlNode.SelectSingleNode("username").InnerText;
                Password = Encryption.DecryptString(xmlNode.SelectSingleNode("password").InnerText);
                Port = long.Parse(xmlNode.SelectSingleNode("port").InnerText);
            }
            catch (Exception)
            {
                IpAddress = "0.0.0.0";
            }
        }
    }
}
