/*
 * Declares a COM-visible date filter made of a LogChoiceDateRange option, start and end dates and
 * an AllowOverride flag. It has copy and string read/write methods and two methods that map a
 * range choice to dates.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("21994C10-D6A9-4BC2-8B15-7DFBD6E27CE4")]
    [ComVisible(true)]
    public interface IVbReportFilterDate
    {

        #region PROPERTIES

        ReportFilterDate.LogChoiceDateRange DateOption { get; set; }

        DateTime StartDate { get; set; }

        DateTime EndDate { get; set; }

        bool AllowOverride { get; set; }

        #endregion

        void AssignObject(IVbReportFilterDate dateFilter);
        void ReadObject(string buffer);
        string WriteObject();
        /// <summary>
        /// Both range methods take the range choice as an argument, separate from the DateOption
        /// property.
        /// </summary>
        DateTime GetRangeStartDate(ReportFilterDate.LogChoiceDateRange dateRange);
        DateTime GetRangeEndDate(ReportFilterDate.LogChoiceDateRange dateRange);

      
    }
}
