using System.IO;
using System.Reflection;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Lenel;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlLenel
{
    // OnGuard is reached through DataConduIT over WMI (System.Management), which Mono does not
    // implement: the WMI scope \\127.0.0.1\root\OnGuard named by the settings never connects here,
    // so each command runs the driver's path for a server that can't be reached.
    public class LenelConnectorTests
    {
        private static string Settings()
        {
            return "<settings><connectionsettings><servername>127.0.0.1</servername>" +
                   "<usecurrentuserscredentials>False</usecurrentuserscredentials><username>admin</username>" +
                   "<password>" + "secret".EncryptString() + "</password></connectionsettings>" +
                   "<fieldmappings><lenelrecordid>LENEL_ID</lenelrecordid><lenelaccesslevel>Lobby</lenelaccesslevel>" +
                   "<lenelcardtype>Visitor</lenelcardtype><cardnumber>CARD_NO</cardnumber><firstname>FIRST_NAME</firstname>" +
                   "<middlename>MIDDLE</middlename><lastname>LAST_NAME</lastname><socialsecuritynumber>SSN</socialsecuritynumber>" +
                   "<enabledate>START</enabledate><expirationdate>END</expirationdate><pin>PIN</pin></fieldmappings></settings>";
        }

        private const string Record =
            "<recordvalues><databasecolumn columnname=\"CARD_NO\">1001</databasecolumn>" +
            "<databasecolumn columnname=\"LENEL_ID\">17</databasecolumn>" +
            "<databasecolumn columnname=\"FIRST_NAME\">Ann</databasecolumn><databasecolumn columnname=\"MIDDLE\">B</databasecolumn>" +
            "<databasecolumn columnname=\"LAST_NAME\">Lee</databasecolumn><databasecolumn columnname=\"SSN\">123-45-6789</databasecolumn>" +
            "<databasecolumn columnname=\"START\">2024-01-31</databasecolumn><databasecolumn columnname=\"END\">2024-02-29</databasecolumn>" +
            "<databasecolumn columnname=\"PIN\">4321</databasecolumn></recordvalues>";

        private static CommandResult Execute(AcsCommands command)
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, Settings(), Record, out result));
            Assert.Equal(command, result.Command);
            return result;
        }

        private static void AssertBothColumnsBlanked(CommandResult result)
        {
            var updates = result.DbColumnUpdates.GetColumnUpdates();
            Assert.Equal(2, updates.Count);
            Assert.Equal("", updates["CARD_NO"]);
            Assert.Equal("", updates["LENEL_ID"]);
        }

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
            Assert.Equal(AcsCommandResultCodes.UnknownError, DriverManager.Instance.Login());
        }

        [Fact]
        public void ModifyDeletesThenAddsAndEndsOnTheAddsResult()
        {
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

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardNumberColumnWithoutTheServer()
        {
            var result = Execute(AcsCommands.GetBadgeIdColumnName);
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD_NO", result.ResultText);
            Assert.Equal(0, result.DbColumnUpdates.GetColumnUpdates().Count);
        }

        [Fact]
        public void RecordColumnsAreMappedIntoTheValuesSentToLenel()
        {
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
            var load = typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.Instance | BindingFlags.NonPublic);
            CommandResult reset;
            new Connector().ExecuteCommand(AcsCommands.Unknown, "<settings/>", null, out reset);

            load.Invoke(DriverManager.Instance, new object[] { first });
            var connection = Internal(Internal(DriverManager.Instance, "Settings"), "ConnectionSettings");
            Assert.Equal("secret", Internal(connection, "Password"));
            Assert.Equal(false, Internal(connection, "UseCurrentUsersCredentials"));
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(second);
            new Connector().ExecuteCommand(AcsCommands.Unknown, "<settings/>", null, out reset);
            load.Invoke(DriverManager.Instance, new object[] { second });
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(first);

            string saved = File.ReadAllText(second);
            Assert.Equal(saved, File.ReadAllText(first));
            Assert.Contains("<servername>127.0.0.1</servername>", saved);
            Assert.Contains("<lenelcardtype>Visitor</lenelcardtype>", saved);
            Assert.Contains("<socialsecuritynumber>SSN</socialsecuritynumber>", saved);
            Assert.Contains("<password>" + "secret".EncryptString() + "</password>", saved);
            File.Delete(first);
            File.Delete(second);
        }
    }
}
