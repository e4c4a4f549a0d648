namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Xml;

    using SyneRa;
    using SyneRa.Extensions;

    /// <summary>
    /// Summary description for AssureTecScannerSettings.
    /// </summary>
    public class AssureTecScannerSettings : DalladexBaseClass<AssureTecScannerSettings>
    {
        /// <summary>
        /// Also returned as XmlTag, so it names the saved element; renaming it breaks reading
        /// settings saved earlier.
        /// </summary>
        private const string SaveTag = "AssureTecScannerSettings";

        #region Properties

        /// <summary>
        /// Gets or sets the display risk factor data.
        /// </summary>
        /// <value>The display risk factor data.</value>
        public bool DisplayRiskFactorData { get; set; }

        /// <summary>
        /// Gets the XML tag.
        /// </summary>
        /// <value>The XML tag.</value>
        public override string XmlTag
        {
            get
            {
                return SaveTag;
            }
        }

        #endregion

        /// <summary>
        /// Reads the XML element.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="currentElement">The current element.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Unknown element names fall through and are ignored, so the property keeps its
            // current value.
            switch (currentElement)
            {
                case "DisplayRiskFactorData":
                    // Convert.ToBoolean accepts only "True" or "False" in any case and throws on
                    // any other text.
                    DisplayRiskFactorData = Convert.ToBoolean(reader.GetElementValue());
                    break;
            }
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="xmlClassWriter">The XML class writer.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Writes the same element name that ReadXmlElement matches.
            xmlClassWriter.WriteBool("DisplayRiskFactorData", DisplayRiskFactorData);
        }
    }
}
