/*
 * Declares a COM-visible chart filter set that bundles action, date, location and card source
 * filter objects with a chart interval and an hourly-totals flag. It also has a copy-from-instance
 * method and string read and write methods.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("5D949ECC-005F-4555-8EBF-CBAC316B7793")]
    [ComVisible(true)]
    public interface IVbChartFilters
    {
        #region PROPERTIES

        VbReportFilterActions ActionFilter { get; set; }
        VbReportFilterDate DateFilter { get; set; }
        VbReportFilterLocations LocationFilter { get; set; }
        VbReportFilterCardSource CardSourceFilter { get; set; }

        ChartFilters.ChartIntervals Inverval { get; set; }
        bool ShowHourlyTotals { get; set; }
        #endregion

        void AssignObject(IVbChartFilters chartFilters);
        void ReadObject(string buffer);
        string WriteObject();

        void UpdateIntervalForDateChoice();
        /// <summary>
        /// Takes the current card source id, the current location id and a list of available card
        /// source ids, and returns a string.
        /// </summary>
        string GetCommandStringForChart(int currentCardSourceId, int currentLocationId, SyneRa.VbStringList availableCardSourceIds);
    }
}
