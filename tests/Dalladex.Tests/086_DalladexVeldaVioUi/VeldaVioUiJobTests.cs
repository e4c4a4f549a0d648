/*
 * Tests breaking a lock on a filter row in MySQL. The data lock's LockExists handler passes the
 * existing lock to the UI service's dialog, and the dialog's answer decides whether LockData takes
 * the lock over. ShowDialog consumes the passwords queued in ServerResourceLockedWindow.Typed, and
 * each rejected password adds a line to MessageBox.Shown. Both lists are static, so the
 * constructor clears them. Every user a test adds is kept in a list, and Dispose unlocks the row,
 * deletes those users and resets the manager.
 */
using System;
using System.Collections.Generic;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.DataLock;
using Dalladex.VeldaVio.Models;
using Dalladex.VeldaVio.Ui;
using Xunit;

namespace Dalladex.Tests.VeldaVioUi
{
    /// <summary>
    /// J076 on MariaDB: 081 finds a filter locked by another user and asks 086's dialog, as 052's handler does, whether
    /// to break the lock. The dialog's sources run against a window double (WPF does not run under Mono).
    /// </summary>
    public class VeldaVioUiJobTests : IDisposable
    {
        /// <summary>
        /// The random suffix keeps the user names of this instance apart from those of other runs.
        /// </summary>
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Next excludes its upper bound, so the row id falls between 100000 and 899999, which
        /// makes it unlikely that another run locks the same filter row.
        /// </summary>
        private readonly int _rowId = new Random().Next(100000, 900000);
        private readonly List<IMapsToTable> _added = new List<IMapsToTable>();
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();
        private readonly VeldaVioDataLock _dataLock = new VeldaVioDataLock();

        public VeldaVioUiJobTests()
        {
            _manager.Reset();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            _manager.ConnectionInfo = info;
            // The dialog's result is written to breakLock: true lets LockData take over the
            // existing lock, and false keeps it with its holder.
            _dataLock.LockExists += (Vb6DataLock existingLock, out bool breakLock) => breakLock = VeldaVioUiServices.ShowServerResourcesLockDialog(existingLock);
            ServerResourceLockedWindow.Typed.Clear();
            MessageBox.Shown.Clear();
        }

        public void Dispose()
        {
            // The row is unlocked before the users are deleted, so whatever lock a test leaves
            // behind is cleared.
            _dataLock.UnlockData(FilterTable.TableName, _rowId);
            _added.ForEach(row => _manager.Delete(row));
            _manager.Reset();
        }

        private UserTable AddUser(string userName, string password)
        {
            var user = new UserTable { UserName = userName };
            _manager.Insert(user);
            _added.Add(user);
            // The account info needs the id that Insert assigned, so the content is written
            // afterwards with Update.
            user.Content = new UserAccountInfo(user.Id.Value, userName, password).WriteClassToByteArray();
            _manager.Update(user);
            return user;
        }

        private bool LockAs(UserTable user, string workstation)
        {
            bool alreadyLockedByUser;
            // The hardware id is built from the workstation name, so WS1 gives HW-WS1, which
            // appears in the dialog's locked-by text.
            return _dataLock.LockData(FilterTable.TableName, _rowId, user.Id.Value, workstation, "HW-" + workstation, out alreadyLockedByUser);
        }

        [Fact]
        public void TheAdministratorPasswordBreaksAnotherUsersLock()
        {
            AddUser("Administrator", "adm1n");
            var holder = AddUser("clerk" + _key, "pw");
            var other = AddUser("guard" + _key, "pw");
            // The row starts unlocked, so this first lock succeeds without raising LockExists.
            Assert.True(LockAs(holder, "WS1"));

            ServerResourceLockedWindow.Typed.Enqueue("adm1n");
            Assert.True(LockAs(other, "WS2"));
            // The locked-by text names the current holder's user name, workstation and hardware
            // id, not those of the user who asks for the lock.
            Assert.Equal("Locked By: clerk" + _key + "@WS1 [ HWID: HW-WS1 ]", ServerResourceLockedWindow.LockedBy);
            // After the lock is broken, the stored lock belongs to the second user.
            Assert.Equal(other.Id, _manager.GetDataLock(FilterTable.TableName, _rowId).UserId);
        }

        [Fact]
        public void AWrongPasswordOrNoAdministratorAccountKeepsTheLock()
        {
            var holder = AddUser("clerk" + _key, "pw");
            var other = AddUser("guard" + _key, "pw");
            Assert.True(LockAs(holder, "WS1"));

            // Without an Administrator account no password is taken, not even an empty one.
            ServerResourceLockedWindow.Typed.Enqueue("");
            Assert.False(LockAs(other, "WS2"));

            AddUser("Administrator", "adm1n");
            // This is the clerk's own password, not the Administrator's, so the dialog refuses it.
            ServerResourceLockedWindow.Typed.Enqueue("pw");
            Assert.False(LockAs(other, "WS2"));
            // There are two messages: one for the empty password typed while no Administrator
            // account existed, and one for the wrong password typed afterwards.
            Assert.Equal(2, MessageBox.Shown.FindAll(m => m.StartsWith("Invalid Administrator Password: Invalid password.")).Count);
            Assert.Equal(holder.Id, _manager.GetDataLock(FilterTable.TableName, _rowId).UserId);
        }
    }
}
