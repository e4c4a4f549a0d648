namespace Dalladex.Cloud.Api.Models.CheckIn
{
	/// <summary>
	/// Represents a search result when a user types something into the check-in quick find box.
	/// </summary>
	public class RegistrationSummaryModel
	{
		/// <summary>
		/// Gets or sets the registration ID in the online API.
		/// </summary>
		public int? RegistrationId { get; set; }

		/// <summary>
		/// Gets or sets the first name of the registrant.
		/// </summary>
		public string FirstName { get; set; }

		/// <summary>
		/// Gets or sets the last name of the registrant.
		/// </summary>
		public string LastName { get; set; }

		/// <summary>
		/// Gets or sets the confirmation code assigned to this registration, e.g. "A353453".
		/// </summary>
		public string ConfirmationCode { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not the user has been checked in. If true, then the user
		/// has been checked in.
		/// </summary>
		public bool CheckedIn { get; set; }

		/// <summary>
		/// Gets or sets the registration status, e.g. "Paid"
		/// </summary>
		public string RegistrationStatus { get; set; }
	}
}
