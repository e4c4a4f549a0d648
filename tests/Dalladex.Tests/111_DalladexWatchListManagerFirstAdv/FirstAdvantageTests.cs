/*
 * Tests the online watch list checker against a local gateway server that holds one listed person.
 * Server creates and starts it, and each test disposes it through its using block. Setup points a
 * configuration at that server with a user, password and package id, and maps the list's name
 * fields to the record's First and Last columns. Records are screened through the shared Screen
 * and Check helpers, and tests read back the requests the server received. The last test drives
 * the connection dialog, which rejects a website without https before it accepts OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalladex.WatchListManager.FirstAdvantage;
using Dalladex.WatchListManager.FirstAdvantage.Views;
using Dalladex.WatchListManager.Utilities;
using WatchListServices;
using Xunit;
using static Dalladex.Tests.WatchListManager.OnlineWatchListTest;

namespace Dalladex.Tests.WatchListManager
{
    public class FirstAdvantageTests
    {
        private static FirstAdvantageServer Server()
        {
            var server = new FirstAdvantageServer("desk", "s3cret");
            server.People.Add(new ListedPerson { FirstName = "Ann", LastName = "Smith", DateOfBirth = "1970-01-02" });
            server.Start();
            return server;
        }

        private static FirstAdvantageSetup Setup(FirstAdvantageServer server, string password = "s3cret")
        {
            var setup = new FirstAdvantageSetup();
            setup.ConnectionSettings.Website = server.Address + "/";
            setup.ConnectionSettings.UserName = "desk";
            setup.ConnectionSettings.Password = password;
            setup.ConnectionSettings.PackageId = "PK1";
            Map(setup.SearchData, "FirstName", "First", "LastName", "Last");
            return setup;
        }

        [Fact]
        public void ScreensAPersonOnTheListAndOneWhoIsNot()
        {
            using (var server = Server())
            {
                IWatchListSetup setup = new FirstAdvantageSetup();
                // The checker screens with a copy read back from WriteXml, so every setting has to
                // survive the stored form.
                setup.ReadXml(Setup(server).WriteXml());
                var checker = new Checker();

                Assert.Equal(WatchListTypes.FirstAdvantage, checker.WatchListType);
                Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, Screen(checker, setup, Record("First", "Ann", "Last", "Smith")));
                Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, Screen(checker, setup, Record("First", "Bob", "Last", "Jones")));
                // The last request carries the credentials, names and package id as query
                // parameters. dob is empty because nothing maps a date of birth, and the remaining
                // parameters are fixed values the checker sends.
                Assert.Equal("/gateway/gw_instant_via_form_post_xml_response.asp?userid=desk&password=s3cret&firstname=Bob&lastname=Jones&dob=&packageid=PK1&unique=01201210&purpose=visitor",
                    server.Requests.Last());
            }
        }

        [Fact]
        public void AnEmptyNameIsNotSearchedAndTheGatewaysErrorReachesTheCaller()
        {
            using (var server = Server())
            {
                var missing = new List<string>();
                // Only the empty last name is reported missing, and checkedOk is false.
                Check(new Checker(), Setup(server), Record("First", "Ann", "Last", ""), out var checkedOk, missing);
                Assert.False(checkedOk);
                Assert.Equal(new[] { "Last" }, missing);

                // With a wrong password, the gateway's own error text is passed through as
                // OnlineErrorMessage, with ErrorOccured as the code.
                var results = Check(new Checker(), Setup(server, "wrong"), Record("First", "Ann", "Last", "Smith"), out checkedOk);
                Assert.False(checkedOk);
                Assert.Equal(WatchListResultCodes.ErrorOccured, results.OnlineResultCode);
                Assert.Equal("Invalid user id or password", results.OnlineErrorMessage);
            }
        }

        [Fact]
        public void TheLoginDialogWantsAnHttpsWebsite()
        {
            using (var dialog = new FirstAdvantageConfigurationDialog())
            {
                var messages = new List<string>();
                // The settings give no website, so the dialog starts with its default https
                // address.
                dialog.InitializeDialog(new FirstAdvantageConnectionSettings { UserName = "desk", Password = "s3cret" });
                WhenShown(f => f == dialog, shown =>
                {
                    Assert.Equal("https://www.safevolunteers.com", Find<TextBox>(dialog, "txtWebsite").Text);
                    // An http address makes OK show a message and keeps the dialog open. After an
                    // https website and a package id are typed, the second press shows no message
                    // and closes the dialog with OK.
                    Type(dialog, "txtWebsite", "http://www.safevolunteers.com");
                    messages.Add(PressForMessage(dialog, "btnOk"));
                    Type(dialog, "txtWebsite", "https://gateway.example", "txtPackageId", "PK1");
                    messages.Add(PressForMessage(dialog, "btnOk"));
                });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(new[] { "The URL needs to start with 'https://'. Please add this to the URL to continue.", null }, messages);
                var settings = dialog.GetConnectionSettings();
                // The returned settings combine the typed website and package id with the user
                // name and password passed in.
                Assert.Equal("https://gateway.example desk s3cret PK1", string.Join(" ", settings.Website, settings.UserName, settings.Password, settings.PackageId));
            }
        }
    }
}
