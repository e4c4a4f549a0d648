/*
 * Checks the server-table models directly on an Enterprise Library Database built from environment
 * settings, without the data manager. Each test inserts rows, reads them back by id into fresh
 * objects and compares the fields. Its finally block deletes every row that got an id, so a failed
 * assertion leaves no row behind. The tests cover visit defaults and the generated
 * pre-registration code, date precision, lookup by a chosen set of columns, log and attendance
 * fields, and a visit passing through Vb6Visit under another culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Dalladex.Database;
using Dalladex.VeldaVio.Models;
using Xunit;

namespace Dalladex.Tests.VeldaVio
{
    using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

    /// <summary>The server tables of VeldaVio.sql on MariaDB, as .ci/run loads them; each test removes the rows it adds.</summary>
    public class VeldaVioModelsTests
    {
        /// <summary>
        /// "t083-" plus twelve hex digits, 17 characters. It serves as the visitor key and
        /// cardholder id that separate this test's rows.
        /// </summary>
        private readonly string _key = "t083-" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Builds a new Database for each call from the same environment-driven settings used by
        /// the other test classes.
        /// </summary>
        private static Database Server()
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            info.Password = Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            return info.CreateDatabase();
        }

        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>A fresh copy of the written row, read by its id.</summary>
        private static T ReadBack<T>(T written, Database database) where T : IMapsToTable, IHasId, new()
        {
            // Only the id is copied, so every other field the assertions see must come from Read.
            var row = new T { Id = written.Id };
            // Read reports whether a row with that id was found.
            Assert.True(row.Read(database));
            return row;
        }

        [Fact]
        public void VisitRowIsWrittenReadBackAndFoundByArrivalState()
        {
            var database = Server();
            // The 600 ms are set on purpose to show they do not survive storage.
            var expected = new VisitTable { VisitorPrimaryKey = _key, HostReportField8 = "Host 8", Notes = "Parking B", ArrivalDate = new DateTime(2024, 3, 5, 14, 7, 9, 600) };
            var arrived = new VisitTable { VisitorPrimaryKey = _key, ArrivalStatus = VisitArrivalStatuses.Arrived };
            // A visit with a null status, to check what a missing status reads back as.
            var noStatus = new VisitTable { VisitorPrimaryKey = _key, ArrivalStatus = null };
            // A new visit starts as NotArrived before it is written.
            Assert.Equal(VisitArrivalStatuses.NotArrived, expected.ArrivalStatus);
            try
            {
                Assert.Equal(1, expected.Insert(database));
                Assert.Equal(1, arrived.Insert(database));
                Assert.Equal(1, noStatus.Insert(database));
                Assert.NotNull(expected.Id);
                // No code was set, so Insert generated an eight-character pre-registration code.
                Assert.Equal(8, expected.PreRegCode.Length);

                var visit = ReadBack(expected, database);
                Assert.Equal(new[] { _key, "Host 8", "Parking B", expected.PreRegCode }, new[] { visit.VisitorPrimaryKey, visit.HostReportField8, visit.Notes, visit.PreRegCode });
                // The read value ends at 14:07:09, so the 600 ms are dropped, not rounded up to
                // :10.
                Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), visit.ArrivalDate);
                Assert.Null(visit.DepartureDate);
                Assert.Equal(VisitArrivalStatuses.NotArrived, visit.ArrivalStatus);
                // A visit written with a null status reads back as NotArrived.
                Assert.Equal(VisitArrivalStatuses.NotArrived, ReadBack(noStatus, database).ArrivalStatus);

                // As the sign-out lookup asks: this visitor's visit that has arrived.
                var found = new VisitTable { VisitorPrimaryKey = _key, ArrivalStatus = VisitArrivalStatuses.Arrived, PreRegCode = "x" };
                // Read with a column list matches on those columns only and fills the object from
                // the row it finds, here the arrived visit.
                Assert.True(found.Read(database, new List<string> { "VisitorPrimaryKey", "ArrivalStatus" }, true));
                Assert.Equal(arrived.Id, found.Id);
                found.ArrivalStatus = VisitArrivalStatuses.Departed;
                // No visit of this key is Departed, so the same lookup fails.
                Assert.False(found.Read(database, new List<string> { "VisitorPrimaryKey", "ArrivalStatus" }, true));
            }
            finally
            {
                // A row without an id was never inserted and needs no delete.
                foreach (var row in new[] { expected, arrived, noStatus })
                    if (row.Id != null) row.Delete(database);
            }
        }

        [Fact]
        public void LogPersonAndAttendanceRowsAreWrittenAndReadBackWithTheHoursWorked()
        {
            var database = Server();
            // FlagId is left unset, so it should read back as null.
            var logPerson = new LogPersonTable { ActionId = 7, ResultId = 1, CardSourceId = 3, CardHolderId = _key, HostBorrowerReportField8 = "Host", ReportField8 = "Dept", SessionName = "S1", VisitId = 42, DateOfEvent = new DateTime(2024, 12, 1, 8, 30, 0), NdaSignedOn = new DateTime(2024, 1, 2) };
            // 8:30 to 16:00 is 7.5 hours. The stored HoursWorked must read back as exactly 7.5.
            var attendance = new LogAttendanceTable { CardSourceId = 3, CardHolderId = _key, LookupField4 = "L4", DateIn = new DateTime(2024, 12, 1, 8, 30, 0), DateOut = new DateTime(2024, 12, 1, 16, 0, 0), HoursWorked = 7.5 };
            try
            {
                Assert.Equal(1, logPerson.Insert(database));
                Assert.Equal(1, attendance.Insert(database));

                var logRead = ReadBack(logPerson, database);
                Assert.Equal(new object[] { 7, 1, 3, _key, "Host", "Dept", "S1", 42, logPerson.DateOfEvent, logPerson.NdaSignedOn },
                    new object[] { logRead.ActionId, logRead.ResultId, logRead.CardSourceId, logRead.CardHolderId, logRead.HostBorrowerReportField8, logRead.ReportField8, logRead.SessionName, logRead.VisitId, logRead.DateOfEvent, logRead.NdaSignedOn });
                Assert.Null(logRead.FlagId);

                var attendanceRead = ReadBack(attendance, database);
                Assert.Equal(new object[] { 3, _key, "L4", attendance.DateIn, attendance.DateOut, 7.5 },
                    new object[] { attendanceRead.CardSourceId, attendanceRead.CardHolderId, attendanceRead.LookupField4, attendanceRead.DateIn, attendanceRead.DateOut, attendanceRead.HoursWorked });
            }
            finally
            {
                if (logPerson.Id != null) logPerson.Delete(database);
                if (attendance.Id != null) attendance.Delete(database);
            }
        }

        [Fact]
        public void VisitDatesSurviveTheVb6RoundTripInAnotherCulture()
        {
            var database = Server();
            // Saved so the finally block can restore the thread culture even if an assertion
            // fails.
            var saved = Thread.CurrentThread.CurrentCulture;
            var visit = new VisitTable { VisitorPrimaryKey = _key, ArrivalDate = new DateTime(2024, 4, 3, 9, 15, 0), ActualArrivalDate = new DateTime(2024, 4, 3, 9, 20, 0) };
            try
            {
                // A day-first culture: 3 April 2024 prints as 03.04.2024, which a month-first
                // reading would turn into 4 March.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(1, visit.Insert(database));

                // As Vb6VeldaVioDataManager hands a visit to VB6 and takes it back for the update.
                var vb6Visit = new Vb6Visit(ReadBack(visit, database)) { ArrivalStatus = VisitArrivalStatuses.Arrived };
                Assert.Equal(1, vb6Visit.GetMapsToTable().Update(database));

                var updated = ReadBack(visit, database);
                // Set dates come back unchanged and unset ones stay null after the round trip.
                Assert.Equal(new DateTime?[] { visit.ArrivalDate, null, visit.ActualArrivalDate, null },
                    new[] { updated.ArrivalDate, updated.DepartureDate, updated.ActualArrivalDate, updated.ActualDepartureDate });
                Assert.Equal(VisitArrivalStatuses.Arrived, updated.ArrivalStatus);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
                if (visit.Id != null) visit.Delete(database);
            }
        }
    }
}
