/*
 * Holds the fields shared by every activity session item: the id, the card-source link, the item
 * keys, the four manual-update values and the scan time. ActivitySessionItem and the table class
 * build on these fields.
 */
using System;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
	public class ActivitySessionSyncItem : IHasId, ICardSourceRelation
	{
		public int? Id { get; set; }
		public int? CardSourceId { get; set; }
		public string ItemPrimaryKey { get; set; }
		public string ItemId { get; set; }
		public string ManualUpdateField1 { get; set; }
		public string ManualUpdateField2 { get; set; }
		public string ManualUpdateField3 { get; set; }
		public string ManualUpdateField4 { get; set; }
		public DateTime? ScanDateTime { get; set; }
	}
}
