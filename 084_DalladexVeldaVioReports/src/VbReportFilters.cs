using SyneRa;
using SyneRa.Exceptions;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// COM wrapper around ReportFilters. Each member handles its own exceptions and returns a
    /// fallback value, so COM callers never receive an exception from this class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6F8981A7-1CFB-4F12-8BEB-D3BB5A31EBCE")]
    [ComVisible(true)]
    public class VbReportFilters : IVbReportFilters
    {
        /// <summary>
        /// The module level report filters.  This is the only module level variable for this class.
        /// </summary>
        private ReportFilters _reportFilters;

        /// <summary>
        /// The default constructor for this class.  It creates the objects that the use of this class will need.
        /// </summary>
        public VbReportFilters()
        {
            _reportFilters = new ReportFilters();
        }

        /// <summary>
        /// This assigns the module level report filters with the contents of the passed VbReportFilters object.
        /// </summary>
        /// <param name="reportFilters">a valid VbReportFilters object</param>
        public void AssignObject(IVbReportFilters reportFilters)
        {
            try
            {
                // Only this concrete class can be assigned. Other implementations fail the cast,
                // the exception is handled, and the current filters are left unchanged.
                VbReportFilters tempFilters = (VbReportFilters)reportFilters;
                // A null argument resets to a new ReportFilters.
                if (tempFilters == null)
                {
                    _reportFilters = new ReportFilters();
                }
                else
                {
                   // Deep-cloned so the two wrappers do not share state afterwards.
                   _reportFilters = tempFilters._reportFilters.DeepClone();
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This gets the data kept for all filters in an xml file.  The caller can then save or use the file as it sees fit.
        /// </summary>
        /// <param name="buffer">A string buffer with the XML contents.  If Xml is an empty string then the filters are invalid.</param>
        public void ReadObject(string buffer)
        {
            try
            {
                // Reads into the existing object. A failed read can leave it partly updated.
                _reportFilters.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// The filters are saved into an Xml string.  We return this string.
        /// </summary>
        /// <returns>An Xml string containg the filter values</returns>
        public string WriteObject()
        {
            try
            {
                return _reportFilters.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // An empty string signals a failed write, not an empty filter set.
                return string.Empty;
            }
        }

        /// <summary>
        /// This builds the query string for logs.
        /// </summary>
        /// <param name="currentLocationId">The current location Id - may be an Int32 minvalue if no location is required</param>
        /// <param name="currentCardSourceId">The current card source id - may be an Int32 minvalue if no card source is required</param>
        /// <param name="currentCardholderId">The current cardholder id - may be an Int32 minvalue if no cardholder is required</param>
        /// <param name="currentUserId">The current user id (operator)</param>
        /// <param name="includeTableKeys">Tells us to include table keys in the log data</param>
        /// <param name="edition">Tells us the edition of the database</param>
        /// <param name="availableCardSourceIds">The available card Sources</param>
        public string GetLogPersonCommandString(int currentLocationId, int currentCardSourceId, string currentCardholderId,
            int currentUserId, bool includeTableKeys, int edition, VbStringList availableCardSourceIds)
        {
            try
            {
                List<int> tempList = new List<int>();
                // A null availableCardSourceIds throws here, and an empty string is returned.
                // Items that are not integers are dropped.
                foreach (string listItem in availableCardSourceIds.StringList)
                {
                    int sourceKey;
                    if (int.TryParse(listItem, out sourceKey))
                    {
                        tempList.Add(sourceKey);
                    }
                }

                // Returns the same query as GetCommandStringForReport because both call
                // GenerateLogPersonCommandString with the same arguments.
                return Queries.GenerateLogPersonCommandString(_reportFilters, currentLocationId, currentCardSourceId, currentCardholderId,
                currentUserId, includeTableKeys, edition, tempList);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// actions filters
        /// </summary>
        public VbReportFilterActions ActionFilter
        {
            get
            {
                try
                {
                    // The getter returns a new wrapper around the shared inner filter, so changes
                    // through it apply to these report filters.
                    VbReportFilterActions tempActionFilter = new VbReportFilterActions();
                    tempActionFilter.SetFilterFields(_reportFilters.ActionFilter);
                    return tempActionFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    // Null is ignored rather than clearing the filter. The same rule applies to
                    // every filter setter in this class.
                    if (value == null) { return; }
                    // The wrapper's inner object is stored by reference and is then shared with
                    // the caller.
                    _reportFilters.ActionFilter = value.GetActionFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// card source filters
        /// </summary>
        public VbReportFilterCardSource CardSourceFilter
        {
            get
            {
                try
                {
                    VbReportFilterCardSource tempCardSourceFilter = new VbReportFilterCardSource();
                    tempCardSourceFilter.SetCardSourceFilter(_reportFilters.CardSourceFilter);
                    return tempCardSourceFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.CardSourceFilter = value.GetCardSourceFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// date filters
        /// </summary>
        public VbReportFilterDate DateFilter
        {
            get
            {
                try
                {
                    VbReportFilterDate tempDateFilter = new VbReportFilterDate();
                    tempDateFilter.SetDateFilter(_reportFilters.DateFilter);
                    return tempDateFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.DateFilter = value.GetDateFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// column filters
        /// </summary>
        public VbReportFilterDbColumns ColumnFilter
        {
            get
            {
                try
                {
                    // Column filter: new wrapper, shared inner object.
                    VbReportFilterDbColumns tempColumnFilter = new VbReportFilterDbColumns();
                    tempColumnFilter.SetColumnFilter(_reportFilters.ColumnFilter);
                    return tempColumnFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.ColumnFilter = value.GetColumnFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// flag filters
        /// </summary>
        public VbReportFilterFlags FlagFilter
        {
            get
            {
                try
                {
                    // Flag filter: new wrapper, shared inner object.
                    VbReportFilterFlags tempFlagFilter = new VbReportFilterFlags();
                    tempFlagFilter.SetFlagFilter(_reportFilters.FlagFilter);
                    return tempFlagFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.FlagFilter = value.GetFlagFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// location filters
        /// </summary>
        public VbReportFilterLocations LocationFilter
        {
            get
            {
                try
                {
                    VbReportFilterLocations tempLocationFilter = new VbReportFilterLocations();
                    tempLocationFilter.SetLocationFilter(_reportFilters.LocationFilter);
                    return tempLocationFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.LocationFilter = value.GetLocationFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// search field filters
        /// </summary>
        public VbReportFilterLookupSearchFields SearchFieldFilter
        {
            get
            {
                try
                {
                    // Search fields and host-borrower search fields are kept as separate filters.
                    // They use the same wrapper type but different inner objects.
                    VbReportFilterLookupSearchFields tempSearchFilter = new VbReportFilterLookupSearchFields();
                    tempSearchFilter.SetFilterFields(_reportFilters.SearchFieldFilter);
                    return tempSearchFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.SearchFieldFilter = value.GetFilterFields();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// search field filters for host borrowers
        /// </summary>
        public VbReportFilterLookupSearchFields HostBorrowerSearchFieldFilter
        {
            get
            {
                try
                {
                    // This reads HostBorrowerSearchFieldFilter, not SearchFieldFilter.
                    VbReportFilterLookupSearchFields tempSearchFilter = new VbReportFilterLookupSearchFields();
                    tempSearchFilter.SetFilterFields(_reportFilters.HostBorrowerSearchFieldFilter);
                    return tempSearchFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    // Writes only the host-borrower search filter. SearchFieldFilter is not
                    // touched.
                    _reportFilters.HostBorrowerSearchFieldFilter = value.GetFilterFields();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// session filters
        /// </summary>
        public VbReportFilterSessions SessionFilter
        {
            get
            {
                try
                {
                    VbReportFilterSessions tempSessionFilter = new VbReportFilterSessions();
                    tempSessionFilter.SetSessionFilter(_reportFilters.SessionFilter);
                    return tempSessionFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.SessionFilter = value.GetSessionFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// user/operator filters
        /// </summary>
        public VbReportFilterUsers UserFilter
        {
            get
            {
                try
                {
                    VbReportFilterUsers tempUserFilter = new VbReportFilterUsers();
                    tempUserFilter.SetUserFilter(_reportFilters.UserFilter);
                    return tempUserFilter;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    if (value == null) { return; }
                    _reportFilters.UserFilter = value.GetUserFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// This will re-generate the evacuation report filters for date range only
        /// Don't want to regen the filters using BuildEvacuationReportFilter in that routine we also reset the Host/Borrower Filters which can't be changed on this report.
        /// </summary>
        /// <param name="last24HoursOnly">Tells us if we are only want to see the last 24 hours - if not then we take all data for today.</param>
        public void SetEvacuationReportDateRange(bool last24HoursOnly)
        {
            try
            {
                // Passed by ref so Utilities can change or replace _reportFilters in place while
                // the other filters are kept.
                Utilities.SetEvacuationReportDateRange(ref _reportFilters, last24HoursOnly);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will re-generate the evacuation report filters as the data is defined in Utilities.
        /// </summary>
        /// <param name="last24HoursOnly">Tells us if we are only want to see the last 24 hours - if not then we take all data for today.</param>
        public void BuildEvacuationReportFilters(bool last24HoursOnly)
        {
            try
            {
                // Replaces the whole filter set, so any filter the client set earlier is lost. Use
                // SetEvacuationReportDateRange to change only the dates.
                _reportFilters = Utilities.BuildEvacuationReportFilter(last24HoursOnly);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will re-generate the today's report filters as the data is defined in Utilities.
        /// </summary>
        public void BuildTodaysReportFilters()
        {
            try
            {
                // Each Build method swaps in a new ReportFilters. Wrappers obtained earlier from
                // the getters still point to the old inner filters.
                _reportFilters = Utilities.BuildTodaysReportFilters();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will re-generate this week's report filters as the data is defined in Utilities.
        /// </summary>
        public void BuildThisWeeksReportFilters()
        {
            try
            {
                _reportFilters = Utilities.BuildThisWeeksReportFilters();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will re-generate this month's report filters for the month to date.
        /// </summary>
        public void BuildThisMonthsReportFilters()
        {
            try
            {
                _reportFilters = Utilities.BuildThisMonthsReportFilters();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will re-generate this year's report filters for the Year to date.
        /// </summary>
        public void BuildThisYearsReportFilters()
        {
            try
            {
                _reportFilters = Utilities.BuildThisYearsReportFilters();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will re-generate all time report filters.
        /// </summary>
        public void BuildAllTimeReportFilters()
        {
            try
            {
                _reportFilters = Utilities.BuildAllTimeReportFilters();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This builds the query string for logs.
        /// </summary>
        /// <param name="currentLocationId">The current location Id - may be an Int32 minvalue if no location is required</param>
        /// <param name="currentCardSourceId">The current card source id - may be an Int32 minvalue if no card source is required</param>
        /// <param name="currentCardholderId">The current cardholder id - may be an Int32 minvalue if no cardholder is required</param>
        /// <param name="currentUserId">The current user id (operator)</param>
        /// <param name="includeTableKeys">Tells us to include table keys in the log data</param>
        /// <param name="edition">Tells us the edition of the database</param>
        /// <param name="availableCardSourceIds">The available card Sources</param>
        public string GetCommandStringForReport(int currentLocationId, int currentCardSourceId, string currentCardholderId,
            int currentUserId, bool includeTableKeys, int edition, VbStringList availableCardSourceIds)
        {
            try
            {
                List<int> tempList = new List<int>();
                // Entries that are not integers are skipped. A null list gives an empty return.
                foreach (string listItem in availableCardSourceIds.StringList)
                {
                    int sourceKey;
                    if (int.TryParse(listItem, out sourceKey))
                    {
                        tempList.Add(sourceKey);
                    }
                }

                // Produces the same query as GetLogPersonCommandString.
                return Queries.GenerateLogPersonCommandString(_reportFilters, currentLocationId, currentCardSourceId, currentCardholderId,
                currentUserId, includeTableKeys, edition, tempList);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// This cleans up the names for the newly create Display Columns.
        /// </summary>
        /// <param name="displayColumn">The Column to update</param>
        /// <param name="renameAmbiguousFields">Should we rename ambiguous fields (e.g. Name.</param>
        /// <param name="cardSourceNameAlreadyMapped">Is the card source name already mapped.</param>
        /// <returns>The new name for the display column</returns>
        public string GetColumnNameForLogDefinitionColumn(Utilities.ReportDisplayColumns displayColumn, bool renameAmbiguousFields, bool cardSourceNameAlreadyMapped)
        {
            try
            {
                // Does not read _reportFilters. The result depends only on the arguments.
                return Queries.GetNameForLogDefinitionColumn(displayColumn, renameAmbiguousFields, cardSourceNameAlreadyMapped);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }
    }
}
