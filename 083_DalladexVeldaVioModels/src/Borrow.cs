/*
 * Holds one borrowing record in typed form: which asset was borrowed, identified by its primary
 * key, barcode and four lookup values, and by which borrower, and when it was borrowed, due back
 * and returned. Id, LocationId, CardSourceId and the three dates are nullable, so a missing value
 * stays distinct from zero or from a real date.
 */
using System;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
   public class Borrow : IHasId, ICardSourceRelation
   {
      public int? Id { set; get; }

      public int? LocationId { set; get; }

      public int? CardSourceId { set; get; }

      public string AssetPrimaryKey { set; get; }

      public string AssetBarcode { set; get; }

      public string AssetLookupField1 { set; get; }

      public string AssetLookupField2 { set; get; }

      public string AssetLookupField3 { set; get; }

      public string AssetLookupField4 { set; get; }

      public string BorrowerPrimaryKey { set; get; }

      public string BorrowerLookupField1 { set; get; }

      public string BorrowerLookupField2 { set; get; }

      public string BorrowerLookupField3 { set; get; }

      public string BorrowerLookupField4 { set; get; }

      public string BorrowerReportField1 { set; get; }

      public string BorrowerReportField2 { set; get; }

      public string BorrowerReportField3 { set; get; }

      public string BorrowerReportField4 { set; get; }

      public string BorrowerReportField5 { set; get; }

      public string BorrowerReportField6 { set; get; }

      public string BorrowerReportField7 { set; get; }

      public string BorrowerReportField8 { set; get; }

      public DateTime? BorrowDate { set; get; }

      /// <summary>
      /// ExpectedReturnDate and ReturnDate are separate members, so a record whose ReturnDate is
      /// null can still carry its due date.
      /// </summary>
      public DateTime? ExpectedReturnDate { set; get; }

      public DateTime? ReturnDate { set; get; }
   }
}
