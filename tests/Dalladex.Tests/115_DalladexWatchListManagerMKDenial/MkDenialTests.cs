/*
 * Exercises the watch-list provider against a local HTTP server object, then exercises its setup
 * UI. The first test stores connection settings and field mappings, round-trips them through
 * WriteXml and ReadXml into a fresh setup, and screens records with a Checker. It uses helpers
 * (Map, Screen, Record, Check) imported statically from OnlineWatchListTest. The second test
 * drives the configuration dialog and the settings control by naming their controls, and captures
 * the message texts they show.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalladex.WatchListManager.MKDenial;
using Dalladex.WatchListManager.MKDenial.Views;
using Dalladex.WatchListManager.Utilities;
using WatchListServices;
using Xunit;
using static Dalladex.Tests.WatchListManager.OnlineWatchListTest;

namespace Dalladex.Tests.WatchListManager
{
    public class MkDenialTests
    {
        [Fact]
        public void ScreensAPersonOnTheListAndOneWhoIsNot()
        {
            using (var server = new MkDenialServer("desk", "s3cret"))
            {
                // The server lists one person. The screens below use "ann" and "SMITH", which
                // differ only in letter case.
                server.People.Add(new ListedPerson { FirstName = "Ann", LastName = "Smith", List = "Denied Persons" });
                server.Start();
                var stored = new MkDenialSetup();
                // The website is the server's address plus the /denial path.
                stored.ConnectionSettings.Website = server.Address + "/denial";
                stored.ConnectionSettings.UserName = "desk";
                stored.ConnectionSettings.Password = "s3cret";
                // Maps provider fields to record columns in pairs: FirstName to First, LastName to
                // Last, and City to Town.
                Map(stored.SearchData, "FirstName", "First", "LastName", "Last", "City", "Town");
                IWatchListSetup setup = new MkDenialSetup();
                // Reading the written XML into a fresh setup means screening uses only what
                // survives serialization.
                setup.ReadXml(stored.WriteXml());
                var checker = new Checker();

                Assert.Equal(WatchListTypes.MkDenial, checker.WatchListType);
                // The match is found even though the record's letter case differs from the listed
                // Ann Smith.
                Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, Screen(checker, setup, Record("First", "ann", "Last", "SMITH", "Town", "Leeds")));
                Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, Screen(checker, setup, Record("First", "Bob", "Last", "Jones", "Town", "York")));
                // The last request is the Bob Jones search: both names travel in one Name element,
                // and Town's value travels as City.
                Assert.Contains("<Name>Bob Jones</Name>", server.Requests.Last());
                Assert.Contains("<City>York</City>", server.Requests.Last());

                var missing = new List<string>();
                // An empty First value fails the check, and the missing list names the record
                // column, not the provider field.
                Check(checker, setup, Record("First", "", "Last", "Jones", "Town", "York"), out var checkedOk, missing);
                Assert.False(checkedOk);
                Assert.Equal(new[] { "First" }, missing);
            }
        }

        [Fact]
        public void TheSetupWantsTheWholeLoginAndBothNames()
        {
            using (var dialog = new MkDenialConfigurationDialog())
            {
                var messages = new List<string>();
                dialog.InitializeDialog(new MkDenialConnectionSettings { UserName = "desk", Password = "s3cret" });
                // ShowDialog blocks, so the presses run in a callback once the dialog is shown.
                // The first OK, with Website empty, yields the message. The second, after Website
                // is typed, yields none and closes the dialog with OK.
                WhenShown(f => f == dialog, shown =>
                {
                    // User name and password are already filled in, yet the message still lists
                    // all three fields.
                    messages.Add(PressForMessage(dialog, "btnOk"));
                    Type(dialog, "txtWebsite", "https://denial.example/search");
                    messages.Add(PressForMessage(dialog, "btnOk"));
                });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(new[] { "Values for Website, User Name, and Password must be entered.", null }, messages);
                Assert.Equal("https://denial.example/search", dialog.GetConnectionSettings().Website);
            }

            using (var window = new Form())
            {
                var control = new JMkDenialSettings();
                window.Controls.Add(control);
                window.Show();
                var cardSource = new CardSourceProperties();
                // These database columns are what the combo boxes offer, which is why "First" and
                // "Last" can be selected below.
                cardSource.ReadXml("<cardsourceproperties><databasecolumn>First</databasecolumn><databasecolumn>Last</databasecolumn></cardsourceproperties>");
                control.InitializeControl(cardSource);
                Find<ComboBox>(control, "cboFirstName").SelectedItem = "First";
                Assert.Equal("First Name and Last Name are required for the online watch list. Please select fields for these before continuing.",
                    MessageOf(() => Assert.False(control.IsInputValid())));
                Find<ComboBox>(control, "cboLastName").SelectedItem = "Last";
                // Once both names are chosen the input is valid. City is not required.
                Assert.True(control.IsInputValid());
            }
        }
    }
}
