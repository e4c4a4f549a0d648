namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	/// <summary>
	/// Represents the summary of a lead that an exhibitor has scanned.
	/// </summary>
	public class LeadDetailsSummaryModel
	{
		/// <summary>
		/// Gets or sets the internal lead ID assigned by the API (sent back in <see cref="SaveLeadDetailsModel"/>).
		/// </summary>
		public int LeadId { get; set; }

		/// <summary>
		/// Gets or sets the rating of the lead.
		/// </summary>
		public int Rating { get; set; }
	}
}
