/*
 * Carries one set of eleven string values for a person and badge and serialises them to and from
 * an XML element named "fieldmappings". Driver uses it two ways: as per-command data and, through
 * Settings.FieldMappings, as the column names under which results are reported. WriteXmlNode and
 * ReadXmlNode share the same lowercase child names, and Assign copies all eleven properties, so a
 * new property must be added in all three places.
 */
using System;
using System.IO;
using System.Xml;

namespace Dalladex.LenelConnector
{
    class LenelFieldMappings : Dalladex.AccessConnector.Base.BaseClass<LenelFieldMappings>
    {
        public const string SaveTag = "fieldmappings";

        public string LenelRecordId { get; set; }
        public string LenelAccessLevel { get; set; }
        public string LenelCardType { get; set; }
        public string CardNumber { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SocialSecurityNumber { get; set; }
        public string EnableDate { get; set; }
        public string ExpirationDate { get; set; }
        public string Pin { get; set; }

        public override string GetXmlNodeName()
        {

            return SaveTag;
        }

        /// <summary>
        /// Copies every value from the source, so this instance ends up matching it field for
        /// field.
        /// </summary>
        public override void Assign(LenelFieldMappings mappings)
        {
            LenelRecordId = mappings.LenelRecordId;
            LenelAccessLevel = mappings.LenelAccessLevel;
            LenelCardType = mappings.LenelCardType;
            CardNumber = mappings.CardNumber;
            FirstName = mappings.FirstName;
            MiddleName = mappings.MiddleName;
            LastName = mappings.LastName;
            SocialSecurityNumber = mappings.SocialSecurityNumber;
            EnableDate = mappings.EnableDate;
            ExpirationDate = mappings.ExpirationDate;
            Pin = mappings.Pin;
        }

        /// <summary>
        /// Produces an indented fragment without an XML declaration so it can be embedded in a
        /// larger document. A null property is written as an empty element and reads back as an
        /// empty string; if the writer cannot be created, an empty string is returned.
        /// </summary>
        public override string WriteXmlNode()
        {
            string xml;

            using (StringWriter stringWriter = new StringWriter())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
                {
                    Indent = true,
                    OmitXmlDeclaration = true
                };

                XmlWriter xmlWriter = null;

                try
                {
                    xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings);

                    if (xmlWriter == null)
                        return String.Empty;

                    xmlWriter.WriteStartElement(SaveTag);

                    xmlWriter.WriteElementString("lenelrecordid", LenelRecordId);
                    xmlWriter.WriteElementString("lenelaccesslevel", LenelAccessLevel);
                    xmlWriter.WriteElementString("lenelcardtype", LenelCardType);
                    xmlWriter.WriteElementString("cardnumber", CardNumber);
                    xmlWriter.WriteElementString("firstname", FirstName);
                    xmlWriter.WriteElementString("middlename", MiddleName);
                    xmlWriter.WriteElementString("lastname", LastName);
                    xmlWriter.WriteElementString("socialsecuritynumber", SocialSecurityNumber);
                    xmlWriter.WriteElementString("enabledate", EnableDate);
                    xmlWriter.WriteElementString("expirationdate", ExpirationDate);
                    xmlWriter.WriteElementString("pin", Pin);

                    xmlWriter.WriteEndElement();
                    // Closing flushes the writer, so the text taken from stringWriter next is
                    // complete.
                    xmlWriter.Close();

                    xml = stringWriter.ToString();
                }
                finally
                {
                    if (xmlWriter != null)
                       xmlWriter.Dispose();
                }
            }

            return xml;
        }

        /// <summary>
        /// A null node leaves all values unchanged. Child paths are relative, so the node passed
        /// must be the fieldmappings element itself; a missing child makes SelectSingleNode return
        /// null, and reading its InnerText then throws.
        /// </summary>
        public override void ReadXmlNode(XmlNode xmlNode)
        {
            if (xmlNode == null)
                return;

            LenelRecordId = xmlNode.SelectSingleNode("lenelrecordid").InnerText;
            LenelAccessLevel = xmlNode.SelectSingleNode("lenelaccesslevel").InnerText;
            LenelCardType = xmlNode.SelectSingleNode("lenelcardtype").InnerText;
            CardNumber = xmlNode.SelectSingleNode("cardnumber").InnerText;
            FirstName = xmlNode.SelectSingleNode("firstname").InnerText;
            MiddleName = xmlNode.SelectSingleNode("middlename").InnerText;
            LastName = xmlNode.SelectSingleNode("lastname").InnerText;
            SocialSecurityNumber = xmlNode.SelectSingleNode("socialsecuritynumber").InnerText;
            EnableDate = xmlNode.SelectSingleNode("enabledate").InnerText;
            ExpirationDate = xmlNode.SelectSingleNode("expirationdate").InnerText;
            Pin = xmlNode.SelectSingleNode("pin").InnerText;
        }
    }
}
