/*
 * Checks how the watch-list connector screens a card record against a MariaDB list table and an
 * online service, reading the database and online result codes from the result XML as
 * "database/online". Each test gets its own table with one seeded row and a local First Advantage
 * server with one listed person. The Configuration helper writes the XML the host would hand over.
 * A database match or a database failure stops the check before the online service is asked.
 * Further tests cover the other online services, the host's name/value mapping format, the setup
 * dialog and the database settings the host reads back.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.WatchListManager.AmberRoad;
using Dalladex.WatchListManager.Configuration;
using Dalladex.WatchListManager.Connector;
using Dalladex.WatchListManager.DataDiver;
using Dalladex.WatchListManager.FirstAdvantage;
using Dalladex.WatchListManager.MKDenial;
using Dalladex.WatchListManager.Utilities;
using SyneRa;
using WatchListServices;
using Xunit;
using static Dalladex.Tests.WatchListManager.OnlineWatchListTest;

namespace Dalladex.Tests.WatchListManager
{
    /// <summary>
    /// The watch lists as the host reaches them: the database list in a MariaDB table (Ann Smith) and First Advantage's
    /// stand-in (Carl Jones), both searched by the card columns First and Last.
    /// </summary>
    public class WatchListConnectorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own table; the first 8
        /// hex digits of a GUID keep parallel or leftover tables from clashing.
        /// </summary>
        private readonly string _table = "WatchList" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly FirstAdvantageServer _server = new FirstAdvantageServer("desk", "s3cret");

        public WatchListConnectorTests()
        {
            // The table name is joined into the SQL text because it is an identifier; the
            // auto-increment Id column is the primary key that Configuration names for the list
            // table.
            Execute("CREATE TABLE " + _table + " (Id INTEGER PRIMARY KEY AUTO_INCREMENT, FirstName VARCHAR(50), LastName VARCHAR(50))");
            Execute("INSERT INTO " + _table + " (FirstName, LastName) VALUES ('Ann', 'Smith')");
            _server.People.Add(new ListedPerson { FirstName = "Carl", LastName = "Jones" });
            // Configuration reads _server.Address, so the server has to be started here, before
            // any test builds a configuration.
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
            // Every test gets its own table, so each one is dropped when its test ends.
            Execute("DROP TABLE " + _table);
        }

        private static string Setting(string name, string defaultValue)
        {
            // An unset variable gives null, so the default is used; a set but empty variable is
            // used as it is.
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>
        /// The connector is given a MySql connection info for the MariaDB server. A non-null
        /// password replaces the configured one, which is how a test gets a database that cannot be
        /// read.
        /// </summary>
        private static DatabaseConnectionInfo MariaDb(string password = null)
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            info.Password = password ?? Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            return info;
        }

        private static void Execute(string sql)
        {
            // Each statement opens its own connection, and the using block closes it as soon as
            // the statement has run.
            using (var connection = MariaDb().CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds the host's configuration XML with the database list turned on. online turns the
        /// First Advantage check on or off, databasePassword overrides the database login, and
        /// mapDatabase false leaves the database search criteria empty so a test can splice in the
        /// host's own mapping.
        /// </summary>
        private string Configuration(bool online = true, string databasePassword = null, bool mapDatabase = true)
        {
            var configuration = new WatchListConfiguration { CheckDatabaseWatchList = true, CheckOnlineWatchList = online };
            var database = configuration.DatabaseWatchListSetup;
            database.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo = MariaDb(databasePassword);
            database.ConnectionSettings.WatchListDatabaseSettings.TableInfo = new DalladexSchemaTable { TableName = _table, PrimaryKey = "Id" };
            if (mapDatabase)
                Map(database.SearchData, "FirstName", "First", "LastName", "Last");

            // Setting the type first makes OnlineWatchListSetup a FirstAdvantageSetup; the cast on
            // the next line depends on it.
            configuration.UpdateOnlineWatchListType(WatchListTypes.FirstAdvantage);
            var firstAdvantage = (FirstAdvantageSetup)configuration.OnlineWatchListSetup;
            firstAdvantage.ConnectionSettings.Website = _server.Address;
            firstAdvantage.ConnectionSettings.UserName = "desk";
            firstAdvantage.ConnectionSettings.Password = "s3cret";
            Map(firstAdvantage.SearchData, "FirstName", "First", "LastName", "Last");
            return configuration.WriteXml();
        }

        /// <summary>The database and online result codes the host reads from the result XML, as "database/online".</summary>
        private static string Check(string configuration, string record, out bool checkedOk, out string resultXml)
        {
            // The check result and the XML come back separately. A failed check still fills
            // resultXml, so callers can read codes and error messages from it.
            checkedOk = new WatchListConnector().ExecuteWatchListCheck(configuration, record, false, false, out resultXml);
            return resultXml.ReadTagValue("DatabaseResultCode") + "/" + resultXml.ReadTagValue("OnlineResultCode");
        }

        /// <summary>
        /// Checks a record with First, Last and a fixed Birth value and requires the check to
        /// succeed. resultXml is the assertion message, so a failure shows what the connector
        /// returned.
        /// </summary>
        private static string Check(string configuration, string first, string last)
        {
            var codes = Check(configuration, Record("First", first, "Last", last, "Birth", "1970-01-02"), out var checkedOk, out var resultXml);
            Assert.True(checkedOk, resultXml);
            return codes;
        }

        [Fact]
        public void ScreensAPersonAgainstTheDatabaseListAndTheOnlineList()
        {
            var configuration = Configuration();
            Assert.True(new WatchListConnector().AreSettingsConfigured(configuration));

            // A person on neither list gives 0 in both positions.
            Assert.Equal("0/0", Check(configuration, "Bob", "Brown"));
            Assert.Equal("0/2", Check(configuration, "Carl", "Jones"));
            // The last request to the server has to carry the mapped names as query values, which
            // shows the record reached the service through the mapping.
            Assert.Contains("firstname=Carl&lastname=Jones", _server.Requests[_server.Requests.Count - 1]);

            // A person on the database list is not sent to the online service.
            var asked = _server.Requests.Count;
            // The seeded table row matches, the database position gives 2, and the request count
            // stays the same.
            Assert.Equal("2/0", Check(configuration, "Ann", "Smith"));
            Assert.Equal(asked, _server.Requests.Count);
        }

        [Theory]
        [InlineData(WatchListTypes.AmberRoad)]
        [InlineData(WatchListTypes.DataDiver)]
        [InlineData(WatchListTypes.MkDenial)]
        public void ScreensAPersonAgainstEachOtherOnlineService(WatchListTypes watchListType)
        {
            // Only the online check is on, so the database position stays 0 and no table is
            // needed.
            var configuration = new WatchListConfiguration { CheckOnlineWatchList = true };
            configuration.UpdateOnlineWatchListType(watchListType);
            ScreeningServer server;
            // The setup type follows the type chosen above. Only three values are passed in, so
            // default handles MkDenial.
            switch (configuration.OnlineWatchListSetup)
            {
                case AmberRoadSetup amberRoad:
                    server = new AmberRoadServer("desk", "s3cret", "ORG1", "P-7");
                    server.Start();
                    // Amber Road also needs an organisation code and partner ID, and the settings
                    // are assigned as one object.
                    amberRoad.ConnectionSettings.Assign(new AmberRoadConnectionSettings { Website = server.Address, UserName = "desk", Password = "s3cret", OrgCode = "ORG1", PartnerID = "P-7" });
                    Map(amberRoad.SearchData, "FirstName", "First", "LastName", "Last");
                    break;
                case DataDiverSetup dataDiver:
                    server = new DataDiverServer("desk", "s3cret");
                    server.Start();
                    dataDiver.ConnectionSettings.Website = server.Address;
                    dataDiver.ConnectionSettings.UserName = "desk";
                    dataDiver.ConnectionSettings.Password = "s3cret";
                    // DataDiver is also mapped to the record's Birth column.
                    Map(dataDiver.SearchData, "FirstName", "First", "LastName", "Last", "DateOfBirth", "Birth");
                    break;
                default:
                    var mkDenial = (MkDenialSetup)configuration.OnlineWatchListSetup;
                    server = new MkDenialServer("desk", "s3cret");
                    server.Start();
                    mkDenial.ConnectionSettings.Website = server.Address;
                    mkDenial.ConnectionSettings.UserName = "desk";
                    mkDenial.ConnectionSettings.Password = "s3cret";
                    Map(mkDenial.SearchData, "FirstName", "First", "LastName", "Last");
                    break;
            }

            // The using block stops the server even when an assertion fails.
            using (server)
            {
                server.People.Add(new ListedPerson { FirstName = "Carl", LastName = "Jones", List = "Denied Persons" });
                Assert.Equal("0/2", Check(configuration.WriteXml(), "Carl", "Jones"));
                Assert.Equal("0/0", Check(configuration.WriteXml(), "Bob", "Brown"));
                // One request for each of the two checks, matched or not.
                Assert.Equal(2, server.Requests.Count);
            }
        }

        [Fact]
        public void AnEmptyNameOrAListThatCannotBeReachedReachesTheHostWithItsCode()
        {
            // An empty Last value fails the check with 4 in the database position, and the online
            // list is not asked.
            var codes = Check(Configuration(), Record("First", "Carl", "Last", ""), out var checkedOk, out var resultXml);
            Assert.False(checkedOk);
            Assert.Equal("4/0", codes);
            // The result XML names the empty record column as its first item.
            Assert.Contains("<Item0>Last</Item0>", resultXml);

            // The database cannot be read: the online list is not asked.
            codes = Check(Configuration(databasePassword: "wrong"), Record("First", "Carl", "Last", "Jones"), out checkedOk, out resultXml);
            Assert.False(checkedOk);
            // A failed database login gives -1 in the database position and an error message.
            Assert.Equal("-1/0", codes);
            Assert.NotEmpty(resultXml.ReadTagValue("DatabaseErrorMessage"));
            Assert.Empty(_server.Requests);

            // The configuration is built before the server is stopped, because building it reads
            // the server's address.
            var configuration = Configuration();
            _server.Dispose();
            codes = Check(configuration, Record("First", "Carl", "Last", "Jones"), out checkedOk, out resultXml);
            Assert.False(checkedOk);
            // An online service that cannot be reached gives -1 in the online position, and the
            // database result stays 0.
            Assert.Equal("0/-1", codes);
            Assert.NotEmpty(resultXml.ReadTagValue("OnlineErrorMessage"));
        }

        [Fact]
        public void TheHostsNameValueListsAreReadFromTheDatabaseSetup()
        {
            // The host saves a mapping as a name/value list (size, NameN, ValueN) in the setup it got.
            var configuration = Configuration(online: false, mapDatabase: false);
            // Replaces only the first self-closed SearchCriteria1 element, spaces before "/>"
            // allowed, with the host's format. In it, NameN is the list field and ValueN is the
            // record column it is read from.
            configuration = new Regex("<SearchCriteria1 */>").Replace(configuration,
                "<SearchCriteria1><size>2</size><Name0>FirstName</Name0><Value0>Given</Value0><Name1>LastName</Name1><Value1>Family</Value1></SearchCriteria1>", 1);
            // With online off and the database unmapped, the replaced element has to be in the
            // database setup.
            Assert.Contains("<DbWatchListSetup>", configuration);

            Assert.Equal("2/0", Check(configuration, Record("Given", "Ann", "Family", "Smith"), out var checkedOk, out _));
            // The same first name with a different last name gives no match, so both mapped
            // columns are compared.
            Assert.Equal("0/0", Check(configuration, Record("Given", "Ann", "Family", "Jones"), out checkedOk, out _));
        }

        [Fact]
        public void SetsUpTheWatchListsInTheDialog()
        {
            var connector = new WatchListConnector();
            var configuration = Configuration();
            string message = null;
            // The handler is registered before ShowConfigurationUi, which shows the dialog. It
            // then fills in the dialog the way a user would.
            WhenShown(f => f is WatchListConfigurationDialog, dialog =>
            {
                Find<CheckBox>(dialog, "chkSendEmail").Checked = true;
                // OK with e-mail checked and no addresses gives the validation message and does
                // not close the dialog.
                message = PressForMessage(dialog, "cmdOK");
                Type(dialog, "ToAddressTextBox", "desk@example.test");
                Find<CheckBox>(dialog, "chkShowResultsInKiosk").Checked = true;
                Find<Button>(dialog, "cmdOK").PerformClick();
            });

            // The card source properties list the record columns that can be mapped, here First
            // and Last.
            Assert.True(connector.ShowConfigurationUi(ref configuration, "<cardsourceproperties><databasecolumn>First</databasecolumn><databasecolumn>Last</databasecolumn></cardsourceproperties>"));
            Assert.Equal("Enter e-mail addresses or uncheck Send E-mail Notification", message);
            Assert.Contains("<ToAddresses>desk@example.test</ToAddresses>", configuration);

            // The saved configuration keeps both lists and their mappings.
            connector.InitializeWatchListConfiguration(configuration);
            // The kiosk checkbox set in the dialog survives the save and the reload.
            Assert.True(connector.ShowMatchesInKiosk());
            Assert.Equal("0/2", Check(configuration, "Carl", "Jones"));
            Assert.Equal("2/0", Check(configuration, "Ann", "Smith"));

            // Cancel leaves the host's configuration as it was.
            var saved = configuration;
            WhenShown(f => f is WatchListConfigurationDialog, dialog => Find<Button>(dialog, "cmdCancel").PerformClick());
            Assert.False(connector.ShowConfigurationUi(ref configuration, ""));
            // On cancel the ref argument still holds the same string instance.
            Assert.Same(saved, configuration);
        }

        [Fact]
        public void GivesTheHostTheWatchListDatabaseSettings()
        {
            var connector = new WatchListConnector();
            // Before any configuration is loaded, the database type is -1.
            Assert.Equal(-1, connector.GetWatchListDatabaseType());

            connector.InitializeWatchListConfiguration(Configuration());
            Assert.True(connector.IsWatchListDatabaseEnabled());
            Assert.Equal((int)DatabaseType.MySql, connector.GetWatchListDatabaseType());
            Assert.Equal(MariaDb().GetConnectionString(), connector.GetWatchListDatabaseConnectionString());
            // The user ID and password come back encrypted, and DecryptString has to give back the
            // configured values.
            Assert.Equal(MariaDb().UserId, connector.GetWathcListDatabaseUserId().DecryptString());
            Assert.Equal(MariaDb().Password, connector.GetWatchListDatabasePassword().DecryptString());
            Assert.Equal(_table, connector.GetWatchListDatabaseTableName());
            // The kiosk option is off unless it is set.
            Assert.False(connector.ShowMatchesInKiosk());

            // For a SQL Server list the host gets the server alone and builds its own connection.
            var configuration = new WatchListConfiguration { CheckDatabaseWatchList = true };
            var sqlServer = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MsSqlServer);
            sqlServer.DataSource = "watchlist-server";
            configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo = sqlServer;
            connector.InitializeWatchListConfiguration(configuration.WriteXml());
            // The connection string for SQL Server is just the data source.
            Assert.Equal("watchlist-server", connector.GetWatchListDatabaseConnectionString());
        }
    }
}
