/*
 * Runs Connector.ExecuteCommand on settings and record XML built here, then checks the
 * CommandResult and the semicolon files the connector leaves in two temporary folders. xUnit
 * builds a new instance for each test, so the constructor makes a fresh root holding an add folder
 * and a deactivate folder, and Dispose removes the whole tree. Settings maps the connector's
 * fields to record columns and points at those folders. Record and Column build the record, Run
 * passes both to the connector, and Import reads a written file back by name. The last test first
 * sends the settings through DriverManager's setup-file load and save.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Primion;
using Xunit;

namespace Dalladex.Tests.AccessControlPrimion
{
    /// <summary>
    /// Primion connector as the connector host calls it: each record goes as a semicolon file into the add or the
    /// deactivate import folder that the settings name.
    /// </summary>
    public class PrimionConnectorTests : IDisposable
    {
        /// <summary>
        /// The GUID in the folder name gives each test instance its own root, so import files from
        /// one test cannot be counted by another.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "primion-" + Guid.NewGuid());
        private readonly string _addFolder;
        private readonly string _deactivateFolder;

        public PrimionConnectorTests()
        {
            // CreateDirectory returns a DirectoryInfo, and its FullName is the absolute path that
            // Settings writes into the XML and Import reads from.
            _addFolder = Directory.CreateDirectory(Path.Combine(_root, "in")).FullName;
            _deactivateFolder = Directory.CreateDirectory(Path.Combine(_root, "out")).FullName;
        }

        public void Dispose()
        {
            // The recursive delete removes both folders and every import file a test wrote.
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// AddInfoField3 is mapped to nothing and UpdateUserWhenEditing is False. A null
        /// deactivateFolder keeps the folder the constructor made, and any other path replaces only
        /// the deactivate folder.
        /// </summary>
        private string Settings(string deactivateFolder = null)
        {
            return "<settings><FieldMappings><fieldMappings><ReferenceCode>VISITOR_ID</ReferenceCode><RfidCode>CARD</RfidCode><EndDate>END</EndDate>" +
                   "<AccessType>ACCESS</AccessType><AddInfoField1>COMPANY</AddInfoField1><AddInfoField2>HOST</AddInfoField2><AddInfoField3 />" +
                   "<DeactivateInfoField1>REASON</DeactivateInfoField1></fieldMappings></FieldMappings><AddImportFileFolder>" + _addFolder + "</AddImportFileFolder>" +
                   "<DeactivateImportFileFolder>" + (deactivateFolder ?? _deactivateFolder) + "</DeactivateImportFileFolder>" +
                   "<PrimionAdvancedOptions><AdvancedOptions><UpdateUserWhenEditing>False</UpdateUserWhenEditing></AdvancedOptions></PrimionAdvancedOptions></settings>";
        }

        /// <summary>
        /// All seven mapped columns are always present. HOST is always empty and REASON never
        /// changes, so only the id, card, end and company differ between tests.
        /// </summary>
        private static string Record(string id, string card, string end = "2026-12-31", string company = "Acme")
        {
            return "<recordvalues>" + Column("VISITOR_ID", id) + Column("CARD", card) + Column("END", end) + Column("ACCESS", "Lobby") +
                   Column("COMPANY", company) + Column("HOST", "") + Column("REASON", "left") + "</recordvalues>";
        }

        /// <summary>
        /// The value goes in as raw element text, so callers pass only values without &lt; or
        /// &amp;, which keeps the record well-formed.
        /// </summary>
        private static string Column(string name, string value)
        {
            return "<databasecolumn columnname=\"" + name + "\">" + value + "</databasecolumn>";
        }

        /// <summary>
        /// Assert.True checks only ExecuteCommand's return value. Refused records still return
        /// true, so each test reads the outcome from ResultCode.
        /// </summary>
        private CommandResult Run(AcsCommands command, string record, string settings = null)
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, settings ?? Settings(), record, out result));
            return result;
        }

        /// <summary>
        /// ReadAllLines splits at every line break, which is why the quoting test, whose value
        /// holds a newline, reads the file with ReadAllText instead.
        /// </summary>
        private string[] Import(string folder, string name)
        {
            return File.ReadAllLines(Path.Combine(folder, name));
        }

        [Fact]
        public void AddWritesTheMappedColumnsIntoTheAddFolderAndTheCardBack()
        {
            var result = Run(AcsCommands.AddVisitor, Record("V1", "1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // The card is written back to CARD, the column mapped as RfidCode.
            Assert.Equal("1001", result.DbColumnUpdates.GetColumnUpdates()["CARD"]);
            // An empty value or an unmapped field leaves its column out.
            Assert.Equal(new[] { "VISITOR_ID;CARD;END;ACCESS;COMPANY", "V1;1001;2026-12-31;Lobby;Acme" },
                         Import(_addFolder, "Schnittstelle_luft_raumfahrt_1-1.txt"));
            // An add leaves the deactivate folder untouched.
            Assert.Empty(Directory.GetFiles(_deactivateFolder));
        }

        /// <summary>A changed record is sent as a new add file, numbered after the highest one in the folder.</summary>
        [Fact]
        public void ModifyWritesTheNextAddFile()
        {
            // An empty file numbered 0005 already sits in the folder. The connector reads its
            // number as 5 and names the next file 6, without the leading zeros.
            File.WriteAllText(Path.Combine(_addFolder, "Schnittstelle_luft_raumfahrt_1-0005.txt"), "");

            var result = Run(AcsCommands.ModifyVisitor, Record("V1", "2002", company: "Beta"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // Index 0 is the header and index 1 is the data row.
            Assert.Equal("V1;2002;2026-12-31;Lobby;Beta", Import(_addFolder, "Schnittstelle_luft_raumfahrt_1-6.txt")[1]);
        }

        [Fact]
        public void AValueWithASemicolonOrALineBreakStaysOneQuotedField()
        {
            // The company holds a semicolon, two double quotes and a newline.
            Assert.Equal(AcsCommandResultCodes.Success, Run(AcsCommands.AddVisitor, Record("V1", "1001", company: "Acme; \"West\"\nLtd")).ResultCode);

            // The field is wrapped in double quotes with each inner quote doubled. The newline
            // inside it stays the single \n that was given, header and row are joined by
            // Environment.NewLine, and the file ends without a line break.
            Assert.Equal("VISITOR_ID;CARD;END;ACCESS;COMPANY" + Environment.NewLine + "V1;1001;2026-12-31;Lobby;\"Acme; \"\"West\"\"\nLtd\"",
                         File.ReadAllText(Path.Combine(_addFolder, "Schnittstelle_luft_raumfahrt_1-1.txt")));
        }

        [Fact]
        public void DeactivateAndDeleteWriteDeleteFlaggedFilesAndClearTheCard()
        {
            // Deactivate files use the second number series and go to the deactivate folder.
            var result = Run(AcsCommands.DeactivateVisitor, Record("V1", "1001"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // Unlike an add, a deactivation writes an empty string back to CARD.
            Assert.Equal("", result.DbColumnUpdates.GetColumnUpdates()["CARD"]);
            // The header holds the reference, card and DeactivateInfoField1 columns plus a last
            // column fixed at 1. The end, access and add-info columns are absent.
            Assert.Equal(new[] { "VISITOR_ID;CARD;REASON;Löschflag", "V1;1001;left;1" },
                         Import(_deactivateFolder, "Schnittstelle_luft_raumfahrt_2-1.txt"));

            // A delete writes the same layout into the same folder, numbered 2 after the
            // deactivation's file.
            result = Run(AcsCommands.DeleteVisitor, Record("V2", "1002"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("V2;1002;left;1", Import(_deactivateFolder, "Schnittstelle_luft_raumfahrt_2-2.txt")[1]);
            Assert.Empty(Directory.GetFiles(_addFolder));
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardColumnAndUnknownFails()
        {
            // ResultText carries the record column mapped as RfidCode.
            var result = Run(AcsCommands.GetBadgeIdColumnName, Record("V1", "1001"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD", result.ResultText);

            // An unknown command is reported only through the result code, because Run has already
            // asserted that ExecuteCommand returned true.
            Assert.Equal(AcsCommandResultCodes.UnknownError, Run(AcsCommands.Unknown, Record("V1", "1001")).ResultCode);
            // Neither command writes a file anywhere under the root.
            Assert.Empty(Directory.GetFiles(_root, "*", SearchOption.AllDirectories));
        }

        /// <summary>
        /// A record without a card, or without the end date an add needs, is refused and its card column cleared; a
        /// deactivation that writes no file fails and leaves the card column alone.
        /// </summary>
        [Fact]
        public void RecordsThatWriteNoFileFail()
        {
            // An empty card gives InvalidBadgeId and an empty update for CARD.
            var result = Run(AcsCommands.AddVisitor, Record("V1", ""));
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal("", result.DbColumnUpdates.GetColumnUpdates()["CARD"]);

            // A record that has a card but an empty end date is refused in the same way.
            result = Run(AcsCommands.AddVisitor, Record("V1", "1001", end: ""));
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal("", result.DbColumnUpdates.GetColumnUpdates()["CARD"]);

            // The deactivate folder named here does not exist, so the write fails. The result is
            // UnknownError with no column updates at all.
            result = Run(AcsCommands.DeactivateVisitor, Record("V1", "1001"), Settings(Path.Combine(_root, "missing")));
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Empty(result.DbColumnUpdates.GetColumnUpdates());
            // No file appears anywhere under the root, not even in the missing folder.
            Assert.Empty(Directory.GetFiles(_root, "*", SearchOption.AllDirectories));
        }

        /// <summary>
        /// The setup window (WPF, not run here) loads the host's setup file, and on Save writes the settings back to it;
        /// the host then passes that settings element to the connector.
        /// </summary>
        [Fact]
        public void SetupFileRoundTripGivesSettingsTheDriverReads()
        {
            // The settings element sits inside accessmanager next to cardsourceproperties, the
            // layout the host's setup file has.
            var setupFile = Path.Combine(_root, "setup.xml");
            File.WriteAllText(setupFile, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                         "<databasecolumn>CARD</databasecolumn></cardsourceproperties>" + Settings() + "</accessmanager>");

            // LoadSettingsFile is a non-public instance method, so it is reached through
            // reflection and invoked on the DriverManager singleton.
            typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.NonPublic | BindingFlags.Instance)
                                 .Invoke(DriverManager.Instance, new object[] { setupFile });
            // Writes DriverManager's settings back into the same file, as Save does.
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(setupFile);

            var saved = new XmlDocument();
            saved.Load(setupFile);
            File.Delete(setupFile);
            // The saved file must keep both the advanced option and the host's card source column.
            Assert.Equal("False", saved.SelectSingleNode("/accessmanager/settings/PrimionAdvancedOptions/AdvancedOptions/UpdateUserWhenEditing").InnerText);
            Assert.Equal("CARD", saved.SelectSingleNode("/accessmanager/cardsourceproperties/databasecolumn").InnerText);
            // The saved settings element goes to the connector as OuterXml, the way the host
            // passes it, and the add must give the same row as with the settings built directly.
            var result = Run(AcsCommands.AddVisitor, Record("V1", "1001"), saved.SelectSingleNode("/accessmanager/settings").OuterXml);
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("V1;1001;2026-12-31;Lobby;Acme", Import(_addFolder, "Schnittstelle_luft_raumfahrt_1-1.txt")[1]);
        }
    }
}
