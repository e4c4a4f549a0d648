using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     TrackInfo options for record lookup.
    /// </summary>
    public class OptionsPgRecordLookup : DalladexBaseClass<OptionsPgRecordLookup>
    {
        #region Properties

        /// <summary>
        ///     Gets or sets value indicating whether allow Card Activation.
        /// </summary>
        public bool AllowCardActivation { get; set; }

        /// <summary>
        ///     Gets or sets value indicating whether allow Card Deactivation.
        /// </summary>
        public bool AllowCardDeactivation { get; set; }

        #endregion

        #region State property (overrided)

        /// <summary>
        ///     Gets xml tag
        /// </summary>
        public override string XmlTag => "OptionsPGRecordLookup";

        #endregion

        #region Overrided Methods

        /// <summary>
        ///     Read Xml Element
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="currentElement">current element</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Exceptions are handled and never rethrown, so a malformed flag just keeps its prior
            // value.
            try
            {
                switch (currentElement)
                {
                    case "AllowCardActivation":
                        // Values other than "True" or "False" throw here and are swallowed by the
                        // catch below.
                        AllowCardActivation = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "AllowCardDeactivation":
                        AllowCardDeactivation = Convert.ToBoolean(reader.GetElementValue());
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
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
            // The tag names match the cases in ReadXmlElement, so writing and then reading gives
            // back the same settings.
            xmlClassWriter.WriteBool("AllowCardActivation", AllowCardActivation);
            xmlClassWriter.WriteBool("AllowCardDeactivation", AllowCardDeactivation);
        }

        #endregion
    }
}
