/*
 * Keeps the Kantech server address, port, user name, password and secure-mode flag, and reads and
 * writes each as an XML element named after its property under the tag KantechConnectionSettings.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.KantechConnector
{
    public class KantechConnectionSettings : DalladexBaseClass<KantechConnectionSettings>
    {
        public string Server { get; set; }
        public string Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool UseSecureMode { get; set; }

        public override string XmlTag
        {
            get { return "KantechConnectionSettings"; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // An element not listed here passes through the switch with no effect, and its
            // property keeps its current value.
            switch (currentElement)
            {
                case "Server":
                    Server = reader.ReadString();
                    break;
                case "Port":
                    // Port is kept as text; nothing here checks that it is a number.
                    Port = reader.ReadString();
                    break;
                case "Username":
                    Username = reader.ReadString();
                    break;
                case "Password":
                    // After reading, Password holds the decrypted text in memory; WriteXml
                    // encrypts it again, so a read followed by a write keeps the stored value
                    // encrypted.
                    Password = Encryption.DecryptString(reader.ReadString());
                    break;
                case "UseSecureMode":
                    UseSecureMode = reader.ReadBool(true);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("Server", Server);
            xmlClassWriter.WriteString("Port", Port);
            xmlClassWriter.WriteString("Username", Username);
            // The password is written encrypted; a plain one from an older file still reads as it is.
            xmlClassWriter.WriteString("Password", Encryption.EncryptString(Password));
            xmlClassWriter.WriteBool("UseSecureMode", UseSecureMode);
        }
    }
}
