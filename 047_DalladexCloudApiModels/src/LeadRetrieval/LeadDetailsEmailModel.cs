/*
 * Lead email for an exhibitor at an event, with HTML and plain-text bodies, subject, address and
 * attachment.
 */
namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	public class LeadDetailsEmailModel
	{
		public int ExhibitorId { get; set; }
		public int EventId { get; set; }
		public string EmailBodyHtml { get; set; }
		public string EmailBodyPlainText { get; set; }
		public string Subject { get; set; }
		public string EmailAddress { get; set; }
		/// <summary>
		/// Raw bytes of the attachment named by AttachmentName.
		/// </summary>
		public byte[] AttachmentBinaryData { get; set; }
		public string AttachmentName { get; set; }
	}
}
