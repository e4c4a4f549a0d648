// Stand-in for an S2 NetBox controller: answers its NBAPI (form post "APIcommand=<NETBOX-API>" to /goforms/nbapi) on 127.0.0.1 and keeps what it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace S2NetBox
{
    /// <summary>
    /// One NetBox: a user account, its access levels and card formats, the people and credentials it
    /// was sent, and the names of the commands it received in order.
    /// </summary>
    public class NetBoxServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly object _lock = new object();
        private int _nextId = 1000;

        public NetBoxServer(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }
        public string Password { get; }
        public int Port { get; private set; }
        public List<string> AccessLevels { get; } = new List<string>();
        public List<string> CardFormats { get; } = new List<string>();

        /// <summary>PERSONID to the person's fields (LASTNAME, FIRSTNAME, ..., ACCESSLEVELS comma-separated).</summary>
        public Dictionary<string, Dictionary<string, string>> People { get; } = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>Each credential's fields: PERSONID, ENCODEDNUM, HOTSTAMP, CARDFORMAT.</summary>
        public List<Dictionary<string, string>> Credentials { get; } = new List<Dictionary<string, string>>();

        public List<string> Commands { get; } = new List<string>();

        public int OpenSessions
        {
            get { lock (_lock) { return _sessions.Count; } }
        }

        public void Start(int port = 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, port);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                using (var response = context.Response)
                {
                    // No keep-alive: a server started later on the same port must not get an earlier client's pooled connection.
                    response.KeepAlive = false;
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }

                    const string field = "APIcommand=";
                    if (context.Request.Url.AbsolutePath != "/goforms/nbapi" || !body.StartsWith(field))
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    string answer;
                    try
                    {
                        answer = Answer(XElement.Parse(WebUtility.UrlDecode(body.Substring(field.Length)))).ToString();
                    }
                    catch (Exception error)
                    {
                        answer = Reply("", "", Fail(error.Message)).ToString();
                    }

                    var data = Encoding.UTF8.GetBytes(answer);
                    response.ContentType = "text/xml";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
            }
        }

        private XElement Answer(XElement api)
        {
            var command = api.Element("COMMAND");
            var name = (string)command.Attribute("name");
            var parameters = command.Element("PARAMS") ?? new XElement("PARAMS");
            var session = (string)api.Attribute("sessionid") ?? "";

            lock (_lock)
            {
                Commands.Add(name);

                if (name == "Login")
                {
                    if ((string)parameters.Element("USERNAME") != Username || (string)parameters.Element("PASSWORD") != Password)
                    {
                        return Reply("", name, Fail("Invalid user name or password"));
                    }
                    session = (_nextId++).ToString();
                    _sessions.Add(session);
                    return Reply(session, name, null);
                }

                if (!_sessions.Contains(session))
                {
                    return Reply(session, name, Fail("Not logged in"));
                }

                if (name == "Logout")
                {
                    _sessions.Remove(session);
                    return Reply(session, name, null);
                }

                return Reply(session, name, Execute(name, parameters));
            }
        }

        /// <summary>Carries out one command; returns the DETAILS element (null when there are none).</summary>
        private XElement Execute(string name, XElement parameters)
        {
            var personId = (string)parameters.Element("PERSONID") ?? "";
            switch (name)
            {
                case "GetAccessLevels":
                    return new XElement("DETAILS", new XElement("ACCESSLEVELS", AccessLevels.Select(l => new XElement("ACCESSLEVEL", l))));
                case "GetCardFormats":
                    return new XElement("DETAILS", new XElement("CARDFORMATS", CardFormats.Select(f => new XElement("CARDFORMAT", f))));
                case "AddPerson":
                case "ModifyPerson":
                    {
                        if (name == "ModifyPerson" && !People.ContainsKey(personId))
                        {
                            return Fail("Person not found");
                        }
                        var levels = parameters.Elements("ACCESSLEVELS").Elements("ACCESSLEVEL").Select(l => l.Value).ToList();
                        var unknown = levels.FirstOrDefault(l => !AccessLevels.Contains(l));
                        if (unknown != null)
                        {
                            return Fail("Unknown access level " + unknown);
                        }
                        if (name == "AddPerson")
                        {
                            personId = (_nextId++).ToString();
                            People[personId] = new Dictionary<string, string>();
                        }
                        foreach (var field in parameters.Elements().Where(e => !e.HasElements && e.Name != "PERSONID"))
                        {
                            People[personId][field.Name.LocalName] = field.Value;
                        }
                        People[personId]["ACCESSLEVELS"] = string.Join(",", levels);
                        return new XElement("DETAILS", new XElement("PERSONID", personId));
                    }
                case "RemovePerson":
                    return People.Remove(personId) ? null : Fail("Person not found");
                case "GetPerson":
                    if (!People.ContainsKey(personId))
                    {
                        return Fail("Person not found");
                    }
                    return new XElement("DETAILS", new XElement("PERSONID", personId), People[personId].Select(f => new XElement(f.Key, f.Value)));
                case "AddCredential":
                    {
                        var credential = parameters.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
                        credential.TryGetValue("ENCODEDNUM", out var number);
                        credential.TryGetValue("CARDFORMAT", out var format);
                        if (!People.ContainsKey(personId))
                        {
                            return Fail("Person not found");
                        }
                        if (!CardFormats.Contains(format))
                        {
                            return Fail("Unknown card format " + format);
                        }
                        if (string.IsNullOrEmpty(number) || Credentials.Any(c => c["ENCODEDNUM"] == number && c["CARDFORMAT"] == format))
                        {
                            return Fail("Card number " + number + " is missing or in use");
                        }
                        Credentials.Add(credential);
                        return null;
                    }
                case "RemoveCredential":
                    {
                        var number = (string)parameters.Element("ENCODEDNUM");
                        var removed = Credentials.RemoveAll(c => c["PERSONID"] == personId && (number == null || c["ENCODEDNUM"] == number));
                        return removed > 0 ? null : Fail("Credential not found");
                    }
                default:
                    return Fail("Unknown command " + name);
            }
        }

        private static XElement Fail(string message)
        {
            return new XElement("DETAILS", new XElement("ERRMSG", message));
        }

        private static XElement Reply(string session, string name, XElement details)
        {
            var failed = details?.Element("ERRMSG") != null;
            return new XElement("NETBOX", new XAttribute("sessionid", session),
                                new XElement("RESPONSE", new XAttribute("command", name), new XAttribute("num", "1"),
                                             new XElement("CODE", failed ? "FAIL" : "SUCCESS"), details));
        }
    }
}
