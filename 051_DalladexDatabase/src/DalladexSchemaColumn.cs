using System;
using System.Data;

namespace Dalladex.Database
{
    /// <summary>
    /// Class containing a Database schema Column.
    /// </summary>
    public class DalladexSchemaColumn :IComparable
    {
        /// <summary>
        /// The name of the Column.
        /// </summary>
        public String ColumnName { get; set; }


        /// <summary>
        /// The Caption/Description of the Column.
        /// </summary>
        public String Caption { get; set; }


        /// <summary>
        /// The provider dependend data type of the Column.
        /// </summary>
        public String ProviderDataType { get; set; }

 
        /// <summary>
        /// The general DbType of the Colum.
        /// </summary>
        public DbType DbType { get; set; }


        /// <summary>
        /// The maximum length of the field.
        /// </summary>
        public Int64 FieldSize { get; set; }

        /// <summary>
        /// Compares the Column name of this object with another
        /// DalladexSchemaColumn object.
        /// </summary>
        /// <param name="obj">The Dalladex schema column to compare against.</param>
        /// <returns>Returns and integer less than 0, 0 or greater than 0.</returns>
        public Int32 CompareTo(Object obj)
        {
            // Throws InvalidCastException for other types and NullReferenceException for null.
            DalladexSchemaColumn column = (DalladexSchemaColumn)obj;
            // Ordinal comparison is case-sensitive, so "ID" sorts before "id".
            return String.Compare(ColumnName, column.ColumnName, StringComparison.Ordinal);
        }
    }
}
