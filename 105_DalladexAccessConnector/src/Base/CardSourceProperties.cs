/*
 * Describes a card source, meaning its name and the database column names it offers, and turns it
 * into and out of a cardsourceproperties XML fragment. WriteXmlNode emits the name followed by one
 * databasecolumn element per field. ReadXmlNode reads the same shape back, replacing the field
 * list and sorting it.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Dalladex.AccessConnector.Base
{
    [ComVisible(false)]
    public class CardSourceProperties : BaseClass<CardSourceProperties>
    {
        public string CardSourceName { get; private set; }
        public List<string> CardSourceDatabaseFields { get; private set; }

        public CardSourceProperties()
        {
            CardSourceDatabaseFields = new List<string>();
        }

        public override string GetXmlNodeName()
        {
            return "cardsourceproperties";
        }

        public override void Assign(CardSourceProperties cardSourceProperties)
        {
            CardSourceName = cardSourceProperties.CardSourceName;
            // The list reference is shared with the source object rather than copied, so later
            // changes to either list show in both.
            CardSourceDatabaseFields = cardSourceProperties.CardSourceDatabaseFields;
        }

        public override string WriteXmlNode()
        {
            using (StringWriter sout = new StringWriter())
            using (XmlWriter xw = XmlWriter.Create(sout, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                if (xw == null)
                    return string.Empty;

                xw.WriteStartElement(GetXmlNodeName());
                xw.WriteElementString("cardsourcename", CardSourceName);

                foreach (string field in CardSourceDatabaseFields)
                {
                    xw.WriteElementString("databasecolumn", field);
                }

                xw.WriteEndElement();
                // Closing the writer flushes buffered output into the StringWriter before its text
                // is taken.
                xw.Close();
                return sout.ToString();
            }
        }

        public override void ReadXmlNode(XmlNode xmlNode)
        {
            if (xmlNode == null)
                return;

            CardSourceName = xmlNode.SelectSingleNode("cardsourcename").InnerText;

            XmlNodeList databaseColumnNodes = xmlNode.SelectNodes("databasecolumn");
            if (databaseColumnNodes == null)
                return;

            // A fresh list is built only when SelectNodes returns a list, and field order then
            // comes from the sort rather than from the XML.
            CardSourceDatabaseFields = new List<string>();
            foreach (XmlNode columnNode in databaseColumnNodes)
            {
                CardSourceDatabaseFields.Add(columnNode.InnerText);
            }
            CardSourceDatabaseFields.Sort();
        }
    }
}
