using System.Collections.Generic;

namespace Dalladex.Cloud.Api.Models.Desktop
{
	/// <summary>
	/// Represents an event of the organizer as the desktop API returns it.
	/// </summary>
	public class EventModel
	{
		/// <summary>
		/// Gets or sets the event's ID in the online API.
		/// </summary>
		public int EventId { get; set; }

		/// <summary>
		/// Gets or sets the name of the event.
		/// </summary>
		public string EventName { get; set; }

		/// <summary>
		/// Gets or sets the date and time the event begins, as text (en-US).
		/// </summary>
		public string StartDate { get; set; }

		/// <summary>
		/// Gets or sets the date and time the event ends, as text (en-US).
		/// </summary>
		public string EndDate { get; set; }

		/// <summary>
		/// Gets or sets the location of the event.
		/// </summary>
		public string Location { get; set; }

		/// <summary>
		/// Gets or sets the number of attendees registered for the event.
		/// </summary>
		public int NumAttendees { get; set; }

		/// <summary>
		/// Gets or sets the names of the registration fields, e.g. "First Name"; they become the columns of the
		/// imported table.
		/// </summary>
		public List<string> RegistrationFields { get; set; }
	}
}
