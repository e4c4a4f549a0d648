/*
 * Brief sponsor fields for a guide list, keyed by event and sponsor IDs.
 */
namespace Dalladex.Cloud.Api.Models.Guide
{
	public class EventSponsorSummaryModel
	{
		public int EventId { get; set; }
		public int SponsorId { get; set; }
		public string Name { get; set; }
		public string LogoUri { get; set; }
	}
}
