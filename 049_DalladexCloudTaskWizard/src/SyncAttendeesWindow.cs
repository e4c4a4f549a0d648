using Dalladex.Cloud.TaskWizard.Views;

namespace Dalladex.Cloud.TaskWizard
{
    /// <summary>
    /// The window of the attendee sync wizard: the import window with the sync steps.
    /// </summary>
    public class SyncAttendeesWindow : ImportEventWindow
    {
        public SyncAttendeesWindow()
            : base(new SyncAttendeesWizard())
        {
            Title = "Sync Attendees";
        }
    }
}
