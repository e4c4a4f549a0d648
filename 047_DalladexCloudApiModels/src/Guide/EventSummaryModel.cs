using System;

namespace Dalladex.Cloud.Api.Models.Guide
{
	/// <summary>
	/// Represents a brief summary of the event for which the credentials entered are registered.
	/// </summary>
	public class EventSummaryModel
	{
		/// <summary>
		/// Gets or sets the current event's ID.
		/// </summary>
		public int EventId { get; set; }

		/// <summary>
		/// Gets or sets the name of the event.
		/// </summary>
		public string EventName { get; set; }

		/// <summary>
		/// Gets or sets the UTC date the event begins. If UTC dates are not configured for the event, then this value is the same as the time
		/// the event starts in the event organizer's time zone.
		/// </summary>
		public DateTime? EventStartDateInUtc { get; set; }

		/// <summary>
		/// Gets or sets the formatted event date as set by the event organizer, e.g. "Dec 15th - 16th, 2020"
		/// </summary>
		public string FormattedEventDate { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not the event is public.
		/// </summary>
		public bool IsPublic { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not the event is over or not, as determined by comparing the
		/// UTC event start date with the device's sytem clock.
		/// </summary>
		public bool IsEventOver { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not the event has mobile apps enabled. If this flag is true, then
		/// the sign out option is shown in the mobile guide.
		/// </summary>
		public bool AreMobileAppsEnabled { get; set; }
	}
}
