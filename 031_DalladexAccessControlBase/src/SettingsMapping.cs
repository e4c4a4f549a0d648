using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Security;
using SyneRa;

namespace Dalladex.AccessControl.Base
{
    /// <summary>
    /// Maps connector field names to either a database column, filled per record, or a constant
    /// value. Merges the result into XML skeletons or a dictionary.
    /// </summary>
    public class SettingsMapping
    {
        public class Node : IComparable
        {
            /// <summary>
            /// How we look this mapping item up by
            /// </summary>
            public string ConnectorField { get; set; }

            /// <summary>
            /// The name of the value as it appears in the database, null if record value
            /// </summary>
            public string RecordField { get; set; }

            /// <summary>
            /// The value of the setting, if null then RecordValue, otherwise const
            /// </summary>
            public string RecordValue { get; set; }

            /// <summary>
            /// Does this node contain a constant value sent by the token?
            /// </summary>
            /// <value>
            /// Is constant
            /// </value>
            public bool IsConst
            {
                // A node with no record field is a constant and keeps its RecordValue across
                // records.
                get { return RecordField == null; }
            }

            /// <summary>
            /// Have we returned a value for RecordValue?
            /// </summary>
            public bool IsSet
            {
                get { return RecordValue != null; }
            }

            /// <summary>
            /// Clear out all values so the mapping list can be re-used.
            /// </summary>
            public void Reset()
            {
                // Constants keep their value; only column-backed nodes are cleared between
                // records.
                if (!IsConst)
                {
                    RecordValue = null;
                }
            }

            public int CompareTo(object obj)
            {
                var node = (Node)obj;
                // Uses culture-sensitive comparison on ConnectorField. A null ConnectorField on
                // this node throws during a sort.
                return ConnectorField.CompareTo(node.ConnectorField);
            }
        }

        /// <summary>
        /// SettingsList holds every node. MapSettings indexes only column-backed nodes by record
        /// column, and it is what LoadRecordValues fills.
        /// </summary>
        protected List<Node> SettingsList = new List<Node>();
        protected Dictionary<string, Node> MapSettings = new Dictionary<string, Node>();

        public List<SettingsMapping.Node> Settings
        {
            get { return SettingsList; }
        }

        public Node Get(string connectorField)
        {
            // The lookup is linear and ignores case, while MapSettings keys are case-sensitive.
            return SettingsList.FirstOrDefault(t => t.ConnectorField.Equals(connectorField, StringComparison.InvariantCultureIgnoreCase));
        }

        private Node AddSetting(string connectorField)
        {
            var node = new Node {ConnectorField = connectorField};
            SettingsList.Add(node);
            return node;
        }

        /// <summary>
        /// Gets the record field Value, if any
        /// </summary>
        /// <param name="connectorField">Record name known by the token, e.g. PERSONNEL_ID</param>
        /// <returns>
        /// Record field name
        /// </returns>
        public string GetRecordValue(string connectorField)
        {
            Node node = Get(connectorField);
            if (node != null) return node.RecordValue;
            return string.Empty;
        }

        /// <summary>
        /// Sets the record field value (no field name)
        /// </summary>
        /// <param name="connectorField">Record Name known by the token</param>
        /// <param name="recordValue">Value</param>
        /// <remarks>
        /// In the case when a connector packs multiple values into a single record this may be a placeholder token value
        /// to insert ~RECORD_VALUE~ into the token - will be replaced with data from the token eventually
        /// </remarks>
        public void SetRecordValue(string connectorField, string recordValue)
        {
            // A missing connector field is added as a new node. Its RecordField stays null, so it
            // becomes a constant.
            Node node = Get(connectorField) ?? AddSetting(connectorField);

            if (node != null)
                node.RecordValue = recordValue;
        }

        /// <summary>
        /// Get the field name given a connector field.
        /// </summary>
        /// <param name="connectorField">The connector field.</param>
        /// <returns>The matching record field.</returns>
        public string GetRecordField(string connectorField)
        {
            Node node = Get(connectorField);
            if (node != null) return node.RecordField;
            return string.Empty;
        }

        /// <summary>
        /// Set the field name for a connector field.
        /// </summary>
        /// <param name="connectorField">The connector field.</param>
        /// <param name="recordField">The matching record field.</param>
        public void SetRecordField(string connectorField, string recordField)
        {
            // Only a node created here is entered in MapSettings. If two connector fields name the
            // same column, the later one owns the key and only it receives record values.
            Node node = Get(connectorField);
            if (node == null)
            {
                node = AddSetting(connectorField);

                if (!String.IsNullOrEmpty(recordField))
                {
                    MapSettings[recordField] = node;
                }
            }

            node.RecordField = recordField;
        }

