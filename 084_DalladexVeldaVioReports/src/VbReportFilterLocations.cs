using System;
using SyneRa.Exceptions;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Exposes a class that provides support to reading or writing an XML fragment containing a list of locations.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("3E9B26E9-1165-4C18-830F-4143AD3FF2B5")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VbReportFilterLocations : IVbReportFilterLocations
    {
        /// <summary>
        /// Private: Location filter
        /// </summary>
        private ReportFilterLocations _locationFilter;

        /// <summary>
        /// Public: Class constructor
        /// </summary>
        public VbReportFilterLocations()
        {
            // Starts with a fresh location filter so the wrapper always has one to read and write.
            _locationFilter = new ReportFilterLocations();
        }

        /// <summary>
        /// Returns the location filter.
        /// </summary>
        /// <returns>Reference to staged location filter</returns>
        internal ReportFilterLocations GetLocationFilter()
        {
            return _locationFilter;
        }

        /// <summary>
        /// Stages a location filter.
        /// </summary>
        /// <param name="locationFilter">Location filter to stage</param>
        internal void SetLocationFilter(ReportFilterLocations locationFilter)
        {
            if (locationFilter == null)
            {
                _locationFilter = new ReportFilterLocations();
            }
            else
            {
                // Stores the caller's instance itself, so both sides share later changes.
                _locationFilter = locationFilter;
            }
        }

        /// <summary>
        /// Assigns this object to the specified object.
        /// </summary>
        /// <param name="locationFilter">The object to which to assign this object.</param>
        public void AssignObject(IVbReportFilterLocations locationFilter)
        {
            try
            {
                // Only a VbReportFilterLocations is accepted; any other implementation makes the
                // cast throw, which is handled and leaves the current filter unchanged.
                var vbReportFilterLocations = (VbReportFilterLocations)locationFilter;
                // A null argument resets to a default location filter.
                if (vbReportFilterLocations == null)
                {
                    _locationFilter = new ReportFilterLocations();
                    return;
                }
                // Deep clones the source, so this wrapper and the source then change
                // independently.
                _locationFilter = vbReportFilterLocations._locationFilter.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Reads the contents of the report object into this object using XML.
        /// </summary>
        /// <param name="buffer">The object XML</param>
        public void ReadObject(string buffer)
        {
            try
            {
                _locationFilter.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Writes the contents of the report object using XML.
        /// </summary>
        /// <returns>The object XML</returns>
        public string WriteObject()
        {
            try
            {
                return _locationFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the location option.
        /// </summary>
        /// <value>
        /// An index into the LogChoiceLocation enumeration.
        /// </value>
        public LogChoiceLocation LocationOption
        {
            get
            {
                try
                {
                    return _locationFilter.LocationOption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure the getter reports AllLocations rather than throwing.
                    return LogChoiceLocation.AllLocations;
                }
            }
            set
            {
                try
                {
                    _locationFilter.LocationOption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the location list.
        /// </summary>
        /// <value>
        /// An SyneRa.VbStringList collection where each item in a collection is a location Hdid.
        /// </value>
        public SyneRa.VbStringList LocationList
        {
            get
            {
                try
                {
                    // Builds a new list on each read, so editing the returned list does not change
                    // the filter; set the property again to apply changes.
                    var vbLocationList = new SyneRa.VbStringList();
                    foreach (var locationHdid in _locationFilter.LocationList)
                    {
                        // Each Hdid is written in invariant culture so scripting clients get plain
                        // digits whatever the locale.
                        vbLocationList.Add(locationHdid.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    return vbLocationList;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return new SyneRa.VbStringList();
                }
            }
            set
            {
                try
                {
                    // The list is cleared before the null check, so assigning null empties the
                    // location selection.
                    _locationFilter.LocationList.Clear();

                    if (value == null)
                    {
                        return;
                    }

                    foreach (var locationHdidStr in value.StringList)
                    {
                        int locationHdid;
                        // Entries that are not integers are skipped without notice; duplicates are
                        // added as given.
                        if (int.TryParse(locationHdidStr, out locationHdid))
                        {
                            _locationFilter.LocationList.Add(locationHdid);                        
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets allow override of this filter.
        /// </summary>
        /// <value>
        /// Allow override of this filter.
        /// </value>
        public bool AllowOverride
        {
            get
            {
                try
                {
                    return _locationFilter.AllowOverride;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure override is reported as not allowed.
                    return false;
                }
            }
            set
            {
                try
                {
                    _locationFilter.AllowOverride = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }
    }
}
