using System;

namespace Dalladex.Database.DataTransfer
{
    public class DataColumnMappingInfo : IComparable
    {
        public string ColumnName { get; set; }

        #region Public Methods

        /// <summary>
        /// Orders by ColumnName with culture-sensitive comparison. obj must be a
        /// DataColumnMappingInfo, and neither name may be null.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.ColumnName.CompareTo(((DataColumnMappingInfo)obj).ColumnName);
        }

        /// <summary>
        /// Equal when the column names are equal, so a list of mapped columns can be searched by name.
        /// </summary>
        public override bool Equals(object obj)
        {
            DataColumnMappingInfo other = obj as DataColumnMappingInfo;
            return other != null && string.Equals(this.ColumnName, other.ColumnName);
        }

        public override int GetHashCode()
        {
            return (this.ColumnName ?? string.Empty).GetHashCode();
        }

        #endregion
    }
}
