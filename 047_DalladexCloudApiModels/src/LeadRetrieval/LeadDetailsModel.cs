using System;
using System.Collections.Generic;

namespace Dalladex.Cloud.Api.Models.LeadRetrieval
{
	/// <summary>
	/// Represents all the details for a given lead that an exhibitor has scanned.
	/// </summary>
	public class LeadDetailsModel : LeadDetailsSummaryModel
	{
		/// <summary>
		/// Gets or sets the day and time that the lead was scanned.
		/// </summary>
		public DateTime CaptureDateTime { get; set; }

		/// <summary>
		/// Gets or sets the dictionary of field names (key) and values (value) that were entered for this lead.
		/// </summary>
		public Dictionary<string, string> RegistrationFields { get; set; }

		/// <summary>
		/// Any notes that the exhibitor has added for this lead.
		/// </summary>
		public string Notes { get; set; }
	}
}
