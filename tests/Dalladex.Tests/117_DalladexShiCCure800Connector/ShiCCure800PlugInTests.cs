/*
 * Checks the plug-in that records visitor changes as CSV rows in a folder instead of calling a
 * server. Each test instance creates its own temp folder, passes it as the constant ImportPath,
 * and deletes it afterwards. Execute maps the FIRST, LAST, CARD, START and END columns plus a
 * fixed personnel type and clearance, runs the command, and returns the result code after checking
 * it against the boolean return. Rows reads import.csv back, checks its header, and drops the
 * write-time column from each row.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using Xunit;

namespace Dalladex.Tests.ShiCCure800Connector
{
    /// <summary>
    /// The C-CURE 800 plug-in as 105's loader runs it: telnerenShiCCure800Connector.dll beside the program, each record
    /// change appended as a row to import.csv in the import folder the settings name.
    /// </summary>
    public class ShiCCure800PlugInTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID for each instance keeps tests from sharing an import.csv.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ccure800-" + Guid.NewGuid());

        public ShiCCure800PlugInTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive delete removes import.csv along with the folder.
            Directory.Delete(_folder, true);
        }

        private AcsCommandResultCodes Execute(AcsCommands command, string card, string end = "2026-12-31 18:00")
        {
            // Elements marked constant="true" carry their value literally. The others name a
            // record column whose value is used.
            var settings = "<accessmanager><settings><data><ImportPath constant=\"true\">" + _folder + "</ImportPath>" +
                           "<PersonnelType constant=\"true\">Visitor</PersonnelType><FirstName>FIRST</FirstName><LastName>LAST</LastName>" +
                           "<CardNumber>CARD</CardNumber><ActivationDateTime>START</ActivationDateTime><ExpirationDateTime>END</ExpirationDateTime>" +
                           "<ClearanceKey constant=\"true\">Lobby</ClearanceKey></data></settings></accessmanager>";
            var record = "<recordvalues><databasecolumn columnname=\"FIRST\">Ann</databasecolumn><databasecolumn columnname=\"LAST\">Smith" +
                         "</databasecolumn><databasecolumn columnname=\"CARD\">" + card + "</databasecolumn><databasecolumn columnname=\"START\">" +
                         "2026-01-01 08:00</databasecolumn><databasecolumn columnname=\"END\">" + end + "</databasecolumn></recordvalues>";
            string resultXml = null;
            // The return value is checked below to be true exactly when the code is Success.
            var success = ControlManager.Instance.ExecuteCommand(AcsTypes.ShiCCure800, command, settings, record, ref resultXml);
            var result = new XmlDocument();
            result.LoadXml(resultXml);
            Assert.Equal(((int)command).ToString(), result.SelectSingleNode("/commandresult/command").InnerText);
            var code = (AcsCommandResultCodes)int.Parse(result.SelectSingleNode("/commandresult/resultcode").InnerText);
            Assert.Equal(code == AcsCommandResultCodes.Success, success);
            return code;
        }

        /// <summary>The import file's lines after the header, each without its entry date (the time of the write).</summary>
        private string[] Rows()
        {
            // Lines are split on CRLF with empty entries removed, so a trailing line break adds no
            // row.
            var lines = File.ReadAllText(Path.Combine(_folder, "import.csv")).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("EntryDate,Deleted,CardNumber,PersonnelType,FirstName,MiddleName,LastName,PIN,ActivationDateTime,ExpirationDateTime,ClearanceKey", lines[0]);
            // Each line loses everything up to and including its first comma, which is the
            // EntryDate value.
            return lines.Skip(1).Select(line => line.Substring(line.IndexOf(',') + 1)).ToArray();
        }

        [Fact]
        public void AnAddThroughTheLoaderArrivesInTheImportFile()
        {
            Assert.Equal(AcsCommandResultCodes.Success, Execute(AcsCommands.AddVisitor, "1001"));

            // The dates are rewritten: "2026-01-01 08:00" becomes "01/01/2026 08:00:00".
            // MiddleName and PIN have no mapping and stay as empty fields.
            Assert.Equal("False,1001,Visitor,Ann,,Smith,,01/01/2026 08:00:00,12/31/2026 18:00:00,Lobby", Assert.Single(Rows()));
        }

        /// <summary>A visitor with no expiration still gets a row, the date left empty; a delete row carries only the card.</summary>
        [Fact]
        public void AnEmptyDateIsAnEmptyFieldAndDeleteSendsTheCardOnly()
        {
            // Passing "" for END leaves the ExpirationDateTime field empty, while the row is still
            // written.
            Assert.Equal(AcsCommandResultCodes.Success, Execute(AcsCommands.ModifyVisitor, "1001", ""));
            // The delete row is appended to the same file after the modify row, with Deleted True
            // and only CardNumber filled.
            Assert.Equal(AcsCommandResultCodes.Success, Execute(AcsCommands.DeleteVisitor, "1001"));

            Assert.Equal(new[] { "False,1001,Visitor,Ann,,Smith,,01/01/2026 08:00:00,,Lobby", "True,1001,,,,,,,," }, Rows());
        }

        [Fact]
        public void AnUnknownCommandWritesNothing()
        {
            // The unknown command fails with UnknownError before any file is created, so the
            // folder stays empty.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Execute(AcsCommands.Unknown, "1001"));

            Assert.Empty(Directory.GetFiles(_folder));
        }
    }
}
