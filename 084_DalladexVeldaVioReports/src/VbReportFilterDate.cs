using System;
using SyneRa.Exceptions;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Exposes a class that provides support for reading or writing an XML fragment and calculating dates based on DateRange choices.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("8E773348-C664-467C-AD99-618B4592AB72")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VbReportFilterDate : IVbReportFilterDate
    {
        /// <summary>
        /// Private: Date filter
        /// </summary>
        private ReportFilterDate _dateFilter;

        /// <summary>
        /// Public: Class constructor
        /// </summary>
        public VbReportFilterDate()
        {
            // Starts with a fresh filter so every property and XML call has a target before
            // anything is staged.
            _dateFilter = new ReportFilterDate();
        }

        /// <summary>
        /// Returns the date filter.
        /// </summary>
        /// <returns>Reference to staged date filter</returns>
        internal ReportFilterDate GetDateFilter()
        {
            return _dateFilter;
        }

        /// <summary>
        /// Stages a date filter.
        /// </summary>
        /// <param name="dateFilter">Date filter to stage</param>
        internal void SetDateFilter(ReportFilterDate dateFilter)
        {
            // A null filter resets to defaults instead of leaving the wrapper without a filter.
            if (dateFilter == null)
            {
                _dateFilter = new ReportFilterDate();
            }
            else
            {
                // Stores a deep clone, so later changes to the caller's filter do not reach this
                // wrapper.
                _dateFilter = dateFilter.DeepClone();
            }
        }

        /// <summary>
        /// Assigns this object to the specified object.
        /// </summary>
        /// <param name="dateFilter">The object to which to assign this object.</param>
        public void AssignObject(IVbReportFilterDate dateFilter)
        {
            try
            {
                // Only a VbReportFilterDate is accepted; any other implementation of the interface
                // makes this cast throw, which is handed to HandleException and leaves the current
                // filter in place.
                var vbReportFilterDate = (VbReportFilterDate)dateFilter;
                // A null argument resets this wrapper to a default date filter.
                if (vbReportFilterDate == null)
                {
                    _dateFilter = new ReportFilterDate();
                    return;
                }
                // Stores a deep clone of the source's filter, so later changes to either wrapper
                // do not reach the other.
                _dateFilter = vbReportFilterDate._dateFilter.DeepClone();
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
                // Reads into the existing filter rather than replacing it, so references from
                // GetDateFilter stay current.
                _dateFilter.ReadXml(buffer);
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
                return _dateFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // Scripting callers receive an empty string rather than an exception when writing
                // fails.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the date option.
        /// </summary>
        /// <value>
        /// An index into the LogChoiceDateRange enumeration.
        /// </value>
        public ReportFilterDate.LogChoiceDateRange DateOption
        {
            get
            {
                try
                {
                    return _dateFilter.DateOption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure the getter reports All, the widest range, rather than throwing to
                    // the scripting client.
                    return ReportFilterDate.LogChoiceDateRange.All;
                }
            }
            set
            {
                try
                {
                    _dateFilter.DateOption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the report start date when the date range is set to custom.
        /// </summary>
        /// <value>
        /// Custom report start date.
        /// </value>
        public DateTime StartDate
        {
            get
            {
                try
                {
                    return _dateFilter.StartDate;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure the start date falls back to the start of today.
                    return DateTime.Today;
                }
            }
            set
            {
                try
                {
                    _dateFilter.StartDate = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the report end date when the date range is set to custom.
        /// </summary>
        /// <value>
        /// Custom report end date.
        /// </value>
        public DateTime EndDate
        {
            get
            {
                try
                {
                    return _dateFilter.EndDate;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure the end date falls back to the current time, so it is not earlier
                    // than the start fallback.
                    return DateTime.Now;
                }
            }
            set
            {
                try
                {
                    _dateFilter.EndDate = value;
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
                    return _dateFilter.AllowOverride;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    _dateFilter.AllowOverride = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Returns the report starting date based on the specified LogChoiceDateRange.
        /// </summary>
        /// <param name="dateRange">Date range indicator</param>
        /// <returns>Report starting date</returns>
        public DateTime GetRangeStartDate(ReportFilterDate.LogChoiceDateRange dateRange)
        {
            try
            {
                // Works from the range choice alone and does not read or change the staged filter.
                return Utilities.GetRangeStartDate(dateRange);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // On failure both range helpers return the current time.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Returns the report ending date based on the specified LogChoiceDateRange.
        /// </summary>
        /// <param name="dateRange">Date range indicator</param>
        /// <returns>Report ending date</returns>
        public DateTime GetRangeEndDate(ReportFilterDate.LogChoiceDateRange dateRange)
        {
            try
            {
                return Utilities.GetRangeEndDate(dateRange);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return DateTime.Now;
            }
        }
    }
}
