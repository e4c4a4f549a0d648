/*
 * Runs the access-control plug-in through ControlManager.ExecuteCommand against a local server
 * object, then checks both the result XML and what the server recorded. Each test instance starts
 * its own server, holding one access level (id 7 on gateway site 2) and one card type 3, which the
 * settings string maps to. Execute builds the settings and a one-visitor record, asserts that the
 * call ran, that no session stays open and that the command is echoed, and returns the parsed
 * result. The setup test goes through DriverManager's file path instead and feeds the saved
 * settings back into Execute.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using Dalladex.KantechConnector;
using KantechSmartService;
using Xunit;

namespace Dalladex.Tests.KantechConnector
{
    /// <summary>
    /// The Kantech plug-in as 105's loader runs it: telnerenKantechConnector.dll beside the program, against the
    /// SmartService stand-in on 127.0.0.1. The plug-in answers true whenever the command ran; the outcome is the
    /// result's code.
    /// </summary>
    public class KantechPlugInTests : IDisposable
    {
        /// <summary>
        /// The server accepts only these credentials. Settings passes "secret" by default, so
        /// handing it another password produces a refused login.
        /// </summary>
        private readonly SmartServiceServer _server = new SmartServiceServer("admin", "secret");

        public KantechPlugInTests()
        {
            // The test that saves the settings file expects to find this Session value S1 in it.
            _server.AccessLevels.Add(new AccessLevel { Id = "7", Description = "Visitors", GatewaySiteId = "2", Session = "S1" });
            _server.CardTypes["3"] = "Visitor badge";
            // The server starts in the constructor so its Port is known before Settings builds the
            // connection XML. xUnit creates a new instance for each test, so each test starts with
            // an empty card list and request log.
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// Points at the local server's port with UseSecureMode False. The record id maps to KT_ID,
        /// the card number to CARD_NO and the user name to NAME, and access level 2/7 and card type
        /// 3 match what the constructor registered.
        /// </summary>
        private string Settings(string password = "secret")
        {
            return "<settings><ConnectionSettings><KantechConnectionSettings><Server>127.0.0.1</Server><Port>" + _server.Port +
                   "</Port><Username>admin</Username><Password>" + password + "</Password><UseSecureMode>False</UseSecureMode>" +
                   "</KantechConnectionSettings></ConnectionSettings><FieldMappings><KantechFieldMappings><AccessLevel><KantechAccessLevel>" +
                   "<GatewaySiteId>2</GatewaySiteId><AccessLevelId>7</AccessLevelId></KantechAccessLevel></AccessLevel><CardType>3</CardType>" +
                   "<KantechRecordId>KT_ID</KantechRecordId><CardNumber>CARD_NO</CardNumber><KantechUserName>NAME</KantechUserName>" +
                   "</KantechFieldMappings></FieldMappings></settings>";
        }

        private XmlDocument Execute(AcsCommands command, string settings = null)
        {
            // KT_ID is empty, so an add creates a new card and the plug-in reports the new id back
            // for that column.
            const string record = "<recordvalues><databasecolumn columnname=\"KT_ID\"></databasecolumn><databasecolumn columnname=\"CARD_NO\">" +
                                  "1001</databasecolumn><databasecolumn columnname=\"NAME\">Ann Smith</databasecolumn></recordvalues>";
            string resultXml = null;
            // ExecuteCommand returns true whenever the command ran, so success or failure has to
            // be read from resultcode.
            Assert.True(ControlManager.Instance.ExecuteCommand(AcsTypes.Kantech, command, settings ?? Settings(), record, ref resultXml));
            // Zero open sessions after every command, including a refused login, means no session
            // was left behind.
            Assert.Equal(0, _server.OpenSessions);
            var result = new XmlDocument();
            result.LoadXml(resultXml);
            // The command is echoed as its integer enum value in text form.
            Assert.Equal(((int)command).ToString(), Text(result, "command"));
            return result;
        }

        private static string Text(XmlDocument result, string name)
        {
            // SelectSingleNode returns null for a missing node, so an absent element ends in a
            // NullReferenceException instead of an assertion message.
            return result.SelectSingleNode("/commandresult/" + name).InnerText;
        }

        private static AcsCommandResultCodes Code(XmlDocument result)
        {
            return (AcsCommandResultCodes)int.Parse(Text(result, "resultcode"));
        }

        /// <summary>The value the host is to write into a record column.</summary>
        private static string Update(XmlDocument result, string column)
        {
            // The column name goes into an XPath predicate inside single quotes.
            return Text(result, "dbcolumnupdate[@columnname='" + column + "']");
        }

        [Fact]
        public void AnAddThroughTheLoaderArrivesAtTheSmartService()
        {
            var result = Execute(AcsCommands.AddVisitor);

            Assert.Equal(AcsCommandResultCodes.Success, Code(result));
            // An add makes exactly these three requests, in this order: login, one card POST to
            // Cards/0, then logout.
            Assert.Equal(new[] { "GET Login", "POST Cards/0", "GET Logout" }, _server.Requests);
            var card = Assert.Single(_server.Cards);
            Assert.Equal("1001", card.Value["CardNumber1"]);
            Assert.Equal("Ann Smith", card.Value["UserName"]);
            Assert.Equal("7", card.Value["CardAccessLevel.AccessLevelID"]);
            Assert.Equal("1001", Update(result, "CARD_NO"));
            // KT_ID receives the key the server assigned to the new card, for the host to store in
            // the record.
            Assert.Equal(card.Key.ToString(), Update(result, "KT_ID"));
        }

        [Fact]
        public void ARefusedLoginStoresNothingAndAnUnknownCommandAsksNothing()
        {
            // The wrong password gets UnknownError, with the server's own message text in
            // errormessage.
            var result = Execute(AcsCommands.AddVisitor, Settings("wrong"));
            Assert.Equal(AcsCommandResultCodes.UnknownError, Code(result));
            Assert.Equal("Invalid session key", Text(result, "errormessage"));
            // The CARD_NO update element is still present, but it is empty.
            Assert.Equal("", Update(result, "CARD_NO"));
            Assert.Empty(_server.Cards);

            // Clearing the log separates the refused login's requests from whatever the unknown
            // command sends.
            _server.Requests.Clear();
            Assert.Equal(AcsCommandResultCodes.UnknownError, Code(Execute(AcsCommands.Unknown)));
            // The unknown command fails without sending any request, not even a login.
            Assert.Empty(_server.Requests);
        }

        /// <summary>
        /// The setup view's steps below its controls: the host's file is loaded, the login brings the server's access
        /// levels and card types, Save writes the settings back to the file, and the host then sends them on.
        /// </summary>
        [Fact]
        public void TheSetupFileKeepsTheSettingsForThePlugIn()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                        "<databasecolumn>NAME</databasecolumn></cardsourceproperties>" + Settings() + "</accessmanager>");
                var manager = DriverManager.Instance;
                // LoadSettingsFile is non-public, so it is invoked by reflection on the singleton.
                // Its name and signature are therefore only checked at run time.
                typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new object[] { file });
                Assert.Equal(AcsCommandResultCodes.Success, manager.Login());
                Assert.Equal("Visitors", Assert.Single(manager.GetKantechAccessLevels()).Description);
                Assert.Equal("3", Assert.Single(manager.GetKantechCardTypes()).Key);
                // Runs while logged in, after the access levels were fetched. The saved settings
                // are then expected to hold the level's Session S1.
                manager.UpdateAccessLevelInformation();
                Assert.Equal(AcsCommandResultCodes.Success, manager.Logout());
                // Writes the settings back into the same file. The cardsourceproperties section
                // the file started with survives, as the assertion below checks.
                manager.WriteAccessManagerSettingsToLobbyTrackTmpFile(file);

                var saved = new XmlDocument();
                saved.Load(file);
                Assert.Equal("S1", saved.SelectSingleNode("/accessmanager/settings//Session").InnerText);
                Assert.Equal("NAME", saved.SelectSingleNode("/accessmanager/cardsourceproperties/databasecolumn").InnerText);
                // The password is saved encrypted, and the plug-in still logs in with it.
                Assert.DoesNotContain("secret", saved.OuterXml);
                // Sending only the saved settings node shows that the plug-in accepts the password
                // in its saved, encrypted form.
                Assert.Equal(AcsCommandResultCodes.Success, Code(Execute(AcsCommands.AddVisitor, saved.SelectSingleNode("/accessmanager/settings").OuterXml)));
            }
            finally
            {
                // The delete sits in finally so the temp file is removed even when an assertion
                // fails.
                File.Delete(file);
            }
        }
    }
}
