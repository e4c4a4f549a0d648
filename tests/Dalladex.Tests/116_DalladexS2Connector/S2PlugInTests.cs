/*
 * Sends commands through ControlManager to the plug-in, which talks to a local server object that
 * each test instance starts with one access level and one card format. Execute builds settings
 * whose password is encrypted with EncryptString, plus a record with an id column, a card number
 * and names. It asserts that the call ran and returns the parsed result. The tests compare the
 * result code and column updates with the people and credentials the server stored.
 */
using System;
using System.Xml;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using S2NetBox;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.S2Connector
{
    /// <summary>
    /// The S2 plug-in as 105's loader runs it: telnerenS2Connector.dll beside the program, against the NetBox
    /// stand-in on 127.0.0.1.
    /// </summary>
    public class S2PlugInTests : IDisposable
    {
        /// <summary>
        /// Only admin/secret logs in, so the password handed to Execute decides whether login
        /// succeeds.
        /// </summary>
        private readonly NetBoxServer _netBox = new NetBoxServer("admin", "secret");

        public S2PlugInTests()
        {
            // These names match the s2accesslevel and s2cardformat mappings in the settings.
            _netBox.AccessLevels.Add("Visitors");
            _netBox.CardFormats.Add("26 bit");
            // The server is started here so its Port can go into the settings.
            _netBox.Start();
        }

        public void Dispose()
        {
            _netBox.Dispose();
        }

        private XmlDocument Execute(AcsCommands command, string password)
        {
            // The password is stored encrypted, and "secret" still logs in, so the plug-in works
            // from the encrypted form. The fieldMappings tag is written with a capital M.
            var settings = "<settings><connectionsettings><ipaddress>127.0.0.1</ipaddress><username>admin</username>" +
                           "<password>" + password.EncryptString() + "</password><port>" + _netBox.Port + "</port></connectionsettings>" +
                           "<fieldMappings><s2recordid>S2_ID</s2recordid><s2accesslevel>Visitors</s2accesslevel><s2cardformat>26 bit</s2cardformat>" +
                           "<encodedcardnumber>CARD_NO</encodedcardnumber><firstname>FIRST</firstname><lastname>LAST</lastname></fieldMappings></settings>";
            // S2_ID is empty, so an add creates a person and reports the new key back.
            const string record = "<recordvalues><databasecolumn columnname=\"S2_ID\"></databasecolumn><databasecolumn columnname=\"CARD_NO\">" +
                                  "1001</databasecolumn><databasecolumn columnname=\"FIRST\">Ann</databasecolumn>" +
                                  "<databasecolumn columnname=\"LAST\">Smith</databasecolumn></recordvalues>";
            string resultXml = null;
            // True means only that the command ran; the outcome is read from resultcode.
            Assert.True(ControlManager.Instance.ExecuteCommand(AcsTypes.S2, command, settings, record, ref resultXml));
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
            return result.SelectSingleNode("/commandresult/dbcolumnupdate[@columnname='" + column + "']").InnerText;
        }

        [Fact]
        public void AnAddThroughTheLoaderArrivesAtTheNetBox()
        {
            var result = Execute(AcsCommands.AddVisitor, "secret");

            Assert.Equal(AcsCommandResultCodes.Success, Code(result));
            var person = Assert.Single(_netBox.People);
            // The LAST column ends up in the person's LASTNAME field.
            Assert.Equal("Smith", person.Value["LASTNAME"]);
            // The card number is stored as a separate credential under ENCODEDNUM.
            Assert.Equal("1001", Assert.Single(_netBox.Credentials)["ENCODEDNUM"]);
            // The person's key on the server is written back into the record's S2_ID column.
            Assert.Equal(person.Key, Update(result, "S2_ID"));
        }

        [Fact]
        public void ARefusedLoginComesBackInTheResult()
        {
            var result = Execute(AcsCommands.AddVisitor, "wrong");

            // A refused login yields UnknownError with the server's text in errormessage, and no
            // person is created.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Code(result));
            Assert.Equal("Not logged in", Text(result, "errormessage"));
            Assert.Empty(_netBox.People);
        }
    }
}
