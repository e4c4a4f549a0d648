/*
 * Serves two roles with one shape. In saved settings, each string names the record column a value
 * comes from. DriverManager fills a second instance with the actual values taken from a record
 * before handing it to the driver. In both roles, the card type and the access code are fixed
 * values copied from settings rather than column names. Each property is read and written as one
 * child of the fieldmappings XML element.
 */
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Amag
{
    internal class AmagFieldMappings : DalladexBaseClass<AmagFieldMappings>
    {
        public AmagCardTypes AmagCardType { get; set; }
        public string AmagAccessCode { get; set; }
        public string CardNumber { get; set; }
        public string EmployeeReference { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string ActivateDate { get; set; }
        public string ExpireDate { get; set; }
        public string Pin { get; set; }

        public override string XmlTag
        {
            get { return "fieldmappings"; }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // The card type is stored under the amaggrouptype element as the enum's name, which
            // ReadXmlElement turns back into a value through
            // DriverManager.ParseAmagCardTypeFromString.
            xmlClassWriter.WriteString("amaggrouptype", AmagCardType.ToString());
            xmlClassWriter.WriteString("amagaccesscode", AmagAccessCode);
            xmlClassWriter.WriteString("cardnumber", CardNumber);
            xmlClassWriter.WriteString("employeereference", EmployeeReference);
            xmlClassWriter.WriteString("firstname", FirstName);
            xmlClassWriter.WriteString("middlename", MiddleName);
            xmlClassWriter.WriteString("lastname", LastName);
            xmlClassWriter.WriteString("activatedate", ActivateDate);
            xmlClassWriter.WriteString("expriredate", ExpireDate);
            xmlClassWriter.WriteString("pin", Pin);
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "amaggrouptype":
                    AmagCardType = DriverManager.ParseAmagCardTypeFromString(reader.ReadString());
                    break;
                // Both amagaccesscode and amagaccesscard load the access code, but WriteXml only
                // ever writes amagaccesscode.
                case "amagaccesscode":
                case "amagaccesscard":
                    AmagAccessCode = reader.ReadString();
                    break;
                case "cardnumber":
                    CardNumber = reader.ReadString();
                    break;
                case "employeereference":
                    EmployeeReference = reader.ReadString();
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
                case "activatedate":
                    ActivateDate = reader.ReadString();
                    break;
                // This element name must match the one WriteXml uses for ExpireDate; otherwise a
                // saved expiry value falls to the default case and is lost on reading.
                case "expriredate":
                    ExpireDate = reader.ReadString();
                    break;
                case "pin":
                    Pin = reader.ReadString();
                    break;
                // Unknown elements are skipped, and the property keeps its current value.
                default:
                    break;
            }
        }
    }
}
