namespace Dalladex.Cloud.Api.Models.CheckIn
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
		/// If the API call was not successful, then an error message is returned with additional
		/// information about what went wrong.
		/// </summary>
		public string ErrorMessage { get; set; }
	}
}
