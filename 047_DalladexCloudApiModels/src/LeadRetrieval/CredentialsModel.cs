namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	/// <summary>
	/// Represents the information a user must enter to be able to authenticate to the
	/// exhibitor lead retrieval component.
	/// </summary>
	public class CredentialsModel
	{
		/// <summary>
		/// Gets or sets the email address the exhibitor used to register for the event.
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets the exhibitor code (this is only necessary if the exhibitor has multiple
		/// companies exhibiting at the event).
		/// </summary>
		public string ExhibitorCode { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="CredentialsModel"/> class.
		/// </summary>
		/// <param name="email"></param>
		/// <param name="exhibitorCode"></param>
		public CredentialsModel(string email, string exhibitorCode)
		{
			Email = string.IsNullOrEmpty(email) ? null : email.Trim();
			// The exhibitor code follows the same rule, so an omitted code arrives as null.
			ExhibitorCode = string.IsNullOrEmpty(exhibitorCode) ? null : exhibitorCode.Trim();
		}
	}
}
