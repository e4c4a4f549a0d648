/*
 * Signs a user in and out through the authentication service against a MySQL database that the
 * environment variables name, with local defaults when they are unset. The constructor resets the
 * data manager, points it at the database, inserts a user with a random name, and then stores that
 * user's account info and password in the row. Each test checks that the service's view of the
 * signed-in user and the data manager's view agree. Dispose signs out before deleting the user and
 * resetting the manager.
 */
using System;
using Dalladex.Database;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.VeldaVio.Services;
using Xunit;

namespace Dalladex.Tests.VeldaVioServices
{
    /// <summary>J034 through 085's sign-in state, which signs in through 080 on MariaDB (the schema that .ci/run loads).</summary>
    public class VeldaVioServicesJobTests : IDisposable
    {
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();
        private readonly VeldaVioUserAuthenticationServices _services = VeldaVioUserAuthenticationServices.Instance();
        /// <summary>
        /// Eight random hex characters make the user name unique for each test instance, so rows
        /// from other runs are not matched by name.
        /// </summary>
        private readonly UserTable _user = new UserTable { UserName = "clerk" + Guid.NewGuid().ToString("N").Substring(0, 8) };

        public VeldaVioServicesJobTests()
        {
            // Reset comes before the connection info is set, so each test starts from a cleared
            // manager.
            _manager.Reset();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            _manager.ConnectionInfo = info;
            _manager.Insert(_user);
            // The account info needs the id that Insert filled in, so the content is built after
            // the insert and saved with a second Update.
            _user.Content = new UserAccountInfo(_user.Id.Value, _user.UserName, "s3cret").WriteClassToByteArray();
            _manager.Update(_user);
        }

        public void Dispose()
        {
            // Signing out first means no session still refers to the row when it is deleted.
            _services.Logout();
            _manager.Delete(_user);
            _manager.Reset();
        }

        [Fact]
        public void SignsAUserInToTheVisitorServerAndOut()
        {
            Assert.True(_services.Login(_user.UserName, "s3cret"));
            Assert.True(_services.LoggedIn && _manager.IsAuthenticated);
            // One array comparison checks the service's user id and the manager's user name
            // together.
            Assert.Equal(new object[] { _user.Id, _user.UserName }, new object[] { _services.CurrentUser.UserId, _manager.CurrentUser.UserName });

            _services.Logout();
            Assert.False(_services.LoggedIn || _manager.IsAuthenticated);
            // The coalescing expression is null only when both current users are null.
            Assert.Null(_services.CurrentUser ?? _manager.CurrentUser);
        }

        [Fact]
        public void AWrongPasswordOrUnknownUserIsRefusedAndLeavesTheSignedInUser()
        {
            Assert.False(_services.Login(_user.UserName, "wrong"));
            // An empty user name is refused as well.
            Assert.False(_services.Login("", "s3cret"));
            Assert.False(_services.Login("nobody" + _user.UserName, "s3cret"));
            Assert.False(_services.LoggedIn || _manager.IsAuthenticated);

            Assert.True(_services.Login(_user.UserName, "s3cret"));
            // A failed login made while a user is signed in does not sign that user out.
            Assert.False(_services.Login(_user.UserName, "wrong"));
            Assert.True(_services.LoggedIn && _manager.IsAuthenticated);
            Assert.Equal(_user.UserName, _services.CurrentUser.UserName);
        }
    }
}
