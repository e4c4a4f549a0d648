using System;
using System.IO;
using System.Xml;
using SyneRa.Exceptions;

namespace SyneRa
{
    public static class XmlUtilities
    {
        /// <summary>
        /// Returns null when the file is missing, cannot be read, is empty or does not parse.
        /// </summary>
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
            if (string.IsNullOrEmpty(sXml))
            {
                return null;
            }
            return LoadXml(sXml);
        }

        /// <summary>
        /// Returns an empty string when the input does not parse. WriteContentTo writes only the
        /// children of the document, so any declaration depends on the writer settings.
        /// </summary>
        public static string ReformatXml(string sXml, XmlWriterSettings writerSettings)
        {
            var doc = LoadXml(sXml);
            if (null == doc)
            {
                return string.Empty;
            }

            using (var outputStringWriter = new StringWriter())
            {
                using (var writer = XmlWriter.Create(outputStringWriter, writerSettings))
                {
                    doc.WriteContentTo(writer);
                }

                var formattedText = outputStringWriter.ToString();
                return formattedText;
            }
        }

        /// <summary>
        /// Parse errors go to HandleException and give null, so callers must test for null and
        /// never see the exception.
        /// </summary>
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

        /// <summary>
        /// The items of a saved string array, in order: the inner XML of the array's element, as
        /// XmlClassWriter.WriteArray writes it (&lt;Array&gt;&lt;LBound&gt;..&lt;UBound&gt;.. then one element
        /// per item) or as a list of item elements. Null for empty or unreadable XML.
        /// </summary>
        public static string[] GetStringArrayFromXmlString(string sXml)
        {
            var doc = string.IsNullOrEmpty(sXml) ? null : LoadXml("<Items>" + sXml + "</Items>");
            if (doc == null)
            {
                return null;
            }

            XmlNode list = doc.DocumentElement;
            if (list.ChildNodes.Count == 1 && list.FirstChild.NodeType == XmlNodeType.Element && list.FirstChild.SelectNodes("*").Count > 0)
            {
                list = list.FirstChild;
            }

            var items = new System.Collections.Generic.List<string>();
            foreach (XmlNode item in list.SelectNodes("*"))
            {
                if (item.Name != "LBound" && item.Name != "UBound")
                {
                    items.Add(item.InnerText);
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// The text of the node's first child element of that name; an empty string when there is
        /// none.
        /// </summary>
        public static string GetNodeValue(XmlNode node, string childName)
        {
            var child = node == null ? null : node[childName];
            return child == null ? string.Empty : child.InnerText;
        }
    }
}
