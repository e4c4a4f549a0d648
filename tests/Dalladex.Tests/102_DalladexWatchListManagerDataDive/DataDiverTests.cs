/*
 * Exercises the DataDiver watch-list checker against a local DataDiverServer seeded with one
 * listed person: Ann Smith, born 1970-01-02, on the Fraud list. Each test starts the server
 * through Server and points a DataDiverSetup at its /search address with Setup. Card records built
 * by Record are then screened through the shared Check and Screen helpers, which call
 * SetInstanceData, AreRequiredFieldsEntered and ExecuteWatchlistCheck in that order. Modal dialogs
 * are answered by WhenShown timers registered before the call that opens them. The last test
 * drives the configuration dialog and the JDataDiverSettings control directly to see what they
 * refuse and what they keep.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalladex.WatchListManager.DataDiver;
using Dalladex.WatchListManager.DataDiver.Views;
using Dalladex.WatchListManager.Utilities;
using WatchListServices;
using Xunit;
using static Dalladex.Tests.WatchListManager.OnlineWatchListTest;

namespace Dalladex.Tests.WatchListManager
{
    public class DataDiverTests
    {
        /// <summary>
        /// Card record whose First, Last and Birth columns match the one person the server is
        /// seeded with, so screening it is a hit.
        /// </summary>
        private static readonly string Listed = Record("First", "Ann", "Last", "Smith", "Birth", "1970-01-02");

        private static DataDiverServer Server()
        {
            // Setup sends the same desk/s3cret login by default, and passing another password
            // there is what makes the error test expect a 401.
            var server = new DataDiverServer("desk", "s3cret");
            server.People.Add(new ListedPerson { FirstName = "Ann", LastName = "Smith", DateOfBirth = "1970-01-02", List = "Fraud" });
            // Returned already started; callers dispose it through using.
            server.Start();
            return server;
        }

        private static DataDiverSetup Setup(DataDiverServer server, string password = "s3cret")
        {
            var setup = new DataDiverSetup();
            // The request log in the first test begins with this /search path.
            setup.ConnectionSettings.Website = server.Address + "/search";
            setup.ConnectionSettings.UserName = "desk";
            setup.ConnectionSettings.Password = password;
            // Pairs each provider field with the card column whose value it sends; this is the
            // full three-field mapping the required-fields check asks for.
            Map(setup.SearchData, "FirstName", "First", "LastName", "Last", "DateOfBirth", "Birth");
            return setup;
        }

        [Fact]
        public void ScreensAPersonOnTheListAndOneWhoIsNot()
        {
            using (var server = Server())
            {
                // The setup as the configuration stores it and reads it back.
                IWatchListSetup setup = new DataDiverSetup();
                // Round-trips through WriteXml and ReadXml, so the check runs on settings as they
                // come back from storage rather than on the object built in code.
                setup.ReadXml(Setup(server).WriteXml());
                var checker = new Checker();

                Assert.Equal(WatchListTypes.DataDiver, checker.WatchListType);
                Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, Screen(checker, setup, Listed));
                Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, Screen(checker, setup, Record("First", "Bob", "Last", "Jones", "Birth", "1980-05-06")));
                // The last request carries the login followed by each mapped field with its card
                // value, in mapping order; for example FirstName=Bob comes from column First.
                Assert.Equal("/search UserName=desk&Password=s3cret&FirstName=Bob&LastName=Jones&DateOfBirth=1980-05-06", server.Requests.Last());
            }
        }

        [Fact]
        public void TheOperatorDecidesOnTheMatchesShown()
        {
            using (var server = Server())
            {
                var shown = new List<string>();
                // Three rounds: deny, allow, and closing the dialog without pressing a button
                // (null), each expected to give its own result code.
                foreach (var choice in new[] { "btnDeny", "btnAllow", null })
                {
                    // Registered before Screen because the results dialog is modal: the timer
                    // finds the dialog once it is visible and answers it from the UI loop.
                    WhenShown(f => f is WatchListResults, dialog =>
                    {
                        var row = Find<DataGridView>(dialog, "dgvResults").Rows[0];
                        // Records the first grid row's last name and source list before answering,
                        // so the expected list alternates between rows and result codes.
                        shown.Add(row.Cells["LastName"].Value + " " + row.Cells["Source"].Value);
                        if (choice == null) dialog.Close(); else Find<Button>(dialog, choice).PerformClick();
                    });
                    // Passing true for showMatchingRecords is what brings up the results dialog on
                    // a hit.
                    shown.Add(Screen(new Checker(), Setup(server), Listed, true).ToString());
                }
                Assert.Equal(new[] { "Smith Fraud", "PersonOnWatchListDenied", "Smith Fraud", "PersonOnWatchListAllowed", "Smith Fraud", "DialogClosedWithoutAction" }, shown);
            }
        }

        [Fact]
        public void MissingValuesAreNamedAndAServiceThatRefusesOrIsDownGivesAnError()
        {
            using (var server = Server())
            {
                var missing = new List<string>();
                // Last and Birth are empty, so the required-fields check fails and names those
                // card columns in missing. The && in Check then skips ExecuteWatchlistCheck.
                var results = Check(new Checker(), Setup(server), Record("First", "Ann", "Last", "", "Birth", ""), out var checkedOk, missing);
                Assert.False(checkedOk);
                Assert.Equal(new[] { "Last", "Birth" }, missing);

                // With a wrong password every required field is present, so the request is made
                // and the refused login comes back as ErrorOccured with the status in the message.
                results = Check(new Checker(), Setup(server, "wrong"), Listed, out checkedOk);
                Assert.False(checkedOk);
                Assert.Equal(WatchListResultCodes.ErrorOccured, results.OnlineResultCode);
                Assert.Contains("401", results.OnlineErrorMessage);

                var setup = Setup(server);
                // The setup still points at the now disposed server, so the check cannot reach the
                // service.
                server.Dispose();
                results = Check(new Checker(), setup, Listed, out checkedOk);
                Assert.False(checkedOk);
                Assert.Equal(WatchListResultCodes.ErrorOccured, results.OnlineResultCode);
                Assert.NotEmpty(results.OnlineErrorMessage);
            }
        }

        [Fact]
        public void TheSetupKeepsOnlyACompleteHttpsLoginAndAFullMapping()
        {
            var messages = new List<string>();
            // All three presses happen in one visit to the dialog. PressForMessage returns the
            // message box text, or null when no box appears and the dialog accepts.
            WhenShown(f => f is DataDiverConfigurationDialog, dialog =>
            {
                // First press: an http address with no password gets the login message first. The
                // second press, with a password, hits the https rule, and the third press passes.
                Type(dialog, "txtWebsite", "http://datadiver.example/search", "txtUserName", "desk");
                messages.Add(PressForMessage(dialog, "btnOk"));
                Type(dialog, "txtPassword", "s3cret");
                messages.Add(PressForMessage(dialog, "btnOk"));
                Type(dialog, "txtWebsite", "https://datadiver.example/search");
                messages.Add(PressForMessage(dialog, "btnOk"));
            });
            // Blocks until the dialog closes, then returns the settings it accepted.
            var settings = ShowDialogs.ShowDataDiverConfigurationDialog(new DataDiverConnectionSettings());
            Assert.Equal(new[] { "Values for User Name and Password must be entered.", "The URL needs to start with 'https://'. Please add this to the URL to continue.", null }, messages);
            Assert.Equal("https://datadiver.example/search desk s3cret", settings.Website + " " + settings.UserName + " " + settings.Password);

            // The control is placed on a shown form so its combo boxes are live when the test sets
            // them.
            using (var window = new Form())
            {
                var control = new JDataDiverSettings();
                window.Controls.Add(control);
                window.Show();
                var cardSource = new CardSourceProperties();
                // Supplies the three card columns the combo boxes can offer.
                cardSource.ReadXml("<cardsourceproperties><databasecolumn>First</databasecolumn><databasecolumn>Last</databasecolumn><databasecolumn>Birth</databasecolumn></cardsourceproperties>");
                control.InitializeControl(cardSource);
                var setup = new DataDiverSetup();
                // Only two of the three fields are mapped, so validation refuses and shows the
                // message box that MessageOf captures.
                Map(setup.SearchData, "FirstName", "First", "LastName", "Last");
                control.SetWatchListSettings(setup);

                Assert.Equal("First Name, Last Name and Date of Birth are required for the online watch list. Please select fields for these before continuing.",
                    MessageOf(() => Assert.False(control.IsInputValid())));
                // Choosing Birth completes the mapping, and GetSearchData returns the pairs in the
                // order First, Last, Date of Birth.
                Find<ComboBox>(control, "cboDateOfBirth").SelectedItem = "Birth";
                Assert.True(control.IsInputValid());
                Assert.Equal("FirstName=First LastName=Last DateOfBirth=Birth", string.Join(" ", control.GetSearchData().SearchCriteria1.Select(p => p.Key + "=" + p.Value)));
            }
        }
    }
}
