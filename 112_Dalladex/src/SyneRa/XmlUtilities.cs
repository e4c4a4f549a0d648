/*
 * Static XML helpers that report failure by returning null or an empty string instead of throwing,
 * after passing any caught exception to HandleException. File loading reads the text and hands it
 * to the string parser, and reformatting parses the string again before writing it out with the
 * caller's writer settings.
 */
using System;
using System.IO;
using System.Xml;
using SyneRa.Exceptions;

namespace SyneRa
{
    public class XmlUtilities
    {
        public static XmlDocument LoadXmlFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            string sXml = null;
            try
            {
                sXml = File.ReadAllText(path);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            // A read that fails and an empty file both end here as null.
            if (string.IsNullOrEmpty(sXml))
            {
                return null;
            }
            return LoadXml(sXml);
        }

        public static XmlDocument LoadXml(string sXml)
        {
            if (string.IsNullOrEmpty(sXml))
            {
                return null;
            }
            try
            {
                var reader = XmlReader.Create(new StringReader(sXml));
                var doc = new XmlDocument();
                doc.Load(reader);
                return doc;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return null;
        }

        public static string ReformatXml(string sXml, XmlWriterSettings writerSettings)
        {
            var doc = LoadXml(sXml);
            if (null == doc)
            {
                return string.Empty;
            }

            // The XmlWriter is disposed before ToString so its buffered output is flushed;
            // WriteContentTo writes the document's children, and an XML declaration appears only
            // as the writer settings allow.
            using (var outputStringWriter = new StringWriter())
            {
                using (var writer = XmlWriter.Create(outputStringWriter, writerSettings))
                {
                    doc.WriteContentTo(writer);
                }

                return outputStringWriter.ToString();
            }
        }

        /// <summary>
        /// nodeName is an XPath expression; the method returns false with a null node when the
        /// document or expression is missing or nothing matches.
        /// </summary>
        public static bool SelectNodeFromDocument(XmlDocument document, string nodeName, out XmlNode node)
        {
            node = null;
            if (document == null || string.IsNullOrEmpty(nodeName))
            {
                return false;
            }

            node = document.SelectSingleNode(nodeName);
            return (node != null);
        }

        /// <summary>
        /// Returns an empty string for missing input, no match or an empty element alike, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public static string GetInnerTextForNodeName(XmlNode node, string nodeName)
        {
            if (node == null || string.IsNullOrEmpty(nodeName))
            {
                return string.Empty;
            }

            var nodeFound = node.SelectSingleNode(nodeName);

            if (nodeFound == null)
            {
                return string.Empty;
            }

            return nodeFound.InnerText;
        }
    }
}
