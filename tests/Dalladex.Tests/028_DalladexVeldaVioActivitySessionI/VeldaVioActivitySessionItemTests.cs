/*
 * Adds, updates and deletes scanned activity-session items through VeldaVioActivitySessionItem,
 * passing each field as a string, the way VB6 hands them over. The items are read back as typed
 * values from MariaDB with the manager's GetRecordList. Each instance uses its own session name,
 * and every query and the cleanup in Dispose filter on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.ActivitySessionItem;
using Dalladex.VeldaVio.Models;
using Xunit;

namespace Dalladex.Tests.VeldaVio
{
    /// <summary>Scanned activity-session items written through VeldaVioActivitySessionItem as VB6 called it, on MariaDB.</summary>
    public class VeldaVioActivitySessionItemTests : IDisposable
    {
        /// <summary>
        /// Twelve hex digits of a GUID keep this session's rows apart from those of any other run.
        /// </summary>
        private readonly string _session = "t028-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly VeldaVioActivitySessionItem _items = new VeldaVioActivitySessionItem();
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();

        public VeldaVioActivitySessionItemTests()
        {
            // The manager is a shared singleton, so it is reset before this class sets its own
            // connection.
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
            new ActivitySessionItemTable { SessionName = _session }.DeleteFromVeldaVio(new List<string> { "SessionName" });
            _manager.Reset();
        }

        private List<ActivitySessionItem> Items()
        {
            return _manager.GetRecordList<ActivitySessionItemTable, ActivitySessionItem>(new ActivitySessionItemTable { SessionName = _session }, new List<string> { "SessionName" }, true, null).ToList();
        }

        [Fact]
        public void RecordsChangesAndDeletesScannedItems()
        {
            var scanned = new DateTime(2024, 6, 7, 10, 15, 30);
            // CardSourceId "3" comes back as the int 3. The date has whole seconds, so its
            // ToString text parses back to the same DateTime.
            Assert.True(_items.Add(new Vb6ActivitySessionItem { SessionName = _session, CardSourceId = "3", ItemPrimaryKey = "P1", ItemId = "Badge 7", ReportField8 = "R8", ScanDateTime = scanned.ToString(), StatusId = ActivitySessionItemStatus.Present }));
            var item = Items().Single();
            Assert.Equal(new object[] { 3, "P1", "Badge 7", "R8", scanned, ActivitySessionItemStatus.Present, false },
                new object[] { item.CardSourceId, item.ItemPrimaryKey, item.ItemId, item.ReportField8, item.ScanDateTime, item.StatusId, item.IsUpdated });

            // The change finds the row by its Id as a string. ItemId is left unset and reads back
            // as an empty string, so the update writes over the stored Badge 7.
            var change = new Vb6ActivitySessionItem { Id = item.Id.ToString(), SessionName = _session, CardSourceId = "3", ItemPrimaryKey = "P1", ManualUpdateField1 = "Room 4", ManualUpdateField1OriginalValue = "Room 2", IsUpdated = true, ScanDateTime = scanned.ToString(), StatusId = ActivitySessionItemStatus.ToBeDeleted };
            Assert.True(_items.Update(change));
            item = Items().Single();
            Assert.Equal(new object[] { "Room 4", "Room 2", true, ActivitySessionItemStatus.ToBeDeleted, "" },
                new object[] { item.ManualUpdateField1, item.ManualUpdateField1OriginalValue, item.IsUpdated, item.StatusId, item.ItemId });

            // Delete takes the numeric Id and returns true once the row is gone.
            Assert.True(_items.Delete(item.Id.Value));
            Assert.Empty(Items());
            // A gone item, or a date that does not parse, comes back as false.
            Assert.False(_items.Delete(item.Id.Value));
            Assert.False(_items.Update(change));
            // Add fails on the unparsable date and writes no row, as the empty read that follows
            // shows.
            Assert.False(_items.Add(new Vb6ActivitySessionItem { SessionName = _session, ScanDateTime = "not a date" }));
            Assert.Empty(Items());
        }
    }
}
