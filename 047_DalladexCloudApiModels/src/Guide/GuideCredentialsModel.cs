namespace Dalladex.Cloud.Api.Models.Guide
{
	/// <summary>
	/// A model that represents the information a guide user enters to sign in to the
	/// online API.
	/// </summary>
	public class GuideCredentialsModel
	{
		/// <summary>
		/// Gets or sets the email address used to register for the event.
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets the password the user specified.
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// Gets or sets the registration code to use in the mobile app, e.g. "ABC1234". This should be set
		/// as the same value as the email address when using web guides.
		/// </summary>
		public string RegistrationCode { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GuideCredentialsModel"/> class.
		/// </summary>
		/// <param name="email"></param>
		/// <param name="password"></param>
		public GuideCredentialsModel(string email, string password)
		{
			Email = string.IsNullOrEmpty(email) ? null : email.Trim();
			// The password is trimmed too, so leading or trailing spaces typed as part of a
			// password are dropped. RegistrationCode is not set here and stays null until
			// assigned.
			Password = string.IsNullOrEmpty(password) ? null : password.Trim();
		}
	}
}
