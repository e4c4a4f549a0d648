/*
 * A plain holder of nullable numbers, nullable dates and strings for one record, with no
 * constructor, checks or methods, so every property starts as null and keeps whatever a caller
 * sets, in any order.
 */
using System;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{

    /// <summary>
    /// The class adds no behaviour of its own, so whatever IHasId and ICardSourceRelation ask of it
    /// is met only by these auto-properties.
    /// </summary>
    public class LogPerson : IHasId, ICardSourceRelation
    {

        /// <summary>
        /// As Int32?, an unset Id stays null, which is a different value from 0.
        /// </summary>
        public Int32? Id { get; set; }

        public Int32? ActionId { get; set; }


        public Int32? ResultId { get; set; }

        /// <summary>
        /// A null DateOfEvent is distinct from default(DateTime), so code reading it must check
        /// HasValue first.
        /// </summary>
        public DateTime? DateOfEvent { get; set; }

        public Int32? UserId { get; set; }

        public Int32? LocationId { get; set; }

        public Int32? CardSourceId { get; set; }

        /// <summary>
        /// String properties default to null rather than an empty string.
        /// </summary>
        public String CardHolderId { get; set; }

        public String HostBorrowerId { get; set; }

        public String HostBorrowerLookupField1 { get; set; }

        public String HostBorrowerLookupField2 { get; set; }

        public String HostBorrowerLookupField3 { get; set; }

        public String HostBorrowerLookupField4 { get; set; }

        public String HostBorrowerReportField1 { get; set; }

        public String HostBorrowerReportField2 { get; set; }

        public String HostBorrowerReportField3 { get; set; }

        public String HostBorrowerReportField4 { get; set; }

        public String HostBorrowerReportField5 { get; set; }

        public String HostBorrowerReportField6 { get; set; }

        public String HostBorrowerReportField7 { get; set; }

        public String HostBorrowerReportField8 { get; set; }

        public String LookupField1 { get; set; }

        public String LookupField2 { get; set; }

        public String LookupField3 { get; set; }

        public String LookupField4 { get; set; }

        public String ReportField1 { get; set; }

        public String ReportField2 { get; set; }

        public String ReportField3 { get; set; }

        public String ReportField4 { get; set; }

        public String ReportField5 { get; set; }

        public String ReportField6 { get; set; }

        public String ReportField7 { get; set; }

        public String ReportField8 { get; set; }

        public String Comments { get; set; }

        public Int32? FlagId { get; set; }

        public String SessionName { get; set; }

        public Int32? VisitId { get; set; }

        /// <summary>
        /// Nothing here links NdaSignedOn to any other property.
        /// </summary>
        public DateTime? NdaSignedOn { get; set; }

    }

}
