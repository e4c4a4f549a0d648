// Stands in for System.DirectoryServices (the ADSI LDAP provider) over LdapClient; members that the callers use only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.DirectoryServices
{
    /// <summary>ADSI bind flags; the values are ADSI's.</summary>
    [Flags]
    public enum AuthenticationTypes
    {
        None = 0
    }

    public enum PasswordEncodingMethod
    {
        PasswordEncodingSsl = 0,
        PasswordEncodingClear = 1
    }

    /// <summary>
    /// As in ADSI, the password encoding applies to setting and changing passwords, not to the bind.
    /// </summary>
    public class DirectoryEntryConfiguration
    {
        public PasswordEncodingMethod PasswordEncoding { get; set; }
    }

    /// <summary>
    /// An object in the directory, named by an ADsPath "LDAP://host[:port]/dn" (or "LDAP://dn" for the domain of this
    /// machine). Nothing is bound until it is read; with no user name the bind is anonymous.
    /// </summary>
    public class DirectoryEntry : IDisposable
    {
        private const int DefaultPort = 389;
        private readonly DirectoryEntryConfiguration _options = new DirectoryEntryConfiguration();

        public DirectoryEntry(string path)
            : this(path, null, null)
        {
        }

        public DirectoryEntry(string path, string username, string password)
        {
            Path = path;
            Username = username;
            Password = password;
        }

        public string Path { get; }
        public string Username { get; }
        public string Password { get; }
        public AuthenticationTypes AuthenticationType { get; set; }

        public DirectoryEntryConfiguration Options
        {
            get { return _options; }
        }

        /// <summary>
        /// The values of this object's attributes, read from the server by name (also operational ones, as in
        /// RootDSE's namingContexts).
        /// </summary>
        public PropertyCollection Properties
        {
            get { return new PropertyCollection(this); }
        }

        internal string Host { get; private set; }
        internal int Port { get; private set; }
        internal string DistinguishedName { get; private set; }

        /// <summary>
        /// Parses the path, connects and binds with this entry's credentials.
        /// </summary>
        internal LdapClient Connect(TimeSpan timeout)
        {
            var rest = Path ?? string.Empty;
            if (rest.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase))
            {
                rest = rest.Substring(7);
            }

            // "LDAP://dn" without a server binds to a domain controller of this machine's domain, as ADSI does.
            string server;
            var slash = rest.IndexOf('/');
            if (slash < 0)
            {
                server = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                DistinguishedName = rest;
            }
            else
            {
                server = rest.Substring(0, slash);
                DistinguishedName = rest.Substring(slash + 1);
            }
            if (string.IsNullOrEmpty(server))
            {
                throw new COMException("The specified domain either does not exist or could not be contacted.", unchecked((int)0x8007054B));
            }
            if (DistinguishedName.Equals("RootDSE", StringComparison.OrdinalIgnoreCase))
            {
                DistinguishedName = string.Empty;
            }

            var colon = server.LastIndexOf(':');
            Host = colon < 0 ? server : server.Substring(0, colon);
            Port = colon < 0 ? DefaultPort : int.Parse(server.Substring(colon + 1));

            var client = new LdapClient(Host, Port, timeout);
            try
            {
                client.Bind(Username ?? string.Empty, Password ?? string.Empty);
            }
            catch
            {
                client.Dispose();
                throw;
            }
            return client;
        }

        internal string GetPath(string distinguishedName)
        {
            return "LDAP://" + Host + (Port == DefaultPort ? "" : ":" + Port) + "/" + distinguishedName;
        }

        /// <summary>Each call here closes its own connection, so nothing is held to release.</summary>
        public void Dispose()
        {
        }
    }

    public class PropertyCollection
    {
        private readonly DirectoryEntry _entry;

        internal PropertyCollection(DirectoryEntry entry)
        {
            _entry = entry;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                using (var client = _entry.Connect(TimeSpan.Zero))
                {
                    var found = client.Search(_entry.DistinguishedName, LdapClient.ScopeBase, "(objectClass=*)", new[] { propertyName }, 0);
                    List<string> values = null;
                    return new PropertyValueCollection(found.Count > 0 && found[0].Value.TryGetValue(propertyName, out values) ? values : new List<string>());
                }
            }
        }
    }

    public class PropertyValueCollection : ReadOnlyCollectionBase
    {
        internal PropertyValueCollection(IEnumerable<string> values)
        {
            foreach (var value in values)
            {
                InnerList.Add(value);
            }
        }

        public object this[int index]
        {
            get { return InnerList[index]; }
        }
    }

    /// <summary>
    /// A subtree search below the search root, bound with the root's credentials.
    /// </summary>
    public class DirectorySearcher : IDisposable
    {
        public DirectorySearcher(DirectoryEntry searchRoot, string filter)
        {
            SearchRoot = searchRoot;
            Filter = filter;
            PropertiesToLoad = new StringCollection();
        }

        public DirectoryEntry SearchRoot { get; }
        public string Filter { get; }

        /// <summary>Empty loads every attribute.</summary>
        public StringCollection PropertiesToLoad { get; }

        public TimeSpan ClientTimeout { get; set; } = TimeSpan.FromSeconds(-1);

        public SearchResultCollection FindAll()
        {
            string[] attributes = null;
            if (PropertiesToLoad.Count > 0)
            {
                attributes = new string[PropertiesToLoad.Count];
                PropertiesToLoad.CopyTo(attributes, 0);
            }

            using (var client = SearchRoot.Connect(ClientTimeout))
            {
                var timeLimit = ClientTimeout > TimeSpan.Zero ? (int)Math.Ceiling(ClientTimeout.TotalSeconds) : 0;
                var results = new SearchResultCollection();
                foreach (var entry in client.Search(SearchRoot.DistinguishedName, LdapClient.ScopeSubtree, Filter, attributes, timeLimit))
                {
                    var result = new SearchResult(SearchRoot.GetPath(entry.Key));
                    foreach (var attribute in entry.Value)
                    {
                        result.Properties.Add(attribute.Key, attribute.Value);
                    }
                    results.Add(result);
                }
                return results;
            }
        }

        /// <summary>Each call here closes its own connection, so nothing is held to release.</summary>
        public void Dispose()
        {
        }
    }

    public class SearchResultCollection : ReadOnlyCollectionBase, IDisposable
    {
        internal void Add(SearchResult result)
        {
            InnerList.Add(result);
        }

        public SearchResult this[int index]
        {
            get { return (SearchResult)InnerList[index]; }
        }

        /// <summary>The results are read whole when found, so nothing is held to release.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One entry found; as in ADSI its properties also hold "adspath".
    /// </summary>
    public class SearchResult
    {
        internal SearchResult(string path)
        {
            Path = path;
            Properties = new ResultPropertyCollection();
            Properties.Add("adspath", new[] { path });
        }

        public string Path { get; }
        public ResultPropertyCollection Properties { get; }
    }

    /// <summary>
    /// Attribute names compare without case; a name the entry does not hold gives an empty collection.
    /// </summary>
    public class ResultPropertyCollection
    {
        private readonly Dictionary<string, ResultPropertyValueCollection> _properties = new Dictionary<string, ResultPropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string name, IEnumerable<string> values)
        {
            _properties[name] = new ResultPropertyValueCollection(values);
        }

        public ResultPropertyValueCollection this[string name]
        {
            get
            {
                ResultPropertyValueCollection values;
                return _properties.TryGetValue(name, out values) ? values : new ResultPropertyValueCollection(new string[0]);
            }
        }
    }

    public class ResultPropertyValueCollection : ReadOnlyCollectionBase
    {
        internal ResultPropertyValueCollection(IEnumerable<string> values)
        {
            foreach (var value in values)
            {
                InnerList.Add(value);
            }
        }

        public object this[int index]
        {
            get { return InnerList[index]; }
        }
    }
}
