namespace Dalladex.Cloud.Api.Models.Guide
{
	/// <summary>
	/// Represents an error code (or "None") that is returned from the authentication attempts.
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// No error code occurred (this is the default state).
		/// </summary>
		None = 0,

		/// <summary>
		/// The user entered invalid login credentials.
		/// </summary>
		InvalidCredentials = 1,

		/// <summary>
		/// The account is not activated.
		/// </summary>
		AccountNotActivated = 2,

		/// <summary>
		/// The user is not authorized to authenticate, e.g. they are trying to sign in to the AttendeeHub API, they must
		/// use the event organizer API to sign in.
		/// </summary>
		AccessDenied = 3,

		/// <summary>
		/// A database or connection error occurred.
		/// </summary>
		DatabaseError = 4,
	}
}
