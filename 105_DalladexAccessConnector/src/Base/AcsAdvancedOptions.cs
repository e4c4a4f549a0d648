/*
 * Holds two on/off options for an access control system connector, both true by default, and
 * carries them to and from XML under the AdvancedOptions tag. Each flag is written as its own
 * boolean element and read back by matching the element name, and DeepClone gives a separate
 * object with the same two values.
 */
using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.AccessConnector.Base
{
    public class AcsAdvancedOptions : DalladexBaseClass<AcsAdvancedOptions>
    {
        private const string SaveTag = "AdvancedOptions";

        public bool   UpdateUserWhenEditing { get; set; }
        public bool   DeleteOnDeactivate    { get; set; }

        public AcsAdvancedOptions()
        {
            UpdateUserWhenEditing = true;
            DeleteOnDeactivate    = true;
        }

        public override string XmlTag
        {
            get { return SaveTag; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Element names not listed here are ignored, so the matching flag keeps its default or
            // earlier value.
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
            return new AcsAdvancedOptions {DeleteOnDeactivate = DeleteOnDeactivate, UpdateUserWhenEditing = UpdateUserWhenEditing};
        }
    }
}
