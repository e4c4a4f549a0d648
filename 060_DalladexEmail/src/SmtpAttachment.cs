/*
 * Holds one named mail attachment as text plus optional bytes and maps it to XML under the
 * SmtpAttachment element. ReadXmlElement is called once per child element name and fills Name or
 * Text, and WriteXml writes those same two elements, so they round-trip. BinaryData is kept only
 * in memory and carried through DeepClone.
 */
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using System;
using System.Xml;

namespace Dalladex.Email {
    public class SmtpAttachment : DalladexBaseClass<SmtpAttachment> {
        #region Public Properties

        public string Name { get; set; }
        public string Text { get; set; }

        #endregion Public Properties

        #region Overriden Public Properties

        public override string XmlTag => "SmtpAttachment";

        #endregion Overriden Public Properties

        #region Overriden Public Methods

        /// <summary>
        /// Element names other than Name and Text are ignored, and exceptions go to HandleException
        /// without being rethrown here.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement) {
            try {
                switch (currentElement) {
                    case "Name":
                        Name = reader.GetElementValue();
                        break;

                    case "Text":
                        Text = reader.GetElementValue();
                        break;
                }
            }
            catch (Exception ex) {
                ex.HandleException();
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter) {
            try {
                xmlClassWriter.WriteString("Name", Name);
                xmlClassWriter.WriteString("Text", Text);
            }
            catch (Exception ex) {
                ex.HandleException();
            }
        }

        public override SmtpAttachment DeepClone() {
            // Cloning a byte array copies its bytes, and ?. keeps a null BinaryData null.
            return new SmtpAttachment {Name = Name, Text = Text, BinaryData = (byte[])BinaryData?.Clone()};
        }

        #endregion Overriden Public Methods

        #region Public Properties

        public byte[] BinaryData { get; set; }

        #endregion Public Properties
    }
}
