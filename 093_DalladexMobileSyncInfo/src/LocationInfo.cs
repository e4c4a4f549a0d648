/*
 * Pairs a location id with its display name and orders locations by name through the
 * culture-sensitive string CompareTo.
 */
using System;

namespace Dalladex.MobileSyncInfo
{
    public class LocationInfo : IComparable<LocationInfo>
    {
        public int Id { get; set; }
        public string Name { get; set; }

        #region IComparable<LocationInfo> Members

        public int CompareTo(LocationInfo other)
        {
            return Name.CompareTo(other.Name);
        }

        #endregion
    }
}
