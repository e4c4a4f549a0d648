/*
 * Stores twenty-four named string values for the Primion access-control integration and passes
 * them through the DalladexBaseClass cloning and XML persistence contract. DeepClone, WriteXml and
 * ReadXmlElement each list the same properties by hand. The element names that WriteXml writes are
 * exactly the keys that ReadXmlElement switches on. PrimionSettings owns one instance: it creates
 * it in its constructor, copies it with its own DeepClone, and writes and reads it under a
 * FieldMappings element.
 */
using System.Xml;

using SyneRa;

namespace Dalladex.AccessControl.Primion
{
    /// <summary>
    /// The generic argument is the class itself, which lets the overridden DeepClone return
    /// PrimionFieldMappings rather than a base type.
    /// </summary>
    internal class PrimionFieldMappings : DalladexBaseClass<PrimionFieldMappings>
    {
        /// <summary>
        /// Returned by XmlTag; because it is a constant, it can be read without an instance.
        /// </summary>
        public const string SaveTag = "fieldMappings";
        /// <summary>
        /// Every property is a plain auto-property with no validation, so a value that is never set
        /// and never read from XML stays null.
        /// </summary>
        public string RfidCode { get; set; }
        public string EndDate { get; set; }
        public string AccessType { get; set; }
        /// <summary>
        /// AddInfoField1 to 10 and DeactivateInfoField1 to 10 are separate numbered properties, not
        /// a collection, so adding an eleventh means also changing DeepClone, WriteXml and
        /// ReadXmlElement.
        /// </summary>
        public string AddInfoField1 { get; set; }
        public string AddInfoField2 { get; set; }
        public string AddInfoField3 { get; set; }
        public string AddInfoField4 { get; set; }
        public string AddInfoField5 { get; set; }
        public string AddInfoField6 { get; set; }
        public string AddInfoField7 { get; set; }
        public string AddInfoField8 { get; set; }
        public string AddInfoField9 { get; set; }
        public string AddInfoField10 { get; set; }
        public string DeactivateInfoField1 { get; set; }
        public string DeactivateInfoField2 { get; set; }
        public string DeactivateInfoField3 { get; set; }
        public string DeactivateInfoField4 { get; set; }
        public string DeactivateInfoField5 { get; set; }
        public string DeactivateInfoField6 { get; set; }
        public string DeactivateInfoField7 { get; set; }
        public string DeactivateInfoField8 { get; set; }
        public string DeactivateInfoField9 { get; set; }
        public string DeactivateInfoField10 { get; set; }
        /// <summary>
        /// ReferenceCode is declared last but is copied, written and read first; its position in
        /// the declarations has no effect on the XML order.
        /// </summary>
        public string ReferenceCode { get; set; }
        public override string XmlTag => SaveTag;

