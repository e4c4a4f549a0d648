namespace Dalladex.Cloud.Api.Models.Desktop
{
	/// <summary>
	/// Represents the information that an organizer has provided to authenticate with the online API.
	/// </summary>
	public class CredentialsModel
	{
		/// <summary>
		/// Gets or sets the email address the organizer used to register with the Dalladex Cloud Event app.
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets the plain text password to authenticate with the API.
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// Values are stored exactly as given, with no trimming or conversion of empty strings to
		/// null.
		/// </summary>
		public CredentialsModel(string email, string password)
		{
			// Unlike the guide and lead retrieval credentials, surrounding whitespace is kept.
			Email = email;
			Password = password;
		}
	}
}
