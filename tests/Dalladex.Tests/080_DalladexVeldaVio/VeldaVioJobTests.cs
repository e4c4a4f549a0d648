/*
 * Runs the visitor-server jobs against a live MySQL-protocol database through the single
 * VeldaVioDataManager that Instance() hands out, so login, connection and selection state carry
 * over from test to test unless the code clears them. xUnit builds a new instance for each test:
 * the constructor resets the manager and points it at the database named by environment variables
 * or local defaults. Rows go in through Add, which keeps them so that Dispose deletes them newest
 * first and then logs out and resets again. Every name and code gets the instance's random key, so
 * lookups by name or code match only rows this test wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.VeldaVio
{
    /// <summary>The visitor-server jobs of VeldaVioDataManager on MariaDB, with the schema that .ci/run loads.</summary>
    public class VeldaVioJobTests : IDisposable
    {
        /// <summary>
        /// Eight hex digits: the "N" format gives a GUID as 32 hex digits with no hyphens, and the
        /// first eight are kept.
        /// </summary>
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Rows in insertion order. Dispose reverses the list and deletes each one.
        /// </summary>
        private readonly List<IMapsToTable> _added = new List<IMapsToTable>();
        /// <summary>
        /// Reset is called both before configuring and after cleanup, so each test starts from, and
        /// leaves, the manager in its reset state.
        /// </summary>
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();

        public VeldaVioJobTests()
        {
            // Reset comes before the new connection info is set, so nothing from an earlier test's
            // session is left in the manager.
            _manager.Reset();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            info.Password = Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            _manager.ConnectionInfo = info;
        }

        public void Dispose()
        {
            // Reverse works in place, so rows are deleted in the opposite order to their
            // insertion.
            _added.Reverse();
            _added.ForEach(row => _manager.Delete(row));
            // Rows are deleted first and the login is cleared after, so deletes run under whatever
            // session the test left behind.
            _manager.Logout();
            _manager.Reset();
        }

        private static string Setting(string name, string defaultValue)
        {
            // The default is used only when the variable is unset. A variable set to an empty
            // string is passed on as it is.
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        private T Add<T>(T row) where T : IMapsToTable
        {
            // Callers read row.Id right after Add, so Insert must leave the generated id on the
            // row.
            _manager.Insert(row);
            _added.Add(row);
            return row;
        }

        /// <summary>A user as the program keeps it: the account blob written by UserAccountInfo.</summary>
        private UserTable AddUser(string password)
        {
            // The user is inserted before its Content is built, because the account blob needs the
            // generated id.
            var user = Add(new UserTable { UserName = "clerk" + _key, FullName = "Front Desk" });
            // The account blob holds id, name and password and is stored with a second write,
            // Update.
            user.Content = new UserAccountInfo(user.Id.Value, user.UserName, password).WriteClassToByteArray();
            _manager.Update(user);
            return user;
        }

        [Fact]
        public void LogsInAUserAndRefusesAWrongPassword()
        {
            var user = AddUser("s3cret");

            // A wrong password and an unknown name both fail, and neither leaves the manager
            // authenticated.
            Assert.False(_manager.Login(user.UserName, "wrong"));
            Assert.False(_manager.Login("nobody" + _key, "s3cret"));
            Assert.False(_manager.IsAuthenticated);
            Assert.True(_manager.Login(user.UserName, "s3cret"));
            Assert.True(_manager.IsAuthenticated);
            // Comparing object arrays checks id and name in one assertion.
            Assert.Equal(new object[] { user.Id, user.UserName }, new object[] { _manager.CurrentUser.UserId, _manager.CurrentUser.UserName });

            // An id past the 16-bit range still reads.
            var account = new UserAccountInfo();
            // 40000 is above Int16's maximum of 32767, so the blob must carry the id in a wider
            // field to read it back unchanged.
            Assert.True(account.ReadClassFromByteArray(new UserAccountInfo(40000, "guard", "pw").WriteClassToByteArray()));
            Assert.Equal(40000, account.UserId);
        }

        [Fact]
        public void LoadsACardSourceByIdAndListsLocations()
        {
            var user = AddUser("pw");
            var cardSource = Add(new CardSourceTable { Name = "Lobby", Contents = ("<CardSource><Name>Lobby " + _key + "</Name></CardSource>").StringToDalladexBlob() });
            var location = Add(new LocationTable { Name = "Gate " + _key });

            // Loading a card source fails before anyone has logged in, even though the row exists.
            Assert.False(_manager.LoadCardSource(cardSource.Id));
            Assert.True(_manager.Login(user.UserName, "pw"));
            Assert.True(_manager.LoadCardSource(cardSource.Id));
            Assert.Equal(new object[] { cardSource.Id, "Lobby " + _key }, new object[] { _manager.SelectedCardSource.Id, _manager.SelectedCardSource.Name });
            Assert.False(_manager.LoadCardSource(cardSource.Id + 1000000));
            Assert.Null(_manager.SelectedCardSource);

            // GetIdNameDictionary maps each location id to its name, so the new row's id looks up
            // its name.
            Assert.Equal("Gate " + _key, _manager.GetIdNameDictionary<LocationTable, global::Dalladex.VeldaVio.Models.Location>()[location.Id.Value]);
        }

        [Fact]
        public void ReadsAndWritesServerRecords()
        {
            var location = Add(new LocationTable { Name = "Dock " + _key, Description = "North" });
            // The column list says which properties of the example row form the filter, here just
            // the name.
            var byName = new List<string> { LocationTable.ColumnName };

            // Query by example: only Name is set, and byName limits the match to it. Single()
            // fails unless exactly one row matches, which the keyed name ensures.
            var found = _manager.GetRecordList<LocationTable, global::Dalladex.VeldaVio.Models.Location>(new LocationTable { Name = location.Name }, byName, true, null).Single();
            Assert.Equal(new object[] { location.Id, "North" }, new object[] { found.Id, found.Description });

            location.Description = "South";
            // Update returns the number of rows it changed, 1 for this row.
            Assert.Equal(1, _manager.Update(location));
            // The same lookup, written as explicit criteria (column, comparison, value) instead of
            // an example row.
            var criteria = new List<FilterCriteria> { new FilterCriteria(LocationTable.ColumnName, DalladexCompareMethod.Equal, location.Name) };
            Assert.Equal("South", _manager.GetRecordList<LocationTable, global::Dalladex.VeldaVio.Models.Location>(criteria).Single().Description);

            // Once deleted, the example query finds nothing. The row stays in _added, so Dispose
            // calls Delete on it a second time.
            Assert.Equal(1, _manager.Delete(location));
            Assert.Empty(_manager.GetRecordList<LocationTable, global::Dalladex.VeldaVio.Models.Location>(new LocationTable { Name = location.Name }, byName, true, null));
        }

        [Fact]
        public void FindsAVisitByIdOrPreRegistrationCode()
        {
            var visit = Add(new VisitTable { PreRegCode = "PR" + _key, ArrivalDate = DateTime.Today });
            // No connection is handed to it, yet its lookups reach rows inserted through _manager.
            var vb6 = new Vb6VeldaVioDataManager();

            // Visit ids come back as strings, hence the ToString on the table's id.
            Assert.Equal(visit.Id.ToString(), vb6.GetVisitFromPreRegCode("PR" + _key).Id);
            Assert.Equal("PR" + _key, vb6.GetVisit(visit.Id.Value).PreRegCode);
            Assert.Null(vb6.GetVisitFromPreRegCode("none" + _key));
            Assert.Null(vb6.GetVisit(visit.Id.Value + 1000000));
        }

        [Fact]
        public void DecidesAndRecordsTheNdaSigning()
        {
            var vb6 = new Vb6VeldaVioDataManager();
            var holder = "H" + _key;

            // Signing once only: a repeat visitor has signed already.
            Assert.False(vb6.DoesNdaNeedToBeSigned(3, holder, false, true));
            Assert.True(vb6.DoesNdaNeedToBeSigned(3, holder, false, false));
            // Once a year: no log entry, then one signed over a year ago, then one signed now.
            Assert.True(vb6.DoesNdaNeedToBeSigned(3, holder, true, true));
            // The NDA date is 400 days old, more than a year, so the yearly rule still asks for a
            // signature.
            var entry = Add(new LogPersonTable { CardSourceId = 3, CardHolderId = holder, DateOfEvent = DateTime.Now, NdaSignedOn = DateTime.Now.AddDays(-400) });
            Assert.True(vb6.DoesNdaNeedToBeSigned(3, holder, true, true));
            // After the log entry is stamped by its id, the same holder no longer needs to sign.
            vb6.SetNdaSignedOnDate(entry.Id.Value);
            Assert.False(vb6.DoesNdaNeedToBeSigned(3, holder, true, true));
        }

        [Fact]
        public void ReadsTheSharedEmailSettings()
        {
            // No configuration row must exist before the test adds one, or the read would not be
            // null.
            Assert.Null(_manager.GetSmtpSettings());

            var mail = new SmtpSettings { HostName = "127.0.0.1", Port = 2525, Password = "pw", FromAddress = "desk@example.com" };
            // The SMTP settings are written as XML inside a ServerConfiguration element and stored
            // as a blob, the shape GetSmtpSettings reads back.
            Add(new PrdServerConfigurationTable { Configuration = ("<ServerConfiguration>" + mail.WriteXml() + "</ServerConfiguration>").StringToDalladexBlob() });

            var read = _manager.GetSmtpSettings();
            Assert.Equal(new object[] { "127.0.0.1", 2525, "pw", "desk@example.com" }, new object[] { read.HostName, read.Port, read.Password, read.FromAddress });
        }

        [Fact]
        public void ServerLocksAreFoundByTableAndRow()
        {
            // Random.Next's upper bound is exclusive, so the row id is between 100000 and 899999.
            var rowId = new Random().Next(100000, 900000);
            Add(new DataLockTable { LockedTableName = CardSourceTable.TableName, RowId = rowId, UserId = 2, WorkstationName = "WS" + _key, HardwareId = "HW" });

            // Only the pair of table name and row id finds a lock. A neighbouring row or the same
            // row of another table gives null.
            Assert.Equal("WS" + _key, _manager.GetDataLock(CardSourceTable.TableName, rowId).WorkstationName);
            Assert.Null(_manager.GetDataLock(CardSourceTable.TableName, rowId + 1));
            Assert.Null(_manager.GetDataLock(LocationTable.TableName, rowId));
            // The server database is no file, so edits on it take locks (VbServerTransactions).
            Assert.False(_manager.IsFileBased());
        }
    }
}
