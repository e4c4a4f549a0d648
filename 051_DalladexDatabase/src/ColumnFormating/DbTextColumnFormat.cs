/*
 * Holds the settings of a text column: an integer format, device name and flags, a drop-down list
 * source, and nested path options. ReadXmlElement converts each named element to int, bool or
 * string, and passes the PathOptions element to that object's own ReadXml. WriteXml writes the
 * same names through WriteNumber, WriteString, WriteBool and WriteClass, so saved values read back
 * by name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;
// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class DbTextColumnFormat : DalladexBaseClass<DbTextColumnFormat>
    {
        #region Properties

        /// <summary>
        /// DbTextFormat is a raw int with no range check here; the other settings are read and
        /// written regardless of its value.
        /// </summary>
        [XmlElement("DbTextFormat")]
        public int DbTextFormat { get; set; }

        [XmlElement("DeviceName")]
        public string DeviceName { get; set; }

        [XmlElement("ShowDeviceSelection")]
        public bool ShowDeviceSelection { get; set; }

        [XmlElement("ShowImageEditor")]
        public bool ShowImageEditor { get; set; }

        [XmlElement("GenerateDropDownListFromDB")]
        public bool GenerateDropDownListFromDB { get; set; }

        [XmlElement("DropDownListName")]
        public string DropDownListName { get; set; }

        [XmlElement("PathOptions")]
        public PathOptions PathOptions { get; set; }

        #endregion

        public override string XmlTag => "DbTextColumnFormat";

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "DbTextFormat":
                    DbTextFormat = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "DeviceName":
                    DeviceName = reader.GetElementValue();
                    break;

                case "ShowDeviceSelection":
                    // Convert.ToBoolean takes "True" or "False" in any case, gives false for null
                    // and throws FormatException on other text; the two flags below parse the same
                    // way.
                    ShowDeviceSelection = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "ShowImageEditor":
                    ShowImageEditor = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "GenerateDropDownListFromDB":
                    GenerateDropDownListFromDB = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "DropDownListName":
                    DropDownListName = reader.GetElementValue();
                    break;

                // PathOptions is created here if it was not already set before reading.
                case "PathOptions":
                    if (PathOptions == null) PathOptions = new PathOptions();
                    PathOptions.ReadXml(reader);
                    break;
            }
        }

        /// <summary>
        /// The write order follows the property order; reading matches by name, so the order does
        /// not matter to ReadXmlElement.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("DbTextFormat", DbTextFormat);
            xmlClassWriter.WriteString("DeviceName", DeviceName);
            xmlClassWriter.WriteBool("ShowDeviceSelection", ShowDeviceSelection);
            xmlClassWriter.WriteBool("ShowImageEditor", ShowImageEditor);
            xmlClassWriter.WriteBool("GenerateDropDownListFromDB", GenerateDropDownListFromDB);
            xmlClassWriter.WriteString("DropDownListName", DropDownListName);
            xmlClassWriter.WriteClass("PathOptions", PathOptions);

        }
    }
}
