// Stand-in for a Lenel OnGuard server's DataConduIT WMI namespace root\OnGuard: answers stubs/System.Management's line protocol on 127.0.0.1 and keeps the instances it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace OnGuard
{
    /// <summary>
    /// One OnGuard server: its log-in and the instances it holds (Lnl_AccessLevel, Lnl_BadgeType, Lnl_Cardholder,
    /// Lnl_Visitor, Lnl_Badge, Lnl_AccessLevelAssignment), each a set of properties (names case-insensitive, as in WMI)
    /// with its class in __CLASS and its path "Class.ID=id" in __PATH. A request is one line of tab-separated fields: user
    /// name, password, verb (login, query WQL, get path, put fields, delete path, invoke path method fields); the answer
    /// is one line an instance (name=value fields), or "!denied" for a wrong log-in, or "!" and the error.
    /// </summary>
    public class OnGuardServer : IDisposable
    {
        private readonly string _user, _password;
        private readonly object _lock = new object();
        private TcpListener _listener;
        private int _nextId = 1;

        public OnGuardServer(string user, string password)
        {
            _user = user;
            _password = password;
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public List<Dictionary<string, string>> Instances { get; } = new List<Dictionary<string, string>>();

        public void Start(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = _listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        /// <summary>Creates the instance from "name=value" fields, or replaces the one with its class and ID; one without an ID gets the next.</summary>
        public string Put(params string[] fields)
        {
            lock (_lock)
            {
                var instance = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var field in fields.Select(f => f.Split(new[] { '=' }, 2)))
                {
                    instance[field[0]] = field[1];
                }
                if (!instance.ContainsKey("ID"))
                {
                    instance["ID"] = (_nextId++).ToString();
                }
                instance["__PATH"] = instance["__CLASS"] + ".ID=" + instance["ID"];
                Instances.RemoveAll(i => i["__PATH"] == instance["__PATH"]);
                Instances.Add(instance);
                return instance["__PATH"];
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    string answer;
                    try
                    {
                        var request = new StreamReader(stream, Encoding.UTF8).ReadLine().Split('\t');
                        lock (_lock)
                        {
                            answer = request[0] == _user && request[1] == _password ? string.Join("\n", Answer(request[2], request.Skip(3).ToArray())) : "!denied";
                        }
                    }
                    catch (Exception e)
                    {
                        answer = "!" + e.Message;
                    }
                    var bytes = Encoding.UTF8.GetBytes(answer + "\n");
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private IEnumerable<string> Answer(string verb, string[] arguments)
        {
            switch (verb)
            {
                case "login":
                    return new string[0];
                case "query":
                    return Query(arguments[0]).Select(Line);
                case "get":
                    return new[] { Line(Find(arguments[0])) };
                case "put":
                    return new[] { "__PATH=" + Put(arguments) };
                case "delete":
                    var instance = Find(arguments[0]);
                    Instances.Remove(instance);
                    // A badge's access level assignments go with it.
                    Instances.RemoveAll(i => i["__CLASS"] == "Lnl_AccessLevelAssignment" && instance["__CLASS"] == "Lnl_Badge" && i["BADGEKEY"] == instance["ID"]);
                    return new string[0];
                case "invoke" when arguments[1] == "AssignAccessLevel":
                    var badge = Find(arguments[0]);
                    foreach (var level in arguments.Where(a => a.StartsWith("LevelIn=")).SelectMany(a => a.Substring(8).Split(',')))
                    {
                        Put("__CLASS=Lnl_AccessLevelAssignment", "BADGEKEY=" + badge["ID"], "ACCESSLEVELID=" + level);
                    }
                    return new string[0];
                default:
                    return new[] { "!Not supported: " + verb + " " + string.Join(" ", arguments) };
            }
        }

        /// <summary>WQL as DataConduIT's callers send it: SELECT * FROM class [WHERE property = 'text' | number].</summary>
        private IEnumerable<Dictionary<string, string>> Query(string wql)
        {
            var match = Regex.Match(wql, @"^SELECT \* FROM (\w+)(?: WHERE (\w+) = (?:'((?:[^'\\]|\\.)*)'|(\S+)))?$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new InvalidOperationException("Invalid query");
            }
            var value = match.Groups[3].Success ? Regex.Replace(match.Groups[3].Value, @"\\(.)", "$1") : match.Groups[4].Value;
            return Instances.Where(i => string.Equals(i["__CLASS"], match.Groups[1].Value, StringComparison.OrdinalIgnoreCase) &&
                                        (!match.Groups[2].Success || (i.ContainsKey(match.Groups[2].Value) && string.Equals(i[match.Groups[2].Value], value, StringComparison.OrdinalIgnoreCase)))).ToList();
        }

        private Dictionary<string, string> Find(string path)
        {
            return Instances.FirstOrDefault(i => i["__PATH"] == path) ?? throw new InvalidOperationException("Not found");
        }

        private static string Line(Dictionary<string, string> instance)
        {
            return string.Join("\t", instance.Select(p => p.Key + "=" + p.Value));
        }
    }
}
