using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.FirstAdvantage
{
    /// <summary>
    /// The First Advantage login: the gateway's website, user name, password and the package to search.
    /// </summary>
    public class FirstAdvantageConnectionSettings : WatchListConnectionSettings
    {
        public FirstAdvantageConnectionSettings()
        {
            Website = Constants.FirstAdvantageDefaultUrl;
        }

        /// <summary>
        /// The gateway's address without its page, e.g. https://www.safevolunteers.com
        /// </summary>
        public string Website { get; set; }

        public string PackageId { get; set; }

        /// <summary>
        /// Website, user name and password are needed; the package is optional.
        /// </summary>
        public bool AreConnectionSettingsConfigured()
        {
            return !string.IsNullOrEmpty(Website) && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password);
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "Website":
                    Website = reader.GetElementValue();
                    break;
                case "PackageId":
                    PackageId = reader.GetElementValue();
                    break;
                default:
                    base.ReadXmlElement(reader, currentElement);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            base.WriteXml(xmlClassWriter);
            xmlClassWriter.WriteString("Website", Website);
            xmlClassWriter.WriteString("PackageId", PackageId);
        }
    }
}
