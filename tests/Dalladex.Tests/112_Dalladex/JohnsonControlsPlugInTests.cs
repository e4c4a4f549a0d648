/*
 * Runs the badge-system access plug-in through the shared ControlManager loader against a local
 * database server object that is started for each test. In Execute's settings, elements marked
 * constant="true" carry fixed values and the others name record columns. Execute runs one command,
 * checks that the returned flag agrees with the result code and that the command number is echoed,
 * and returns the parsed result. Tests then inspect the input rows the plug-in inserted on the
 * server and the cardholders built from them.
 */
using System;
using System.Xml;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using P2000;
using Xunit;

namespace Dalladex.Tests.JohnsonControlsConnector
{
    /// <summary>
    /// The Johnson Controls plug-in as 105's loader runs it: telnerenJohnsonControlsConnector.dll beside the program,
    /// each record inserted into pegasys..Super_User_Input on the P2000 stand-in (127.0.0.1) and its Result polled.
    /// </summary>
    public class JohnsonControlsPlugInTests : IDisposable
    {
        /// <summary>
        /// The first two strings are the database login that DBUsername and DBPassword send; the
        /// last two are the operator login in LoginName and Password.
        /// </summary>
        private readonly SuperUserServer _p2000 = new SuperUserServer("p2000", "db-secret", "cardadmin", "op-secret");

        public JohnsonControlsPlugInTests()
        {
            _p2000.Start();
        }

        public void Dispose()
        {
            _p2000.Dispose();
        }

        private XmlDocument Execute(AcsCommands command, string dbPassword = "db-secret")
        {
            // DBServerName joins the loopback address and the server's port with a comma.
            // dbPassword lets a test send a wrong database password.
            var settings = "<accessmanager><settings><data><DBServerName constant=\"true\">127.0.0.1," + _p2000.Port + "</DBServerName>" +
                           "<DBUsername constant=\"true\">p2000</DBUsername><DBPassword constant=\"true\">" + dbPassword + "</DBPassword>" +
                           "<LoginName constant=\"true\">cardadmin</LoginName><Password constant=\"true\">op-secret</Password>" +
                           "<ID>VISITOR_ID</ID><FirstName>FIRST</FirstName><LastName>LAST</LastName><Badge>CARD</Badge>" +
                           "<AccessGrp constant=\"true\">Lobby</AccessGrp><Timezone constant=\"true\">Always</Timezone>" +
                           "<FacilityCode constant=\"true\">12</FacilityCode></data></settings></accessmanager>";
            const string record = "<recordvalues><databasecolumn columnname=\"VISITOR_ID\">V1</databasecolumn><databasecolumn columnname=\"FIRST\">" +
                                  "Ann</databasecolumn><databasecolumn columnname=\"LAST\">Smith</databasecolumn><databasecolumn columnname=\"CARD\">" +
                                  "1001</databasecolumn></recordvalues>";
            string resultXml = null;
            // The returned flag is not required to be true; the next checks require it to be true
            // exactly when the result code is Success.
            var success = ControlManager.Instance.ExecuteCommand(AcsTypes.JohnsonControls, command, settings, record, ref resultXml);
            var result = new XmlDocument();
            result.LoadXml(resultXml);
            Assert.Equal(Code(result) == AcsCommandResultCodes.Success, success);
            Assert.Equal(((int)command).ToString(), Text(result, "command"));
            return result;
        }

        private static string Text(XmlDocument result, string name)
        {
            return result.SelectSingleNode("/commandresult/" + name).InnerText;
        }

        private static AcsCommandResultCodes Code(XmlDocument result)
        {
            return (AcsCommandResultCodes)int.Parse(Text(result, "resultcode"));
        }

        [Fact]
        public void AnAddThroughTheLoaderArrivesAtP2000()
        {
            Assert.Equal(AcsCommandResultCodes.Success, Code(Execute(AcsCommands.AddVisitor)));

            // The add inserts exactly one row with Command 1, and constant settings such as
            // AccessGrp reach the row unchanged.
            var row = Assert.Single(_p2000.Input);
            Assert.Equal("1", row["Command"]);
            Assert.Equal("1001", row["Badge"]);
            Assert.Equal("Lobby", row["AccessGrp"]);
            // The server's cardholders are keyed by the record's VISITOR_ID value, V1.
            Assert.Equal("Smith", _p2000.Cardholders["V1"]["LastName"]);
        }

        /// <summary>The P2000 command is the command's number plus one; a delete sends only the identity.</summary>
        [Fact]
        public void DeactivateAndDeleteSendTheirCommands()
        {
            // The add runs first so that deactivate and delete act on an existing cardholder. Its
            // row is at index 0, and theirs follow at 1 and 2.
            Execute(AcsCommands.AddVisitor);

            Assert.Equal(AcsCommandResultCodes.Success, Code(Execute(AcsCommands.DeactivateVisitor)));
            Assert.Equal("3", _p2000.Input[1]["Command"]);
            Assert.Equal("1001", _p2000.Input[1]["Badge"]);
            Assert.Equal(AcsCommandResultCodes.Success, Code(Execute(AcsCommands.DeleteVisitor)));
            Assert.Equal("4", _p2000.Input[2]["Command"]);
            // The delete row has no Badge key, and no cardholder remains after it.
            Assert.False(_p2000.Input[2].ContainsKey("Badge"));
            Assert.Empty(_p2000.Cardholders);
        }

        [Fact]
        public void ARefusedLoginAndAnUnknownCommandSendNothing()
        {
            // A wrong database password yields UnknownError with the server's login error text;
            // Execute's own check confirms that the flag was false.
            var result = Execute(AcsCommands.AddVisitor, "wrong");
            Assert.Equal(AcsCommandResultCodes.UnknownError, Code(result));
            Assert.Contains("Login failed for user 'p2000'", Text(result, "errormessage"));

            // The unknown command fails the same way, and neither call inserted a row.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Code(Execute(AcsCommands.Unknown)));
            Assert.Empty(_p2000.Input);
        }

        [Fact]
        public void APollThatFailsLeavesTheResultToTheNextPoll()
        {
            // The flag makes the server fail its next query. The add still reports Success and the
            // flag has been consumed, so the failed query was followed by a later poll that read
            // the result.
            _p2000.DeadlockNextQuery = true;

            Assert.Equal(AcsCommandResultCodes.Success, Code(Execute(AcsCommands.AddVisitor)));
            Assert.False(_p2000.DeadlockNextQuery);
        }
    }
}
