using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     Inventory options for Track Info
    /// </summary>
    public class OptionsInventoryControl : DalladexBaseClass<OptionsInventoryControl>
    {
        #region StateProperties

        /// <summary>
        ///     Gets or sets whether should control inventory
        /// </summary>
        public bool ControlInventory { get; set; }

        /// <summary>
        ///     Gets or sets quantity field
        /// </summary>
        public string QuantityField { get; set; }

        /// <summary>
        ///     Gets or sets restock field
        /// </summary>
        public string RestockField { get; set; }

        /// <summary>
        ///     Gets or sets whether should display restock message
        /// </summary>
        public bool DisplayRestockMessage { get; set; }

        /// <summary>
        ///     Gets or sets whether should send email restock message
        /// </summary>
        public bool SendEmailRestockMessage { get; set; }

        #endregion

        /// <summary>
        ///     Gets xml tag
        /// </summary>
        public override string XmlTag => nameof(OptionsInventoryControl);

        #region Implemented Abstract Members of DalladexBaseClass

        /// <summary>
        ///     Read Xml Element
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="currentElement">current element</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // On failure, HandleException decides whether the exception is rethrown or swallowed;
            // when swallowed, the property keeps its previous value.
            try
            {
                switch (currentElement)
                {
                    // The element names come from nameof, so renaming a property also changes the
                    // XML tag it reads, and older files would stop loading that value.
                    case nameof(ControlInventory):
                        // Convert.ToBoolean throws FormatException on text other than "True" or
                        // "False", which sends it to the catch block.
                        ControlInventory = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case nameof(QuantityField):
                        QuantityField = reader.GetElementValue();
                        break;
                    case nameof(RestockField):
                        RestockField = reader.GetElementValue();
                        break;
                    case nameof(DisplayRestockMessage):
                        DisplayRestockMessage = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case nameof(SendEmailRestockMessage):
                        SendEmailRestockMessage = Convert.ToBoolean(reader.GetElementValue());
                        break;
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        ///     Write xml content
        /// </summary>
        /// <param name="xmlClassWriter">
        ///     The xml output file object.
        ///     which has data that is not to be saved in CardSourceConfig.xml
        /// </param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // The tags written here match the nameof cases in ReadXmlElement, so a written block
            // reads back into the same properties.
            xmlClassWriter.WriteBool(nameof(ControlInventory), ControlInventory);
            xmlClassWriter.WriteString(nameof(QuantityField), QuantityField);
            xmlClassWriter.WriteString(nameof(RestockField), RestockField);
            xmlClassWriter.WriteBool(nameof(DisplayRestockMessage), DisplayRestockMessage);
            xmlClassWriter.WriteBool(nameof(SendEmailRestockMessage), SendEmailRestockMessage);
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Performs a deep of current instance
        /// </summary>
        /// <returns>
        ///     Returns a cloned new instance of <c>OptionsInventoryControl</c>
        /// </returns>
        public OptionsInventoryControl DeepClone()
        {
            // All members are bools or strings, so this member-wise copy shares nothing that can
            // be changed with the original.
            return new OptionsInventoryControl
                   {
                       ControlInventory = ControlInventory,
                       QuantityField = QuantityField,
                       RestockField = RestockField,
                       DisplayRestockMessage = DisplayRestockMessage,
                       SendEmailRestockMessage = SendEmailRestockMessage,
                   };
        }

        #endregion
    }
}
