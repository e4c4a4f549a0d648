namespace Dalladex.Cloud.Api.Models
{
	/// <summary>
	/// Represents the result of an attempt to call an online API.
	/// </summary>
	public class ApiCommandResult<T>
	{
		/// <summary>
		/// The result code indicates success or failure of executing the online API call.
		/// </summary>
		public ResultCodes ResultCode { get; set; }

		/// <summary>
		/// If the result code was not <see cref="ResultCodes.Success"/>, then an error message can be returned with
		/// additional information on the error.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Any return data that the API endpoint provides.
		/// </summary>
		public T Data { get; set; }
	}
}
