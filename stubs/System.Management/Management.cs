// Stands in for System.Management (WMI): root\OnGuard on a server is reached over the OnGuard stand-in's line protocol; members that the callers use only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

// Above the framework's 4.0.0.0, so that a project that references both (the framework's through Directory.Build.props
// and MySql.Data) copies this one beside it, where Mono loads it for every caller.
[assembly: AssemblyVersion("4.0.0.1")]

namespace System.Management
{
    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// A WMI namespace "\\server\namespace" (the local root\cimv2 by default). On root\OnGuard each call is one request to
    /// the server, given as host or host:port: a line of tab-separated fields (user name, password, verb, arguments),
    /// answered by one line an instance (name=value fields) or by one line "!" and the error. Any other namespace
    /// throws NotImplementedException, as Mono's System.Management does.
    /// </summary>
    public class ManagementScope
    {
        public const int DefaultPort = 8135;
        private readonly string _host;
        private readonly int _port = DefaultPort;
        private readonly bool _onGuard;
        private readonly ConnectionOptions _options;

        public ManagementScope()
            : this(@"\\.\root\cimv2", null)
        {
        }

        public ManagementScope(string path, ConnectionOptions options)
        {
            // The pattern also takes a port after the host ("\\server:8135\root\OnGuard"), which
            // the library's WMI paths do not. A path that does not match leaves the host empty and
            // the scope off root\OnGuard.
            var match = Regex.Match(path, @"^\\\\([^\\:]+)(?::(\d+))?\\(.*)$");
            _host = match.Groups[1].Value;
            if (match.Groups[2].Success)
            {
                _port = int.Parse(match.Groups[2].Value);
            }
            _onGuard = string.Equals(match.Groups[3].Value, @"root\OnGuard", StringComparison.OrdinalIgnoreCase);
            _options = options ?? new ConnectionOptions();
        }

        public bool IsConnected { get; private set; }

        public void Connect()
        {
            Request("login");
            IsConnected = true;
        }

