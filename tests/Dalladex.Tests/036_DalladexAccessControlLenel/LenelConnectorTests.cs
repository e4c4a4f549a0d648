/*
 * Drives the Lenel Connector through ExecuteCommand with settings that map record columns onto
 * OnGuard fields. Most tests run against an OnGuardServer started on a local port; the rest use
 * the default port, where nothing answers. Execute runs one command and requires it to return true
 * and to echo that command. LogIn first runs GetBadgeIdColumnName so that DriverManager.Instance
 * holds the given settings, then calls Login. Other tests read DriverManager's non-public members
 * through Internal, or invoke LoadSettingsFile by reflection, to check column mapping and the
 * settings file round trip.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Lenel;
using OnGuard;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlLenel
{
    // OnGuard is reached through DataConduIT over WMI: stubs/System.Management takes the scope
    // \\<servername>\root\OnGuard to the OnGuard stand-in at that address. The settings' plain
    // 127.0.0.1 is the default port, where nothing answers: a server that can't be reached.
    public class LenelConnectorTests
    {
        /// <summary>
        /// The password is written already encrypted with EncryptString, the form a saved file
        /// holds; the round-trip test shows it decrypted after loading. The mapped access level
        /// (Lobby) and card type (Visitor) are names, and they must match names seeded on the
        /// server.
        /// </summary>
        private static string Settings(string server = "127.0.0.1", string password = "secret")
        {
            return "<settings><connectionsettings><servername>" + server + "</servername>" +
                   "<usecurrentuserscredentials>False</usecurrentuserscredentials><username>admin</username>" +
                   "<password>" + password.EncryptString() + "</password></connectionsettings>" +
                   "<fieldmappings><lenelrecordid>LENEL_ID</lenelrecordid><lenelaccesslevel>Lobby</lenelaccesslevel>" +
                   "<lenelcardtype>Visitor</lenelcardtype><cardnumber>CARD_NO</cardnumber><firstname>FIRST_NAME</firstname>" +
                   "<middlename>MIDDLE</middlename><lastname>LAST_NAME</lastname><socialsecuritynumber>SSN</socialsecuritynumber>" +
                   "<enabledate>START</enabledate><expirationdate>END</expirationdate><pin>PIN</pin></fieldmappings></settings>";
        }

        /// <summary>
        /// LENEL_ID 17 is an id the server never assigned. The date columns are year-month-day
        /// strings.
        /// </summary>
        private const string Record =
            "<recordvalues><databasecolumn columnname=\"CARD_NO\">1001</databasecolumn>" +
            "<databasecolumn columnname=\"LENEL_ID\">17</databasecolumn>" +
            "<databasecolumn columnname=\"FIRST_NAME\">Ann</databasecolumn><databasecolumn columnname=\"MIDDLE\">B</databasecolumn>" +
            "<databasecolumn columnname=\"LAST_NAME\">Lee</databasecolumn><databasecolumn columnname=\"SSN\">123-45-6789</databasecolumn>" +
            "<databasecolumn columnname=\"START\">2024-01-31</databasecolumn><databasecolumn columnname=\"END\">2024-02-29</databasecolumn>" +
            "<databasecolumn columnname=\"PIN\">4321</databasecolumn></recordvalues>";

        /// <summary>
        /// True here means the command ran and produced a result, even when that result is a
        /// failure code. An unreadable record returns false instead.
        /// </summary>
        private static CommandResult Execute(AcsCommands command, string settings = null, string record = Record)
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, settings ?? Settings(), record, out result));
            Assert.Equal(command, result.Command);
            return result;
        }

        /// <summary>
        /// These four instances are everything the server holds before a test. The wrong-password
        /// test counts on that number.
        /// </summary>
        private static OnGuardServer StartOnGuard()
        {
            var server = new OnGuardServer("admin", "secret");
            server.Put("__CLASS=Lnl_AccessLevel", "ID=1", "Name=Lobby");
            server.Put("__CLASS=Lnl_AccessLevel", "ID=2", "Name=All doors");
            server.Put("__CLASS=Lnl_BadgeType", "ID=1", "Name=Employee", "BadgeTypeClass=1");
            server.Put("__CLASS=Lnl_BadgeType", "ID=2", "Name=Visitor", "BadgeTypeClass=2");
            server.Start();
            return server;
        }

        /// <summary>The setup window's Login with these settings: a new connection, whatever the driver held.</summary>
        private static AcsCommandResultCodes LogIn(string settings)
        {
            Execute(AcsCommands.GetBadgeIdColumnName, settings);
            return DriverManager.Instance.Login();
        }

        /// <summary>
        /// This fails unless exactly one instance of the class exists, so it also catches
        /// duplicates.
        /// </summary>
        private static Dictionary<string, string> Single(OnGuardServer server, string className)
        {
            return Assert.Single(server.Instances, i => i["__CLASS"] == className);
        }

        [Fact]
        public void AVisitorAddedAndModifiedThroughTheConnectorIsKeptByOnGuard()
        {
            using (var server = StartOnGuard())
            {
                // Putting host and port in servername routes the connection to the running server.
                var settings = Settings("127.0.0.1:" + server.Port);
                Assert.Equal(AcsCommandResultCodes.Success, LogIn(settings));
                var add = Execute(AcsCommands.AddVisitor, settings);
                Assert.Equal(AcsCommandResultCodes.Success, add.ResultCode);
                // The ID the server gave the new visitor is written back as LENEL_ID.
                var added = add.DbColumnUpdates.GetColumnUpdates()["LENEL_ID"];
                Assert.Equal(added, Single(server, "Lnl_Visitor")["ID"]);

                // A modify deletes the visitor and the badge and adds them again, under a new ID.
                var modify = Execute(AcsCommands.ModifyVisitor, settings, Record.Replace(">17<", ">" + added + "<").Replace(">Lee<", ">Park<"));
                Assert.Equal(AcsCommandResultCodes.Success, modify.ResultCode);
                Assert.Equal("1001", modify.DbColumnUpdates.GetColumnUpdates()["CARD_NO"]);
                var visitor = Single(server, "Lnl_Visitor");
                Assert.Equal(modify.DbColumnUpdates.GetColumnUpdates()["LENEL_ID"], visitor["ID"]);
                Assert.Equal("Ann B Park 123-45-6789", string.Join(" ", visitor["FIRSTNAME"], visitor["MIDNAME"], visitor["LASTNAME"], visitor["SSNO"]));
                var badge = Single(server, "Lnl_Badge");
                // The badge ID is the card number, and PERSONID is the new visitor ID. TYPE 2 is
                // the Visitor badge type's ID, and PIN comes from the record.
                Assert.Equal(new[] { "1001", visitor["ID"], "2", "1", "4321" }, new[] { "ID", "PERSONID", "TYPE", "STATUS", "PIN" }.Select(p => badge[p]));
                // The record's dates arrive as WMI datetime strings at midnight.
                Assert.StartsWith("20240131000000.000000", badge["ACTIVATE"]);
                Assert.StartsWith("20240229000000.000000", badge["DEACTIVATE"]);
                // Access level ID 1 is Lobby, the level named in the settings.
                Assert.Equal("1", Single(server, "Lnl_AccessLevelAssignment")["ACCESSLEVELID"]);
            }
        }

        /// <summary>A badge type without a name on the server does not turn a visitor into a cardholder.</summary>
        [Fact]
        public void ABadgeTypeWithoutANameLeavesAVisitorAVisitor()
        {
            using (var server = StartOnGuard())
            {
                // Type 3 has no name but carries BadgeTypeClass 1, the class that Employee
                // carries. The add must still create an Lnl_Visitor.
                server.Put("__CLASS=Lnl_BadgeType", "ID=3", "BadgeTypeClass=1");
                Assert.Equal(AcsCommandResultCodes.Success, Execute(AcsCommands.AddVisitor, Settings("127.0.0.1:" + server.Port)).ResultCode);
                Single(server, "Lnl_Visitor");
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedAndTheRightOneListsTheServersLevelsAndTypes()
        {
            using (var server = StartOnGuard())
            {
                var wrong = Settings("127.0.0.1:" + server.Port, "wrong");
                Assert.Equal(AcsCommandResultCodes.Unauthorized, LogIn(wrong));
                Assert.NotEqual(AcsCommandResultCodes.Success, Execute(AcsCommands.AddVisitor, wrong).ResultCode);
                // Four instances means only the seeded levels and types exist, so the refused add
                // stored nothing.
                Assert.Equal(4, server.Instances.Count);

                Assert.Equal(AcsCommandResultCodes.Success, LogIn(Settings("127.0.0.1:" + server.Port)));
                // The lists come back in the order the server was seeded.
                Assert.Equal(new[] { "Lobby", "All doors" }, DriverManager.Instance.GetLenelAccessLevels());
                Assert.Equal(new[] { "Employee", "Visitor" }, DriverManager.Instance.GetLenelCardTypes());
            }
        }

        private static void AssertBothColumnsBlanked(CommandResult result)
        {
            var updates = result.DbColumnUpdates.GetColumnUpdates();
            // Exactly two updates: nothing besides the card and id columns is written back.
            Assert.Equal(2, updates.Count);
            Assert.Equal("", updates["CARD_NO"]);
            Assert.Equal("", updates["LENEL_ID"]);
        }

        /// <summary>
        /// Looks up a field first and then a property, by name, including non-public members. A
        /// name that matches neither throws.
        /// </summary>
        private static object Internal(object owner, string name)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var field = owner.GetType().GetField(name, flags);
            return field != null ? field.GetValue(owner) : owner.GetType().GetProperty(name, flags).GetValue(owner);
        }

        [Fact]
        public void AddWithTheServerUnreachableRefusesTheCardAndBlanksBothColumns()
        {
            // The badge check is the first WMI query; its failure reads as a card that can't be used.
            var result = Execute(AcsCommands.AddVisitor);
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            AssertBothColumnsBlanked(result);
            // The setup window's Login button gets no connection either.
            Assert.Equal(AcsCommandResultCodes.ConnectionTimeout, DriverManager.Instance.Login());
        }

        [Fact]
        public void ModifyDeletesThenAddsAndEndsOnTheAddsResult()
        {
            // With no server, the add that follows the delete fails just as AddVisitor does, and
            // its result is the one returned.
            var result = Execute(AcsCommands.ModifyVisitor);
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            AssertBothColumnsBlanked(result);
        }

        [Fact]
        public void DeactivateAndDeleteFailAndStillBlankBothColumns()
        {
            foreach (var command in new[] { AcsCommands.DeactivateVisitor, AcsCommands.DeleteVisitor })
            {
                var result = Execute(command);
                Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
                AssertBothColumnsBlanked(result);
                // The setup window's Debug tab shows the same result as XML.
                Assert.Contains("<resultcode>-1</resultcode>", DriverManager.Instance.GetResultXml());
            }
        }

        /// <summary>A record that can't be read stops the command: false, with the reader's message.</summary>
        [Fact]
        public void ARecordThatCannotBeReadStopsTheCommand()
        {
            CommandResult result;
            // Cutting the record at 80 characters leaves unclosed XML.
            Assert.False(new Connector().ExecuteCommand(AcsCommands.AddVisitor, Settings(), Record.Substring(0, 80), out result));
            Assert.NotEmpty(result.ErrorMessage);
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardNumberColumnWithoutTheServer()
        {
            var result = Execute(AcsCommands.GetBadgeIdColumnName);
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD_NO", result.ResultText);
            // Nothing is written back for this command.
            Assert.Equal(0, result.DbColumnUpdates.GetColumnUpdates().Count);
        }

        [Fact]
        public void RecordColumnsAreMappedIntoTheValuesSentToLenel()
        {
            // GetBadgeIdColumnName needs no server, but it still maps the record into
            // _lenelDataToTransfer. That lets the mapping be checked without a connection.
            Execute(AcsCommands.GetBadgeIdColumnName);
            var sent = Internal(DriverManager.Instance, "_lenelDataToTransfer");
            Assert.Equal("1001", Internal(sent, "CardNumber"));
            Assert.Equal("17", Internal(sent, "LenelRecordId"));
            Assert.Equal("Ann", Internal(sent, "FirstName"));
            Assert.Equal("B", Internal(sent, "MiddleName"));
            Assert.Equal("Lee", Internal(sent, "LastName"));
            Assert.Equal("123-45-6789", Internal(sent, "SocialSecurityNumber"));
            Assert.Equal("2024-01-31", Internal(sent, "EnableDate"));
            Assert.Equal("2024-02-29", Internal(sent, "ExpirationDate"));
            Assert.Equal("4321", Internal(sent, "Pin"));
        }

        [Fact]
        public void SetupFileRoundTripKeepsEveryFieldAndDecryptsThePasswordOnce()
        {
            // The setup window loads the file (LoadSettingsFile) and Save writes it back.
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            File.WriteAllText(first, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                     "</cardsourceproperties>" + Settings() + "</accessmanager>");
            // The second file starts as a copy of the first and is overwritten by the first save.
            File.Copy(first, second, true);
            var load = typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.Instance | BindingFlags.NonPublic);
            CommandResult reset;
            // Running Unknown with an empty settings element replaces what DriverManager held
            // before each load, so each load starts from the file alone.
            new Connector().ExecuteCommand(AcsCommands.Unknown, "<settings/>", null, out reset);

            load.Invoke(DriverManager.Instance, new object[] { first });
            var connection = Internal(Internal(DriverManager.Instance, "Settings"), "ConnectionSettings");
            // The loaded password is the plain text, so loading decrypts the stored value.
            Assert.Equal("secret", Internal(connection, "Password"));
            Assert.Equal(false, Internal(connection, "UseCurrentUsersCredentials"));
            // First load, then save to the second file. Below, the second file is loaded and saved
            // over the first.
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(second);
            new Connector().ExecuteCommand(AcsCommands.Unknown, "<settings/>", null, out reset);
            load.Invoke(DriverManager.Instance, new object[] { second });
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(first);

            string saved = File.ReadAllText(second);
            // Matching files show that a load and save cycle changes nothing. The password is
            // neither decrypted twice nor encrypted twice.
            Assert.Equal(saved, File.ReadAllText(first));
            Assert.Contains("<cardsourcename>Visitors</cardsourcename>", saved);
            Assert.Contains("<servername>127.0.0.1</servername>", saved);
            Assert.Contains("<lenelcardtype>Visitor</lenelcardtype>", saved);
            Assert.Contains("<socialsecuritynumber>SSN</socialsecuritynumber>", saved);
            // The saved password equals a single EncryptString of the plain text.
            Assert.Contains("<password>" + "secret".EncryptString() + "</password>", saved);
            File.Delete(first);
            File.Delete(second);
        }
    }
}
