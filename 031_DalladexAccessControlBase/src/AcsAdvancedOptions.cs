/*
 * Holds two on/off options for the access control connector and moves them to and from XML through
 * DalladexBaseClass overrides. WriteXml writes one boolean element per option, ReadXmlElement sets
 * the matching property for each element name, and DeepClone copies both values.
 */
using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.AccessControl.Base
{
    public class AcsAdvancedOptions : DalladexBaseClass<AcsAdvancedOptions>
    {
        private const string SaveTag = "AdvancedOptions";
        public bool UpdateUserWhenEditing { get; set; }
        public bool DeleteOnDeactivate { get; set; }

        /// <summary>
        ///   Constructor.
        /// </summary>
        public AcsAdvancedOptions()
        {
            // Both options are on unless the saved XML turns them off.
            UpdateUserWhenEditing = true;
            DeleteOnDeactivate = true;
        }

        public override string XmlTag
        {
            get { return SaveTag; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Unknown element names are ignored; Convert.ToBoolean accepts "true" or "false" in
            // any letter case and throws on other text.
            switch (currentElement)
            {
                case "UpdateUserWhenEditing":
                    UpdateUserWhenEditing = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "DeleteOnDeactivate":
                    DeleteOnDeactivate = Convert.ToBoolean(reader.GetElementValue());
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("UpdateUserWhenEditing", UpdateUserWhenEditing);
            xmlClassWriter.WriteBool("DeleteOnDeactivate", DeleteOnDeactivate);
        }

        public override AcsAdvancedOptions DeepClone()
        {
            // Copies both flags into a new instance.
            return new AcsAdvancedOptions
            {
                DeleteOnDeactivate = DeleteOnDeactivate,
                UpdateUserWhenEditing = UpdateUserWhenEditing
            };
        }
    }
}
