namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	/// <summary>
	/// Represents a model that is sent to the API when an attempt is made to save the notes or rating for a lead.
	/// </summary>
	public class SaveLeadDetailsModel
	{
		/// <summary>
		/// Gets or sets the internal lead ID assigned by the API (and received via another API)
		/// </summary>
		public int LeadId { get; set; }

		/// <summary>
		/// Gets or sets the new rating of the lead.
		/// </summary>
		public int Rating { get; set; }

		/// <summary>
		/// Gets or sets the new notes for the lead.
		/// </summary>
		public string Notes { get; set; }
	}
}
