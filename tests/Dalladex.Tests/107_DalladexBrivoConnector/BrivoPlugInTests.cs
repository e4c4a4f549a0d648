/*
 * Runs the card-service access plug-in end to end through the shared ControlManager loader. Each
 * test builds settings and record XML, executes one command and parses the result XML that comes
 * back. A local API server object holds the groups, cards and users the plug-in works on, so tests
 * can read its state after the call. The constructor starts it and Dispose releases it. Execute
 * must run after the constructor because the settings embed the server's Url.
 */
using System;
using System.Linq;
using BrivoApi;
using System.Xml;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.BrivoConnector
{
    /// <summary>
    /// The Brivo plug-in as 105's loader runs it: telnerenBrivoConnector.dll beside the program, against the Brivo API
    /// stand-in; the result comes back as the command result's XML.
    /// </summary>
    public class BrivoPlugInTests : IDisposable
    {
        /// <summary>
        /// Execute's settings reuse the user name "desk". The success test passes the password
        /// "secret", matching the first two arguments here; any other password is refused.
        /// </summary>
        private readonly BrivoApiServer _server = new BrivoApiServer("desk", "secret", "77");

        public BrivoPlugInTests()
        {
            // Group 11 named Visitors matches the group element in Execute's settings. Card 901
            // with value 1001 has the same value as the record's CARD_NO, so it is the card the
            // add test expects to be bound to the new user.
            _server.Groups["11"] = "Visitors";
            _server.Cards.Add(new Card { Id = "901", Value = "1001" });
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        private XmlDocument Execute(AcsCommands command, string password)
        {
            // The password goes through EncryptString before entering the XML, so the plug-in has
            // to decrypt it to log in. The mapping block ties each record column (REC_ID, CARD_NO,
            // FIRST, LAST) to a plug-in field.
            var settings = "<settings><data><connection><username>desk</username><password>" + password.EncryptString() + "</password>" +
                           "<webservice>" + _server.Url + "</webservice><group><name>Visitors</name><id>11</id></group></connection>" +
                           "<mapping><group><recordid>REC_ID</recordid><cardnumber>CARD_NO</cardnumber><firstname>FIRST</firstname>" +
                           "<lastname>LAST</lastname></group></mapping></data></settings>";
            const string record = "<recordvalues><databasecolumn columnname=\"REC_ID\">V-1</databasecolumn><databasecolumn columnname=\"CARD_NO\">" +
                                  "1001</databasecolumn><databasecolumn columnname=\"FIRST\">Ann</databasecolumn>" +
                                  "<databasecolumn columnname=\"LAST\">Lee</databasecolumn></recordvalues>";
            string resultXml = null;
            // The refused-login test still passes this assertion and then reads its error from
            // resultXml. The outcome of the command is carried by the result XML, not by this
            // flag.
            Assert.True(ControlManager.Instance.ExecuteCommand(AcsTypes.Brivo, command, settings, record, ref resultXml));
            var result = new XmlDocument();
            result.LoadXml(resultXml);
            return result;
        }

        private static string Text(XmlDocument result, string name)
        {
            return result.SelectSingleNode("/commandresult/" + name).InnerText;
        }

        /// <summary>The result code, read back from its number in the result XML.</summary>
        private static AcsCommandResultCodes Code(XmlDocument result)
        {
            return (AcsCommandResultCodes)int.Parse(Text(result, "resultcode"));
        }

        private static string Update(XmlDocument result, string column)
        {
            // Selects the dbcolumnupdate element whose columnname attribute equals the given
            // column. If there is no such element, SelectSingleNode returns null and InnerText
            // throws, which fails the test.
            return result.SelectSingleNode("/commandresult/dbcolumnupdate[@columnname='" + column + "']").InnerText;
        }

        [Fact]
        public void AnAddThroughTheLoaderArrivesAtBrivo()
        {
            var result = Execute(AcsCommands.AddVisitor, "secret");

            Assert.Equal(AcsCommandResultCodes.Success, Code(result));
            Assert.Equal("1001", Update(result, "CARD_NO"));
            var user = _server.UserByExternalId("V-1");
            Assert.Equal("Lee", user["last_name"]);
            // The card was created without a UserId, so a non-null value shows the plug-in linked
            // it to the user it created.
            Assert.NotNull(_server.Cards.Single().UserId);
        }

        [Fact]
        public void ARefusedLoginComesBackInTheResult()
        {
            var result = Execute(AcsCommands.AddVisitor, "wrong");

            // Even on failure the result echoes the command as its integer value, and the server
            // has no users afterwards.
            Assert.Equal(AcsCommands.AddVisitor, (AcsCommands)int.Parse(Text(result, "command")));
            Assert.NotEqual(AcsCommandResultCodes.Success, Code(result));
            Assert.Contains("Invalid username or password", Text(result, "errormessage"));
            Assert.Empty(_server.Users);
        }
    }
}
