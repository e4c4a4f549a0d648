/*
 * Tests the global search jobs: the search box raises ExecuteSearch with the typed text, the
 * Search helper looks through every card source, and the results wizard lets the user pick a
 * record. Each test instance makes its own MariaDB table per card source, with a random suffix on
 * the name, and drops the tables in Dispose. Search builds one OR filter over each source's lookup
 * fields and turns every matching row into a GlobalSearchResult. It also moves the status window
 * one step per source and stops when Cancel is pressed. Further tests cover the wizard's selection
 * rules, the grid's arrow and Return keys, and the status window's percentage and cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalladex.CardSource;
using Dalladex.CustomerData;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.GlobalSearch;
using Dalladex.GlobalSearch.Interop;
using Dalladex.GlobalSearch.Models;
using Dalladex.GlobalSearch.Views;
using Xunit;

namespace Dalladex.Tests.GlobalSearch
{
    /// <summary>
    /// 075's jobs: the search box hands the typed text to the host, which searches the card sources (the VB6 host's
    /// search is not in the tree: <see cref="Search"/> does it here through 012's CustomerDataManager on MariaDB) and
    /// hands the results to the results wizard, where the user picks one. The views run against the WPF double in
    /// GlobalSearchViewsDouble.cs.
    /// </summary>
    public class GlobalSearchJobTests : IDisposable
    {
        /// <summary>
        /// Eight hex characters from a new GUID are appended to every table name, for example
        /// VisitorsXXXXXXXX, so separate test instances never share a table.
        /// </summary>
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly List<CardSourceSettings> _cardSources = new List<CardSourceSettings>();

        public GlobalSearchJobTests()
        {
            // The rows are chosen so that smith matches a last name and a company in Visitors and
            // a last name in Contractors.
            _cardSources.Add(CardSource(1, "Visitors", "(1, 'Smith', 'Anna', 'Acme'), (2, 'Jones', 'Bob', 'Smithfield Ltd'), (3, 'Brown', 'Cara', 'Initech')"));
            _cardSources.Add(CardSource(2, "Contractors", "(10, 'Smithers', 'Dan', 'Buildco'), (11, 'Green', 'Eve', 'Plumbing')"));
        }

        public void Dispose()
        {
            // Drops the tables the constructor created.
            _cardSources.ForEach(c => Execute("DROP TABLE " + c.CustomerDatabaseSettings.TableInfo.TableName));
        }

        /// <summary>
        /// Each setting comes from its environment variable, with a local default when the variable
        /// is unset.
        /// </summary>
        private static DatabaseConnectionInfo MariaDb()
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            return info;
        }

        /// <summary>
        /// Opens a new connection for every statement and runs it as a non-query.
        /// </summary>
        private static void Execute(string sql)
        {
            using (var connection = MariaDb().CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A card source whose records are a table of its own, found by last name, first name and company.</summary>
        private CardSourceSettings CardSource(int id, string name, string rows)
        {
            // The table name is the card source name plus the instance key. The rows text is
            // inserted as a literal VALUES list.
            var table = name + _key;
            Execute("CREATE TABLE " + table + " (PersonId INT PRIMARY KEY, LastName VARCHAR(50), FirstName VARCHAR(50), Company VARCHAR(50))");
            Execute("INSERT INTO " + table + " VALUES " + rows);
            var cardSource = new CardSourceSettings
            {
                Id = id,
                Name = name,
                CustomerDatabaseSettings = new DalladexDatabaseSettings { DatabaseConnectionInfo = MariaDb(), TableInfo = new DalladexSchemaTable { TableName = table, PrimaryKey = "PersonId" } }
            };
            // Four lookup slots, the last one empty, match the four lookup values a
            // GlobalSearchResult takes.
            cardSource.PgKeyFields.BarcodeField = "PersonId";
            cardSource.PgKeyFields.LookupField = new[] { "LastName", "FirstName", "Company", "" };
            return cardSource;
        }

        /// <summary>
        /// The host's part on ExecuteSearch: each card source in turn, with its step in the status window, gives the
        /// records whose lookup fields hold the text; Cancel in the status window ends the search.
        /// </summary>
        private GlobalSearchResultsList Search(string text, Vb6GlobalSearchResultStatusWindowController status)
        {
            var results = new GlobalSearchResultsList();
            // The test runs before each card source, so a Cancel stops the search before the next
            // source while keeping the results found so far.
            for (var i = 0; i < _cardSources.Count && !status.WasCancelPressed(); i++)
            {
                var cardSource = _cardSources[i];
                status.ShowWindow(i + 1, _cardSources.Count, cardSource.Name);
                // Empty lookup names are dropped before the criteria are built, so no filter is
                // made for the blank fourth slot.
                var fields = cardSource.PgKeyFields.LookupField.Where(f => !string.IsNullOrEmpty(f)).ToList();
                var criteria = fields.Select(f => new FilterCriteria(f, DalladexCompareMethod.Contains, text) { LogicalOperation = JdoFilterLogicalOperation.Or }).ToList();
                // Every criterion joins the next with Or and the last ends the chain. With three
                // fields that gives LastName or FirstName or Company, each compared with Contains.
                criteria.Last().LogicalOperation = JdoFilterLogicalOperation.End;
                foreach (DataRow row in CustomerDataManager.Create(cardSource).GetCustomerRecords(criteria, true, true).AllRows)
                {
                    // All four slots are kept, with an empty string for the blank one, so each
                    // lookup value lands in its own position of the result.
                    var values = cardSource.PgKeyFields.LookupField.Select(f => string.IsNullOrEmpty(f) ? "" : row[f].ToString()).ToArray();
                    results.Add(new GlobalSearchResult(cardSource.Id.ToString(), cardSource.Name, row["PersonId"].ToString(), values[0], values[1], values[2], values[3]));
                }
            }
            // The window is hidden after every search, including one ended by Cancel.
            status.HideWindow();
            return results;
        }

        /// <summary>
        /// One line per result, for example 1 Visitors 1 Smith, so the assertions can compare plain
        /// strings.
        /// </summary>
        private static IEnumerable<string> Rows(GlobalSearchResultsList results) =>
            results.GlobalSearchResults.Select(r => r.CardSourceId + " " + r.CardSourceName + " " + r.CardHolderId + " " + r.LookupField1);

        /// <summary>
        /// Builds count results from card source 1, holders 1 to count, named Name1, Name2 and so
        /// on.
        /// </summary>
        private static GlobalSearchResultsList List(int count)
        {
            var list = new GlobalSearchResultsList();
            for (var i = 1; i <= count; i++) list.Add(new GlobalSearchResult("1", "Visitors", i.ToString(), "Name" + i, "", "", ""));
            return list;
        }

        [Fact]
        public void FindsAVisitorInAllCardSourcesFromTheSearchBox()
        {
            var box = new GlobalSearchBox();
            var status = new Vb6GlobalSearchResultStatusWindowController();
            GlobalSearchResultsList found = null;
            // Stands in for the host: it runs the search, then shows the no-records message only
            // when nothing was found.
            box.ExecuteSearch += text =>
            {
                found = Search(text, status);
                box.ShowErrorMessage(found.Count() == 0);
            };
            box.Initialize();

            // Part of a name or a company finds the records of both card sources.
            box.SearchControlGlobal.Type("smith");
            // The lines are sorted before comparing, so the order rows come back in does not
            // matter.
            Assert.Equal(new[] { "1 Visitors 1 Smith", "1 Visitors 2 Jones", "2 Contractors 10 Smithers" }, Rows(found).OrderBy(r => r));
            Assert.Equal(Visibility.Collapsed, box.noRecordsFoundTextBlock.Visibility);
            // eve matches only Eve's first name, and the third lookup value holds her company.
            box.SearchControlGlobal.Type("eve");
            Assert.Equal(new[] { "2 Contractors 11 Green" }, Rows(found));
            Assert.Equal("Plumbing", found.GlobalSearchResults[0].LookupField3);
            // The status window went through both card sources and is hidden again.
            var window = (GlobalSearchStatusWindow)Window.Shown.Last();
            // The last window shown stays on the last card source's name and is hidden once the
            // search ends.
            Assert.Equal(new object[] { false, "Contractors" }, new object[] { window.IsVisible, window.Text });

            // No match: the message shows and the text is selected for the next search.
            box.SearchControlGlobal.Type("nobody");
            Assert.Equal(0, found.Count());
            Assert.Equal(Visibility.Visible, box.noRecordsFoundTextBlock.Visibility);
            Assert.True(box.SearchControlGlobal.IsTextSelected);
        }

        [Fact]
        public void PicksARecordFromTheResults()
        {
            var wizard = new GlobalSearchResultsWizard();
            wizard.Initialize();
            var results = List(3);
            wizard.LoadRecords(results);
            wizard.ShowWizard();

            var step = wizard.globalSearchResultsWizardStep;
            // The grid shows the loaded results in order and has 7 columns.
            Assert.Equal(results.GlobalSearchResults, step.dataGridSearchResults.Items.Cast<GlobalSearchResult>());
            Assert.Equal(7, step.dataGridSearchResults.Columns.Count);
            Assert.Equal("Found 3 matching records.", step.numResultsTextBlock.Text);
            // With several results and none picked, Next stays disabled.
            Assert.False(wizard.IsNextButtonShownEnabled);

            // The user picks the second record; it is checked and Next is enabled.
            step.dataGridSearchResults.SelectedIndex = 1;
            Assert.True(wizard.IsNextButtonShownEnabled);
            Assert.Equal(new[] { false, true, false }, results.GlobalSearchResults.Select(r => r.Selected));
            Assert.Same(results.GlobalSearchResults[1], wizard.GetSelectedRecord());

            // Another pick moves the check; the next search's results replace the list.
            step.dataGridSearchResults.SelectedIndex = 2;
            // Only one result is checked at a time: picking row 2 unchecks row 1.
            Assert.Equal(new[] { false, false, true }, results.GlobalSearchResults.Select(r => r.Selected));
            var next = List(2);
            // Loading a new list replaces the grid contents, clears the selection, disables Next
            // and unchecks the old list's pick.
            wizard.LoadRecords(next);
            wizard.ShowWizard();
            Assert.Equal(2, step.dataGridSearchResults.Items.Count);
            Assert.Null(wizard.GetSelectedRecord());
            Assert.False(wizard.IsNextButtonShownEnabled);
            Assert.False(results.GlobalSearchResults[2].Selected);
        }

        [Fact]
        public void AnEmptySearchRaisesNothingAndTheMessageGoesWithTheNextKey()
        {
            var box = new GlobalSearchBox();
            var searched = new List<string>();
            box.ExecuteSearch += searched.Add;
            box.SearchControlGlobal.Text = "old";
            box.Initialize();
            // Initialize clears any text already in the search control.
            Assert.Equal("", box.SearchControlGlobal.Text);

            box.SearchControlGlobal.Type("");
            // Empty text raises no search.
            Assert.Empty(searched);

            // The message stays while focus moves inside the box, and goes when focus leaves or a key is pressed.
            box.ShowErrorMessage(true);
            // Focus moving within the box, passed as false, keeps the message, while focus leaving
            // the box, passed as true, removes it.
            box.LoseFocus(false);
            Assert.Equal(Visibility.Visible, box.noRecordsFoundTextBlock.Visibility);
            box.LoseFocus(true);
            Assert.Equal(Visibility.Collapsed, box.noRecordsFoundTextBlock.Visibility);
            box.ShowErrorMessage(true);
            // A key press hides the message. Passed false, this press raises no search, and the
            // later Type("a") raises exactly one.
            box.SearchControlGlobal.Type("a", false);
            Assert.Equal(Visibility.Collapsed, box.noRecordsFoundTextBlock.Visibility);
            box.SearchControlGlobal.Type("a");
            Assert.Equal(new[] { "a" }, searched);
        }

        [Fact]
        public void OneResultIsChosenAtOnceAndNoneShowsTheMessage()
        {
            var wizard = new GlobalSearchResultsWizard();
            wizard.Initialize();
            var one = List(1);
            wizard.LoadRecords(one);
            wizard.ShowWizard();
            var step = wizard.globalSearchResultsWizardStep;
            // A single result is checked at once and enables Next, and the count text uses the
            // singular record.
            Assert.Equal("Found 1 matching record.", step.numResultsTextBlock.Text);
            Assert.True(wizard.IsNextButtonShownEnabled);
            Assert.True(one.GlobalSearchResults[0].Selected);
            Assert.Same(one.GlobalSearchResults[0], wizard.GetSelectedRecord());

            // A null list keeps what is shown.
            wizard.LoadRecords(null);
            Assert.Same(one.GlobalSearchResults[0], wizard.GetSelectedRecord());

            // An empty list shows the plural count 0 and the no-records message, with nothing
            // selected and Next disabled.
            wizard.LoadRecords(new GlobalSearchResultsList());
            wizard.ShowWizard();
            Assert.Equal("Found 0 matching records.", step.numResultsTextBlock.Text);
            Assert.Equal(Visibility.Visible, step.noRecordsFoundTextBlock.Visibility);
            Assert.False(wizard.IsNextButtonShownEnabled);
            Assert.Null(wizard.GetSelectedRecord());
        }

        [Fact]
        public void ArrowKeysStayInTheListAndReturnMovesOn()
        {
            var wizard = new GlobalSearchResultsWizard();
            wizard.Initialize();
            wizard.LoadRecords(List(2));
            wizard.ShowWizard();
            var grid = wizard.globalSearchResultsWizardStep.dataGridSearchResults;

            // Up with nothing selected is handled and leaves the index at -1.
            Assert.True(grid.Press(Key.Up));
            Assert.Equal(-1, grid.SelectedIndex);
            grid.Press(Key.Down);
            grid.Press(Key.Down);
            // Three presses of Down on two rows stop at the last row, index 1.
            grid.Press(Key.Down);
            Assert.Equal(1, grid.SelectedIndex);
            grid.Press(Key.Up);
            grid.Press(Key.Up);
            Assert.Equal(0, grid.SelectedIndex);
            // Return is handled and asks the wizard step to move forward exactly once.
            Assert.True(grid.Press(Key.Return));
            Assert.Equal(1, wizard.globalSearchResultsWizardStep.MoveForwardRequests);
        }

        [Fact]
        public void TheStatusWindowShowsTheStepAndTakesACancel()
        {
            var status = new Vb6GlobalSearchResultStatusWindowController();
            Assert.False(status.WasCancelPressed());
            // Hiding before showing is handled.
            status.HideWindow();

            // Step 1 of 4 shows 25%, and step 3 of 4 shows 75%.
            status.ShowWindow(1, 4, "Visitors");
            var window = (GlobalSearchStatusWindow)Window.Shown.Last();
            Assert.Equal(new object[] { true, "Visitors", "25%" }, new object[] { window.IsVisible, window.Text, window.PercentageTextBlock.Text });
            status.ShowWindow(3, 4, "Contractors");
            // Later steps update the same window rather than opening a new one.
            Assert.Same(window, Window.Shown.Last());
            Assert.Equal("75%", window.PercentageTextBlock.Text);

            // Cancel is recorded and the window text changes to the canceling message.
            window.ClickCancel();
            Assert.True(status.WasCancelPressed());
            Assert.Equal("Canceling search...", window.Text);
        }

        [Fact]
        public void ACancelCountsPartWayThroughASearchOfMoreThanAHundredSteps()
        {
            var status = new Vb6GlobalSearchResultStatusWindowController();
            // Step 150 of 400, more than a hundred steps with the search part way through, must
            // still record a Cancel.
            status.ShowWindow(150, 400, "Visitors");
            ((GlobalSearchStatusWindow)Window.Shown.Last()).ClickCancel();
            Assert.True(status.WasCancelPressed());
        }
    }
}
