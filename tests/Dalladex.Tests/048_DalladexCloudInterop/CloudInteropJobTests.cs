using Dalladex.Tests.CloudTaskWizard;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.CloudInterop
{
    /// <summary>
    /// J149 and J150 through the COM entry, as VB6 calls it with the item descriptor it saved; the wizard windows are
    /// doubles that go through the steps (WPF does not run under Mono).
    /// </summary>
    public class CloudInteropJobTests : CloudWizardTestBase
    {
        [Fact]
        public void ImportWizardImportsTheEventsAttendeesIntoANewTable()
        {
            var ann = Service.AddAttendee(EventId, "Ann", "Acme");
            var bob = Service.AddAttendee(EventId, "Bob", "Beta & Co");

            var imported = Connector.ShowDalladexEventImportWizard(Saved());

            Assert.Equal(TableName, imported.LocalTableName);
            Assert.Equal(EventId, imported.ItemId);
            Assert.Equal(EventName, imported.ItemDisplayName);
            Assert.Equal(Password, imported.EncryptedPassword.DecryptString());
            Assert.Equal(new[] { ann + "|Ann|Acme", bob + "|Bob|Beta & Co" }, Rows("__EventleafRegistrationId, FirstName, Company"));
        }

        [Fact]
        public void SyncWizardAddsTheNewAttendeesToTheImportedTable()
        {
            Service.AddAttendee(EventId, "Ann", "Acme");
            var imported = Connector.ShowDalladexEventImportWizard(Saved());
            Service.AddAttendee(EventId, "Cid", "Core");

            bool newRecordsImported;
            var synced = Connector.ShowDalladexEventSyncWizard(imported, out newRecordsImported);

            Assert.True(newRecordsImported);
            Assert.Equal(TableName, synced.LocalTableName);
            Assert.Equal(EventId, synced.ItemId);
            Assert.Equal(new[] { "Ann|Acme", "Cid|Core" }, Rows("FirstName, Company"));
        }
    }
}
