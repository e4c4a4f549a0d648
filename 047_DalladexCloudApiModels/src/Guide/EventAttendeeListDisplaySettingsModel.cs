namespace Dalladex.Cloud.Api.Models.Guide
{
	/// <summary>
	/// Represents the display settings for the event's attendee list.
	/// </summary>
	public class EventAttendeeListDisplaySettingsModel
	{
		/// <summary>
		/// Gets or sets a value indicating whether or not an attendee list should be shown
		/// as part of the event information.
		/// </summary>
		public bool ShowList { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether or not the attendee list is only available
		/// to people who have registered with the event.
		/// </summary>
		public bool OnlyShowListToRegisteredPeople { get; set; }

		/// <summary>
		/// Always shows "First Name"
		/// </summary>
		public string Field1 { get { return "First Name"; } }

		/// <summary>
		/// Always shows "Last Name"
		/// </summary>
		public string Field2 { get { return "Last Name"; } }

		/// <summary>
		/// Gets or sets the name of the third registration field to display on the attendee list, e.g. "Company"
		/// </summary>
		public string Field3 { get; set; }

		/// <summary>
		/// Gets or sets the name of the fourth registration field to display on the attendee list, e.g. "Title"
		/// </summary>
		public string Field4 { get; set; }
	}
}
