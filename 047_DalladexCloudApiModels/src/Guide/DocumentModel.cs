namespace Dalladex.Cloud.Api.Models.Guide
{
	/// <summary>
	/// Represents a document that is made available as part of the guide.
	/// </summary>
	public class DocumentModel
	{
		/// <summary>
		/// Gets or sets the name of the file as specified by the admin, e.g. "Hotel Map.pdf"
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// Gets or sets the friendly name of the file, e.g. "Hotel Map"
		/// </summary>
		public string DocumentName { get; set; }

		/// <summary>
		/// Gets or sets the URL of the document.
		/// </summary>
		public string DocumentUri { get; set; }
	}
}
