// Stands in for System.DirectoryServices.AccountManagement's PrincipalContext: a domain's directory, reached over LDAP.
using System;
using System.Reflection;
using System.Text;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Domain = 1
    }

    /// <summary>
    /// The directory server (host[:port]) that the name gives.
    /// </summary>
    public class PrincipalContext : IDisposable
    {
        /// <summary>The HRESULT of a refused bind.</summary>
        private const int LogonFailure = unchecked((int)0x8007052E);

        private readonly string _name;

        public PrincipalContext(ContextType contextType, string name)
        {
            _name = name;
        }

        /// <summary>
        /// Finds the one account whose sAMAccountName or userPrincipalName is the user name in the server's naming
        /// contexts (anonymously), then binds as it with the password. A wrong password or no such account is false.
        /// </summary>
        public bool ValidateCredentials(string userName, string password)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                return false;
            }

            var filter = "(|(sAMAccountName=" + Escape(userName) + ")(userPrincipalName=" + Escape(userName) + "))";
            foreach (string namingContext in new DirectoryEntry("LDAP://" + _name + "/RootDSE").Properties["namingContexts"])
            {
                var found = new DirectorySearcher(new DirectoryEntry("LDAP://" + _name + "/" + namingContext), filter).FindAll();
                if (found.Count != 1)
                {
                    continue;
                }

                var distinguishedName = found[0].Path.Substring(found[0].Path.IndexOf('/', 7) + 1);
                try
                {
                    return new DirectoryEntry(found[0].Path, distinguishedName, password).Properties["objectClass"].Count > 0;
                }
                catch (System.Runtime.InteropServices.COMException exception) when (exception.ErrorCode == LogonFailure)
                {
                    return false;
                }
            }
            return false;
        }

        private static string Escape(string value)
        {
            var builder = new StringBuilder();
            foreach (var character in value)
            {
                builder.Append("\\*()\0".IndexOf(character) < 0 ? character.ToString() : "\\" + ((int)character).ToString("x2"));
            }
            return builder.ToString();
        }

        public void Dispose()
        {
        }
    }
}
