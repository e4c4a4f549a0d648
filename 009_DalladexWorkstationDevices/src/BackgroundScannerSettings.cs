/*
 * Holds the settings for a scanner that listens on a serial port: two flags plus a
 * CommPortSettings object, saved to and loaded from XML through the DalladexBaseClass overrides.
 * This object owns its port settings. The constructor creates them, and the setter stores either a
 * deep copy or a fresh default. XML reading fills the existing instance in place instead of
 * swapping in a new one.
 */
namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Xml;

    using SyneRa;
    using SyneRa.Extensions;
    using Dalladex.ComPort;

    public class BackgroundScannerSettings: DalladexBaseClass<BackgroundScannerSettings>
    {
        #region Data Members

        private CommPortSettings _comPortSettings;

        #endregion

        #region Properties

        public bool ConvertDataFromHex { get; set; }

        public bool ListenToComPort { get; set; }

        public CommPortSettings PortSettings
        {
            get
            {
                return _comPortSettings;
            }

            set
            {
                // Assigning null resets the settings to defaults instead of storing null. This
                // lets ReadXmlElement and WriteXml use the field without a null check.
                if (value == null)
                {
                    _comPortSettings = new CommPortSettings();
                }
                else
                {
                    // Makes a deep copy so that later edits to the caller's object do not change
                    // these settings, and edits made here do not reach the caller.
                    _comPortSettings = value.DeepClone();
                }
            }
        }
        #endregion


        #region Constructor and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundScannerSettings"/> class.
        /// </summary>
        public BackgroundScannerSettings()
        {
            _comPortSettings = new CommPortSettings();
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Gets the XML tag.
        /// </summary>
        /// <value>The XML tag.</value>
        public override string XmlTag
        {
            get
            {
                return "BackgroundScannerSettings";
            }

        }

        /// <summary>
        /// Reads the XML element.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="currentElement">The current element.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ConvertDataFromHex":
                    // Convert.ToBoolean gives false for a null value and throws FormatException
                    // for text other than true or false, whatever the letter case.
                    ConvertDataFromHex = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "ListenToComPort":
                    ListenToComPort = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "CommPortSettings":
                    // Loads into the existing instance instead of replacing it, so a reference
                    // taken earlier from PortSettings sees the loaded values.
                    _comPortSettings.ReadXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="xmlClassWriter">The XML class writer.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // These element names must match the case labels in ReadXmlElement, or a written file
            // will not load back.
            xmlClassWriter.WriteClass("CommPortSettings", _comPortSettings);

            xmlClassWriter.WriteBool("ListenToComPort", ListenToComPort);

            xmlClassWriter.WriteBool("ConvertDataFromHex", ConvertDataFromHex);
        }

        #endregion
    }
}
