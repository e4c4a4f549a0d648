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

        #endregion
    }
}