        /// <summary>
        /// Load the token defined settings mappings for this connector
        /// </summary>
        /// <param name="xml">XML document containing appropriate mappings</param> 
        /// <returns>
        /// Count of mappings
        /// </returns>
        /// <remarks>
        /// <![CDATA[
        /// Expected format:
        /// 
        ///   <Root>
        ///     <[LOCAL_TOKEN_SETTING] constant="false">RECORD_COLUMN</[LOCAL_TOKEN_SETTING]>
        ///     <[LOCAL_TOKEN_SETTING] constant="false">RECORD_COLUMN</[LOCAL_TOKEN_SETTING]>
        ///     <[LOCAL_TOKEN_SETTING] constant="true">RECORD_VALUE</[LOCAL_TOKEN_SETTING]>
        ///   </Root>
        ///   
        /// LOCAL_TOKEN_SETTING: The name of the local token setting, i.e. the label the connector uses to "look up" the mapped setting
        /// RECORD_COLUMN: The name of the column in the record table, e.g. FIRST_NAME
        /// RECORD_VALUE: A "constant" token setting, e.g. one entered in AutoConfig or software, leave out if set in code
        /// 
        /// NOTE: This example pulls data from the parent node, but XmlNode could be passed in just as easily, as long as
        /// XPath is appropriately set, e.g. call.SettingsMapping.LoadSettings(call.Source.GetProperty("CardHolderFields"), "CardHolderFields");
        /// 
        /// Final mapping list will be a merged blend of record values and constant settings
        /// ]]>
        /// </remarks>
        public int LoadSettings(string xml, string xmlPath)
        {
            var xmlDocument = XmlUtilities.LoadXml(xml);
            if (xmlDocument == null) return 0;

            var root = xmlDocument.SelectSingleNode(xmlPath);

            return root != null ? LoadSettings(root) : 0;
        }

        /// <summary>
        /// Load the token defined settings mappings for this connector
        /// </summary>
        /// <param name="root">XML node containing appropriate mappings</param> 
        /// <returns>
        /// Count of mappings
        /// </returns>
        /// <remarks>
        /// <![CDATA[
        /// Expected format:
        /// 
        ///   <Root>
        ///     <[LOCAL_TOKEN_SETTING] constant="false">RECORD_COLUMN</[LOCAL_TOKEN_SETTING]>
        ///     <[LOCAL_TOKEN_SETTING] constant="false">RECORD_COLUMN</[LOCAL_TOKEN_SETTING]>
        ///     <[LOCAL_TOKEN_SETTING] constant="true">RECORD_VALUE</[LOCAL_TOKEN_SETTING]>
        ///   </Root>
        ///   
        /// LOCAL_TOKEN_SETTING: The name of the local token setting, i.e. the label the connector uses to "look up" the mapped setting
        /// RECORD_COLUMN: The name of the column in the record table, e.g. FIRST_NAME
        /// RECORD_VALUE: A "constant" token setting, e.g. one entered in AutoConfig or software, leave out if set in code
        /// 
        /// Final mapping list will be a merged blend of record values and constant settings
        /// ]]>
        /// </remarks>
        public int LoadSettings(XmlNode root)
        {
            // Loading replaces both collections, so earlier mappings are discarded rather than
            // merged.
            if (root == null) return 0;

            SettingsList = new List<Node>();
            MapSettings = new Dictionary<string, Node>();

            foreach (XmlNode node in root.ChildNodes)
            {
                // Only element children are read. Text, comment and whitespace nodes have names
                // beginning with '#'.
                if (node.Name.StartsWith("#")) continue; // Skip over, #text, etc.

                if (node.Attributes != null)
                {
                    var constant = node.Attributes["constant"];
                    // A missing constant attribute means a column mapping. bool.Parse accepts
                    // "true" or "false" in any case and throws on other text.
                    if (constant != null && bool.Parse(constant.InnerXml))
                    {
                        SetRecordValue(node.Name, node.InnerText);
                    }
                    else
                    {
                        // An empty element gives an empty record field. Such a node is not entered
                        // in MapSettings and never receives a value.
                        SetRecordField(node.Name, node.InnerText);
                    }
                }
            }

            // Sorting by connector field makes ToSettingsXml and ToMergedXml walk the fields in a
            // fixed order.
            SettingsList.Sort();

            return SettingsList.Count;
        }

        /// <summary>
        /// Reset the mapping list to read in new card values (RecordValues)
        /// </summary>
        protected void ResetSettings()
        {
            foreach (var setting in MapSettings.Values)
            {
                setting.Reset();
            }
        }

        /// <summary>
        /// Load the record values from the result returned by the record source
        /// </summary>
        /// <param name="xml">XML document containing appropriate values</param> 
        /// <returns>
        /// Count of missing values
        /// </returns>
        /// <remarks>
        /// <![CDATA[
        /// Expected format:
        /// 
        ///   <recordvalues>
        ///     <databasecolumn columnname="RECORD_COLUMN">RECORD_VALUE</databasecolumn>
        ///     <databasecolumn columnname="RECORD_COLUMN">RECORD_VALUE</databasecolumn>
        ///     <databasecolumn columnname="RECORD_COLUMN">RECORD_VALUE</databasecolumn>
        ///     <databasecolumn columnname="RECORD_COLUMN">RECORD_VALUE</databasecolumn>
        ///   </recordvalues> 
        /// ]]>
        /// </remarks>
        public int LoadRecordValues(string xml, string xmlPath)
        {
            // A return of -1 reports an input problem. Otherwise the result is the count of
            // missing values, and 0 means all were found.
            if (SettingsList == null) return -1;

            // Clearing first stops values of the previous record from surviving when the new
            // record lacks a column.
            ResetSettings();

            // Replace \" with " in XML content, .NET XML won't parse \"
            var xmlDocument = XmlUtilities.LoadXml(xml.Replace("\\\"", "\""));
            if (xmlDocument == null) return -1;

            var root = xmlDocument.SelectSingleNode(xmlPath);
            if (root == null) return -1;

            return LoadRecordValues(root);
        }

