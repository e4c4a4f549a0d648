/*
 * Carries a borrower's primary key plus four lookup and eight report fields as settable strings
 * behind a fixed COM Guid. It has the same shape as the borrower columns in IVb6BorrowTable and
 * the HostBorrower fields in ILogPerson.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("C4E44F63-6FCB-4209-A747-18B5002C8BF9")]
    public interface IVb6BorrowerInfo
    {
        string BorrowerPrimaryKey { get; set; }

        string BorrowerLookupField1 { get; set; }

        string BorrowerLookupField2 { get; set; }

        string BorrowerLookupField3 { get; set; }

        string BorrowerLookupField4 { get; set; }

        string BorrowerReportField1 { get; set; }

        string BorrowerReportField2 { get; set; }

        string BorrowerReportField3 { get; set; }

        string BorrowerReportField4 { get; set; }

        string BorrowerReportField5 { get; set; }

        string BorrowerReportField6 { get; set; }

        string BorrowerReportField7 { get; set; }

        string BorrowerReportField8 { get; set; }
    }
}
