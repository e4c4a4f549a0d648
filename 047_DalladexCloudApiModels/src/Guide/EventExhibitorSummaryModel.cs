/*
 * Brief exhibitor fields for a guide list, keyed by event and exhibitor IDs.
 */
namespace Dalladex.Cloud.Api.Models.Guide
{
	public class EventExhibitorSummaryModel
	{
		public int EventId { get; set; }
		public int ExhibitorId { get; set; }
		public string ExhibitorName { get; set; }
		public string BoothNumber { get; set; }
		public string LogoUri { get; set; }
	}
}
