/*
 * Holds a user name and password for a watch list service and reads and writes them as XML
 * elements. The password is encrypted when written and decrypted when read.
 */
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.WatchListManager.Utilities
{
    /// <summary>
    /// A common class that stores the login settings for a driver.
    /// </summary>
    public abstract class WatchListConnectionSettings : DalladexBaseClass<WatchListConnectionSettings>
    {
        #region Constants

        /// <summary>
        /// XmlTag returns this text, and WatchListSetup matches the same text as a literal when
        /// reading, so the two must stay equal.
        /// </summary>
        public const string DefaultXmlTagText = "ConnectionSettings";

        #endregion Constants

        public override string XmlTag
        {
            get { return DefaultXmlTagText; }
        }

        /// <summary>
        /// Login name for the service
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password for the service
        /// </summary>
        public string Password { get; set; }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "UserName":
                    UserName = reader.GetElementValue();
                    break;
                case "Password":
                    // The value is decrypted as it is read, so Password holds plain text in memory
                    // while the XML holds only the encrypted form.
                    Password = Encryption.DecryptString(reader.GetElementValue());
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("UserName", UserName);
            xmlClassWriter.WriteString("Password", Encryption.EncryptString(Password));
        }
    }
}
