/*
 * Holds one attendance entry: check-in and check-out times, hours worked, a card source Id, a card
 * holder Id kept as text, and four lookup and eight report text fields. Every value-type property
 * is nullable, so each of them can hold null.
 */
using System;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class LogAttendance : IHasId, ICardSourceRelation
    {
        public int? Id { get; set; }
        public DateTime? DateIn { get; set; }
        public DateTime? DateOut { get; set; }
        public double? HoursWorked { get; set; }
        public int? CardSourceId { get; set; }
        public string CardHolderId { get; set; }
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
    }
}
