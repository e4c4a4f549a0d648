/*
 * Carries a person-log entry across COM, exposed through ILogPerson because
 * ClassInterfaceType.None stops a class interface being generated. Every field is a string,
 * including the Ids, DateOfEvent and NdaSignedOn, so any parsing into typed values happens in the
 * code that reads this object.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("C185A33F-AAD0-455A-84FC-7C0179EFE7D1")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6LogPerson : ILogPerson
    {
        public string Id { get; set; }
        public string ActionId { get; set; }
        public string ResultId { get; set; }
        public string DateOfEvent { get; set; }
        public string UserId { get; set; }
        public string LocationId { get; set; }
        public string CardSourceId { get; set; }
        public string CardHolderId { get; set; }
        /// <summary>
        /// The host or borrower has its own Id and its own four lookup and eight report fields,
        /// mirroring the card holder's set of fields that follows.
        /// </summary>
        public string HostBorrowerId { get; set; }
        public string HostBorrowerLookupField1 { get; set; }
        public string HostBorrowerLookupField2 { get; set; }
        public string HostBorrowerLookupField3 { get; set; }
        public string HostBorrowerLookupField4 { get; set; }
        public string HostBorrowerReportField1 { get; set; }
        public string HostBorrowerReportField2 { get; set; }
        public string HostBorrowerReportField3 { get; set; }
        public string HostBorrowerReportField4 { get; set; }
        public string HostBorrowerReportField5 { get; set; }
        public string HostBorrowerReportField6 { get; set; }
        public string HostBorrowerReportField7 { get; set; }
        public string HostBorrowerReportField8 { get; set; }
        public string LookupField1 { get; set; }
        public string LookupField2 { get; set; }
        public string LookupField3 { get; set; }
        public string LookupField4 { get; set; }
        public string ReportField1 { get; set; }
        public string ReportField2 { get; set; }
        public string ReportField3 { get; set; }
        public string ReportField4 { get; set; }
        public string ReportField5 { get; set; }
        public string ReportField6 { get; set; }
        public string ReportField7 { get; set; }
        public string ReportField8 { get; set; }
        /// <summary>
        /// Comments, FlagId, SessionName, VisitId and NdaSignedOn close the record and, like every
        /// other field here, are held as plain text.
        /// </summary>
        public string Comments { get; set; }
        public string FlagId { get; set; }
        public string SessionName { get; set; }
        public string VisitId { get; set; }
        public string NdaSignedOn { get; set; }
    }
}
