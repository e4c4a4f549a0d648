/*
 * Exercises the shared base pieces. SettingsMapping reads field-to-column settings, fills values
 * from a record and merges them into templates. Alongside it are CommandResult with its column
 * updates, the setup file's card source and advanced options, CsvWriter, the record and file
 * helpers in Utilities, and DatabaseAccess connection strings. SettingsXml maps three record
 * columns, one empty PIN and one constant import path. Record builds a record with an optional
 * card column and an unmapped OTHER column. Each test uses new objects, and the CSV and file-wait
 * tests delete the temp files they create.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlBase
{
    public class AccessControlBaseTests
    {
        /// <summary>
        /// Five elements under data: ImportPath is a constant, PIN maps to nothing, and the rest
        /// name record columns.
        /// </summary>
        private const string SettingsXml =
            "<accessmanager><settings><data>" +
            "<ImportPath constant=\"true\">C:\\Import</ImportPath>" +
            "<FirstName>FIRST_NAME</FirstName><LastName>LAST_NAME</LastName><CardNumber>CARD_NO</CardNumber><PIN></PIN>" +
            "</data></settings></accessmanager>";

        /// <summary>
        /// A null card leaves the CARD_NO column out entirely instead of sending it empty. Values
        /// are inserted as raw text, so callers escape &amp; themselves.
        /// </summary>
        private static string Record(string first, string card)
        {
            return "<recordvalues><databasecolumn columnname=\"FIRST_NAME\">" + first + "</databasecolumn>" +
                   (card == null ? "" : "<databasecolumn columnname=\"CARD_NO\">" + card + "</databasecolumn>") +
                   "<databasecolumn columnname=\"OTHER\">x</databasecolumn></recordvalues>";
        }

        [Fact]
        public void MappedFieldsTakeTheRecordColumnsAndConstantsKeepTheirValue()
        {
            var mapping = new SettingsMapping();
            // LoadSettings returns how many entries it read, here five including the empty PIN.
            Assert.Equal(5, mapping.LoadSettings(SettingsXml, "/accessmanager/settings/data"));
            // Unparseable XML gives 0, and loading the good settings again still gives 5, so a
            // reload does not add to the earlier entries.
            Assert.Equal(0, mapping.LoadSettings("<not xml", "/accessmanager/settings/data"));
            Assert.Equal(5, mapping.LoadSettings(SettingsXml, "/accessmanager/settings/data"));

            // LAST_NAME is missing from the record; an empty mapping (PIN) is never counted.
            Assert.Equal(1, mapping.LoadRecordValues(Record("Ann", "1001"), "/recordvalues"));
            // Field names are matched without regard to case, so firstname finds FirstName.
            Assert.Equal("Ann", mapping.GetRecordValue("firstname"));
            Assert.Equal("1001", mapping.GetRecordValue("CardNumber"));
            // A constant returns its own text rather than a column value.
            Assert.Equal("C:\\Import", mapping.GetRecordValue("ImportPath"));
            // GetRecordField gives the column a field reads, and GetRecordValue gives that
            // column's value.
            Assert.Equal("CARD_NO", mapping.GetRecordField("CardNumber"));

            // The next record does not inherit the previous card number.
            Assert.Equal(2, mapping.LoadRecordValues(Record("Bob", null), "/recordvalues"));
            // Record("Bob", null) lacks CARD_NO as well as LAST_NAME, hence the count of 2.
            // CardNumber reads null rather than the earlier 1001, while the constant keeps its
            // value.
            Assert.Null(mapping.GetRecordValue("CardNumber"));
            Assert.Equal("C:\\Import", mapping.GetRecordValue("ImportPath"));
        }

        [Fact]
        public void SavedMappingLoadsBackAndFillsTheTemplateLeavingOutUnfilledLines()
        {
            var mapping = new SettingsMapping();
            mapping.LoadSettings(SettingsXml, "/accessmanager/settings/data");
            // SetRecordValue replaces a constant's text, and the & has to survive being written as
            // XML and read back.
            mapping.SetRecordValue("ImportPath", "D:\\A&B");
            // SetRecordField points LastName at SURNAME, a column that Record never sends.
            mapping.SetRecordField("LastName", "SURNAME");

            var reloaded = new SettingsMapping();
            // ToSettingsXml gives the elements without a root, so they are wrapped in data before
            // loading.
            Assert.Equal(5, reloaded.LoadSettings("<data>" + mapping.ToSettingsXml() + "</data>", "/data"));
            Assert.Equal("D:\\A&B", reloaded.GetRecordValue("ImportPath"));
            Assert.Equal("SURNAME", reloaded.GetRecordField("LastName"));

            // SURNAME is the one missing column. The &amp; in the record arrives as & and is
            // escaped again when merged.
            Assert.Equal(1, reloaded.LoadRecordValues(Record("Ann &amp; Co", "1001"), "/recordvalues"));
            // {LastName} has no value, so the Last line and its line break are dropped, while the
            // other lines keep their \r\n.
            var xml = reloaded.ToMergedXml("<Person>\r\n<First>{FirstName}</First>\r\n<Last>{LastName}</Last>\r\n<Card>{CardNumber}</Card>\r\n</Person>");
            Assert.Equal("<Person>\r\n<First>Ann &amp; Co</First>\r\n<Card>1001</Card>\r\n</Person>", xml);
        }

        [Fact]
        public void ResultStartsAsFailureAndCarriesTheCodeAndOneUpdatePerColumn()
        {
            var result = new CommandResult();
            // A new result starts as a failure, so a connector that never sets a code reports
            // UnknownError.
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Equal(AcsCommands.Unknown, result.Command);

            result.Command = AcsCommands.AddVisitor;
            result.ResultCode = AcsCommandResultCodes.BadgeIdInUse;
            // Adding the same column twice keeps the later value, and an empty column name is
            // ignored, which leaves two entries.
            result.DbColumnUpdates.Add("CARD_NO", "1");
            result.DbColumnUpdates.Add("CARD_NO", "1001");
            result.DbColumnUpdates.Add("", "ignored");
            result.DbColumnUpdates.Add("ACS_ID", "77");

            // What the COM result hands to the host.
            IVb6TokenValueDictionary updates = result.DbColumnUpdates.GetColumnUpdates();
            Assert.Equal(2, updates.GetNumberOfEntries());
            Assert.Equal("1001", updates.GetValueForToken("CARD_NO"));

            var document = new XmlDocument();
            document.LoadXml(result.GetResultXml());
            // Command and result code are written as enum numbers: AddVisitor as 0 and
            // BadgeIdInUse as -5.
            Assert.Equal("0", document.SelectSingleNode("/commandresult/command").InnerText);
            Assert.Equal("-5", document.SelectSingleNode("/commandresult/resultcode").InnerText);
            // The XML has one dbcolumnupdate element per column.
            Assert.Equal(2, document.SelectNodes("/commandresult/dbcolumnupdate").Count);

            result.Reset();
            // Reset empties the same dictionary the earlier updates variable refers to, so its
            // count drops to 0.
            Assert.Equal(0, updates.GetNumberOfEntries());
        }

        [Fact]
        public void SetupFileGivesTheHostColumnsAndTheAdvancedOptions()
        {
            var cards = new CardSourceProperties();
            cards.ReadXml("<cardsourceproperties><cardsourcename>Visitors</cardsourcename><databasecolumn>FIRST_NAME</databasecolumn>" +
                          "<databasecolumn>CARD_NO</databasecolumn><databasecolumn>FIRST_NAME</databasecolumn></cardsourceproperties>");
            Assert.Equal("Visitors", cards.CardSourceName);
            // The duplicate FIRST_NAME is listed once, and the columns keep the order they first
            // appeared in.
            Assert.Equal(new[] { "FIRST_NAME", "CARD_NO" }, cards.CardSourceDatabaseFields);

            var options = new AcsAdvancedOptions();
            // Only DeleteOnDeactivate is given, so UpdateUserWhenEditing stays at its default of
            // true.
            options.ReadXml("<AdvancedOptions><DeleteOnDeactivate>False</DeleteOnDeactivate></AdvancedOptions>");
            Assert.False(options.DeleteOnDeactivate);
            Assert.True(options.UpdateUserWhenEditing);

            var saved = new AcsAdvancedOptions();
            // WriteXml's output reads back with the false value intact.
            saved.ReadXml(options.WriteXml());
            Assert.False(saved.DeleteOnDeactivate);
        }

        [Fact]
        public void CsvImportFileGetsItsHeaderOnceAndQuotesFieldsThatNeedIt()
        {
            var table = new DataTable();
            table.Columns.Add("Deleted", typeof(bool));
            table.Columns.Add("LastName", typeof(string));
            table.Columns.Add("PIN", typeof(string));
            var row = table.NewRow();
            row["Deleted"] = false;
            // PIN is never set, so it is DBNull and is written as an empty field.
            row["LastName"] = "Smith, \"Jr\"";

            var fileName = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid() + ".csv");
            try
            {
                // The first writer is given true and writes the header before the row; the append
                // below passes false and adds only the row.
                using (var stream = new FileStream(fileName, FileMode.OpenOrCreate))
                using (var writer = new CsvWriter(stream, true))
                    writer.WriteLine(row);
                using (var stream = new FileStream(fileName, FileMode.Append))
                using (var writer = new CsvWriter(stream, false))
                    writer.WriteLine(row);

                // The comma and the quotes force the field into quotes, and each inner quote is
                // doubled, so Smith, "Jr" becomes "Smith, ""Jr""". Every row ends in \r\n.
                Assert.Equal("Deleted,LastName,PIN\r\nFalse,\"Smith, \"\"Jr\"\"\",\r\nFalse,\"Smith, \"\"Jr\"\"\",\r\n", File.ReadAllText(fileName));
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void RecordColumnValueAndWaitForFile()
        {
            var record = new XmlDocument();
            record.LoadXml(Record("Ann", "1001"));
            // The helper works both as an extension on XmlDocument and as a static call.
            Assert.Equal("1001", record.GetRecordColumnValue("CARD_NO"));
            // A missing column or a null column name gives an empty string, not null.
            Assert.Equal(string.Empty, Utilities.GetRecordColumnValue(record, "MISSING"));
            Assert.Equal(string.Empty, Utilities.GetRecordColumnValue(record, null));

            var fileName = Path.GetTempFileName();
            try
            {
                // An existing file gives true, and after the delete the same call gives false.
                Assert.True(Utilities.WaitForFile(fileName, 100, 2));
            }
            finally
            {
                File.Delete(fileName);
            }
            Assert.False(Utilities.WaitForFile(fileName, 100, 2));
        }

        /// <summary>A value with a brace is merged like any other; only lines with an unfilled {TOKEN} are left out.</summary>
        [Fact]
        public void AValueWithABraceIsMergedNotLeftOut()
        {
            var mapping = new SettingsMapping();
            mapping.LoadSettings(SettingsXml, "/accessmanager/settings/data");
            // The first name contains braces.
            mapping.LoadRecordValues(Record("Ann {Guest}", "1001"), "/recordvalues");

            var xml = mapping.ToMergedXml("<Person>\r\n<First>{FirstName}</First>\r\n<Last>{LastName}</Last>\r\n</Person>");

            var document = new XmlDocument();
            document.LoadXml(xml);
            Assert.Equal("Ann {Guest}", document.SelectSingleNode("/Person/First").InnerText);
            // Only the line whose {LastName} token is unfilled is dropped.
            Assert.Null(document.SelectSingleNode("/Person/Last"));
        }

        /// <summary>The column updates in a result's XML read back as the columns and values that were written.</summary>
        [Fact]
        public void ColumnUpdatesReadBackFromTheResultXml()
        {
            var result = new CommandResult { Command = AcsCommands.AddVisitor, ResultCode = AcsCommandResultCodes.Success };
            result.DbColumnUpdates.Add("CARD_NO", "1001");
            result.DbColumnUpdates.Add("ACS_ID", "77");

            var read = new CommandResult();
            // ReadXml rebuilds the updates from the dbcolumnupdate elements written by
            // GetResultXml.
            read.ReadXml(result.GetResultXml());

            var updates = read.DbColumnUpdates.GetColumnUpdates();
            Assert.Equal(2, updates.GetNumberOfEntries());
            Assert.Equal("1001", updates.GetValueForToken("CARD_NO"));
            Assert.Equal("77", updates.GetValueForToken("ACS_ID"));
        }

        [Fact]
        public void APasswordWithASemicolonStaysOnePassword()
        {
            // Parsing the string back with SqlConnectionStringBuilder shows that the semicolon and
            // equals sign stayed inside the password value.
            var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(DatabaseAccess.GetConnectString("SRV", "P2000", "sa", "pa;ss=1"));

            Assert.Equal("sa", builder.UserID);
            Assert.Equal("pa;ss=1", builder.Password);
        }

        [Fact]
        public void SqlServerConnectionStringAndAFailedOpenReportedInTheResult()
        {
            // A null user name switches to Integrated Security=SSPI and drops the password.
            Assert.Equal("Data Source=SRV;Database=multiMAXImport;Integrated Security=SSPI;",
                DatabaseAccess.GetConnectString("SRV", "multiMAXImport", null, "ignored"));
            // An empty database name leaves the Database key out.
            Assert.Equal("Data Source=SRV;UID=sa;PWD=pw;", DatabaseAccess.GetConnectString("SRV", "", "sa", "pw"));

            var result = new CommandResult { ResultCode = AcsCommandResultCodes.Success };
            using (var database = new DatabaseAccess(result))
            {
                // An unknown keyword makes the connection string invalid, so Open returns false
                // and turns the result's Success into UnknownError with a message.
                Assert.False(database.Open("Not A Keyword=1"));
                Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
                Assert.NotEmpty(result.ErrorMessage);
                // After a failed open, GetRows gives an empty list and AddRow gives 0.
                Assert.Empty(database.GetRows("SELECT 1"));
                Assert.Equal(0, database.AddRow("T", new System.Collections.Generic.Dictionary<string, object> { { "A", 1 } }));
            }
        }
    }
}
