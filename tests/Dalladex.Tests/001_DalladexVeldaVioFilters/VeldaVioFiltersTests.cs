/*
 * Tests that record filters for one card source can be saved, changed, reloaded and deleted on a
 * MySQL server reached through the data manager returned by VeldaVioDataManager.Instance(). Each
 * test instance draws a random card source id, so the rows it writes are unlikely to mix with
 * another run's, and Dispose deletes every filter row with that id before resetting the manager.
 * The constructor resets the manager and gives it connection info from the DALLADEX_MYSQL_*
 * environment variables, with local defaults. Filters are built by NewFilter, stored either
 * through VbServerFilterConnector or by wrapping one in VeldaVioFilter, and checked by listing the
 * card source's filters again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Filters;
using Dalladex.VeldaVio.Models;
using Xunit;

namespace Dalladex.Tests.VeldaVio
{
    /// <summary>Record filters kept per card source on the server (resFilter on MariaDB), as VB6 and the filter UI save them.</summary>
    public class VeldaVioFiltersTests : IDisposable
    {
        /// <summary>
        /// Random.Next excludes its upper bound, so the id falls in 100000..899999; every query and
        /// the cleanup in Dispose are scoped by it.
        /// </summary>
        private readonly int _cardSourceId = new Random().Next(100000, 900000);
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();

        public VeldaVioFiltersTests()
        {
            // Reset runs first so the connection info set below is what the manager holds for this
            // test.
            _manager.Reset();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            // ?? replaces only a missing (null) variable; a variable set to an empty string is
            // used as it is.
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            _manager.ConnectionInfo = info;
        }

        public void Dispose()
        {
            // The row object carries only the card source id and the column list names only that
            // column, so the delete covers every filter this test wrote, however many adds it
            // made.
            new FilterTable { CardSourceId = _cardSourceId }.DeleteFromVeldaVio(new List<string> { FilterTable.ColumnCardSourceId });
            _manager.Reset();
        }

        /// <summary>
        /// One criterion, CardHolderID equal to the holder text with no logical operator joining
        /// it, so the tests can read the holder back with
        /// GetFilterCriteriaForColumnName("CardHolderID").RightValue.
        /// </summary>
        private static VbRecordFilter NewFilter(string name, string holder)
        {
            var criteria = new VbFilterCriteria();
            criteria.BuildFilterCriteria("", "CardHolderID", holder, JdoColumnValueType.String, DalladexCompareMethod.Equal, JdoFilterLogicalOperation.None, "");
            var filter = new VbRecordFilter { Name = name, FilterOption = JdoFilterOption.UseCriteriaList };
            filter.AddCriteria(criteria);
            return filter;
        }

        [Fact]
        public void SavesChangesAndDeletesAFilterOnTheServer()
        {
            var connector = new VbServerFilterConnector();
            var filter = NewFilter("Visitors", "H1");

            Assert.True(connector.AddFilterToServer(filter, _cardSourceId));
            var saved = _manager.GetRecordFilterListForCardSource(_cardSourceId).Single();
            // Name, option and holder are compared as one array, so a failure shows all three
            // values at once.
            Assert.Equal(new object[] { "Visitors", JdoFilterOption.UseCriteriaList, "H1" }, new object[] { saved.Name, saved.FilterOption, saved.GetFilterCriteriaForColumnName("CardHolderID").RightValue.Value });

            var changed = NewFilter("Hosts", "H2");
            // Copying the saved row's id is what makes ModifyFilter target that row; the reread
            // then expects still a single row with the same id, name Hosts and holder H2.
            changed.Id = saved.Id;
            Assert.True(connector.ModifyFilter(changed, _cardSourceId));
            saved = _manager.GetRecordFilterListForCardSource(_cardSourceId).Single();
            Assert.Equal(new object[] { changed.Id, "Hosts", "H2" }, new object[] { saved.Id, saved.Name, saved.GetFilterCriteriaForColumnName("CardHolderID").RightValue.Value });

            Assert.True(connector.DeleteFilter(changed));
            Assert.Empty(_manager.GetRecordFilterListForCardSource(_cardSourceId));
            // A filter that is gone, or none at all, comes back as false.
            Assert.False(connector.ModifyFilter(changed, _cardSourceId));
            Assert.False(connector.DeleteFilter(changed));
            // A null filter yields false from both add and modify rather than an exception.
            Assert.False(connector.AddFilterToServer(null, _cardSourceId));
            Assert.False(connector.ModifyFilter(null, _cardSourceId));
        }

        [Fact]
        public void AServerFilterReloadsItsLatestCopyForATransaction()
        {
            // The VeldaVioFilter wraps the inner record filter data together with the card source
            // id it is saved under.
            var first = new VeldaVioFilter(NewFilter("Night", "H1").GetRecordFilter(), _cardSourceId);
            // Each add stores a new row; the id the server gave is read back with the list.
            Assert.True(first.AddToServer());
            Assert.True(first.AddToServer());
            var rows = _manager.GetRecordFilterListForCardSource(_cardSourceId);
            // Two rows after two adds of the same object shows that AddToServer inserts each time
            // instead of updating.
            Assert.Equal(2, rows.Count);

            // The local copy has different content (Stale, H9) but the id of the first saved row,
            // so the reload below must replace its name and criterion with the server's Night and
            // H1.
            var local = new VeldaVioFilter(NewFilter("Stale", "H9").GetRecordFilter(), _cardSourceId) { Id = rows[0].Id };
            Assert.Equal("resFilter", local.GetLockTableName());
            Assert.True(local.DoesItemExistOnServer());
            Assert.True(local.GetLatestCopyFromServer());
            Assert.Equal(new object[] { "Night", "H1" }, new object[] { local.FilterObject.Name, local.FilterObject.FilterData.GetFilterCriteriaForColumnName("CardHolderID").RightValue.Value });

            Assert.True(local.DeleteFromServer());
            // After the delete the row is gone, so existence and reload both report false, and the
            // failed reload leaves the local content as it was (Night), not cleared.
            Assert.False(local.DoesItemExistOnServer());
            Assert.False(local.GetLatestCopyFromServer());
            Assert.Equal("Night", local.FilterObject.Name);
        }
    }
}
