using System;

namespace Dalladex.MobileSync

{
    /// <summary>
    /// Class that holds location info (ID and Name)
    /// </summary>
    public class LocationInfo : IComparable<LocationInfo>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        #endregion

        #region IComparable<LocationInfo> Members

        /// <summary>
        /// Perform a comparison on the location names
        /// </summary>
        /// <param name="other">The other location info object</param>
        /// <returns>The result of comparing the names</returns>
        public int CompareTo(LocationInfo other)
        {
            // The comparison is a culture-sensitive comparison of Name. A null Name on this
            // object, or a null other, throws NullReferenceException. A null other.Name sorts
            // first.
            return Name.CompareTo(other.Name);
        }

        #endregion
    }
}
