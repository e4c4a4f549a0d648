/*
 * Runs the directory search, the password check and the settings save and load against a live LDAP
 * server that already holds the test people. Connection builds a new settings object on each call,
 * so a test can change the password or the base query. Search wraps LdapUtilities.Search with a
 * fixed map from attribute to caption and uses the username attribute as the key field. Names
 * turns a result table into sorted cn values, so the assertions don't depend on the order in which
 * the server answers.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalladex.Ldap;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.Ldap
{
    /// <summary>
    /// 089's jobs against slapd on 127.0.0.1 (.ci/run loads directory.ldif: Jane Doe "jdoe" and John Doe "jodoe").
    /// </summary>
    public class LdapJobTests
    {
        /// <summary>
        /// The defaults are the admin password and a base filter that matches every person entry.
        /// Tests that need a refused login or a narrower query pass their own.
        /// </summary>
        private static LdapSettings Connection(string password = "dalladex", string query = "(&(objectClass=person))")
        {
            return new LdapSettings
            {
                ServerName = "127.0.0.1",
                Directory = "ou=People,dc=dalladex,dc=test",
                AuthenticationMethod = LdapAuthenticationMethod.UsernamePassword,
                UserName = "cn=admin,dc=dalladex,dc=test",
                Password = password,
                Query = query
            };
        }

        /// <summary>
        /// The display map goes from attribute name to column caption and holds four attributes,
        /// one of them looked up from its friendly name. The rows that the tests read use these
        /// attribute names as column names. The username attribute is passed again as the key
        /// field, and the test with two identical connections expects one row for one person.
        /// </summary>
        private static LdapUtilities.LdapSearchResult Search(List<LdapSettings> connections, string field, string value, bool wildcard, out DataTable found)
        {
            var display = new Dictionary<string, string>
            {
                { LdapUtilities.ActiveDirectoryUsernameFieldName, "Username" },
                { "cn", "Full Name" },
                { LdapUtilities.GetFieldFromFriendlyName("User Principal Name"), "UPN" },
                { "department", "Department" }
            };
            // The single search term goes in as a one-entry token dictionary. The wildcard flag
            // chooses between an exact match and a match anywhere in the value, as the surname
            // 'Do' shows in the filter test.
            return LdapUtilities.Search(connections, new TokenValueDictionary { { field, value } }, display, LdapUtilities.ActiveDirectoryUsernameFieldName, wildcard, out found);
        }

        /// <summary>
        /// A null table gives an empty array. Rows are sorted by cn, so results that arrive in
        /// either order still compare equal.
        /// </summary>
        private static string[] Names(DataTable found)
        {
            return found == null ? new string[0] : found.Rows.Cast<DataRow>().Select(row => (string)row["cn"]).OrderBy(name => name).ToArray();
        }

        [Fact]
        public void SearchFindsAPersonByTheConfiguredFieldsAndReadsTheMappedAttributes()
        {
            DataTable found;
            // The same person through two connections is one row.
            Assert.Equal(LdapUtilities.LdapSearchResult.Success, Search(new List<LdapSettings> { Connection(), Connection() }, "givenName", "Jan", true, out found));
            // Assert.Single fails unless the two connections' hits were merged, so the attribute
            // checks below run on the one merged row.
            var row = Assert.Single(found.Rows.Cast<DataRow>());
            Assert.Equal("jdoe", row["sAMAccountName"]);
            Assert.Equal("Jane Doe", row["cn"]);
            Assert.Equal("jdoe@dalladex.test", row["userPrincipalName"]);
            Assert.Equal("Security", row["department"]);
        }

        [Fact]
        public void AUserIsCheckedAgainstTheDirectoryWithTheirPassword()
        {
            var ldap = new Vb6LdapSettings();
            ldap.SetServerName("127.0.0.1");
            // The check binds as the user: the right password passes, while a wrong password and
            // an unknown name both return false.
            Assert.True(ldap.ValidateUserWithLdap("jdoe", "secret1"));
            Assert.False(ldap.ValidateUserWithLdap("jdoe", "secret2"));
            Assert.False(ldap.ValidateUserWithLdap("nobody", "secret1"));
        }

        [Fact]
        public void TheConnectionSettingsAreKeptThroughTheHostsSaveAndLoad()
        {
            var ldap = new Vb6LdapSettings();
            ldap.SetServerName("127.0.0.1");
            ldap.SetDirectory("ou=People,dc=dalladex,dc=test");
            ldap.SetUsername("cn=admin,dc=dalladex,dc=test");
            ldap.SetPassword("dalladex");
            ldap.GetUserLdapSettings().AuthenticationMethod = LdapAuthenticationMethod.UsernamePassword;
            var saved = ldap.WriteObject();
            // The saved text must not hold the password as plain text between tags, yet the load
            // below gets it back, so it is stored in some other form.
            Assert.DoesNotContain(">dalladex<", saved);

            var loaded = new Vb6LdapSettings();
            loaded.ReadObject(saved);
            Assert.Equal(new[] { "127.0.0.1", "ou=People,dc=dalladex,dc=test", "cn=admin,dc=dalladex,dc=test", "dalladex" },
                new[] { loaded.GetServerName(), loaded.GetDirectory(), loaded.GetUserName(), loaded.GetPassword() });
            Assert.Equal(LdapAuthenticationMethod.UsernamePassword, loaded.GetUserLdapSettings().AuthenticationMethod);
            // DoesUserInfoExist on the reloaded object shows that the loaded settings are enough
            // to find a user on the server.
            Assert.True(loaded.DoesUserInfoExist("jodoe", false));
        }

        [Fact]
        public void TheFilterJoinsTheBaseQueryWithTheSearchValuesMatchedExactlyOrAnywhere()
        {
            DataTable found;
            var connections = new List<LdapSettings> { Connection() };
            // Without the wildcard, 'Do' has to equal the whole surname, so nothing matches. With
            // it, both surnames containing 'Do' match.
            Assert.Equal(LdapUtilities.LdapSearchResult.NoResultsFound, Search(connections, "sn", "Do", false, out found));
            Search(connections, "sn", "Do", true, out found);
            Assert.Equal(new[] { "Jane Doe", "John Doe" }, Names(found));
            // A '*' typed by the user is a character to match, not a wildcard.
            Assert.Equal(LdapUtilities.LdapSearchResult.NoResultsFound, Search(connections, "cn", "*", true, out found));

            // The base query is combined with the search term, so a department clause in it
            // narrows the result to one person. A base query without an outer (& ...) wrapper is
            // combined the same way.
            Search(new List<LdapSettings> { Connection(query: "(&(objectClass=person)(department=Security))") }, "sn", "Doe", false, out found);
            Assert.Equal(new[] { "Jane Doe" }, Names(found));
            Search(new List<LdapSettings> { Connection(query: "(department=Reception)") }, "sn", "Doe", false, out found);
            Assert.Equal(new[] { "John Doe" }, Names(found));
        }

        [Fact]
        public void EmptyInputIsRefusedWithoutAskingTheServer()
        {
            DataTable found;
            // An empty connection list returns Failed. An empty search value returns
            // NoResultsFound, even though that connection's base query is null.
            Assert.Equal(LdapUtilities.LdapSearchResult.Failed, Search(new List<LdapSettings>(), "sn", "Doe", true, out found));
            Assert.Equal(LdapUtilities.LdapSearchResult.NoResultsFound, Search(new List<LdapSettings> { Connection(query: null) }, "sn", "", true, out found));
            var ldap = new Vb6LdapSettings();
            ldap.SetServerName("127.0.0.1");
            // An empty user name and an empty password each return false.
            Assert.False(ldap.ValidateUserWithLdap("", "secret1"));
            Assert.False(ldap.ValidateUserWithLdap("jdoe", ""));
        }

        [Fact]
        public void AConnectionWhoseLoginIsRefusedFindsNothingAndFailsItsTest()
        {
            DataTable found;
            // A refused login gives NoResultsFound, not Failed.
            Assert.Equal(LdapUtilities.LdapSearchResult.NoResultsFound, Search(new List<LdapSettings> { Connection("wrong") }, "sn", "Doe", true, out found));
            // The other connections still answer.
            Search(new List<LdapSettings> { Connection("wrong"), Connection() }, "sn", "Doe", true, out found);
            Assert.Equal(new[] { "Jane Doe", "John Doe" }, Names(found));

            string error;
            // TestConnection returns false and fills the out error text when the login is refused,
            // and returns true with the working admin login.
            Assert.False(LdapUtilities.TestConnection(Connection("wrong"), out error));
            Assert.NotEqual(string.Empty, error);
            Assert.True(LdapUtilities.TestConnection(Connection(), out error));
        }
    }
}
