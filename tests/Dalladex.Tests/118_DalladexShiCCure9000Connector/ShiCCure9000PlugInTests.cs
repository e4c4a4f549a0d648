/*
 * Checks the plug-in that hands records over by dropping XML files into a folder. There, an
 * ImportFolder object started for each test applies them to its Personnel dictionary and writes a
 * .results answer. Execute maps Int6 to VISITOR_ID, runs the command, and asserts that the boolean
 * return matches Success, that the command is echoed and that the folder is empty again. The tests
 * then compare Personnel with the result codes. Disposing the ImportFolder early stops the
 * answers, which the timeout test relies on.
 */
using System;
using System.IO;
using System.Xml;
using CCure9000;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using Xunit;

namespace Dalladex.Tests.ShiCCure9000Connector
{
    /// <summary>
    /// The C-CURE 9000 plug-in as 105's loader runs it: telnerenShiCCure9000Connector.dll and the import templates
    /// beside the program, each record dropped as XML into the import folder the settings name, where the stand-in
    /// import applies it and answers with .results.
    /// </summary>
    public class ShiCCure9000PlugInTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own GUID-named folder, which Dispose deletes recursively.
        /// </summary>
        private readonly ImportFolder _ccure = new ImportFolder(Path.Combine(Path.GetTempPath(), "ccure-" + Guid.NewGuid()));

        public ShiCCure9000PlugInTests()
        {
            _ccure.Start();
        }

        public void Dispose()
        {
            _ccure.Dispose();
            Directory.Delete(_ccure.Path, true);
        }

        private XmlDocument Execute(AcsCommands command, string id, string card)
        {
            // Int6 carries the visitor id that keys the Personnel entry, such as V1.
            var settings = "<accessmanager><settings><data><ImportPath constant=\"true\">" + _ccure.Path + "</ImportPath><Int6>VISITOR_ID</Int6>" +
                           "<PersonnelType constant=\"true\">Visitor</PersonnelType><FirstName>FIRST</FirstName><LastName>LAST</LastName>" +
                           "<CardNumber>CARD</CardNumber><ClearanceKey constant=\"true\">Lobby</ClearanceKey></data></settings></accessmanager>";
            var record = "<recordvalues><databasecolumn columnname=\"VISITOR_ID\">" + id + "</databasecolumn><databasecolumn columnname=\"FIRST\">" +
                         "Ann</databasecolumn><databasecolumn columnname=\"LAST\">Smith</databasecolumn><databasecolumn columnname=\"CARD\">" +
                         card + "</databasecolumn></recordvalues>";
            string resultXml = null;
            var success = ControlManager.Instance.ExecuteCommand(AcsTypes.ShiCCure9000, command, settings, record, ref resultXml);
            var result = new XmlDocument();
            result.LoadXml(resultXml);
            // The boolean return is true exactly when resultcode is Success.
            Assert.Equal(Code(result) == AcsCommandResultCodes.Success, success);
            Assert.Equal(((int)command).ToString(), Text(result, "command"));
            // The import file and its answer are removed once read.
            Assert.Empty(Directory.GetFiles(_ccure.Path));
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
        public void AnAddThroughTheLoaderArrivesInCCure()
        {
            var result = Execute(AcsCommands.AddVisitor, "V1", "1001");

            Assert.Equal(AcsCommandResultCodes.Success, Code(result));
            // Personnel is keyed by the Int6 value, here V1.
            var person = Assert.Single(_ccure.Personnel).Value;
            Assert.Equal("V1", person["Int6"]);
            Assert.Equal("Smith", person["LastName"]);
            Assert.Equal("1001", person["CardNumber"]);
            Assert.Equal("Lobby", person["ClearanceKey"]);
        }

        /// <summary>Only delete takes the delete template; an unknown command writes nothing and fails.</summary>
        [Fact]
        public void DeactivateUpdatesDeleteRemovesAndUnknownFails()
        {
            // Adds V1 with card 1001 so the later commands act on an existing person.
            Execute(AcsCommands.AddVisitor, "V1", "1001");

            // Deactivate updates the existing person in place, replacing card 1001 with 1002.
            Assert.Equal(AcsCommandResultCodes.Success, Code(Execute(AcsCommands.DeactivateVisitor, "V1", "1002")));
            Assert.Equal("1002", _ccure.Personnel["V1"]["CardNumber"]);
            // The unknown command fails and leaves card 1002 untouched.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Code(Execute(AcsCommands.Unknown, "V1", "1003")));
            Assert.Equal("1002", _ccure.Personnel["V1"]["CardNumber"]);

            // Delete removes V1, and errormessage is present but empty.
            var result = Execute(AcsCommands.DeleteVisitor, "V1", "1002");
            Assert.Equal(AcsCommandResultCodes.Success, Code(result));
            Assert.Equal(string.Empty, Text(result, "errormessage"));
            Assert.Empty(_ccure.Personnel);
        }

        [Fact]
        public void NoAnswerFromTheImportIsATimeout()
        {
            // Once nothing answers, no .results file appears and the plug-in reports
            // ConnectionTimeout with this text. Execute's empty-folder check still passes, so the
            // plug-in's own import file does not stay behind.
            _ccure.Dispose();

            var result = Execute(AcsCommands.AddVisitor, "V1", "1001");

            Assert.Equal(AcsCommandResultCodes.ConnectionTimeout, Code(result));
            Assert.Equal(".results file missing or locked", Text(result, "errormessage"));
        }
    }
}
