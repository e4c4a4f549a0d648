namespace Dalladex.Cloud.Api.Models
{
	/// <summary>
	/// Represents the result of an attempt to call an online API method.
	/// </summary>
	public enum ResultCodes
	{
		/// <summary>
		/// The call to the online API was successful.
		/// </summary>
		Success = 0,

		/// <summary>
		/// An error occurred that was probably a connection error to the online API.
		/// </summary>
		ConnectionError = 1,

		/// <summary>
		/// An invalid parameter was given to the online API.
		/// </summary>
		InvalidParameter = 2,

		/// <summary>
		/// The credentials passed to the online API to identify the user was invalid.
		/// </summary>
		InvalidCredentials = 3,

		/// <summary>
		/// The account is not activated.
		/// </summary>
		AccountNotActivated = 4,

		/// <summary>
		/// Based on the user's credentials, they don't have access to the requested endpoint.
		/// </summary>
		AccessDenied = 5,

		/// <summary>
		/// Some sort of error occurred on the database-level, such as a timeout.
		/// </summary>
		DatabaseError = 6,

		/// <summary>
		/// A general error occurred that doesn't fall into any of the above categories.
		/// </summary>
		GeneralError = 7,
	}
}
