/*
 * Drives the Kantech Connector through ExecuteCommand, the way the connector host calls it,
 * against a SmartServiceServer started on the loopback address. Settings builds the XML the
 * connector reads, using the server's port and mapped column names, and Record builds a record
 * whose columns those mappings name. Run executes one command, requires ExecuteCommand to return
 * true and checks that no server session is left open. The tests then compare the server's request
 * log, its stored cards and the column updates the connector hands back. The setup tests also go
 * through DriverManager.Instance, which holds the settings of the last command it ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Kantech;
using KantechSmartService;
using Xunit;

namespace Dalladex.Tests.AccessControlKantech
{
    /// <summary>
    /// Kantech connector as the connector host calls it, against a stand-in SmartService on 127.0.0.1.
    /// </summary>
    public class KantechConnectorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own server. The
        /// user name and password here match the defaults that Settings writes.
        /// </summary>
        private readonly SmartServiceServer _server = new SmartServiceServer("admin", "secret");

        public KantechConnectorTests()
        {
            // The label at index 0 is read back as LABELCARDINFO1. When the settings file leaves
            // the gateway site blank, UpdateAccessLevelInformation copies access level 7, gateway
            // site 2 and session S1 into the saved settings.
            _server.CardInfoLabels[0] = "Company";
            _server.AccessLevels.Add(new AccessLevel { Id = "7", Description = "Visitors", GatewaySiteId = "2", Session = "S1" });
            _server.CardTypes["3"] = "Visitor badge";
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// The default access level (site 2, level 7) matches the seeded level; the setup test
        /// passes an empty GatewaySiteId instead. KT_ID receives the Kantech record id, CARD_NO the
        /// card number, and COMPANY feeds CardInfo1. Card type 3 is fixed in the settings, not read
        /// from the record.
        /// </summary>
        private string Settings(string password = "secret", string accessLevel = "<GatewaySiteId>2</GatewaySiteId><AccessLevelId>7</AccessLevelId>")
        {
            return "<settings><ConnectionSettings><KantechConnectionSettings><Server>127.0.0.1</Server><Port>" + _server.Port +
                   "</Port><Username>admin</Username><Password>" + password + "</Password><UseSecureMode>False</UseSecureMode>" +
                   "</KantechConnectionSettings></ConnectionSettings><FieldMappings><KantechFieldMappings><AccessLevel><KantechAccessLevel>" +
                   accessLevel + "<Description>Visitors</Description></KantechAccessLevel></AccessLevel><CardType>3</CardType>" +
                   "<KantechRecordId>KT_ID</KantechRecordId><CardNumber>CARD_NO</CardNumber><KantechUserName>NAME</KantechUserName>" +
                   "<StartDate>START</StartDate><EndDate>END</EndDate><CardInfo1>COMPANY</CardInfo1></KantechFieldMappings></FieldMappings></settings>";
        }

        /// <summary>
        /// An empty id stands for a card the server does not hold yet. The dates and the company
        /// column are the same in every record.
        /// </summary>
        private static string Record(string id, string card, string name = "Ann Smith")
        {
            return "<recordvalues>" + Column("KT_ID", id) + Column("CARD_NO", card) + Column("NAME", name) + Column("START", "2026-01-01") +
                   Column("END", "2026-12-31") + Column("COMPANY", "Acme") + "</recordvalues>";
        }

        private static string Column(string name, string value)
        {
            return "<databasecolumn columnname=\"" + name + "\">" + value + "</databasecolumn>";
        }

        /// <summary>
        /// The open-session check runs after every command, failed ones included, so a command that
        /// leaves a login behind fails the test.
        /// </summary>
        private CommandResult Run(AcsCommands command, string record, string settings = null)
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, settings ?? Settings(), record, out result));
            Assert.Equal(0, _server.OpenSessions);
            return result;
        }

        /// <summary>
        /// These are the columns the connector asks the host to write back. A column missing from
        /// this map is left as it was in the record.
        /// </summary>
        private static IDictionary<string, string> Updates(CommandResult result)
        {
            return result.DbColumnUpdates.GetColumnUpdates();
        }

        [Fact]
        public void AddSendsTheCardAndWritesTheIdsBack()
        {
            // An add logs in, posts to Cards/0 and logs out. The key the server assigns comes back
            // as KT_ID.
            var result = Run(AcsCommands.AddVisitor, Record("", "1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal(new[] { "GET Login", "POST Cards/0", "GET Logout" }, _server.Requests);
            var card = Assert.Single(_server.Cards);
            Assert.Equal("1001", card.Value["CardNumber1"]);
            Assert.Equal("Ann Smith", card.Value["UserName"]);
            Assert.Equal("Acme", card.Value["CardInfo1"]);
            // CardInfo2 has no mapping and is sent as an empty string.
            Assert.Equal("", card.Value["CardInfo2"]);
            Assert.Equal("2026-01-01", card.Value["StartDate"]);
            // A mapped end date makes the connector send UsingEndDate as True.
            Assert.Equal("True", card.Value["UsingEndDate"]);
            Assert.Equal("2026-12-31", card.Value["EndDate"]);
            Assert.Equal("Valid", card.Value["CardState"]);
            Assert.Equal("3", card.Value["CardType"]);
            Assert.Equal("7", card.Value["CardAccessLevel.AccessLevelID"]);
            Assert.Equal("2", card.Value["CardAccessLevel.GatewaySiteID"]);
            Assert.Equal("1001", Updates(result)["CARD_NO"]);
            Assert.Equal(card.Key.ToString(), Updates(result)["KT_ID"]);
        }

        [Fact]
        public void ModifyUpdatesTheCardAndWritesTheCardNumberBack()
        {
            // The add's three requests fill indexes 0 to 2 of the log, so the modify's own
            // requests start at index 3.
            var id = Updates(Run(AcsCommands.AddVisitor, Record("", "1001")))["KT_ID"];

            var result = Run(AcsCommands.ModifyVisitor, Record(id, "1002", "Ann Jones"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // A modify reads the card under its id before it posts the changes to that same id.
            Assert.Equal(new[] { "GET Login", "GET Cards/" + id, "POST Cards/" + id, "GET Logout" }, _server.Requests.GetRange(3, 4));
            var card = Assert.Single(_server.Cards);
            Assert.Equal("Ann Jones", card.Value["UserName"]);
            Assert.Equal("1002", card.Value["CardNumber1"]);
            Assert.Equal("1002", Updates(result)["CARD_NO"]);
            // A modify writes back only the card number. KT_ID is unchanged, so it is absent from
            // the updates.
            Assert.False(Updates(result).ContainsKey("KT_ID"));
        }

        [Fact]
        public void DeactivateAndDeleteRemoveTheCardAndBlankTheColumns()
        {
            var first = Updates(Run(AcsCommands.AddVisitor, Record("", "1001")))["KT_ID"];
            var second = Updates(Run(AcsCommands.AddVisitor, Record("", "1002")))["KT_ID"];

            foreach (var command in new[] { AcsCommands.DeactivateVisitor, AcsCommands.DeleteVisitor })
            {
                // Deactivate gets the first card and Delete gets the second. The card number is a
                // placeholder because the id selects the card.
                var result = Run(command, Record(command == AcsCommands.DeactivateVisitor ? first : second, "100x"));
                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                Assert.Equal("", Updates(result)["CARD_NO"]);
                Assert.Equal("", Updates(result)["KT_ID"]);
            }

            // Deactivate also removes the card with a DELETE, so after both commands the server
            // holds no cards.
            Assert.Contains("DELETE Cards/" + first, _server.Requests);
            Assert.Empty(_server.Cards);
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardColumnWithoutAsking()
        {
            // The result comes from the settings alone: the request log stays empty, so no login
            // happens.
            var result = Run(AcsCommands.GetBadgeIdColumnName, Record("", "1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD_NO", result.ResultText);
            Assert.Empty(_server.Requests);
        }

        /// <summary>
        /// The setup window loads the host's file, logs in for the lists and labels, takes the access level's
        /// site and session from the server, and Save writes the settings back; the host then passes them on.
        /// </summary>
        [Fact]
        public void SetupFileRoundTripKeepsTheSettingsForTheConnector()
        {
            var file = Path.GetTempFileName();
            try
            {
                // The file carries the host's cardsourceproperties next to the settings and leaves
                // GatewaySiteId empty, so the site has to come from the server.
                File.WriteAllText(file, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                        "<databasecolumn>NAME</databasecolumn></cardsourceproperties>" +
                                        Settings(accessLevel: "<GatewaySiteId /><AccessLevelId>7</AccessLevelId>") + "</accessmanager>");
                // LoadSettingsFile is non-public, so it is invoked through reflection on the
                // shared instance.
                typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.NonPublic | BindingFlags.Instance)
                                     .Invoke(DriverManager.Instance, new object[] { file });

                var manager = DriverManager.Instance;
                Assert.Equal(AcsCommandResultCodes.Success, manager.Login());
                Assert.Equal("Company", manager.CardInfoFieldLabels["LABELCARDINFO1"]);
                Assert.Equal("Visitors", Assert.Single(manager.GetKantechAccessLevels()).Description);
                var cardType = Assert.Single(manager.GetKantechCardTypes());
                Assert.Equal("3", cardType.Key);
                Assert.Equal("Visitor badge", cardType.Value);
                // This fills the blank site and the session from the level with the same id in the
                // list fetched at login.
                manager.UpdateAccessLevelInformation();
                Assert.Equal(AcsCommandResultCodes.Success, manager.Logout());
                Assert.Equal(0, _server.OpenSessions);
                manager.WriteAccessManagerSettingsToLobbyTrackTmpFile(file);

                var saved = new XmlDocument();
                saved.Load(file);
                Assert.Equal("2", saved.SelectSingleNode("/accessmanager/settings//GatewaySiteId").InnerText);
                Assert.Equal("S1", saved.SelectSingleNode("/accessmanager/settings//Session").InnerText);
                // The host's own elements outside settings survive the save.
                Assert.Equal("NAME", saved.SelectSingleNode("/accessmanager/cardsourceproperties/databasecolumn").InnerText);
                // The password is saved encrypted, and the connector still logs in with it.
                Assert.DoesNotContain("secret", saved.OuterXml);

                // The saved settings element is passed on as the host would pass it. Its encrypted
                // password still logs in, and the card lands on site 2.
                var result = Run(AcsCommands.AddVisitor, Record("", "1001"), saved.SelectSingleNode("/accessmanager/settings").OuterXml);
                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                Assert.Equal("2", Assert.Single(_server.Cards).Value["CardAccessLevel.GatewaySiteID"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RefusedLoginStoresNothingAndReportsTheFault()
        {
            // With a wrong password the login is refused.
            var result = Run(AcsCommands.AddVisitor, Record("", "1001"), Settings("wrong"));

            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Equal("Invalid session key", result.ErrorMessage);
            // Even a failed add writes CARD_NO back blank.
            Assert.Equal("", Updates(result)["CARD_NO"]);
            Assert.Empty(_server.Cards);
            // The setup window's Login button: the settings of the last command are held.
            Assert.Equal(AcsCommandResultCodes.Unauthorized, DriverManager.Instance.Login());
        }

        [Fact]
        public void CardNumberInUseFailsAddAndModifyAndBlanksTheCardColumn()
        {
            Run(AcsCommands.AddVisitor, Record("", "1001"));
            var second = Updates(Run(AcsCommands.AddVisitor, Record("", "1002")))["KT_ID"];

            // This add reuses card number 1001, which is already taken on the server.
            var added = Run(AcsCommands.AddVisitor, Record("", "1001", "Bob"));
            Assert.Equal(AcsCommandResultCodes.UnknownError, added.ResultCode);
            Assert.Equal("Card number 1001 is in use", added.ErrorMessage);
            Assert.Equal("", Updates(added)["CARD_NO"]);
            // A failed add blanks both columns, so the record holds neither a card number nor an
            // id.
            Assert.Equal("", Updates(added)["KT_ID"]);

            // A failed modify keeps the record's Kantech id.
            var modified = Run(AcsCommands.ModifyVisitor, Record(second, "1001"));
            // Here the modify tries to give the second card the number 1001.
            Assert.Equal(AcsCommandResultCodes.UnknownError, modified.ResultCode);
            Assert.Equal("", Updates(modified)["CARD_NO"]);
            Assert.False(Updates(modified).ContainsKey("KT_ID"));
            // The server's copy of the second card keeps 1002. No third card was created.
            Assert.Equal("1002", _server.Cards[int.Parse(second)]["CardNumber1"]);
            Assert.Equal(2, _server.Cards.Count);
        }

        [Fact]
        public void ModifyOfACardTheServerNoLongerHoldsAddsItAnew()
        {
            var id = Updates(Run(AcsCommands.AddVisitor, Record("", "1001")))["KT_ID"];
            // Clearing the server's store leaves the record with an id the server no longer has.
            _server.Cards.Clear();

            var result = Run(AcsCommands.ModifyVisitor, Record(id, "1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            var card = Assert.Single(_server.Cards);
            // The modify falls back to an add. The card gets a new key, and KT_ID is rewritten to
            // it.
            Assert.NotEqual(id, card.Key.ToString());
            Assert.Equal(card.Key.ToString(), Updates(result)["KT_ID"]);
        }
    }
}
