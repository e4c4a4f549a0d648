/*
 * Exercises adding, changing and deleting visits, signing visits out automatically, and copying
 * visitor data to visits, all against MySQL. Visits go in as Vb6Visit objects whose fields are
 * mostly text, and they are read back as typed Visit records. Every visit a test adds carries the
 * random visitor key, so Visits fetches only this test's rows and Dispose deletes them all with
 * one query on that key column. The data manager is reset and pointed at the database before each
 * test and reset again after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.VeldaVio.Visit;
using Xunit;

namespace Dalladex.Tests.VeldaVio
{
    /// <summary>The visit jobs of VeldaVioVisit as VB6 called them, on the MariaDB schema that .ci/run loads.</summary>
    public class VeldaVioVisitTests : IDisposable
    {
        /// <summary>
        /// Twelve random hex characters after the prefix keep this instance's visits apart from the
        /// visits of other tests that use the same table.
        /// </summary>
        private readonly string _key = "t087-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly VeldaVioVisit _visits = new VeldaVioVisit();
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();

        public VeldaVioVisitTests()
        {
            _manager.Reset();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            _manager.ConnectionInfo = info;
        }

        public void Dispose()
        {
            new VisitTable { VisitorPrimaryKey = _key }.DeleteFromVeldaVio(new List<string> { VisitTable.ColumnVisitorPrimaryKey });
            _manager.Reset();
        }

        private List<Visit> Visits()
        {
            // Only the visitor key column is used as the filter, and sorting by id gives a fixed
            // order, so tests can compare rows by position.
            return _manager.GetRecordList<VisitTable, Visit>(new VisitTable { VisitorPrimaryKey = _key }, new List<string> { VisitTable.ColumnVisitorPrimaryKey }, true, null)
                .OrderBy(visit => visit.Id).ToList();
        }

        [Fact]
        public void AddsChangesAndDeletesAVisit()
        {
            var arrival = new DateTime(2024, 5, 6, 9, 30, 0);
            // The card source and arrival date go in as text, and the read-back checks that they
            // come out as an int and a DateTime. The check also confirms that a new visit has the
            // NotArrived status.
            Assert.True(_visits.AddVisit(new Vb6Visit { CardSourceId = "3", VisitorPrimaryKey = _key, HostPrimaryKey = "H1", ArrivalDate = arrival.ToString(), Notes = "Lobby" }));
            var saved = Visits().Single();
            Assert.Equal(new object[] { 3, "H1", arrival, "Lobby", VisitArrivalStatuses.NotArrived }, new object[] { saved.CardSourceId, saved.HostPrimaryKey, saved.ArrivalDate, saved.Notes, saved.ArrivalStatus });

            // The copy constructor carries over the saved fields, so only the status and notes
            // change and the arrival date is kept.
            Assert.True(_visits.UpdateVisit(new Vb6Visit(saved) { ArrivalStatus = VisitArrivalStatuses.Arrived, Notes = "Gate 2" }));
            var updated = Visits().Single();
            Assert.Equal(new object[] { VisitArrivalStatuses.Arrived, "Gate 2", arrival }, new object[] { updated.ArrivalStatus, updated.Notes, updated.ArrivalDate });

            Assert.True(_visits.DeleteVisit(saved.Id.Value));
            Assert.Empty(Visits());
            // A visit that is gone, or text that is no id, comes back as false.
            Assert.False(_visits.DeleteVisit(saved.Id.Value));
            Assert.False(_visits.UpdateVisit(new Vb6Visit(saved)));
            // An id of x cannot be read as a number, so AddVisit returns false and no row is
            // added.
            Assert.False(_visits.AddVisit(new Vb6Visit { Id = "x", VisitorPrimaryKey = _key }));
            Assert.Empty(Visits());
        }

        [Fact]
        public void SignsAVisitOutAutomatically()
        {
            Assert.True(_visits.AddVisit(new Vb6Visit { CardSourceId = "3", VisitorPrimaryKey = _key, ArrivalStatus = VisitArrivalStatuses.Arrived, Notes = "Dock" }));
            var id = Visits().Single().Id.Value;
            var before = DateTime.Now.AddSeconds(-1);

            Assert.True(_visits.AutoSignOutVisit(id));
            var visit = Visits().Single();
            // Signing out sets the status to Departed and leaves the notes as they were.
            Assert.Equal(new object[] { VisitArrivalStatuses.Departed, "Dock" }, new object[] { visit.ArrivalStatus, visit.Notes });
            // The departure time must fall between one second before the call and the moment of
            // this check.
            Assert.InRange(visit.ActualDepartureDate.Value, before, DateTime.Now);
            // An id one million above the new visit's id is expected to match no row, so the
            // sign-out returns false.
            Assert.False(_visits.AutoSignOutVisit(id + 1000000));
        }

        [Fact]
        public void NewVisitorDataReachesEveryVisitOfThatVisitorInTheCardSource()
        {
            // Three visits for the same visitor: two in card source 3 and one in card source 4.
            foreach (var cardSource in new[] { "3", "3", "4" })
                Assert.True(_visits.AddVisit(new Vb6Visit { CardSourceId = cardSource, VisitorPrimaryKey = _key, VisitorLookupField1 = "Old", Notes = "Kept" }));

            // Only visits in card source 3 are changed, and only their visitor fields; the Notes
            // of this request are not copied.
            Assert.True(_visits.UpdateVisitorDataForVisits(new Vb6Visit { CardSourceId = "3", VisitorPrimaryKey = _key, VisitorLookupField1 = "New", VisitorReportField8 = "R8", Notes = "Dropped" }));

            // The rows are in id order. Both source 3 visits show New and R8 with their own notes,
            // while the source 4 visit keeps Old and an empty report field, which gives the two
            // spaces.
            Assert.Equal(new[] { "New R8 Kept", "New R8 Kept", "Old  Kept" },
                Visits().Select(visit => visit.VisitorLookupField1 + " " + visit.VisitorReportField8 + " " + visit.Notes));
        }
    }
}
