/*
 * Tests how the local application data manager reads and writes its SQLite data file in a
 * temporary program folder. ProgramFolder makes a unique folder and copies the shipped data files
 * into its Application Data subfolder unless told not to. It then points AppFolderPaths at the
 * folder, and on Dispose it resets the manager singleton, clears the DataDirectory value and
 * deletes the folder. Each test creates the ProgramFolder first and only then calls Reset, so the
 * manager works on the new folder. The collection attribute keeps these tests apart from other
 * tests that share the program folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.LocalApplicationData;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.LocalApplicationData
{
    /// <summary>
    /// A program folder whose "Application Data" holds the data files that ship with part 091.
    /// </summary>
    public sealed class ProgramFolder : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the folders of successive tests apart. This folder
        /// stands for the executable's folder.
        /// </summary>
        private readonly string _exeFolder = Path.Combine(Path.GetTempPath(), "DalladexLocalData" + Guid.NewGuid().ToString("N"));

        public ProgramFolder(bool withFiles = true)
        {
            var dataFolder = Path.Combine(_exeFolder, "Application Data");
            Directory.CreateDirectory(dataFolder);
            if (withFiles)
            {
                // The source files are in the Application Data folder under the test's base
                // directory.
                foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Application Data")))
                {
                    File.Copy(file, Path.Combine(dataFolder, Path.GetFileName(file)));
                }
            }
            // Runs after the copy, so the paths the program computes point at files that are
            // already there.
            AppFolderPaths.InitializeFolderPaths(_exeFolder);
        }

        /// <summary>
        /// Writes a row of the local data file as the VB6 program left it.
        /// </summary>
        public void AddRegistryRow(string key, string value, byte[] binaryValue)
        {
            // Inserts into the data file through its own connection rather than through the
            // manager, and Insert must report exactly one row.
            var dataFile = Path.Combine(_exeFolder, "Application Data", "dalladexLocalApplicationData.dat");
            var database = new SqliteConnectionInfo { DataSource = dataFile }.CreateDatabase();
            Assert.Equal(1, new LocalApplicationDataRegistryTable { Key = key, Value = value, BinaryValue = binaryValue }.Insert(database));
        }

        public void Dispose()
        {
            // Reset drops the singleton's loaded state, and the DataDirectory value is cleared
            // with it.
            LocalApplicationDataManager.Reset();
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
            // The recursive delete removes the copied files together with any rows written to the
            // data file.
            Directory.Delete(_exeFolder, true);
        }
    }

    [Collection("Program data folder")]
    public class LocalApplicationDataTests
    {
        [Fact]
        public void LoadReadsTheCompanyAddressAndTheWorkstationOptionsOfTheLocalDataFile()
        {
            using (var folder = new ProgramFolder())
            {
                // CompanyAddress is stored as XML text. WorkstationProperties is stored in the
                // binary column as a blob, with a null Value.
                folder.AddRegistryRow("CompanyAddress", "<Address><DatabaseType>1</DatabaseType><Location>BADGESERVER</Location><Login>badges</Login></Address>", null);
                folder.AddRegistryRow("WorkstationProperties", null,
                    (@"<Workstation><LocationID>4</LocationID><CurrentCardsourceId>7</CurrentCardsourceId><WorkingDirectory>C:\Badges</WorkingDirectory>" +
                    "<OptionsShowDialogs>-1</OptionsShowDialogs><DefaultImageAttributes>Color</DefaultImageAttributes><WorkstationProfile>Lobby</WorkstationProfile>" +
                    "<SavedRecipients>desk@example.com</SavedRecipients><CardSourcePrinterSettingsList>PDF</CardSourcePrinterSettingsList><AltDesignPrinterSettingsList>Zebra</AltDesignPrinterSettingsList></Workstation>").StringToDalladexBlob());

                // Reset returns a new manager that hasn't read the file yet, and Load then reads
                // it.
                var manager = LocalApplicationDataManager.Reset();
                Assert.True(manager.Load());
                var server = manager.GetVeldaVioConnectionInfo();
                Assert.Equal(DatabaseType.VeldaVio, server.DatabaseType);
                // The data source is the stored Location with \DALLADEX appended, and the database
                // name doesn't come from the row.
                Assert.Equal(@"BADGESERVER\DALLADEX", server.DataSource);
                Assert.Equal("Dalladex", server.DatabaseName);
                Assert.Equal("badges", server.UserId);
                var options = manager.GetWorkstationOptions();
                Assert.Equal(4, options.LocationId);
                Assert.Equal(7, options.CurrentCardsourceId);
                Assert.Equal(@"C:\Badges", options.WorkingDirectory);
                // The six string options are compared as one array, so a failure shows all six
                // values.
                Assert.Equal(new[] { "-1", "Color", "Lobby", "desk@example.com", "PDF", "Zebra" }, new[] { options.OptionsShowDialogs, options.DefaultImageAttributes,
                    options.WorkstationProfile, options.SavedRecipients, options.CardSourcePrinterSettingsList, options.AltDesignPrinterSettingsList });
            }
        }

        [Fact]
        public void TheLastUserAndTheDesktopProductAreRememberedForTheNextStart()
        {
            using (new ProgramFolder())
            {
                var workstation = WorkstationDataManager.Reset();
                Assert.Null(workstation.LastUserName);
                workstation.SaveLastUsedUserName("jdoe");
                workstation.SaveDesktopProduct(Product.LobbyTrack);
                // The second user name replaces the first. The Reset below reads the values back
                // from the file, so they were written, not only cached.
                workstation.SaveLastUsedUserName("asmith");

                workstation = WorkstationDataManager.Reset();
                Assert.Equal("asmith", workstation.LastUserName);
                Assert.Equal(Product.LobbyTrack, workstation.SelectedDesktopProduct);
                // The product is stored as the text '2'.
                Assert.Equal("2", workstation.GetWorkstationRegistryObject("selectedDesktopProduct"));
                // The two-argument form returns its default when the key is absent.
                Assert.Equal("none", workstation.GetWorkstationRegistryObject("DisableProductFlag", "none"));
            }
        }

        [Fact]
        public void WithoutTheLocalDataFileLoadFailsAndTheServerIsTheSampleCompanyFile()
        {
            using (new ProgramFolder(false))
            {
                var manager = LocalApplicationDataManager.Reset();
                // Without the data file, Load returns false and IsLoaded stays false. The
                // connection falls back to the sample company file, whose type is JltFile but
                // which still counts as VeldaVio.
                Assert.False(manager.Load());
                Assert.False(manager.IsLoaded());
                var server = manager.GetVeldaVioConnectionInfo();
                Assert.Equal(DatabaseType.JltFile, server.DatabaseType);
                Assert.True(server.IsVeldaVio);
                Assert.Equal(AppFolderPaths.GetSampleCompanyFilePath(), server.DataSource);
            }
        }

        [Fact]
        public void AMissingKeyReadsAsItsDefaultAndAWrittenKeyIsReplacedAndDeleted()
        {
            using (new ProgramFolder())
            {
                var manager = LocalApplicationDataManager.Reset();
                Assert.True(manager.Load());
                // A missing key reads as empty text, and each typed getter falls back to its own
                // default: -1, 100, 1000, false and DateTime.MinValue.
                Assert.Equal(string.Empty, manager.GetValueFromRegistryTable("LightClientTask"));
                Assert.Equal(-1, manager.GetLightClientTask());
                Assert.Equal(100, manager.GetResultPageSize());
                Assert.Equal(1000, manager.GetActionDelayTime());
                Assert.False(manager.GetSkipDetail());
                Assert.Equal(DateTime.MinValue, manager.GetFirstLoadDate());
                Assert.Empty(manager.GetWorkstationOptions().WorkingDirectory ?? string.Empty);

                manager.WriteValueToRegistryTable("resultPageSize", "25");
                // A second write to the same key replaces the first, so the page size reads 50,
                // not 25.
                manager.WriteValueToRegistryTable("resultPageSize", "50");
                Assert.Equal(50, manager.GetResultPageSize());
                // DeleleValueFromRegistryTable removes the row, after which
                // IsKeyPresentInRegistryTable is false.
                manager.DeleleValueFromRegistryTable("resultPageSize");
                Assert.False(manager.IsKeyPresentInRegistryTable("resultPageSize"));

                // GetDbVersion gives the manager assembly's version and also stores it under
                // DbVersion.
                var version = manager.GetDbVersion();
                Assert.Equal(typeof(LocalApplicationDataManager).Assembly.GetName().Version.ToString(), version);
                Assert.Equal(version, manager.GetValueFromRegistryTable("DbVersion"));
            }
        }

        [Fact]
        public void DatesAreStoredAndReadBackInADayFirstCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // A German culture makes dates day-first. The old culture is restored in finally, so
            // later tests on this thread keep theirs.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (new ProgramFolder())
                {
                    var manager = LocalApplicationDataManager.Reset();
                    Assert.True(manager.Load());
                    var firstRun = manager.GetLastExecutionDateTime();
                    // Load records the execution time, and two reads in a row both return that
                    // stored value, which lies between the first read minus two seconds and the
                    // first read.
                    Assert.InRange(manager.GetLastExecutionDateTime(), firstRun.AddSeconds(-2), firstRun);

                    // The day number is above 12, so the text only parses when it is read
                    // day-first.
                    manager.WriteValueToRegistryTable("AppFirstExecutionDate", "13.01.2026");
                    Assert.Equal(new DateTime(2026, 1, 13), manager.GetFirstLoadDate());
                    // Text that doesn't parse gives DateTime.MinValue instead of an exception.
                    manager.WriteValueToRegistryTable("AppLastExecutionDateTime", "not a date");
                    Assert.Equal(DateTime.MinValue, manager.GetLastExecutionDateTime());
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
