/*
 * Runs the Connector against a temporary import folder made fresh for each test, and compares each
 * script it writes, character for character, with one built from the same pieces. Settings maps
 * record columns to script fields and names the folder and the DeleteOnDeactivate option, Record
 * supplies one visitor, and Run executes a command on a new Connector. TakeScript checks that
 * exactly one script is waiting, then reads and deletes it, so the next command writes number 1
 * again. Header, Names, Udf and Card rebuild the expected blocks from the same constants as
 * Settings and Record, so a change to one needs the matching change to the other.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Dsx;
using Xunit;

namespace Dalladex.Tests.AccessControlDsx
{
    /// <summary>
    /// DSX connector as the connector host calls it: each record goes as a DB-Link script (^Imp&lt;n&gt;.txt) into
    /// the import folder the settings name, where WinDSX would pick it up.
    /// </summary>
    public class DsxConnectorTests : IDisposable
    {
        /// <summary>
        /// Scripts end their lines with the platform line ending, so the expected text is joined
        /// with it as well.
        /// </summary>
        private static readonly string NL = Environment.NewLine;
        /// <summary>
        /// A Guid-named folder per test instance keeps script numbering apart from other tests;
        /// Dispose removes it along with any scripts left in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dsx-" + Guid.NewGuid());

        public DsxConnectorTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// folder overrides the import folder, for example with a path that was never created.
        /// deleteOnDeactivate is concatenated as a bool and so appears as True or False.
        /// dsxlocation, dsxuniqueidudf and uniqueid make up Header, dsxaccesslevel gives AddAcl,
        /// and imageType gives ImgType.
        /// </summary>
        private string Settings(string folder = null, bool deleteOnDeactivate = true)
        {
            return "<settings><fieldmappings><uniqueid>VISITOR_ID</uniqueid><dsxuniqueidudf>2</dsxuniqueidudf><dsxlocation>1</dsxlocation>" +
                   "<dsxaccesslevel>Lobby</dsxaccesslevel><cardcode>CARD</cardcode><cardnumber>CARD_NO</cardnumber><firstname>FIRST</firstname>" +
                   "<lastname>LAST</lastname><company>COMPANY</company><isvisitor>True</isvisitor><startdate>START</startdate><enddate>END</enddate>" +
                   "<pin>PIN</pin><imageFilePath>PHOTO</imageFilePath><imageType>3</imageType></fieldmappings>" +
                   "<importfilefolder>" + (folder ?? _folder) + "</importfilefolder>" +
                   "<AdvancedOptions><UpdateUserWhenEditing>True</UpdateUserWhenEditing><DeleteOnDeactivate>" + deleteOnDeactivate +
                   "</DeleteOnDeactivate></AdvancedOptions></settings>";
        }

        /// <summary>
        /// photo defaults to empty, which leaves out the Images block. CARD carries the card code,
        /// and CARD_NO carries the separate card number 55.
        /// </summary>
        private static string Record(string card, string last = "Smith", string photo = "")
        {
            return "<recordvalues>" + Column("VISITOR_ID", "V1") + Column("CARD", card) + Column("CARD_NO", "55") + Column("FIRST", "Ann") +
                   Column("LAST", last) + Column("COMPANY", "Acme") + Column("START", "2026-01-01") + Column("END", "2026-12-31") +
                   Column("PIN", "4321") + Column("PHOTO", photo) + "</recordvalues>";
        }

        private static string Column(string name, string value)
        {
            return "<databasecolumn columnname=\"" + name + "\">" + value + "</databasecolumn>";
        }

        private static CommandResult Run(AcsCommands command, string record, string settings)
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, settings, record, out result));
            return result;
        }

        /// <summary>The one script in the import folder, taken out as DB-Link would.</summary>
        private string TakeScript(string name = "^Imp1.txt")
        {
            // Assert.Single fails if the command wrote no script or more than one.
            var file = Assert.Single(Directory.GetFiles(_folder));
            Assert.Equal(name, Path.GetFileName(file));
            var text = File.ReadAllText(file);
            // Deleted so the folder is empty again and a later script in the same test is also
            // numbered 1.
            File.Delete(file);
            return text;
        }

        private static string Lines(params string[] lines)
        {
            // Each line, the last included, ends with NL, so a trailing "" argument adds a blank
            // line after the W that closes a block.
            return string.Join(NL, lines) + NL;
        }

        /// <summary>
        /// Built from dsxlocation 1, dsxuniqueidudf 2 and the VISITOR_ID value V1; the tests append
        /// NL before the first block.
        /// </summary>
        private static string Header = "I L1 U2 ^V1^^^";
        /// <summary>
        /// Ann, Smith and Acme are Record's defaults, and Visitor 1 comes from isvisitor True.
        /// </summary>
        private static string Names = Lines("T Names", "F FName ^Ann^^^", "F LName ^Smith^^^", "F Company ^Acme^^^", "F Visitor ^1^^^", "W", "");
        /// <summary>
        /// UdfNum 2 is the configured unique-id field, and UdfText is the record's VISITOR_ID
        /// value.
        /// </summary>
        private static string Udf = Lines("T UDF", "F UdfNum ^2^^^", "F UdfText ^V1^^^", "W", "");

        /// <summary>
        /// Code is the CARD column, CardNum is the fixed 55 from CARD_NO, and AddAcl is the
        /// configured access level Lobby.
        /// </summary>
        private static string Card(string card)
        {
            return Lines("T Cards", "F Code ^" + card + "^^^", "F PIN ^4321^^^", "F StartDate ^2026-01-01^^^", "F StopDate ^2026-12-31^^^",
                         "F CardNum ^55^^^", "F AddAcl ^Lobby^^^", "W", "");
        }

        private static string Update(CommandResult result, string column)
        {
            // The indexer throws if the command wrote no update for the column.
            return result.DbColumnUpdates.GetColumnUpdates()[column];
        }

        [Fact]
        public void AddDropsNamesUdfImageAndCardBlocksAndWritesTheCardBack()
        {
            // The photo path adds an Images block, with ImgType 3 from the settings, between the
            // UDF and Cards blocks.
            var result = Run(AcsCommands.AddVisitor, Record("1001", photo: "/photos/v1.jpg"), Settings());

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // On success the card code is written back to the CARD column.
            Assert.Equal("1001", Update(result, "CARD"));
            Assert.Equal(Header + NL + Names + Udf + Lines("T Images", "F ImgType ^3^^^", "F FileName ^/photos/v1.jpg^^^", "W", "") + Card("1001"),
                         TakeScript());
        }

        /// <summary>Modify writes the cardholder again; without a card it deletes the cardholder, or fails when that option is off.</summary>
        [Fact]
        public void ModifyWritesTheCardholderAgainAndWithoutCardDeletesIt()
        {
            var result = Run(AcsCommands.ModifyVisitor, Record("2002"), Settings());
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("2002", Update(result, "CARD"));
            Assert.Equal(Header + NL + Names + Udf + Card("2002"), TakeScript());

            // With an empty card code and DeleteOnDeactivate on, the modify deletes the
            // cardholder, identified only by its name fields and closed with D.
            result = Run(AcsCommands.ModifyVisitor, Record(""), Settings());
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal(Header + NL + Lines("T Names", "F FName ^Ann^^^", "F LName ^Smith^^^", "D", ""), TakeScript());

            // With the option off, the same record fails with InvalidBadgeId, blanks CARD and
            // writes no script.
            result = Run(AcsCommands.ModifyVisitor, Record(""), Settings(deleteOnDeactivate: false));
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal("", Update(result, "CARD"));
            Assert.Empty(Directory.GetFiles(_folder));
        }

        [Fact]
        public void DeactivateDeletesTheCardAndDeleteTheCardholder()
        {
            // Deactivate deletes only the card, identified by its code, and leaves the cardholder.
            var result = Run(AcsCommands.DeactivateVisitor, Record("1001"), Settings());
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("", Update(result, "CARD"));
            Assert.Equal(Header + NL + Lines("T Cards", "F Code ^1001^^^", "D", ""), TakeScript());

            // Delete removes the cardholder by name; like deactivate, it blanks CARD.
            result = Run(AcsCommands.DeleteVisitor, Record("1001"), Settings());
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("", Update(result, "CARD"));
            Assert.Equal(Header + NL + Lines("T Names", "F FName ^Ann^^^", "F LName ^Smith^^^", "D", ""), TakeScript());
        }

        /// <summary>A command without a record writes nothing of the cardholder that the command before it named.</summary>
        [Fact]
        public void ACommandWithoutARecordDoesNotActOnThePreviousCardholder()
        {
            // Leaves a cardholder named Smith behind; the script is taken out so that only what
            // the empty-record delete writes remains.
            Run(AcsCommands.AddVisitor, Record("1001"), Settings());
            TakeScript();

            // Each Run builds a new Connector, so a Smith in this folder could only come from
            // state kept across instances.
            Run(AcsCommands.DeleteVisitor, "", Settings());
            Assert.DoesNotContain(Directory.GetFiles(_folder), file => File.ReadAllText(file).Contains("Smith"));
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheCardCodeColumn()
        {
            // Answered from the cardcode mapping without writing a script.
            var result = Run(AcsCommands.GetBadgeIdColumnName, Record("1001"), Settings());

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD", result.ResultText);
            Assert.Empty(Directory.GetFiles(_folder));
        }

        /// <summary>
        /// The setup window (WPF, not run here) loads the host's file and Save writes the settings back to it;
        /// the host then passes them to the connector.
        /// </summary>
        [Fact]
        public void SetupFileRoundTripKeepsTheSettingsForTheConnector()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                        "<databasecolumn>LAST</databasecolumn></cardsourceproperties>" + Settings(deleteOnDeactivate: false) + "</accessmanager>");
                // LoadSettingsFile is not public, so the test calls it by reflection on the shared
                // DriverManager instance.
                typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.NonPublic | BindingFlags.Instance)
                                     .Invoke(DriverManager.Instance, new object[] { file });
                // Rewritten without a settings element, so whatever settings appear after the
                // write come from what was loaded.
                File.WriteAllText(file, "<accessmanager><cardsourceproperties><databasecolumn>LAST</databasecolumn></cardsourceproperties></accessmanager>");
                DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(file);

                var saved = new XmlDocument();
                saved.Load(file);
                var settings = saved.SelectSingleNode("/accessmanager/settings").OuterXml;
                // The host's cardsourceproperties survive as written.
                Assert.Equal("LAST", saved.SelectSingleNode("/accessmanager/cardsourceproperties/databasecolumn").InnerText);

                Assert.Equal(AcsCommandResultCodes.Success, Run(AcsCommands.AddVisitor, Record("1001"), settings).ResultCode);
                Assert.Equal(Header + NL + Names + Udf + Card("1001"), TakeScript());
                // DeleteOnDeactivate was loaded and saved as False, so an empty card fails here
                // instead of deleting the cardholder.
                Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, Run(AcsCommands.ModifyVisitor, Record(""), settings).ResultCode);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>Numbers follow the highest number or the count of scripts still waiting; values cannot break the framing.</summary>
        [Fact]
        public void ScriptNumberFollowsWaitingScriptsAndValuesStayFramed()
        {
            // Three scripts are waiting: ^Imp2 and ^Imp9, plus ^ImpX, whose suffix is not a
            // number. The highest number is 9, and 9 plus one gives ^Imp10.txt, which is beyond
            // the count of three waiting files.
            foreach (var name in new[] { "^Imp2.txt", "^Imp9.txt", "^ImpX.txt" })
                File.WriteAllText(Path.Combine(_folder, name), "");

            // The last name holds a caret, which frames values, and a newline, which would end the
            // line.
            Run(AcsCommands.AddVisitor, Record("1001", "O^Brien\nJr"), Settings());

            var script = File.ReadAllText(Path.Combine(_folder, "^Imp10.txt"));
            // The caret is dropped and the newline becomes a space, so the value stays on one line
            // inside its ^...^^^ frame.
            Assert.Contains(NL + "F LName ^OBrien Jr^^^" + NL, script);
        }

        /// <summary>Nothing is written without a card code or an import folder, and a failed drop is never reported as done.</summary>
        [Fact]
        public void MissingCardOrFolderFailsAndBlanksTheCard()
        {
            // Without a card code the add fails with InvalidBadgeId, blanks CARD and writes
            // nothing.
            var result = Run(AcsCommands.AddVisitor, Record(""), Settings());
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal("", Update(result, "CARD"));
            Assert.Empty(Directory.GetFiles(_folder));

            // The folder under _folder was never created, so the drop fails and the add reports
            // InvalidBadgeId.
            var missing = Settings(Path.Combine(_folder, "missing"));
            result = Run(AcsCommands.AddVisitor, Record("1001"), missing);
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal("", Update(result, "CARD"));

            // Deactivate and delete with the same missing folder report UnknownError and leave
            // every record column untouched.
            foreach (var command in new[] { AcsCommands.DeactivateVisitor, AcsCommands.DeleteVisitor })
            {
                result = Run(command, Record("1001"), missing);
                Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
                Assert.Empty(result.DbColumnUpdates.GetColumnUpdates());
            }
        }
    }
}
