/*
 * Holds capture and image-size settings for a binary column and moves them to and from XML by
 * element name. ReadXmlElement is given one element name with the reader and sets the matching
 * property, converting the text to int or bool. WriteXml emits the same element names, so what it
 * writes is what ReadXmlElement expects. The nested ImageAttributes element is handed to that
 * object's own ReadXml and WriteClass handling.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;
// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class BinaryColumnFormat : DalladexBaseClass<BinaryColumnFormat>
    {
        #region Properties

        /// <summary>
        /// These XmlElement names match the strings used in ReadXmlElement and WriteXml; renaming
        /// one without the others stops saved settings from loading into that property.
        /// </summary>
        [XmlElement("DeviceName")]
        public string DeviceName { get; set; }

        [XmlElement("ShowDeviceSelection")]
        public bool ShowDeviceSelection { get; set; }

        [XmlElement("ActionAfterCapture")]
        public int ActionAfterCapture { get; set; }

        [XmlElement("AutoReduceMethod")]
        public int AutoReduceMethod { get; set; }

        [XmlElement("MaxImageSize")]
        public int MaxImageSize { get; set; }

        [XmlElement("MaxImageWidth")]
        public int MaxImageWidth { get; set; }

        [XmlElement("MaxImageHeight")]
        public int MaxImageHeight { get; set; }

        [XmlElement("ImageFormat")]
        public int ImageFormat { get; set; }

        [XmlElement("CompressionMethod")]
        public int CompressionMethod { get; set; }

        [XmlElement("ImageAttributes")]
        public ImageAttributes ImageAttributes { get; set; }

        #endregion

        public override string XmlTag => "BinaryColumnFormat";


        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Elements with any other name fall through the switch and are ignored, so absent or
            // unknown elements leave the properties unchanged.
            switch (currentElement)
            {
                case "ShowDeviceSelection":
                    // Convert.ToBoolean accepts "True" or "False" in any case and returns false
                    // for a null string; any other text throws FormatException.
                    ShowDeviceSelection = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "DeviceName":
                    DeviceName = reader.GetElementValue();
                    break;

                case "ActionAfterCapture":
                    // Convert.ToInt32 returns 0 for a null string, throws FormatException for
                    // non-numeric text and OverflowException beyond the int range; the same holds
                    // for every numeric case below.
                    ActionAfterCapture = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "AutoReduceMethod":
                    AutoReduceMethod = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "MaxImageSize":
                    MaxImageSize = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "MaxImageWidth":
                    MaxImageWidth = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "MaxImageHeight":
                    MaxImageHeight = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "ImageFormat":
                    ImageFormat = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "CompressionMethod":
                    CompressionMethod = Convert.ToInt32(reader.GetElementValue());
                    break;

                // ImageAttributes is created here if it was not already set before reading.
                case "ImageAttributes":
                    // An existing instance is reused rather than replaced, so anything its ReadXml
                    // does not overwrite stays as it was.
                    if (ImageAttributes == null)
                        ImageAttributes = new ImageAttributes();
                    ImageAttributes.ReadXml(reader);
                    break;

            }
        }

        /// <summary>
        /// ShowDeviceSelection is written before DeviceName, unlike the property order; reading
        /// matches by name, so this order does not matter to ReadXmlElement.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("ShowDeviceSelection", ShowDeviceSelection);
            xmlClassWriter.WriteString("DeviceName", DeviceName);
            xmlClassWriter.WriteNumber("ActionAfterCapture", ActionAfterCapture);
            xmlClassWriter.WriteNumber("AutoReduceMethod", AutoReduceMethod);
            xmlClassWriter.WriteNumber("MaxImageSize", MaxImageSize);
            xmlClassWriter.WriteNumber("MaxImageWidth", MaxImageWidth);
            xmlClassWriter.WriteNumber("MaxImageHeight", MaxImageHeight);
            xmlClassWriter.WriteNumber("ImageFormat", ImageFormat);
            xmlClassWriter.WriteNumber("CompressionMethod", CompressionMethod);
            xmlClassWriter.WriteClass("ImageAttributes", ImageAttributes);
        }
    }
}
