/*
 * Describes one table by name, type and primary key, and saves and loads those three values as
 * named XML elements through the base class hooks. It can also take its name and key from a
 * VB6-style XML string. Equality compares all three fields, and ordering groups tables by type
 * before name.
 */
using System;
using SyneRa;

namespace Dalladex.Database
{
    /// <summary>
    /// Class containing the Dalladex Database Schema Table Information.
    /// </summary>
    public class DalladexSchemaTable : DalladexBaseClass<DalladexSchemaTable>, IEquatable<DalladexSchemaTable>, IComparable<DalladexSchemaTable>
    {
        public const string XmlTagConst = "Dalladex.Database.TableInfo";

        /// <summary>
        /// The name of the table.
        /// </summary>
        public String TableName { get; set; }
        
        
        /// <summary>
        /// The table type.
        /// </summary>
        public String TableType { get; set; }


        /// <summary>
        /// The Primary Key to the table
        /// </summary>
        public String PrimaryKey { get; set; }


        public override String XmlTag
        {
            get { return XmlTagConst; }
        }


        /// <summary>
        /// Unknown element names are ignored, so a missing element leaves that property at its
        /// current value.
        /// </summary>
        public override void ReadXmlElement(System.Xml.XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "TableName":
                    TableName = reader.ReadString();
                    break;

                case "TableType":
                    TableType = reader.ReadString();
                    break;

                case "PrimaryKey":
                    PrimaryKey = reader.ReadString();
                    break;
            }
        }


        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("TableName", TableName);
            xmlClassWriter.WriteString("TableType", TableType);
            xmlClassWriter.WriteString("PrimaryKey", PrimaryKey);
        }


        /// <summary>
        /// Follows the nested Command, SelectStatement and SelectTableChoice tags. When external
        /// databases are not allowed, the table name comes from the default instead of TableList,
        /// but the primary key is read either way. Empty input changes nothing, and TableType is
        /// never touched.
        /// </summary>
        public void LoadTableInfoFromVb6Xml(string vb6Xml)
        {
            if (String.IsNullOrEmpty(vb6Xml))
                return;

            var selectTableChoice = vb6Xml.ReadTagValue("Command").ReadTagValue("SelectStatement").ReadTagValue("SelectTableChoice");
            if (Features.Instance().AllowExternalDatabase())
            {
                TableName = selectTableChoice.ReadTagValue("TableList");
            }
            else
            {
                TableName = DatabaseUtilities.GetDefaultTableName();
            }
            PrimaryKey = selectTableChoice.ReadTagValue("PrimaryKey");
        }


        public bool Equals(DalladexSchemaTable other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Ordinal and case-sensitive; two null fields count as equal.
            return string.Equals(TableName, other.TableName) && string.Equals(TableType, other.TableType) && string.Equals(PrimaryKey, other.PrimaryKey);
        }


        /// <summary>
        /// Orders by TableType, then by TableName, both ordinal, and a null string sorts before any
        /// text. For example, ("TABLE", "Orders") comes before ("VIEW", "Accounts") because the
        /// types are compared first. Returning 1 puts a null other before this one.
        /// </summary>
        public int CompareTo(DalladexSchemaTable other)
        {
            if (other == null)
            {
                return 1;
            }

            if (!string.Equals(TableType, other.TableType))
            {
                return String.Compare(TableType, other.TableType, StringComparison.Ordinal);
            }
            
            return String.Compare(TableName, other.TableName, StringComparison.Ordinal);
        }
    }
}
