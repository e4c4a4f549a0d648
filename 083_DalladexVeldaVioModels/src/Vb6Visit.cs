/*
 * Carries a visit across the COM boundary as strings, except ArrivalStatus, which keeps its enum
 * type. A Vb6Visit can be filled property by property and turned into a VisitTable through
 * GetMapsToTable. It can also be built from a typed Visit by the constructor, which flattens
 * nullable values into text: a missing number becomes "0", a missing date becomes
 * DateTime.MinValue text, and a missing status becomes NotArrived. Copied string fields keep null
 * as null.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
	/// <summary>
	/// Same COM setup as the borrow types: a fixed class identifier and no generated class
	/// interface, so callers go through IVisit and IVb6MapsToTable.
	/// </summary>
	[Guid("FEB7418E-9A83-4749-97A8-C0816270EED0")]
	[ClassInterface(ClassInterfaceType.None)]
	public class Vb6Visit : IVisit, IVb6MapsToTable
   {
      public string Id { set; get; }

      public string LocationId { set; get; }

      public string CardSourceId { set; get; }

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

      public string ArrivalDate { set; get; }

      public string DepartureDate { set; get; }

      public string Notes { set; get; }

      /// <summary>
      /// Unlike the other members, this is not a string. A default-constructed instance holds the
      /// enum's default value until it is set.
      /// </summary>
      public VisitArrivalStatuses ArrivalStatus { set; get; }

      public string ActualArrivalDate { set; get; }

      public string ActualDepartureDate { set; get; }

      public string GroupId { set; get; }

      public string PreRegCode { set; get; }
      
      /// <summary>
		/// Returns VisitTable (an IMapsToTable instance) created from the current Vb6Visit.
		/// </summary>
		/// <returns>IMapsToTable instance that is VisitTable.</returns>
		public IMapsToTable GetMapsToTable()
	   {
		   // A fresh VisitTable is built from this object on each call.
		   return new VisitTable(this);
	   }

      /// <summary>
      /// Initializes a new instance of the Vb6Visit class.
      /// </summary>
      public Vb6Visit()
      {
      }

	   /// <summary>
      /// Initializes a new instance of the Vb6Visit class 
      /// using the specified Visit instance.
      /// </summary>
      /// <param name="visit">An Visit instance.</param>
      public Vb6Visit(Visit visit)
      {
         // A null visit is not an error: the object stays as the parameterless constructor leaves
         // it, with every string null.
         if (visit == null)
            return;

         // Ids use the invariant culture so the digits and any minus sign do not depend on the
         // machine's culture. A null Id becomes "0"; for example, Id 1234 gives "1234" and null
         // gives "0".
         Id = (visit.Id ?? 0).ToString(CultureInfo.InvariantCulture);
         LocationId = (visit.LocationId ?? 0).ToString(CultureInfo.InvariantCulture);
         CardSourceId = (visit.CardSourceId ?? 0).ToString(CultureInfo.InvariantCulture);
         // String fields are copied as references, with null kept as null rather than replaced by
         // an empty string.
         VisitorPrimaryKey = visit.VisitorPrimaryKey;
         VisitorLookupField1 = visit.VisitorLookupField1;
         VisitorLookupField2 = visit.VisitorLookupField2;
         VisitorLookupField3 = visit.VisitorLookupField3;
         VisitorLookupField4 = visit.VisitorLookupField4;
         VisitorReportField1 = visit.VisitorReportField1;
         VisitorReportField2 = visit.VisitorReportField2;
         VisitorReportField3 = visit.VisitorReportField3;
         VisitorReportField4 = visit.VisitorReportField4;
         VisitorReportField5 = visit.VisitorReportField5;
         VisitorReportField6 = visit.VisitorReportField6;
         VisitorReportField7 = visit.VisitorReportField7;
         VisitorReportField8 = visit.VisitorReportField8;
         HostPrimaryKey = visit.HostPrimaryKey;
         HostLookupField1 = visit.HostLookupField1;
         HostLookupField2 = visit.HostLookupField2;
         HostLookupField3 = visit.HostLookupField3;
         HostLookupField4 = visit.HostLookupField4;
         HostReportField1 = visit.HostReportField1;
         HostReportField2 = visit.HostReportField2;
         HostReportField3 = visit.HostReportField3;
         HostReportField4 = visit.HostReportField4;
         HostReportField5 = visit.HostReportField5;
         HostReportField6 = visit.HostReportField6;
         HostReportField7 = visit.HostReportField7;
         HostReportField8 = visit.HostReportField8;
         // A null date becomes DateTime.MinValue, which readers treat as no date. Dates are
         // written in the current culture, the one VB6 and VisitTable read them with.
         ArrivalDate = (visit.ArrivalDate ?? DateTime.MinValue).ToString(CultureInfo.CurrentCulture);
         DepartureDate = (visit.DepartureDate ?? DateTime.MinValue).ToString(CultureInfo.CurrentCulture);
         Notes = visit.Notes;
         // A visit with no status recorded is reported as NotArrived, so VB6 callers get a defined
         // enum value instead of a missing one.
         ArrivalStatus = (VisitArrivalStatuses)(visit.ArrivalStatus ?? VisitArrivalStatuses.NotArrived);
         // Actual times follow the same MinValue-for-null rule as the planned dates above.
         ActualArrivalDate = (visit.ActualArrivalDate ?? DateTime.MinValue).ToString(CultureInfo.CurrentCulture);
         ActualDepartureDate = (visit.ActualDepartureDate ?? DateTime.MinValue).ToString(CultureInfo.CurrentCulture);
         // GroupId and PreRegCode are already strings in Visit and pass through unchanged.
         GroupId = visit.GroupId;
         PreRegCode = visit.PreRegCode;
      }
   }
}
