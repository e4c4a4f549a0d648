/*
 * Holds one exhibitor's full guide details for an event: summary fields plus contact, social links
 * and documents.
 */
using System.Collections.Generic;

namespace Dalladex.Cloud.Api.Models.Guide
{
	public class EventExhibitorDetailModel
	{
		public int EventId { get; set; }
		public int ExhibitorId { get; set; }
		public string ExhibitorName { get; set; }
		public string Description { get; set; }
		public string Email { get; set; }
		public string LogoUri { get; set; }
		public string Website { get; set; }
		public string FacebookHandle { get; set; }
		public string TwitterHandle { get; set; }
		public string BoothNumber { get; set; }
		/// <summary>
		/// Each entry gives a file name, friendly name and URL.
		/// </summary>
		public List<DocumentModel> ExhibitorDocuments { get; set; }
	}
}
