using System.Xml;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using Xunit;

namespace Dalladex.Tests.LenelConnector
{
    /// <summary>
    /// The Lenel plug-in as 105's loader runs it: telnerenLenelConnector.dll beside the program. No OnGuard stand-in
    /// answers at 127.0.0.1's default port, so an add takes the driver's path for an unreachable server.
    /// </summary>
    public class LenelPlugInTests
    {
        private static XmlDocument Execute(AcsCommands command)
        {
            // The record id maps to LENEL_ID, the card number to CARD_NO and the last name to
            // LAST_NAME. The record itself has no LENEL_ID column.
            const string settings = "<settings><connectionsettings><servername>127.0.0.1</servername>" +
                                    "<usecurrentuserscredentials>True</usecurrentuserscredentials></connectionsettings>" +
                                    "<fieldmappings><lenelrecordid>LENEL_ID</lenelrecordid><cardnumber>CARD_NO</cardnumber>" +
                                    "<lastname>LAST_NAME</lastname></fieldmappings></settings>";
            const string record = "<recordvalues><databasecolumn columnname=\"CARD_NO\">1001</databasecolumn>" +
                                  "<databasecolumn columnname=\"LAST_NAME\">Lee</databasecolumn></recordvalues>";
            string resultXml = null;
            // The call returns true even when the command fails, so outcomes are read from the
            // result code.
            Assert.True(ControlManager.Instance.ExecuteCommand(AcsTypes.Lenel, command, settings, record, ref resultXml));
            var result = new XmlDocument();
            result.LoadXml(resultXml);
            Assert.Equal((int)command, int.Parse(Text(result, "command")));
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
            // Throws a NullReferenceException when no dbcolumnupdate has that column name, so the
            // assertions below also prove both update elements exist.
            return result.SelectSingleNode("/commandresult/dbcolumnupdate[@columnname='" + column + "']").InnerText;
        }

        [Fact]
        public void TheLoaderRunsTheLenelCommands()
        {
            // This command succeeds without a reachable server and returns the mapped card-number
            // column name in resulttext.
            var badgeColumn = Execute(AcsCommands.GetBadgeIdColumnName);
            Assert.Equal(AcsCommandResultCodes.Success, Code(badgeColumn));
            Assert.Equal("CARD_NO", Text(badgeColumn, "resulttext"));

            var add = Execute(AcsCommands.AddVisitor);
            // With nothing answering, the add ends with InvalidBadgeId and both mapped columns
            // come back empty.
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, Code(add));
            Assert.Equal("", Update(add, "CARD_NO"));
            Assert.Equal("", Update(add, "LENEL_ID"));
        }
    }
}
