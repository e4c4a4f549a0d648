/*
 * Extends the inherited login with a website, an organisation code and a partner ID, and carries
 * all of them through XML. A new instance starts with the default URL, and reading XML replaces it
 * only when a Website element is present. Reading picks out the three extra elements by name and
 * hands any other element to the base; writing puts the three extra values after the base's.
 * AreConnectionSettingsConfigured is the completeness test that both the setup and the
 * configuration dialog rely on.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.AmberRoad
{
    /// <summary>
    /// The Amber Road login: the XML integration's address, user name, password, organisation code and partner ID.
    /// </summary>
    public class AmberRoadConnectionSettings : WatchListConnectionSettings
    {
        public AmberRoadConnectionSettings()
        {
            Website = Constants.AmberRoadDefaultUrl;
        }

        public string Website { get; set; }

        public string OrgCode { get; set; }

        public string PartnerID { get; set; }

        /// <summary>
        /// All five values are needed.
        /// </summary>
        public bool AreConnectionSettingsConfigured()
        {
            return !string.IsNullOrEmpty(Website) && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password) &&
                   !string.IsNullOrEmpty(OrgCode) && !string.IsNullOrEmpty(PartnerID);
        }

        /// <summary>
        /// Takes over every value of the settings given.
        /// </summary>
        public void Assign(AmberRoadConnectionSettings connectionSettings)
        {
            // All five values are overwritten, empty or null ones included, so none of the old
            // login remains.
            Website = connectionSettings.Website;
            UserName = connectionSettings.UserName;
            Password = connectionSettings.Password;
            OrgCode = connectionSettings.OrgCode;
            PartnerID = connectionSettings.PartnerID;
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "Website":
                    Website = reader.GetElementValue();
                    break;
                case Constants.AmberRoadFieldOrgCode:
                    OrgCode = reader.GetElementValue();
                    break;
                case Constants.AmberRoadFieldPartnerID:
                    PartnerID = reader.GetElementValue();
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
            // These element names must match the case labels in ReadXmlElement, or a written file
            // will not read back.
            xmlClassWriter.WriteString(Constants.AmberRoadFieldOrgCode, OrgCode);
            xmlClassWriter.WriteString(Constants.AmberRoadFieldPartnerID, PartnerID);
        }
    }
}
