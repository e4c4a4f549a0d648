/*
 * Runs DbTransferServices between two SQLite files in a folder made for each test instance. The
 * constructor fills the source with two tables, and gives the destination a differently named
 * table and columns plus one stale Companies row. LoadInfo writes a mapping to disk and loads it
 * into a DataTransferInfo, and Read queries only the destination. The tests cover a full copy, a
 * skipped record, a missing source table, mappings without destination names and a cancel before
 * the start.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Dalladex.Database.DataTransfer;
using Xunit;

namespace Dalladex.Tests.DatabaseDataTransfer
{
    /// <summary>
    /// The transfer's own settings (provider invariant names, connection strings, mapping file) point both ends at
    /// SQLite files; the mapping names no identity columns, so no SQL Server IDENTITY_INSERT is sent.
    /// </summary>
    public class DbTransferServicesTests : IDisposable
    {
        private const string Provider = "System.Data.SQLite";
        /// <summary>
        /// Companies has an empty destination name and is still copied into Companies. Visitors
        /// goes to Guests with renamed columns, and because Note is not mapped it is not copied.
        /// </summary>
        private const string Mapping =
            "<transferMapping>" +
            "<table sourceName=\"Companies\" destinationName=\"\" />" +
            "<table sourceName=\"Visitors\" destinationName=\"Guests\">" +
            "<column sourceName=\"Id\" destinationName=\"GuestId\" />" +
            "<column sourceName=\"FirstName\" destinationName=\"GivenName\" />" +
            "<column sourceName=\"Photo\" destinationName=\"Photo\" />" +
            "</table></transferMapping>";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dbtransfer_" + Guid.NewGuid().ToString("N"));

        public DbTransferServicesTests()
        {
            Directory.CreateDirectory(_folder);
            Execute("source", "CREATE TABLE Companies (Id INTEGER PRIMARY KEY, Name TEXT, Town TEXT);" +
                              "CREATE TABLE Visitors (Id INTEGER PRIMARY KEY, FirstName TEXT, Photo BLOB, Note TEXT);" +
                              "INSERT INTO Companies VALUES (1, 'Acme', 'Leeds'), (2, 'Globex', NULL);" +
                              "INSERT INTO Visitors VALUES (7, 'Ada', X'0102', 'x'), (9, 'Alan', NULL, 'y');");
            // Guests.Photo is NOT NULL although one source photo is NULL. The stale row with Id 5
            // shows whether the destination was emptied.
            Execute("destination", "CREATE TABLE Companies (Id INTEGER PRIMARY KEY, Name TEXT, Town TEXT);" +
                                   "CREATE TABLE Guests (GuestId INTEGER PRIMARY KEY, GivenName TEXT, Photo BLOB NOT NULL);" +
                                   "INSERT INTO Companies VALUES (5, 'Old', 'Stale');");
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the files open, so the pools are cleared first to
            // let the recursive delete remove them.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void TransferDataCopiesEveryMappedTableIntoTheEmptiedDestination()
        {
            DataTransferInfo info = LoadInfo(Mapping);

            Assert.True(DbTransferServices.Reset().TransferData(info));

            // The stale row is gone. A NULL Town joins as an empty field, because DBNull becomes
            // an empty string.
            Assert.Equal(new[] { "1|Acme|Leeds", "2|Globex|" }, Read("SELECT Id, Name, Town FROM Companies ORDER BY Id"));
            // length(Photo) is 2 for the two-byte X'0102' and 0 for the row whose source photo was
            // NULL, so that row was written as an empty value despite NOT NULL.
            Assert.Equal(new[] { "7|Ada|2", "9|Alan|0" }, Read("SELECT GuestId, GivenName, length(Photo) FROM Guests ORDER BY GuestId"));
        }

        [Fact]
        public void SkippedRecordFailsTheRowCountAndMissingTableOrConnectionFailsTheTransfer()
        {
            DbTransferServices services = DbTransferServices.Reset();
            var counts = new List<string>();
            // Cancelling the Visitors record at CurrentIndex 2 skips the second of its two rows,
            // which shows the index counts from 1.
            services.BeforeCurrentRecordEvent += (s, e) => e.Cancel = e.DataTransferInfo.CurrentSourceTableName == "Visitors" && e.CurrentIndex == 2;
            services.ValidationErrorEvent += (s, e) => counts.Add(e.DataTransferInfo.CurrentDestinationTableName + e.MaxSourceIndex + e.MaxDestinationIndex);
            Assert.False(services.TransferData(LoadInfo(Mapping)));
            // The one validation error reads Guests, source index 2 and destination index 1: two
            // rows read, one written.
            Assert.Equal(new[] { "Guests21" }, counts);

            // Pointing the Companies mapping at a source table named Firms, which does not exist,
            // makes the transfer fail.
            Assert.False(DbTransferServices.Reset().TransferData(LoadInfo(Mapping.Replace("\"Companies\" destinationName=\"\"", "\"Firms\" destinationName=\"Companies\""))));
            // The previous transfer had filled Companies and it is now empty, so it was cleared
            // even though nothing could be read.
            Assert.Empty(Read("SELECT * FROM Companies"));

            Assert.True(services.IsValidConnectionString(Provider, ConnectionString("source")));
            // A database path inside a folder that does not exist is refused, and so is an empty
            // string.
            Assert.False(services.IsValidConnectionString(Provider, "Data Source=" + Path.Combine(_folder, "none", "x.db")));
            Assert.False(services.IsValidConnectionString(Provider, string.Empty));
        }

        [Fact]
        public void MappingWithoutDestinationNamesCopiesIntoTheSourceNamedTableAndColumns()
        {
            DataTransferInfo info = LoadInfo("<transferMapping><table sourceName=\"Companies\">" +
                                             "<column sourceName=\"Id\" /><column sourceName=\"Name\" /></table></transferMapping>");

            Assert.True(DbTransferServices.Reset().TransferData(info));

            // Only Id and Name were mapped, so Town is empty in both copied rows, and the stale
            // row is gone.
            Assert.Equal(new[] { "1|Acme|", "2|Globex|" }, Read("SELECT Id, Name, Town FROM Companies ORDER BY Id"));
        }

        [Fact]
        public void CancelWithNoCancelHandlerStopsBeforeAnyDestinationTableIsEmptied()
        {
            DbTransferServices services = DbTransferServices.Reset();
            // The cancel is requested before TransferData runs, with no handler attached to any
            // event.
            services.CancelTransfer();

            Assert.False(services.TransferData(LoadInfo(Mapping)));

            Assert.Equal(new[] { "5|Old|Stale" }, Read("SELECT Id, Name, Town FROM Companies"));
        }

        private DataTransferInfo LoadInfo(string mapping)
        {
            // Each call writes to the same file name, overwriting the previous mapping.
            string mappingFile = Path.Combine(_folder, "TransferMapping.xml");
            File.WriteAllText(mappingFile, mapping);
            var info = new DataTransferInfo
            {
                SourceProviderName = Provider,
                SourceConnectionString = ConnectionString("source"),
                DestinationProviderName = Provider,
                DestinationConnectionString = ConnectionString("destination")
            };
            // LoadTransferMapping fills info.DataMappingInfo from the file, so the file has to be
            // written before this call.
            DbTransferServices.LoadTransferMapping(mappingFile, info.DataMappingInfo);
            return info;
        }

        private string ConnectionString(string name)
        {
            return "Data Source=" + Path.Combine(_folder, name + ".db");
        }

        private void Execute(string database, string sql)
        {
            using (var connection = new SQLiteConnection(ConnectionString(database)))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private List<string> Read(string sql)
        {
            var rows = new List<string>();
            using (var connection = new SQLiteConnection(ConnectionString("destination")))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each row's values are joined with '|', so the stale row reads
                        // 5|Old|Stale.
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(string.Join("|", values));
                    }
                }
            }
            return rows;
        }
    }
}
