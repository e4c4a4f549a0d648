namespace Dalladex.Cloud.Api.Models.Desktop
{
	/// <summary>
	/// An event in a list the user picks from.
	/// </summary>
	public class SelectableEventModel : EventModel
	{
		/// <summary>
		/// Gets or sets a flag indicating whether or not the event is the one picked.
		/// </summary>
		public bool IsSelected { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectableEventModel"/> class with the values of the given
		/// event; it starts unselected.
		/// </summary>
		public SelectableEventModel(EventModel eventModel)
		{
			EventId = eventModel.EventId;
			EventName = eventModel.EventName;
			StartDate = eventModel.StartDate;
			EndDate = eventModel.EndDate;
			Location = eventModel.Location;
			NumAttendees = eventModel.NumAttendees;
			RegistrationFields = eventModel.RegistrationFields;
		}
	}
}
