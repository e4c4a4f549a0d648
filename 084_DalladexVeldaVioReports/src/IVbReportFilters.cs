/*
 * Declares a COM-visible contract for a report filter set: ten filter properties, methods named
 * for preset reporting periods, a string read/write pair, and methods that return command strings
 * and column names for reports. An enum picks which locations a log choice covers.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa;
using static Dalladex.VeldaVio.Reports.Utilities;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identifier, so changing it breaks
    /// callers bound to the old one.
    /// </summary>
    [Guid("5D19C97A-A0C0-4942-A564-8324B2C2AC9A")]
    [ComVisible(true)]
    public interface IVbReportFilters
    {
        /// <summary>
        /// Takes the interface type rather than a concrete class, so any implementation can be
        /// passed as the source.
        /// </summary>
        void AssignObject(IVbReportFilters reportFilters);
        void ReadObject(string buffer);
        string WriteObject();
        string GetLogPersonCommandString(int currentLocationId, int currentCardSourceId, string currentCardholderId, int currentUserId, bool includeTableKeys, int edition, VbStringList availableCardSourceIds);

        VbReportFilterActions ActionFilter { get; set; }
        VbReportFilterCardSource CardSourceFilter { get; set; }
        VbReportFilterDate DateFilter { get; set; }
        VbReportFilterDbColumns ColumnFilter { get; set; }
        VbReportFilterFlags FlagFilter { get; set; }
        VbReportFilterLocations LocationFilter { get; set; }
        VbReportFilterLookupSearchFields SearchFieldFilter { get; set; }
        VbReportFilterLookupSearchFields HostBorrowerSearchFieldFilter { get; set; }
        VbReportFilterSessions SessionFilter { get; set; }
        VbReportFilterUsers UserFilter { get; set; }

        void SetEvacuationReportDateRange(bool last24HoursOnly);
        void BuildEvacuationReportFilters(bool last24HoursOnly);
        void BuildTodaysReportFilters();
        void BuildThisWeeksReportFilters();
        void BuildThisMonthsReportFilters();
        void BuildThisYearsReportFilters();
        void BuildAllTimeReportFilters();
        /// <summary>
        /// Has the same parameter list as GetLogPersonCommandString.
        /// </summary>
        string GetCommandStringForReport(int currentLocationId, int currentCardSourceId, string currentCardholderId, int currentUserId, bool includeTableKeys, int edition, VbStringList availableCardSourceIds);
        string GetColumnNameForLogDefinitionColumn(ReportDisplayColumns displayColumn, bool renameAmbiguousFields, bool cardSourceNameAlreadyMapped);
    }

    /// <summary>
    /// Members get implicit values 0, 1 and 2 in declaration order, so reordering them changes what
    /// COM callers pass.
    /// </summary>
    [ComVisible(true)]
    public enum LogChoiceLocation
    {
        CurrentLocation,
        AllLocations,
        SelectedLocations
    }
}
