/*
 * Runs Connector.ExecuteCommand against an ImportFolder that each test starts in a new temporary
 * directory. The connector writes each record there as an XML import file, and the ImportFolder
 * applies it to its Personnel and writes a .results answer. Tests check the CommandResult and
 * Personnel. In Data, elements marked constant carry fixed values and the others name record
 * columns. Run requires that ExecuteCommand's return value matches the result code, that no column
 * updates come back, and that the folder holds no files after every command.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using CCure9000;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.ShiCCure9000;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlShiCCure9000
{
    /// <summary>
    /// C-CURE 9000 connector as the connector host calls it: each record goes as an XML file into the import
    /// folder the settings name, where a stand-in import applies it and writes the .results answer.
    /// </summary>
    public class ShiCCure9000ConnectorTests : IDisposable
    {
        /// <summary>
        /// The GUID in the path gives each test instance its own import folder.
        /// </summary>
        private readonly ImportFolder _ccure = new ImportFolder(Path.Combine(Path.GetTempPath(), "ccure-" + Guid.NewGuid()));

        public ShiCCure9000ConnectorTests()
        {
            // Start must run before any command. Without it no .results answer is written, which
            // the timeout test shows by disposing first.
            _ccure.Start();
        }

        public void Dispose()
        {
            _ccure.Dispose();
            // Path is still read after Dispose, so the folder and anything left in it, such as
            // ImportLogs, are deleted as well.
            Directory.Delete(_ccure.Path, true);
        }

        /// <summary>The data element as the setup window saves it: constants and record column names.</summary>
        private string Data()
        {
            // ImportPath tells the connector where to write. Int6 maps VISITOR_ID and is the key
            // Personnel is indexed by. The ampersand is written as &amp; because Data goes into
            // XML, and the import must read it back as a plain ampersand.
            return "<ImportPath constant=\"true\">" + _ccure.Path + "</ImportPath><Int6>VISITOR_ID</Int6>" +
                   "<PersonnelType constant=\"true\">Visitor</PersonnelType><FirstName>FIRST</FirstName><MiddleName>MIDDLE</MiddleName>" +
                   "<LastName>LAST</LastName><PIN>PIN</PIN><CardNumber>CARD</CardNumber><ActivationDateTime>START</ActivationDateTime>" +
                   "<ExpirationDateTime>END</ExpirationDateTime><ClearanceKey constant=\"true\">Lobby &amp; Floor 2</ClearanceKey>";
        }

        /// <summary>
        /// MIDDLE is always empty, which the add test relies on to show that empty values are
        /// dropped. The end can be changed to show a deactivation's new expiry.
        /// </summary>
        private static string Record(string id, string card, string last = "Smith", string end = "2026-12-31 18:00")
        {
            return "<recordvalues>" + Column("VISITOR_ID", id) + Column("FIRST", "Ann") + Column("MIDDLE", "") + Column("LAST", last) +
                   Column("PIN", "4321") + Column("CARD", card) + Column("START", "2026-01-01 08:00") + Column("END", end) + "</recordvalues>";
        }

        private static string Column(string name, string value)
        {
            return "<databasecolumn columnname=\"" + name + "\">" + value + "</databasecolumn>";
        }

        private CommandResult Run(AcsCommands command, string record, string settings = null)
        {
            CommandResult result;
            // By default Data is nested under accessmanager/settings/data, the nesting the setup
            // window's saved file has.
            var success = new Connector().ExecuteCommand(command, settings ?? "<accessmanager><settings><data>" + Data() + "</data></settings></accessmanager>",
                                                         record, out result);
            // The return value must be true exactly when ResultCode is Success, so every failure
            // shows both ways.
            Assert.Equal(result.ResultCode == AcsCommandResultCodes.Success, success);
            // This connector never writes anything back to the record.
            Assert.Empty(result.DbColumnUpdates.GetColumnUpdates());
            // The import file and its answer are removed once read.
            Assert.Empty(Directory.GetFiles(_ccure.Path));
            return result;
        }

        [Fact]
        public void AddImportsTheCardholderWithTheMappedFieldsAndConstants()
        {
            var result = Run(AcsCommands.AddVisitor, Record("V1", "1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal(string.Empty, result.ErrorMessage);
            var person = Assert.Single(_ccure.Personnel).Value;
            // Int6 holds the record's VISITOR_ID, and that is the key the cardholder is stored
            // under.
            Assert.Equal("V1", person["Int6"]);
            // PersonnelType and ClearanceKey come from constants, not from the record.
            Assert.Equal("Visitor", person["PersonnelType"]);
            Assert.Equal("Ann", person["FirstName"]);
            Assert.Equal("Smith", person["LastName"]);
            Assert.Equal("4321", person["PIN"]);
            Assert.Equal("1001", person["CardNumber"]);
            Assert.Equal("2026-01-01 08:00", person["ActivationDateTime"]);
            Assert.Equal("2026-12-31 18:00", person["ExpirationDateTime"]);
            Assert.Equal("Lobby & Floor 2", person["ClearanceKey"]);
            // An empty value leaves its line out of the import.
            Assert.False(person.ContainsKey("MiddleName"));
        }

        [Fact]
        public void ModifyUpdatesTheCardholder()
        {
            Run(AcsCommands.AddVisitor, Record("V1", "1001"));

            // The same V1 key updates the existing cardholder instead of adding a second one.
            var result = Run(AcsCommands.ModifyVisitor, Record("V1", "2002", "Jones"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            var person = Assert.Single(_ccure.Personnel).Value;
            Assert.Equal("Jones", person["LastName"]);
            Assert.Equal("2002", person["CardNumber"]);
        }

        /// <summary>Deactivate sends the record through the add/modify template; delete uses the delete template.</summary>
        [Fact]
        public void DeactivateUpdatesTheCardholderAndDeleteRemovesIt()
        {
            Run(AcsCommands.AddVisitor, Record("V1", "1001"));
            Run(AcsCommands.AddVisitor, Record("V2", "1002"));

            // Only the end differs here, so the new expiry shows that the cardholder was updated
            // and kept.
            var result = Run(AcsCommands.DeactivateVisitor, Record("V1", "1001", end: "2026-06-01 12:00"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("2026-06-01 12:00", _ccure.Personnel["V1"]["ExpirationDateTime"]);

            // Deleting V2 leaves V1 as the only cardholder.
            result = Run(AcsCommands.DeleteVisitor, Record("V2", "1002"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal(string.Empty, result.ErrorMessage);
            Assert.Equal("V1", Assert.Single(_ccure.Personnel).Key);
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardColumnAndUnknownFails()
        {
            var result = Run(AcsCommands.GetBadgeIdColumnName, Record("V1", "1001"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD", result.ResultText);

            // Through Run's check, the unknown command also makes ExecuteCommand return false.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Run(AcsCommands.Unknown, Record("V1", "1001")).ResultCode);
            Assert.Empty(_ccure.Personnel);
        }

        /// <summary>
        /// The setup window (WPF, not run here) saves the mapping under settings/data and the advanced options
        /// beside it; the host passes that file's settings to the connector, which must read both.
        /// </summary>
        [Fact]
        public void SettingsAsTheSetupWindowSavesThemReachTheDriver()
        {
            // LoadSettings reads the data element at /data, and ToSettingsXml writes it out again,
            // the path the setup window's Save takes.
            var mapping = new SettingsMapping();
            mapping.LoadSettings("<data>" + Data() + "</data>", "/data");
            var options = new AcsAdvancedOptions { UpdateUserWhenEditing = false, DeleteOnDeactivate = false };
            // ReformatXml indents the document and omits the XML declaration, so the connector has
            // to accept whitespace between elements.
            var saved = XmlUtilities.ReformatXml("<accessmanager><settings><data>" + mapping.ToSettingsXml() + "</data>" + options.WriteXml() +
                                                 "</settings></accessmanager>", new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });

            var result = Run(AcsCommands.AddVisitor, Record("V1", "1001"), saved);

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("Lobby & Floor 2", _ccure.Personnel["V1"]["ClearanceKey"]);
            // _advancedOptions is a non-public field of the DriverManager singleton, read through
            // reflection to see what the last command loaded.
            var read = (AcsAdvancedOptions)typeof(DriverManager).GetField("_advancedOptions", BindingFlags.NonPublic | BindingFlags.Instance)
                                                                 .GetValue(DriverManager.Instance);
            Assert.False(read.UpdateUserWhenEditing);
            Assert.False(read.DeleteOnDeactivate);
        }

        /// <summary>A rejected record points at C-CURE's error log; a delete that deletes nothing is reported as skipped.</summary>
        [Fact]
        public void RejectedAndSkippedImportsFail()
        {
            Run(AcsCommands.AddVisitor, Record("V1", "1001"));

            // V2 has card 1001, which V1 already holds, so the import rejects it.
            var result = Run(AcsCommands.AddVisitor, Record("V2", "1001", "Jones"));
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            var log = Path.Combine(_ccure.Path, "ImportLogs");
            // The message is a fixed text followed by the path of a log file under ImportLogs.
            Assert.StartsWith("See C-CURE ImportLogs error log file: " + log, result.ErrorMessage);
            // Everything from the log path to the end of the message is read as a file name, and
            // that file holds the rejection reason.
            Assert.Equal("Card number 1001 is in use", File.ReadAllText(result.ErrorMessage.Substring(result.ErrorMessage.IndexOf(log))).Trim());
            Directory.Delete(log, true);

            // V9 was never added, so the delete changes nothing and is reported as skipped, with
            // the command's name in the message.
            result = Run(AcsCommands.DeleteVisitor, Record("V9", ""));
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Equal("DeleteVisitor operation skipped: no record added, modified or deleted", result.ErrorMessage);
            Assert.Equal("V1", Assert.Single(_ccure.Personnel).Key);
        }

        [Fact]
        public void NoAnswerFromTheImportIsATimeout()
        {
            // With the ImportFolder stopped, nothing answers the import file. Run's empty-folder
            // check still holds, so the connector removes its own file when no answer comes.
            _ccure.Dispose();

            var result = Run(AcsCommands.AddVisitor, Record("V1", "1001"));

            Assert.Equal(AcsCommandResultCodes.ConnectionTimeout, result.ResultCode);
            Assert.Equal(".results file missing or locked", result.ErrorMessage);
        }
    }
}
