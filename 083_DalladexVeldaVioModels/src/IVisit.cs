/*
 * Describes a visit behind a fixed COM Guid and defines the arrival status enum it uses. A visit
 * refers to a location and a card source by string Ids. It holds a visitor and a host, each with a
 * primary key, four lookup and eight report fields. It keeps ArrivalDate, DepartureDate and their
 * Actual counterparts as strings next to a typed ArrivalStatus.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("0B040389-623A-41E0-AC07-B98084EDB76B")]
    public interface IVisit
    {
        string Id { get; set; }

        string LocationId { get; set; }

        string CardSourceId { get; set; }

        /// <summary>
        /// Primary key of the Visitor (person who is visiting)
        /// </summary>
        string VisitorPrimaryKey { get; set; }

        string VisitorLookupField1 { get; set; }

        string VisitorLookupField2 { get; set; }

        string VisitorLookupField3 { get; set; }

        string VisitorLookupField4 { get; set; }

        string VisitorReportField1 { get; set; }

        string VisitorReportField2 { get; set; }

        string VisitorReportField3 { get; set; }

        string VisitorReportField4 { get; set; }

        string VisitorReportField5 { get; set; }

        string VisitorReportField6 { get; set; }

        string VisitorReportField7 { get; set; }

        string VisitorReportField8 { get; set; }

        /// <summary>
        /// Host's PrimaryKey
        /// </summary>
        string HostPrimaryKey { get; set; }

        string HostLookupField1 { get; set; }

        string HostLookupField2 { get; set; }

        string HostLookupField3 { get; set; }

        string HostLookupField4 { get; set; }

        string HostReportField1 { get; set; }

        string HostReportField2 { get; set; }

        string HostReportField3 { get; set; }

        string HostReportField4 { get; set; }

        string HostReportField5 { get; set; }

        string HostReportField6 { get; set; }

        string HostReportField7 { get; set; }

        string HostReportField8 { get; set; }

        string ArrivalDate { get; set; }

        string DepartureDate { get; set; }

        string Notes { get; set; }

        /// <summary>
        /// ArrivalStatus is the only typed status on a visit. Its enum includes Unknown (-1), which
        /// its own description labels "All Statuses" rather than a visit state.
        /// </summary>
        VisitArrivalStatuses ArrivalStatus { get; set; }

        /// <summary>
        /// ActualArrivalDate and ActualDepartureDate are separate from ArrivalDate and
        /// DepartureDate, so both pairs can be held at once.
        /// </summary>
        string ActualArrivalDate { get; set; }

        string ActualDepartureDate { get; set; }

        string GroupId { get; set; }

        string PreRegCode { get; set; }
    }

    /// <summary>
    /// ComVisible exposes the enum to COM clients. Only Unknown and NotArrived carry Description
    /// attributes.
    /// </summary>
    [ComVisible(true)]
    public enum VisitArrivalStatuses
    {
        /// <summary>
        /// Describes the -1 state, which is used to represent "All Statuses"
        /// </summary>
        [Description("All Statuses")]
        Unknown = -1,

        /// <summary>
        /// Represents the 'Not Arrived' state
        /// </summary>
        [Description("Not Arrived")]
        NotArrived = 0,

        /// <summary>
        /// Represents the 'Arrived' state
        /// </summary>
        Arrived = 1,

        /// <summary>
        /// Represents the 'Departed' state
        /// </summary>
        Departed = 2,

        /// <summary>
        /// Count is 3, equal to the number of values from NotArrived (0) to Departed (2). A loop
        /// from 0 while below Count therefore visits exactly those three and never Unknown (-1).
        /// </summary>
        Count = 3
    }
}
