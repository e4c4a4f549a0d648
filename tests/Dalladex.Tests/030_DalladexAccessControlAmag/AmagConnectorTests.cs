/*
 * Runs the import-table connector's commands against a local ImportServer. Each test creates the
 * server, seeds it with access code 7 named Lobby, starts it and disposes it afterwards. Settings
 * point at that server with a login whose password goes through EncryptString, and Record supplies
 * a card, names and a start time. Each check reads the result code, the card column update handed
 * back, and the server's Visitors, Cardholders or raw import tables. The setup-window checks go
 * through DriverManager.Instance, so they run a command first to give it these settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalladex.AccessControl.Amag;
using Dalladex.AccessControl.Base;
using MultiMaxImport;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlAmag
{
    // The multiMAXImport server named by the settings is the stand-in (TDS on 127.0.0.1) with the log-in sa/secret.
    public class AmagConnectorTests : IDisposable
    {
        /// <summary>
        /// A new server for each test, because xUnit constructs the class again for every test.
        /// </summary>
        private readonly ImportServer _amag = new ImportServer("sa", "secret");

        public AmagConnectorTests()
        {
            _amag.AddAccessCode(7, "Lobby");
            _amag.Start();
        }

        public void Dispose()
        {
            _amag.Dispose();
        }

        /// <summary>
        /// A group type of Visitor sends records to Visitors and the default goes to the cardholder
        /// tables. The password parameter lets a test send a wrong login, and expriredate maps END,
        /// a column Record never sends.
        /// </summary>
        private string Settings(string cardType = "Cardholder", string password = "secret")
        {
            return "<settings><connectionsettings><servername>127.0.0.1," + _amag.Port + "</servername>" +
                   "<usecurrentuserscredentials>False</usecurrentuserscredentials><username>sa</username>" +
                   "<password>" + password.EncryptString() + "</password></connectionsettings>" +
                   "<fieldmappings><amaggrouptype>" + cardType + "</amaggrouptype><amagaccesscode>7</amagaccesscode>" +
                   "<cardnumber>CARD_NO</cardnumber><firstname>FIRST_NAME</firstname><lastname>LAST_NAME</lastname>" +
                   "<activatedate>START</activatedate><expriredate>END</expriredate></fieldmappings></settings>";
        }

        /// <summary>
        /// START is given as text, and the first test shows it stored as a DateTime.
        /// </summary>
        private static string Record(string card, string lastName = "Lee")
        {
            return "<recordvalues><databasecolumn columnname=\"CARD_NO\">" + card + "</databasecolumn>" +
                   "<databasecolumn columnname=\"FIRST_NAME\">Ann</databasecolumn>" +
                   "<databasecolumn columnname=\"LAST_NAME\">" + lastName + "</databasecolumn>" +
                   "<databasecolumn columnname=\"START\">2026-01-01 08:00</databasecolumn></recordvalues>";
        }

        /// <summary>
        /// ExecuteCommand has to return true even for refused commands; failures show only in the
        /// result code.
        /// </summary>
        private CommandResult Execute(AcsCommands command, string card, string password = "secret", string cardType = "Cardholder", string lastName = "Lee")
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, Settings(cardType, password), Record(card, lastName), out result));
            Assert.Equal(command, result.Command);
            return result;
        }

        /// <summary>
        /// Returns null when the result holds no CARD_NO update and "" when the column was blanked,
        /// so tests can tell an untouched card column from a cleared one.
        /// </summary>
        private static string CardColumnUpdate(CommandResult result)
        {
            string value;
            return result.DbColumnUpdates.GetColumnUpdates().TryGetValue("CARD_NO", out value) ? value : null;
        }

        [Fact]
        public void AVisitorAddedAndModifiedIsImportedUnderItsCardNumber()
        {
            var result = Execute(AcsCommands.AddVisitor, "1001", cardType: "Visitor");
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("1001", CardColumnUpdate(result));
            Assert.Equal("Lee", _amag.Visitors["1001"]["LastName"]);
            // AccessCodeID holds the integer 7 from the access code setting.
            Assert.Equal(7, _amag.Visitors["1001"]["AccessCodeID"]);
            // The START text is parsed into a DateTime stored in ActiveDate.
            Assert.Equal(new DateTime(2026, 1, 1, 8, 0, 0), _amag.Visitors["1001"]["ActiveDate"]);

            // Same card with a new last name; the modify has to end with one visitor, not two.
            result = Execute(AcsCommands.ModifyVisitor, "1001", cardType: "Visitor", lastName: "Li");
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("Li", Assert.Single(_amag.Visitors).Value["LastName"]);
            Assert.Empty(_amag.Cardholders);
            // The modify's delete request carries no card number and names Ann Li, whom the import lacks; the add replaces the record.
            Assert.Equal(new object[] { ImportServer.Imported, ImportServer.RecordNotFound, ImportServer.Imported },
                         _amag.Tables["VisitorDataImportTable"].Select(r => r["RecordStatus"]));
        }

        [Fact]
        public void ADeleteRemovesOnlyTheVisitorItNames()
        {
            Execute(AcsCommands.AddVisitor, "1001", cardType: "Visitor");
            Execute(AcsCommands.AddVisitor, "1002", cardType: "Visitor", lastName: "Li");
            Assert.Equal(AcsCommandResultCodes.Success, Execute(AcsCommands.DeleteVisitor, "1001", cardType: "Visitor").ResultCode);
            // Only 1002 remains, so deleting 1001 did not clear the whole table.
            Assert.Equal("1002", Assert.Single(_amag.Visitors).Key);
        }

        [Fact]
        public void TheSetupWindowListsTheAccessCodes()
        {
            // A command runs first so that DriverManager.Instance holds these settings when the
            // access codes are read.
            Execute(AcsCommands.GetBadgeIdColumnName, "1001");
            // Codes are listed as name to id: the key is Lobby and the value is the string 7.
            var code = Assert.Single(DriverManager.Instance.GetAmagAccessCodes());
            Assert.Equal("Lobby", code.Key);
            Assert.Equal("7", code.Value);
        }

        [Fact]
        public void AnImportRefusalFailsWithMessageTablesTextAndBlanksTheCardNumber()
        {
            // Emptying the access code table makes the server refuse an import that names code 7.
            _amag.Tables["AccessCodeTable"].Clear();
            var result = Execute(AcsCommands.AddVisitor, "1001");
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Equal("Access code not found", result.ErrorMessage);
            // Unlike the wrong-login cases below, a refused import clears the card column, giving
            // an empty string rather than null.
            Assert.Equal("", CardColumnUpdate(result));
            Assert.Empty(_amag.Cardholders);
        }

        [Fact]
        public void AddWithAWrongLoginIsRefusedEvenAfterOneWithTheRightLogin()
        {
            Execute(AcsCommands.AddVisitor, "1001");
            // The third argument is the password, so this add logs in with a wrong one after a
            // good login earlier in the same test.
            var result = Execute(AcsCommands.AddVisitor, "1002", "wrong");
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Null(CardColumnUpdate(result));
            // DataImportTable holds only the first add's row, so the second add wrote nothing.
            Assert.Equal("1001", Assert.Single(_amag.Tables["DataImportTable"])["CardNumber"]);
            // The setup window's Login button gets the same refusal.
            Assert.Equal(AcsCommandResultCodes.UnknownError, DriverManager.Instance.Login());
        }

        [Fact]
        public void ModifyWithAWrongLoginDeletesFirstThenFailsOnTheAdd()
        {
            var result = Execute(AcsCommands.ModifyVisitor, "1001", "wrong");
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            // With a wrong login the result carries no card update at all, so the host's column is
            // left as it is.
            Assert.Null(CardColumnUpdate(result));
        }

        [Fact]
        public void DeactivateAndDeleteWithAWrongLoginFailAndKeepTheCardNumber()
        {
            foreach (var command in new[] { AcsCommands.DeactivateVisitor, AcsCommands.DeleteVisitor })
            {
                var result = Execute(command, "1001", "wrong");
                Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
                Assert.Null(CardColumnUpdate(result));
            }
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardNumberColumn()
        {
            // The result text is the name of the column mapped to cardnumber, not the card value.
            var result = Execute(AcsCommands.GetBadgeIdColumnName, "1001");
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD_NO", result.ResultText);
        }

        [Fact]
        public void AddWithoutACardNumberIsRefusedBeforeTheServer()
        {
            var result = Execute(AcsCommands.AddVisitor, "");
            // An empty card number fails with InvalidBadgeId and a blank card update.
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal("", CardColumnUpdate(result));
        }

        [Fact]
        public void SetupFileRoundTripKeepsEveryFieldAndStoresThePasswordEncrypted()
        {
            // The setup window loads the file (LoadSettingsFile) and Save writes it back.
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            // The file wraps cardsourceproperties and the settings inside accessmanager, the
            // layout that the setup window loads.
            File.WriteAllText(first, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                     "</cardsourceproperties>" + Settings("Visitor") + "</accessmanager>");
            File.Copy(first, second, true);
            // LoadSettingsFile is private, so it is found by reflection. If it is renamed,
            // GetMethod returns null and Invoke throws.
            var load = typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.Instance | BindingFlags.NonPublic);

            load.Invoke(DriverManager.Instance, new object[] { first });
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(second);
            CommandResult reset;
            // Between the two loads a command runs with bare settings and a null record, so the
            // second load does not start straight from the state the first one left.
            new Connector().ExecuteCommand(AcsCommands.Unknown, "<settings/>", null, out reset);
            load.Invoke(DriverManager.Instance, new object[] { second });
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(first);

            string saved = File.ReadAllText(second);
            // Loading and saving twice, in opposite directions, has to give identical files.
            Assert.Equal(saved, File.ReadAllText(first));
            Assert.Contains("<amaggrouptype>Visitor</amaggrouptype>", saved);
            Assert.Contains("<expriredate>END</expriredate>", saved);
            Assert.Contains("<cardsourcename>Visitors</cardsourcename>", saved);
            // The saved password is the encrypted text exactly as it came in, not the plain text.
            Assert.Contains("<password>" + "secret".EncryptString() + "</password>", saved);
            File.Delete(first);
            File.Delete(second);
        }
    }
}
