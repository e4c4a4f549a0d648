#region Usings
    using System;
    using System.Xml;
    using SyneRa;
    using SyneRa.Extensions;

    #endregion

namespace Dalladex.AccessConnector.Base
{
    /// <summary>
    /// Class with advanced options
    /// </summary>
    public class AcsAdvancedOptions : DalladexBaseClass<AcsAdvancedOptions>
    {
        private const string SaveTag = "AdvancedOptions";

        /// <summary>
        /// Update the latest account information to end users when in edit mode
        /// </summary>
        /// <value><c>true</c> if update latest account information to end user when edit current user]; otherwise, <c>false</c>.</value>
        public bool UpdateUserWhenEditing { get; set; }
        
        /// <summary>
        /// Deletes the account when subscription plan is deactivated
        /// </summary>
        /// <value><c>true</c> if [delete on deactivate]; otherwise, <c>false</c>.</value>
        public bool DeleteOnDeactivate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AcsAdvancedOptions"/> class.
        /// </summary>
        public AcsAdvancedOptions()
        {
            // Both options start on, so settings saved without these elements load as enabled.
            UpdateUserWhenEditing = true;
            DeleteOnDeactivate = true;
        }

        /// <summary>
        /// Gets the save XML tag.
        /// </summary>
        /// <value>The save XML tag.</value>
        public override string XmlTag
        {
            get { return SaveTag; }
        }

        /// <summary>
        /// Reads the specified element and update the property value.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        /// <param name="currentElement">The current element.</param>
        public override void ReadXmlElement(XmlReader reader, String currentElement)
        {
            // Element names not listed here are ignored, so the matching property keeps its
            // current value, which is the constructor default of true for a fresh instance.
            switch (currentElement)
            {
                case "UpdateUserWhenEditing":
                    // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case
                    // and surrounding white space; any other text throws FormatException and stops
                    // the read.
                    UpdateUserWhenEditing = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "DeleteOnDeactivate":
                    DeleteOnDeactivate = Convert.ToBoolean(reader.GetElementValue());
                    break;
            }
        }

        /// <summary>
        /// Writes the properties to the specified XML.
        /// </summary>
        /// <param name="xmlClassWriter">The XML writer.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // These element names must stay identical to the case labels in ReadXmlElement, or
            // saved values will not load back.
            xmlClassWriter.WriteBool("UpdateUserWhenEditing", UpdateUserWhenEditing);
            xmlClassWriter.WriteBool("DeleteOnDeactivate", DeleteOnDeactivate);
        }

        /// <summary>
        /// Returns a new clone of this instance
        /// </summary>
        /// <returns>A deep clone of this instance</returns>
        public override AcsAdvancedOptions DeepClone()
        {
            // Both members are bool values, so copying them field by field gives an independent
            // clone.
            return new AcsAdvancedOptions
            {
                DeleteOnDeactivate = DeleteOnDeactivate,
                UpdateUserWhenEditing = UpdateUserWhenEditing
            };
        }
    }
}
