/*
 * Gives borrowing data a string-only shape for COM callers and converts it to a table-mapped form
 * through GetMapsToTable. Borrower fields are grouped in a separate Vb6BorrowerInfo object here,
 * whereas Borrow holds them flat.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
	/// <summary>
	/// The fixed Guid keeps the COM class identifier stable. ClassInterfaceType.None means COM
	/// clients reach the object only through the interfaces it implements.
	/// </summary>
	[Guid("74BAE1DC-4420-4FC5-BB6A-5B759E8583E3")]
	[ClassInterface(ClassInterfaceType.None)]
	public class Vb6Borrow : IBorrow, IVb6MapsToTable
	{
		public string Id { set; get; }
		public string LocationId { set; get; }
		public string CardSourceId { set; get; }
		public string AssetPrimaryKey { set; get; }
		public string AssetBarcode { set; get; }
		public string AssetLookupField1 { set; get; }
		public string AssetLookupField2 { set; get; }
		public string AssetLookupField3 { set; get; }
		public string AssetLookupField4 { set; get; }
		/// <summary>
		/// May be null; nothing in this class creates it.
		/// </summary>
		public Vb6BorrowerInfo BorrowerInfo { set; get; }
		public string BorrowDate { set; get; }
		public string ExpectedReturnDate { set; get; }
		public string ReturnDate { set; get; }

		/// <summary>
		/// Creates a new BorrowTable from this instance on each call.
		/// </summary>
		public IMapsToTable GetMapsToTable()
		{
			return new BorrowTable(this);
		}
	}

	[Guid("EF1FF806-1EDF-482E-9938-E78C0AF90A2D")]
	[ClassInterface(ClassInterfaceType.None)]
	public class Vb6BorrowerInfo : IVb6BorrowerInfo
	{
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
	}
}
