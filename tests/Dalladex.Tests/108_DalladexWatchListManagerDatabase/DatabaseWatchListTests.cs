/*
 * Exercises the database-backed watch list checker against a table created for each test in a
 * MySQL-type database: the constructor creates and fills the table, and Dispose drops it. Setup
 * builds a configuration pointing at that table and round-trips it through WriteXml and ReadXml,
 * so every screening uses what a stored configuration yields. Screenings go through the shared
 * Check helper with a record of card columns. Tests assert on result codes, the missing-field
 * list, the results dialog the operator answers and the settings control's validation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.WatchListManager.Database;
using Dalladex.WatchListManager.Database.Views;
using Dalladex.WatchListManager.Utilities;
using SyneRa;
using Xunit;
using static Dalladex.Tests.WatchListManager.OnlineWatchListTest;

namespace Dalladex.Tests.WatchListManager
{
    /// <summary>
    /// The local watch list: a MariaDB table the test creates (Ann Smith alias Red, Cid Lee alias Ace), searched by the
    /// card columns First, Last and Nick.
    /// </summary>
    public class DatabaseWatchListTests : IDisposable
    {
        /// <summary>
        /// An eight-hex-character random suffix gives each test instance its own table, so tests
        /// running side by side never share rows. Dispose drops the table by the same name.
        /// </summary>
        private readonly string _table = "WatchList" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public DatabaseWatchListTests()
        {
            // Id is also the PrimaryKey that Setup names in the table info.
            Execute("CREATE TABLE " + _table + " (Id INTEGER PRIMARY KEY AUTO_INCREMENT, FirstName VARCHAR(50), LastName VARCHAR(50), Alias VARCHAR(50))");
            Execute("INSERT INTO " + _table + " (FirstName, LastName, Alias) VALUES ('Ann', 'Smith', 'Red'), ('Cid', 'Lee', 'Ace')");
        }

        public void Dispose()
        {
            Execute("DROP TABLE " + _table);
        }

        private static DatabaseConnectionInfo MariaDb()
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(Dalladex.Database.DatabaseType.MySql);
            // Each connection field falls back to a local default when its environment variable is
            // unset, so the suite runs against a local server without configuration.
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            return info;
        }

        private static void Execute(string sql)
        {
            // A fresh connection is opened for each statement and closed by the using block, so
            // creating and dropping the table never goes through the setup under test.
            using (var connection = MariaDb().CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The setup as the configuration stores it and reads it back.</summary>
        private DbWatchListSetup Setup(bool byAlias = false, DatabaseConnectionInfo connection = null)
        {
            var setup = new DbWatchListSetup();
            setup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo = connection ?? MariaDb();
            setup.ConnectionSettings.WatchListDatabaseSettings.TableInfo = new DalladexSchemaTable { TableName = _table, PrimaryKey = "Id" };
            // SearchCriteria1 pairs the list's FirstName and LastName with the record's First and
            // Last. With byAlias, SearchCriteria2 adds a second set that matches Alias against
            // Nick.
            Map(setup.SearchData, "FirstName", "First", "LastName", "Last");
            if (byAlias)
                setup.SearchData.SearchCriteria2.Add(new DalladexKeyValuePair<string, string>("Alias", "Nick"));
            var stored = new DbWatchListSetup();
            // Screening with the copy read back means any setting that WriteXml fails to store
            // would be missing from the test.
            stored.ReadXml(setup.WriteXml());
            return stored;
        }

        private static WatchListResultCodes Screen(IWatchListSetup setup, string first, string last, string nick = "", bool showMatchingRecords = false)
        {
            // Check fills checkedOk and opens the results dialog when showMatchingRecords is true.
            // If the check fails, its database error message becomes the assertion text.
            var results = Check(new Checker(), setup, Record("First", first, "Last", last, "Nick", nick), out var checkedOk, null, showMatchingRecords);
            Assert.True(checkedOk, results.DatabaseErrorMessage);
            return results.DatabaseResultCode;
        }

        [Fact]
        public void ScreensAPersonOnTheListAndOneWhoIsNot()
        {
            var setup = Setup();
            Assert.True(setup.AreConnectionSettingsConfigured());
            Assert.Equal(WatchListTypes.DbWatchList, new Checker().WatchListType);

            Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, Screen(setup, "Ann", "Smith"));
            Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, Screen(setup, "Bob", "Brown"));
        }

        [Fact]
        public void TheOperatorDecidesOnTheMatchesShown()
        {
            var shown = new List<string>();
            foreach (var choice in new[] { "btnDeny", "btnAllow", null })
            {
                // WhenShown registers the handler before Screen opens the dialog. The handler
                // records the row count and the last name, then presses Deny or Allow, or closes
                // the window when the choice is null.
                WhenShown(f => f is WatchListResultsDialog, dialog =>
                {
                    var rows = Find<DataGridView>(dialog, "dgvResults").Rows;
                    shown.Add(rows.Count + " " + rows[0].Cells["LastName"].Value);
                    if (choice == null) dialog.Close(); else Find<Button>(dialog, choice).PerformClick();
                });
                // Both sets find Ann Smith: the dialog shows her once.
                shown.Add(Screen(Setup(true), "Ann", "Smith", "Red", true).ToString());
            }
            // Each round adds the dialog's row line and then the result code. In order, the three
            // choices give Denied, Allowed and DialogClosedWithoutAction.
            Assert.Equal(new[] { "1 Smith", "PersonOnWatchListDenied", "1 Smith", "PersonOnWatchListAllowed", "1 Smith", "DialogClosedWithoutAction" }, shown);
        }

        [Fact]
        public void APersonMatchesEveryPairOfEitherSet()
        {
            var setup = Setup(true);
            // Ann Jones matches only FirstName in set 1, and Blue matches no alias, so no set is
            // matched whole. Bob Brown matches set 2 through Ace alone. Cid Lee matches set 1 even
            // though his nick does not match.
            Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, Screen(setup, "Ann", "Jones", "Blue"));
            Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, Screen(setup, "Bob", "Brown", "Ace"));
            Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, Screen(setup, "Cid", "Lee", "Blue"));
        }

        [Fact]
        public void TheListsNameColumnsAreMappedToTheCardsAndTheSettingsKeepOnlyWholePairs()
        {
            var setup = Setup();
            setup.SearchData.SearchCriteria1.Clear();
            // Given a badge column and two name columns, AutoMapFields maps First Name and Last
            // Name to the list fields firstname and lastname and leaves Badge out.
            setup.AutoMapFields(new List<string> { "Badge", "First Name", "Last Name" });
            Assert.Equal("firstname=First Name lastname=Last Name", string.Join(" ", setup.SearchData.SearchCriteria1.ConvertAll(p => p.Key + "=" + p.Value)));

            using (var window = new Form())
            {
                var control = new JDbWatchListSettings();
                window.Controls.Add(control);
                window.Show();
                var cardSource = new CardSourceProperties();
                cardSource.ReadXml("<cardsourceproperties><databasecolumn>First Name</databasecolumn><databasecolumn>Last Name</databasecolumn></cardsourceproperties>");
                control.InitializeControl(setup, cardSource);
                Assert.True(control.IsInputValid());
                // The control can hold rows with a blank list field, so only rows with a non-empty
                // key are counted against the setup's set 1.
                Assert.Equal(setup.SearchData.SearchCriteria1.Count, control.GetSearchData().SearchCriteria1.FindAll(p => p.Key != "").Count);

                // Setting a list field in a third row without a card column leaves half a pair,
                // which IsInputValid rejects with the message that MessageOf captures.
                Find<ComboBox>(control, "tblCriteria1WatchListField3").Text = "alias";
                Assert.Equal("The local watch list settings are not valid. \r\n \r\nAt least one field combination must be configured and all non-blank fields must form a pair.",
                    MessageOf(() => Assert.False(control.IsInputValid())));
            }
        }

        [Fact]
        public void AnEmptyNameOrADatabaseThatIsDownIsNoAnswer()
        {
            var missing = new List<string>();
            // Both name values are empty, so the check fails and each empty card column is
            // reported in order.
            Check(new Checker(), Setup(), Record("First", "", "Last", ""), out var checkedOk, missing);
            Assert.False(checkedOk);
            Assert.Equal(new[] { "First", "Last" }, missing);

            // Nothing listens on port 1.
            var down = MariaDb();
            // Appending the port to DataSource makes opening the connection fail. The checker then
            // returns ErrorOccured with a message instead of throwing.
            down.DataSource += ";Port=1";
            var results = Check(new Checker(), Setup(connection: down), Record("First", "Ann", "Last", "Smith"), out checkedOk);
            Assert.False(checkedOk);
            Assert.Equal(WatchListResultCodes.ErrorOccured, results.DatabaseResultCode);
            Assert.NotEmpty(results.DatabaseErrorMessage);
        }
    }
}
