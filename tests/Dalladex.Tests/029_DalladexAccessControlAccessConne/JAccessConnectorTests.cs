/*
 * Drives JAccessConnector through the same integer-based ExecuteCommand call the host makes, one
 * access system per test, and checks the result code, the column updates handed back and what
 * landed in an import folder or on a local server. Each test gets its own temporary folder from
 * the field initializer, and Dispose deletes it with its contents. Settings and records are built
 * as XML strings: Record turns name/value pairs into the host's recordvalues document, and each
 * system's settings name the record columns its fields read. Folder-based systems are checked by
 * reading the dropped file. Server-based ones are checked through the collections of a server
 * object started inside a using block.
 */
using System;
using System.IO;
using System.Linq;
using BrivoApi;
using CCure9000;
using Dalladex.AccessControl.AccessConnector;
using Dalladex.AccessControl.Base;
using Dalladex.Desktop;
using KantechSmartService;
using P2000;
using S2NetBox;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlAccessConnector
{
    /// <summary>
    /// JAccessConnector as the host calls it: the access system's number, the command's number, that system's settings
    /// and the record's columns; the result comes back as a VbAcsResults. Each system runs against the stand-in or
    /// folder its own tests use.
    /// </summary>
    public class JAccessConnectorTests : IDisposable
    {
        /// <summary>
        /// A GUID-named directory under the temp path, so repeated or parallel runs never share
        /// files; FullName gives the absolute path that the settings embed.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "acs-" + Guid.NewGuid())).FullName;

        public void Dispose()
        {
            // The delete is recursive, because a test that fails before taking its dropped file
            // leaves that file behind.
            Directory.Delete(_folder, true);
        }

        private static IVbAcsResults Execute(AcsTypes acsType, AcsCommands command, string settings, string record)
        {
            // Starts as null and is passed by ref, as the host does; if the connector assigned no
            // result object, the next line would throw a NullReferenceException.
            IVbAcsResults result = null;
            // The enums are cast to int because the connector's entry point takes the system and
            // the command as plain numbers.
            new JAccessConnector().ExecuteCommand((int)acsType, (int)command, settings, record, ref result);
            // Every call through this helper checks that the result echoes the command sent, so
            // the tests themselves only check codes and columns.
            Assert.Equal(command, result.Command);
            return result;
        }

        /// <summary>The record as the host sends it: column name, value, column name, value...</summary>
        private static string Record(params string[] columns)
        {
            // Arguments are read two at a time, so Record("ID", "V1") gives
            // <recordvalues><databasecolumn columnname="ID">V1</databasecolumn></recordvalues>. An
            // odd argument count makes columns[i + 1] throw, and values are inserted as raw text.
            var record = "<recordvalues>";
            for (var i = 0; i < columns.Length; i += 2)
                record += "<databasecolumn columnname=\"" + columns[i] + "\">" + columns[i + 1] + "</databasecolumn>";
            return record + "</recordvalues>";
        }

        private string DsxSettings()
        {
            // The field mappings point the system's fields at the record columns ID, CARD, FIRST
            // and LAST. The values 1 and 2 given for location and UDF reappear as L1 and U2 at the
            // head of each dropped script, and importfilefolder sends the drop into this test's
            // folder.
            return "<settings><fieldmappings><uniqueid>ID</uniqueid><dsxuniqueidudf>2</dsxuniqueidudf><cardcode>CARD</cardcode><firstname>FIRST</firstname>" +
                   "<lastname>LAST</lastname><dsxlocation>1</dsxlocation><dsxaccesslevel>Lobby</dsxaccesslevel></fieldmappings>" +
                   "<importfilefolder>" + _folder + "</importfilefolder></settings>";
        }

        /// <summary>
        /// The shared record for most tests here: cardholder V1 with card 1001, first name Ann and
        /// last name Smith.
        /// </summary>
        private static readonly string DsxRecord = Record("ID", "V1", "CARD", "1001", "FIRST", "Ann", "LAST", "Smith");

        /// <summary>The DSX script dropped into the folder, taken out as DB-Link would.</summary>
        private string TakeDsxScript()
        {
            // Assert.Single also fails if an earlier drop was never taken out, so each test has to
            // consume its own script.
            var file = Assert.Single(Directory.GetFiles(_folder));
            Assert.Equal("^Imp1.txt", Path.GetFileName(file));
            // Joining the lines with | lets a whole script be compared as one string. A file
            // ending in W followed by two line breaks therefore reads "...|W||".
            var script = File.ReadAllText(file).Replace(Environment.NewLine, "|");
            // Deleting the file empties the folder again, and later checks in the same test rely
            // on that, such as the empty-folder check after the second call in the system-number
            // test.
            File.Delete(file);
            return script;
        }

        [Fact]
        public void DsxAddDropsTheScriptAndGivesTheCardBack()
        {
            var result = Execute(AcsTypes.Dsx, AcsCommands.AddVisitor, DsxSettings(), DsxRecord);

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("1001", result.DbColumnUpdates.GetValueForToken("CARD"));
            var script = TakeDsxScript();
            // The script names the record V1, then gives a T line for each table followed by F
            // lines that carry each value between carets. The tables come in the order names,
            // cards, access level.
            Assert.StartsWith("I L1 U2 ^V1^^^|T Names|F FName ^Ann^^^|F LName ^Smith^^^|", script);
            Assert.Contains("|T Cards|F Code ^1001^^^|", script);
            Assert.EndsWith("|F AddAcl ^Lobby^^^|W||", script);
        }

        [Fact]
        public void DsxModifyDropsTheCardholderAgain()
        {
            var result = Execute(AcsTypes.Dsx, AcsCommands.ModifyVisitor, DsxSettings(), Record("ID", "V1", "CARD", "2002", "FIRST", "Ann", "LAST", "Jones"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("2002", result.DbColumnUpdates.GetValueForToken("CARD"));
            // The modify writes the whole cardholder again with the new last name, and the new
            // card 2002 comes back as the column update.
            Assert.Contains("|F LName ^Jones^^^|", TakeDsxScript());
        }

        [Fact]
        public void DsxDeactivateDeletesTheCardAndBlanksItsColumn()
        {
            var result = Execute(AcsTypes.Dsx, AcsCommands.DeactivateVisitor, DsxSettings(), DsxRecord);

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // Deactivate returns the card column as an empty string rather than leaving it out, so
            // the host clears it.
            Assert.Equal("", result.DbColumnUpdates.GetValueForToken("CARD"));
            // The deactivate script touches only the Cards table and ends with D where an add ends
            // with W.
            Assert.Equal("I L1 U2 ^V1^^^|T Cards|F Code ^1001^^^|D||", TakeDsxScript());
        }

        [Fact]
        public void DsxDeleteDeletesTheCardholder()
        {
            var result = Execute(AcsTypes.Dsx, AcsCommands.DeleteVisitor, DsxSettings(), DsxRecord);

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // Delete targets the Names table with the name fields and ends with D.
            Assert.Equal("I L1 U2 ^V1^^^|T Names|F FName ^Ann^^^|F LName ^Smith^^^|D||", TakeDsxScript());
        }

        [Fact]
        public void PrimionAddWritesTheAddFile()
        {
            // This system's settings use different element names and nesting: FieldMappings wraps
            // fieldMappings, and the folder is called AddImportFileFolder.
            var settings = "<settings><FieldMappings><fieldMappings><ReferenceCode>ID</ReferenceCode><RfidCode>CARD</RfidCode><EndDate>END</EndDate><AccessType>ACCESS</AccessType>" +
                           "</fieldMappings></FieldMappings><AddImportFileFolder>" + _folder + "</AddImportFileFolder></settings>";

            var result = Execute(AcsTypes.Primion, AcsCommands.AddVisitor, settings, Record("ID", "V1", "CARD", "1001", "END", "2026-12-31", "ACCESS", "Lobby"));

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("1001", result.DbColumnUpdates.GetValueForToken("CARD"));
            // The file holds a header of the mapped column names in mapping order (ID, CARD, END,
            // ACCESS), then one semicolon-separated row of this record's values.
            Assert.Equal(new[] { "ID;CARD;END;ACCESS", "V1;1001;2026-12-31;Lobby" }, File.ReadAllLines(Path.Combine(_folder, "Schnittstelle_luft_raumfahrt_1-1.txt")));
        }

        [Fact]
        public void ShiCCure800AddAppendsTheImportRow()
        {
            // constant="true" makes ImportPath a literal value instead of a record column, so the
            // folder is used as written; only LastName and CardNumber are mapped.
            var settings = "<accessmanager><settings><data><ImportPath constant=\"true\">" + _folder + "</ImportPath><LastName>LAST</LastName>" +
                           "<CardNumber>CARD</CardNumber></data></settings></accessmanager>";

            var result = Execute(AcsTypes.ShiCCure800, AcsCommands.AddVisitor, settings, DsxRecord);

            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            // Row 0 is the CSV header and row 1 the appended record. Unmapped columns stay empty,
            // so only False, the card 1001 and Smith show at the tail of the line.
            Assert.EndsWith(",False,1001,,,,Smith,,,,", File.ReadAllLines(Path.Combine(_folder, "import.csv"))[1]);
        }

        [Fact]
        public void ShiCCure9000AddIsImportedAndAnswered()
        {
            // ImportFolder reads the same folder the connector writes to and records what it
            // imports; the using block disposes it even when an assert fails.
            using (var ccure = new ImportFolder(_folder))
            {
                // Started before the command, because Personnel is read right after Execute
                // returns and the test does not wait.
                ccure.Start();
                // Int6 is mapped to ID, and Personnel below is keyed by that record's value, V1.
                var settings = "<accessmanager><settings><data><ImportPath constant=\"true\">" + _folder + "</ImportPath><Int6>ID</Int6>" +
                               "<LastName>LAST</LastName><CardNumber>CARD</CardNumber></data></settings></accessmanager>";

                var result = Execute(AcsTypes.ShiCCure9000, AcsCommands.AddVisitor, settings, Record("ID", "V1", "CARD", "1001", "LAST", "Smith"));

                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                Assert.Equal("Smith", ccure.Personnel["V1"]["LastName"]);
                Assert.Equal("1001", ccure.Personnel["V1"]["CardNumber"]);
            }
        }

        [Fact]
        public void BrivoAddCreatesTheUserWithItsCard()
        {
            using (var brivo = new BrivoApiServer("desk", "secret", "77"))
            {
                // The group's id 11 and its name must match the group element in the settings.
                // Card 1001 already exists on the server with id 901 and no user.
                brivo.Groups["11"] = "Visitors";
                brivo.Cards.Add(new Card { Id = "901", Value = "1001" });
                brivo.Start();
                // The password goes through EncryptString, as the host stores it, while the server
                // was given the plain text, so the login succeeds only if the connector decrypts
                // it.
                var settings = "<settings><data><connection><username>desk</username><password>" + "secret".EncryptString() + "</password>" +
                               "<webservice>" + brivo.Url + "</webservice><group><name>Visitors</name><id>11</id></group></connection>" +
                               "<mapping><group><recordid>ID</recordid><cardnumber>CARD</cardnumber><lastname>LAST</lastname></group></mapping></data></settings>";

                var result = Execute(AcsTypes.Brivo, AcsCommands.AddVisitor, settings, Record("ID", "V1", "CARD", "1001", "LAST", "Smith"));

                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                Assert.Equal("1001", result.DbColumnUpdates.GetValueForToken("CARD"));
                Assert.Equal("Smith", brivo.UserByExternalId("V1")["last_name"]);
                // Single fails if a second card was created, so the existing card must be linked
                // to the new user.
                Assert.NotNull(brivo.Cards.Single().UserId);
            }
        }

        [Fact]
        public void JohnsonControlsAddInsertsTheCardholder()
        {
            using (var p2000 = new SuperUserServer("p2000", "db-secret", "cardadmin", "op-secret"))
            {
                p2000.Start();
                var settings = "<accessmanager><settings><data><DBServerName constant=\"true\">127.0.0.1," + p2000.Port + "</DBServerName>" +
                               "<DBUsername constant=\"true\">p2000</DBUsername><DBPassword constant=\"true\">db-secret</DBPassword>" +
                               "<LoginName constant=\"true\">cardadmin</LoginName><Password constant=\"true\">op-secret</Password>" +
                               "<ID>ID</ID><LastName>LAST</LastName><Badge>CARD</Badge></data></settings></accessmanager>";

                var result = Execute(AcsTypes.JohnsonControls, AcsCommands.AddVisitor, settings, Record("ID", "V1", "CARD", "1001", "LAST", "Smith"));

                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                // Cardholders are keyed by the ID mapping, V1, and keep the CARD value under
                // Badge.
                Assert.Equal("Smith", p2000.Cardholders["V1"]["LastName"]);
                Assert.Equal("1001", p2000.Cardholders["V1"]["Badge"]);
            }
        }

        [Fact]
        public void KantechAddStoresTheCardAndGivesItsIdBack()
        {
            using (var kantech = new SmartServiceServer("admin", "secret"))
            {
                // The access level's GatewaySiteId 2 and id 7 match the access-level mapping in
                // the settings, and card type 3 matches CardType.
                kantech.AccessLevels.Add(new AccessLevel { Id = "7", Description = "Visitors", GatewaySiteId = "2", Session = "S1" });
                kantech.CardTypes["3"] = "Visitor badge";
                kantech.Start();
                // Unlike the other two server settings that carry a password, this password is
                // sent unencrypted.
                var settings = "<settings><ConnectionSettings><KantechConnectionSettings><Server>127.0.0.1</Server><Port>" + kantech.Port +
                               "</Port><Username>admin</Username><Password>secret</Password><UseSecureMode>False</UseSecureMode></KantechConnectionSettings>" +
                               "</ConnectionSettings><FieldMappings><KantechFieldMappings><AccessLevel><KantechAccessLevel><GatewaySiteId>2</GatewaySiteId>" +
                               "<AccessLevelId>7</AccessLevelId></KantechAccessLevel></AccessLevel><CardType>3</CardType><KantechRecordId>KT_ID</KantechRecordId>" +
                               "<CardNumber>CARD</CardNumber><KantechUserName>LAST</KantechUserName></KantechFieldMappings></FieldMappings></settings>";

                // KT_ID is sent empty, and the add fills it in.
                var result = Execute(AcsTypes.Kantech, AcsCommands.AddVisitor, settings, Record("KT_ID", "", "CARD", "1001", "LAST", "Smith"));

                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                var card = Assert.Single(kantech.Cards);
                Assert.Equal("Smith", card.Value["UserName"]);
                Assert.Equal("1001", card.Value["CardNumber1"]);
                // The id written back is the key the server gave the new card, turned into a
                // string.
                Assert.Equal(card.Key.ToString(), result.DbColumnUpdates.GetValueForToken("KT_ID"));
            }
        }

        [Fact]
        public void S2AddStoresThePersonAndGivesItsIdBack()
        {
            using (var netBox = new NetBoxServer("admin", "secret"))
            {
                // An access level and a card format are registered so the names in the mappings
                // have something to match on the server.
                netBox.AccessLevels.Add("Visitors");
                netBox.CardFormats.Add("26 bit");
                netBox.Start();
                // The password is encrypted again here, and the port is its own element rather
                // than part of the address.
                var settings = "<settings><connectionsettings><ipaddress>127.0.0.1</ipaddress><username>admin</username><password>" +
                               "secret".EncryptString() + "</password><port>" + netBox.Port + "</port></connectionsettings><fieldMappings>" +
                               "<s2recordid>S2_ID</s2recordid><s2accesslevel>Visitors</s2accesslevel><s2cardformat>26 bit</s2cardformat><encodedcardnumber>CARD</encodedcardnumber><lastname>LAST</lastname></fieldMappings></settings>";

                // S2_ID starts empty, and the add writes back the new person's key.
                var result = Execute(AcsTypes.S2, AcsCommands.AddVisitor, settings, Record("S2_ID", "", "CARD", "1001", "LAST", "Smith"));

                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                var person = Assert.Single(netBox.People);
                Assert.Equal("Smith", person.Value["LASTNAME"]);
                // The card number is stored as a separate credential record, not as a field on the
                // person.
                Assert.Equal("1001", Assert.Single(netBox.Credentials)["ENCODEDNUM"]);
                Assert.Equal(person.Key, result.DbColumnUpdates.GetValueForToken("S2_ID"));
            }
        }

        /// <summary>An add without a card is refused before the server, its column blanked.</summary>
        [Fact]
        public void AmagAddWithoutACardIsRefused()
        {
            // The server name has no port and nothing listens on it, so this test passes only
            // because the empty card is rejected before any connection is made.
            var settings = "<settings><connectionsettings><servername>127.0.0.1</servername></connectionsettings><fieldmappings>" +
                           "<cardnumber>CARD</cardnumber><lastname>LAST</lastname></fieldmappings></settings>";

            var result = Execute(AcsTypes.Amag, AcsCommands.AddVisitor, settings, Record("CARD", "", "LAST", "Smith"));

            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            // Blanking is an update to an empty string; DoesTokenExist shows the column is present
            // in the updates, not merely absent from them.
            Assert.Equal("", result.DbColumnUpdates.GetValueForToken("CARD"));
            Assert.True(result.DbColumnUpdates.DoesTokenExist("CARD"));
        }

        /// <summary>OnGuard is reached over WMI, which Mono lacks: the add reads as a card that can't be used and both columns are blanked.</summary>
        [Fact]
        public void LenelAddWithNoServerRefusesTheCard()
        {
            var settings = "<settings><connectionsettings><servername>127.0.0.1</servername></connectionsettings><fieldmappings>" +
                           "<lenelrecordid>LENEL_ID</lenelrecordid><cardnumber>CARD</cardnumber><lastname>LAST</lastname></fieldmappings></settings>";

            // LENEL_ID already holds 17 in the record.
            var result = Execute(AcsTypes.Lenel, AcsCommands.AddVisitor, settings, Record("LENEL_ID", "17", "CARD", "1001", "LAST", "Smith"));

            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal(2, result.DbColumnUpdates.GetNumberOfEntries());
            // The id 17 comes back as an empty value, so the host's record no longer holds it.
            Assert.Equal("", result.DbColumnUpdates.GetValueForToken("LENEL_ID"));
        }

        /// <summary>
        /// The start's host part reaches the connector as the VB6 host did: the system and command by number, the
        /// result object passed in empty. The number decides which system reads the settings: DSX settings sent as
        /// Primion (10) drop nothing into the DSX folder.
        /// </summary>
        [Fact]
        public void TheSystemNumberPicksTheConnectorThatReadsTheSettings()
        {
            // The arguments name a result class, the connector class and its method, then the
            // call's values as text: the system and command numbers, the settings and the record.
            // The printed output starts with the call's return value, followed by the result's
            // properties.
            var run = Run("Dalladex.AccessControl.AccessConnector.VbAcsResults", "+", "Dalladex.AccessControl.AccessConnector.JAccessConnector", "ExecuteCommand", "7", "0", DsxSettings(), DsxRecord, "@1");
            Assert.StartsWith("True\nacsResult=@3\n", run);
            Assert.Contains("\nResultCode=Success\n", run);
            // The script shows that this system number picked the connector that reads this
            // settings layout; taking the script also empties the folder for the check below.
            Assert.Contains("|T Cards|F Code ^1001^^^|", TakeDsxScript());

            var primion = Execute(AcsTypes.Primion, AcsCommands.AddVisitor, DsxSettings(), DsxRecord);
            // Under a different system number the same settings come back InvalidBadgeId and drop
            // no file, so it is that other connector, not the one whose layout they follow, that
            // reads them.
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, primion.ResultCode);
            Assert.Empty(Directory.GetFiles(_folder));
        }

        private static string Run(params string[] args)
        {
            // The current writer is kept so that finally can restore it; without that, a failing
            // assert would leave later tests writing into this StringWriter.
            var output = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                // The run must return 0. The output is trimmed and stripped of carriage returns so
                // the asserts can use \n on any platform.
                Assert.Equal(0, ComHost.Run(args));
                return printed.ToString().Trim().Replace("\r", "");
            }
            finally
            {
                Console.SetOut(output);
            }
        }

        /// <summary>A system no case handles (GE, or a number past the last) returns false: an empty failed result, no setup screen.</summary>
        [Fact]
        public void AnUnknownSystemReturnsFalseWithAnEmptyFailedResult()
        {
            foreach (var acsType in new[] { AcsTypes.Ge, AcsTypes.Count, AcsTypes.Unknown })
            {
                // Even when the call returns false, the connector assigns a result, and the
                // asserts below read it.
                IVbAcsResults result = null;
                Assert.False(new JAccessConnector().ExecuteCommand((int)acsType, (int)AcsCommands.AddVisitor, DsxSettings(), DsxRecord, ref result));
                Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
                // The command sent is not copied into the result; it stays at Unknown.
                Assert.Equal(AcsCommands.Unknown, result.Command);
                Assert.Equal(0, result.DbColumnUpdates.GetNumberOfEntries());
                // ShowConfigurationUi is given a path inside the test folder, and the empty-folder
                // check after the loop shows it wrote nothing there.
                Assert.False(new JAccessConnector().ShowConfigurationUi((int)acsType, Path.Combine(_folder, "setup.xml")));
            }
            Assert.Empty(Directory.GetFiles(_folder));
        }

        /// <summary>
        /// The result object carries the connector's command, result code and text; each call hands back a new one, so a
        /// result the host already holds keeps its values.
        /// </summary>
        [Fact]
        public void EachCallHandsBackItsOwnResultObject()
        {
            IVbAcsResults first = null;
            new JAccessConnector().ExecuteCommand((int)AcsTypes.Dsx, (int)AcsCommands.GetBadgeIdColumnName, DsxSettings(), DsxRecord, ref first);
            var held = first;
            // Pointing importfilefolder at a subfolder that does not exist makes the delete fail
            // with UnknownError and an empty result text.
            var missing = DsxSettings().Replace(_folder, Path.Combine(_folder, "missing"));
            // The same variable is passed by ref again. The connector replaces it with a new
            // object instead of writing into the one it held, and the NotSame check relies on
            // that.
            new JAccessConnector().ExecuteCommand((int)AcsTypes.Dsx, (int)AcsCommands.DeleteVisitor, missing, DsxRecord, ref first);

            Assert.NotSame(held, first);
            // The first result keeps GetBadgeIdColumnName, Success and the mapped column name CARD
            // as its text.
            Assert.Equal((AcsCommands.GetBadgeIdColumnName, AcsCommandResultCodes.Success, "CARD"), (held.Command, held.ResultCode, held.ResultText));
            Assert.Equal((AcsCommands.DeleteVisitor, AcsCommandResultCodes.UnknownError, ""), (first.Command, first.ResultCode, first.ResultText));
        }

        /// <summary>The host reads the two advanced options from the saved settings; options left out stay on.</summary>
        [Fact]
        public void AdvancedOptionsAreReadFromTheSettings()
        {
            var options = new VbAcsAdvancedOptions();
            // Only UpdateUserWhenEditing is given, so DeleteUserOnDeactive keeps its default of
            // true.
            options.Readobject("<settings><data/><AdvancedOptions><UpdateUserWhenEditing>False</UpdateUserWhenEditing></AdvancedOptions></settings>");
            Assert.Equal((false, true), (options.UpdateUserWhenEditing, options.DeleteUserOnDeactive));

            // An empty string sets both options back to true, including the one the previous read
            // had set to false.
            options.Readobject("");
            Assert.Equal((true, true), (options.UpdateUserWhenEditing, options.DeleteUserOnDeactive));
        }
    }
}
