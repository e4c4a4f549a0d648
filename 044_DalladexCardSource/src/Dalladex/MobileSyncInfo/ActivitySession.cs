using System;

namespace Dalladex.MobileSyncInfo
{
    /// <summary>
    /// A named activity session and the time it was last updated. Sessions sort by name using the
    /// current culture's comparison.
    /// </summary>
    public class ActivitySession : IComparable<ActivitySession>
    {
        #region Public Properties
        /// <summary>
        /// Session name of an Activity
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Date of most recent creation of an Activity session in Express
        /// </summary>
        public DateTime LastUpdate { get; set; }
        #endregion

        #region Implementation of IComparable<ActivitySession>
        /// <summary>
        /// Throws if this session's Name is null.
        /// </summary>
        public int CompareTo(ActivitySession other) => Name.CompareTo(other.Name);

        #endregion
    }
}
