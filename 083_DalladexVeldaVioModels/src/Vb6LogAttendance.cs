/*
 * Carries an attendance entry across COM with every field as text. ClassInterfaceType.None stops a
 * class interface being generated, so COM clients reach these properties through ILogAttendance.
 * The LogAttendanceTable constructor parses Id, both dates, HoursWorked and CardSourceId, treating
 * null or empty text as null.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("61A9B2DD-C2A0-4E45-A96F-308A2F32CEA5")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6LogAttendance : ILogAttendance
    {
        public string Id { get; set; }
        public string DateIn { get; set; }
        public string DateOut { get; set; }
        public string HoursWorked { get; set; }
        public string CardSourceId { get; set; }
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
