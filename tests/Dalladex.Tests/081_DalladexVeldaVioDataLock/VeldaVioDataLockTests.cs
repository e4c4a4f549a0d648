/*
 * Drives the lock calls of VeldaVioDataLock against the visitor-server database, which the
 * constructor sets as the connection of the shared VeldaVioDataManager, while the lock object
 * itself gets no connection. Each test works on a table name unique to its instance and a random
 * row id, and checks the outcome both through the lock calls and through GetDataLock. Locks are
 * taken, refused, broken through the LockExists handler or by BreakLockandReLockData, and released
 * by row, by id or by user. Dispose deletes every lock row with the test's table name, whoever
 * holds it, then resets the manager.
 */
using System;
using System.Collections.Generic;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.DataLock;
using Dalladex.VeldaVio.Models;
using Xunit;

namespace Dalladex.Tests.VeldaVio
{
    /// <summary>The data locks of VeldaVioDataLock (COM) on the visitor-server database on MariaDB.</summary>
    public class VeldaVioDataLockTests : IDisposable
    {
        // A table name of the test's own, so that its locks stay apart from any other.
        private readonly string _table = "t081-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        /// <summary>
        /// Random.Next's upper bound is exclusive, so the id is between 100000 and 899999. Tests
        /// also use the next row, _rowId + 1.
        /// </summary>
        private readonly int _rowId = new Random().Next(100000, 900000);
        private readonly VeldaVioDataLock _locks = new VeldaVioDataLock();

        public VeldaVioDataLockTests()
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            // Only the shared manager gets the connection. The lock calls below reach this
            // database through it.
            VeldaVioDataManager.Instance().ConnectionInfo = info;
        }

        public void Dispose()
        {
            // Delete by example on the "TableName" column, which LockedTableName maps to. This
            // removes every lock the test left on its own table, whatever its user or row.
            new DataLockTable { LockedTableName = _table }.DeleteFromVeldaVio(new List<string> { "TableName" });
            VeldaVioDataManager.Instance().Reset();
        }

        [Fact]
        public void LockedRowRefusesASecondUserUntilReleased()
        {
            bool mine;
            // The first call takes the lock and reports mine as false.
            Assert.True(_locks.LockData(_table, _rowId, 1, "WS1", "HW1", out mine));
            Assert.False(mine);
            // Repeating the call with the same user and hardware succeeds and reports mine as
            // true: the lock is already held by this caller.
            Assert.True(_locks.LockData(_table, _rowId, 1, "WS1", "HW1", out mine));
            Assert.True(mine);

            // Another user is refused while the lock is held, and the stored holder is still the
            // first workstation.
            Assert.False(_locks.LockData(_table, _rowId, 2, "WS2", "HW2", out mine));
            Assert.Equal("WS1", VeldaVioDataManager.Instance().GetDataLock(_table, _rowId).WorkstationName);

            // UnlockData releases by table and row alone, with no user given, after which user 2
            // can lock.
            Assert.True(_locks.UnlockData(_table, _rowId));
            Assert.True(_locks.LockData(_table, _rowId, 2, "WS2", "HW2", out mine));
            Assert.True(_locks.DoesUserOwnDataLock(_table, _rowId, 2, "HW2"));
        }

        [Fact]
        public void LockHeldByAnotherUserIsBrokenOnlyWhenAskedTo()
        {
            bool mine;
            // Sets up a lock held by user 1 on HW1. The result is not checked here.
            _locks.LockData(_table, _rowId, 1, "WS1", "HW1", out mine);
            // The same user on another machine is another holder.
            Assert.False(_locks.DoesUserOwnDataLock(_table, _rowId, 1, "HW2"));

            var answer = false;
            var asked = new List<IDataLock>();
            // The handler records the holder it was given and answers through breakLock.
            _locks.LockExists += (Vb6DataLock holder, out bool breakLock) => { asked.Add(holder); breakLock = answer; };
            Assert.False(_locks.LockData(_table, _rowId, 2, "WS2", "HW2", out mine));
            // The handler received the current holder's user, workstation and hardware. With
            // breakLock false the lock stays with user 1.
            Assert.Equal(new object[] { 1, "WS1", "HW1" }, new object[] { asked[0].UserId, asked[0].WorkstationName, asked[0].HardwareId });
            Assert.True(_locks.DoesUserOwnDataLock(_table, _rowId, 1, "HW1"));

            answer = true;
            // With breakLock true, user 2 takes the lock over.
            Assert.True(_locks.LockData(_table, _rowId, 2, "WS2", "HW2", out mine));
            Assert.True(_locks.DoesUserOwnDataLock(_table, _rowId, 2, "HW2"));

            // Breaking without asking.
            Assert.True(_locks.BreakLockandReLockData(_table, _rowId, 3, "WS3", "HW3", out mine));
            // The count is still 2, so BreakLockandReLockData took over without raising
            // LockExists.
            Assert.Equal(2, asked.Count);
            Assert.True(_locks.DoesUserOwnDataLock(_table, _rowId, 3, "HW3"));
        }

        [Fact]
        public void LocksAreReleasedForTheirOwnUserOnly()
        {
            // The random row id doubles as the user id, so the user-wide deletes below are
            // unlikely to touch locks of other tests.
            var user = _rowId;
            Assert.False(_locks.DoesUserOwnDataLock(_table, _rowId, user, "HW1"));
            // Two locks for the same user, on this row and the next one. The second survives the
            // per-row deletes and is removed by the user-wide delete.
            _locks.AddDataLock(new Vb6DataLock { LockedTableName = _table, RowId = _rowId, UserId = user, HardwareId = "HW1" });
            _locks.AddDataLock(new Vb6DataLock { LockedTableName = _table, RowId = _rowId + 1, UserId = user, HardwareId = "HW1" });

            // A different user id neither deletes the lock nor gets true, and the owner still
            // holds it afterwards.
            Assert.False(_locks.DeleteDataLockForRowData(_table, _rowId, true, user + 1));
            Assert.True(_locks.DoesUserOwnDataLock(_table, _rowId, user, "HW1"));
            Assert.True(_locks.DeleteDataLockForRowData(_table, _rowId, true, user));
            Assert.Null(VeldaVioDataManager.Instance().GetDataLock(_table, _rowId));

            _locks.AddDataLock(new Vb6DataLock { LockedTableName = _table, RowId = _rowId, UserId = user, HardwareId = "HW1" });
            // DeleteDataLock removes a single lock by its own id, taken from GetDataLock.
            Assert.True(_locks.DeleteDataLock(VeldaVioDataManager.Instance().GetDataLock(_table, _rowId).Id.Value));
            Assert.Null(VeldaVioDataManager.Instance().GetDataLock(_table, _rowId));
            // Removes the user's remaining lock on the next row. A second call finds none and
            // returns false.
            Assert.True(_locks.DeleteDataLocksForUser(user));
            Assert.Null(VeldaVioDataManager.Instance().GetDataLock(_table, _rowId + 1));
            Assert.False(_locks.DeleteDataLocksForUser(user));
        }
    }
}
