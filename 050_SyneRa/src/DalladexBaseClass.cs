/*
 * Provides the shared XML round trip for serializable objects: subclasses supply a tag name, a
 * per-element reader and a writer, and the base class drives parsing and writing around them.
 * Reading goes from a string through a TextReader to an XmlReader loop that hands every element to
 * ReadXmlElement until the closing tag of the starting element appears. Writing goes from a
 * string-producing method through an XmlWriter to an XmlClassWriter opened with XmlTag. Exceptions
 * on these paths go to HandleException and are rethrown only when it returns true, and cloning is
 * shallow through MemberwiseClone.
 */
using System;
using System.IO;
using System.Xml;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace SyneRa
{
    public abstract class DalladexBaseClass<T> : IDalladexSerializableObject, IDalladexCloneable<T>
    {
        public abstract string XmlTag
        {
            get;
        }

        public abstract void ReadXmlElement(XmlReader reader, string currentElement);
        public abstract void WriteXml(XmlClassWriter xmlClassWriter);
 
        /// <summary>
        /// Null or empty input returns and leaves the object unchanged; otherwise the string goes
        /// through CleanXmlString before parsing.
        /// </summary>
        public virtual void ReadXml(string xml)
        {
            try
            {
                if (string.IsNullOrEmpty(xml))
                {
                    return;
                }

                using (var stringReader = new StringReader(xml.CleanXmlString()))
                {
                    ReadXml(stringReader);
                }

            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
        }

        public virtual void ReadXml(TextReader reader)
        {
            try
            {
                if (reader == null)
                {
                    return;
                }

                // Whitespace and comment nodes are skipped so they never reach the element loop.
                var settings = new XmlReaderSettings
                {IgnoreWhitespace = true, IgnoreComments = true};
                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    // A new reader sits before the first node; this Read moves it onto the root
                    // element, so ReadXml(XmlReader) records the root's name as the tag that ends
                    // its loop.
                    xmlReader.Read(); //to be able to get intrested content 
                    ReadXml(xmlReader);
                }
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The name of the node the reader is on when called becomes this object's tag, and the
        /// loop ends at the matching end element, at a self-closing element of that name, or when
        /// input runs out. Example: for &lt;Pair&gt;&lt;Key&gt;a&lt;/Key&gt;&lt;/Pair&gt;, thisTag
        /// is "Pair"; the Key element goes to ReadXmlElement, &lt;/Key&gt; sets gotLastTag but its
        /// name differs, and reading continues until &lt;/Pair&gt;.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            string thisTag = reader.Name;
            string currentElement = string.Empty;
            bool gotLastTag = false;
            while (reader.EOF == false)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        {
                            currentElement = reader.Name;
                            // A self-closing element has no end node, so it counts as its own last
                            // tag; for a self-closing root the loop stops right after its handler
                            // runs.
                            if (reader.IsEmptyElement)
                            {
                                gotLastTag = true;
                            }
                            ReadXmlElementSafeMode(reader, currentElement);
                        }
                        break;

                    case XmlNodeType.EndElement:
                        {
                            currentElement = reader.Name;
                            gotLastTag = true;
                        }
                        break;
                }

                if (gotLastTag && currentElement.Equals(thisTag))
                {
                    return;
                }

                // Read returning false means the input is exhausted, which also ends the loop
                // without a closing tag having been seen.
                bool readRes = reader.Read();

                if (!readRes)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// An exception from one element handler goes to HandleException and, when that returns
        /// false, parsing continues with the next node.
        /// </summary>
        private void ReadXmlElementSafeMode(XmlReader reader, string currentElement)
        {
            try
            {
                ReadXmlElement(reader, currentElement);
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The result has no XML declaration and no indentation.
        /// </summary>
        public virtual string WriteXml()
        {
            string strRes = default(string);
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlWriter xmlWriter = null;
                try
                {
                    var settings = new XmlWriterSettings { Indent = false, OmitXmlDeclaration = true };
                    xmlWriter = XmlWriter.Create(stringWriter, settings);
                    WriteXml(xmlWriter);
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }
                }
                finally
                {
                    // The writer is closed before the buffer is read so its pending output is
                    // flushed into stringWriter; the string is taken even when writing failed
                    // without a rethrow, so it may hold partial XML.
                    if (xmlWriter != null) xmlWriter.Close();
                    strRes = stringWriter.ToString();
                    stringWriter.Dispose();
                }

                return strRes;
            }
        }

        public virtual void WriteXml(XmlWriter xmlWriter)
        {
            try
            {
                // The element name written is whatever the subclass returns as XmlTag, and the
                // class writer is disposed as soon as WriteXml(XmlClassWriter) returns.
                using (var xmlClassWriter = new XmlClassWriter(xmlWriter, XmlTag))
                {
                    WriteXml(xmlClassWriter);
                }
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
        }

        #region DeepClone
        /// <summary>
        /// MemberwiseClone copies fields only, so reference-typed fields are shared with the clone
        /// unless a subclass overrides this.
        /// </summary>
        public virtual T DeepClone()
        {
            return (T)MemberwiseClone();
        }
        #endregion

        /// <summary>
        /// Same shallow copy as DeepClone, returned untyped.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
