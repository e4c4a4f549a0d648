/*
 * Holds one visit in typed form: the visitor and the host, each identified by a primary key, four
 * lookup values and eight report values. It also holds the planned and actual arrival and
 * departure times, notes, a group id, a PreRegCode and an arrival status. Members are nullable so
 * a value can be absent; Vb6Visit's constructor replaces those absences with "0",
 * DateTime.MinValue text or NotArrived.
 */
using System;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
   public class Visit : IHasId, ICardSourceRelation
   {
      #region IHasId Members

      public int? Id { set; get; }

      #endregion

      public int? LocationId { set; get; }

      public int? CardSourceId { set; get; }

      public string VisitorPrimaryKey { set; get; }

      public string VisitorLookupField1 { set; get; }

      public string VisitorLookupField2 { set; get; }

      public string VisitorLookupField3 { set; get; }

      public string VisitorLookupField4 { set; get; }

      public string VisitorReportField1 { set; get; }

      public string VisitorReportField2 { set; get; }

      public string VisitorReportField3 { set; get; }

      public string VisitorReportField4 { set; get; }

      public string VisitorReportField5 { set; get; }

      public string VisitorReportField6 { set; get; }

      public string VisitorReportField7 { set; get; }

      public string VisitorReportField8 { set; get; }

      public string HostPrimaryKey { set; get; }

      public string HostLookupField1 { set; get; }

      public string HostLookupField2 { set; get; }

      public string HostLookupField3 { set; get; }

      public string HostLookupField4 { set; get; }

      public string HostReportField1 { set; get; }

      public string HostReportField2 { set; get; }

      public string HostReportField3 { set; get; }

      public string HostReportField4 { set; get; }

      public string HostReportField5 { set; get; }

      public string HostReportField6 { set; get; }

      public string HostReportField7 { set; get; }

      public string HostReportField8 { set; get; }

      /// <summary>
      /// ArrivalDate and DepartureDate are kept apart from the Actual pair below, so planned and
      /// actual times can be stored at once.
      /// </summary>
      public DateTime? ArrivalDate { set; get; }

      public DateTime? DepartureDate { set; get; }

      public string Notes { set; get; }

      public string PreRegCode { set; get; }

      public DateTime? ActualArrivalDate { set; get; }

      public DateTime? ActualDepartureDate { set; get; }

      public string GroupId { set; get; }

      /// <summary>
      /// Nullable, unlike the matching member on Vb6Visit, so an unset status is distinguishable
      /// from every enum value.
      /// </summary>
      public VisitArrivalStatuses? ArrivalStatus { set; get; }
   }
}
