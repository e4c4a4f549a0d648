/*
 * Writes and reads customer records through CustomerDataManager, set up by CardSourceSettings on a
 * throwaway table in a SQLite file or in MySQL. Engine chooses the connection, and CreateTable and
 * DropTable manage the table with plain SQL. CardSource maps CardId as the table's key and barcode
 * field, FirstName as a lookup field and Company as a report field. Each instance has its own file
 * and table name, so runs do not collide, and the SQLite file is deleted in Dispose even when a
 * test leaves its table in place. The MySQL case needs a reachable server, configured through the
 * DALLADEX_MYSQL_ environment variables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Dalladex.CardSource;
using Dalladex.CustomerData;
using Dalladex.CustomerData.Exceptions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.VeldaVio;
using Xunit;

namespace Dalladex.Tests.CustomerData
{
    public class CustomerDataJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own file.
        /// </summary>
        private readonly string _sqliteFile = Path.Combine(Path.GetTempPath(), "dalladex-012-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// Eight hex digits of a new GUID keep tables apart when several runs share one MySQL
        /// database.
        /// </summary>
        private readonly string _table = "cust_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            File.Delete(_sqliteFile);
        }

        private DatabaseConnectionInfo Engine(string engine)
        {
            DatabaseConnectionInfo info;
            // Only "mysql" selects MySQL. Any other name falls through to SQLite.
            if (engine == "mysql")
            {
                info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
                // Each setting comes from its environment variable when set, and otherwise from
                // the local default.
                info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
                info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
                info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
                info.Password = Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
                return info;
            }
            info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.Sqlite);
            info.DataSource = _sqliteFile;
            return info;
        }

        private static string Setting(string name, string defaultValue)
        {
            // The ?? operator replaces only null, so a variable set to an empty string is used as
            // empty.
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>The customer table, with CardId as the card source's record key (a real primary key or not).</summary>
        private void CreateTable(DatabaseConnectionInfo info, bool primaryKey = true)
        {
            // Without a primary key, CardId can repeat, which the duplicate-key test relies on.
            Execute(info, "CREATE TABLE " + _table + " (CardId VARCHAR(20)" + (primaryKey ? " PRIMARY KEY" : "") +
                          ", FirstName VARCHAR(50), Company VARCHAR(50), Visits INT)");
        }

        private void DropTable(DatabaseConnectionInfo info)
        {
            Execute(info, "DROP TABLE " + _table);
        }

        private static void Execute(DatabaseConnectionInfo info, string sql)
        {
            // Each statement opens and disposes its own connection with no transaction, so it
            // takes effect at once.
            using (var connection = info.CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private CardSourceSettings CardSource(DatabaseConnectionInfo info)
        {
            var cardSource = new CardSourceSettings();
            cardSource.CustomerDatabaseSettings.DatabaseConnectionInfo = info;
            cardSource.CustomerDatabaseSettings.TableInfo.TableName = _table;
            // This is the record key that updates and deletes by CardId go through.
            cardSource.CustomerDatabaseSettings.TableInfo.PrimaryKey = "CardId";
            cardSource.PgKeyFields.BarcodeField = "CardId";
            // Index 0 fills the first of the lookup and report field slots.
            cardSource.PgKeyFields.LookupField[0] = "FirstName";
            cardSource.PgKeyFields.ReportField[0] = "Company";
            return cardSource;
        }

        private static Dictionary<string, object> Record(string cardId, string firstName, string company)
        {
            return new Dictionary<string, object> { { "CardId", cardId }, { "FirstName", firstName }, { "Company", company } };
        }

        private static List<FilterCriteria> ById(string cardId)
        {
            return new List<FilterCriteria> { new FilterCriteria("CardId", DalladexCompareMethod.Equal, cardId) };
        }

        private static string Names(TableRows rows)
        {
            // Rows are sorted as strings so engine order does not matter; "17=..." sorts before
            // "7=...".
            return string.Join(",", rows.AllRows.Cast<DataRow>().Select(row => row["CardId"] + "=" + row["FirstName"] + "/" + row["Company"]).OrderBy(s => s));
        }

        [Theory]
        [InlineData("mysql")]
        [InlineData("sqlite")]
        public void CardSourceCustomerRecordsAreWrittenAndReadBack(string engine)
        {
            var info = Engine(engine);
            CreateTable(info);
            try
            {
                var manager = CustomerDataManager.Create(CardSource(info));
                string identity = null;
                // The identity value is passed by ref but not checked.
                Assert.True(manager.InsertCustomerRecord(Record("7", "Ada", "Navy"), ref identity));
                Assert.True(manager.InsertCustomerRecord(Record("17", "Grace", "Navy"), ref identity));
                // The record's CardId picks which row the update changes.
                Assert.True(manager.UpdateCustomerRecord(Record("7", "Ada", "Analytical")));

                // The card source's key, lookup and report fields are read; Visits is not one of them.
                var rows = manager.GetCustomerRecords(new List<FilterCriteria>(), false, true);
                Assert.Equal("17=Grace/Navy,7=Ada/Analytical", Names(rows));
                Assert.False(rows.Table.Columns.Contains("Visits"));
                // The overload that takes a DataRow reads that row's record again, and here it
                // finds Grace for key 17.
                Assert.Equal("Grace", manager.GetCustomerRecords(rows.AllRows.Cast<DataRow>().Single(row => (string)row["CardId"] == "17")).CurrentRow["FirstName"]);

                // The mobile import's path: its own connection and transaction, committed.
                using (manager.CreateConnection())
                {
                    var record = manager.GetCustomerRecords(ById("17"), true, true);
                    Assert.True(manager.UpdateCustomerRecords(record, new[] { new KeyValuePair<string, object>("Visits", 3) }));
                    manager.Transaction.Commit();
                }

                Assert.True(manager.DeleteCustomerRecord(ById("7")));
                // A new manager reads through its own connection, so Visits 3 shows the committed
                // update reached the table.
                rows = CustomerDataManager.Create(CardSource(info)).GetCustomerRecords(ById("17"), true, true);
                Assert.Equal(3, Convert.ToInt32(rows.CurrentRow["Visits"]));
                // After the delete only 17 is left, and the call without arguments returns every
                // record.
                Assert.Equal(new[] { "17" }, manager.GetCustomerRecords().AllRows.Cast<DataRow>().Select(row => row["CardId"]));
            }
            finally
            {
                DropTable(info);
            }
        }

        [Fact]
        public void MissingRecordsAndColumnsChangeNothingAndKeysMatchWhole()
        {
            // The table is not dropped here. It goes away with the SQLite file.
            var info = Engine("sqlite");
            CreateTable(info);
            var manager = CustomerDataManager.Create(CardSource(info));
            string identity = null;
            manager.InsertCustomerRecord(Record("7", "Ada", "Navy"), ref identity);
            manager.InsertCustomerRecord(Record("17", "Grace", "Navy"), ref identity);

            // A key matches its own record only, not every key that contains it ("17").
            Assert.True(manager.UpdateCustomerRecord(new Dictionary<string, object> { { "Company", "Analytical" } }, "7"));
            // Looking up by the row of key 7 finds exactly one record, so 17 is not taken as a
            // match.
            Assert.Equal(1, manager.GetCustomerRecords(manager.GetCustomerRecords(ById("7"), true, true).CurrentRow).Count);

            // A record that doesn't exist is neither read, changed nor deleted.
            Assert.Equal(0, manager.GetCustomerRecords(ById("99"), true, true).Count);
            // Key 99 matches no row, so the update reports false.
            Assert.False(manager.UpdateCustomerRecord(new Dictionary<string, object> { { "Company", "Other" } }, "99"));
            Assert.False(manager.DeleteCustomerRecord(ById("99")));

            // A column the table lacks: the write is refused, a read leaves it out.
            Assert.False(manager.UpdateCustomerRecord(new Dictionary<string, object> { { "NoSuchColumn", "x" } }, "7"));
            // The refused insert leaves no row 8, as the listing below shows.
            Assert.False(manager.InsertCustomerRecord(new Dictionary<string, object> { { "CardId", "8" }, { "NoSuchColumn", "x" } }, ref identity));
            // The column list names NoSuchColumn, yet the read still succeeds without it.
            var rows = manager.GetCustomerRecords(new List<FilterCriteria>(), new List<string> { "CardId", "FirstName", "Company", "NoSuchColumn" }, true);
            // Grace keeps Navy, because the earlier update by key 7 changed only Ada's company.
            Assert.Equal("17=Grace/Navy,7=Ada/Analytical", Names(rows));
        }

        [Fact]
        public void ARecordWithoutACardSourceIsWrittenWithANullCardSource()
        {
            // A hand-built table with the columns WriteToDataRow fills, so no database is needed.
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("CardSourceId", typeof(int));
            table.Columns.Add("CardHolderId", typeof(string));
            // One DisplayField column per display column, numbered from 1.
            for (int i = 1; i <= CustomerRecords.NumDisplayColumns; i++)
                table.Columns.Add("DisplayField" + i, typeof(string));
            table.Columns.Add("Photo", typeof(byte[]));
            var row = table.NewRow();

            // No card source is set on the record, so CardSourceId is written as DBNull.
            Assert.True(new CustomerRecordsTable { CardHolderId = "7" }.WriteToDataRow(row));
            Assert.Equal(DBNull.Value, row["CardSourceId"]);
            Assert.Equal("7", row["CardHolderId"]);
        }

        [Fact]
        public void RecordKeysThatAreNotUniqueAreReported()
        {
            var info = Engine("sqlite");
            CreateTable(info, false);
            // Two rows share key 7, which is allowed only because the table has no primary key.
            Execute(info, "INSERT INTO " + _table + " (CardId, FirstName) VALUES ('7', 'Ada'), ('7', 'Grace')");
            var manager = CustomerDataManager.Create(CardSource(info));
            // The read throws instead of picking one of the two rows.
            Assert.Throws<RecordLookupFieldValuesNotUniqueException>(() => manager.GetCustomerRecords(new List<FilterCriteria>(), true, true));
        }

        [Fact]
        public void CardSourceWithoutItsOwnDatabaseUsesTheServersGroupTables()
        {
            var server = Engine("sqlite");
            // Marks the SQLite connection as the server's.
            server.IsVeldaVio = true;
            CreateTable(server);
            var veldaVio = VeldaVioDataManager.Instance();
            var previous = veldaVio.ConnectionInfo;
            // The shared server connection is swapped in for the test and restored in finally.
            veldaVio.ConnectionInfo = server;
            try
            {
                // New card source settings point at the server.
                var cardSource = CardSource(server);
                // The connection info of fresh default settings replaces the table's own, and it
                // is a server one, as the next line checks.
                cardSource.CustomerDatabaseSettings.DatabaseConnectionInfo = new CardSourceSettings().CustomerDatabaseSettings.DatabaseConnectionInfo;
                Assert.True(cardSource.CustomerDatabaseSettings.DatabaseConnectionInfo.IsVeldaVio);
                string identity = null;
                // The insert reaches the server's file, where the direct read below finds it.
                Assert.True(CustomerDataManager.Create(cardSource).InsertCustomerRecord(Record("5", "Alan", "Bletchley"), ref identity));

                var groupTables = CustomerDataManager.GetVeldaVioGroupTablesConnectionInfo();
                // The group tables connection carries its own database name, while the server's
                // DatabaseName is still null afterwards.
                Assert.Equal(DalladexDatabaseFactory.VeldaVioGroupTablesDatabaseName, groupTables.DatabaseName);
                Assert.Null(veldaVio.ConnectionInfo.DatabaseName);
                // Reads the table directly through TableSource, bypassing the manager.
                var rows = new TableRows(new TableSource(server.CreateDatabase(), _table, "CardId", server.DatabaseType));
                rows.Read();
                Assert.Equal("Alan", rows.CurrentRow["FirstName"]);
            }
            finally
            {
                veldaVio.ConnectionInfo = previous;
            }
        }
    }
}
