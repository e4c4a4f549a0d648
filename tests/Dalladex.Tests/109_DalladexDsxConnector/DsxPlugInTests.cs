/*
 * Runs the door-controller plug-in through the shared ControlManager loader, which turns an add
 * command into a text script written to the folder named in the settings. The constructor creates
 * a fresh temporary folder for each test and Dispose removes it with its contents, so the file
 * checks see only what this command wrote. Execute builds the settings and record XML, runs one
 * command and parses the returned result XML for the Text, Code and Update helpers.
 */
using System;
using System.IO;
using System.Xml;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using Xunit;

namespace Dalladex.Tests.DsxConnector
{
    /// <summary>
    /// The DSX plug-in as 105's loader runs it: telnerenDsxConnector.dll beside the program drops the DB-Link script
    /// into the import folder the settings name.
    /// </summary>
    public class DsxPlugInTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps parallel test instances from writing into the same folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dsx-" + Guid.NewGuid());

        public DsxPlugInTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private XmlDocument Execute(AcsCommands command)
        {
            // The field mappings name the record columns for the unique id, card code and names.
            // The fixed values 2 and 1 reappear in the script's header line as U2 and L1.
            var settings = "<settings><fieldmappings><uniqueid>VISITOR_ID</uniqueid><dsxuniqueidudf>2</dsxuniqueidudf><dsxlocation>1</dsxlocation>" +
                           "<cardcode>CARD</cardcode><firstname>FIRST</firstname><lastname>LAST</lastname></fieldmappings>" +
                           "<importfilefolder>" + _folder + "</importfilefolder></settings>";
            const string record = "<recordvalues><databasecolumn columnname=\"VISITOR_ID\">V1</databasecolumn><databasecolumn columnname=\"CARD\">" +
                                  "1001</databasecolumn><databasecolumn columnname=\"FIRST\">Ann</databasecolumn>" +
                                  "<databasecolumn columnname=\"LAST\">Smith</databasecolumn></recordvalues>";
            string resultXml = null;
            // This assertion also holds for the unknown command, whose failure is reported only
            // through the result code in the XML.
            Assert.True(ControlManager.Instance.ExecuteCommand(AcsTypes.Dsx, command, settings, record, ref resultXml));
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
        public void AnAddThroughTheLoaderArrivesInTheImportFolder()
        {
            var result = Execute(AcsCommands.AddVisitor);

            Assert.Equal(AcsCommandResultCodes.Success, Code(result));
            Assert.Equal("1001", Update(result, "CARD"));
            // The script must be named ^Imp1.txt. Its first line carries the location, the
            // unique-id field and the visitor id V1. Later lines carry each mapped field between
            // carets.
            var script = File.ReadAllText(Path.Combine(_folder, "^Imp1.txt"));
            Assert.StartsWith("I L1 U2 ^V1^^^", script);
            Assert.Contains("F LName ^Smith^^^", script);
            Assert.Contains("F Code ^1001^^^", script);
        }

        [Fact]
        public void AnUnknownCommandDropsNothing()
        {
            var result = Execute(AcsCommands.Unknown);

            Assert.Equal(AcsCommands.Unknown, (AcsCommands)int.Parse(Text(result, "command")));
            Assert.Equal(AcsCommandResultCodes.UnknownError, Code(result));
            // The unknown command writes no file, and the result echoes the command's integer
            // value together with UnknownError.
            Assert.Empty(Directory.GetFiles(_folder));
        }
    }
}
