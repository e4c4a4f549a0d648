/*
 * Runs the record lookup jobs end to end against a live MariaDB database, and in one test an LDAP
 * directory. Each test builds its own host table and rows, selects a card source whose stored
 * contents carry host lookup settings, and drives RecordLookupWizardController or the VB6
 * connectors the same way the wizard and the host do. The constructor and Dispose bracket every
 * test: they create and drop the keyed host table, reset the shared VeldaVioDataManager singleton
 * and Features, and delete every row that Add inserted. The helpers depend on call order.
 * SelectCardSource must log in and load the card source before Wizard reads its host lookup
 * settings, and Search reloads the settings before each search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.RecordLookup;
using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;
using Dalladex.RecordLookup.Vb6Connectors;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.RecordLookup
{
    /// <summary>
    /// 095's jobs on MariaDB: a host table as the lookup source, the visitor server (083's schema) holding the card
    /// source that carries the host lookup settings, and the visits. The WPF wizard steps hand the values the user
    /// typed to RecordLookupWizardController, as RecordLookupWizard wires them; these tests make the same calls.
    /// </summary>
    public class RecordLookupJobTests : IDisposable
    {
        /// <summary>
        /// Eight hex digits of a fresh GUID make this test's table name, user name, card source
        /// name and pre-registration code distinct from any other run's, or from rows left behind
        /// by one.
        /// </summary>
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _hosts;
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();
        /// <summary>
        /// Every row inserted through Add, in insertion order, so that Dispose can remove them.
        /// </summary>
        private readonly List<IMapsToTable> _added = new List<IMapsToTable>();

        public RecordLookupJobTests()
        {
            _hosts = "Hosts" + _key;
            // The manager is a process-wide singleton, so it is reset before its connection is
            // set; otherwise state from an earlier test could remain.
            _manager.Reset();
            _manager.ConnectionInfo = MariaDb();
            // Features start as LobbyTrack Premier for every test.
            // KioskModeAndTheEditionShapeTheWizard depends on this as its baseline, where
            // search-fields-only is dropped and no record check is asked.
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            // Three hosts: Smith and Smithers both match a loose "smith", and Jones (key 3, Sales)
            // is the visitor and host that later tests look up.
            Execute("CREATE TABLE " + _hosts + " (HostId INT PRIMARY KEY, LastName VARCHAR(50), FirstName VARCHAR(50), Department VARCHAR(50))");
            Execute("INSERT INTO " + _hosts + " VALUES (1, 'Smith', 'Anna', 'Sales'), (2, 'Smithers', 'Bob', 'IT'), (3, 'Jones', 'Cara', 'Sales')");
        }

        public void Dispose()
        {
            // The list is reversed so newer rows go first. A visit is deleted before the card
            // source it names, and the card source before the user added ahead of it.
            _added.Reverse();
            _added.ForEach(row => _manager.Delete(row));
            Execute("DROP TABLE " + _hosts);
            _manager.Logout();
            _manager.Reset();
            Features.Reset();
        }

        /// <summary>
        /// Each call builds a new connection description. Environment variables point the tests at
        /// another server, and local defaults are used when they are unset.
        /// </summary>
        internal static DatabaseConnectionInfo MariaDb()
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            return info;
        }

        private static void Execute(string sql)
        {
            // Each statement opens its own connection, outside the manager, and the using block
            // closes it. Table creation and dropping therefore do not depend on the manager's
            // login state.
            using (var connection = MariaDb().CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the same row after Insert so that callers can read the Id it received.
        /// SelectCardSource relies on this for user.Id.Value.
        /// </summary>
        private T Add<T>(T row) where T : IMapsToTable
        {
            _manager.Insert(row);
            _added.Add(row);
            return row;
        }

        /// <summary>Host lookup settings on the host table: search by last and first name, Department logged.</summary>
        private HostLookupSettings HostSettings()
        {
            var settings = new HostLookupSettings
            {
                DataSourceOption = RecordLookupSettings.DataSourceOptions.Database,
                DatabaseSettings = new DalladexDatabaseSettings
                {
                    DatabaseConnectionInfo = MariaDb(),
                    TableInfo = new DalladexSchemaTable { TableName = _hosts, PrimaryKey = "HostId" }
                }
            };
            // The search slots are indexed. In the wizard's form, the slots left unset here show
            // up as entries with no column name, as the first test asserts: LastName, FirstName,
            // null, null.
            settings.SearchFields[0] = new RecordLookupField("LastName", "Last name");
            settings.SearchFields[1] = new RecordLookupField("FirstName", "First name");
            settings.LogFields[0] = new RecordLookupField("Department", "Department");
            return settings;
        }

        /// <summary>Logs a clerk in and selects a card source whose stored contents hold the given host lookup settings.</summary>
        private CardSourceTable SelectCardSource(HostLookupSettings settings)
        {
            // The account content embeds the user's Id, so it can only be written after the insert
            // has assigned one. It is then saved with Update.
            var user = Add(new UserTable { UserName = "clerk" + _key });
            user.Content = new UserAccountInfo(user.Id.Value, user.UserName, "pw").WriteClassToByteArray();
            _manager.Update(user);
            // The card source XML embeds the host settings' own WriteXml output, and PGKeyFields
            // names HostId as the ID field and LastName as the first info field.
            var cardSource = Add(new CardSourceTable
            {
                Name = "Lobby",
                Contents = ("<CardSource><Name>Lobby " + _key + "</Name><EnableHostLookup>True</EnableHostLookup>" + settings.WriteXml() +
                            "<PGKeyFields><IDField>HostId</IDField><InfoField1>LastName</InfoField1></PGKeyFields></CardSource>").StringToDalladexBlob()
            });
            // Login and LoadCardSource must both succeed. Wizard then reads
            // _manager.SelectedCardSource, which only exists after this point.
            Assert.True(_manager.Login(user.UserName, "pw"));
            Assert.True(_manager.LoadCardSource(cardSource.Id));
            return cardSource;
        }

        /// <summary>The controller as RecordLookupWizard.Initialize sets it up for a usage.</summary>
        private RecordLookupWizardController Wizard(RecordLookupSettings.UsageOptions usage)
        {
            // These flags match what the wizard sets for a usage. Reset is called after them, and
            // the lookup settings are loaded after Reset.
            var controller = new RecordLookupWizardController { Usage = usage, ShowMultipleMatches = true, SelectFromList = true, AllLocations = true };
            controller.Reset();
            if (usage == RecordLookupSettings.UsageOptions.VisitorLookup)
            {
                // Internal: the wizard, in the same assembly, calls it.
                typeof(RecordLookupWizardController).GetMethod("LoadCustomerDatabaseLookupSettings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);
            }
            else
            {
                // The cast yields null when the selected card source has no host lookup settings,
                // and a fresh HostLookupSettings is then used so that LookupSettings is never
                // null.
                controller.LookupSettings = _manager.SelectedCardSource.HostLookupSettings as RecordLookupSettings ?? new HostLookupSettings();
                controller.LoadTaskSearchSettingsFromWorkstation();
            }
            return controller;
        }

        /// <summary>A search from the form, as RecordLookupWizard runs it: the settings are reloaded first.</summary>
        private void Search(RecordLookupWizardController wizard, TokenValueDictionary typed)
        {
            // The settings are reloaded before every search, the way the wizard does it. Changes
            // made since the controller was built, such as a new field caption, therefore take
            // effect.
            if (wizard.Usage == RecordLookupSettings.UsageOptions.VisitorLookup)
                typeof(RecordLookupWizardController).GetMethod("LoadCustomerDatabaseLookupSettings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wizard, null);
            else
                wizard.LoadTaskSearchSettingsFromWorkstation();
            wizard.Search(typed, true);
        }

        private static TokenValueDictionary Typed(params string[] tokensAndValues)
        {
            var values = new TokenValueDictionary();
            // The values come in token-value pairs. ("LastName", "smith", "FirstName", "") gives
            // two entries. An odd count would throw on the missing last value.
            for (var i = 0; i < tokensAndValues.Length; i += 2) values.Add(tokensAndValues[i], tokensAndValues[i + 1]);
            return values;
        }

        [Fact]
        public void LooksUpAndPicksAHostRecordInTheWizard()
        {
            SelectCardSource(HostSettings());
            var wizard = Wizard(RecordLookupSettings.UsageOptions.HostLookup);
            Assert.True(wizard.LookupSettings.IsConfigured());

            // The search form shows the configured fields; the user types part of a last name.
            var form = wizard.GetSearchFormViewModel();
            // Four search slots are listed. Only the two set in HostSettings have column names.
            Assert.Equal(new[] { "LastName", "FirstName", null, null }, form.SearchColumnList.Select(c => c.ColumnName));
            Assert.Equal(new[] { "Last name", "First name" }, form.SearchColumnList.Take(2).Select(c => c.Caption));
            // FirstName is passed empty, and an empty value adds no search condition.
            Search(wizard, Typed("LastName", "smith", "FirstName", ""));

            // Two hosts match; the results step lists them and the user picks Bob.
            Assert.True(wizard.IsRecordSelectionNeeded());
            var results = wizard.GetSearchResultViewModel();
            Assert.Equal("Select Host", results.Title);
            // "smith" loosely matches both Smith (1) and Smithers (2). The rows are sorted here
            // because the query's row order is not asserted.
            Assert.Equal(new[] { "1 Smith Anna Sales", "2 Smithers Bob IT" },
                         results.SearchResultsList.Select(r => r.PrimaryKey + " " + r.RecordLookupField1 + " " + r.RecordLookupField2 + " " + r.LogField1).OrderBy(s => s));
            wizard.SelectedRecord = results.SearchResultsList.Single(r => r.PrimaryKey == "2");
            // SourceDataRow keeps the full database row behind the chosen result, so columns
            // beyond the displayed fields can be read from it.
            Assert.Equal("Smithers", wizard.SelectedRecord.SourceDataRow["LastName"]);

            // A search that finds nothing keeps the user on the form with the message.
            Search(wizard, Typed("LastName", "Nobody"));
            // Zero rows keeps the wizard on the form step, and the form model then flags its
            // no-records message.
            Assert.Equal(0, wizard.GetNumberOfRecords());
            Assert.True(wizard.GetSearchFormViewModel().ShowNoRecordsFoundMessage);
        }

        [Fact]
        public void FindsTheVisitOfTheVisitorPickedInTheWizard()
        {
            // The visitor records are the card source's own database table; the visits are on the visitor server.
            var cardSource = SelectCardSource(HostSettings());
            // Pointing the customer database settings at the host table makes the same three
            // people the visitor records for this test.
            _manager.SelectedCardSource.CustomerDatabaseSettings = HostSettings().DatabaseSettings;
            _manager.SelectedCardSource.PgKeyFields.LookupFieldCaption[0] = "Surname";
            // Jones (key 3) gets three visits: today's not yet arrived, yesterday's departed, and
            // one from two days ago still marked Arrived.
            var today = Add(new VisitTable { VisitorPrimaryKey = "3", CardSourceId = cardSource.Id, ArrivalDate = DateTime.Today.AddHours(9), DepartureDate = DateTime.Today.AddHours(17), ArrivalStatus = VisitArrivalStatuses.NotArrived });
            Add(new VisitTable { VisitorPrimaryKey = "3", CardSourceId = cardSource.Id, ArrivalDate = DateTime.Today.AddDays(-1), DepartureDate = DateTime.Today.AddDays(-1), ArrivalStatus = VisitArrivalStatuses.Departed });
            var signedIn = Add(new VisitTable { VisitorPrimaryKey = "3", CardSourceId = cardSource.Id, ArrivalDate = DateTime.Today.AddDays(-2), DepartureDate = DateTime.Today.AddDays(-2), ArrivalStatus = VisitArrivalStatuses.Arrived });

            var wizard = Wizard(RecordLookupSettings.UsageOptions.VisitorLookup);
            Assert.Equal("Surname", wizard.GetSearchFormViewModel().SearchColumnList[0].Caption);
            Search(wizard, Typed("LastName", "jones"));
            Assert.Equal(1, wizard.GetNumberOfRecords());
            // One visitor still goes through the confirmation screen, where the user picks the record.
            Assert.True(wizard.IsRecordSelectionNeeded());
            wizard.SelectedRecord = wizard.GetSearchResultViewModel().SearchResultsList.Single();

            // With false, today's NotArrived visit is found. With true, the result is the Arrived
            // visit from two days ago. The departed visit is never picked.
            wizard.SearchForVisitForSelectedVisitor(false, out var found);
            Assert.True(found);
            Assert.Equal(today.Id, wizard.SelectedVisit.Id);
            wizard.SearchForVisitForSelectedVisitor(true, out found);
            Assert.Equal(signedIn.Id, wizard.SelectedVisit.Id);

            // Without "all groups" a visit of another card source is not offered.
            today.CardSourceId = cardSource.Id + 1;
            _manager.Update(today);
            wizard.AllGroups = false;
            wizard.SearchForVisitForSelectedVisitor(false, out found);
            Assert.False(found);

            // A scanned pre-registration code finds its visit and, through it, the visitor record without a choice.
            Add(new VisitTable { VisitorPrimaryKey = "1", CardSourceId = cardSource.Id, PreRegCode = "PR" + _key, ArrivalDate = DateTime.Today });
            wizard = Wizard(RecordLookupSettings.UsageOptions.VisitorLookup);
            // The code is unique through _key. Finding its visit sets SelectedRecord to visitor 1
            // directly, so no selection step is needed.
            wizard.SearchForVisit("PR" + _key);
            Assert.False(wizard.IsRecordSelectionNeeded());
            Assert.Equal(new[] { "1", "Smith" }, new[] { wizard.SelectedRecord.PrimaryKey, wizard.SelectedRecord.RecordLookupField1 });
            wizard.SearchForVisitForSelectedVisitor(false, out found);
            Assert.True(found);
            Assert.Equal("1", wizard.SelectedVisit.VisitorPrimaryKey);

            // A search on the same pass that picks another visitor looks up that visitor's visit.
            Search(wizard, Typed("LastName", "jones"));
            wizard.SelectedRecord = wizard.GetSearchResultViewModel().SearchResultsList.Single();
            wizard.SearchForVisitForSelectedVisitor(true, out found);
            Assert.True(found);
            Assert.Equal(signedIn.Id, wizard.SelectedVisit.Id);
        }

        [Fact]
        public void GivesAValueOfTheHostOfAStoredVisit()
        {
            var connector = new HostLookupVb6Connector();
            // The connector gets the same settings through XML only, with no card source or login.
            // Here the lookup works from the visit id alone.
            connector.ReadXml(HostSettings().WriteXml());
            var visit = Add(new VisitTable { HostPrimaryKey = "3", ArrivalDate = DateTime.Today });

            // The visit's HostPrimaryKey "3" leads to the Jones row, so Department gives Sales and
            // FirstName gives Cara.
            Assert.Equal("Sales", connector.GetColumnValueFromLookupDatabase(visit.Id.Value, "Department", RecordLookupSettings.UsageOptions.HostLookup));
            Assert.Equal("Cara", connector.GetColumnValueFromLookupDatabase(visit.Id.Value, "FirstName", RecordLookupSettings.UsageOptions.HostLookup));
            // An unknown visit id, or a usage other than the connector's host lookup, both give an
            // empty string and not an exception.
            Assert.Equal("", connector.GetColumnValueFromLookupDatabase(visit.Id.Value + 100000, "Department", RecordLookupSettings.UsageOptions.HostLookup));
            Assert.Equal("", connector.GetColumnValueFromLookupDatabase(visit.Id.Value, "Department", RecordLookupSettings.UsageOptions.ImportLookup));

            // The getters the host reads the lookup source with.
            Assert.Equal((int)DatabaseType.MySql, connector.GetDatabaseType());
            Assert.Equal(_hosts, connector.GetLinkedTable());
            Assert.Equal(new[] { "Last name", "LastName", "Department" },
                         new[] { connector.GetLookupLogFields().GetSearchFieldCaption(0), connector.GetLookupLogFields().GetSearchFieldName(0), connector.GetLookupLogFields().GetLogFieldName(0) });
            // Column names are compared in lower case, so the check holds whatever case the
            // database reports them in.
            Assert.Contains("hostid", connector.GetDatabaseColumns().StringList.Select(c => c.ToLower()));
        }

        private static int Count(RecordLookupSettings settings, params string[] tokensAndValues)
        {
            var found = settings.ExecuteRecordLookup(Typed(tokensAndValues), settings.GetListOfFieldsToRetrieve(), true);
            // -1 marks a lookup that returned no table at all, which keeps that case apart from a
            // table with zero rows.
            return found == null ? -1 : found.Rows.Count;
        }

        [Fact]
        public void MatchesPartlyUnlessStrictOnTheDatabaseAndTheDirectory()
        {
            // Empty values add no condition; a loose match takes part of a value.
            var settings = HostSettings();
            Assert.Equal(2, Count(settings, "LastName", "smith", "FirstName", ""));
            // An empty LastName adds no condition, so all three hosts come back.
            Assert.Equal(3, Count(settings, "LastName", ""));
            settings.EnableStrictMatching = true;
            Assert.Equal(1, Count(settings, "LastName", "smith", "FirstName", ""));

            // The same rule on an LDAP source (slapd with 089's people Jane and John Doe).
            var ldap = new HostLookupSettings { PrimaryKey = "sAMAccountName" };
            ldap.LdapSettingsList.Add(new Dalladex.Ldap.LdapSettings
            {
                ServerName = "127.0.0.1", Directory = "ou=People,dc=dalladex,dc=test", AuthenticationMethod = Dalladex.Ldap.LdapAuthenticationMethod.UsernamePassword,
                UserName = "cn=admin,dc=dalladex,dc=test", Password = "dalladex", Query = "(&(objectClass=person))"
            });
            ldap.SearchFields[0] = new RecordLookupField("givenName", "Given name");
            // Loosely, "Jo" matches John but not Jane. Strict matching needs the whole given name,
            // so "Jo" finds none and "John" finds one.
            Assert.Equal(1, Count(ldap, "givenName", "Jo"));
            ldap.EnableStrictMatching = true;
            Assert.Equal(0, Count(ldap, "givenName", "Jo"));
            Assert.Equal(1, Count(ldap, "givenName", "John"));

            // With choosing among several matches turned off, two matches keep the user on the search form.
            SelectCardSource(HostSettings());
            var wizard = Wizard(RecordLookupSettings.UsageOptions.HostLookup);
            // With choosing among several matches off, the two Smith matches raise the
            // too-many-matches flag. A single Jones match clears it on the next search.
            wizard.ShowMultipleMatches = false;
            Search(wizard, Typed("LastName", "smith"));
            Assert.True(wizard.GetSearchFormViewModel().ShowTooManyMatchesError);
            Search(wizard, Typed("LastName", "jones"));
            Assert.False(wizard.GetSearchFormViewModel().ShowTooManyMatchesError);
        }

        [Fact]
        public void SettingsKeepTheirValuesThroughXmlIncludingOlderForms()
        {
            var settings = HostSettings();
            settings.EnableStrictMatching = true;
            settings.EnableSelectFromList = false;
            var xml = settings.WriteXml();
            var connector = new HostLookupVb6Connector();
            connector.ReadXml(xml);
            // Writing, reading back and writing again gives identical XML. This includes the
            // strict-matching and select-from-list changes made above.
            Assert.Equal(xml, connector.WriteXml());
            Assert.True(connector.IsRecordLookupConfigured());
            var copy = new HostLookupVb6Connector();
            // Clone copies another connector's settings. The copy writes the same XML as the
            // source.
            copy.Clone(connector);
            Assert.Equal(xml, copy.WriteXml());

            // An older host lookup: a directory source with a flat field list; what follows the list is still read.
            var old = new HostLookupSettings();
            old.ReadXml("<HostLookupSettings><HostDataSource>1</HostDataSource><HostFieldsForLookup><Array><LBound>1</LBound><UBound>2</UBound>" +
                        "<Item1>givenName</Item1><Item2>sn</Item2></Array></HostFieldsForLookup><UseStrictMatching>True</UseStrictMatching>" +
                        "<IdFieldName>mail</IdFieldName></HostLookupSettings>");
            // The older flat array fills the search slots in order, with field names lower-cased,
            // and leaves the third slot empty. UseStrictMatching and IdFieldName come after the
            // array and are still read.
            Assert.Equal(new[] { "givenname", "sn", "" }, old.SearchFields.Take(3).Select(f => f.FieldName));
            Assert.True(old.EnableStrictMatching);
            Assert.Equal("mail", old.PrimaryKey);

            // Import lookups keep their field mappings, also when read from the VB6 form with the card source's key fields.
            var import = new ImportLookupVb6Connector();
            import.ReadV6Xml("<JDOSession><Address><DBType>" + (int)DatabaseType.Sqlite + "</DBType><ConnectionSettings>Data Source=people.db</ConnectionSettings>" +
                             "</Address><Command><SelectStatement><SelectTableChoice><TableList>People</TableList><PrimaryKey>PersonId</PrimaryKey>" +
                             "</SelectTableChoice></SelectStatement></Command></JDOSession><TokenValuePairList><Item><Token>LastName</Token>" +
                             "<Value>Surname</Value></Item><Item><Token>Photo</Token><Value>Picture</Value></Item></TokenValuePairList>",
                             "<PGKeyFields><InfoField1>LastName</InfoField1></PGKeyFields>");
            // The linked table comes from TableList in the session XML. The first search field
            // comes from InfoField1 in the card source's key fields.
            Assert.Equal("People", import.GetLinkedTable());
            Assert.Equal("LastName", import.GetLookupLogFields().GetSearchFieldName(0));
            var reread = new ImportLookupVb6Connector();
            reread.ReadXml(import.WriteXml());
            Assert.Equal(import.WriteXml(), reread.WriteXml());
            // The Photo mapping survives the write and read, with its caption taken in lower case
            // from the VB6 value "Picture".
            Assert.Contains("<FieldName>Photo</FieldName><Caption>picture</Caption>", reread.WriteXml());
            // Synchronizing with a list that holds only LastName drops the mapping for any token
            // not in the list, here Photo.
            reread.SynchronizeFieldMappingsList(Typed("LastName", "False"));
            Assert.DoesNotContain("Photo", reread.WriteXml());
        }

        [Fact]
        public void KioskModeAndTheEditionShapeTheWizard()
        {
            SelectCardSource(HostSettings());
            var wizard = Wizard(RecordLookupSettings.UsageOptions.HostLookup);
            wizard.UseSearchFieldsOnly = true;
            Assert.Equal("Lookup Host Information", wizard.GetSearchFormViewModel().Title);
            // Search fields only is kept in the Professional and Custom editions alone.
            Assert.False(wizard.GetSearchFormViewModel().UseSearchFieldsOnly);
            foreach (var edition in new[] { Edition.Professional, Edition.Custom })
            {
                // Features are re-initialized while the same wizard stays alive. The view model
                // reads the edition each time it is built, so the value changes without a new
                // controller.
                new Vb6Features().Initialize((int)Product.LobbyTrack, (int)edition, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
                Assert.True(wizard.GetSearchFormViewModel().UseSearchFieldsOnly);
            }

            // At a kiosk the visitor is addressed.
            Features.Instance().SetKioskMode(true);
            Assert.Equal("Enter Host Information", wizard.GetSearchFormViewModel().Title);
            Search(wizard, Typed("LastName", "jones"));
            Assert.Equal("Select your host from the following list.", wizard.GetSearchResultViewModel().Description);

            // Leaving the results step asks the host to check the record (adding one when none is picked) in the Lite
            // edition alone (the step runs against the double in SettingsWindowDouble.cs).
            var step = new Dalladex.RecordLookup.WizardSteps.SearchResultsWizardStep();
            var asked = new List<bool>();
            // The handler records whether a record is being added and answers no when adding and
            // yes when checking. A no makes ProcessData return false.
            step.RequestRecordCheck += (bool isAdding, ref bool response) =>
            {
                asked.Add(isAdding);
                response = !isAdding;
            };
            // In Premier, the baseline set in the constructor, leaving the step asks nothing and
            // succeeds.
            Assert.True(step.ProcessData());
            Assert.Empty(asked);
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Lite, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            // In Lite with no row picked, the check is raised with isAdding true. The handler
            // refuses, so the step stays open.
            Assert.False(step.ProcessData());
            step.dataGridSearchResults.SelectedIndex = 0;
            // With the first row picked, the check is raised with isAdding false and accepted, so
            // the step completes. The recorded answers are true, then false.
            Assert.True(step.ProcessData());
            Assert.Equal(new[] { true, false }, asked);
        }
    }
}
