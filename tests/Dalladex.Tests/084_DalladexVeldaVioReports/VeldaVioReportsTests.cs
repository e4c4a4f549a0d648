/*
 * Runs the SQL built by the report, chart and attendance classes against log rows inserted in
 * MariaDB, and checks which of this test's rows come back. The constructor fixes the culture to
 * en-US, sets a feature profile, points the shared manager at the database and inserts two users,
 * two locations and two card sources. Log adds entries with those defaults, Run executes a query
 * in MSSQL mode, and LogIds keeps only the ids of this test's log rows in the report's order. Some
 * tests call Features.Init again partway through to show how the feature profile changes the
 * query. Dispose deletes rows newest first and restores features and culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.VeldaVio.Reports;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.Reports
{
    /// <summary>
    /// The log reports: the SQL that the COM classes build, run over log entries on MariaDB (the schema and the
    /// action names that .ci/run loads). The SQL is SQL Server's, so it runs in MariaDB's MSSQL mode ([names]).
    /// </summary>
    public class VeldaVioReportsTests : IDisposable
    {
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly List<IMapsToTable> _added = new List<IMapsToTable>();
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();
        /// <summary>
        /// Captured when the instance is built, before the constructor switches cultures, so
        /// Dispose can put it back.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Ids of the fixture rows, set once in the constructor. Log's defaults and the report
        /// calls use them as the current user, location and group.
        /// </summary>
        private readonly int _userA, _userB, _lobby, _dock, _visitors, _staff;

        public VeldaVioReportsTests()
        {
            // Fixes the thread culture for the whole test, whatever the machine's setting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // The feature profile decides which filters the SQL applies. Later tests switch
            // profiles, and Dispose calls Features.Reset.
            Features.Instance().Init(Product.LobbyTrack, Edition.Premier, DesignerMode.FullControl, ApplicationInterface.DataCenter);
            _manager.Reset();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            info.Password = Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            _manager.ConnectionInfo = info;

            // Add has already inserted the row, so its generated id is available.
            _userA = Add(new UserTable { UserName = "a" + _key, FullName = "Guard A" }).Id.Value;
            _userB = Add(new UserTable { UserName = "b" + _key, FullName = "Guard B" }).Id.Value;
            _lobby = Add(new LocationTable { Name = "Lobby " + _key }).Id.Value;
            _dock = Add(new LocationTable { Name = "Dock " + _key }).Id.Value;
            _visitors = Add(new CardSourceTable { Name = "Visitors " + _key }).Id.Value;
            _staff = Add(new CardSourceTable { Name = "Staff " + _key }).Id.Value;
        }

        public void Dispose()
        {
            _added.Reverse();
            _added.ForEach(row => _manager.Delete(row));
            _manager.Reset();
            Features.Reset();
            Thread.CurrentThread.CurrentCulture = _culture;
        }

        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        private T Add<T>(T row) where T : IMapsToTable
        {
            _manager.Insert(row);
            _added.Add(row);
            return row;
        }

        /// <summary>A log entry as the workstation writes it; the defaults are user A at the lobby in the visitor group, a granted check-in.</summary>
        private int Log(DateTime when, int? user = null, int? location = null, int? cardSource = null, ActionType action = ActionType.CheckInAccessGranted, string holder = "H1", string lookup1 = null, string hostLookup1 = null)
        {
            // The holder gets the key appended, so the default "H1" becomes "H1" plus the key.
            // Result and flag are always Success and CheckInOut.
            return Add(new LogPersonTable
            {
                DateOfEvent = when, UserId = user ?? _userA, LocationId = location ?? _lobby, CardSourceId = cardSource ?? _visitors,
                ActionId = (int)action, ResultId = (int)ReportFilterActions.LogChoiceResults.Success, FlagId = (int)ActionTypeFlag.CheckInOut,
                CardHolderId = holder + _key, LookupField1 = lookup1, HostBorrowerLookupField1 = hostLookup1
            }).Id.Value;
        }

        /// <summary>Runs a report's SQL as the program does, with SQL Server's [names].</summary>
        private DataTable Run(string sql)
        {
            // An empty string here means the filters built no query at all.
            Assert.False(string.IsNullOrEmpty(sql));
            // The using block closes the connection after the rows are copied out.
            using (var connection = _manager.Database.CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                // sql_mode is per session, so it has to be set on this same connection before the
                // query. MSSQL mode lets MariaDB accept the [bracketed] names.
                command.CommandText = "SET SESSION sql_mode = 'MSSQL'";
                command.ExecuteNonQuery();
                command.CommandText = sql;
                // DataTable.Load copies every row, so the reader and connection can close before
                // the table is used.
                var table = new DataTable();
                using (var reader = command.ExecuteReader())
                    table.Load(reader);
                return table;
            }
        }

        private static VbStringList List(params int[] ids)
        {
            // Ids are formatted with the invariant culture, not the thread culture.
            return new VbStringList(ids.Select(id => id.ToString(CultureInfo.InvariantCulture)).ToList());
        }

        /// <summary>The log ids of the report, as the report names them, in the report's order.</summary>
        private List<int> LogIds(VbReportFilters filters)
        {
            // The sixth argument is 1. The last test shows that 0 prefixes the query with TOP 200.
            var sql = filters.GetCommandStringForReport(_lobby, _visitors, null, _userA, true, 1, List(_visitors, _staff));
            // Rows from other tests or older data are dropped, and the query's own order is kept.
            return Run(sql).Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["Log ID"])).Where(id => _added.OfType<LogPersonTable>().Any(log => log.Id == id)).ToList();
        }

        [Fact]
        public void TodaysReportListsTodaysEntriesOfTheCurrentUserLocationAndGroup()
        {
            var today = DateTime.Today.AddHours(9);
            var first = Log(today);
            // A later entry with a different action still counts as today's.
            var second = Log(today.AddHours(1), action: ActionType.Visit_Found);
            // These four are excluded: another user, another location, another group, and
            // yesterday.
            Log(today, user: _userB);
            Log(today, location: _dock);
            Log(today, cardSource: _staff);
            Log(today.AddDays(-1));

            // The program keeps the filters as XML between runs.
            var saved = new VbReportFilters();
            saved.BuildTodaysReportFilters();
            var filters = new VbReportFilters();
            // The report runs on the copy read back from XML, so the test also covers writing and
            // reading the filters.
            filters.ReadObject(saved.WriteObject());

            // Newest first: the query ends in ORDER BY logPerson.ID DESC, and second was inserted
            // after first.
            Assert.Equal(new[] { second, first }, LogIds(filters));
            // Fetches the display columns for the first entry, with only the visitor group
            // allowed.
            var row = Run(filters.GetCommandStringForReport(_lobby, _visitors, null, _userA, false, 1, List(_visitors))).Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Log ID"]) == first);
            Assert.Equal(new object[] { "Check In Access Granted", "Success", "Lobby " + _key, "Visitors " + _key, "a" + _key },
                new[] { row["Action"], row["Result"], row["Location"], row["Group"], row["UserName"] });
        }

        [Fact]
        public void ChartCountsTheCheckInsPerDayForTheSelectedGroupAndLocation()
        {
            var today = DateTime.Today.AddHours(10);
            // Two days ago a granted check-in. Today a granted check-in, a denied one at 11:00, a
            // Print and a dock entry.
            Log(today.AddDays(-2));
            Log(today);
            Log(today.AddHours(1), action: ActionType.CheckInAccessDenied);
            Log(today, action: ActionType.Print);
            Log(today, location: _dock);

            var chart = new VbChartFilters();
            var actions = chart.ActionFilter;
            actions.ActionChoice = ReportFilterActions.LogChoiceActions.ActionList;
            // Fills the action list from the chart action, so printing is left out of the counts.
            actions.GenerateActionListForChartAction(ChartFilters.ChartActions.CheckInByDate);
            // The range runs from two days ago to tomorrow.
            chart.DateFilter = new VbReportFilterDate { DateOption = ReportFilterDate.LogChoiceDateRange.Custom, StartDate = DateTime.Today.AddDays(-2), EndDate = DateTime.Today.AddDays(1) };
            chart.LocationFilter.LocationOption = LogChoiceLocation.SelectedLocations;
            chart.LocationFilter.LocationList = List(_lobby);
            chart.CardSourceFilter.CardSourceOption = ReportFilterCardSources.LogChoiceCardSources.SelectedCardholderGroups;
            chart.CardSourceFilter.CardSourceList = List(_visitors);
            // The interval follows from the date choice. This span gives Days.
            chart.UpdateIntervalForDateChoice();
            Assert.Equal(ChartFilters.ChartIntervals.Days, chart.Inverval);

            var row = Run(chart.GetCommandStringForChart(_visitors, _lobby, List(_visitors, _staff))).Rows.Cast<DataRow>().Single();
            // Group and location names, then one count per day: 1 two days ago, 0 yesterday, 2
            // today (granted plus denied; Print and dock excluded). COUNT returns BIGINT, hence
            // the longs.
            Assert.Equal(new object[] { "Visitors " + _key, "Lobby " + _key, 1L, 0L, 2L }, row.ItemArray);
        }

        [Fact]
        public void AttendanceListsTheClosedSessionsOfACardholderAndSumsTheHours()
        {
            var holder = "H1" + _key;
            var yesterday = DateTime.Today.AddDays(-1).AddHours(8);
            // The holder has a 5-hour and a 3-hour closed session, an open session today with no
            // DateOut, and a 1-hour session in the staff group.
            Add(new LogAttendanceTable { CardSourceId = _visitors, CardHolderId = holder, DateIn = yesterday, DateOut = yesterday.AddHours(5), HoursWorked = 5, LookupField1 = "Acme" });
            Add(new LogAttendanceTable { CardSourceId = _visitors, CardHolderId = holder, DateIn = DateTime.Today.AddHours(8), DateOut = DateTime.Today.AddHours(11), HoursWorked = 3, LookupField1 = "Zeta" });
            Add(new LogAttendanceTable { CardSourceId = _visitors, CardHolderId = holder, DateIn = DateTime.Today.AddHours(12) });
            Add(new LogAttendanceTable { CardSourceId = _staff, CardHolderId = holder, DateIn = yesterday, DateOut = yesterday.AddHours(1), HoursWorked = 1 });

            var attendance = new VbAttendanceUtilities();
            var allTime = new VbReportFilterDate { DateOption = ReportFilterDate.LogChoiceDateRange.All };
            var today = new VbReportFilterDate { DateOption = ReportFilterDate.LogChoiceDateRange.CurrentDay };

            // Only the two closed sessions in the visitor group come back, oldest first. The open
            // session and the staff session are absent.
            var sessions = Run(attendance.GetAttendanceQueryForCardHolderOverTime(_visitors, holder, allTime)).Rows.Cast<DataRow>();
            Assert.Equal(new[] { 5.0, 3.0 }, sessions.Select(row => Convert.ToDouble(row["HoursWorked"])));
            // Today's total is 3: the open session adds nothing.
            Assert.Equal(3.0, Convert.ToDouble(Run(attendance.GetTotalHoursWorkedQueryForCardHolderOverTime(_visitors, holder, today)).Rows[0]["AccumulatedHours"]));
            var group = Run(attendance.GetAttendanceQueryForGroupOverTime(_visitors, allTime)).Rows.Cast<DataRow>().Where(row => (string)row["CardHolderID"] == holder);
            // The second row carries 8 = 5 + 3, so AccumulatedHours builds up across the holder's
            // sessions.
            Assert.Equal(new[] { 5.0, 8.0 }, group.Select(row => Convert.ToDouble(row["AccumulatedHours"])));
            // Group totals are split by each field that has a caption.
            var captions = new TokenValueDictionary { { ((int)DatabaseUtilities.RegisteredCardFields.CustomField1Idx).ToString(CultureInfo.InvariantCulture), "Company" } };
            var totals = Run(attendance.GetTotalHoursQueryForGroupOverTime(_visitors, allTime, captions)).Rows.Cast<DataRow>().Where(row => (string)row["CardHolderID"] == holder);
            // One total per LookupField1 value, 5 and 3. The texts are sorted because the query's
            // order is not asserted.
            Assert.Equal(new[] { "Acme:5", "Zeta:3" }, totals.Select(row => row["LookupField1"] + ":" + row["AccumulatedHours"]).OrderBy(text => text));
        }

        /// <summary>The filter window's criteria: a log column on the left, the typed text on the right (ReportFieldFiltersWindow.ReadValuesFromUi).</summary>
        private static VbFilterCriteria FieldCriteria(int field, bool hostBorrower, DalladexCompareMethod method, string text)
        {
            var item = new VbFilterCriteria { CompareMethod = method };
            item.SetLeftValueType(JdoColumnValueType.ColumnName);
            // Field 1 with the hostBorrower flag selects the cardholder's or the host/borrower's
            // lookup column. The third argument is true.
            item.SetLeftValue(Utilities.GetLogPersonLookupFieldColumnName(field, hostBorrower, true));
            item.SetRightValueType(JdoColumnValueType.String);
            item.SetRightValue(text);
            return item;
        }

        [Fact]
        public void FieldFiltersFromTheFilterWindowNarrowTheReport()
        {
            var today = DateTime.Today.AddHours(9);
            // Three entries with different first lookup and host lookup values.
            var smith = Log(today, lookup1: "Smith", hostLookup1: "Jones");
            var smithers = Log(today, lookup1: "Smithers", hostLookup1: "Brown");
            Log(today, lookup1: "Miller", hostLookup1: "Jones");

            var filters = new VbReportFilters();
            filters.BuildTodaysReportFilters();
            // Contains on the typed text matches the first lookup of the first two entries,
            // "Smith" and "Smithers".
            filters.SearchFieldFilter.AddFieldFilterCriteria(FieldCriteria(1, false, DalladexCompareMethod.Contains, "Smith"));
            Assert.Equal(new[] { smithers, smith }, LogIds(filters));

            // The host filter is added on top of the first one, so only the entry whose host
            // lookup is "Jones" and whose first lookup contains the text is left.
            filters.HostBorrowerSearchFieldFilter.AddFieldFilterCriteria(FieldCriteria(1, true, DalladexCompareMethod.Matches, "Jones"));
            Assert.Equal(new[] { smith }, LogIds(filters));

            // Without host or borrower lookup the host filter is not applied.
            Features.Instance().Init(Product.TimeTrack, Edition.Premier, DesignerMode.FullControl, ApplicationInterface.DataCenter);
            Assert.Equal(new[] { smithers, smith }, LogIds(filters));
        }

        [Fact]
        public void AFilterAssignedFromAnotherChangesApartFromIt()
        {
            var date = new VbReportFilterDate { DateOption = ReportFilterDate.LogChoiceDateRange.Yesterday };
            var dateCopy = new VbReportFilterDate();
            // AssignObject copies the settings, so the copy can change without touching the
            // original.
            dateCopy.AssignObject(date);
            dateCopy.DateOption = ReportFilterDate.LogChoiceDateRange.All;
            Assert.Equal(ReportFilterDate.LogChoiceDateRange.Yesterday, date.DateOption);

            var fields = new VbReportFilterLookupSearchFields();
            fields.AddFieldFilterCriteria(FieldCriteria(1, false, DalladexCompareMethod.Contains, "Smith"));
            var fieldsCopy = new VbReportFilterLookupSearchFields();
            fieldsCopy.AssignObject(fields);
            // Both filters produce the same SQL after the copy.
            Assert.Equal(fields.GetSqlString(false), fieldsCopy.GetSqlString(false));
            fieldsCopy.ClearReportFieldFilters();
            // Clearing the copy leaves the original with one criterion, so the list of criteria
            // was not shared.
            Assert.Equal(1, fields.GetCriteriaCount());
        }

        [Theory]
        [InlineData(DalladexCompareMethod.Equal, "Acme", "Acme")]
        [InlineData(DalladexCompareMethod.NotEqual, "Acme", "O'Neil")]
        [InlineData(DalladexCompareMethod.Like, "O'N%", "O'Neil")]
        [InlineData(DalladexCompareMethod.NotLike, "O'N%", "Acme")]
        public void AFieldFilterComparesTheTypedTextAsText(DalladexCompareMethod method, string text, string expected)
        {
            // One row for each lookup value. Each case below must match exactly one, including the
            // value that contains an apostrophe.
            var logs = new[] { "Acme", "O'Neil" }.ToDictionary(name => name, name => Log(DateTime.Today.AddHours(9), lookup1: name));
            var filters = new VbReportFilters();
            filters.BuildTodaysReportFilters();
            filters.SearchFieldFilter.AddFieldFilterCriteria(FieldCriteria(1, false, method, text));
            Assert.Equal(new[] { logs[expected] }, LogIds(filters));
        }

        [Fact]
        public void DateRangesFollowTheChosenOption()
        {
            var today = DateTime.Today;
            // DayOfWeek counts Sunday as 0, so weeks start on Sunday. On a Wednesday (3) the week
            // starts three days earlier.
            var week = today.AddDays(-(int)today.DayOfWeek);
            // First day of this month. The month end is that day plus one month minus one day.
            var month = new DateTime(today.Year, today.Month, 1);
            var expected = new Dictionary<ReportFilterDate.LogChoiceDateRange, DateTime[]>
            {
                { ReportFilterDate.LogChoiceDateRange.CurrentDay, new[] { today, today } },
                { ReportFilterDate.LogChoiceDateRange.Yesterday, new[] { today.AddDays(-1), today.AddDays(-1) } },
                { ReportFilterDate.LogChoiceDateRange.CurrentWeek, new[] { week, week.AddDays(6) } },
                { ReportFilterDate.LogChoiceDateRange.PreviousWeek, new[] { week.AddDays(-7), week.AddDays(-1) } },
                { ReportFilterDate.LogChoiceDateRange.CurrentMonth, new[] { month, month.AddMonths(1).AddDays(-1) } },
                { ReportFilterDate.LogChoiceDateRange.PreviousMonth, new[] { month.AddMonths(-1), month.AddDays(-1) } },
                { ReportFilterDate.LogChoiceDateRange.CurrentYear, new[] { new DateTime(today.Year, 1, 1), new DateTime(today.Year, 12, 31) } },
                { ReportFilterDate.LogChoiceDateRange.PreviousYear, new[] { new DateTime(today.Year - 1, 1, 1), new DateTime(today.Year - 1, 12, 31) } },
            };
            var dateFilter = new VbReportFilterDate();
            foreach (var range in expected)
                Assert.Equal(range.Value, new[] { dateFilter.GetRangeStartDate(range.Key).Date, dateFilter.GetRangeEndDate(range.Key).Date });

            var now = Log(today.AddHours(12));
            // One second before midnight, the last second of yesterday.
            var lateYesterday = Log(today.AddSeconds(-1));
            var old = Log(today.AddDays(-40));
            var filters = new VbReportFilters();
            filters.BuildAllTimeReportFilters();
            // All time returns all three. They were inserted now, lateYesterday, old, so
            // id-descending order puts old first.
            Assert.Equal(new[] { old, lateYesterday, now }, LogIds(filters));
            filters.BuildTodaysReportFilters();
            // Today's range leaves out the entry at 23:59:59 yesterday.
            Assert.Equal(new[] { now }, LogIds(filters));
            // The date filter is handed out as a copy and set back.
            filters.DateFilter = new VbReportFilterDate { DateOption = ReportFilterDate.LogChoiceDateRange.Yesterday };
            // The Yesterday range reaches that last second of yesterday.
            Assert.Equal(new[] { lateYesterday }, LogIds(filters));
            filters.DateFilter = new VbReportFilterDate { DateOption = ReportFilterDate.LogChoiceDateRange.Custom, StartDate = today.AddDays(-41), EndDate = today.AddDays(-2) };
            // Days -41 to -2 hold only the entry from 40 days ago.
            Assert.Equal(new[] { old }, LogIds(filters));
        }

        [Fact]
        public void UserAndLocationFiltersPickTheirEntries()
        {
            var today = DateTime.Today.AddHours(9);
            var aLobby = Log(today);
            var bLobby = Log(today, user: _userB);
            var aDock = Log(today, location: _dock);
            var filters = new VbReportFilters();
            filters.BuildTodaysReportFilters();
            // Today's filters keep the current user (A) and the current location (the lobby), so
            // only A's lobby entry remains.
            Assert.Equal(new[] { aLobby }, LogIds(filters));

            filters.UserFilter.UserOption = ReportFilterUsers.LogChoiceUser.AllUsers;
            // All users brings in B's lobby entry, listed first because it was inserted later.
            Assert.Equal(new[] { bLobby, aLobby }, LogIds(filters));
            filters.UserFilter.UserOption = ReportFilterUsers.LogChoiceUser.SelectedUsers;
            filters.UserFilter.UserList = List(_userB);
            Assert.Equal(new[] { bLobby }, LogIds(filters));

            filters.LocationFilter.LocationOption = LogChoiceLocation.AllLocations;
            filters.UserFilter.UserList = List(_userA);
            // All locations, and the selected user is now A, so both of A's entries return.
            Assert.Equal(new[] { aDock, aLobby }, LogIds(filters));
            filters.LocationFilter.LocationOption = LogChoiceLocation.SelectedLocations;
            filters.LocationFilter.LocationList = List(_dock);
            Assert.Equal(new[] { aDock }, LogIds(filters));

            // Without user accounts there is no operator to filter by.
            filters.LocationFilter.LocationOption = LogChoiceLocation.CurrentLocation;
            filters.UserFilter.UserOption = ReportFilterUsers.LogChoiceUser.CurrentUser;
            // With this edition the user filter no longer applies, even for the current user. The
            // location filter still keeps the lobby, so both lobby entries return.
            Features.Instance().Init(Product.LobbyTrack, Edition.Standard, DesignerMode.FullControl, ApplicationInterface.DataCenter);
            Assert.Equal(new[] { bLobby, aLobby }, LogIds(filters));
        }

        [Fact]
        public void TheFirstEditionShowsOnlyTheNewest200Entries()
        {
            var filters = new VbReportFilters();
            filters.BuildAllTimeReportFilters();
            // The only difference between the two calls is the sixth argument, 0 or 1.
            var capped = filters.GetCommandStringForReport(_lobby, _visitors, null, _userA, false, 0, List(_visitors));
            var full = filters.GetCommandStringForReport(_lobby, _visitors, null, _userA, false, 1, List(_visitors));

            Assert.StartsWith("SELECT TOP 200 ", capped);
            Assert.EndsWith(" ORDER BY logPerson.ID DESC", capped);
            // The capped query is the full query with TOP 200 added after SELECT, and both end in
            // the same id-descending order.
            Assert.Equal(full, "SELECT " + capped.Substring("SELECT TOP 200 ".Length));
        }
    }
}
