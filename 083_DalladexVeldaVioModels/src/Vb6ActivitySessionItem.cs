/*
 * Carries an activity session item across COM with every field as a string, except the updated
 * flag and the status.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
	/// <summary>
	/// The fixed Guid gives COM clients a stable class id. ClassInterfaceType.None generates no
	/// automatic class interface, so clients reach the members only through
	/// IVb6ActivitySessionItem.
	/// </summary>
	[Guid("025177CF-4365-4527-AC84-F1AFCED91D72")]
	[ClassInterface(ClassInterfaceType.None)]
	public class Vb6ActivitySessionItem : IVb6ActivitySessionItem
	{
		/// <summary>
		/// Id and CardSourceId are integers held as text; the ActivitySessionItemTable constructor
		/// reads null or empty text as null and parses anything else.
		/// </summary>
		public string Id { get; set; }
		public string SessionName { get; set; }
		public string CardSourceId { get; set; }
		public string ItemPrimaryKey { get; set; }
		public string ItemId { get; set; }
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
		public string ManualUpdateField1 { get; set; }
		public string ManualUpdateField2 { get; set; }
		public string ManualUpdateField3 { get; set; }
		public string ManualUpdateField4 { get; set; }
		public string ManualUpdateField1OriginalValue { get; set; }
		public string ManualUpdateField2OriginalValue { get; set; }
		public string ManualUpdateField3OriginalValue { get; set; }
		public string ManualUpdateField4OriginalValue { get; set; }
		public bool IsUpdated { get; set; }
		/// <summary>
		/// Parsed by the ActivitySessionItemTable constructor with Convert.ToDateTime; empty text
		/// means no scan time.
		/// </summary>
		public string ScanDateTime { get; set; }
		/// <summary>
		/// Not nullable here, unlike on ActivitySessionItem, so a COM item always supplies some
		/// status value.
		/// </summary>
		public ActivitySessionItemStatus StatusId { get; set; }
	}
}
