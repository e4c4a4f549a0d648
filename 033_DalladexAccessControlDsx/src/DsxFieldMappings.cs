/*
 * Holds a set of text, flag and number settings and converts them to and from XML under the
 * fieldmappings tag. WriteXml writes every property as a string element. ReadXmlElement receives
 * one element name at a time and sets the matching property, so the order of elements does not
 * matter when reading. For a value to survive a write followed by a read, both methods must use
 * exactly the same element name, including the mixed-case imageFilePath and imageType.
 */
using System;
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Dsx
{
  class DsxFieldMappings : DalladexBaseClass<DsxFieldMappings>
  {
    public string UniqueId { get; set; }
    public string DsxUniqueIdUdf { get; set; }
    public string DsxLocation { get; set; }
    public string DsxAccessLevel { get; set; }        public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Company { get; set; }
    public bool IsVisitor { get; set; }
    public string CardCode { get; set; }
    public string CardNumber { get; set; }
    public string StartDate { get; set; }
    public string EndDate { get; set; }
    public string Pin { get; set; }
    public string ImageFilePath { get; set; }
    public int ImageType { get; set; }

    public override string XmlTag { get { return "fieldmappings"; } }

    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteString("uniqueid", UniqueId);
      xmlClassWriter.WriteString("dsxuniqueidudf", DsxUniqueIdUdf);
      xmlClassWriter.WriteString("dsxlocation", DsxLocation);
      xmlClassWriter.WriteString("dsxaccesslevel", DsxAccessLevel); xmlClassWriter.WriteString("cardcode", CardCode);
      xmlClassWriter.WriteString("cardnumber", CardNumber);
      xmlClassWriter.WriteString("firstname", FirstName);
      xmlClassWriter.WriteString("lastname", LastName);
      xmlClassWriter.WriteString("company", Company);
      // bool.ToString writes "True" or "False", and Convert.ToBoolean reads either back regardless
      // of case.
      xmlClassWriter.WriteString("isvisitor", IsVisitor.ToString());
      xmlClassWriter.WriteString("startdate", StartDate);
      xmlClassWriter.WriteString("enddate", EndDate);
      xmlClassWriter.WriteString("pin", Pin);
      xmlClassWriter.WriteString("imageFilePath", ImageFilePath);
      xmlClassWriter.WriteString("imageType", ImageType.ToString());
    }
    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
      switch (currentElement)
      {
        case "uniqueid":
          UniqueId = reader.ReadString();
          break;
        case "dsxuniqueidudf":
          DsxUniqueIdUdf = reader.ReadString();
          break;
        case "dsxlocation":
          DsxLocation = reader.ReadString();
          break;
        case "dsxaccesslevel":
          DsxAccessLevel = reader.ReadString();
          break;
        case "cardcode":
          CardCode = reader.ReadString();
          break;
        case "cardnumber":
          CardNumber = reader.ReadString();
          break;
        case "firstname":
          FirstName = reader.ReadString();
          break;
        case "lastname":
          LastName = reader.ReadString();
          break;
        case "company":
          Company = reader.ReadString();
          break;
        case "isvisitor":
          // Convert.ToBoolean throws FormatException for any other text, including the empty
          // string that an empty element yields.
          IsVisitor = Convert.ToBoolean(reader.ReadString());
          break;
        case "startdate":
          StartDate = reader.ReadString();
          break;
        case "enddate":
          EndDate = reader.ReadString();
          break;
        case "pin":
          Pin = reader.ReadString();
          break;
        case "imageFilePath":
          ImageFilePath = reader.ReadString();
          break;
        case "imageType":
          // A written value such as 2 is stored as "2" and read back as 2. Non-numeric or empty
          // text makes Convert.ToInt32 throw FormatException.
          ImageType = Convert.ToInt32(reader.ReadString());
          break;
        // Unknown element names are ignored, and the matching property keeps its current value:
        // null for strings, false for IsVisitor and 0 for ImageType.
        default:
          break;
      }
    }
  }
}
