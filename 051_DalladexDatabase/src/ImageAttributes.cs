/*
 * Holds a set of integer and flag image adjustment values plus a bounding box, and carries them
 * through the base class's XML hooks. WriteXml emits one named element per property, and
 * ReadXmlElement maps each of those names back, parsing the text with Convert, so the two must
 * keep matching names. The XmlElement attributes give the same names to the XML serializer.
 */
using System;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.Database
{
    /// <summary>
    /// Dalladex Settings Helper Class
    /// </summary>
    public class ImageAttributes : DalladexBaseClass<ImageAttributes>
    {
        /// <summary>
        /// Leaves every number at 0, both flags false and BoundingBox null.
        /// </summary>
        public ImageAttributes()
        {
        }

        /// <summary>
        /// Each XmlElement name here matches the element name that ReadXmlElement and WriteXml use
        /// for the same property.
        /// </summary>
        [XmlElement("MeasuringUnit")]
        public Int32 MeasuringUnit { get; set; }

        [XmlElement("MaintainAspectRatio")]
        public Boolean MaintainAspectRatio { get; set; }

        [XmlElement("CropEnabled")]
        public Boolean CropEnabled { get; set; }

        /// <summary>
        /// BoundingBox is not created by the constructor, so it stays null until it is set or
        /// read from settings.
        /// </summary>
        [XmlElement("BoundingBox")]
        public BoundingBox BoundingBox { get; set; }

        [XmlElement("Flip")]
        public Int32 Flip { get; set; }

        [XmlElement("Angle")]
        public Int32 Angle { get; set; }

        [XmlElement("Brightness")]
        public Int32 Brightness { get; set; }

        [XmlElement("Contrast")]
        public Int32 Contrast { get; set; }

        [XmlElement("Exposure")]
        public Int32 Exposure { get; set; }

        [XmlElement("LastUsedExtension")]
        public Int32 LastUsedExtension { get; set; }

        public override String XmlTag
        {
            get { return "ImageAttributes"; }
        }

        /// <summary>
        /// Elements with other names are ignored and leave their property unchanged. Numbers go
        /// through Convert.ToInt32 and flags through Convert.ToBoolean, which accepts True or False
        /// in any case, so text that is not a whole number or a boolean word throws instead of
        /// being skipped.
        /// </summary>
        public override void ReadXmlElement(System.Xml.XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "MeasuringUnit":
                    MeasuringUnit = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "MaintainAspectRatio":
                    MaintainAspectRatio = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "CropEnabled":
                    CropEnabled = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "BoundingBox":
                    // Reads into the existing BoundingBox, creating one first if it is still null.
                    if (BoundingBox == null)
                        BoundingBox = new BoundingBox();
                    BoundingBox.ReadXml(reader);
                    break;
                case "Flip":
                    Flip = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "Angle":
                    Angle = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "Brightness":
                    Brightness = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "Contrast":
                    Contrast = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "Exposure":
                    Exposure = Convert.ToInt32(reader.GetElementValue());
                    break;
                case "LastUsedExtension":
                    LastUsedExtension = Convert.ToInt32(reader.GetElementValue());
                    break;
            }
        }

        /// <summary>
        /// Writes every property in declaration order. The bounding box goes to WriteClass under
        /// the name "BoundingBox", the element name ReadXmlElement watches for to rebuild it.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("MeasuringUnit", MeasuringUnit);
            xmlClassWriter.WriteBool("MaintainAspectRatio", MaintainAspectRatio);
            xmlClassWriter.WriteBool("CropEnabled", CropEnabled);
            xmlClassWriter.WriteClass<BoundingBox>("BoundingBox", BoundingBox);
            xmlClassWriter.WriteNumber("Flip", Flip);
            xmlClassWriter.WriteNumber("Angle", Angle);
            xmlClassWriter.WriteNumber("Brightness", Brightness);
            xmlClassWriter.WriteNumber("Contrast", Contrast);
            xmlClassWriter.WriteNumber("Exposure", Exposure);
            xmlClassWriter.WriteNumber("LastUsedExtension", LastUsedExtension);
        }
    }
}
