/*
 * Builds CardSourceSettings from a Models.CardSource whose Contents and Document are blobs made
 * the way the VB6 program makes them. It then checks what is read from them: names, key fields and
 * their captions, track options, the database address, the table choice and the column attributes.
 * A copy made with DeepClone is checked for what it keeps from the original and what it holds
 * apart. Missing sections are shown to leave defaults. VbOptionsPgSignIn is shown to keep its
 * values through its own XML. The Features collection keeps these tests from running in parallel
 * with others that change the edition.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Dalladex.CardSource;
using Dalladex.Database;
using Dalladex.TaskWizards.LibraryCheckOut;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using SyneRa;
using Xunit;
using Models = Dalladex.VeldaVio.Models;

namespace Dalladex.Tests.CardSource
{
    /// <summary>The table choice of a stored card source depends on the edition in Features.</summary>
    [Collection("Features")]
    public class CardSourceJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the provider list is read before every
        /// test's first card source.
        /// </summary>
        public CardSourceJobTests()
        {
            // A card source asks System.Web's HttpRuntime whether it runs in a web site. Under Mono that first touch turns
            // this test AppDomain, which has no entry assembly, over to a web configuration without the App.config's
            // DbProviderFactories; DbProviderFactories keeps the providers it has read first, so they are read before.
            DbProviderFactories.GetFactoryClasses();
        }

        /// <summary>A resCardSource blob as the VB6 program writes it: the text's length, then its ANSI bytes in ZLIB.</summary>
        private static byte[] Blob(string text)
        {
            // The length prefix counts bytes of the encoded text, not characters.
            var bytes = Encoding.Default.GetBytes(text);
            var zlib = new MemoryStream();
            // Disposing the deflater finishes the zlib stream and closes the MemoryStream, whose
            // ToArray still works once it is closed.
            using (var deflater = new DeflaterOutputStream(zlib))
            {
                deflater.Write(bytes, 0, bytes.Length);
            }
            // BitConverter gives four bytes in machine byte order, so "abc" becomes 03 00 00 00
            // followed by the compressed bytes.
            return BitConverter.GetBytes(bytes.Length).Concat(zlib.ToArray()).ToArray();
        }

        /// <summary>
        /// The column type is written as the enum's integer value, as it is in the stored XML.
        /// </summary>
        private static string Column(string name, AdoDataTypes type, string caption)
        {
            // Every column gets a CaptionFontSize of 8; an empty caption is written as an empty
            // element.
            return "<JDOColumnAttributes><ColumnName>" + name + "</ColumnName><ColumnType>" + (int)type + "</ColumnType><Caption>" + caption +
                   "</Caption><CaptionFontSize>8</CaptionFontSize></JDOColumnAttributes>";
        }

        [Fact]
        public void StoredCardSourceReadsIntoItsSettings()
        {
            // Sets the edition before reading, because the table choice depends on it.
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            var contents = "<CardSource><CardSourceID>7</CardSourceID><Name>Visitors</Name><Description>Front desk</Description>" +
                           "<PGKeyFields><IDField>BadgeNo</IDField><InfoField1>LastName</InfoField1><InfoField2>Company</InfoField2><ReportField8>Host</ReportField8></PGKeyFields>" +
                           "<OptionsPGTrack><BlockName>PhotoCaptureOptions</BlockName><Block><CapturePhoto>True</CapturePhoto><SaveImagePathInDB>True</SaveImagePathInDB></Block>" +
                           "<ManualUpdateFieldsOnFixedAssetPresent><Array><LBound>1</LBound><UBound>2</UBound><ManualUpdateFieldsOnFixedAssetPresent1>Room" +
                           "</ManualUpdateFieldsOnFixedAssetPresent1><ManualUpdateFieldsOnFixedAssetPresent2>Shelf</ManualUpdateFieldsOnFixedAssetPresent2></Array>" +
                           "</ManualUpdateFieldsOnFixedAssetPresent><ManualUpdateOnCheckIn>True</ManualUpdateOnCheckIn>" +
                           "<OptionsPGAutoSelect><AutoSelect>True</AutoSelect><CompareMethod>2</CompareMethod><CompareValue>A</CompareValue></OptionsPGAutoSelect>" +
                           "<OptionsPGRecordLookup><AllowCardActivation>True</AllowCardActivation></OptionsPGRecordLookup></OptionsPGTrack>" +
                           "<LimitKioskFields>True</LimitKioskFields><AccessControlType>3</AccessControlType></CardSource>";
            var document = "<JDOSession><Address><DBType>" + (int)DatabaseType.Sqlite + "</DBType><ConnectionSettings>Data Source=visitors.db</ConnectionSettings>" +
                           "</Address><Command><SelectStatement><SelectTableChoice><TableList>Visitors</TableList><PrimaryKey>VisitorID</PrimaryKey>" +
                           "</SelectTableChoice></SelectStatement></Command><JDOColumnAttributesList>" + Column("BadgeNo", AdoDataTypes.Integer, "Badge") +
                           Column("LastName", AdoDataTypes.VarWChar, "Surname") + Column("Company", AdoDataTypes.VarWChar, "") + "</JDOColumnAttributesList></JDOSession>";

            // The model's Id 9 is given on purpose, to show whether the settings take their Id
            // from it or from the contents.
            var settings = new CardSourceSettings(new Models.CardSource { Id = 9, Name = "Visitors", Contents = Blob(contents), Document = Blob(document) });

            // Id comes from the contents' CardSourceID, 7, not from the model's 9.
            Assert.Equal(new object[] { 7, "Visitors", "Front desk", true, 3 },
                         new object[] { settings.Id, settings.Name, settings.Description, settings.LimitKioskFields, settings.AccessControlType });
            // The barcode caption comes from the BadgeNo column's caption; ReportField8 lands at
            // index 7, so the report fields are zero-based.
            Assert.Equal(new[] { "BadgeNo", "Badge", "Host" }, new[] { settings.PgKeyFields.BarcodeField, settings.PgKeyFields.BarcodeFieldCaption, settings.PgKeyFields.ReportField[7] });
            // LastName takes its column's caption, Surname. Company has an empty caption and falls
            // back to the field name. The two unset lookup slots stay null.
            Assert.Equal(new[] { "Surname", "Company", null, null }, settings.PgKeyFields.LookupFieldCaption);

            var track = settings.OptionsPgTrackInfo;
            Assert.True(track.ImageSaveOptions.IsCapturePhoto && track.ImageSaveOptions.IsSaveImagePathInDb && track.ManualUpdateOnCheckIn);
            // Read from an array with LBound 1 into zero-based slots, lowercased, and padded to
            // four with null.
            Assert.Equal(new[] { "room", "shelf", null, null }, track.ManualUpdateFieldsOnFixedAssetPresent);
            Assert.True(track.OptionsPgAutoSelect.AutoSelectIsEnabled && track.OptionsPgRecordLookup.AllowCardActivation);
            // The stored CompareMethod 2 reads as DalladexCompareMethod.Equal.
            Assert.Equal(DalladexCompareMethod.Equal, track.OptionsPgAutoSelect.AutoSelectCompareMethod);

            var database = settings.CustomerDatabaseSettings;
            Assert.Equal(DatabaseType.Sqlite, database.DatabaseConnectionInfo.DatabaseType);
            Assert.Equal(new[] { "Visitors", "VisitorID" }, new[] { database.TableInfo.TableName, database.TableInfo.PrimaryKey });
            Assert.Equal(3, settings.ColumnAttributesList.Count);
            // Column lookup ignores case: both "BADGENO" and "company" find their entries.
            Assert.Equal(AdoDataTypes.Integer, settings.ColumnAttributesList["BADGENO"].ColumnType);
            // The empty caption reads back as the column name.
            Assert.Equal("Company", settings.ColumnAttributesList["company"].Caption);
        }

        [Fact]
        public void ACopyOfTheSettingsKeepsItsSessionsAndRecordLookupAndHasItsOwnFieldListsAndOptions()
        {
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            var contents = "<CardSource><Name>Lobby</Name><OptionsPGTrack><OptionsPGRecordLookup><AllowCardActivation>True</AllowCardActivation>" +
                           "</OptionsPGRecordLookup></OptionsPGTrack></CardSource>";
            var document = "<JDOSession><Address><DBType>" + (int)DatabaseType.Sqlite + "</DBType><ConnectionSettings>Data Source=visitors.db</ConnectionSettings>" +
                           "</Address><Command><SelectStatement><SelectTableChoice><TableList>Visitors</TableList><PrimaryKey>VisitorID</PrimaryKey>" +
                           "</SelectTableChoice></SelectStatement></Command></JDOSession>";
            var settings = new CardSourceSettings(new Models.CardSource { Id = 3, Contents = Blob(contents), Document = Blob(document) });
            // Added after construction so that only DeepClone can carry it into the copy.
            settings.ActivitySessionList.Add(new Dalladex.MobileSyncInfo.ActivitySession { Name = "Morning" });
            settings.OptionsPgTrackInfo.LibraryCheckOutSettings = new LibraryCheckOutSettings { LoanPeriod = 3 };

            // Everything after this line is set on the copy, so the original shows whether the
            // copy shares it.
            var copy = settings.DeepClone();
            var track = copy.OptionsPgTrackInfo;
            Assert.Equal(new[] { "Morning" }, copy.ActivitySessionList.Select(session => session.Name));
            Assert.True(track.OptionsPgRecordLookup.AllowCardActivation);
            Assert.Equal(3, ((LibraryCheckOutSettings)track.LibraryCheckOutSettings).LoanPeriod);

            // Each change below is undone in no way on the original; the asserts that follow show
            // the original kept its own value.
            track.ManualUpdateFieldsOnCheckIn[0] = "room";
            track.OptionsPgRecordLookup.AllowCardActivation = false;
            track.OptionsInventoryControl.ControlInventory = true;
            ((LibraryCheckOutSettings)track.LibraryCheckOutSettings).LoanPeriod = 5;
            var original = settings.OptionsPgTrackInfo;
            Assert.Null(original.ManualUpdateFieldsOnCheckIn[0]);
            Assert.True(original.OptionsPgRecordLookup.AllowCardActivation);
            Assert.False(original.OptionsInventoryControl.ControlInventory);
            // The loan period stays 3, so the copy's library settings are a separate object that
            // was set to 5.
            Assert.Equal(3, ((LibraryCheckOutSettings)original.LibraryCheckOutSettings).LoanPeriod);
        }

        [Fact]
        public void MissingSectionsLeaveTheDefaults()
        {
            // No key fields, no document, and host lookup settings that may not load: the rest is still read.
            var contents = "<CardSource><Name>Lobby</Name><HostLookupSettings><Name>Host</Name></HostLookupSettings><EnableHostLookup>True</EnableHostLookup></CardSource>";

            // No Document blob is given, so the database settings have nothing to read.
            var settings = new CardSourceSettings(new Models.CardSource { Id = 12, Contents = Blob(contents) });

            Assert.Equal(12, settings.Id);
            Assert.Equal("Lobby", settings.Name);
            // EnableHostLookup is still read although the HostLookupSettings block holds only a
            // name.
            Assert.True(settings.EnableHostLookup);
            Assert.Null(settings.PgKeyFields.BarcodeField);
            // Without a Document, the connection info stays null rather than being built empty.
            Assert.Null(settings.CustomerDatabaseSettings.DatabaseConnectionInfo);
            Assert.Empty(settings.ColumnAttributesList);
        }

        [Fact]
        public void SignInOptionsKeepTheirValuesAsXml()
        {
            var options = new VbOptionsPgSignIn { PrintBadge = false, SkipRecordScreenForRepeatVisitor = true, DeactivateBadgeOnSignOut = true };
            var copy = new VbOptionsPgSignIn();
            // WriteObject's XML is read back into a fresh instance, which starts with its own
            // defaults.
            copy.ReadObject(options.WriteObject());
            // ActivateBadge was never set and stays false; PrintBadge keeps the false it was given
            // rather than its default.
            Assert.Equal(new[] { false, false, true, true }, new[] { copy.PrintBadge, copy.ActivateBadge, copy.SkipRecordScreenForRepeatVisitor, copy.DeactivateBadgeOnSignOut });

            // VB6 writes True as -1; a missing PrintBadge keeps its default, true.
            var vb6 = new VbOptionsPgSignIn();
            // -1 reads as true, and PrintBadge, absent here, stays true.
            vb6.ReadObject("<OptionsPgSignIn><ActivateBadge>-1</ActivateBadge></OptionsPgSignIn>");
            Assert.True(vb6.PrintBadge && vb6.ActivateBadge);
        }
    }
}
