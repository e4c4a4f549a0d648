/*
 * Exercises the server transactions against a MariaDB database. A transaction loads a record,
 * takes a lock on it for a user, writes through the record and releases the lock when it ends. The
 * constructor sets up the data manager singleton and the features, and Dispose resets both.
 * ServerLocation adapts one location row to the record interface the transactions take. _record
 * carries a random name, and once it has an Id, Dispose removes it and its lock rows.
 */
using System;
using System.Collections.Generic;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.VeldaVio.Transactions;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.VeldaVio
{
    /// <summary>Edits of a server record through VbServerTransactions (COM) on the visitor-server database on MariaDB.</summary>
    public class VbServerTransactionsTests : IDisposable
    {
        private readonly ServerLocation _record = new ServerLocation { Row = { Name = "Gate " + Guid.NewGuid().ToString("N").Substring(0, 8), Description = "North" } };
        /// <summary>
        /// Receives each call's not-found flag; only the last test reads it.
        /// </summary>
        private bool _notFound;

        public VbServerTransactionsTests()
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            VeldaVioDataManager.Instance().ConnectionInfo = info;
            // Every test starts with Premier; the first test later switches to Standard, under
            // which no lock is taken.
            SetEdition(Edition.Premier);
        }

        public void Dispose()
        {
            if (_record.Id != null)
            {
                // Lock rows are deleted by the TableName and RowID columns listed, so a test that
                // fails while holding a lock leaves none behind.
                new DataLockTable { LockedTableName = LocationTable.TableName, RowId = _record.Id.Value }.DeleteFromVeldaVio(new List<string> { "TableName", "RowID" });
                _record.DeleteFromServer();
            }
            // The features and the singleton manager are shared with other test classes, so both
            // are reset.
            Features.Reset();
            VeldaVioDataManager.Instance().Reset();
        }

        private static void SetEdition(Edition edition)
        {
            new Vb6Features().Initialize((int)Product.DalladexBadger, (int)edition, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
        }

        private DataLock ServerLock()
        {
            // Returns null when there is no lock row for this record, which is how the tests see a
            // lock released.
            return VeldaVioDataManager.Instance().GetDataLock(LocationTable.TableName, _record.Id.Value);
        }

        /// <summary>A server record as a caller hands it to the transactions: one location row.</summary>
        private class ServerLocation : IVeldaVioClass
        {
            public LocationTable Row = new LocationTable();
            public int? Id { get { return Row.Id; } set { Row.Id = value; } }
            /// <summary>
            /// Each write reports success only when the row call returns a count above zero.
            /// </summary>
            public bool AddToServer() { return Row.AddToVeldaVio() > 0; }
            public bool UpdateOnServer() { return Row.UpdateOnVeldaVio() > 0; }
            public bool DeleteFromServer() { return Row.DeleteFromVeldaVio() > 0; }
            public string GetLockTableName() { return LocationTable.TableName; }
            /// <summary>
            /// Reads into a new row, so this object's values stay as they are.
            /// </summary>
            public bool DoesItemExistOnServer() { return new LocationTable { Id = Id }.Read(VeldaVioDataManager.Instance().Database); }

            public bool GetLatestCopyFromServer()
            {
                var row = new LocationTable { Id = Id };
                if (!row.Read(VeldaVioDataManager.Instance().Database)) return false;
                // Row is replaced only after a successful read, so a failed read keeps the local
                // values and returns false.
                Row = row;
                return true;
            }
        }

        [Fact]
        public void EditsAServerRecordInsideALock()
        {
            var transaction = new VbServerTransactions();
            // The third argument true marks a record that is not yet on the server. AddToServer
            // then gives _record the Id that Dispose uses.
            Assert.True(transaction.BeginTransaction(_record, 1, true, out _notFound));
            Assert.True(transaction.AddToServer(1));
            Assert.True(transaction.EndTransaction(1));

            var edited = new ServerLocation { Id = _record.Id };
            Assert.True(transaction.BeginTransaction(edited, 1, false, out _notFound));
            // Beginning on an object that has only an Id fills in the server's Name and gives the
            // lock to user 1.
            Assert.Equal(_record.Row.Name, edited.Row.Name);
            Assert.Equal(1, ServerLock().UserId);
            edited.Row.Description = "South";
            Assert.True(transaction.UpdateOnServer(1, out _notFound));
            Assert.True(transaction.EndTransaction(1));
            Assert.Null(ServerLock());
            Assert.True(_record.GetLatestCopyFromServer());
            Assert.Equal("South", _record.Row.Description);

            // An edition without the server takes no lock.
            SetEdition(Edition.Standard);
            Assert.True(transaction.BeginTransaction(edited, 1, false, out _notFound));
            Assert.Null(ServerLock());
        }

        [Fact]
        public void BeginningANewObjectReleasesTheLockOfTheLastRecord()
        {
            _record.AddToServer();
            var transaction = new ServerTransactions();
            // Beginning on an existing record with false takes the lock, and beginning on a new
            // object in the same transaction releases it.
            Assert.True(transaction.BeginTransaction(_record, 1, false, out _notFound));
            Assert.NotNull(ServerLock());
            Assert.True(transaction.BeginTransaction(new ServerLocation(), 1, true, out _notFound));
            Assert.Null(ServerLock());
        }

        [Fact]
        public void LockHeldByAnotherUserIsAskedAboutAndTheLoserIsTold()
        {
            _record.AddToServer();
            var first = new VbServerTransactions();
            var second = new VbServerTransactions();
            var broken = 0;
            first.DataLockBrokeByAdmin += () => broken++;
            Assert.True(first.BeginTransaction(_record, 1, false, out _notFound));

            // Nobody answers the question: the lock stays.
            Assert.False(second.BeginTransaction(new ServerLocation { Id = _record.Id }, 2, false, out _notFound));
            var holders = new List<int>();
            // With a LockExists handler that answers breakLock = true, the same call succeeds, and
            // the handler sees user 1 as the holder.
            second.LockExists += (Vb6DataLock holder, out bool breakLock) => { holders.Add(holder.UserId); breakLock = true; };
            Assert.True(second.BeginTransaction(new ServerLocation { Id = _record.Id }, 2, false, out _notFound));
            Assert.Equal(new[] { 1 }, holders);

            // Once the lock is broken, user 1 no longer owns it: its update fails and
            // DataLockBrokeByAdmin is raised once.
            Assert.False(first.OwnsLock(1));
            _record.Row.Description = "East";
            Assert.False(first.UpdateOnServer(1, out _notFound));
            Assert.Equal(1, broken);
            Assert.True(second.OwnsLock(2));
            Assert.True(second.EndTransaction(2));
            Assert.Null(ServerLock());
        }

        [Fact]
        public void EditsOfALostLockAreRolledBackAndAMissingRecordIsReported()
        {
            _record.AddToServer();
            var first = new VbServerTransactions();
            Assert.True(first.BeginTransaction(_record, 1, false, out _notFound));
            _record.Row.Description = "East";
            var second = new VbServerTransactions();
            // User 2 breaks the lock while user 1 still has the local edit East pending.
            Assert.True(second.BreakLockAndBeginTransaction(new ServerLocation { Id = _record.Id }, 2, out _notFound));
            Assert.True(first.SyncWithServer(1, out _notFound));
            // SyncWithServer succeeds for the user who lost the lock and replaces the local East
            // with the server's North.
            Assert.Equal("North", _record.Row.Description);
            second.EndTransaction(2);

            // The row is deleted directly, outside the transactions, so the next begin finds
            // nothing.
            new LocationTable { Id = _record.Id }.DeleteFromVeldaVio();
            var third = new VbServerTransactions();
            var missing = 0;
            third.ResourceNotFound += () => missing++;
            Assert.False(third.BeginTransaction(new ServerLocation { Id = _record.Id }, 3, false, out _notFound));
            // The missing record sets the out flag and raises ResourceNotFound once.
            Assert.True(_notFound);
            Assert.Equal(1, missing);
        }
    }
}
