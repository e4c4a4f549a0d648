/*
 * Holds a turnstile's serial port settings, the open and close command strings and a delay length,
 * and maps them to and from XML. The base class drives reading, calling ReadXmlElement once per
 * child element, and calls WriteXml to emit the same element names.
 */
using SyneRa;
using System;
using System.Xml;
using CommPortSettings=Dalladex.ComPort.CommPortSettings;
using SyneRa.Extensions;

namespace Dalladex.Turnstile
{
    public class TurnstileConfiguration : DalladexBaseClass<TurnstileConfiguration>
    {
        #region Private variables
        private CommPortSettings _portSettings;
        #endregion

        #region Constructors
        public TurnstileConfiguration()
        {
            _portSettings = new CommPortSettings();
        }
        #endregion

        #region Properties
        public CommPortSettings PortSettings
        {
            get { return _portSettings; }
            // The cast to object makes this a plain reference check. Null becomes fresh default
            // settings, and any other value is deep-cloned so later changes by the caller do not
            // reach this object.
            set { _portSettings = (object)value == null ? new CommPortSettings() : value.DeepClone(); }
        }

        public String OpenCommand { get; set; }
        public String CloseCommand { get; set; }
        public Int32 DelayLength { get; set; }
        #endregion

        #region Methods
        public override string XmlTag
        {
            get { return "TurnstileConfiguration"; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Elements with any other name are ignored and leave their value unchanged.
            switch (currentElement)
            {
                case "OpenCommand":
                    OpenCommand = reader.GetElementValue();
                    break;
                case "CloseCommand":
                    CloseCommand = reader.GetElementValue();
                    break;
                case "DelayLength":
                    // A non-numeric value makes Convert.ToInt32 throw a FormatException.
                    DelayLength = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "CommPortSettings":
                    // Reads into the existing settings instance rather than replacing it.
                    _portSettings.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteClass("CommPortSettings", _portSettings);

            xmlClassWriter.WriteString("OpenCommand", OpenCommand);
            xmlClassWriter.WriteString("CloseCommand", CloseCommand);
            xmlClassWriter.WriteNumber("DelayLength", DelayLength);
        }
        #endregion
    }
}
