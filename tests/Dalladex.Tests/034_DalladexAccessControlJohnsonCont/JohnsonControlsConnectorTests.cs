/*
 * Runs the Connector against _p2000, a SuperUserServer on a local port that keeps each inserted
 * input row in Input, applies it to Cardholders, and answers with a result that the connector
 * polls for. Data builds the settings body, where elements marked constant carry literal values
 * and the others name record columns. Run executes one command and checks that the returned bool
 * and result.Command agree with the result; each test then inspects the rows the server received.
 * Wrong passwords and the server's DeadlockNextQuery and Processing flags drive the failure paths,
 * and the last two tests read error texts from a file in the working directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.JohnsonControls;
using P2000;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlJohnsonControls
{
    /// <summary>
    /// Johnson Controls P2000 connector as the connector host calls it: each record is inserted into
    /// pegasys..Super_User_Input on the SQL Server the settings name (a stand-in on 127.0.0.1), and its
    /// Result is polled from Super_User_Output.
    /// </summary>
    public class JohnsonControlsConnectorTests : IDisposable
    {
        /// <summary>
        /// Built with the database login and password and the operator login and password that Data
        /// presents by default; xUnit creates a new instance, and so a new server, for every test.
        /// </summary>
        private readonly SuperUserServer _p2000 = new SuperUserServer("p2000", "db-secret", "cardadmin", "op-secret");

        public JohnsonControlsConnectorTests()
        {
            _p2000.Start();
        }

        public void Dispose()
        {
            _p2000.Dispose();
        }

        /// <summary>The data element as the setup window saves it: constants and record column names.</summary>
        private string Data(string dbPassword = "db-secret", string password = "op-secret")
        {
            return "<DBServerName constant=\"true\">127.0.0.1," + _p2000.Port + "</DBServerName>" +
                   "<DBUsername constant=\"true\">p2000</DBUsername><DBPassword constant=\"true\">" + dbPassword + "</DBPassword>" +
                   "<LoginName constant=\"true\">cardadmin</LoginName><Password constant=\"true\">" + password + "</Password>" +
                   "<ID>VISITOR_ID</ID><FirstName>FIRST</FirstName><MiddleName>MIDDLE</MiddleName><LastName>LAST</LastName>" +
                   "<Badge>CARD</Badge><PinCode>PIN</PinCode><StartDate>START</StartDate><EndDate>END</EndDate>" +
                   "<AccessGrp constant=\"true\">Lobby &amp; Floor 2</AccessGrp><Timezone constant=\"true\">Always</Timezone>" +
                   "<FacilityCode constant=\"true\">12</FacilityCode>";
        }

        private static string Record(string id, string last = "Smith")
        {
            // MIDDLE and END are empty so that the add test can check empty values are left out of
            // the row.
            return "<recordvalues>" + Column("VISITOR_ID", id) + Column("FIRST", "Ann") + Column("MIDDLE", "") + Column("LAST", last) +
                   Column("CARD", "1001") + Column("PIN", "4321") + Column("START", "2026-01-01 08:00") + Column("END", "") + "</recordvalues>";
        }

        private static string Column(string name, string value)
        {
            return "<databasecolumn columnname=\"" + name + "\">" + value + "</databasecolumn>";
        }

        private CommandResult Run(AcsCommands command, string record, string settings = null)
        {
            CommandResult result;
            // Without explicit settings, Data is wrapped in accessmanager/settings/data, while
            // other tests pass a bare settings/data root; the connector accepts both.
            var success = new Connector().ExecuteCommand(command, settings ?? "<accessmanager><settings><data>" + Data() + "</data></settings></accessmanager>",
                                                         record, out result);
            // ExecuteCommand returns true exactly when the code is Success, and the result names
            // the command it ran.
            Assert.Equal(result.ResultCode == AcsCommandResultCodes.Success, success);
            Assert.Equal(command, result.Command);
            return result;
        }

        [Fact]
        public void AddSendsTheMappedFieldsAndConstantsAsCommand1()
        {
            var result = Run(AcsCommands.AddVisitor, Record("V1"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            var row = Assert.Single(_p2000.Input);
            Assert.Equal("1", row["Command"]);
            Assert.Equal("cardadmin", row["LoginName"]);
            Assert.Equal("op-secret", row["Password"]);
            Assert.Equal("V1", row["ID"]);
            Assert.Equal("Ann", row["FirstName"]);
            Assert.Equal("Smith", row["LastName"]);
            Assert.Equal("1001", row["Badge"]);
            Assert.Equal("4321", row["PinCode"]);
            Assert.Equal("2026-01-01 08:00", row["StartDate"]);
            Assert.Equal("Lobby & Floor 2", row["AccessGrp"]);
            Assert.Equal("Always", row["Timezone"]);
            Assert.Equal("12", row["FacilityCode"]);
            // Empty optional values are left out of the row.
            Assert.False(row.ContainsKey("MiddleName"));
            Assert.False(row.ContainsKey("EndDate"));
            // The server stores the whole inserted row as the cardholder, keyed by ID.
            Assert.Equal(row, _p2000.Cardholders["V1"]);
            // This connector writes nothing back to the record's columns.
            Assert.Empty(result.DbColumnUpdates.GetColumnUpdates());
        }

        /// <summary>The P2000 command number is the command's value plus one.</summary>
        [Theory]
        [InlineData(AcsCommands.ModifyVisitor, "2")]
        [InlineData(AcsCommands.DeactivateVisitor, "3")]
        public void ModifyAndDeactivateSendTheWholeRecord(AcsCommands command, string p2000Command)
        {
            // The add comes first, so the modify or deactivate acts on an existing cardholder.
            Run(AcsCommands.AddVisitor, Record("V1"));

            var result = Run(command, Record("V1", "Jones"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            var row = _p2000.Input.Last();
            Assert.Equal(p2000Command, row["Command"]);
            Assert.Equal("Jones", row["LastName"]);
            Assert.Equal("1001", row["Badge"]);
            // Each request gets its own RequestID, so its result can be told apart from the add's.
            Assert.NotEqual(_p2000.Input[0]["RequestID"], row["RequestID"]);
        }

        [Fact]
        public void DeleteSendsOnlyTheIdentityAndRemovesTheCardholder()
        {
            Run(AcsCommands.AddVisitor, Record("V1"));

            var result = Run(AcsCommands.DeleteVisitor, Record("V1"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            var row = _p2000.Input.Last();
            // Only the command, ID, operator login and request id are sent, not the names, badge
            // or constants; delete is command 4.
            Assert.Equal(new[] { "Command", "ID", "LoginName", "Password", "RequestID" }, row.Keys.OrderBy(k => k));
            Assert.Equal("4", row["Command"]);
            Assert.Empty(_p2000.Cardholders);
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheBadgeColumnAndUnknownFails()
        {
            var result = Run(AcsCommands.GetBadgeIdColumnName, Record("V1"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD", result.ResultText);

            // Unknown fails, and neither it nor the badge-column query inserts a row.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Run(AcsCommands.Unknown, Record("V1")).ResultCode);
            Assert.Empty(_p2000.Input);
        }

        /// <summary>
        /// The setup window (WPF, not run here) saves the mapping and the advanced options under settings/data and
        /// reads the mapping back from there; the host passes that file's settings to the connector.
        /// </summary>
        [Fact]
        public void SettingsAsTheSetupWindowSavesThemReachTheDriverAndLoadBack()
        {
            var mapping = new SettingsMapping();
            // Loads from a string with the root path /data; the mapping is then written back with
            // ToSettingsXml, followed by default advanced options.
            mapping.LoadSettings("<data>" + Data() + "</data>", "/data");
            // ReformatXml indents the document, so the connector must read settings that have
            // whitespace between elements.
            var saved = XmlUtilities.ReformatXml("<accessmanager><settings><data>" + mapping.ToSettingsXml() + new AcsAdvancedOptions().WriteXml() +
                                                 "</data></settings></accessmanager>", new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });

            Assert.Equal(AcsCommandResultCodes.Success, Run(AcsCommands.AddVisitor, Record("V1"), saved).ResultCode);
            Assert.Equal("Lobby & Floor 2", _p2000.Cardholders["V1"]["AccessGrp"]);

            var loaded = new SettingsMapping();
            var document = new XmlDocument();
            document.LoadXml(saved);
            // This LoadSettings overload takes the node directly; GetRecordField returns a mapped
            // column name, and GetRecordValue returns a constant's value.
            loaded.LoadSettings(document.SelectSingleNode("/accessmanager/settings/data"));
            Assert.Equal("LAST", loaded.GetRecordField("LastName"));
            Assert.Equal("op-secret", loaded.GetRecordValue("Password"));
        }

        [Fact]
        public void ARefusedDatabaseLoginFailsBeforeAnythingIsSent()
        {
            // The wrong database password makes the SQL login fail, and its message reaches
            // ErrorMessage before any row is inserted.
            var result = Run(AcsCommands.AddVisitor, Record("V1"), "<settings><data>" + Data("wrong") + "</data></settings>");

            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Contains("Login failed for user 'p2000'", result.ErrorMessage);
            Assert.Empty(_p2000.Input);
        }

        [Fact]
        public void AResultOtherThan1IsAnErrorWithItsCode()
        {
            // A wrong operator password still passes the database login, so the row is inserted,
            // but the server answers with OperatorRefused; that code leads the message and no
            // cardholder is created.
            var result = Run(AcsCommands.AddVisitor, Record("V1"), "<settings><data>" + Data(password: "wrong") + "</data></settings>");

            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.StartsWith(SuperUserServer.OperatorRefused.ToString(), result.ErrorMessage);
            Assert.Single(_p2000.Input);
            Assert.Empty(_p2000.Cardholders);
        }

        [Fact]
        public void APollThatFailsLeavesTheResultToTheNextPoll()
        {
            // The next query fails with a deadlock, and the server clears the flag once that
            // failure has happened.
            _p2000.DeadlockNextQuery = true;

            var result = Run(AcsCommands.AddVisitor, Record("V1"));

            // The cleared flag shows that the failing query ran, and Success shows that a later
            // poll read the result.
            Assert.False(_p2000.DeadlockNextQuery);
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
        }

        [Fact]
        public void NoResultFromP2000IsATimeoutNamingTheRequest()
        {
            // With Processing off the server never writes a result, so polling ends in
            // ConnectionTimeout.
            _p2000.Processing = false;

            var result = Run(AcsCommands.AddVisitor, Record("V1"));

            Assert.Equal(AcsCommandResultCodes.ConnectionTimeout, result.ResultCode);
            Assert.Equal("No result returned by P2000 for RequestID = " + Assert.Single(_p2000.Input)["RequestID"], result.ErrorMessage);
        }

        /// <summary>Johnson-errors.txt in the current folder: "code|text" or "first-last|text", {0} taking the last two digits plus one.</summary>
        [Fact]
        public void ErrorTextsComeFromTheLookupFile()
        {
            // A relative path puts the file in the current directory, where JohnsonControlsUtil
            // reads it; finally deletes it again.
            File.WriteAllLines("Johnson-errors.txt", new[] { "2|Operator login refused", "1200-1207|Reader {0} offline" });
            try
            {
                var util = new JohnsonControlsUtil();
                // Code 2 matches a single-code line, giving code, colon, space and text.
                Assert.Equal("2: Operator login refused", util.GetErrorText(2));
                // 1203 lies in 1200-1207, and its last two digits, 03, plus one give 4 to fill
                // {0}.
                Assert.Equal("1203: Reader 4 offline", util.GetErrorText(1203));
                // 1208 matches no line, so only the number comes back.
                Assert.Equal("1208", util.GetErrorText(1208));
            }
            finally
            {
                File.Delete("Johnson-errors.txt");
            }
        }

        /// <summary>A text may hold a hyphen: it stays whole, and the lines after it are read too.</summary>
        [Fact]
        public void AnErrorTextMayHoldAHyphen()
        {
            File.WriteAllLines("Johnson-errors.txt", new[] { "7|Badge not found - check the reader", "8-9|Door held" });
            try
            {
                var util = new JohnsonControlsUtil();
                Assert.Equal("7: Badge not found - check the reader", util.GetErrorText(7));
                // A range text without {0} is used as it stands.
                Assert.Equal("9: Door held", util.GetErrorText(9));
            }
            finally
            {
                File.Delete("Johnson-errors.txt");
            }
        }
    }
}
