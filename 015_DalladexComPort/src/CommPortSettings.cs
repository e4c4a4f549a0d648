/*
 * Holds one serial port configuration (port number, baud rate, parity, data bits and stop bits)
 * and carries it to and from XML through the DalladexBaseClass overrides. The constructor fills in
 * defaults of port 1, 9600 baud, no parity, 8 data bits and 1 stop bit. AssignObject copies every
 * field from another instance. ReadXmlElement takes one element name at a time and sets the
 * matching property. WriteXml emits the same five element names, so the two stay paired.
 */
using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.ComPort
{
    public class CommPortSettings : DalladexBaseClass<CommPortSettings>
    {
        #region " Constants "

        /// <summary>
        /// These defaults are shared with the constructor; the parity and stop-bit defaults are
        /// private while the other three are public.
        /// </summary>
        public const int DefaultPortNumber = 1;
        public const ComBaudRate DefaultBaudRate = ComBaudRate.ComBaudRate9600;
        const ComParity DefaultParity = ComParity.ComParityNone;
        public const ComDataBits DefaultDataBits = ComDataBits.ComDataBits8;
        const ComStopBits DefaultStopBits = ComStopBits.ComStopBits1;

        #endregion

        #region " Properties "

        public int PortNumber { get; set; }
        public ComBaudRate BaudRate { get; set; }
        public ComParity Parity { get; set; }
        public ComDataBits DataBits { get; set; }
        public ComStopBits StopBits { get; set; }

        #endregion

        #region " Constructor "

        public CommPortSettings()
        {
            PortNumber = DefaultPortNumber;
            BaudRate = DefaultBaudRate;
            Parity = DefaultParity;
            DataBits = DefaultDataBits;
            StopBits = DefaultStopBits;
        }

        #endregion

        #region " Public Methods "

        /// <summary>
        /// A null source is replaced by a fresh default instance, so passing null resets every
        /// field to the defaults rather than throwing.
        /// </summary>
        public void AssignObject(CommPortSettings temp)
        {
            if (temp == null) temp = new CommPortSettings();

            PortNumber = temp.PortNumber;
            BaudRate = temp.BaudRate;
            Parity = temp.Parity;
            DataBits = temp.DataBits;
            StopBits = temp.StopBits;
        }

        #endregion

        #region " Private Methods "

        #region " Misc methods "
        /// <summary>
        /// Maps parity to a one-letter code, e.g. ComParityOdd gives "O"; a value outside the five
        /// members yields an empty string.
        /// </summary>
        string GetComParityFromEnum(ComParity parity)
        {
            switch (parity)
            {
                case ComParity.ComParityNone:
                    return "N";
                case ComParity.ComParityEven:
                    return "E";
                case ComParity.ComParityOdd:
                    return "O";
                case ComParity.ComParityMark:
                    return "M";
                case ComParity.ComParitySpace:
                    return "S";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Turns the stop-bit member into its numeric count, so ComStopBits15, stored as 1, gives
        /// 1.5; undefined values give 0.0.
        /// </summary>
        double GetStopBitsFromEnum(ComStopBits stopBits)
        {
            switch (stopBits)
            {
                case ComStopBits.ComStopBits1:
                    return 1.0;
                case ComStopBits.ComStopBits15:
                    return 1.5;
                case ComStopBits.ComStopBits2:
                    return 2.0;
                default:
                    return 0.0;
            }
        }

        #endregion

        #endregion

        #region " Interface implementations "

        public override string XmlTag => "ComPortSettings";

        /// <summary>
        /// Each value is parsed as an integer and cast straight to the enum, so the XML must hold
        /// the numeric value, e.g. BaudRate 19200 or Parity 2 for odd; non-numeric text makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "PortNumber":
                    PortNumber = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "BaudRate":
                    BaudRate = (ComBaudRate)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "Parity":
                    Parity = (ComParity)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "DataBits":
                    DataBits = (ComDataBits)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "StopBits":
                    StopBits = (ComStopBits)Convert.ToInt32(reader.GetElementValue());
                    break;
                // Element names not listed here are ignored, and the current property values stay
                // untouched.
                default:
                    return;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("PortNumber", PortNumber);
            xmlClassWriter.WriteEnum("BaudRate", BaudRate);
            xmlClassWriter.WriteEnum("Parity", Parity);
            xmlClassWriter.WriteEnum("DataBits", DataBits);
            xmlClassWriter.WriteEnum("StopBits", StopBits);
        }

        #endregion
    }
}
