namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	/// <summary>
	/// Represents the type of file to generate for download when exporting leads.
	/// </summary>
	public enum EmailFileType
	{
		/// <summary>
		/// Generates a CSV file.
		/// </summary>
		CSV,

		/// <summary>
		/// Generates a MS Excel file.
		/// </summary>
		Excel
	}
}
