/*
 * Holds the MK Denial web service address beside the user name and password of the base settings,
 * and adds Website to their XML reading and writing.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.MKDenial
{
    /// <summary>
    /// The MK Denial login: the web service's address, user name and password.
    /// </summary>
    public class MkDenialConnectionSettings : WatchListConnectionSettings
    {
        public string Website { get; set; }

        public bool AreConnectionSettingsConfigured()
        {
            // Only emptiness is checked, so a value made of spaces counts as entered.
            return !string.IsNullOrEmpty(Website) && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password);
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            if (currentElement == "Website")
            {
                Website = reader.GetElementValue();
                // Returning keeps the base from seeing this element; every other element goes to
                // the base.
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
