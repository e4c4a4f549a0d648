/*
 * Keeps database column names with new string values, one value per column, where adding a name
 * already present replaces its value. WriteXml writes each pair as its own dbcolumnupdate element.
 * ReadXmlElement accepts either that form or a key/value pair element, so CommandResult can carry
 * the updates through its XML and rebuild them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Base
{
    /// <summary>
    /// Holds a dictionary of database columns and values that need updating.
    /// </summary>
    [ComVisible(false)]
    public class DatabaseColumnUpdates : DalladexBaseClass<DatabaseColumnUpdates>
    {
        private TokenValueDictionary ColumnUpdates { get; set; }

        /// <summary>
        /// Returns the held dictionary itself, so changes made through it bypass the replacement
        /// rule in Add.
        /// </summary>
        public TokenValueDictionary GetColumnUpdates()
        {
            return ColumnUpdates;
        }

        public DatabaseColumnUpdates()
        {
            ColumnUpdates = new TokenValueDictionary();
        }

        public override string XmlTag
        {
            get { return "dbcolumnupdate"; }
        }

        /// <summary>
        /// Each pair becomes its own dbcolumnupdate element with a columnname attribute and the value as text.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            foreach (var kvp in ColumnUpdates)
            {
                xmlClassWriter.XmlWriter.WriteStartElement("dbcolumnupdate");
                xmlClassWriter.XmlWriter.WriteAttributeString("columnname", kvp.Key);
                xmlClassWriter.XmlWriter.WriteString(kvp.Value);
                xmlClassWriter.XmlWriter.WriteEndElement();
            }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // A fresh pair for each element; its XmlTag tells the two element forms apart.
            var kvp = new DalladexKeyValuePair<string, string>();

            if (currentElement == kvp.XmlTag)
            {
                kvp.ReadXml(reader);
                // Remove then add makes the last element for a column win; Remove ignores empty
                // names, so the ContainsToken check is what keeps a second empty-named entry out.
                Remove(kvp.Key);

                if (!ColumnUpdates.ContainsToken(kvp.Key))
                {
                    ColumnUpdates.AddTokenValuePair(kvp.Key, kvp.Value);
                }
            }
            else if (currentElement == "dbcolumnupdate")
            {
                // The attribute is read while the reader still sits on the start element, before
                // ReadString moves past its text.
                kvp.Key = reader["columnname"];
                kvp.Value = reader.ReadString();
                Remove(kvp.Key);

                if (!ColumnUpdates.ContainsToken(kvp.Key))
                {
                    ColumnUpdates.AddTokenValuePair(kvp.Key, kvp.Value);
                }
            }
        }

        public void Clear()
        {
            ColumnUpdates.Clear();
        }

        public void Add(string columnName, string columnValue)
        {
            // Null or empty column names are dropped silently.
            if (string.IsNullOrEmpty(columnName))
                return;

            Remove(columnName);
            ColumnUpdates.Add(columnName, columnValue);
        }

        private void Remove(string columnName)
        {
            if (string.IsNullOrEmpty(columnName))
                return;

            // The default pair has a null Key, so when nothing matches, the test below fails and
            // nothing is removed; matching is exact and case-sensitive.
            var currentKeyValuePair = new KeyValuePair<string, string>();

            foreach (var kvp in ColumnUpdates.Where(dp => dp.Key == columnName))
            {
                currentKeyValuePair = kvp;
                break;
            }

            if (currentKeyValuePair.Key == columnName)
                ColumnUpdates.Remove(currentKeyValuePair.Key);
        }
    }
}
