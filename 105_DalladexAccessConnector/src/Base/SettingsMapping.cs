/*
 * Maps connector field names either to a constant value or to a record column, fills column values
 * in from a record, and merges everything into output. LoadSettings builds the nodes from settings
 * XML, LoadRecordValues writes column values into the mapped nodes, and the To methods read the
 * result. SettingsList holds every node, while MapSettings indexes only column-mapped nodes by
 * column name, so constants survive a reset between records. LoadSettings must run first, because
 * it replaces both collections.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml;
using SyneRa;

namespace Dalladex.AccessConnector.Base
{
    public class SettingsMapping
    {
        protected List<Node> SettingsList = new List<Node>();
        /// <summary>
        /// Keyed by record column name. LoadRecordValues looks columns up here, and ResetSettings
        /// clears only these nodes.
        /// </summary>
        protected Dictionary<string, Node> MapSettings = new Dictionary<string, Node>();

        public List<Node> Settings
        {
            get { return SettingsList; }
        }

        public class Node : IComparable
        {
            public string ConnectorField { get; set; }
            public string RecordField { get; set; }
            public string RecordValue { get; set; }

            public bool IsConst
            {
                get { return RecordField == null; }
            }

            public bool IsSet
            {
                get { return RecordValue != null; }
            }

            public void Reset()
            {
                if (!IsConst)
                    RecordValue = null;
            }

            #region IComparable Members

            /// <summary>
            /// Sorting orders nodes by connector field using the current culture's string
            /// comparison, and the cast throws if obj is not a Node.
            /// </summary>
            public int CompareTo(object obj)
            {
                Node other = (Node) obj;
                return ConnectorField.CompareTo(other.ConnectorField);
            }

            #endregion
        }

        /// <summary>
        /// Linear search that ignores case under the invariant culture; the first match wins, and
        /// null is returned when nothing matches.
        /// </summary>
        public Node Get(string connectorField)
        {
            const StringComparison comparison = StringComparison.InvariantCultureIgnoreCase;

            for (int i = 0; i < SettingsList.Count; i++)
            {
                if (SettingsList[i].ConnectorField.Equals(connectorField, comparison))
                    return SettingsList[i];
            }
            return null;
        }

        private Node AddSetting(string connectorField)
        {
            var node = new Node();
            node.ConnectorField = connectorField;
            SettingsList.Add(node);
            return node;
        }

        /// <summary>
        /// Returns an empty string for an unknown field but null for a known field that has no
        /// value yet.
        /// </summary>
        public string GetRecordValue(string connectorField)
        {
            Node node = Get(connectorField);
            if (node != null)
            {
                return node.RecordValue;
            }
            return String.Empty;
        }

        /// <summary>
        /// An unknown field is added as a new node with no record column, which makes it a
        /// constant.
        /// </summary>
        public void SetRecordValue(string connectorField, string recordValue)
        {
            Node node = Get(connectorField);
            if (node == null)
            {
                node = AddSetting(connectorField);
            }
            if (node != null)
            {
                node.RecordValue = recordValue;
            }
        }

        public string GetRecordField(string connectorField)
        {
            Node node = Get(connectorField);
            if (node != null)
            {
                return node.RecordField;
            }
            return String.Empty;
        }

        /// <summary>
        /// The column is indexed in MapSettings only when the node is created here and the name is
        /// non-empty, so changing an existing node's column does not update the index.
        /// </summary>
        public void SetRecordField(string connectorField, string recordField)
        {
            Node node = Get(connectorField);
            if (node == null)
            {
                node = AddSetting(connectorField);
                if (!String.IsNullOrEmpty(recordField))
                {
                    MapSettings[recordField] = node;
                }
            }
            if (node != null)
            {
                node.RecordField = recordField;
            }
        }

        public int LoadSettings(string xml, string xmlPath)
        {
            XmlDocument doc = XmlUtilities.LoadXml(xml);
            if (doc == null) return 0;

            XmlNode node = doc.SelectSingleNode(xmlPath);
            if (node == null) return 0;

            return LoadSettings(node);
        }

        /// <summary>
        /// Each child element becomes one node named after the element. With constant="true" the
        /// text is stored as the value, otherwise it is the record column, so
        /// &lt;Badge&gt;CardNo&lt;/Badge&gt; maps Badge to column CardNo. Boolean.Parse throws on
        /// attribute text other than true or false.
        /// </summary>
        public int LoadSettings(XmlNode root)
        {
            if (root == null) return 0;

            // Both collections are replaced, which discards the nodes and values of any earlier
            // load.
            SettingsList = new List<Node>();
            MapSettings = new Dictionary<string, Node>();
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name.StartsWith("#")) continue; // e.g. #comment

                XmlAttribute isConst = node.Attributes["constant"];
                bool constVal = isConst != null && Boolean.Parse(isConst.InnerXml);
                if (constVal)
                    SetRecordValue(node.Name, node.InnerText); // Constant connector field with the provided value
                else
                    SetRecordField(node.Name, node.InnerText); // Connector field with value to be filled in from record field and value
            }

            SettingsList.Sort();
            return SettingsList.Count;
        }

        protected void ResetSettings()
        {
            // Only reset nodes which were previously loaded from record values.
            foreach (Node node in MapSettings.Values)
            {
                node.Reset();
            }
            // Keep const nodes in mapping intact to be reused later.
        }

        /// <summary>
        /// Returns -1 when the XML cannot be loaded or the path is not found. Mapped values are
        /// cleared first, so a record never inherits values from the previous one.
        /// </summary>
        public int LoadRecordValues(string xml, string xmlPath)
        {
            if (SettingsList == null) return -1;

            ResetSettings();

            // Backslash-escaped quotes are turned into plain quotes before parsing.
            XmlDocument doc = XmlUtilities.LoadXml(xml.Replace("\\\"", "\""));
            if (doc == null) return -1;

            XmlNode node = doc.SelectSingleNode(xmlPath);
            if (node == null) return -1;

            return LoadRecordValues(node);
        }

        /// <summary>
        /// Each child needs a columnname attribute, and columns without a mapped node are ignored.
        /// The result counts mapped nodes that are still without a value: with three mapped columns
        /// and a record supplying two, it returns 1. This overload does not clear earlier values.
        /// </summary>
        public int LoadRecordValues(XmlNode root)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name.StartsWith("#")) continue; // e.g. #comment

                string columnName = node.Attributes["columnname"].InnerText;
                string columnValue = node.InnerText;
                Node settingsMap;
                if (MapSettings.TryGetValue(columnName, out settingsMap))
                {
                    settingsMap.RecordValue = columnValue;
                }
            }

            int nMissing = 0;
            foreach (Node settingsMap in MapSettings.Values)
            {
                nMissing += (settingsMap.IsSet) ? 0 : 1;
            }
            return nMissing;
        }

        /// <summary>
        /// Deletes every line holding a {name} placeholder that has no value, along with the line
        /// breaks that follow it, then replaces each {ConnectorField} with its XML-escaped value.
        /// </summary>
        public string ToMergedXml(string skeletonFormat)
        {
            if (SettingsList == null) return String.Empty;

            string xml = skeletonFormat;

            // Remove unfilled empty data nodes in XML.
            char[] skipChars = "\r\n".ToCharArray();
            // The loop rescans from i after each removal, because the text that followed the cut
            // now starts there.
            for (int i = 0; i < xml.Length && (i = xml.IndexOf("{", i)) >= 0;)
            {
                int close = xml.IndexOf('}', i + 1);
                int eol = xml.IndexOfAny(skipChars, i + 1);
                // A brace is left in place when it has no closing brace, when a line break comes
                // before the closing brace, or when the named field has a value.
                if (close < 0 || (eol >= 0 && eol < close) || IsFilled(xml.Substring(i + 1, close - i - 1)))
                {
                    i++;
                    continue;
                }
                if (i >= 0)
                {
                    // Include only cases such as:
                    // aaaa...\r\n
                    //     <tag>{nnnn}</tag>
                    //     ...\r\n
                    // bbbb...
                    i = Math.Max(xml.LastIndexOfAny(skipChars, i) + 1, 0);
                }
                // For a line "  <a>{X}</a>" followed by CR LF with X empty, i moves back to the
                // start of the line and j passes both break characters, so the whole line and its
                // break are cut.
                int j = xml.IndexOfAny(skipChars, i + 1);
                if (j < 0) j = xml.Length;
                while (j < xml.Length && (xml[j] == '\r' || xml[j] == '\n')) j++;
                // Drop {...}
                xml = xml.Substring(0, i) + xml.Substring(j);
            }

            // Only filled fields are substituted, with XML-escaped values, and a brace left in
            // place by the first pass stays in the output as written.
            foreach (Node node in SettingsList)
            {
                if (!String.IsNullOrEmpty(node.RecordValue))
                {
                    string t = "{" + node.ConnectorField + "}";
                    xml = xml.Replace(t, SecurityElement.Escape(node.RecordValue));
                }
            }

            return xml;
        }

        private bool IsFilled(string connectorField)
        {
            foreach (Node node in SettingsList)
            {
                if (node.ConnectorField == connectorField && !String.IsNullOrEmpty(node.RecordValue))
                    return true;
            }
            return false;
        }

        public Dictionary<string, Object> ToMergedMap()
        {
            Dictionary<string, Object> map = new Dictionary<string, Object>();
            foreach (Node node in SettingsList)
            {
                if (!String.IsNullOrEmpty(node.RecordValue))
                {
                    map[node.ConnectorField] = node.RecordValue;
                }
            }
            return map;
        }

        /// <summary>
        /// Builds the fragment that LoadSettings reads. Constants carry constant="true" and an
        /// escaped value, mapped fields carry their column name as it stands, and nodes with
        /// nothing to write are skipped. Each element ends with a newline.
        /// </summary>
        public string ToSettingsXml()
        {
            string xml = string.Empty;
            foreach (Node node in SettingsList)
            {
                if (node.IsConst && !node.IsSet ||
                    (!node.IsConst && node.RecordField == null)) continue; // skip

                xml += String.Format(
                        (node.IsConst)
                            ? "<{0} constant=\"true\">{1}</{0}>"
                            : "<{0}>{1}</{0}>",
                        node.ConnectorField, (node.IsConst) ? SecurityElement.Escape(node.RecordValue) : node.RecordField
                    ) + Environment.NewLine;
            }
            return xml;
        }
    }
}
