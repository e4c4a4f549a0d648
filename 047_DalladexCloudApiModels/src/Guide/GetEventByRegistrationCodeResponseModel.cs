namespace Dalladex.Cloud.Api.Models.Guide
{
	/// <summary>
	/// Represents the response to an attempt to fetch an event by a user's registration code.
	/// </summary>
	public class GetEventByRegistrationCodeResponseModel
	{
		/// <summary>
		/// Gets or sets this user's registration ID for the event.
		/// </summary>
		public int RegistrationId { get; set; }

		/// <summary>
		/// Gets or sets a summary of the event information, e.g. the name of the event and whether or not
		/// the event has mobile apps enabled.
		/// </summary>
		public EventSummaryModel EventInfo { get; set; }
	}
}
