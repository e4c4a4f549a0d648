/*
 * Groups the Primion integration's settings: a nested PrimionFieldMappings, two folder path
 * strings and an AcsAdvancedOptions, all handled through the same base-class cloning and XML
 * contract. The constructor creates both nested objects because DeepClone and ReadXmlElement call
 * into them without null checks.
 */
using System.Xml;

using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.AccessControl.Primion
{
    internal class PrimionSettings : DalladexBaseClass<PrimionSettings>
    {
        public PrimionSettings()
        {
            FieldMappings = new PrimionFieldMappings();
            AdvancedOptions = new AcsAdvancedOptions();
        }
        public const string SaveTag = "settings";
        public PrimionFieldMappings FieldMappings { get; set; }
        public string AddImportFileFolder { get; set; }
        public string DeactivateImportFileFolder { get; set; }
        public AcsAdvancedOptions AdvancedOptions { get; set; }
        public override string XmlTag => SaveTag;

        /// <summary>
        /// Nested objects are copied through their own DeepClone so the copy shares no mutable
        /// child with the original; the objects the constructor creates are replaced by the
        /// initializer.
        /// </summary>
        public override PrimionSettings DeepClone()
        {
            return new PrimionSettings
            {
                FieldMappings = FieldMappings.DeepClone(),
                AddImportFileFolder = AddImportFileFolder,
                DeactivateImportFileFolder = DeactivateImportFileFolder,
                AdvancedOptions = AdvancedOptions.DeepClone()
            };
        }
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteClass("FieldMappings", FieldMappings);
            xmlClassWriter.WriteString("AddImportFileFolder", AddImportFileFolder);
            xmlClassWriter.WriteString("DeactivateImportFileFolder", DeactivateImportFileFolder);
            // The element name differs from the property name, and the read case below must use
            // the same string.
            xmlClassWriter.WriteClass("PrimionAdvancedOptions", AdvancedOptions);
        }
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                // Reads into the existing instance instead of assigning a new one, so it depends
                // on FieldMappings not having been set to null.
                case "FieldMappings": FieldMappings.ReadXml(reader); break;
                case "AddImportFileFolder": AddImportFileFolder = reader.ReadString(); break;
                case "DeactivateImportFileFolder": DeactivateImportFileFolder = reader.ReadString(); break;
                case "PrimionAdvancedOptions": AdvancedOptions.ReadXml(reader); break;
            }
        }
    }
}
