/*
 * Holds the settings for a report chart: the time interval used to group data, an hourly-totals
 * flag, and four sub-filters for actions, dates, locations and card sources.
 * UpdateIntervalForDateChoice derives the interval from the date filter's range. UseDateNames
 * reads that interval together with the date option, so its answer depends on the interval having
 * been set first. The sub-filter properties never return null, and values assigned to them are
 * stored as deep clones. ReadXmlElement, WriteXml and DeepClone carry all six settings under the
 * same names.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using SyneRa.Extensions;
using System.Xml;

namespace Dalladex.VeldaVio.Reports
{
    public class ChartFilters : DalladexBaseClass<ChartFilters>
    {
        /// <summary>
        /// Upper bounds used by UpdateIntervalForDateChoice: a range of at most 36 hours is charted
        /// by hour, at most 45 days by day, and at most 18 months by month; anything longer falls
        /// back to years.
        /// </summary>
        private const long MaxHoursIntervalLength = 36;
        private const long MaxDaysIntervalLength = 45;
        private const long MaxMonthsIntervalLength = 18;
        /// <summary>
        /// Used by UseDateNames to decide whether a custom range is short enough to label with
        /// month or day names.
        /// </summary>
        private const long MonthsPerYear = 12;
        private const long DaysPerWeek = 7;

#region Enums
        /// <summary>
        /// Grouping unit for chart data, from coarsest to finest; Years is the value set in the
        /// constructor and passed as the fallback when reading XML.
        /// </summary>
        public enum ChartIntervals
        {
            Years,
            Months,
            Days,
            Hours
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public enum ChartActions
        {
            CheckInByDate,
            CheckInByHour,
            CheckOutByDate,
            CheckOutByHour,
            FailedCheckInsByDate,
            FailedCheckInsByHour,
            FailedCheckOutsByDate,
            FailedCheckOutsByHour,
            SignInByDate,
            SignInByHour,
            SignOutByDate,
            SignOutByHour,
            FailedSignInByDate,
            FailedSignInByHour,
            FailedSignOutByDate,
            FailedSignOutByHour,
            RecordsAddedByDate,
            RecordsAddedByHour,
            CardsPrintedByDate,
            CardsPrintedByHour,
            /// <summary>
            /// As the last member, Count gets the value 20, the number of actions declared before
            /// it.
            /// </summary>
            Count
        }

#endregion

#region Properties
        public ChartIntervals Interval { get; set; }

        /// <summary>
        /// Only stored, cloned and serialized in this class; the constructor sets it to false.
        /// </summary>
        public Boolean ShowHourlyTotals { get; set; }

        private ReportFilterActions _actionFilter;
        /// <summary>
        /// Created lazily on first read, so callers can use it without a null check; assigning null
        /// resets it to a fresh default instead of storing null. The other three filter properties
        /// follow the same pattern.
        /// </summary>
        public ReportFilterActions ActionFilter
        {
            get
            {
                if (_actionFilter == null)
                    _actionFilter = new ReportFilterActions();
                return _actionFilter;
            }
            set
            {
                if (value == null)
                    _actionFilter = new ReportFilterActions();
                else
                    _actionFilter = value.DeepClone();
            }
        }

        private ReportFilterDate _dateFilter;
        public ReportFilterDate DateFilter
        {
            get
            {
                if (_dateFilter == null)
                    _dateFilter = new ReportFilterDate();
                return _dateFilter;
            }
            set
            {
                if (value == null)
                    _dateFilter = new ReportFilterDate();
                else
                    _dateFilter = value.DeepClone();
            }
        }

        private ReportFilterLocations _locationFilter;
        public ReportFilterLocations LocationFilter
        {
            get
            {
                if (_locationFilter == null)
                    _locationFilter = new ReportFilterLocations();
                return _locationFilter;
            }
            set
            {
                if (value == null)
                    _locationFilter = new ReportFilterLocations();
                else
                    _locationFilter = value.DeepClone();
            }
        }

        private ReportFilterCardSources _cardSourceFilter;
        public ReportFilterCardSources CardSourceFilter
        {
            get
            {
                if (_cardSourceFilter == null)
                    _cardSourceFilter = new ReportFilterCardSources();
                return _cardSourceFilter;
            }
            set
            {
                if (value == null)
                    _cardSourceFilter = new ReportFilterCardSources();
                else
                    _cardSourceFilter = value.DeepClone();
            }
        }

#endregion

        /// <summary>
        /// AllowOverride is turned off only on the date, location and card-source filters created
        /// here; the action filter keeps whatever its own constructor sets.
        /// </summary>
        public ChartFilters() : base()
        {
            Interval = ChartIntervals.Years;
            ShowHourlyTotals = false;
            _actionFilter = new ReportFilterActions();
            _dateFilter = new ReportFilterDate();
            _locationFilter = new ReportFilterLocations();
            _cardSourceFilter = new ReportFilterCardSources();

            _dateFilter.AllowOverride = false;
            _locationFilter.AllowOverride = false;
            _cardSourceFilter.AllowOverride = false;
        }

#region Methods
        public void UpdateIntervalForDateChoice()
        {
            // Applied first so that the StartDate and EndDate read below reflect the currently
            // chosen date option.
            DateFilter.ApplyDateOption();

            DateTime start = DateFilter.StartDate;
            DateTime end = DateFilter.EndDate;

            // The checks run from coarsest to finest, and each check that passes overwrites the
            // previous result, so the finest fitting unit wins. For a 10-day range, 10 is at most
            // 45, which sets Days; 240 hours is more than 36, so Days stays. A 30-hour range ends
            // at Hours.
            Interval = ChartIntervals.Years;
            if (end.MonthDiff(start) <= MaxMonthsIntervalLength)
                Interval = ChartIntervals.Months;
            if ((end - start).TotalDays <= MaxDaysIntervalLength)
                Interval = ChartIntervals.Days;
            if ((end - start).TotalHours <= MaxHoursIntervalLength)
                Interval = ChartIntervals.Hours;
        }

        /// <summary>
        /// True for the current-week and current-year options. For a custom range it is true only
        /// when today lies strictly inside the range and the range spans fewer than 12 months under
        /// the Months interval, or fewer than 7 whole days under the Days interval. Every other
        /// option or interval, including Hours and Years, gives false.
        /// </summary>
        public Boolean UseDateNames()
        {
            Boolean result = false;

            DateTime start = DateFilter.StartDate;
            DateTime end = DateFilter.EndDate;

            switch (DateFilter.DateOption)
            {
                case ReportFilterDate.LogChoiceDateRange.CurrentWeek:
                    result = true;
                    break;
                case ReportFilterDate.LogChoiceDateRange.CurrentYear:
                    result = true;
                    break;
                case ReportFilterDate.LogChoiceDateRange.Custom:
                    if (DateTime.Today > DateFilter.StartDate && DateTime.Today < DateFilter.EndDate)
                    {
                        if (Interval == ChartIntervals.Months)
                        {
                            result = (end.MonthDiff(start) < MonthsPerYear);
                        }
                        else if (Interval == ChartIntervals.Days)
                        {
                            // Days is the whole-day part of the span, so a span of 6 days and 23
                            // hours counts as 6 and passes.
                            result = ((end - start).Days < DaysPerWeek);
                        }
                    }
                    break;
            }

            return result;
        }

        public Boolean IncludeLocations()
        {
            // False only when the option asks for selected locations but the list is empty; any
            // other option includes locations.
            return LocationFilter.LocationOption != LogChoiceLocation.SelectedLocations || LocationFilter.LocationList.Count > 0;
        }

        public Boolean IncludeCardSources()
        {
            // Same rule for card sources: choosing selected cardholder groups with an empty list
            // is the only case that excludes them.
            return CardSourceFilter.CardSourceOption != ReportFilterCardSources.LogChoiceCardSources.SelectedCardholderGroups ||
                CardSourceFilter.CardSourceList.Count > 0;
        }

#endregion

#region Xml Serialization
        // These are the key values for reading as they are written - case and spelling count!
        public override string XmlTag { get { return "ChardFilters"; } }

        /// <summary>
        /// Element names without a case here are ignored. Nested filters are read through the
        /// property getters, which create the target object first if it is missing.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "Interval":
                    // Years and false are passed as the fallback values to the reader extensions.
                    Interval = reader.ReadEnum(ChartIntervals.Years);
                    break;
                case "ShowHourlyTotals":
                    ShowHourlyTotals = reader.ReadBool(false);
                    break;
                case "ActionFilter":
                    ActionFilter.ReadXml(reader);
                    break;
                case "DateFilter":
                    DateFilter.ReadXml(reader);
                    break;
                case "LocationFilter":
                    LocationFilter.ReadXml(reader);
                    break;
                case "CardSourceFilter":
                    CardSourceFilter.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // These element names must match the cases in ReadXmlElement for written XML to read
            // back into the same properties.
            xmlClassWriter.WriteEnum("Interval", Interval);
            xmlClassWriter.WriteBool("ShowHourlyTotals", ShowHourlyTotals);
            xmlClassWriter.WriteClass("ActionFilter", ActionFilter);
            xmlClassWriter.WriteClass("DateFilter", DateFilter);
            xmlClassWriter.WriteClass("LocationFilter", LocationFilter);
            xmlClassWriter.WriteClass("CardSourceFilter", CardSourceFilter);
        }

        /// <summary>
        /// The object initializer runs after the constructor, so the fresh sub-filters the
        /// constructor creates are replaced. The property setters also deep clone the values they
        /// receive.
        /// </summary>
        public override ChartFilters DeepClone()
        {
            return new ChartFilters()
            {
                Interval = this.Interval,
                ShowHourlyTotals = this.ShowHourlyTotals,
                ActionFilter = this.ActionFilter.DeepClone(),
                DateFilter = this.DateFilter.DeepClone(),
                LocationFilter = this.LocationFilter.DeepClone(),
                CardSourceFilter = this.CardSourceFilter.DeepClone()
            };
        }
#endregion
    }
}
