/*
 * Holds the NetBox IP address, port, user name and password, and builds the web service URL from
 * them. Saves and loads these values as child elements of "connectionsettings". The password goes
 * through EncryptString when written and DecryptString when read, so those two calls must stay
 * paired.
 */
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.S2
{
    internal class S2ConnectionSettings : DalladexBaseClass<S2ConnectionSettings>
    {
        public string IpAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public long Port { get; set; }
        public override string XmlTag => "connectionsettings";

        public string GenerateWebAddress()
        {
            return "http://" + IpAddress + ":" + Port + "/goforms/nbapi";
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("ipaddress", IpAddress);
            xmlClassWriter.WriteString("username", Username);
            xmlClassWriter.WriteString("password", Password.EncryptString());
            xmlClassWriter.WriteString("port", Port.ToString());
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ipaddress":
                    IpAddress = reader.ReadString();
                    break;
                case "username":
                    Username = reader.ReadString();
                    break;
                case "password":
                    Password = reader.ReadString().DecryptString();
                    break;
                case "port":
                    // long.Parse throws on empty or non-numeric text such as "" or "80a", and the
                    // exception stops the read.
                    Port = long.Parse(reader.ReadString());
                    break;
            }
        }
    }
}
