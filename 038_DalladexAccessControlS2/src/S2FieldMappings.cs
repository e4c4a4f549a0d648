/*
 * Holds one set of S2 person fields as strings and saves and loads them under the "fieldMappings"
 * tag. It is used in two roles. Inside S2Settings, each field holds the record column name chosen
 * by the user. In DriverManager's transfer copy, each field holds that column's value looked up in
 * the record XML. The exceptions are S2AccessLevel and S2CardFormat, which are copied straight
 * from the settings.
 */
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.S2
{
    internal class S2FieldMappings : DalladexBaseClass<S2FieldMappings>
    {
        #region Properties

        public string S2RecordId { get; set; }
        /// <summary>
        /// In the transfer copy, this property and S2CardFormat hold the configured access level
        /// and card format themselves, not values looked up from the record.
        /// </summary>
        public string S2AccessLevel { get; set; }

        public string S2CardFormat { get; set; }
        public string EncodedCardNumber { get; set; }
        public string CardId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }

        public string ActivationDate { get; set; }

        public string ExpirationDate { get; set; }

        #endregion

        #region Xml Interface

        public override string XmlTag => "fieldMappings";

        /// <summary>
        /// The lowercase element names written here must match the case labels in ReadXmlElement
        /// exactly, or saved values will not load back.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("s2recordid", S2RecordId);
            xmlClassWriter.WriteString("s2accesslevel", S2AccessLevel);
            xmlClassWriter.WriteString("s2cardformat", S2CardFormat);
            xmlClassWriter.WriteString("encodedcardnumber", EncodedCardNumber);
            xmlClassWriter.WriteString("cardid", CardId);
            xmlClassWriter.WriteString("firstname", FirstName);
            xmlClassWriter.WriteString("middlename", MiddleName);
            xmlClassWriter.WriteString("lastname", LastName);
            xmlClassWriter.WriteString("activationdate", ActivationDate);
            xmlClassWriter.WriteString("expirationdate", ExpirationDate);
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Unknown element names are skipped silently. A field whose element is missing keeps
            // its current value, which is null on a new instance.
            switch (currentElement)
            {
                case "s2recordid":
                    S2RecordId = reader.ReadString();
                    break;
                case "s2accesslevel":
                    S2AccessLevel = reader.ReadString();
                    break;
                case "s2cardformat":
                    S2CardFormat = reader.ReadString();
                    break;
                case "encodedcardnumber":
                    EncodedCardNumber = reader.ReadString();
                    break;
                case "cardid":
                    CardId = reader.ReadString();
                    break;
                case "firstname":
                    FirstName = reader.ReadString();
                    break;
                case "middlename":
                    MiddleName = reader.ReadString();
                    break;
                case "lastname":
                    LastName = reader.ReadString();
                    break;
                case "activationdate":
                    ActivationDate = reader.ReadString();
                    break;
                case "expirationdate":
                    ExpirationDate = reader.ReadString();
                    break;
            }
        }
        #endregion
    }
}
