// Stand-in for a Kantech EntraPass SmartService: answers its REST/XML calls under /SmartService/ on 127.0.0.1 and keeps the cards it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace KantechSmartService
{
    /// <summary>An access level as the server holds it.</summary>
    public class AccessLevel
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string GatewaySiteId { get; set; }
        public string Session { get; set; }
    }

    /// <summary>
    /// One SmartService: an operator account with its card-info labels, the access levels and card types it
    /// offers, the cards it was sent (id to the card's fields), and the requests it received in order
    /// ("GET Login", "POST Cards/0", ...).
    /// </summary>
    public class SmartServiceServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly object _lock = new object();
        private int _nextId = 1;

        public SmartServiceServer(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }
        public string Password { get; }
        public int Port { get; private set; }
        public string[] CardInfoLabels { get; } = new string[6];
        public List<AccessLevel> AccessLevels { get; } = new List<AccessLevel>();

        /// <summary>Card type id to its description.</summary>
        public Dictionary<string, string> CardTypes { get; } = new Dictionary<string, string>();

        /// <summary>Card id to the card's fields (element name to value; CardAccessLevel fields under their own names).</summary>
        public Dictionary<int, Dictionary<string, string>> Cards { get; } = new Dictionary<int, Dictionary<string, string>>();

        public List<string> Requests { get; } = new List<string>();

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

            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/SmartService/");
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

                    var path = context.Request.Url.AbsolutePath.Substring("/SmartService/".Length).TrimEnd('/');
                    XElement answer;
                    lock (_lock)
                    {
                        Requests.Add(context.Request.HttpMethod + " " + path);
                        try
                        {
                            answer = Answer(context.Request.HttpMethod, path, context.Request.QueryString, body);
                        }
                        catch (Exception error)
                        {
                            answer = Fault(error.Message);
                        }
                    }

                    if (answer == null)
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    var data = Encoding.UTF8.GetBytes(answer.ToString());
                    response.ContentType = "application/xml";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
            }
        }

        /// <summary>The answer to one call; null for a path the service does not have.</summary>
        private XElement Answer(string method, string path, System.Collections.Specialized.NameValueCollection query, string body)
        {
            if (method == "GET" && path == "Login")
            {
                if (query["userName"] != Username || query["password"] != Password)
                {
                    return Fault("Invalid user name or password");
                }
                var key = Guid.NewGuid().ToString("N");
                _sessions.Add(key);
                return new XElement("Operator", new XElement("SessionKey", key),
                                    CardInfoLabels.Select((label, i) => new XElement("LABELCARDINFO" + (i + 1), label ?? "")));
            }

            if (!_sessions.Contains(query["sdKey"] ?? ""))
            {
                return Fault("Invalid session key");
            }

            var parts = path.Split('/');
            switch (method + " " + parts[0])
            {
                case "GET Logout":
                    _sessions.Remove(query["sdKey"]);
                    return new XElement("boolean", "true");
                case "GET AccessLevels":
                    if (parts.Length == 1)
                    {
                        return new XElement("ArrayOfLightComponentOfAccessLevel", AccessLevels.Select(l =>
                            new XElement("LightComponentOfAccessLevel", new XElement("Session", l.Session), new XElement("ID", l.Id),
                                         new XElement("Description", l.Description))));
                    }
                    var level = AccessLevels.FirstOrDefault(l => l.Id == parts[1]);
                    if (level == null)
                    {
                        return Fault("Access level " + parts[1] + " not found");
                    }
                    return new XElement("AccessLevel", new XElement("GatewaySiteID", level.GatewaySiteId), new XElement("Session", level.Session),
                                        new XElement("ID", level.Id), new XElement("Description", level.Description));
                case "GET CardTypes":
                    return new XElement("ArrayOfSmartLinkDataRow", CardTypes.Select(t =>
                        new XElement("row", DataItem("PKDATA", t.Key), DataItem("DESCRIPTION", t.Value))));
                case "GET Cards":
                    {
                        var id = int.Parse(parts[1]);
                        if (!Cards.ContainsKey(id))
                        {
                            return Fault("Card " + id + " not found");
                        }
                        return new XElement("Card", new XElement("ID", id), Cards[id].Select(f => new XElement(f.Key, f.Value)));
                    }
                case "POST Cards":
                    return SaveCard(int.Parse(parts[1]), XElement.Parse(body));
                case "DELETE Cards":
                    return Cards.Remove(int.Parse(parts[1])) ? new XElement("boolean", "true") : Fault("Card " + parts[1] + " not found");
                default:
                    return null;
            }
        }

        /// <summary>
        /// State "Added" makes a new card and answers its id; "Modified" replaces the fields of card id.
        /// The card number must be free, and the access level and card type must be ones the server has.
        /// </summary>
        private XElement SaveCard(int id, XElement card)
        {
            var state = (string)card.Element("State");
            if (state == "Modified" && !Cards.ContainsKey(id))
            {
                return Fault("Card " + id + " not found");
            }
            if (state != "Added" && state != "Modified")
            {
                return Fault("Unknown state " + state);
            }

            var fields = card.Elements().Where(e => !e.HasElements && e.Name != "ID" && e.Name != "State")
                             .ToDictionary(e => e.Name.LocalName, e => e.Value);
            foreach (var field in card.Elements("CardAccessLevels").Elements("CardAccessLevel").Elements().Where(e => !e.HasElements))
            {
                fields["CardAccessLevel." + field.Name.LocalName] = field.Value;
            }

            fields.TryGetValue("CardNumber1", out var number);
            fields.TryGetValue("CardAccessLevel.AccessLevelID", out var levelId);
            fields.TryGetValue("CardType", out var cardType);
            if (AccessLevels.All(l => l.Id != levelId))
            {
                return Fault("Access level " + levelId + " not found");
            }
            if (!CardTypes.ContainsKey(cardType ?? ""))
            {
                return Fault("Card type " + cardType + " not found");
            }
            if (!string.IsNullOrEmpty(number) && Cards.Any(c => (state == "Added" || c.Key != id) && c.Value["CardNumber1"] == number))
            {
                return Fault("Card number " + number + " is in use");
            }

            if (state == "Added")
            {
                id = _nextId++;
            }
            Cards[id] = fields;
            return new XElement("int", id);
        }

        private static XElement DataItem(string key, string value)
        {
            return new XElement("item", new XElement("key", new XElement("string", key)),
                                new XElement("value", new XElement("SmartLinkDataValue", new XElement("Value", value))));
        }

        private static XElement Fault(string message)
        {
            return new XElement("StandardFault", new XElement("Message", message));
        }
    }
}
