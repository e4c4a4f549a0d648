/*
 * Holds the server name and login details that Driver.Login reads through DriverManager settings,
 * and saves them to and loads them from XML under the "connectionsettings" tag. The element names
 * written in WriteXml are the same ones ReadXmlElement matches.
 */
using System;
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Lenel
{
    /// <summary>
    /// Server connection settings, stored as XML. The password is encrypted when it is written and
    /// decrypted when it is read.
    /// </summary>
    internal class LenelConnectionSettings : DalladexBaseClass<LenelConnectionSettings>
    {
        public string ServerName { get; set; }

        public bool UseCurrentUsersCredentials { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public LenelConnectionSettings()
        {
            // A fresh settings object connects as the current user until the XML says otherwise.
            UseCurrentUsersCredentials = true;
        }

        public override string XmlTag => "connectionsettings";

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("servername", ServerName);
            // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back when the
            // settings are loaded.
            xmlClassWriter.WriteString("usecurrentuserscredentials", UseCurrentUsersCredentials.ToString());
            xmlClassWriter.WriteString("username", Username);
            xmlClassWriter.WriteString("password", Encryption.EncryptString(Password));
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Element names not listed here are ignored, so the properties they would set keep
            // their current values.
            switch (currentElement)
            {
                case "servername":
                    ServerName = reader.ReadString();
                    break;
                case "usecurrentuserscredentials":
                    UseCurrentUsersCredentials = Convert.ToBoolean(reader.ReadString());
                    break;
                case "username":
                    Username = reader.ReadString();
                    break;
                case "password":
                    Password = Encryption.DecryptString(reader.ReadString());
                    break;
            }
        }
    }
}
