/*
 * Runs the Connector through ExecuteCommand the way its host does, against _server, a
 * BrivoApiServer that each test instance starts in the constructor and disposes afterwards, so its
 * users, cards and Calls log begin fresh for every test. Settings builds the connection and
 * column-mapping XML, Record builds one visitor row, and Execute runs one command on a new
 * Connector. The assertions then read the returned CommandResult together with the server's users,
 * card bindings and call names. SeedUser places an existing user who holds a given card, for the
 * modify, deactivate, delete and add-as-modify paths. The last two tests go through the
 * DriverManager singleton, whose settings persist between tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BrivoApi;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Brivo;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlBrivo
{
    public class BrivoConnectorTests : IDisposable
    {
        /// <summary>
        /// Settings holds it only in encrypted form; the round-trip test checks that loading gives
        /// it back in plain text and that the saved file never contains it.
        /// </summary>
        private const string Password = "p&ss+1";
        /// <summary>
        /// Built with the user name, password and account id the connector must present;
        /// LoginToBrivoServer later reports the "77" as AccountId.
        /// </summary>
        private readonly BrivoApiServer _server = new BrivoApiServer("desk", Password, "77");

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a server with two groups
        /// and two unbound cards: 901 with value 1001 and 902 with value 1002. Settings names group
        /// 11, so every user the connector creates or modifies should end up in Visitors alone.
        /// </summary>
        public BrivoConnectorTests()
        {
            _server.Groups["11"] = "Visitors";
            _server.Groups["12"] = "Staff";
            _server.CustomFieldIds.Add("301");
            _server.Cards.Add(new Card { Id = "901", Value = "1001" });
            _server.Cards.Add(new Card { Id = "902", Value = "1002" });
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// The password goes through EncryptString because the connector decrypts it, so
        /// Settings("wrong") yields well-formed settings whose login is refused. The mapping ties
        /// record columns to user fields, and REC_ID becomes the user's external_id.
        /// </summary>
        private string Settings(string password = Password)
        {
            return "<settings><data><connection><username>desk</username><password>" + password.EncryptString() + "</password>" +
                   "<webservice>" + _server.Url + "</webservice><group><name>Visitors</name><id>11</id></group></connection>" +
                   "<mapping><group><recordid>REC_ID</recordid><cardnumber>CARD_NO</cardnumber><firstname>FIRST</firstname>" +
                   "<lastname>LAST</lastname><enabledate>START</enabledate><expirationdate>END</expirationdate><pin>PIN</pin>" +
                   "</group></mapping></data></settings>";
        }

        /// <summary>
        /// Start and end default to empty, which leaves the enable and expiry columns blank; the
        /// tests that check dates pass them formatted with the thread's culture.
        /// </summary>
        private static string Record(string card, string first = "Ann", string start = "", string end = "")
        {
            var columns = new Dictionary<string, string>
            {
                ["REC_ID"] = "V-1", ["CARD_NO"] = card, ["FIRST"] = first, ["LAST"] = "Lee", ["PIN"] = "4321", ["START"] = start, ["END"] = end
            };
            // Values are not XML-escaped, so callers pass plain text only.
            return "<recordvalues>" + string.Concat(columns.Select(c => "<databasecolumn columnname=\"" + c.Key + "\">" + c.Value + "</databasecolumn>")) + "</recordvalues>";
        }

        /// <summary>
        /// ExecuteCommand returns true here even for refused logins and invalid cards, so the
        /// outcome is judged only by ResultCode.
        /// </summary>
        private CommandResult Execute(AcsCommands command, string record, string settings = null)
        {
            Assert.True(new Connector().ExecuteCommand(command, settings ?? Settings(), record, out CommandResult result));
            return result;
        }

        /// <summary>
        /// Makes user 5000 look as if it were created earlier. Its external_id V-1 matches every
        /// Record, and its group 12 (Staff) lets a modify show that the settings' group 11 replaces
        /// it. The chosen card is then bound to this user.
        /// </summary>
        private void SeedUser(string cardId)
        {
            _server.Users["5000"] = new Dictionary<string, object>
            {
                ["brivo_id"] = new Dictionary<string, object> { ["type"] = "brivo_id", ["value"] = "5000" },
                ["external_id"] = new Dictionary<string, object> { ["type"] = "external_id", ["value"] = "V-1" },
                ["first_name"] = "Ann", ["last_name"] = "Lee", ["pin"] = "1",
                ["group_ids"] = new List<object> { new Dictionary<string, object> { ["type"] = "brivo_id", ["value"] = "12" } }
            };
            // Single throws unless cardId is one of the two cards added in the constructor.
            _server.Cards.Single(c => c.Id == cardId).UserId = "5000";
        }

        /// <summary>
        /// Single fails the test unless the result updates the column exactly once.
        /// </summary>
        private static string Updated(CommandResult result, string column)
        {
            return result.DbColumnUpdates.GetColumnUpdates().Single(u => u.Key == column).Value;
        }

        [Fact]
        public void AddVisitorCreatesTheUserInTheGroupWithItsCard()
        {
            DateTime start = DateTime.Now.AddDays(1), end = start.AddDays(7);
            var result = Execute(AcsCommands.AddVisitor, Record("1001", start: start.ToString(), end: end.ToString()));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("1001", Updated(result, "CARD_NO"));
            var user = _server.UserByExternalId("V-1");
            Assert.Equal("Ann", user["first_name"]);
            Assert.Equal("Lee", user["last_name"]);
            Assert.Equal("4321", user["pin"]);
            // The record holds local time and the server keeps UTC; the "s" pattern compares to
            // the second, the same precision start.ToString() carries.
            Assert.Equal(start.ToUniversalTime().ToString("s"), ((DateTime)user["enabled"]).ToString("s"));
            Assert.Equal(end.ToUniversalTime().ToString("s"), ((DateTime)user["expires"]).ToString("s"));
            // Exactly one group id, 11, shows that only the configured group was assigned.
            Assert.Equal("11", ((Dictionary<string, object>)((List<object>)user["group_ids"]).Single())["value"]);
            // The card with value 1001 is bound to the id the server gave the new user.
            Assert.Equal(((Dictionary<string, object>)user["brivo_id"])["value"], _server.Cards.Single(c => c.Value == "1001").UserId);
            Assert.Contains("create_user", _server.Calls);
        }

        /// <summary>Where the day is written first (en-GB), the start and end dates still reach Brivo as given.</summary>
        [Fact]
        public void DatesReachBrivoUnderADayFirstCulture()
        {
            // The culture applies to the whole thread, so finally restores it for any later test
            // on the same thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                // The day is above 12, so reading the text month-first cannot turn it into some
                // other valid date.
                DateTime start = new DateTime(2030, 3, 14, 9, 0, 0), end = start.AddDays(7);
                Execute(AcsCommands.AddVisitor, Record("1001", start: start.ToString(), end: end.ToString()));

                var user = _server.UserByExternalId("V-1");
                Assert.Equal(start.ToUniversalTime().ToString("s"), ((DateTime)user["enabled"]).ToString("s"));
                Assert.Equal(end.ToUniversalTime().ToString("s"), ((DateTime)user["expires"]).ToString("s"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ModifyVisitorStoresTheChangesAndMovesTheCard()
        {
            // Card 901 starts out with user 5000, while the record asks for card 1002 and the
            // first name Anna.
            SeedUser("901");
            var result = Execute(AcsCommands.ModifyVisitor, Record("1002", "Anna"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("1002", Updated(result, "CARD_NO"));
            Assert.Equal("Anna", _server.Users["5000"]["first_name"]);
            // Seeded group 12 is gone and only group 11 remains.
            Assert.Equal("11", ((Dictionary<string, object>)((List<object>)_server.Users["5000"]["group_ids"]).Single())["value"]);
            // Card 901 is released and card 902 is bound, so the card moved instead of a second
            // card being added.
            Assert.Null(_server.Cards.Single(c => c.Id == "901").UserId);
            Assert.Equal("5000", _server.Cards.Single(c => c.Id == "902").UserId);
            Assert.DoesNotContain("create_user", _server.Calls);
        }

        [Fact]
        public void DeactivateVisitorReleasesTheCardAndBlanksTheCardColumn()
        {
            SeedUser("901");
            // Deactivation still stores the record's other fields, such as Anna, while it releases
            // the card. The empty CARD_NO update tells the host that the visitor no longer holds a
            // badge.
            var result = Execute(AcsCommands.DeactivateVisitor, Record("1001", "Anna"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("", Updated(result, "CARD_NO"));
            Assert.Equal("Anna", _server.Users["5000"]["first_name"]);
            Assert.Null(_server.Cards.Single(c => c.Id == "901").UserId);
            Assert.Contains("store_user", _server.Calls);
        }

        [Fact]
        public void DeleteVisitorRemovesTheUser()
        {
            SeedUser("901");
            var result = Execute(AcsCommands.DeleteVisitor, Record("1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Empty(_server.Users);
            Assert.Null(_server.Cards.Single(c => c.Id == "901").UserId);
        }

        /// <summary>A delete that Brivo refuses, of a user it does not hold, fails.</summary>
        [Fact]
        public void ADeleteThatBrivoRefusesFails()
        {
            // Without SeedUser the server holds no user with external_id V-1, so it refuses the
            // delete.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Execute(AcsCommands.DeleteVisitor, Record("1001")).ResultCode);
        }

        [Fact]
        public void GetBadgeIdColumnNameAnswersTheMappedCardColumnWithoutACall()
        {
            // The answer comes from the mapping alone; the empty Calls list shows that no login or
            // other request was made.
            var result = Execute(AcsCommands.GetBadgeIdColumnName, Record("1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD_NO", result.ResultText);
            Assert.Empty(_server.Calls);
        }

        [Fact]
        public void AddChecksTheCardAndTakesAnExistingUserAsAModify()
        {
            // 7777 is not a card value on the server, so the add fails and blanks CARD_NO instead
            // of leaving an unusable badge in the record.
            var unknown = Execute(AcsCommands.AddVisitor, Record("7777"));
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, unknown.ResultCode);
            Assert.Equal("", Updated(unknown, "CARD_NO"));

            // Card 902, bound to another user (4000), makes the add fail with BadgeIdInUse before
            // any user is created.
            _server.Cards.Single(c => c.Id == "902").UserId = "4000";
            Assert.Equal(AcsCommandResultCodes.BadgeIdInUse, Execute(AcsCommands.AddVisitor, Record("1002")).ResultCode);
            Assert.Empty(_server.Users);

            // A record already on the server is modified instead; its old card is released.
            _server.Cards.Single(c => c.Id == "902").UserId = null;
            SeedUser("901");
            // Cleared so that the call checks below see only this add.
            _server.Calls.Clear();
            var existing = Execute(AcsCommands.AddVisitor, Record("1002", "Anna"));
            Assert.Equal(AcsCommandResultCodes.Success, existing.ResultCode);
            Assert.Equal("Anna", _server.Users["5000"]["first_name"]);
            Assert.Equal("5000", _server.Cards.Single(c => c.Id == "902").UserId);
            Assert.Null(_server.Cards.Single(c => c.Id == "901").UserId);
            // store_user without create_user shows the existing user was updated, not duplicated.
            Assert.Contains("store_user", _server.Calls);
            Assert.DoesNotContain("create_user", _server.Calls);
        }

        [Fact]
        public void RefusedLoginFailsTheCommandAndTheSetupLogin()
        {
            // The command still returns true, but with a non-success code and the server's refusal
            // text, and no user is created.
            var result = Execute(AcsCommands.AddVisitor, Record("1001"), Settings("wrong"));
            Assert.NotEqual(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Contains("Invalid username or password", result.ErrorMessage);
            Assert.Empty(_server.Users);

            // The setup window logs in with what it was given, then lists the groups.
            var manager = DriverManager.Instance;
            manager.BrivoConnSettings.WebService = _server.Url;
            manager.BrivoConnSettings.Username = "desk";
            manager.BrivoConnSettings.Password = "wrong";
            // A refused login returns false; the retry with the right password fills AccountId
            // from the server.
            Assert.False(manager.LoginToBrivoServer());
            manager.BrivoConnSettings.Password = Password;
            Assert.True(manager.LoginToBrivoServer());
            Assert.Equal("77", manager.BrivoConnSettings.AccountId);
            // Sorted, because this test does not fix the order in which the server lists its
            // groups.
            Assert.Equal(new[] { "Staff", "Visitors" }, manager.GetAllBrivoGroups().Select(g => g.Name).OrderBy(n => n));
        }

        [Fact]
        public void SetupFileRoundTripKeepsConnectionAndMapping()
        {
            // GetTempFileName creates an empty file; finally deletes it whether or not the asserts
            // pass.
            string file = Path.GetTempFileName();
            try
            {
                // The file pairs the host's cardsourceproperties, with two database columns, with
                // the connector's settings element.
                File.WriteAllText(file, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                        "<databasecolumn>CARD_NO</databasecolumn><databasecolumn>BADGE</databasecolumn></cardsourceproperties>" +
                                        Settings() + "</accessmanager>");
                var manager = DriverManager.Instance;
                manager.LoadSettingsFile(file);
                Assert.Equal("Visitors", manager.CardSourceName);
                Assert.Equal(new[] { "CARD_NO", "BADGE" }, manager.CardSourceDatabaseFields);
                // The encrypted password comes back decrypted on load.
                Assert.Equal(Password, manager.BrivoConnSettings.Password);

                var mapping = manager.GetBrivoGroupFieldMappings();
                // Remapping the card number to BADGE has to reach both the saved file and the
                // connector that reads it.
                mapping.CardNumber = "BADGE";
                manager.SetBrivoGroupFieldMappings(mapping);
                manager.WriteAccessManagerSettingsToLobbyTrackTmpFile(file);

                string saved = File.ReadAllText(file);
                Assert.DoesNotContain(Password, saved);
                Assert.Contains("<databasecolumn>BADGE</databasecolumn>", saved);
                // The whole saved file, root included, serves as the settings, and the record's
                // CARD_NO column is renamed BADGE to match the new mapping, so the card update
                // lands on BADGE.
                var result = Execute(AcsCommands.AddVisitor, Record("1001").Replace("\"CARD_NO\"", "\"BADGE\""), saved);
                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                Assert.Equal("1001", Updated(result, "BADGE"));
                // Looks up the new user's group id in the server's groups to show it still
                // resolves to Visitors after the round trip.
                Assert.Equal("Visitors", _server.Groups[(string)((Dictionary<string, object>)((List<object>)_server.UserByExternalId("V-1")["group_ids"]).Single())["value"]]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
