/*
 * Holds one process-wide login session: a lazily created single instance records whether a user is
 * logged in and which account info was loaded. Login checks the name, loads and deserializes the
 * stored account record from the data manager, checks the password against it, then asks the data
 * manager to log in. Only after every step succeeds does it set the session state.
 */
using System;
using SyneRa.Exceptions;

// ReSharper disable once CheckNamespace
namespace Dalladex.VeldaVio.Services
{
    public class VeldaVioUserAuthenticationServices
    {
        private static readonly object LockObject = new object();
        private static VeldaVioUserAuthenticationServices _instance;

        public bool LoggedIn { get; private set; }
        public UserAccountInfo CurrentUser { get; private set; }

        public static VeldaVioUserAuthenticationServices Instance()
        {
            // The lock is taken on every call, so concurrent first callers all get the same
            // instance.
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new VeldaVioUserAuthenticationServices();
                }
            }
        }

        private VeldaVioUserAuthenticationServices()
        {
            try
            {
                CurrentUser = null;
                LoggedIn = false;
            }
            catch (Exception e)
            {
                // Exceptions are swallowed unless HandleException returns true, in which case they
                // are rethrown.
                if (e.HandleException())
                {
                    throw;
                }
            }
        }

        public bool Login(string userName, string password)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return false;
            }

            Models.User acc = VeldaVioDataManager.Instance().GetUserAccount(userName);

            if (acc == null || acc.Content == null)
                return false;

            UserAccountInfo dalladexUser = new UserAccountInfo();

            // A record that fails to deserialize counts as a failed login, not an error.
            if (!dalladexUser.ReadClassFromByteArray(acc.Content))
                return false;

            if (!dalladexUser.IsPasswordValid(password))
                return false;

            if (!VeldaVioDataManager.Instance().Login(userName, password))
                return false;

            // State is set last, so a failure at any earlier check leaves the previous session as
            // it was.
            CurrentUser = dalladexUser;
            LoggedIn = true;

            return true;
        }

        public void Logout()
        {
            // Local state is cleared first, so this side is logged out even if the data manager
            // call throws.
            CurrentUser = null;
            LoggedIn = false;

            try
            {
                VeldaVioDataManager.Instance().Logout();
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
        }
    }
}
