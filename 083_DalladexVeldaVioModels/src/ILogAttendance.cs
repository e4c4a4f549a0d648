/*
 * Describes one attendance record behind a fixed COM Guid. Every value, including dates and hours,
 * is a settable string, so parsing and formatting are left to implementers and callers.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// ILogAttendance represents an attendance record.
    /// </summary>
    [Guid("5644CFF6-30C3-4912-973B-A251C3951CFC")]
    public interface ILogAttendance
    {
        string Id { get; set; }

        /// <summary>
        /// DateIn, DateOut and HoursWorked are separate strings, and nothing here ties HoursWorked
        /// to the two dates.
        /// </summary>
        string DateIn { get; set; }

        string DateOut { get; set; }

        string HoursWorked { get; set; }

        string CardSourceId { get; set; }

        string CardHolderId { get; set; }

        /// <summary>
        /// Four lookup fields and eight report fields follow, the same four-plus-eight layout used
        /// by the other record interfaces.
        /// </summary>
        string LookupField1 { get; set; }

        string LookupField2 { get; set; }

        string LookupField3 { get; set; }

        string LookupField4 { get; set; }

        string ReportField1 { get; set; }

        string ReportField2 { get; set; }

        string ReportField3 { get; set; }

        string ReportField4 { get; set; }

        string ReportField5 { get; set; }

        string ReportField6 { get; set; }

        string ReportField7 { get; set; }

        string ReportField8 { get; set; }
    }
}
