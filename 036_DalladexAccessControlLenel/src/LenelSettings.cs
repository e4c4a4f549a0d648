/*
 * Groups the connection settings, field mappings and advanced options under one "settings"
 * element. The constructor creates all three parts, so a new instance, such as the one Reset
 * makes, has no null parts. ReadXmlElement chooses the part whose XmlTag equals the current
 * element name. DeepClone copies each part through its own DeepClone.
 */
using Dalladex.AccessControl.Base;
using SyneRa;
using Dalladex.UiLocalization;
using System.Xml;

namespace Dalladex.AccessControl.Lenel
{
  internal class LenelSettings : DalladexBaseClass<LenelSettings>
  {
    public LenelConnectionSettings ConnectionSettings { get; set; }

    public LenelFieldMappings FieldMappings { get; set; }

    public AcsAdvancedOptions AdvancedOptions { get; set; }

    public LenelSettings()
    {
      ConnectionSettings = new LenelConnectionSettings();

      FieldMappings = new LenelFieldMappings();

      AdvancedOptions = new AcsAdvancedOptions();
    }

    #region DalladexBaseClass

    /// <summary>
    /// The same name that DriverManager selects as /settings and /accessmanager/settings.
    /// </summary>
    public override string XmlTag => "settings";

    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteClass(ConnectionSettings.XmlTag, ConnectionSettings);
      xmlClassWriter.WriteClass(FieldMappings.XmlTag, FieldMappings);
      xmlClassWriter.WriteClass(AdvancedOptions.XmlTag, AdvancedOptions);
    }

    /// <summary>
    /// An element that matches no part's tag is ignored.
    /// </summary>
    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
      if (currentElement == ConnectionSettings.XmlTag)
      {
        ConnectionSettings.ReadXml(reader);
      }
      else if (currentElement == FieldMappings.XmlTag)
      {
        FieldMappings.ReadXml(reader);
      }
      else if (currentElement == AdvancedOptions.XmlTag)
      {
        AdvancedOptions.ReadXml(reader);
      }
    }

    /// <summary>
    /// The copy shares no part objects with this instance.
    /// </summary>
    public override LenelSettings DeepClone()
    {
      return new LenelSettings
      {
        ConnectionSettings = ConnectionSettings.DeepClone(),
        FieldMappings = FieldMappings.DeepClone(),
        AdvancedOptions = AdvancedOptions.DeepClone()
      };
    }

    #endregion
  }
}
