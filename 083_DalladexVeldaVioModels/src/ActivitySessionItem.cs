/*
 * Extends the sync fields with a session name, four lookup and eight report text fields, the
 * original values of the four manual-update fields, an updated flag and an optional status. The
 * two index accessors map 1 to 4 onto the matching field, so callers can loop over the fields and
 * compare each current value with its original.
 */
namespace Dalladex.VeldaVio.Models
{
	public class ActivitySessionItem : ActivitySessionSyncItem
	{
		public string SessionName { get; set; }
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
		public string ManualUpdateField1OriginalValue { get; set; }
		public string ManualUpdateField2OriginalValue { get; set; }
		public string ManualUpdateField3OriginalValue { get; set; }
		public string ManualUpdateField4OriginalValue { get; set; }
		public bool IsUpdated { get; set; }
		public ActivitySessionItemStatus? StatusId { get; set; }

		public string GetManualUpdateField(int index)
		{
			switch (index)
			{
				case 1:
					return ManualUpdateField1;
				case 2:
					return ManualUpdateField2;
				case 3:
					return ManualUpdateField3;
				case 4:
					return ManualUpdateField4;
				default:
					// Numbering is one-based, so 0, 5 and any other value land here and throw
					// instead of returning null.
					throw new System.IndexOutOfRangeException();
			}
		}

		public string GetManualUpdateFieldOriginalValue(int index)
		{
			switch (index)
			{
				case 1:
					return ManualUpdateField1OriginalValue;
				case 2:
					return ManualUpdateField2OriginalValue;
				case 3:
					return ManualUpdateField3OriginalValue;
				case 4:
					return ManualUpdateField4OriginalValue;
				default:
					throw new System.IndexOutOfRangeException();
			}
		}
	}
}