        /// <summary>
        /// This overload does not reset earlier values; the string overload does that first.
        /// Columns no setting maps to are ignored. With three mapped columns and two present in the
        /// XML, the result is 1.
        /// </summary>
        public int LoadRecordValues(XmlNode root)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name.StartsWith("#")) continue; // Skip over, #text, etc.

                if (node.Attributes != null)
                {
                    var columnName = node.Attributes["columnname"].InnerText;
                    var recordValue = node.InnerText;

                    Node recordNode;
                    if (MapSettings.TryGetValue(columnName, out recordNode))
                    {
                        recordNode.RecordValue = recordValue;
                    }
                }
            }

            // Return count of missing settings
            return MapSettings.Values.Sum(setting => setting.IsSet ? 0 : 1);
        }

        /// <summary>
        /// Build a token as an XML result from the merged mapping set and supplied
        /// skeletons.
        /// </summary>
        /// <returns>XML String</returns>
        public string ToMergedXml(string skeletonFormat)
        {
            if (SettingsList == null) return string.Empty;

            string xml = skeletonFormat;

            // Build out token fields
            foreach (var setting in SettingsList)
            {
                // Skip fields that are missing
                if (string.IsNullOrEmpty(setting.RecordValue)) continue;

                // A field whose value is null or empty keeps its {TOKEN}, and that line is removed
                // below. Values are XML-escaped, so "A&B" becomes "A&amp;B".
                string tokenField = "{" + setting.ConnectorField + "}";
                xml = xml.Replace(tokenField, SecurityElement.Escape(setting.RecordValue).Replace("{", "&#123;"));
            }

            // XML providers don't like null-nodes, remove any line still holding an unreplaced {TOKEN}, e.g.
            //
            //   <CardDesign>{CardDesign}</CardDesign>
            //   <CardBadgedOn>{CardBadgedOn}</CardBadgedOn>

            // Search for each match of {TOKEN} as a string basis        
            char[] vbCrLf = "\r\n".ToCharArray();
            // ptr moves to the start of the line holding the next '{', and that whole line plus
            // its line breaks is cut. "<A>x</A>\r\n<B>{B}</B>\r\n<C>y</C>" becomes
            // "<A>x</A>\r\n<C>y</C>". The next search resumes at the same position.
            for (int ptr = 0; ptr < xml.Length && (ptr = xml.IndexOf("{", ptr)) >= 0; )
            {
                // Find start of line
                if (ptr >= 0)
                {
                    ptr = Math.Max(xml.LastIndexOfAny(vbCrLf, ptr) + 1, 0);
                }

                // Find end of line
                int eol = xml.IndexOfAny(vbCrLf, ptr + 1);
                if (eol < 0)
                {
                    eol = xml.Length;
                }
                else
                {
                    // Skip past CRLF
                    while (++eol < xml.Length && (xml[eol] == '\r' || xml[eol] == '\n')) ;
                }

                // Create the altered string
                xml = xml.Substring(0, ptr) + xml.Substring(eol);
            }

            return xml;
        }

        /// <summary>
        /// Only fields with a non-empty value are included, keyed by connector field.
        /// </summary>
        public Dictionary<string, object> ToMergedMap()
        {
            var map = new Dictionary<string, object>();
            var settingsList = SettingsList.Where(setting => !string.IsNullOrEmpty(setting.RecordValue));
            
            foreach (var setting in settingsList) { map[setting.ConnectorField] = setting.RecordValue; }

            return map;
        }

        /// <summary>
        /// Returns the Skeleton XML used to build token data to be returned to the software.
        /// </summary>
        public string ToSettingsXml()
        {
            // Produces the child elements that LoadSettings reads, without a root element.
            // Constants appear only when they hold a value, with constant="true" and an escaped
            // value. Mapped fields carry their column name.
            string xml = string.Empty;

            foreach (Node setting in SettingsList)
            {
                if (!setting.IsConst || setting.IsSet) // IsSet = Is Value Set
                {
                    if (setting.IsConst || setting.RecordField != null)
                    {
                        xml += string.Format(setting.IsConst ? "<{0} constant=\"true\">{1}</{0}>" : "<{0}>{1}</{0}>",
                            setting.ConnectorField, setting.IsConst ? SecurityElement.Escape(setting.RecordValue) : setting.RecordField) +
                               Environment.NewLine;
                    }
                }
            }

            return xml;
        }
    }
}
