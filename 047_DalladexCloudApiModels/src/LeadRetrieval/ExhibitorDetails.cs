/*
 * Identifies an exhibitor by event, IDs, code and email, plus a lead count.
 */
namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	public class ExhibitorDetails
	{
		public int EventId { get; set; }
		public int ExhibitorId { get; set; }
		public string ExhibitorCode { get; set; }
		public string Email { get; set; }
		public int TotlaLeadCount { get; set; }
	}
}
