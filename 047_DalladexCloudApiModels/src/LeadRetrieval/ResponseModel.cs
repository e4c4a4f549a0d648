namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	/// <summary>
	/// The base class for all responses from online API calls. At a minimum, every response
	/// will have these properties.
	/// </summary>
	public class ResponseModel
	{
		/// <summary>
		/// Was the API call successful?
		/// </summary>
		public bool WasSuccessful { get; set; }

		/// <summary>
		/// If the API call was not successful, then an error message is returned with additional information about what
		/// went wrong.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// If there was an unsuccessful call, this flag indicates whether or not the error code should be shown in a
		/// popup to the user. It's safe to ignore this flag and show the error message anyway, but you can also use
		/// this flag to determine how you display the error to your user.
		/// </summary>
		public bool ShowErrorMessageInPopup { get; set; }

		/// <summary>
		/// If this call was to fetch lead details, etc., this will return the event ID that relates to the exhibitor.
		/// </summary>
		public int EventId { get; set; }

		/// <summary>
		/// If this call was to fetch lead details, etc., this will return the exhibitor ID that the exhibitor
		/// authenticated with who owns the lead.
		/// </summary>
		public int ExhibitorId { get; set; }
	}
}
