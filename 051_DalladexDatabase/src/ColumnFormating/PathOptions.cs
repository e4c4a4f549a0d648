/*
 * Wraps one optional OptionsImagePath so it can be nested in a text column's format. Reading hands
 * the OptionsImagePath element to that object's ReadXml, and writing passes it to WriteClass under
 * the same name.
 */
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
// ReSharper disable InconsistentNaming

namespace Dalladex.Database.ColumnFormating
{

    public class PathOptions : DalladexBaseClass<PathOptions>
    {
        #region Properties

        // ReSharper disable once InconsistentNaming
        [XmlElement("OptionsImagePath")]
        public OptionsImagePath OptionsImagePath { get; set; }

        #endregion

        public override string XmlTag => "DbTextColumnFormat";

        /// <summary>
        /// OptionsImagePath is created on first use.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "OptionsImagePath":
                    if (OptionsImagePath == null) OptionsImagePath = new OptionsImagePath();
                    OptionsImagePath.ReadXml(reader);
                    break;

            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // This element name is the one ReadXmlElement matches, so the two must change
            // together.
            xmlClassWriter.WriteClass("OptionsImagePath", OptionsImagePath);
        }
      
    }
}
