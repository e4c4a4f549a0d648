using System.Collections.Generic;
using System.Linq;
using Dalladex.Cloud.Api.Models;
using Dalladex.Cloud.Api.Models.Desktop;
using Dalladex.Cloud.Interop;
using Dalladex.Cloud.TaskWizard;
using Dalladex.Cloud.TaskWizard.Controllers;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.CloudTaskWizard
{
    /// <summary>The rules the import and the sync rest on: sign-in, batches of attendees, the event looked up.</summary>
    public class ImportEventControllerTests : CloudWizardTestBase
    {
        [Fact]
        public void ARefusedSignInImportsNothing()
        {
            // A wrong password keeps the wizard on its sign-in step; the user cancels and gets the descriptor back.
            WizardUser.TypedPassword = "wrong";
            var saved = Saved();
            Assert.Same(saved, Connector.ShowDalladexEventImportWizard(saved));
            Assert.False(TableExists());
            Assert.Equal(new[] { Email + " AreCredentialsValid" }, Service.Calls);

            // The password changed online after an import: the saved one is refused at the sync, which reports nothing new.
            WizardUser.TypedPassword = null;
            Service.AddAttendee(EventId, "Ann", "Acme");
            var imported = Connector.ShowDalladexEventImportWizard(saved);
            Service.Organizers[Email] = "secret-2";
            bool newRecordsImported;
            var synced = Connector.ShowDalladexEventSyncWizard(imported, out newRecordsImported);
            Assert.False(newRecordsImported);
            Assert.Equal(new[] { TableName, EventId.ToString() }, new[] { synced.LocalTableName, synced.ItemId.ToString() });

            // With no service to answer, the sign-in step is told of a connection error.
            Service.Dispose();
            Assert.Equal(ResultCodes.ConnectionError, ImportEventController.Instance.SignIn().ResultCode);
        }

        [Fact]
        public void AttendeesComeInBatchesAndEachIsImportedOnce()
        {
            Service.BatchSize = 2;
            var ids = Enumerable.Range(1, 5).Select(i => Service.AddAttendee(EventId, "Guest" + i, "Co")).ToList();
            var controller = ImportEventController.Instance;
            controller.Reset();
            controller.Email = Email;
            controller.Password = Password;
            controller.LoadEvent(EventId);
            Assert.Equal(5, controller.GetNumNewAttendees());

            Assert.True(controller.ImportAttendeeRecords(null));

            Assert.False(controller.ImportCancelled);
            Assert.Equal(5, controller.ImportedRecordsCount);
            Assert.Equal(ids.Select((id, i) => id + "|Guest" + (i + 1)), Rows("__EventleafRegistrationId, FirstName"));
            Assert.Equal(new[] { -1, ids[1], ids[3], ids[4] }.Select(last => Email + " GetAttendees?eventId=" + EventId + "&lastRetrievedIdNumber=" + last),
                         Service.Calls.Where(call => call.Contains(" GetAttendees?")));
            Assert.Equal(0, controller.GetNumNewAttendees());

            // A registration field added to the event later becomes a column of the table.
            Service.Events[EventId].RegistrationFields.Add("Badge Type");
            Service.AddAttendee(EventId, "Guest6", "Co", "VIP");
            controller.InitializeForSync(EventId, TableName, Email, Password, false);
            Assert.True(controller.ImportAttendeeRecords(null));
            Assert.Equal(new[] { "Guest5|", "Guest6|VIP" }, Rows("FirstName, BadgeType").Skip(4));
        }

        [Fact]
        public void AnEventThatIsNotTheOrganizersIsNotFound()
        {
            Service.Organizers["bo@example.org"] = "pw";
            var otherEvent = Service.AddEvent("bo@example.org", new EventModel { EventName = "Other", RegistrationFields = new List<string> { "Name" } });
            Service.AddAttendee(otherEvent, "Zed");

            ImportEventController.Instance.Email = Email;
            ImportEventController.Instance.Password = Password;
            ImportEventController.Instance.LoadEvents();
            Assert.Equal(new[] { EventName }, ImportEventController.Instance.ListOfEvents.Select(e => e.EventName));

            // A sync of that event keeps the descriptor's event and table and imports nothing.
            var descriptor = Saved();
            descriptor.ItemId = otherEvent;
            descriptor.ItemDisplayName = "Other";
            descriptor.LocalTableName = TableName;
            bool newRecordsImported;
            var synced = Connector.ShowDalladexEventSyncWizard(descriptor, out newRecordsImported);
            Assert.False(newRecordsImported);
            Assert.Equal(new[] { "Other", otherEvent.ToString(), TableName }, new[] { synced.ItemDisplayName, synced.ItemId.ToString(), synced.LocalTableName });
            Assert.Null(ImportEventController.Instance.SelectedEventModel);
            Assert.False(TableExists());
            Assert.DoesNotContain(Service.Calls, call => call.Contains(" GetAttendee"));
        }
    }
}
