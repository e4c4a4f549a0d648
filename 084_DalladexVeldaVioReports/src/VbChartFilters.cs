using SyneRa;
using SyneRa.Exceptions;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D4F1F086-40C4-454D-A70A-A62EFF364A54")]
    [ComVisible(true)]
    public class VbChartFilters : IVbChartFilters
    {
        /// <summary>
        /// The one piece of state: it is created in the constructor and replaced only by
        /// AssignObject, so the sub-filter getters never see null here.
        /// </summary>
        private ChartFilters _chartFilters;

        public VbChartFilters()
        {
            _chartFilters = new ChartFilters();
        }

        /// <summary>
        /// An argument of any other IVbChartFilters type fails the cast and goes to
        /// HandleException, leaving the current filters unchanged. Null resets them to a new
        /// ChartFilters. Otherwise a deep clone is taken, so later edits to the source object do
        /// not show up here.
        /// </summary>
        public void AssignObject(IVbChartFilters chartFilters)
        {
            try
            {
                VbChartFilters tempFilters = (VbChartFilters)chartFilters;
                if (tempFilters == null)
                {
                    _chartFilters = new ChartFilters();
                }
                else
                {
                   _chartFilters = tempFilters._chartFilters.DeepClone();
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void ReadObject(string buffer)
        {
            try
            {
                // Reads into the existing object instead of building a new one. A parse failure is
                // only handled, and the caller gets no signal that it happened.
                _chartFilters.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public string WriteObject()
        {
            try
            {
                return _chartFilters.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // An empty string is the failure marker for callers that persist the XML.
                return string.Empty;
            }
        }

        public VbReportFilterActions ActionFilter
        {
            get
            {
                try
                {
                    // SetFilterFields keeps the reference it is given, so property changes made
                    // through the returned wrapper change this object's action filter directly.
                    VbReportFilterActions tempActionFilter = new VbReportFilterActions();
                    tempActionFilter.SetFilterFields(_chartFilters.ActionFilter);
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
                    // Null is ignored and the current filter stays in place. A non-null wrapper's
                    // own ReportFilterActions object is stored without copying, so the two objects
                    // share it from then on.
                    if (value == null) { return; }
                    _chartFilters.ActionFilter = value.GetActionFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public VbReportFilterDate DateFilter
        {
            get
            {
                try
                {
                    // This follows the same wrap-on-get pattern as ActionFilter. A new wrapper is
                    // built on every read.
                    VbReportFilterDate tempDateFilter = new VbReportFilterDate();
                    tempDateFilter.SetDateFilter(_chartFilters.DateFilter);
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
                    _chartFilters.DateFilter = value.GetDateFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public VbReportFilterLocations LocationFilter
        {
            get
            {
                try
                {
                    VbReportFilterLocations tempLocationFilter = new VbReportFilterLocations();
                    tempLocationFilter.SetLocationFilter(_chartFilters.LocationFilter);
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
                    // Like the other setters, null leaves the existing location filter untouched
                    // instead of clearing it.
                    if (value == null) { return; }
                    _chartFilters.LocationFilter = value.GetLocationFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public VbReportFilterCardSource CardSourceFilter
        {
            get
            {
                try
                {
                    VbReportFilterCardSource tempCardSourceFilter = new VbReportFilterCardSource();
                    // This shares the ReportFilterCardSources reference with the returned wrapper,
                    // as SetCardSourceFilter keeps the object it is passed.
                    tempCardSourceFilter.SetCardSourceFilter(_chartFilters.CardSourceFilter);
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
                    _chartFilters.CardSourceFilter = value.GetCardSourceFilter();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public ChartFilters.ChartIntervals Inverval
        {
            get
            {
                try
                {
                    return _chartFilters.Interval;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // Years is returned only when reading Interval throws.
                    return ChartFilters.ChartIntervals.Years;
                }
            }
            set
            {
                try
                {
                    _chartFilters.Interval = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// This tells us we need to display hourly totals instead of by day.
        /// </summary>
        public bool ShowHourlyTotals
        {
            get
            {
                try
                {
                    return _chartFilters.ShowHourlyTotals;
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
                    _chartFilters.ShowHourlyTotals = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public string GetCommandStringForChart(int currentCardSourceId, int currentLocationId,
           VbStringList availableCardSourceIds)
        {
            try
            {
                List<int> tempList = new List<int>();
                // Ids that do not parse as integers are dropped silently. For example, ["3", "x",
                // "7"] becomes [3, 7]. A null list throws here, which is handled, and the method
                // then returns an empty string.
                foreach (string listItem in availableCardSourceIds.StringList)
                {
                    int sourceKey;
                    if (int.TryParse(listItem, out sourceKey))
                    {
                        tempList.Add(sourceKey);
                    }
                }
                // Query building is left to Queries, and this class only supplies its filters and
                // the converted id list.
                return Queries.GenerateChartCommandString(_chartFilters, currentCardSourceId, currentLocationId, tempList);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public void UpdateIntervalForDateChoice()
        {
            try
            {
                // This changes the wrapped ChartFilters in place, so a later read of Inverval
                // shows the result.
                _chartFilters.UpdateIntervalForDateChoice();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }
    }
}
