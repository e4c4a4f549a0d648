/*
 * Tests the migration tool's controller and toggle view. The first test puts a server's connection
 * info on the VeldaVioDataManager singleton and builds a DbTransferController and a ToggleView
 * inside a shown form. It then reads the providers and connection strings the controller derives,
 * together with the enable flags the view raises. The second test builds a SQLite source and a
 * MariaDB destination whose tables are named from a random key, and points the program folders at
 * a temporary tree holding TransferMapping.xml. It then runs TransferData while a WinForms timer
 * reads and closes the status window. The singleton, the workstation data and DataDirectory are
 * shared process state, so each is put back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.RaldaVia.Controllers;
using Dalladex.Database.RaldaVia.Views;
using Dalladex.Desktop.Common.Views;
using Dalladex.LocalApplicationData;
using Dalladex.Tests.LocalApplicationData;
using Dalladex.VeldaVio;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.DatabaseRaldaVia
{
    /// <summary>
    /// The migration tool's rules: the source and destination strings it builds from the installed server's settings,
    /// and the transfer it runs in its status window, on SQLite (source) and MariaDB (destination).
    /// </summary>
    [Collection("Program data folder")]
    public class RaldaViaTests
    {
        /// <summary>
        /// Only an unset variable, which gives null, falls back to the default.
        /// </summary>
        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>
        /// Internal, so other classes in this test assembly can build connection infos the same
        /// way. The factory picks the info type, and only DataSource is set on it.
        /// </summary>
        internal static DatabaseConnectionInfo Server(DatabaseType type, string dataSource)
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(type);
            info.DataSource = dataSource;
            return info;
        }

        /// <summary>
        /// The search covers all descendants (the true argument). Single throws when no control, or
        /// more than one, has the name, so a renamed or duplicated control fails the test here.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void TheInternalServerIsTheJetSourceAndTheServerTypedInIsTheSqlServerDestinationOtherServersAreNotMoved()
        {
            // Saved before anything changes and restored in finally, so later tests see the server
            // they had.
            var previousServer = VeldaVioDataManager.Instance().ConnectionInfo;
            using (new ProgramFolder())
            using (var form = new Form())
            {
                WorkstationDataManager.Reset().SaveDesktopProduct(Product.LobbyTrack);
                try
                {
                    VeldaVioDataManager.Instance().ConnectionInfo = Server(DatabaseType.MsAccess, "/data/Dalladex Server.mdb");
                    var controller = new DbTransferController();
                    var view = new ToggleView { TransferController = controller };
                    var enabled = new List<bool>();
                    // Every enable flag the view raises is recorded. Only the last one is checked,
                    // so each assert reads the state after the latest change and does not depend
                    // on how many events fired.
                    view.EnableTransferButtonEvent += enable => enabled.Add(enable);
                    form.Controls.Add(view);
                    form.Show();
                    view.Init();

                    // With an MS Access server, the Jet OLE DB source is built from its file path.
                    // The transfer stays disabled until a destination is given.
                    Assert.Equal("System.Data.OleDb", controller.SourceProviderName);
                    Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"/data/Dalladex Server.mdb\";Jet OLEDB:Database Password=<source-database-password>",
                                 controller.RawSourceConnectionString);
                    Assert.False(enabled.Last());

                    // Typing just a server name yields a full SQL Server destination with
                    // instance, catalog and user, and enables the transfer.
                    Find<VeldaVioConnectionView>(view, "VeldaVioConnectionView").ServerAddressComboBoxText = "db01";
                    Assert.Equal("System.Data.SqlClient", controller.DestinationProviderName);
                    Assert.Equal(@"Data Source=db01\Dalladex;Initial Catalog=Dalladex;User ID=sa;Password=<sa-password>", controller.RawDestinationConnectionString);
                    Assert.Equal(new[] { "db01", "sa", "<sa-password>" }, new[] { controller.DestinationServerName, controller.DestinationUserId, controller.DestinationPassword });
                    Assert.True(enabled.Last());

                    // A visitor server on another engine is not the internal server: nothing to move.
                    VeldaVioDataManager.Instance().ConnectionInfo = Server(DatabaseType.MySql, "127.0.0.1");
                    // A new controller and view pair is made for the MySQL server. Its events feed
                    // the same list, so enabled.Last now reflects this view.
                    var otherController = new DbTransferController();
                    var otherView = new ToggleView { TransferController = otherController };
                    otherView.EnableTransferButtonEvent += enable => enabled.Add(enable);
                    form.Controls.Add(otherView);
                    otherView.Init();
                    Find<VeldaVioConnectionView>(otherView, "VeldaVioConnectionView").ServerAddressComboBoxText = "db01";
                    // The product selector reports that the server is not the internal one, and
                    // the source string stays empty. So even with a destination typed, the
                    // transfer stays disabled.
                    Assert.Equal("Not configured for Internal Dalladex Server", Find<ProductSelectorView>(otherView, "ProductSelectorView").DatabaseText);
                    Assert.Equal(string.Empty, otherController.RawSourceConnectionString);
                    Assert.False(enabled.Last());
                }
                finally
                {
                    // Runs even when an assert fails, so the singleton and the workstation data
                    // don't carry over to other tests.
                    VeldaVioDataManager.Instance().ConnectionInfo = previousServer;
                    WorkstationDataManager.Reset();
                }
            }
        }

        [Fact]
        public void TheTransferEmptiesAndFillsTheMappedDestinationTablesAndLogsEachTableWithItsRecordCount()
        {
            // Eight characters of a GUID keep this run's folder and MariaDB table names apart from
            // other runs that share the database.
            var key = Guid.NewGuid().ToString("N").Substring(0, 8);
            var folder = Path.Combine(Path.GetTempPath(), "RaldaVia" + key);
            // The mapping sits under Common and the short version number, next to a Bin folder.
            // Bin is the path later given to InitializeFolderPaths.
            var commonFolder = Path.Combine(folder, "Common", global::SyneRa.Version.ShortNumber);
            Directory.CreateDirectory(commonFolder);
            Directory.CreateDirectory(Path.Combine(folder, "Bin", "Application Data"));
            // Each SQLite table maps to a keyed MariaDB table. The log lines checked below name
            // both sides in source/destination form.
            File.WriteAllText(Path.Combine(commonFolder, "TransferMapping.xml"),
                "<transferMapping><table sourceName=\"Badge\" destinationName=\"Badge" + key + "\" />" +
                "<table sourceName=\"Holder\" destinationName=\"Holder" + key + "\" /></transferMapping>");
            var source = "Data Source=" + Path.Combine(folder, "internal.sqlite");
            using (var connection = new SQLiteConnection(source))
            {
                connection.Open();
                // Two rows go in each source table. The destination Badge table already holds one
                // row (ID 5), so the final read proves it was emptied and not appended to.
                new SQLiteCommand("CREATE TABLE Badge (ID INTEGER PRIMARY KEY, Code TEXT); INSERT INTO Badge VALUES (1, 'A-1'), (2, 'A-2');" +
                                  "CREATE TABLE Holder (ID INTEGER PRIMARY KEY, Name TEXT); INSERT INTO Holder VALUES (7, 'Ada'), (8, 'Alan');", connection).ExecuteNonQuery();
            }
            var destination = "Server=" + Setting("DALLADEX_MYSQL_HOST", "127.0.0.1") + ";Database=" + Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test") +
                              ";User ID=" + Setting("DALLADEX_MYSQL_USER", "dalladex") + ";Password=" + Setting("DALLADEX_MYSQL_PASSWORD", "dalladex") + ";SslMode=None";
            // No DataSource is set; CustomConnectionString alone describes the destination.
            var mariaDb = Server(DatabaseType.MySql, null);
            mariaDb.CustomConnectionString = destination;
            var database = mariaDb.CreateDatabase();
            // Each batch opens and disposes its own connection. The same delegate creates the
            // tables here and drops them in finally.
            Action<string> execute = sql =>
            {
                using (var connection = database.CreateConnection())
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            };
            // Holder's destination starts empty, and Badge's holds one old row.
            execute("CREATE TABLE Badge" + key + " (ID BIGINT PRIMARY KEY, Code VARCHAR(20)); INSERT INTO Badge" + key + " VALUES (5, 'old');" +
                    "CREATE TABLE Holder" + key + " (ID BIGINT PRIMARY KEY, Name VARCHAR(20))");
            // Points the program folders at the temporary Bin folder. Finally resets the
            // AppDomain's DataDirectory entry.
            AppFolderPaths.InitializeFolderPaths(Path.Combine(folder, "Bin"));
            try
            {
                // Providers and raw strings are set directly, with no views involved, unlike the
                // first test.
                var controller = new DbTransferController
                {
                    SourceProviderName = "System.Data.SQLite", RawSourceConnectionString = source,
                    DestinationProviderName = "MySql.Data.MySqlClient", RawDestinationConnectionString = destination
                };
                var finished = false;
                var log = string.Empty;
                controller.TransferCompleteEvent += () => finished = true;
                // TransferData is called on this thread right after, so this tick reads the log
                // and closes the status window. It acts only once TransferCompleteEvent has fired
                // and the window is no longer processing.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var statusWindow = Application.OpenForms.OfType<StatusWindow>().FirstOrDefault();
                    if (!finished || statusWindow == null || statusWindow.IsProcessingInfo) return;
                    // Disposed first, so a later tick cannot read the log or close the window
                    // again.
                    timer.Dispose();
                    log = Find<TextBox>(statusWindow, "_logTextBox").Text;
                    statusWindow.Close();
                };
                timer.Start();
                controller.TransferData(null);

                Assert.True(controller.TransferSuccess);
                // Badge's line reports the two rows copied; Holder's line shows it was truncated
                // first.
                Assert.Contains("Transferring Table: Badge/Badge" + key + "...2 Records Processed.", log);
                Assert.Contains("Truncating Table: Holder/Holder" + key + "...Truncated.", log);
                using (var connection = database.CreateConnection())
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    // One row per table, each holding its values joined in ID order. The expected
                    // values show that the old Badge row is gone and that every source row
                    // arrived.
                    command.CommandText = "SELECT GROUP_CONCAT(Code ORDER BY ID) FROM Badge" + key + " UNION ALL SELECT GROUP_CONCAT(Name ORDER BY ID) FROM Holder" + key;
                    using (var reader = command.ExecuteReader())
                    {
                        var rows = new List<string>();
                        while (reader.Read()) rows.Add(reader.GetString(0));
                        Assert.Equal(new[] { "A-1,A-2", "Ada,Alan" }, rows);
                    }
                }
            }
            finally
            {
                // After DataDirectory is cleared, the keyed tables are dropped. ClearAllPools
                // releases pooled SQLite connections, so the folder holding internal.sqlite can be
                // deleted.
                AppDomain.CurrentDomain.SetData("DataDirectory", null);
                execute("DROP TABLE Badge" + key + "; DROP TABLE Holder" + key);
                SQLiteConnection.ClearAllPools();
                Directory.Delete(folder, true);
            }
        }
    }
}
