/*
 * Integration tests for the filter editor and saved-filter list against MariaDB. Each test builds
 * a filter through the view models or the window double, turns it into WHERE text, and runs it on
 * a three-row table. A random card-source id keeps this run's saved filters apart on the visitor
 * server. The constructor points the shared data manager and Features at the test database,
 * creates the table and fills the column list. Dispose deletes the saved filters and the table,
 * then resets both singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.FilterUi;
using Dalladex.Database.FilterUi.ViewModels;
using Dalladex.Database.FilterUi.Views;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Filters;
using Dalladex.VeldaVio.Models;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.FilterUi
{
    /// <summary>
    /// 052's filter editor (J152) and saved-filter list (J153) on MariaDB: the filter the user builds selects the rows
    /// of a card-source table, and saved filters are added, edited and deleted on the visitor server. The WPF windows
    /// run against the double in FilterWindowDouble.cs, which plays the user.
    /// </summary>
    public class FilterUiJobTests : IDisposable
    {
        /// <summary>
        /// The range keeps the id at six digits. Dispose deletes every saved filter stored under
        /// this id.
        /// </summary>
        private readonly int _cardSourceId = new Random().Next(100000, 900000);
        private readonly string _table = "Visitors" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly DatabaseConnectionInfo _info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
        private readonly VbDalladexColumnList _columns = new VbDalladexColumnList();
        private readonly VbLiterals _literals = new VbLiterals { DbType = DatabaseType.MySql, IdentifierPrefix = "`", IdentifierSuffix = "`" };

        public FilterUiJobTests()
        {
            _info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            _info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            _info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            _info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            // The data manager is a process-wide singleton. Saved-filter calls below reach this
            // database through it, and Dispose resets it.
            VeldaVioDataManager.Instance().ConnectionInfo = _info;
            new Vb6Features().Initialize((int)Product.DalladexBadger, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            Execute("CREATE TABLE " + _table + " (Id INTEGER PRIMARY KEY AUTO_INCREMENT, FirstName VARCHAR(50), Company VARCHAR(50), " +
                    "Visits INT, Visited DATE, Active BOOLEAN, Note VARCHAR(50))");
            // The rows are built so each condition separates them: two share the company Navy, two
            // have 1 visit, one has a note, and each has a distinct date and active flag.
            Execute("INSERT INTO " + _table + " (FirstName, Company, Visits, Visited, Active, Note) VALUES " +
                    "('Ada', 'Brixton Ltd', 1, '2024-01-01', 1, NULL), ('Grace', 'Navy', 3, '2024-01-02', 0, 'vip'), ('Alan', 'Navy', 1, '2024-01-03', 1, NULL)");
            // The column list is read from the live schema, so the grid offers conditions based on
            // the types MariaDB reports.
            _columns.GetList().AddRange(DalladexDatabaseFactory.GetDalladexSchemaColumns(_info, _table).Values);
            // The window double and message box record every opening in static lists. Clearing
            // them here keeps the checks of Opened.Last() to this test.
            FilterWindow.Opened.Clear();
            Dalladex.Database.FilterUi.Controllers.MessageBox.Shown.Clear();
        }

        public void Dispose()
        {
            // Deleting by the card-source id column alone removes every filter this test saved,
            // whatever its name.
            new FilterTable { CardSourceId = _cardSourceId }.DeleteFromVeldaVio(new List<string> { FilterTable.ColumnCardSourceId });
            Execute("DROP TABLE " + _table);
            Features.Reset();
            VeldaVioDataManager.Instance().Reset();
        }

        private void Execute(string sql)
        {
            using (var connection = _info.CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The first names of the rows the filter selects, as the host runs it.</summary>
        private string Select(VbRecordFilter filter)
        {
            // Backtick literals quote identifiers the MySQL way. An empty condition means no
            // WHERE, so an empty filter selects every row.
            var where = filter.GetMatchCondition(_literals, false);
            var names = new List<string>();
            using (var connection = _info.CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT FirstName FROM " + _table + (where == "" ? "" : " WHERE " + where) + " ORDER BY FirstName";
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        names.Add(reader.GetString(0));
            }
            // Names come back sorted and joined by commas, so the expected strings are fixed.
            return string.Join(",", names);
        }

        /// <summary>Fills a criteria row as the grid does: the field, a condition its list offers, then the value.</summary>
        private void Fill(JdoFilterCriteriaViewModel row, string column, DalladexCompareMethod method, JdoColumnValueType valueType, string value)
        {
            // The order matters. CompareMethodSource depends on the chosen left value's type, and
            // the blank dropdown's visibility depends on the chosen method, so each step reads
            // what the previous one set.
            row.SchemaColumn = _columns.GetList().Single(c => string.Equals(c.ColumnName, column, StringComparison.OrdinalIgnoreCase));
            row.LeftValue = new ColumnValue { ColumnValueType = JdoColumnValueType.ColumnName, Value = row.SchemaColumn.ColumnName };
            row.CompareMethod = row.CompareMethodSource.Single(pair => pair.Value == method);
            // Conditions such as Is take a blank choice (Null here) in place of a typed right
            // value.
            if (row.VisibilityBlankCombobox == Visibility.Visible)
                row.BlankValue = new BlankSource().Single(pair => pair.Value == BlankValue.Null);
            else
                row.RightValue = new ColumnValue { ColumnValueType = valueType, Value = value };
        }

        private bool ShowDialog(ref VbRecordFilter filter, Action<FilterWindow> user)
        {
            // The window double runs this action in place of a real user when the dialog opens.
            FilterWindow.User = user;
            // The return value is what the dialog reports on close: true after OK and false after
            // Cancel, as the tests below check.
            return new VbFilterUiConnector().ShowRecordFilterDialog(ref filter, _columns, _cardSourceId, 1, true, true, true, false, false, "");
        }

        private VbRecordFilter NavyFilter()
        {
            var filter = new VbRecordFilter();
            ShowDialog(ref filter, window =>
            {
                // Filtered-records mode is chosen first, so the dialog uses the criteria list
                // filled next.
                window.ClickFilteredRecords();
                Fill(window.FilterControl1.ViewModel.FilterCriteriaList[0], "Company", DalladexCompareMethod.Matches, JdoColumnValueType.String, "Navy");
                window.ClickOk();
            });
            return filter;
        }

        [Fact]
        public void EditsARecordFilterThatSelectsTheRows()
        {
            var filter = NavyFilter();
            Assert.Equal("Alan,Grace", Select(filter));

            // The dialog opens on the caller's filter; an OR on the last row adds the row for the next condition.
            Assert.True(ShowDialog(ref filter, window =>
            {
                var control = window.FilterControl1;
                // Setting Or on the only row adds a second row, which the next Fill uses.
                control.ChooseLink(control.ViewModel.FilterCriteriaList[0], JdoFilterLogicalOperation.Or);
                Fill(control.ViewModel.FilterCriteriaList[1], "Visited", DalladexCompareMethod.Before, JdoColumnValueType.String, "2024-01-02");
                window.ClickOk();
            }));
            // The window opened with the single Navy criterion from the caller's filter.
            Assert.Equal("Navy", FilterWindow.Opened.Last().FilterCriteriaList.Single().RightValue.Value);
            // The Navy condition OR the earlier-date condition now covers all three rows.
            Assert.Equal("Ada,Alan,Grace", Select(filter));
        }

        [Fact]
        public void ManagesACardSourcesSavedFilters()
        {
            Assert.True(new VeldaVioFilter(new RecordFilter { Name = "Everyone" }, _cardSourceId).AddToServer());
            var list = new FilterListControlViewModel(_cardSourceId, 1, _columns.GetList(), false);
            // A filter saved with no criteria loads with an empty criteria list.
            Assert.Empty(list.GetFilterByName("Everyone").FilterCriteriaList);

            // New: the filter window, then the server.
            FilterWindow.User = window =>
            {
                Fill(window.FilterControl1.ViewModel.FilterCriteriaList[0], "Company", DalladexCompareMethod.Matches, JdoColumnValueType.String, "Navy");
                window.FilterName = "Navy";
                window.ClickOk();
            };
            RecordFilter added;
            // AddNewFilter opens the window, which the User action fills, and then stores the
            // result on the server.
            Assert.True(list.AddNewFilter(out added));
            Assert.Equal("Navy", list.GetFilterByName("Navy").FilterCriteriaList.Single().RightValue.Value);

            // Edit, inside a server lock: the window opens on the saved filter and the change is stored.
            bool notFound;
            FilterWindow.User = window =>
            {
                Fill(window.FilterControl1.ViewModel.FilterCriteriaList[0], "Company", DalladexCompareMethod.Contains, JdoColumnValueType.String, "rixt");
                window.ClickOk();
            };
            // EditFilter works by index into FilterList and reports through notFound whether the
            // saved filter had gone.
            Assert.True(list.EditFilter(list.FilterList.FindIndex(f => f.Name == "Everyone"), out notFound));
            var saved = new VbRecordFilter();
            // The edit is read back from the server rather than from the list, proving it was
            // stored. Contains "rixt" then matches only the first row's company.
            saved.SetRecordFilter(VeldaVioDataManager.Instance().GetRecordFilterListForCardSource(_cardSourceId).Single(f => f.Name == "Everyone"));
            Assert.Equal("Ada", Select(saved));

            // Delete, after the user confirms.
            Assert.True(list.DeleteFilter(list.FilterList.FindIndex(f => f.Name == "Everyone"), out notFound));
            // The server and the in-memory list both keep only the filter added above.
            Assert.Equal(new[] { "Navy" }, VeldaVioDataManager.Instance().GetRecordFilterListForCardSource(_cardSourceId).Select(f => f.Name));
            Assert.Equal(new[] { "Navy" }, list.FilterList.Select(f => f.Name));
        }

        /// <summary>Each condition the grid offers for a column's type, and the rows it selects.</summary>
        [Theory]
        [InlineData("Company", DalladexCompareMethod.Matches, JdoColumnValueType.String, "Navy", "Alan,Grace")]
        [InlineData("Company", DalladexCompareMethod.NotMatches, JdoColumnValueType.String, "Navy", "Ada")]
        [InlineData("Company", DalladexCompareMethod.Contains, JdoColumnValueType.String, "rixt", "Ada")]
        [InlineData("Company", DalladexCompareMethod.NotContains, JdoColumnValueType.String, "av", "Ada")]
        [InlineData("Company", DalladexCompareMethod.StartsWith, JdoColumnValueType.String, "Na", "Alan,Grace")]
        [InlineData("Company", DalladexCompareMethod.NotStartsWith, JdoColumnValueType.String, "Na", "Ada")]
        [InlineData("Company", DalladexCompareMethod.EndsWith, JdoColumnValueType.String, "Ltd", "Ada")]
        [InlineData("Company", DalladexCompareMethod.NotEndsWith, JdoColumnValueType.String, "vy", "Ada")]
        [InlineData("Note", DalladexCompareMethod.Is, JdoColumnValueType.None, "", "Ada,Alan")]
        [InlineData("Note", DalladexCompareMethod.IsNot, JdoColumnValueType.None, "", "Grace")]
        [InlineData("Visits", DalladexCompareMethod.Equal, JdoColumnValueType.FixedNumber, "1", "Ada,Alan")]
        [InlineData("Visits", DalladexCompareMethod.NotEqual, JdoColumnValueType.FixedNumber, "1", "Grace")]
        [InlineData("Visits", DalladexCompareMethod.LessThan, JdoColumnValueType.FixedNumber, "3", "Ada,Alan")]
        [InlineData("Visits", DalladexCompareMethod.LessThanOrEqual, JdoColumnValueType.FixedNumber, "1", "Ada,Alan")]
        [InlineData("Visits", DalladexCompareMethod.GreaterThan, JdoColumnValueType.FixedNumber, "1", "Grace")]
        [InlineData("Visits", DalladexCompareMethod.GreaterThanOrEqual, JdoColumnValueType.FixedNumber, "3", "Grace")]
        [InlineData("Visited", DalladexCompareMethod.On, JdoColumnValueType.String, "2024-01-02", "Grace")]
        [InlineData("Visited", DalladexCompareMethod.NotOn, JdoColumnValueType.String, "2024-01-02", "Ada,Alan")]
        [InlineData("Visited", DalladexCompareMethod.Before, JdoColumnValueType.String, "2024-01-02", "Ada")]
        [InlineData("Visited", DalladexCompareMethod.After, JdoColumnValueType.String, "2024-01-02", "Alan")]
        [InlineData("Visited", DalladexCompareMethod.NotAfter, JdoColumnValueType.String, "2024-01-02", "Ada,Grace")]
        [InlineData("Visited", DalladexCompareMethod.NotBefore, JdoColumnValueType.String, "2024-01-02", "Alan,Grace")]
        [InlineData("Active", DalladexCompareMethod.BooleanEqual, JdoColumnValueType.FixedBoolean, "True", "Ada,Alan")]
        [InlineData("Active", DalladexCompareMethod.BooleanNotEqual, JdoColumnValueType.FixedBoolean, "True", "Grace")]
        public void EachOfferedConditionSelectsItsRows(string column, DalladexCompareMethod method, JdoColumnValueType valueType, string value, string expected)
        {
            var row = new JdoFilterCriteriaViewModel();
            // Fill chooses a blank for Is and IsNot, and a typed right value otherwise, so one
            // Theory covers both kinds of condition.
            Fill(row, column, method, valueType, value);
            // Every condition on offer has a caption; only the unset one is blank.
            Assert.All(row.CompareMethodSource.Skip(1), pair => Assert.NotEqual("", pair.Key));

            // A view model built from an empty filter starts with one blank row at index 0, which
            // is replaced by the filled row.
            var viewModel = FilterViewModel.CreateFromJdoFilter(new RecordFilter(), _columns.GetList());
            viewModel.FilterCriteriaList[0] = row;
            viewModel.FilterOption = JdoFilterOption.UseCriteriaList;
            var filter = new VbRecordFilter();
            filter.SetRecordFilter(viewModel.ToFilter());
            IncompleteFilterError error;
            // The filter must pass validation against the column list before it is run, so an
            // incomplete criterion would fail here instead of producing bad SQL.
            Assert.True(filter.GetRecordFilter().IsValidFilter(_columns.GetList(), out error));
            Assert.Equal(expected, Select(filter));
        }

        [Fact]
        public void ChoosingIsOnAColumnTellsTheGridToShowTheBlankDropDown()
        {
            var row = new JdoFilterCriteriaViewModel();
            var raised = new List<string>();
            row.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            Fill(row, "Note", DalladexCompareMethod.Is, JdoColumnValueType.None, "");
            // Choosing Is swaps the value editor for the blank dropdown, so all three display
            // properties must be re-announced for the grid to redraw.
            Assert.Contains("VisibilityBlankCombobox", raised);
            Assert.Contains("VisibilityTextBlock", raised);
            Assert.Contains("RhsValueHyperlinkText", raised);
        }

        [Fact]
        public void PickingALeftValueOfAnotherTypeTellsTheGridToReReadTheConditions()
        {
            var row = new JdoFilterCriteriaViewModel();
            Fill(row, "Company", DalladexCompareMethod.Matches, JdoColumnValueType.String, "Navy");
            var raised = new List<string>();
            row.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            // Changing the left value from a string column to a fixed number changes which
            // conditions apply.
            row.LeftValue = new ColumnValue { ColumnValueType = JdoColumnValueType.FixedNumber, Value = "1" };
            Assert.Contains("CompareMethodSource", raised);
            // The refreshed list offers numeric comparisons such as GreaterThan.
            Assert.Contains(row.CompareMethodSource, pair => pair.Value == DalladexCompareMethod.GreaterThan);
        }

        [Fact]
        public void ReopeningKeepsABlankRowWithTheEmptyBlankOption()
        {
            var filter = new VbRecordFilter();
            Assert.True(ShowDialog(ref filter, window =>
            {
                window.ClickFilteredRecords();
                var row = window.FilterControl1.ViewModel.FilterCriteriaList[0];
                Fill(row, "Note", DalladexCompareMethod.Is, JdoColumnValueType.None, "");
                // The blank choice is set back to None after Fill chose Null, leaving the row
                // incomplete.
                row.BlankValue = new BlankSource().Single(pair => pair.Value == BlankValue.None);
                window.ClickOk();
            }));
            ShowDialog(ref filter, window => window.ClickCancel());
            // The reopened window still shows the row with its Note column, even though its blank
            // option is empty.
            Assert.Equal("Note", (string)FilterWindow.Opened.Last().FilterCriteriaList.Single().LeftValue.Value, ignoreCase: true);
        }

        [Fact]
        public void AnEmptyFilterSelectsEveryRow()
        {
            var filter = NavyFilter();
            Assert.True(ShowDialog(ref filter, window =>
            {
                // Clear Filter removes the Navy criterion, so the filter yields no WHERE text.
                window.FilterControl1.ClickClearFilter();
                window.ClickOk();
            }));
            Assert.Equal("Ada,Alan,Grace", Select(filter));
        }

        [Fact]
        public void CancelKeepsTheCallersFilter()
        {
            Assert.True(new VeldaVioFilter(new RecordFilter { Name = "Everyone" }, _cardSourceId).AddToServer());
            var filter = NavyFilter();

            // Cancel returns false and leaves the ref filter as it was.
            Assert.False(ShowDialog(ref filter, window => window.ClickCancel()));
            // After loading a saved filter in a load dialog whose list was changed, Cancel still writes nothing back.
            Assert.False(ShowDialog(ref filter, window =>
            {
                window.ClickLoadFilter();
                // Loading a saved filter marks the list as modified, but Cancel must still discard
                // the loaded filter.
                Assert.True(window.FilterListModified);
                window.ClickCancel();
            }));
            // The filter still selects only the two Navy rows, so neither cancelled dialog changed
            // it.
            Assert.Equal("Alan,Grace", Select(filter));
        }
    }
}