        internal List<ManagementObject> Request(string verb, params string[] arguments)
        {
            if (!_onGuard)
            {
                throw new NotImplementedException();
            }
            TcpClient client;
            try
            {
                client = new TcpClient(_host, _port);
            }
            catch (SocketException)
            {
                throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
            }
            using (client)
            {
                var request = Encoding.UTF8.GetBytes(string.Join("\t", new[] { _options.Username, _options.Password, verb }.Concat(arguments)) + "\n");
                client.GetStream().Write(request, 0, request.Length);
                var lines = new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.FirstOrDefault() == "!denied")
                {
                    throw new UnauthorizedAccessException("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");
                }
                if (lines.Length > 0 && lines[0].StartsWith("!"))
                {
                    throw new ManagementException(lines[0].Substring(1));
                }
                return lines.Select(line => new ManagementObject(this, line)).ToList();
            }
        }
    }

    /// <summary>
    /// Carries only a message here, while the library's ManagementException also exposes an
    /// ErrorCode.
    /// </summary>
    public class ManagementException : SystemException
    {
        public ManagementException(string message)
            : base(message)
        {
        }
    }

    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path;
        }

        /// <summary>"Class" or, for an instance, "Class.ID=key".</summary>
        public string Path { get; set; }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; set; }
    }

    /// <summary>
    /// This class and InvokeMethodOptions have no members here, while the library's options classes
    /// carry timeouts and other settings; the options passed to the constructors and to
    /// InvokeMethod are ignored.
    /// </summary>
    public class ObjectGetOptions
    {
    }

    public class InvokeMethodOptions
    {
    }

    public class ManagementObjectSearcher
    {
        private readonly ManagementScope _scope;
        private readonly ObjectQuery _query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _scope = scope ?? new ManagementScope();
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(_scope.Request("query", _query.QueryString));
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        // 090 compiles against the framework's System.Management, so its foreach binds to this nested enumerator.
        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(_objects.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly IEnumerator<ManagementObject> _objects;

            internal ManagementObjectEnumerator(IEnumerator<ManagementObject> objects)
            {
                _objects = objects;
            }

            public ManagementBaseObject Current
            {
                get { return _objects.Current; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return _objects.MoveNext();
            }

            public void Reset()
            {
                _objects.Reset();
            }

            public void Dispose()
            {
            }
        }
    }

    /// <summary>A WMI object: its properties by name (case-insensitive, as in WMI); __CLASS and __PATH name it.</summary>
    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                // A property that is not set gives null in this stub, unlike the library, which
                // throws ManagementException ("Not found").
                object value;
                Values.TryGetValue(propertyName, out value);
                return value;
            }
            set { Values[propertyName] = value; }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }

        /// <summary>The properties that have a value, as "name=value" fields (an array's items comma-separated).</summary>
        internal string[] Fields()
        {
            return Values.Where(v => v.Value != null)
                         .Select(v => v.Key + "=" + (v.Value is Array ? string.Join(",", ((Array)v.Value).Cast<object>()) : v.Value))
                         .ToArray();
        }
    }

    public class PropertyDataCollection
    {
        private readonly ManagementBaseObject _owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Any name gives a PropertyData here, while the library's collection throws
        /// ManagementException for a property the object does not have.
        /// </summary>
        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(_owner, propertyName); }
        }
    }

    public class PropertyData
    {
        private readonly ManagementBaseObject _owner;
        private readonly string _name;

        internal PropertyData(ManagementBaseObject owner, string name)
        {
            _owner = owner;
            _name = name;
        }

        public object Value
        {
            get { return _owner[_name]; }
            set { _owner[_name] = value; }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal readonly ManagementScope Scope;

        internal ManagementObject(ManagementScope scope)
        {
            Scope = scope ?? new ManagementScope();
        }

        internal ManagementObject(ManagementScope scope, string line)
            : this(scope)
        {
            foreach (var field in line.Split('\t').Select(f => f.Split(new[] { '=' }, 2)))
            {
                Values[field[0]] = field[1];
            }
        }

        /// <summary>The instance at the path, read from the server.</summary>
        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : this(scope)
        {
            foreach (var value in Scope.Request("get", path.Path)[0].Values)
            {
                Values[value.Key] = value.Value;
            }
        }

        /// <summary>Creates the instance, or updates the one with its class and ID; the server gives a new one its ID.</summary>
        public ManagementPath Put()
        {
            return new ManagementPath(Scope.Request("put", Fields())[0]["__PATH"].ToString());
        }

        public void Delete()
        {
            Scope.Request("delete", this["__PATH"].ToString());
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // Whatever the method name, this gives an empty object. The library reads the method's
            // in-parameters from the class and throws for a method the class does not define.
            return new ManagementBaseObject();
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            return Scope.Request("invoke", new[] { this["__PATH"].ToString(), methodName }.Concat(inParameters.Fields()).ToArray()).FirstOrDefault();
        }
    }

    public class ManagementClass : ManagementObject
    {
        private readonly string _className;

        public ManagementClass(string path)
            : this(null, new ManagementPath(path), null)
        {
        }

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(scope)
        {
            _className = path.Path;
        }

        public ManagementObject CreateInstance()
        {
            var instance = new ManagementObject(Scope);
            instance["__CLASS"] = _className;
            return instance;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectSearcher(Scope, new ObjectQuery("SELECT * FROM " + _className)).Get();
        }
    }

    public static class ManagementDateTimeConverter
    {
        /// <summary>DMTF: yyyyMMddHHmmss.ffffff and the offset from UTC in minutes, such as "20240131120000.000000+060".</summary>
        public static string ToDmtfDateTime(DateTime date)
        {
            var offset = (int)TimeZoneInfo.Local.GetUtcOffset(date).TotalMinutes;
            return date.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000");
        }
    }
}