        /// <summary>
        /// Strings are immutable, so copying the references gives a clone that later changes to
        /// this instance cannot affect. A new property left out of this initializer is silently
        /// null in every clone.
        /// </summary>
        public override PrimionFieldMappings DeepClone()
        {
            return new PrimionFieldMappings
            {
                ReferenceCode = ReferenceCode,
                RfidCode = RfidCode,
                EndDate = EndDate,
                AccessType = AccessType,
                AddInfoField1 = AddInfoField1,
                AddInfoField2 = AddInfoField2,
                AddInfoField3 = AddInfoField3,
                AddInfoField4 = AddInfoField4,
                AddInfoField5 = AddInfoField5,
                AddInfoField6 = AddInfoField6,
                AddInfoField7 = AddInfoField7,
                AddInfoField8 = AddInfoField8,
                AddInfoField9 = AddInfoField9,
                AddInfoField10 = AddInfoField10,
                DeactivateInfoField1 = DeactivateInfoField1,
                DeactivateInfoField2 = DeactivateInfoField2,
                DeactivateInfoField3 = DeactivateInfoField3,
                DeactivateInfoField4 = DeactivateInfoField4,
                DeactivateInfoField5 = DeactivateInfoField5,
                DeactivateInfoField6 = DeactivateInfoField6,
                DeactivateInfoField7 = DeactivateInfoField7,
                DeactivateInfoField8 = DeactivateInfoField8,
                DeactivateInfoField9 = DeactivateInfoField9,
                DeactivateInfoField10 = DeactivateInfoField10,
            };
        }
        /// <summary>
        /// Writes one child element per property, named exactly as the property. These names are
        /// the stored format, so renaming one here without changing the matching case in
        /// ReadXmlElement loses that value on the next load.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("ReferenceCode", ReferenceCode);
            xmlClassWriter.WriteString("RfidCode", RfidCode);
            xmlClassWriter.WriteString("EndDate", EndDate);
            xmlClassWriter.WriteString("AccessType", AccessType);
            xmlClassWriter.WriteString("AddInfoField1", AddInfoField1);
            xmlClassWriter.WriteString("AddInfoField2", AddInfoField2);
            xmlClassWriter.WriteString("AddInfoField3", AddInfoField3);
            xmlClassWriter.WriteString("AddInfoField4", AddInfoField4);
            xmlClassWriter.WriteString("AddInfoField5", AddInfoField5);
            xmlClassWriter.WriteString("AddInfoField6", AddInfoField6);
            xmlClassWriter.WriteString("AddInfoField7", AddInfoField7);
            xmlClassWriter.WriteString("AddInfoField8", AddInfoField8);
            xmlClassWriter.WriteString("AddInfoField9", AddInfoField9);
            xmlClassWriter.WriteString("AddInfoField10", AddInfoField10);
            xmlClassWriter.WriteString("DeactivateInfoField1", DeactivateInfoField1);
            xmlClassWriter.WriteString("DeactivateInfoField2", DeactivateInfoField2);
            xmlClassWriter.WriteString("DeactivateInfoField3", DeactivateInfoField3);
            xmlClassWriter.WriteString("DeactivateInfoField4", DeactivateInfoField4);
            xmlClassWriter.WriteString("DeactivateInfoField5", DeactivateInfoField5);
            xmlClassWriter.WriteString("DeactivateInfoField6", DeactivateInfoField6);
            xmlClassWriter.WriteString("DeactivateInfoField7", DeactivateInfoField7);
            xmlClassWriter.WriteString("DeactivateInfoField8", DeactivateInfoField8);
            xmlClassWriter.WriteString("DeactivateInfoField9", DeactivateInfoField9);
            xmlClassWriter.WriteString("DeactivateInfoField10", DeactivateInfoField10);
        }
        /// <summary>
        /// Called once per child element name. Matching is by name, so element order in the XML
        /// does not matter, and C# string switches compare case-sensitively, so "rfidcode" would
        /// not match RfidCode.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // There is no default branch, so unknown names, such as ones left by a renamed
            // property, are ignored here and leave every property as it was.
            switch (currentElement)
            {
                // ReadString returns the element's text content, so an empty element yields an
                // empty string rather than null.
                case "ReferenceCode": ReferenceCode = reader.ReadString(); break;
                case "RfidCode": RfidCode = reader.ReadString(); break;
                case "EndDate": EndDate = reader.ReadString(); break;
                case "AccessType": AccessType = reader.ReadString(); break;
                case "AddInfoField1": AddInfoField1 = reader.ReadString(); break;
                case "AddInfoField2": AddInfoField2 = reader.ReadString(); break;
                case "AddInfoField3": AddInfoField3 = reader.ReadString(); break;
                case "AddInfoField4": AddInfoField4 = reader.ReadString(); break;
                case "AddInfoField5": AddInfoField5 = reader.ReadString(); break;
                case "AddInfoField6": AddInfoField6 = reader.ReadString(); break;
                case "AddInfoField7": AddInfoField7 = reader.ReadString(); break;
                case "AddInfoField8": AddInfoField8 = reader.ReadString(); break;
                case "AddInfoField9": AddInfoField9 = reader.ReadString(); break;
                case "AddInfoField10": AddInfoField10 = reader.ReadString(); break;
                case "DeactivateInfoField1": DeactivateInfoField1 = reader.ReadString(); break;
                case "DeactivateInfoField2": DeactivateInfoField2 = reader.ReadString(); break;
                case "DeactivateInfoField3": DeactivateInfoField3 = reader.ReadString(); break;
                case "DeactivateInfoField4": DeactivateInfoField4 = reader.ReadString(); break;
                case "DeactivateInfoField5": DeactivateInfoField5 = reader.ReadString(); break;
                case "DeactivateInfoField6": DeactivateInfoField6 = reader.ReadString(); break;
                case "DeactivateInfoField7": DeactivateInfoField7 = reader.ReadString(); break;
                case "DeactivateInfoField8": DeactivateInfoField8 = reader.ReadString(); break;
                case "DeactivateInfoField9": DeactivateInfoField9 = reader.ReadString(); break;
                case "DeactivateInfoField10": DeactivateInfoField10 = reader.ReadString(); break;
            }
        }
    }
}
