/*
 * A set of string fields used in two roles. Inside LenelSettings each field holds the name of a
 * record column. In DriverManager the same fields hold the values read from those columns, ready
 * to send. WriteXml writes every field under its own lowercase element name, and ReadXmlElement
 * maps those names back. An element is read back only if both methods spell its name the same way.
 */
using SyneRa;
using System.Xml;

namespace Dalladex.AccessControl.Lenel
{
  internal class LenelFieldMappings : DalladexBaseClass<LenelFieldMappings>
  {
    public string LenelRecordId { get; set; }

    public string LenelAccessLevel { get; set; }

    /// <summary>
    /// DriverManager copies no record value into this field, so in the transfer data built by
    /// ExecuteCommand it stays null.
    /// </summary>
    public string LenelCardType { get; set; }

    public string CardNumber { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }

    public string LastName { get; set; }

    public string SocialSecurityNumber { get; set; }

    public string EnableDate { get; set; }

    public string ExpirationDate { get; set; }

    public string Pin { get; set; }

    #region DalladexBaseClass

    /// <summary>
    /// Matches the tag LenelSettings compares against when dispatching child elements.
    /// </summary>
    public override string XmlTag => "fieldmappings";

    /// <summary>
    /// Writes all eleven fields in a fixed order; the reader matches by name, so the order is not
    /// needed for reading.
    /// </summary>
    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteString("lenelrecordid", LenelRecordId);
      xmlClassWriter.WriteString("lenelaccesslevel", LenelAccessLevel);
      xmlClassWriter.WriteString("lenelcardtype", LenelCardType);
      xmlClassWriter.WriteString("cardnumber", CardNumber);
      xmlClassWriter.WriteString("firstname", FirstName);
      xmlClassWriter.WriteString("middlename", MiddleName);
      xmlClassWriter.WriteString("lastname", LastName);
      xmlClassWriter.WriteString("socialsecuritynumber", SocialSecurityNumber);
      xmlClassWriter.WriteString("enabledate", EnableDate);
      xmlClassWriter.WriteString("expirationdate", ExpirationDate);
      xmlClassWriter.WriteString("pin", Pin);
    }

    /// <summary>
    /// Each matching element sets one field from its text content; an element name not listed here
    /// sets nothing.
    /// </summary>
    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
      switch (currentElement)
      {
        case "lenelrecordid":
          LenelRecordId = reader.ReadString();
          break;

        case "lenelaccesslevel":
          LenelAccessLevel = reader.ReadString();
          break;

        case "lenelcardtype":
          LenelCardType = reader.ReadString();
          break;

        case "cardnumber":
          CardNumber = reader.ReadString();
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

        case "socialsecuritynumber":
          SocialSecurityNumber = reader.ReadString();
          break;

        case "enabledate":
          EnableDate = reader.ReadString();
          break;

        case "expirationdate":
          ExpirationDate = reader.ReadString();
          break;

        case "pin":
          Pin = reader.ReadString();
          break;
      }
    }

    #endregion

  }
}
