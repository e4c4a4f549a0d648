/*
 * Keeps a file type, a compression method and a stored path, converting the first two with
 * Convert.ToInt32 and taking the path as read text. WriteXml emits the same three element names
 * that ReadXmlElement matches, so saved values read back by name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Extensions;
// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    /// <summary>
    /// This class holds the type of data being stored in the text field
    /// when the data is an image path
    /// </summary>
    public class OptionsImagePath : DalladexBaseClass<OptionsImagePath>
    {
        #region Properties

        [XmlElement("FileType")]
        public int FileType { get; set; }

        [XmlElement("CompressionMethod")]
        public int CompressionMethod { get; set; }

        [XmlElement("StoredPath")]
        public string StoredPath { get; set; }

        #endregion

        public override string XmlTag => "DbTextColumnFormat";


        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {

            // Element names other than the three below are ignored and leave the properties
            // unchanged.
            switch (currentElement)
            {
                case "FileType":
                    FileType = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "CompressionMethod":
                    CompressionMethod = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "StoredPath":
                    // StoredPath takes the element text as it is, with no path checking or
                    // normalising.
                    StoredPath = reader.GetElementValue();
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("FileType", FileType);
            xmlClassWriter.WriteNumber("CompressionMethod", CompressionMethod);
            xmlClassWriter.WriteString("StoredPath", StoredPath);
        }

    }

}
