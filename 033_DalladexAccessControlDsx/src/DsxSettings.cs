/*
 * Groups the field mappings, an import folder path and an advanced options object, and writes them
 * as nested XML under the settings tag. The constructor creates both nested objects before any of
 * WriteXml, ReadXmlElement or DeepClone uses them.
 */
using System.Xml;
using SyneRa;
using Dalladex.AccessControl.Base;

namespace Dalladex.AccessControl.Dsx
{
  internal class DsxSettings : DalladexBaseClass<DsxSettings>
  {
    public override string XmlTag { get { return "settings"; } }

    public DsxFieldMappings FieldMappings { get; private set; }

    public string ImportFileFolder { get; set; }
    public AcsAdvancedOptions AdvancedOptions { get; set; }

    public DsxSettings()
    {
      FieldMappings = new DsxFieldMappings();
      AdvancedOptions = new AcsAdvancedOptions();
    }

    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteClass(FieldMappings.XmlTag, FieldMappings);
      xmlClassWriter.WriteString("importfilefolder", ImportFileFolder);
      xmlClassWriter.WriteClass(AdvancedOptions.XmlTag, AdvancedOptions);
    }

    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
      // The element name is matched against each nested object's own XmlTag, so changing that tag
      // changes what this method accepts. Names that match nothing have no effect.
      if (currentElement == FieldMappings.XmlTag)
      {
        FieldMappings.ReadXml(reader);
      }
      else if (currentElement == "importfilefolder")
      {
        ImportFileFolder = reader.ReadString();
      }
      else if (currentElement == AdvancedOptions.XmlTag)
      {
        AdvancedOptions.ReadXml(reader);
      }
    }
    public override DsxSettings DeepClone()
    {
      // The object initializer runs after the constructor and replaces its new nested objects with
      // clones, so the copy shares no nested object with the original.
      return new DsxSettings()
      {
        ImportFileFolder = ImportFileFolder,
        FieldMappings = FieldMappings.DeepClone(),
        AdvancedOptions = AdvancedOptions.DeepClone()
      };
    }
  }
}
