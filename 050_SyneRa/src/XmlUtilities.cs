using System;
using System.IO;
using System.Xml;
using SyneRa.Exceptions;

namespace SyneRa
{
    public static class XmlUtilities
    {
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
