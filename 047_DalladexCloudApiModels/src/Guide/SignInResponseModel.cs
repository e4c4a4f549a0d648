namespace Dalladex.Cloud.Api.Models.Guide
{
	/// <summary>
	/// Represents a response to the user entering event credentials into the guide.
	/// </summary>
	public class SignInResponseModel
	{
		/// <summary>
		/// Was the API call successful?
		/// </summary>
		public bool WasSuccessful { get; set; }

		/// <summary>
		/// If the API call was not successful, then an error message is returned with additional
		/// information about what went wrong.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// If there was an unsuccessful call, this flag indicates whether or not the error code
		/// should be shown in a popup to the user. It's safe to ignore this flag and show the
		/// error message anyway, but you can also use this flag to determine how you display the
		/// error to your user.
		/// </summary>
		public bool ShowErrorMessageInPopup { get; set; }

		/// <summary>
		/// Gets or sets the error code to determine in a more granular way what kind of error
		/// occurred (e.g. <see cref="ErrorCode.AccessDenied"/>).
		/// </summary>
		public ErrorCode SignInErrorCode { get; set; }
	}
}
