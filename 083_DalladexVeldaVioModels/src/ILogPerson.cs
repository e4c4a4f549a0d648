/*
 * Describes one logged person event behind a fixed COM Guid. It refers to an action, a result, a
 * user, a location and a card source by string Ids. It carries two field blocks: one prefixed
 * HostBorrower and one unprefixed, each with four lookup and eight report fields.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("49C30DCE-1BF7-4557-BC5F-C160061B2875")]
    public interface ILogPerson
    {
        string Id { get; set; }

        string ActionId { get; set; }

        string ResultId { get; set; }

        /// <summary>
        /// DateOfEvent, like NdaSignedOn, is a plain string, so its format is whatever the writer
        /// puts in.
        /// </summary>
        string DateOfEvent { get; set; }

        string UserId { get; set; }

        string LocationId { get; set; }

        string CardSourceId { get; set; }

        string CardHolderId { get; set; }

        /// <summary>
        /// The HostBorrower block has the same layout as IVb6BorrowerInfo: a primary key, four
        /// lookup and eight report fields. Values can be copied across name for name.
        /// </summary>
        string HostBorrowerId { get; set; }

        string HostBorrowerLookupField1 { get; set; }

        string HostBorrowerLookupField2 { get; set; }

        string HostBorrowerLookupField3 { get; set; }

        string HostBorrowerLookupField4 { get; set; }

        string HostBorrowerReportField1 { get; set; }

        string HostBorrowerReportField2 { get; set; }

        string HostBorrowerReportField3 { get; set; }

        string HostBorrowerReportField4 { get; set; }

        string HostBorrowerReportField5 { get; set; }

        string HostBorrowerReportField6 { get; set; }

        string HostBorrowerReportField7 { get; set; }

        string HostBorrowerReportField8 { get; set; }

        /// <summary>
        /// The unprefixed block has the same four-plus-eight shape. The two blocks are independent
        /// properties, so setting one leaves the other unchanged.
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

        /// <summary>
        /// Comments, FlagId, SessionName and VisitId are free strings, and no link to another model
        /// is enforced by the type.
        /// </summary>
        string Comments { get; set; }

        string FlagId { get; set; }

        string SessionName { get; set; }

        string VisitId { get; set; }

        string NdaSignedOn { get; set; }
    }
}
