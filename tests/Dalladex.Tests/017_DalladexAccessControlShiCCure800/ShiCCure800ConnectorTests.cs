using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.ShiCCure800;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlShiCCure800
{
    /// <summary>
    /// C-CURE 800 connector as the connector host calls it: each record change is appended as a row to import.csv
    /// in the import folder the settings name, where C-CURE 800 would pick it up.
    /// </summary>
    public class ShiCCure800ConnectorTests : IDisposable
    {
        private const string Header = "EntryDate,Deleted,CardNumber,PersonnelType,FirstName,MiddleName,LastName,PIN,ActivationDateTime,ExpirationDateTime,ClearanceKey";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ccure800-" + Guid.NewGuid());

        public ShiCCure800ConnectorTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string ImportFile
        {
            get { return Path.Combine(_folder, "import.csv"); }
        }

        /// <summary>The data element as the setup window saves it: constants and record column names.</summary>
        private string Settings()
        {
            return "<accessmanager><settings><data><ImportPath constant=\"true\">" + _folder + "</ImportPath>" +
                   "<PersonnelType constant=\"true\">Visitor</PersonnelType><FirstName>FIRST</FirstName><MiddleName>MIDDLE</MiddleName>" +
                   "<LastName>LAST</LastName><PIN>PIN</PIN><CardNumber>CARD</CardNumber><ActivationDateTime>START</ActivationDateTime>" +
                   "<ExpirationDateTime>END</ExpirationDateTime><ClearanceKey constant=\"true\">Lobby</ClearanceKey></data></settings></accessmanager>";
        }

        private static string Record(string card, string last = "Smith")
        {
            return "<recordvalues>" + Column("FIRST", "Ann") + Column("MIDDLE", "") + Column("LAST", last) + Column("PIN", "4321") +
                   Column("CARD", card) + Column("START", "2026-01-01 08:00") + Column("END", "2026-12-31 18:00") + "</recordvalues>";
        }

        private static string Column(string name, string value)
        {
            return "<databasecolumn columnname=\"" + name + "\">" + value + "</databasecolumn>";
        }

        private CommandResult Run(AcsCommands command, string record, string settings = null)
        {
            CommandResult result;
            var success = new Connector().ExecuteCommand(command, settings ?? Settings(), record, out result);
            Assert.Equal(result.ResultCode == AcsCommandResultCodes.Success, success);
            Assert.Equal(command, result.Command);
            // C-CURE 800 gives no answer, so no host column is ever rewritten.
            Assert.Empty(result.DbColumnUpdates.GetColumnUpdates());
            return result;
        }

        /// <summary>The import file's lines after the header, each without its entry date (the time of the write).</summary>
        private string[] Rows()
        {
            var lines = File.ReadAllText(ImportFile).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(Header, lines[0]);
            foreach (var line in lines.Skip(1))
                Assert.InRange(DateTime.Parse(line.Substring(0, line.IndexOf(',')), System.Globalization.CultureInfo.InvariantCulture),
                               DateTime.Now.AddMinutes(-1), DateTime.Now);
            return lines.Skip(1).Select(line => line.Substring(line.IndexOf(',') + 1)).ToArray();
        }

        [Fact]
        public void AddAppendsTheCardholderWithTheMappedFieldsAndConstants()
        {
            var result = Run(AcsCommands.AddVisitor, Record("1001"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("False,1001,Visitor,Ann,,Smith,4321,01/01/2026 08:00:00,12/31/2026 18:00:00,Lobby", Assert.Single(Rows()));
        }

        [Fact]
        public void ModifyAppendsARowBelowTheEarlierOnes()
        {
            Run(AcsCommands.AddVisitor, Record("1001"));

            var result = Run(AcsCommands.ModifyVisitor, Record("2002", "Jones"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal(new[] { "False,1001,Visitor,Ann,,Smith,4321,01/01/2026 08:00:00,12/31/2026 18:00:00,Lobby",
                                 "False,2002,Visitor,Ann,,Jones,4321,01/01/2026 08:00:00,12/31/2026 18:00:00,Lobby" }, Rows());
        }

        /// <summary>Deactivate and delete both send a row flagged Deleted that carries only the card number.</summary>
        [Fact]
        public void DeactivateAndDeleteAppendDeletedRows()
        {
            Assert.Equal(AcsCommandResultCodes.Success, Run(AcsCommands.DeactivateVisitor, Record("1001")).ResultCode);
            Assert.Equal(AcsCommandResultCodes.Success, Run(AcsCommands.DeleteVisitor, Record("1002")).ResultCode);

            Assert.Equal(new[] { "True,1001,,,,,,,,", "True,1002,,,,,,,," }, Rows());
        }

        /// <summary>An import folder that does not exist gets no row, and the command fails with the reason.</summary>
        [Fact]
        public void AnAddToAMissingImportFolderFails()
        {
            var result = Run(AcsCommands.AddVisitor, Record("1001"), Settings().Replace(_folder, Path.Combine(_folder, "missing")));

            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.NotEmpty(result.ErrorMessage);
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardColumnAndUnknownFails()
        {
            var result = Run(AcsCommands.GetBadgeIdColumnName, Record("1001"));
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD", result.ResultText);

            Assert.Equal(AcsCommandResultCodes.UnknownError, Run(AcsCommands.Unknown, Record("1001")).ResultCode);
            Assert.False(File.Exists(ImportFile));
        }

        /// <summary>
        /// The setup window (WPF, not run here) as it saves a first setup: the constants, the combo boxes' column
        /// names, the activation and expiration dates left unmapped, the advanced options beside the data element.
        /// The window reads the file back, and the host hands it to the connector, which must still write the row.
        /// </summary>
        [Fact]
        public void SettingsAsTheSetupWindowSavesThemReachTheDriver()
        {
            var setupFile = Path.Combine(_folder, "setup.xml");
            var mapping = new SettingsMapping();
            mapping.SetRecordValue("ImportPath", _folder);
            mapping.SetRecordValue("PersonnelType", "Visitor");
            mapping.SetRecordField("FirstName", "FIRST");
            mapping.SetRecordField("MiddleName", "MIDDLE");
            mapping.SetRecordField("LastName", "LAST");
            mapping.SetRecordField("PIN", "PIN");
            mapping.SetRecordField("CardNumber", "CARD");
            mapping.SetRecordField("ActivationDateTime", "");
            mapping.SetRecordField("ExpirationDateTime", "");
            mapping.SetRecordValue("ClearanceKey", "Lobby & Floor 2");
            var options = new AcsAdvancedOptions { UpdateUserWhenEditing = false, DeleteOnDeactivate = false };
            File.WriteAllText(setupFile, XmlUtilities.ReformatXml("<accessmanager><settings><data>" + mapping.ToSettingsXml() + "</data>" + options.WriteXml() +
                                                                  "</settings></accessmanager>", new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }));

            var loaded = new SettingsMapping();
            loaded.LoadSettings(XmlUtilities.LoadXmlFile(setupFile).SelectSingleNode("/accessmanager/settings/data"));
            Assert.Equal(_folder, loaded.GetRecordValue("ImportPath"));
            Assert.Equal("Lobby & Floor 2", loaded.GetRecordValue("ClearanceKey"));
            Assert.Equal("CARD", loaded.GetRecordField("CardNumber"));
            Assert.Equal("", loaded.GetRecordField("ExpirationDateTime"));

            var result = Run(AcsCommands.AddVisitor, Record("1001"), File.ReadAllText(setupFile));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("False,1001,Visitor,Ann,,Smith,4321,,,Lobby & Floor 2", Assert.Single(Rows()));
            var read = (AcsAdvancedOptions)typeof(DriverManager).GetField("_advancedOptions", BindingFlags.NonPublic | BindingFlags.Instance)
                                                                 .GetValue(DriverManager.Instance);
            Assert.False(read.UpdateUserWhenEditing);
            Assert.False(read.DeleteOnDeactivate);
        }
    }
}
