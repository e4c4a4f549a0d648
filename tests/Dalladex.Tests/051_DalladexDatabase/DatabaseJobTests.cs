/*
 * Integration tests for the database layer, run against SQLite and a MariaDB server. They cover
 * schema discovery, type mapping, row editing through TableRows and TableSource, object mapping,
 * filter text, connection-string parsing and XML round trips. Each test instance gets its own
 * temporary SQLite file and a random table name, so tests sharing one MariaDB database do not
 * collide. The MariaDB connection comes from environment variables, with local defaults. Tests
 * that create a MariaDB table drop it in a finally block; SQLite tables go away when Dispose
 * deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Linq;
using Dalladex.Database;
using Dalladex.Database.ColumnFormating;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.Database
{
    public class DatabaseJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so every test gets its own file path here.
        /// Dispose removes the file afterwards.
        /// </summary>
        private readonly string _sqliteFile = Path.Combine(Path.GetTempPath(), "dalladex-051-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// The eight-character suffix gives each test its own table name on the shared MariaDB
        /// database, so parallel or leftover runs don't clash.
        /// </summary>
        private readonly string _table = "Visitors" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            // Tests that only use MariaDB never create this file. File.Delete does not throw when
            // the file is missing, so Dispose works for them too.
            File.Delete(_sqliteFile);
        }

        /// <summary>MariaDB here, as .ci/run creates it.</summary>
        private static DatabaseConnectionInfo MariaDb(string password = null)
        {
            // Each setting is read from the environment first, so a CI host can point the tests at
            // another server without code changes.
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            // An explicit password overrides the configured one; the wrong-password test uses this
            // to force a login failure.
            info.Password = password ?? Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            return info;
        }

        private DatabaseConnectionInfo Engine(string engine)
        {
            // Any engine name other than "mysql" falls through to SQLite, backed by this
            // instance's temp file.
            if (engine == "mysql")
                return MariaDb();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.Sqlite);
            info.DataSource = _sqliteFile;
            return info;
        }

        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        private void CreateVisitorsTable(DatabaseConnectionInfo info)
        {
            // MySQL and SQLite spell the auto-increment keyword differently; any type that is not
            // MySql gets the SQLite spelling.
            var autoIncrement = info.DatabaseType == DatabaseType.MySql ? "INTEGER PRIMARY KEY AUTO_INCREMENT" : "INTEGER PRIMARY KEY AUTOINCREMENT";
            Execute(info, "CREATE TABLE " + _table + " (Id " + autoIncrement + ", FirstName VARCHAR(50), Company VARCHAR(50), Visits INT)");
        }

        private static void Execute(DatabaseConnectionInfo info, string sql)
        {
            // Every statement opens a new connection and closes it when the using block ends, so
            // no state carries over between helper calls.
            using (var connection = info.CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        [Theory]
        [InlineData("mysql")]
        [InlineData("sqlite")]
        public void SchemaListsTheTableItsColumnsAndPrimaryKey(string engine)
        {
            var info = Engine(engine);
            CreateVisitorsTable(info);
            try
            {
                // Table names are compared without case, because engines may report them in a
                // different case than they were created with.
                Assert.Contains(_table, DalladexDatabaseFactory.GetDalladexSchemaTables(info).Keys, StringComparer.OrdinalIgnoreCase);
                var columns = DalladexDatabaseFactory.GetDalladexSchemaColumns(info, _table);
                // The schema dictionary is keyed by lower-cased column names. Sorting the keys
                // makes the check independent of the dictionary's order.
                Assert.Equal(new[] { "company", "firstname", "id", "visits" }, columns.Keys.OrderBy(k => k));
                Assert.Equal(DbType.String, columns["firstname"].DbType);
                Assert.True(columns["visits"].DbType.IsNumericDataType());
                Assert.Equal("Id", DalladexDatabaseFactory.GetPrimaryKeyColumn(info, _table), StringComparer.OrdinalIgnoreCase);
            }
            finally
            {
                // Dropping in finally keeps the shared MariaDB database clean even when an
                // assertion above fails.
                Execute(info, "DROP TABLE " + _table);
            }
        }

        [Fact]
        public void IntegerColumnsGetTypesThatHoldTheirValues()
        {
            var info = MariaDb();
            Execute(info, "CREATE TABLE " + _table + " (Id INT PRIMARY KEY, Small SMALLINT, Medium MEDIUMINT)");
            try
            {
                var columns = DalladexDatabaseFactory.GetDalladexSchemaColumns(info, _table);
                // SMALLINT fits in Int16, and MEDIUMINT (24 bits) needs Int32. Both must map to a
                // type wide enough for their range.
                Assert.Equal(new[] { DbType.Int16, DbType.Int32 }, new[] { columns["small"].DbType, columns["medium"].DbType });
            }
            finally
            {
                Execute(info, "DROP TABLE " + _table);
            }
            // The SQLite half needs no drop, because the whole file is deleted in Dispose.
            info = Engine("sqlite");
            Execute(info, "CREATE TABLE " + _table + " (Id INTEGER PRIMARY KEY, Visits integer)");
            // A SQLite INTEGER can hold up to 8 bytes, so it must come back as Int64 rather than
            // Int32.
            Assert.Equal(DbType.Int64, DalladexDatabaseFactory.GetDalladexSchemaColumns(info, _table)["visits"].DbType);
        }

        [Fact]
        public void SqliteColumnsMadeForNumbersAndDatesSortAndReadBackAsSuch()
        {
            var info = Engine("sqlite");
            var database = info.CreateDatabase();
            // Column types come from ConvertDbTypeToSqliteDbType, so this checks that the chosen
            // affinities make SQLite store real numbers and dates rather than text.
            Execute(info, "CREATE TABLE " + _table + " (Count " + database.ConvertDbTypeToSqliteDbType(typeof(long)) + ", Amount " +
                database.ConvertDbTypeToSqliteDbType(typeof(double)) + ", Visited " + database.ConvertDbTypeToSqliteDbType(typeof(DateTime)) + ")");
            // Rows are inserted in descending order. If Count were stored as text, "10" would sort
            // before "9", and the first row read would hold 10 instead of 9.
            Execute(info, "INSERT INTO " + _table + " VALUES (10, 10.5, '2024-01-02 10:00:00'), (9, 9.5, '2024-01-01 09:00:00')");
            using (var connection = database.CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT Count, Amount, Visited FROM " + _table + " ORDER BY Count";
                var reader = command.ExecuteReader();
                Assert.True(reader.Read());
                // Reading back as long, double and DateTime shows the declared types also drive
                // how the provider converts values.
                Assert.Equal(new object[] { 9L, 9.5, new DateTime(2024, 1, 1, 9, 0, 0) }, new[] { reader[0], reader[1], reader[2] });
            }
        }

        [Theory]
        [InlineData("mysql")]
        [InlineData("sqlite")]
        public void TableRowsAddReadUpdateAndDeleteRows(string engine)
        {
            var info = Engine(engine);
            CreateVisitorsTable(info);
            try
            {
                // TableRows works on top of a TableSource that knows the table and its key column
                // "Id". The same TableSource type is used below for direct commands.
                var rows = new TableRows(new TableSource(info.CreateDatabase(), _table, "Id", info.DatabaseType));
                Assert.True(rows.Add(Row(1, "Ada", "Analytical", 1)));
                Assert.True(rows.Add(Row(2, "Grace", "Navy", 2)));
                // A row added without its key takes the one the database gives it, so it can be removed.
                Assert.True(rows.Add(new[] { new KeyValuePair<string, object>("FirstName", "Hedy") }));
                // The third add is the last row, so Count - 1 moves to it. Its Id of 3 follows the
                // two explicit keys 1 and 2.
                Assert.True(rows.MoveTo(rows.Count - 1));
                Assert.Equal(3, Convert.ToInt32(rows.GetColumnValue("id")));
                Assert.True(rows.Delete(false));

                var byCompany = new List<FilterCriteria> { new FilterCriteria("Company", DalladexCompareMethod.Equal, "Navy") };
                Assert.True(rows.Read(byCompany, true));
                Assert.Equal(1, rows.Count);
                Assert.Equal("Grace", rows.GetColumnValue("firstname"));
                // A StartsWith value of lower-case "a" still matches the capitalised first name,
                // so the comparison is case-insensitive on both engines.
                Assert.True(rows.Read(new List<FilterCriteria> { new FilterCriteria("FirstName", DalladexCompareMethod.StartsWith, "a") }, true));
                Assert.Equal("Ada", rows.AllRows.Cast<DataRow>().Single()["firstname"]);
                // EndsWith "a" matches only the first row; the second name ends in "e", and the
                // third row has been deleted.
                Assert.True(rows.Read(new List<FilterCriteria> { new FilterCriteria("FirstName", DalladexCompareMethod.EndsWith, "a") }, true));
                Assert.Equal("Ada", rows.AllRows.Cast<DataRow>().Single()["firstname"]);
                // The list starts with a criterion whose value is null. The result of exactly one
                // row shows the named criterion still selects its row.
                var noneThenGrace = new List<FilterCriteria> { new FilterCriteria("FirstName", DalladexCompareMethod.Equal, null), new FilterCriteria("FirstName", DalladexCompareMethod.Equal, "Grace") };
                Assert.True(rows.Read(noneThenGrace, true));
                Assert.Equal(1, rows.Count);
                var companies = new List<string>();
                var source = new TableSource(info.CreateDatabase(), _table, "Id", info.DatabaseType);
                // The same null-led criteria list drives the DISTINCT query and the UPDATE, so all
                // three builders handle it the same way.
                var distinct = source.CreateDistinctCommand("Company", new List<FilterCriteria> { new FilterCriteria("FirstName", DalladexCompareMethod.Equal, null), new FilterCriteria("FirstName", DalladexCompareMethod.Equal, "Grace") });
                // The callback receives each result row. Column 0 is the only selected column, the
                // company.
                source.ExecuteSelectCommand(distinct, (row, state) => companies.Add(row[0].ToString()), null);
                Assert.Equal(new[] { "Navy" }, companies);
                var update = source.CreateUpdateCommand(new[] { new KeyValuePair<string, object>("Visits", 3) }, new List<FilterCriteria> { new FilterCriteria("FirstName", DalladexCompareMethod.Equal, null), new FilterCriteria("FirstName", DalladexCompareMethod.Equal, "Grace") });
                // ExecuteNonQueryCommand returns the affected row count; one row matched.
                Assert.Equal(1, source.ExecuteNonQueryCommand(update));

                // Update applies to the current row, which is the one selected by the last Read.
                // It overwrites the 3 set by the direct command, as the check for 5 below shows.
                Assert.True(rows.Update(new[] { new KeyValuePair<string, object>("Visits", 5) }));
                Assert.True(rows.Read());
                Assert.Equal(2, rows.Count);
                // MoveTo is given a lower-case column name and still finds the row, so column
                // lookup ignores case.
                Assert.True(rows.MoveTo(new List<FilterCriteria> { new FilterCriteria("firstname", DalladexCompareMethod.EndsWith, "ace") }));
                Assert.True(rows.MoveTo(new List<FilterCriteria> { new FilterCriteria("firstname", DalladexCompareMethod.Equal, "Grace") }));
                Assert.Equal(5, Convert.ToInt32(rows.GetColumnValue("visits")));

                Assert.True(rows.Delete(false));
                Assert.True(rows.Read());
                // After both deletes, an unfiltered Read returns only the first inserted row.
                Assert.Equal("Ada", rows.AllRows.Cast<DataRow>().Single()["firstname"]);
            }
            finally
            {
                Execute(info, "DROP TABLE " + _table);
            }
        }

        private static KeyValuePair<string, object>[] Row(int id, string firstName, string company, int visits)
        {
            return new[]
            {
                new KeyValuePair<string, object>("Id", id),
                new KeyValuePair<string, object>("FirstName", firstName),
                new KeyValuePair<string, object>("Company", company),
                new KeyValuePair<string, object>("Visits", visits)
            };
        }

        /// <summary>A visitor row as the program's models map one: the key is the table's identity.</summary>
        private class Visitor : IMapsToTable
        {
            private readonly string _tableName;
            public Visitor(string tableName) { _tableName = tableName; }
            public int Id { get; set; }
            public string FirstName { get; set; }
            public bool ReadFromDataRow(DataRow dataRow)
            {
                Id = Convert.ToInt32(dataRow["Id"]);
                FirstName = dataRow["FirstName"].ToString();
                return true;
            }
            public bool WriteToDataRow(DataRow dataRow)
            {
                dataRow["Id"] = Id;
                dataRow["FirstName"] = FirstName;
                return true;
            }
            public string GetTableName() => _tableName;
            public string GetPrimaryColumnName() => "Id";
            public string GetIdentityColumnName() => "Id";
            /// <summary>
            /// Any name other than "Id" returns FirstName; the tests only ask for these two
            /// columns.
            /// </summary>
            public object GetColumnValue(string columnName) => columnName == "Id" ? (object)Id : FirstName;
        }

        [Fact]
        public void AnInsertInsideATransactionGivesTheObjectItsNewKey()
        {
            var info = Engine("sqlite");
            CreateVisitorsTable(info);
            // One row already exists, so the next identity value handed out is 2.
            Execute(info, "INSERT INTO " + _table + " (FirstName) VALUES ('Ada')");
            var database = info.CreateDatabase();
            var visitor = new Visitor(_table) { FirstName = "Grace" };
            var tableSource = visitor.CreateTableSource(database);
            // The new DataRow is built from the dataset schema the table source describes, so it
            // has the table's columns before the insert fills it.
            var newRow = visitor.CreateNewRow(visitor.CreateDataSet(tableSource).Tables[0]);
            using (var connection = database.CreateConnection())
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                using (var command = visitor.CreateInsertCommand(tableSource, newRow))
                {
                    // The command is created without a connection. It must be attached to the open
                    // connection and its transaction before Insert runs, or it would have nowhere
                    // to execute.
                    command.Connection = connection;
                    command.Transaction = transaction;
                    // Insert returns the number of inserted rows. It also writes the generated
                    // identity back into the object, which the check of Id == 2 confirms after
                    // commit.
                    Assert.Equal(1, visitor.Insert(tableSource, command, newRow));
                    transaction.Commit();
                }
            }
            Assert.Equal(2, visitor.Id);
        }

        [Fact]
        public void ADeleteWithAnEmptyColumnListRemovesOnlyTheObjectsRow()
        {
            var info = Engine("sqlite");
            CreateVisitorsTable(info);
            Execute(info, "INSERT INTO " + _table + " (FirstName) VALUES ('Ada'), ('Grace')");
            // The object's Id of 1 is the first of the two inserted rows. An empty column list
            // still limits the delete to that key, so the count is 1 and the second row survives.
            Assert.Equal(1, new Visitor(_table) { Id = 1 }.Delete(info.CreateDatabase(), null, null, new List<string>(), true));
            var rows = new TableRows(new TableSource(info.CreateDatabase(), _table, "Id", info.DatabaseType));
            Assert.True(rows.Read());
            Assert.Equal("Grace", rows.GetColumnValue("firstname"));
        }

        [Fact]
        public void GetColumnValueFetchesABinaryColumnLeftOutOfTheRead()
        {
            var info = Engine("sqlite");
            Execute(info, "CREATE TABLE " + _table + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, FirstName VARCHAR(50), Photo BLOB)");
            // X'0102' is a SQLite blob literal holding the two bytes 1 and 2.
            Execute(info, "INSERT INTO " + _table + " (FirstName, Photo) VALUES ('Ada', X'0102')");
            var rows = new TableRows(new TableSource(info.CreateDatabase(), _table, "Id", info.DatabaseType));
            Assert.True(rows.Read());
            // Per the test's name, the Read leaves the BLOB column out, and GetColumnValue queries
            // it separately when asked.
            Assert.Equal(new byte[] { 1, 2 }, rows.GetColumnValue("photo"));
        }

        [Fact]
        public void ConnectionStringCredentialsEndAtTheirSemicolon()
        {
            // The value stops at the next semicolon, so the following Database part is not
            // included.
            Assert.Equal("secret", DatabaseExtension.GetPassword("Server=db;Password=secret;Database=visitors"));
            // Pwd is accepted as a synonym for Password.
            Assert.Equal("ab", DatabaseExtension.GetPassword("Server=db;Pwd=ab;Database=visitors"));
            // A lower-case key with no trailing semicolon is read to the end of the string.
            Assert.Equal("secret", DatabaseExtension.GetPassword("Server=db;password=secret"));
            Assert.Equal("scott", DatabaseExtension.GetUser("Data Source=orcl;user id=scott;Password=tiger"));
        }

        [Fact]
        public void AnUpperCaseOracleOleDbProviderIsClassedOracle()
        {
            // The provider name is classed by content rather than exact case.
            Assert.Equal(ProviderType.Oracle, "Provider=MSDAORA.1;Data Source=orcl".GetUnderlyingProviderTypeFromOleDb());
        }

        [Fact]
        public void SavedFormattingLoadsIntoNewColumnAttributes()
        {
            // Every formatting section is filled, so the XML written below contains each of them
            // and the test can reach the deepest nested values.
            var saved = new ColumnAttributes("Photo", default(AdoDataTypes), "Photo")
            {
                BoundingBox = new BoundingBox { X = 5, Y = 6, Width = 70, Height = 80 },
                ColumnFormatting = new ColumnFormatting
                {
                    BinaryColumnFormat = new BinaryColumnFormat { DeviceName = "Camera", ImageAttributes = new ImageAttributes { BoundingBox = new BoundingBox { Width = 3 } } },
                    BooleanColumnFormat = new BooleanColumnFormat(),
                    DateTimeColumnFormat = new DateTimeColumnFormat(),
                    NumericColumnFormat = new NumericColumnFormat(),
                    TextFormatting = new TextFormatting { DbTextColumnFormat = new DbTextColumnFormat { PathOptions = new PathOptions { OptionsImagePath = new OptionsImagePath { StoredPath = "/photos" } } } }
                }
            };
            var loaded = new ColumnAttributes();
            // The written XML is read into a default instance. Values found afterwards must have
            // come from the XML, not from defaults.
            loaded.ReadXml(saved.WriteXml());
            Assert.Equal("Camera", loaded.ColumnFormatting?.BinaryColumnFormat?.DeviceName);
            Assert.Equal("/photos", loaded.ColumnFormatting?.TextFormatting?.DbTextColumnFormat?.PathOptions?.OptionsImagePath?.StoredPath);
            Assert.Equal(70, loaded.BoundingBox.Width);
        }

        [Fact]
        public void AnAccessConnectionStringIsShownWithoutItsPassword()
        {
            var info = new MsAccessConnectionInfo { CustomConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\Data\visitors.mdb;Jet OLEDB:Database Password=secret" };
            var shown = info.GetDatabaseNameForDisplay();
            // The file path stays visible while the password part is removed from the displayed
            // text.
            Assert.Contains(@"C:\Data\visitors.mdb", shown);
            Assert.DoesNotContain("secret", shown);
        }

        [Fact]
        public void ACriterionMadeFromAColumnNameComparesThatColumn()
        {
            var literals = new Literals { DbType = DatabaseType.Sqlite, IndentifierPefix = "[", IndetifierSuffix = "]" };
            // The column name is wrapped in the literals' prefix and suffix, the value is quoted,
            // and the clause keeps a trailing space for joining with the next clause.
            Assert.Equal("([Company] = 'Navy') ", new FilterCriteria("Company", DalladexCompareMethod.Equal, "Navy").GetMatchCondition(literals));
        }

        [Fact]
        public void SavedImageSettingsOfABinaryColumnLoadIntoANewFormat()
        {
            var saved = new BinaryColumnFormat
            {
                DeviceName = "Camera",
                ImageAttributes = new ImageAttributes { Angle = 90, BoundingBox = new BoundingBox { X = 1.5, Y = 2, Width = 30.25, Height = 40 } }
            };
            // The XML is written under the current culture and then read under de-DE, where the
            // decimal separator is a comma.
            var xml = saved.WriteXml();
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var loaded = new BinaryColumnFormat();
                loaded.ReadXml(xml);
                Assert.Equal(90, loaded.ImageAttributes.Angle);
                // 1.5 and 30.25 surviving the culture switch shows fractional values are written
                // and parsed in a culture-independent way.
                Assert.Equal(1.5, loaded.ImageAttributes.BoundingBox.X);
                Assert.Equal(30.25, loaded.ImageAttributes.BoundingBox.Width);
            }
            finally
            {
                // The thread culture is restored in finally so later tests on this thread are not
                // run under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ConnectionInfoOfEachTypeIsWrittenAndReadBackInSettings()
        {
            // The same path is set for all three types. Each must still come back as its own
            // connection-info type with the path intact.
            foreach (var type in new[] { DatabaseType.MySql, DatabaseType.TextFile, DatabaseType.Sqlite })
            {
                var settings = new DalladexDatabaseSettings { DatabaseConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(type) };
                settings.DatabaseConnectionInfo.DataSource = "/data/visitors.csv";
                settings.TableInfo.TableName = "visitors";
                var readBack = new DalladexDatabaseSettings();
                readBack.ReadXml(settings.WriteXml());
                Assert.Equal(type, readBack.DatabaseConnectionInfo.DatabaseType);
                Assert.Equal("/data/visitors.csv", readBack.DatabaseConnectionInfo.DataSource);
            }
            // A type with no connection-info class is rejected instead of returning null.
            Assert.Throws<NotSupportedException>(() => DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.DBase));
        }

        [Fact]
        public void MySqlDatabaseNamesLeaveOutTheServersOwn()
        {
            var names = MariaDb().GetDatabaseNames();
            Assert.Contains(Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test"), names);
            // The list omits the server's own information_schema even though the test user can see
            // it.
            Assert.DoesNotContain("information_schema", names);
        }

        [Fact]
        public void Vb6SessionXmlBecomesAWorkingConnection()
        {
            // The DBType element holds the enum's integer value, and ConnectionSettings holds an
            // ordinary connection string.
            var session = "<JDOSession><Address><DBType>" + (int)DatabaseType.MySql + "</DBType><ConnectionSettings>" +
                          "Server=" + Setting("DALLADEX_MYSQL_HOST", "127.0.0.1") + ";Database=" + Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test") + ";User Id=" + Setting("DALLADEX_MYSQL_USER", "dalladex") +
                          ";Password=" + Setting("DALLADEX_MYSQL_PASSWORD", "dalladex") + "</ConnectionSettings><UserIdEnc>" + Encryption.EncryptString("clerk") +
                          "</UserIdEnc><UserId>ignored</UserId><UserPassword>secret</UserPassword></Address></JDOSession>";
            var info = ConnectionInfoUtilities.ParseJdoSessionXml(session);
            Assert.IsType<MySqlConnectionInfo>(info);
            // The user comes from the decrypted UserIdEnc element, not from the plain UserId
            // element, which the parser must skip.
            Assert.Equal("clerk", info.UserId);
            Assert.Equal("secret", info.Password);
            // Creating and listing a real table proves the parsed info can actually connect, not
            // just that its fields were filled.
            CreateVisitorsTable(info);
            try
            {
                Assert.Contains(_table, DalladexDatabaseFactory.GetDalladexSchemaTables(info).Keys, StringComparer.OrdinalIgnoreCase);
            }
            finally
            {
                Execute(info, "DROP TABLE " + _table);
            }

            // A session with no Address element parses to null rather than to a half-filled
            // connection info.
            Assert.Null(ConnectionInfoUtilities.ParseJdoSessionXml("<JDOSession></JDOSession>"));
        }

        [Fact]
        public void CompanyAddressXmlBecomesAServerConnection()
        {
            var address = "<Address><DatabaseType>4</DatabaseType><Location>CompanyDsn</Location><Database>Company</Database><Login>sa</Login><Password>" +
                          Encryption.EncryptString("pw") + "</Password></Address>";
            var info = ConnectionInfoUtilities.ParseVeldaVioCompanyAddress(address);
            // DatabaseType 4 in an address maps to a named-DSN ODBC connection.
            Assert.IsType<OdbcNamedDsnConnectionInfo>(info);
            Assert.True(info.IsVeldaVio);
            // Keys joins dsn, uid, pwd and database. Here the database slot is empty because the
            // address connection string carries no database key, while the login and decrypted
            // password are present.
            Assert.Equal("CompanyDsn|sa|pw|", Keys(info.GetConnectionString()));

            // A server company's own string keeps its settings but takes the company's database and login.
            info.CustomConnectionString = "DSN=Other;Database=Old;UID=old;PWD=oldpw";
            // The custom string's DSN "Other" is kept, but its UID, PWD and Database give way to
            // the address's login, password and database "Company".
            Assert.Equal("Other|sa|pw|Company", Keys(info.GetConnectionString()));
            // An unsupported DatabaseType such as 9 gives null.
            Assert.Null(ConnectionInfoUtilities.ParseVeldaVioCompanyAddress("<Address><DatabaseType>9</DatabaseType></Address>"));
        }

        private static string Keys(string connectionString)
        {
            var builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            // A missing key gives an empty string, so the output always has four slots separated
            // by three bars.
            return string.Join("|", new[] { "dsn", "uid", "pwd", "database" }.Select(key => builder.ContainsKey(key) ? builder[key] : ""));
        }

        [Fact]
        public void Vb6RecordFilterGivesTheWhereClauseThatSelectsTheRows()
        {
            var info = Engine("sqlite");
            CreateVisitorsTable(info);
            Execute(info, "INSERT INTO " + _table + " (FirstName, Company, Visits) VALUES ('Ada', 'O''Brien Ltd', 1), ('Grace', 'Navy', 3), ('Alan', 'Navy', 1)");

            var filter = new VbRecordFilter { FilterOption = JdoFilterOption.UseCriteriaList };
            var byCompany = new VbFilterCriteria();
            // Matches on a string column becomes an equality test. The Or operation joins this
            // criterion to the next.
            byCompany.BuildFilterCriteria("(", "Company", "Navy", JdoColumnValueType.String, DalladexCompareMethod.Matches, JdoFilterLogicalOperation.Or, ")");
            var byName = new VbFilterCriteria();
            // StartsWith becomes a LIKE with a trailing %. The apostrophe in the value is doubled
            // so the literal stays valid SQL; End marks the last criterion.
            byName.BuildFilterCriteria("(", "Company", "O'Brien", JdoColumnValueType.String, DalladexCompareMethod.StartsWith, JdoFilterLogicalOperation.End, ")");
            filter.AddCriteria(byCompany);
            filter.AddCriteria(byName);
            var literals = new VbLiterals { DbType = DatabaseType.Sqlite, IdentifierPrefix = "[", IdentifierSuffix = "]" };
            var where = filter.GetMatchCondition(literals, false);
            // The two clauses are joined by OR with the spacing the filter produces, and the whole
            // text ends with a space.
            Assert.Equal("([Company] = 'Navy') OR  ([Company] like 'O''Brien%') ", where);

            var selected = new List<string>();
            using (var connection = info.CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT FirstName FROM " + _table + " WHERE " + where + " ORDER BY FirstName";
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        selected.Add(reader.GetString(0));
            }
            // The prefix match picks the company with the apostrophe, and the equality picks both
            // rows with the Navy company. Together they select all three rows, sorted by name.
            Assert.Equal(new[] { "Ada", "Alan", "Grace" }, selected);

            var onDate = new VbFilterCriteria();
            onDate.BuildFilterCriteria("(", "Visited", "2024-01-02", JdoColumnValueType.String, DalladexCompareMethod.On, JdoFilterLogicalOperation.End, ")");
            // For the MsAccess type, an On date is written between # signs.
            Assert.Equal("([Visited] = #2024-01-02#) ", onDate.GetMatchCondition(new VbLiterals { DbType = DatabaseType.MsAccess, IdentifierPrefix = "[", IdentifierSuffix = "]" }, false));
            // For the FoxPro type, the same date is written in the {^...} form.
            Assert.Equal("([Visited] = {^2024-01-02}) ", onDate.GetMatchCondition(new VbLiterals { DbType = DatabaseType.FoxPro, IdentifierPrefix = "[", IdentifierSuffix = "]" }, false));
        }

        [Fact]
        public void EmptyFiltersMissingTablesAndWrongPasswordsAreRefused()
        {
            var filter = new VbRecordFilter { FilterOption = JdoFilterOption.UseCriteriaList };
            // A criteria-list filter with no criteria produces no WHERE text, both for queries and
            // for validation.
            Assert.Equal(string.Empty, filter.GetMatchCondition(new VbLiterals(), false));
            Assert.Equal(string.Empty, filter.GetMatchConditionForValidation(new VbLiterals()));

            var info = Engine("sqlite");
            CreateVisitorsTable(info);
            var rows = new TableRows(new TableSource(info.CreateDatabase(), _table, "Id", info.DatabaseType));
            Assert.True(rows.Read());
            // MoveTo refuses an empty criteria list instead of matching the first row.
            Assert.Throws<InvalidDataException>(() => rows.MoveTo(new List<FilterCriteria>()));

            // Asking for the columns of a missing table returns an empty dictionary rather than
            // throwing.
            Assert.Empty(DalladexDatabaseFactory.GetDalladexSchemaColumns(info, "NoSuchTable"));
            // Reading rows from a missing table, by contrast, throws InvalidDataException.
            Assert.Throws<InvalidDataException>(() => new TableRows(new TableSource(info.CreateDatabase(), "NoSuchTable", "Id", info.DatabaseType)).Read());

            var wrongPassword = MariaDb("not-the-password");
            // A failed login comes out as the provider's DbException from both schema listing and
            // database listing.
            Assert.ThrowsAny<System.Data.Common.DbException>(() => DalladexDatabaseFactory.GetDalladexSchemaTables(wrongPassword));
            Assert.ThrowsAny<System.Data.Common.DbException>(() => wrongPassword.GetDatabaseNames());
        }
    }
}
