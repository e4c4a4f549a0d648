/*
 * Runs the Amber Road watch-list checker against a local AmberRoadServer seeded with Ann Smith of
 * country XX on the SDN list, plus a desk/s3cret login with org code ORG1 and partner P-7. Setup
 * points an AmberRoadSetup at the server's /rpsapp/XMLIntegration path with that login and maps
 * FirstName, LastName and CountryCode to card columns. The shared Screen helper then runs the
 * checker on records built by Record, and a WhenShown timer set before each modal screen answers
 * the results dialog. The last test drives the configuration dialog and the JAmberRoadSettings
 * control to see what they refuse and accept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalladex.WatchListManager.AmberRoad;
using Dalladex.WatchListManager.AmberRoad.Views;
using Dalladex.WatchListManager.Utilities;
using WatchListServices;
using Xunit;
using static Dalladex.Tests.WatchListManager.OnlineWatchListTest;

namespace Dalladex.Tests.WatchListManager
{
    public class AmberRoadTests
    {
        /// <summary>
        /// Card record matching the seeded person on name and country, so screening it is a hit.
        /// </summary>
        private static readonly string Listed = Record("First", "Ann", "Last", "Smith", "Country", "XX");

        private static AmberRoadServer Server()
        {
            var server = new AmberRoadServer("desk", "s3cret", "ORG1", "P-7");
            server.People.Add(new ListedPerson { FirstName = "Ann", LastName = "Smith", Country = "XX", List = "SDN" });
            server.Start();
            return server;
        }

        private static AmberRoadSetup Setup(AmberRoadServer server)
        {
            var setup = new AmberRoadSetup();
            // Assign takes all five login values, including OrgCode and PartnerID, from a settings
            // object built inline.
            setup.ConnectionSettings.Assign(new AmberRoadConnectionSettings
            {
                Website = server.Address + "/rpsapp/XMLIntegration", UserName = "desk", Password = "s3cret", OrgCode = "ORG1", PartnerID = "P-7"
            });
            Map(setup.SearchData, "FirstName", "First", "LastName", "Last", "CountryCode", "Country");
            return setup;
        }

        [Fact]
        public void ScreensAPersonOnTheListAndOneWhoIsNot()
        {
            using (var server = Server())
            {
                IWatchListSetup setup = new AmberRoadSetup();
                // Round-tripped through XML so the screening runs on settings as stored.
                setup.ReadXml(Setup(server).WriteXml());
                var checker = new Checker();

                // All five login values survive the round trip, so the connection counts as
                // configured.
                Assert.True(setup.AreConnectionSettingsConfigured());
                Assert.Equal(WatchListTypes.AmberRoad, checker.WatchListType);
                Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, Screen(checker, setup, Listed));
                Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, Screen(checker, setup, Record("First", "Bob", "Last", "Jones", "Country", "XX")));
                // The test expects an XML request in which first and last name are joined with a
                // space in one Name element and the country column goes to CountryCode.
                Assert.Contains("<Name>Bob Jones</Name>", server.Requests.Last());
                Assert.Contains("<CountryCode>XX</CountryCode>", server.Requests.Last());
            }
        }

        [Fact]
        public void TheOperatorDecidesOnThePartiesFound()
        {
            using (var server = Server())
            {
                var shown = new List<string>();
                // Two rounds: pressing Allow, then closing the dialog, each expected to give its
                // own code.
                foreach (var choice in new[] { "btnAllow", null })
                {
                    WhenShown(f => f is WatchListResults, dialog =>
                    {
                        var row = Find<DataGridView>(dialog, "dgvResults").Rows[0];
                        // The grid shows the full name and the RplType column, which holds the
                        // list name SDN here.
                        shown.Add(row.Cells["Name"].Value + " " + row.Cells["RplType"].Value);
                        if (choice == null) dialog.Close(); else Find<Button>(dialog, choice).PerformClick();
                    });
                    shown.Add(Screen(new Checker(), Setup(server), Listed, true).ToString());
                }
                Assert.Equal(new[] { "Ann Smith SDN", "PersonOnWatchListAllowed", "Ann Smith SDN", "DialogClosedWithoutAction" }, shown);
            }
        }

        [Fact]
        public void TheSetupAsksForTheWholeLoginAndBothNames()
        {
            var settings = new AmberRoadConnectionSettings();
            var messages = new List<string>();
            WhenShown(f => f is AmberRoadConfigurationDialog, dialog =>
            {
                // The dialog opens with a default service address already filled in, so only the
                // login is typed.
                Assert.Equal("https://rps.managementdynamics.com/rpsapp/XMLIntegration", Find<TextBox>(dialog, "txtWebsite").Text);
                Type(dialog, "txtUserName", "desk", "txtPassword", "s3cret", "txtOrgCode", "ORG1");
                // The first press lacks a partner ID and gets the message naming all five values.
                // The second press closes the dialog with no message.
                messages.Add(PressForMessage(dialog, "btnOk"));
                Type(dialog, "txtPartnerId", "P-7");
                messages.Add(PressForMessage(dialog, "btnOk"));
            });
            // Returns true once OK is accepted and writes the login into the settings object
            // passed in.
            Assert.True(ShowDialogs.ShowAmberRoadConfigurationDialog(settings, new List<string> { "First", "Last" }));
            Assert.Equal(new[] { "Values for Website, User Name, Password, Org Code, and Partner ID must be entered.", null }, messages);
            Assert.Equal("desk s3cret ORG1 P-7", string.Join(" ", settings.UserName, settings.Password, settings.OrgCode, settings.PartnerID));

            using (var window = new Form())
            {
                var control = new JAmberRoadSettings();
                window.Controls.Add(control);
                window.Show();
                var cardSource = new CardSourceProperties();
                cardSource.ReadXml("<cardsourceproperties><databasecolumn>First</databasecolumn><databasecolumn>Last</databasecolumn></cardsourceproperties>");
                control.InitializeControl(cardSource);
                var searchData = new AmberRoadSearchData();
                // With only FirstName mapped, the control refuses with a general message that
                // names no fields.
                Map(searchData, "FirstName", "First");
                control.SetWatchListSettings(searchData);

                Assert.Equal("The watch list settings are not valid", MessageOf(() => Assert.False(control.IsInputValid())));
                // CountryCode is not required here: once LastName is mapped the input is valid and
                // GetSearchData yields just these two pairs.
                Find<ComboBox>(control, "cboLastName").SelectedItem = "Last";
                Assert.True(control.IsInputValid());
                Assert.Equal("FirstName=First LastName=Last", string.Join(" ", control.GetSearchData().SearchCriteria1.Select(p => p.Key + "=" + p.Value)));
            }
        }
    }
}
