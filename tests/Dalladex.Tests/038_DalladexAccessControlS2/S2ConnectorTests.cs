/*
 * Runs Connector.ExecuteCommand against a NetBoxServer that each test starts on a local port with
 * one access level and one card format. Each test checks the CommandResult and what the server
 * recorded: the commands it received in order, its people and its credentials. Settings carries
 * the connection, with the password passed through EncryptString, and maps connector fields to
 * record columns. Record and Column build the record XML, Run also requires that no session stays
 * open after each command, and Update reads one column written back. Most tests add a person first
 * and feed the returned id into later commands.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.S2;
using S2NetBox;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlS2
{
    /// <summary>
    /// S2 connector as the connector host calls it, against a stand-in NetBox on 127.0.0.1.
    /// </summary>
    public class S2ConnectorTests : IDisposable
    {
        /// <summary>
        /// The server accepts a single user name and password. Settings defaults to the matching
        /// password, and the refused-login test passes a different one.
        /// </summary>
        private readonly NetBoxServer _netBox = new NetBoxServer("admin", "secret");

        public S2ConnectorTests()
        {
            // The access level and card format added here are the ones the field mapping names, so
            // an add can assign them.
            _netBox.AccessLevels.Add("Visitors");
            _netBox.CardFormats.Add("26 bit");
            // Start runs before any command. Settings later reads the server's Port into each
            // settings string.
            _netBox.Start();
        }

        public void Dispose()
        {
            // Disposing stops the server. Because each test gets a new class instance, no person
            // or command carries over between tests.
            _netBox.Dispose();
        }

        /// <summary>
        /// The password reaches the XML only through EncryptString. A wrong password therefore
        /// yields a different encrypted value, and the server refuses the login.
        /// </summary>
        private string Settings(string password = "secret")
        {
            return "<settings><connectionsettings><ipaddress>127.0.0.1</ipaddress><username>admin</username>" +
                   "<password>" + password.EncryptString() + "</password><port>" + _netBox.Port + "</port></connectionsettings>" +
                   "<fieldMappings><s2recordid>S2_ID</s2recordid><s2accesslevel>Visitors</s2accesslevel><s2cardformat>26 bit</s2cardformat>" +
                   "<encodedcardnumber>CARD_NO</encodedcardnumber><cardid>BADGE</cardid><firstname>FIRST</firstname><middlename>MIDDLE</middlename>" +
                   "<lastname>LAST</lastname><activationdate>START</activationdate><expirationdate>END</expirationdate></fieldMappings></settings>";
        }

        /// <summary>
        /// BADGE is always the card number prefixed with B, and there is no MIDDLE column, so the
        /// middle name arrives empty. An empty id marks a person the server does not have yet.
        /// </summary>
        private static string Record(string id, string card, string last = "Smith")
        {
            return "<recordvalues>" + Column("S2_ID", id) + Column("CARD_NO", card) + Column("BADGE", "B" + card) + Column("FIRST", "Ann") +
                   Column("LAST", last) + Column("START", "2026-01-01") + Column("END", "2026-12-31") + "</recordvalues>";
        }

        private static string Column(string name, string value)
        {
            return "<databasecolumn columnname=\"" + name + "\">" + value + "</databasecolumn>";
        }

        /// <summary>
        /// Every command must end with zero open sessions, including failed ones such as a refused
        /// card or a refused login, so the connector logs out on those paths too.
        /// </summary>
        private CommandResult Run(AcsCommands command, string record, string settings = null)
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, settings ?? Settings(), record, out result));
            Assert.Equal(0, _netBox.OpenSessions);
            return result;
        }

        /// <summary>
        /// Returns the value the connector wrote back for one record column.
        /// </summary>
        private static string Update(CommandResult result, string column)
        {
            return result.DbColumnUpdates.GetColumnUpdates()[column];
        }

        [Fact]
        public void AddSendsThePersonAndCardAndWritesTheIdsBack()
        {
            var result = Run(AcsCommands.AddVisitor, Record("", "1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // A single add runs as one full session: log in, add the person, add the card, log
            // out.
            Assert.Equal(new[] { "Login", "AddPerson", "AddCredential", "Logout" }, _netBox.Commands);
            // Assert.Single returns the only entry, and its Key is the id the server assigned.
            var personId = Assert.Single(_netBox.People).Key;
            var person = _netBox.People[personId];
            Assert.Equal("Smith", person["LASTNAME"]);
            Assert.Equal("Ann", person["FIRSTNAME"]);
            Assert.Equal("", person["MIDDLENAME"]);
            Assert.Equal("2026-01-01", person["ACTDATE"]);
            Assert.Equal("2026-12-31", person["EXPDATE"]);
            // ACCESSLEVELS comes from the mapping's access level, not from a record value.
            Assert.Equal("Visitors", person["ACCESSLEVELS"]);
            var card = Assert.Single(_netBox.Credentials);
            // The credential is linked to the person by the new id. ENCODEDNUM comes from CARD_NO
            // and HOTSTAMP from BADGE.
            Assert.Equal(personId, card["PERSONID"]);
            Assert.Equal("1001", card["ENCODEDNUM"]);
            Assert.Equal("B1001", card["HOTSTAMP"]);
            Assert.Equal("26 bit", card["CARDFORMAT"]);
            // Both the card and the new id are written back, so the host can send the id with
            // later commands.
            Assert.Equal("1001", Update(result, "CARD_NO"));
            Assert.Equal(personId, Update(result, "S2_ID"));
        }

        [Fact]
        public void ModifyUpdatesThePersonAndSendsTheCardAgain()
        {
            // The id written back by the add goes into the modify's record, and that is how the
            // connector finds the person.
            var personId = Update(Run(AcsCommands.AddVisitor, Record("", "1001")), "S2_ID");

            var result = Run(AcsCommands.ModifyVisitor, Record(personId, "1001", "Jones"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // The add filled entries 0 to 3 and the modify session starts with Login at 4. Entries
            // 6 to 8 then show the card removed, the person updated and the card added again, in
            // that order.
            Assert.Equal(new[] { "RemoveCredential", "ModifyPerson", "AddCredential" }, _netBox.Commands.GetRange(6, 3));
            Assert.Equal("Jones", _netBox.People[personId]["LASTNAME"]);
            // Sending the same card again still leaves a single credential.
            Assert.Equal("1001", Assert.Single(_netBox.Credentials)["ENCODEDNUM"]);
            Assert.Equal("1001", Update(result, "CARD_NO"));
            Assert.Equal(personId, Update(result, "S2_ID"));
        }

        [Fact]
        public void DeactivateAndDeleteRemoveThePersonAndBlankTheColumns()
        {
            var first = Update(Run(AcsCommands.AddVisitor, Record("", "1001")), "S2_ID");
            var second = Update(Run(AcsCommands.AddVisitor, Record("", "1002")), "S2_ID");

            foreach (var command in new[] { AcsCommands.DeactivateVisitor, AcsCommands.DeleteVisitor })
            {
                // The deactivate removes the first person and the delete removes the second. Each
                // record has an empty card, so the id alone decides who is removed.
                var result = Run(command, Record(command == AcsCommands.DeactivateVisitor ? first : second, ""));
                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                // Both commands blank the card and id columns, so the host's record no longer
                // points at a removed person.
                Assert.Equal("", Update(result, "CARD_NO"));
                Assert.Equal("", Update(result, "S2_ID"));
            }

            Assert.Empty(_netBox.People);
            Assert.Empty(_netBox.Credentials);
        }

        /// <summary>A delete without a record removes no one, though the command before it named a person.</summary>
        [Fact]
        public void ADeleteWithoutARecordLeavesThePreviousCommandsPerson()
        {
            var personId = Update(Run(AcsCommands.AddVisitor, Record("", "1001")), "S2_ID");
            // The modify names this person just before the delete that has no record.
            Run(AcsCommands.ModifyVisitor, Record(personId, "1001"));

            CommandResult result;
            // The return value and result are not checked here. What matters is that the person
            // named by the modify is still on the server.
            new Connector().ExecuteCommand(AcsCommands.DeleteVisitor, Settings(), "", out result);
            Assert.Equal(personId, Assert.Single(_netBox.People).Key);
        }

        /// <summary>A record that does not parse fails the command with its message and removes no one.</summary>
        [Fact]
        public void AMalformedRecordFailsAndLeavesThePreviousCommandsPerson()
        {
            var personId = Update(Run(AcsCommands.AddVisitor, Record("", "1001")), "S2_ID");
            Run(AcsCommands.ModifyVisitor, Record(personId, "1001"));

            CommandResult result;
            // An unclosed recordvalues element does not parse, so ExecuteCommand returns false and
            // fills ErrorMessage.
            Assert.False(new Connector().ExecuteCommand(AcsCommands.DeleteVisitor, Settings(), "<recordvalues>", out result));
            Assert.NotEmpty(result.ErrorMessage);
            Assert.Equal(personId, Assert.Single(_netBox.People).Key);
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardColumn()
        {
            var result = Run(AcsCommands.GetBadgeIdColumnName, Record("", "1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // ResultText is the column mapped as encodedcardnumber.
            Assert.Equal("CARD_NO", result.ResultText);
            // Only the mapping is read, so no one is added.
            Assert.Empty(_netBox.People);
        }

        /// <summary>
        /// The setup window loads the host's file, and Save writes the settings back to it; the host then
        /// passes them to the connector.
        /// </summary>
        [Fact]
        public void SetupFileRoundTripKeepsTheSettingsForTheConnector()
        {
            // GetTempFileName creates an empty file, and the finally block deletes it even when an
            // assertion fails.
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                        "<databasecolumn>LAST</databasecolumn></cardsourceproperties>" + Settings() + "</accessmanager>");
                typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.NonPublic | BindingFlags.Instance)
                                     .Invoke(DriverManager.Instance, new object[] { file });
                // Before Save, the file is overwritten to hold only the card source column, so any
                // settings in the saved file must come from DriverManager's loaded state.
                File.WriteAllText(file, "<accessmanager><cardsourceproperties><databasecolumn>LAST</databasecolumn></cardsourceproperties></accessmanager>");
                DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(file);

                var saved = new XmlDocument();
                saved.Load(file);
                // The plain password must not appear anywhere in the saved file.
                Assert.DoesNotContain("secret", saved.OuterXml);
                // The // step finds s2cardformat at any depth under settings.
                Assert.Equal("26 bit", saved.SelectSingleNode("/accessmanager/settings//s2cardformat").InnerText);
                Assert.Equal("LAST", saved.SelectSingleNode("/accessmanager/cardsourceproperties/databasecolumn").InnerText);

                // The saved settings must still log in and add a person.
                var result = Run(AcsCommands.AddVisitor, Record("", "1001"), saved.SelectSingleNode("/accessmanager/settings").OuterXml);
                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                Assert.Single(_netBox.People);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RefusedLoginSendsNothingAndReportsTheServerError()
        {
            var result = Run(AcsCommands.AddVisitor, Record("", "1001"), Settings("wrong"));

            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            // ErrorMessage carries the server's own error text.
            Assert.Equal("Not logged in", result.ErrorMessage);
            Assert.Empty(_netBox.People);
            // The setup window's Login button: the settings of the last command are held.
            Assert.Equal(AcsCommandResultCodes.Unauthorized, DriverManager.Instance.Login());
        }

        [Fact]
        public void CardInUseRemovesTheNewPersonAgainAndBlanksTheColumns()
        {
            var personId = Update(Run(AcsCommands.AddVisitor, Record("", "1001")), "S2_ID");

            // The card is the same as the first person's. The second person is created, the card
            // is refused, and the connector removes that new person again.
            var result = Run(AcsCommands.AddVisitor, Record("", "1001", "Jones"));

            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Equal("Card number 1001 is missing or in use", result.ErrorMessage);
            // Only the first person remains, under its original id.
            Assert.Equal(personId, Assert.Single(_netBox.People).Key);
            // The failed record is left with neither a card nor an id.
            Assert.Equal("", Update(result, "CARD_NO"));
            Assert.Equal("", Update(result, "S2_ID"));
        }

        [Fact]
        public void ModifyWithoutCardRemovesThePersonAndAnUnknownIdIsAddedAnew()
        {
            var personId = Update(Run(AcsCommands.AddVisitor, Record("", "1001")), "S2_ID");

            // A modify whose record has no card removes the person.
            Run(AcsCommands.ModifyVisitor, Record(personId, ""));
            Assert.Empty(_netBox.People);

            // The old id now names no one on the server, so the modify adds a new person and
            // writes back a new id.
            var result = Run(AcsCommands.ModifyVisitor, Record(personId, "2002"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            var newId = Assert.Single(_netBox.People).Key;
            Assert.NotEqual(personId, newId);
            Assert.Equal(newId, Update(result, "S2_ID"));
        }
    }
}
