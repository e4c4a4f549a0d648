/*
 * Holds one reader's connection settings (a serial-or-network choice, a network address and serial
 * port settings) and maps them to and from XML. The base class calls ReadXmlElement once per
 * element name and ignores names it does not match. WriteXml emits the same three names, so
 * written output reads back into these fields.
 */
using System;
using System.Xml;
using Dalladex.ComPort;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.Encoder.RfidConfiguration
{
    public class MercuryReaderConfiguration : RfidReaderSettings
    {
        #region - - - - - - Class Members - - - - - -

        private CommPortSettings _portSettings;
        public bool UseComPort { get; set; }
        public string NetworkAddress { get; set; }

        /// <summary>
        /// Never returns null. The constructor and this setter both store an object, and assigning
        /// null resets it to a new default CommPortSettings. Non-null values are stored as the
        /// result of Clone() rather than the caller's instance.
        /// </summary>
        public CommPortSettings PortSettings 
        { 
            get { return _portSettings; }
            set
            {
                if(value == null)
                    _portSettings = new CommPortSettings();
                else
                    _portSettings = (CommPortSettings)value.Clone();
            }
        }

        #endregion - - - - - - Class Members - - - - - -
        
        #region - - - - - - Class Methods - - - - - -

        public MercuryReaderConfiguration()
        {
            _portSettings = new CommPortSettings();
        }

        public override string XmlTag => "MercuryReaderConfiguration";

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch(currentElement)
            {
                case "UseComPort":
                    // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                    // FormatException for any other text.
                    UseComPort = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "NetworkAddress":
                    NetworkAddress = reader.GetElementValue();
                    break;
                case "PortSettings":
                    _portSettings.ReadXml(reader);
                    break;
            }
        }
        
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("UseComPort", UseComPort);
            xmlClassWriter.WriteString("NetworkAddress", NetworkAddress);
            xmlClassWriter.WriteClass("PortSettings", _portSettings);
        }
        #endregion - - - - - - Class Methods - - - - - -

    }
}
