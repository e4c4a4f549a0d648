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

                return outputStringWriter.ToString();
            }
        }

        /// <summary>
        /// Parse errors go to HandleException and give null, so callers must test for null and
        /// never see the exception.
        /// </summary>
        public static XmlDocument LoadXml(this string sXml)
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
        /// Returns false, with node null, for a null document, an empty path or no match.
        /// </summary>
        public static bool SelectNodeFromDocument(this XmlDocument document, string nodeName, out XmlNode node)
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
        /// The text of the node's first child element of that name; an empty string when there is
        /// none.
        /// </summary>
        public static string GetNodeValue(XmlNode node, string childName)
        {
            var child = node == null ? null : node[childName];
            return child == null ? string.Empty : child.InnerText;
        }

        /// <summary>
        /// The inner text of the node that the path selects; an empty string for a null node, an
        /// empty path or no match.
        /// </summary>
        public static string GetInnerTextForNodeName(this XmlNode node, string nodeName)
        {
            if (node == null || string.IsNullOrEmpty(nodeName))
            {
                return string.Empty;
            }

            var nodeFound = node.SelectSingleNode(nodeName);
            return nodeFound == null ? string.Empty : nodeFound.InnerText;
        }

        /// <summary>
        /// The node's text as a boolean: True/False, or a number as VB6 writes it (-1 is True);
        /// false when it is missing or neither.
        /// </summary>
        public static bool GetBooleanForNodeName(this XmlNode node, string nodeName)
        {
            var value = node.GetInnerTextForNodeName(nodeName).Trim();
            bool result;
            if (bool.TryParse(value, out result))
            {
                return result;
            }

            int number;
            return int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number) && number != 0;
        }

        /// <summary>
        /// A name/value list as the host saves it: &lt;size&gt; holds the number of pairs, followed by
        /// &lt;Name0&gt;/&lt;Value0&gt; up to &lt;Name{size-1}&gt;/&lt;Value{size-1}&gt;. Each pair becomes a
        /// key/value pair (the name is the key); a list without a size reads as empty.
        /// </summary>
        public static System.Collections.Generic.List<DalladexKeyValuePair<string, string>> ReadKeyValuesFromNameValueListXml(string nameValueListXml)
        {
            var keyValues = new System.Collections.Generic.List<DalladexKeyValuePair<string, string>>();
            var listNode = LoadXml("<NameValueList>" + nameValueListXml + "</NameValueList>")?.DocumentElement;
            int size;
            if (listNode == null || !int.TryParse((listNode.SelectSingleNode("size")?.InnerText ?? string.Empty).Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out size))
            {
                return keyValues;
            }

            for (var i = 0; i < size; i++)
            {
                keyValues.Add(new DalladexKeyValuePair<string, string>(listNode.SelectSingleNode("Name" + i)?.InnerText ?? string.Empty, listNode.SelectSingleNode("Value" + i)?.InnerText ?? string.Empty));
            }

            return keyValues;
        }
    }
}
