/*
 * Holds how to reach the Amag server and which credentials to use, and round-trips these values
 * through the connectionsettings XML element using the base class's write hook and per-element
 * read hook. The password is passed through Encryption.EncryptString on write and
 * Encryption.DecryptString on read, so the in-memory value and the stored text differ.
 */
using System;
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Amag
{
    internal class AmagConnectionSettings : DalladexBaseClass<AmagConnectionSettings>
    {
        public string ServerName { get; set; }
        public bool UseCurrentUserCredentials { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public AmagConnectionSettings()
        {
            // Defaults to the current user's credentials, so a read that has no
            // usecurrentuserscredentials element leaves this true.
            UseCurrentUserCredentials = true;
        }
        public override string XmlTag
        {
            get { return "connectionsettings"; }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("servername", ServerName);
            xmlClassWriter.WriteString("usecurrentuserscredentials", UseCurrentUserCredentials.ToString());
            xmlClassWriter.WriteString("username", UserName);
            xmlClassWriter.WriteString("password", Encryption.EncryptString(Password));
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "servername":
                    ServerName = reader.ReadString();
                    break;
                case "usecurrentuserscredentials":
                    // Reads back the "True" or "False" text written by bool.ToString;
                    // Convert.ToBoolean ignores case, and any other text throws a FormatException.
                    UseCurrentUserCredentials = Convert.ToBoolean(reader.ReadString());
                    break;
                case "username":
                    UserName = reader.ReadString();
                    break;
                case "password":
                    Password = Encryption.DecryptString(reader.ReadString());
                    break;
                default:
                    return;
            }
        }
    }
}
