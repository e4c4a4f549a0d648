/*
 * Names a table and its identity column; instances sort by TableName.
 */
using System;

namespace Dalladex.Database.DataTransfer
{
    public class DataTableMappingInfo : IComparable
    {
        public string TableName { get; set; }
        public string TableIdentityColumnName { get; set; }

        #region Public Methods

        public int CompareTo(object obj)
        {
            // Throws if obj is null or another type.
            return this.TableName.CompareTo(((DataTableMappingInfo)obj).TableName);
        }

        #endregion
    }
}
