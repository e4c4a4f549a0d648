/*
 * Groups the connection settings, field mappings and advanced options under one settings element.
 * It writes each section as a child class element and sends each child read back to the matching
 * object by its XmlTag. The constructor creates all three sections, so none is null after
 * construction, and reads fill those existing objects in place.
 */
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.AccessControl.Amag
{
    internal class AmagSettings : DalladexBaseClass<AmagSettings>
    {
        public AmagConnectionSettings ConnectionSettings { get; private set; }
        public AmagFieldMappings FieldMappings { get; private set; }
        public AcsAdvancedOptions AdvancedOptions { get; set; } 

        public AmagSettings()
        {
            ConnectionSettings = new AmagConnectionSettings();
            FieldMappings = new AmagFieldMappings();
            AdvancedOptions = new AcsAdvancedOptions(); 
        }

        public override string XmlTag
        {
            get { return "settings"; }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            
            xmlClassWriter.WriteClass(ConnectionSettings.XmlTag, ConnectionSettings);
            xmlClassWriter.WriteClass(FieldMappings.XmlTag, FieldMappings);
            xmlClassWriter.WriteClass(AdvancedOptions.XmlTag, AdvancedOptions); 
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Dispatch goes by each section's own XmlTag, and an element that matches none of the
            // three is ignored.
            if (currentElement == ConnectionSettings.XmlTag)
            {
                ConnectionSettings.ReadXml(reader);
                return;
            }
            if (currentElement == FieldMappings.XmlTag)
            {
                FieldMappings.ReadXml(reader);
                return;
            }
            if (currentElement == AdvancedOptions.XmlTag)
            {
                AdvancedOptions.ReadXml(reader);
                return; 
            }
        }

        public override AmagSettings DeepClone()
        {
            // The constructor first builds fresh default sections, and the initializer then
            // replaces them with each section's own DeepClone result. The private setters are
            // reachable here because the initializer runs inside the class.
            var clone = new AmagSettings
            {
                ConnectionSettings = ConnectionSettings.DeepClone(),
                FieldMappings = FieldMappings.DeepClone(), 
                AdvancedOptions = AdvancedOptions.DeepClone()
            };
            return clone;
        }
    }
}
