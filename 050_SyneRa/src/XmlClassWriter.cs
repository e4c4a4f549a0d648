/*
 * Writes typed values as XML elements inside a root element that the constructor opens. In
 * standalone mode it writes into a private StringWriter with no declaration or indentation, and
 * GetSerializedXml closes the root and returns the text. In nested mode it writes into the
 * caller's writer, and Dispose closes the root. All write calls must come between construction and
 * that closing call. Example: new XmlClassWriter("Item"), then WriteNumber("Count", 3), then
 * GetSerializedXml returns <Item><Count>3</Count></Item>.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using SyneRa.Extensions;

namespace SyneRa
{
    // Writes XML to a StringWriter and returns the string
    public class XmlClassWriter : IDisposable
    {
        public XmlWriter XmlWriter { get; private set; }

        /// <summary>
        /// Null in nested mode; GetSerializedXml, Dispose and the finalizer use this to tell the
        /// two modes apart.
        /// </summary>
        private readonly StringWriter _outputStream;

        // Constructor that captures the xml in a StringWriter so it can be returned as a string
        public XmlClassWriter(string saveTag)
        {
            _outputStream = new StringWriter();

            var xmlWriterSettings = new XmlWriterSettings { Indent = false, OmitXmlDeclaration = true };

            XmlWriter = XmlWriter.Create(_outputStream, xmlWriterSettings);
            XmlWriter.WriteStartElement(saveTag);
        }

        // Constructor that passes in a pregenerated xmlwriter to add to
        public XmlClassWriter(XmlWriter xmlWriter, string saveTag)
        {
            XmlWriter = xmlWriter;
            XmlWriter.WriteStartElement(saveTag);
        }


        #region IDisposable Members

        ~XmlClassWriter()
        {
            if (_outputStream != null)
                _outputStream.Dispose();
        }

        /// <summary>
        /// In standalone mode only the buffer is released, so GetSerializedXml must already have
        /// closed the root; in nested mode this closes the root element in the caller's writer.
        /// </summary>
        public void Dispose()
        {
            if (_outputStream != null)
                _outputStream.Dispose();
            else
                XmlWriter.WriteEndElement();
        }

        #endregion

        public string GetSerializedXml()
        {
            // In nested mode the output lives in the caller's writer, so there is nothing to
            // return here.
            if (_outputStream == null)
                return string.Empty;

            XmlWriter.WriteEndElement();
            // Closing flushes everything into the StringWriter, and any write to this instance
            // after this point throws.
            XmlWriter.Close();

            return _outputStream.ToString();
        }

        public void WriteBool(string saveTag, bool value)
        {
            // Invariant culture gives True or False.
            XmlWriter.WriteElementString(saveTag, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteString(string saveTag, string value)
        {
            XmlWriter.WriteElementString(saveTag, value);
        }

        public void WriteDateTime(string saveTag, DateTime value)
        {
            // No format provider is passed, so the current culture applies; no time zone or
            // fractional seconds are written.
            XmlWriter.WriteElementString(saveTag, value.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public void WriteDateTime(string saveTag, DateTime? value)
        {
            // A null value still writes the element, with empty content.
            if (value.HasValue)
                XmlWriter.WriteElementString(saveTag, value.Value.ToString("yyyy-MM-dd HH:mm:ss"));
            else
                XmlWriter.WriteElementString(saveTag, string.Empty);
        }

        public void WriteTimeSpan(string saveTag, TimeSpan value)
        {
            // Uses the default TimeSpan text, so one day, 2 hours, 3 minutes and 4 seconds becomes
            // 1.02:03:04.
            XmlWriter.WriteElementString(saveTag, value.ToString());
        }

        public void WriteNumber(string saveTag, int value)
        {
            XmlWriter.WriteElementString(saveTag, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteNumber(string saveTag, long value)
        {
            XmlWriter.WriteElementString(saveTag, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteNumber(string saveTag, float value)
        {
            XmlWriter.WriteElementString(saveTag, value.ToString(CultureInfo.InvariantCulture));
        }

        // Method to write XML for an enum value as its number
        public void WriteEnum(string saveTag, object value)
        {
            // The boxed value must unbox to int, which holds for enums whose underlying type is
            // int; any other type throws InvalidCastException.
            XmlWriter.WriteElementString(saveTag, ((int)value).ToString(CultureInfo.InvariantCulture));
        }

        // Method to write XML for a simple list (eg List<string>, List<int> etc)
        public void WriteSimpleList<T>(string saveTag, IEnumerable<T> list, string itemTag)
        {
            XmlWriter.WriteStartElement(saveTag);

            foreach (var item in list)
            {
                // Only enum element types take this branch and are written as numbers; for
                // example, strings a and b with tags Names and Name give
                // <Names><Name>a</Name><Name>b</Name></Names>.
                if (typeof(T).BaseType == typeof(Enum))
                    WriteEnum(itemTag, item);
                else
                    XmlWriter.WriteElementString(itemTag, item.ToString());
            }

            XmlWriter.WriteEndElement();
        }

        // Method to write XML for a multiple item list of DalladexBaseClass implementers
        public void WriteList<T>(string saveTag, IEnumerable<T> listObject) where T : DalladexBaseClass<T>
        {
            XmlWriter.WriteStartElement(saveTag);

            foreach (var listItem in listObject)
            {
                listItem.WriteXml(XmlWriter);
            }

            XmlWriter.WriteEndElement();
        }

        public void WriteArray<T>(string saveTag, T[] listObject)
        {
            XmlWriter.WriteStartElement(saveTag);

            // Start array element
            XmlWriter.WriteStartElement("Array");

            XmlWriter.WriteElementString("LBound", "1");
            // Items are numbered from 1; for example, {7, 9} under Vals gives LBound 1, UBound 2,
            // then Vals1 holding 7 and Vals2 holding 9, all inside Array.
            XmlWriter.WriteElementString("UBound", listObject.Length.ToString(CultureInfo.InvariantCulture));

            for (int index = 0; index < listObject.Length; index++)
            {
                var listItem = listObject[index];
                XmlWriter.WriteElementString(saveTag + (index + 1), listItem.ToString());
            }

            // End array element
            XmlWriter.WriteEndElement();

            XmlWriter.WriteEndElement();
        }

        public void WriteRaw(string xmlText)
        {
            // The text goes out unescaped, so it must already be well-formed XML at this position.
            XmlWriter.WriteRaw(xmlText);
        }

        // Method to write XML given the class, the tag and the information passed
        public void WriteClass<T>(string saveTag, DalladexBaseClass<T> classObject)
        {
            XmlWriter.WriteStartElement(saveTag);

            // The object writes its own content, and saveTag wraps it.
            classObject.WriteXml(XmlWriter);

            XmlWriter.WriteEndElement();
        }
    }
}
