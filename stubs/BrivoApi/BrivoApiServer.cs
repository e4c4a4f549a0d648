// Stand-in for the Brivo ACS XML-RPC API: answers POSTs to /sso/xml-rpc?user=&pass= on 127.0.0.1 from the account, groups, cards and users it holds, and keeps what it is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BrivoApi
{
    /// <summary>A card the account owns: its service id, its printed value and the user holding it (null when free).</summary>
    public class Card
    {
        public string Id { get; set; }
        public string Value { get; set; }
        public string UserId { get; set; }
    }

    /// <summary>
    /// One Brivo account reached with one login. Users are kept as the structs they were sent in
    /// (member name to value; id structs and arrays as dictionaries and lists).
    /// </summary>
    public class BrivoApiServer : IDisposable
    {
        private const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private int _nextId = 5000;

        public BrivoApiServer(string username, string password, string accountId)
        {
            Username = username;
            Password = password;
            AccountId = accountId;
        }

        public string Username { get; }
        public string Password { get; }
        public string AccountId { get; }
        public int Port { get; private set; }

        /// <summary>Scheme, host and port, as the connector's web service setting takes them.</summary>
        public string Url => "http://127.0.0.1:" + Port;

        /// <summary>Group id (an integer string) to group name.</summary>
        public Dictionary<string, string> Groups { get; } = new Dictionary<string, string>();
        public List<string> CustomFieldIds { get; } = new List<string>();
        public List<Card> Cards { get; } = new List<Card>();

        /// <summary>User brivo id to the user struct as last sent.</summary>
        public Dictionary<string, Dictionary<string, object>> Users { get; } = new Dictionary<string, Dictionary<string, object>>();

        /// <summary>Method names of the calls received, in order.</summary>
        public List<string> Calls { get; } = new List<string>();

        public void Start(int port = 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, port);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>The stored user whose external_id (the host's record id) is given, or null.</summary>
        public Dictionary<string, object> UserByExternalId(string externalId)
        {
            lock (_lock)
            {
                return Users.Values.FirstOrDefault(u => IdValue(u, "external_id") == externalId);
            }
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
                    if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/sso/xml-rpc")
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    XElement answer;
                    try
                    {
                        XElement call;
                        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        {
                            call = XElement.Parse(reader.ReadToEnd());
                        }
                        answer = Answer(context.Request.QueryString["user"], context.Request.QueryString["pass"],
                                        (string)call.Element("methodName"),
                                        call.Elements("params").Elements("param").Select(p => Read(p.Element("value"))).ToList());
                    }
                    catch (FaultException fault)
                    {
                        answer = Fault(fault.Code, fault.Message);
                    }
                    catch (Exception error)
                    {
                        // Every other exception, such as a bad cast of an argument, gets -32700
                        // here. In the common XML-RPC fault code convention, which this stub
                        // follows for -32601, -32700 means only that the request XML was not well
                        // formed.
                        answer = Fault(-32700, error.Message);
                    }

                    var data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>" + answer);
                    response.ContentType = "text/xml";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
            }
        }

        private XElement Answer(string user, string pass, string method, List<object> args)
        {
            lock (_lock)
            {
                Calls.Add(method);
                if (user != Username || pass != Password)
                    throw new FaultException(401, "Invalid username or password");
                if (method == "list_accounts")
                    return Result(new List<object> { Id("brivo_id", AccountId) });
                if (args.Count < 2 || IdValue(args[0]) != AccountId)
                    throw new FaultException(403, "Unknown account");
                return Result(Execute(method, args[1]));
            }
        }

        private object Execute(string method, object arg)
        {
            switch (method)
            {
                case "list_groups":
                    return Groups.Keys.Select(g => (object)Id("brivo_id", g)).ToList();
                case "retrieve_group":
                    {
                        string groupId = IdValue(arg);
                        if (!Groups.ContainsKey(groupId))
                            throw new FaultException(404, "Group not found");
                        return new Dictionary<string, object>
                        {
                            ["name"] = Groups[groupId],
                            ["brivo_id"] = Id("brivo_id", groupId),
                            ["member_count"] = Users.Values.Count(u => IdValues(u, "group_ids").Contains(groupId))
                        };
                    }
                case "list_custom_field_definitions":
                    return CustomFieldIds.Select(f => (object)Id("brivo_id", f)).ToList();
                case "list_cards":
                    return Cards.Where(c => ((List<object>)arg).Cast<Dictionary<string, object>>().All(criterion => Matches(c, criterion)))
                                .Select(c => (object)Id("brivo_id", c.Id)).ToList();
                case "retrieve_user":
                    {
                        var user = FindUser(arg);
                        var answer = new Dictionary<string, object>(user);
                        var cards = Cards.Where(c => c.UserId == IdValue(user, "brivo_id")).Select(c => (object)Id("brivo_id", c.Id)).ToList();
                        answer.Remove("card_id");
                        if (cards.Count > 0)
                            answer["card_id"] = cards[0];
                        answer["card_ids"] = cards;
                        foreach (var member in new[] { "group_ids", "custom_fields" })
                            if (!answer.ContainsKey(member))
                                answer[member] = new List<object>();
                        foreach (var member in new[] { "first_name", "last_name", "pin", "enabled", "expires" })
                            if (!answer.ContainsKey(member))
                                answer[member] = string.Empty;
                        return answer;
                    }
                case "create_user":
                case "store_user":
                    {
                        var user = (Dictionary<string, object>)arg;
                        string userId = IdValue(user, "brivo_id");
                        if (method == "create_user")
                        {
                            if (userId != null)
                                throw new FaultException(400, "A new user has no brivo_id");
                            string externalId = IdValue(user, "external_id");
                            if (externalId != null && Users.Values.Any(u => IdValue(u, "external_id") == externalId))
                                throw new FaultException(409, "User already exists");
                            userId = (_nextId++).ToString(CultureInfo.InvariantCulture);
                            user["brivo_id"] = Id("brivo_id", userId);
                        }
                        else if (userId == null || !Users.ContainsKey(userId))
                            throw new FaultException(404, "User not found");

                        string unknownGroup = IdValues(user, "group_ids").FirstOrDefault(g => !Groups.ContainsKey(g));
                        if (unknownGroup != null)
                            throw new FaultException(404, "Group " + unknownGroup + " not found");
                        var cardIds = IdValues(user, "card_ids");
                        if (IdValue(user, "card_id") != null)
                            cardIds.Add(IdValue(user, "card_id"));
                        var cards = cardIds.Select(id => Cards.FirstOrDefault(c => c.Id == id) ?? throw new FaultException(404, "Card " + id + " not found")).ToList();
                        if (cards.Any(c => c.UserId != null && c.UserId != userId))
                            throw new FaultException(409, "Card is assigned to another user");

                        // The user is stored as sent: a card no longer sent is released.
                        foreach (var card in Cards.Where(c => c.UserId == userId))
                            card.UserId = null;
                        foreach (var card in cards)
                            card.UserId = userId;
                        Users[userId] = user;
                        return "success";
                    }
                case "delete_user":
                    {
                        string userId = IdValue(FindUser(arg), "brivo_id");
                        foreach (var card in Cards.Where(c => c.UserId == userId))
                            card.UserId = null;
                        Users.Remove(userId);
                        return "success";
                    }
                default:
                    throw new FaultException(-32601, "Unknown method " + method);
            }
        }

        private Dictionary<string, object> FindUser(object idStruct)
        {
            string type = (string)((Dictionary<string, object>)idStruct)["type"];
            string value = IdValue(idStruct);
            return Users.Values.FirstOrDefault(u => IdValue(u, type) == value) ?? throw new FaultException(404, "User not found");
        }

        private static bool Matches(Card card, Dictionary<string, object> criterion)
        {
            string keyword = (string)criterion["keyword"], op = (string)criterion["operator"];
            string field = keyword == "card_value" ? card.Value : keyword == "user_id" ? card.UserId : throw new FaultException(400, "Unknown keyword " + keyword);
            if (op == "eq")
                return field == criterion["value"] as string;
            if (op == "empty")
                return string.IsNullOrEmpty(field);
            throw new FaultException(400, "Unknown operator " + op);
        }

        private static Dictionary<string, object> Id(string type, string value)
        {
            return new Dictionary<string, object> { ["type"] = type, ["value"] = value };
        }

        /// <summary>The value of an id struct, or of the id struct held in member; null when absent.</summary>
        private static string IdValue(object idStruct, string member = null)
        {
            var s = idStruct as Dictionary<string, object>;
            if (s != null && member != null)
                s = s.TryGetValue(member, out object inner) ? inner as Dictionary<string, object> : null;
            return s != null && s.TryGetValue("value", out object value) ? value as string : null;
        }

        private static List<string> IdValues(Dictionary<string, object> user, string member)
        {
            return user.TryGetValue(member, out object list) && list is List<object> ids ? ids.Select(i => IdValue(i)).ToList() : new List<string>();
        }

        private static object Read(XElement value)
        {
            XElement typed = value.Elements().FirstOrDefault();
            if (typed == null)
                return value.Value;
            switch (typed.Name.LocalName)
            {
                case "i4":
                case "int":
                    return int.Parse(typed.Value, CultureInfo.InvariantCulture);
                case "boolean":
                    return typed.Value == "1";
                case "double":
                    return double.Parse(typed.Value, CultureInfo.InvariantCulture);
                case "dateTime.iso8601":
                    return DateTime.ParseExact(typed.Value, DateFormat, CultureInfo.InvariantCulture);
                case "struct":
                    return typed.Elements("member").ToDictionary(m => (string)m.Element("name"), m => Read(m.Element("value")));
                case "array":
                    return typed.Elements("data").Elements("value").Select(Read).ToList();
                // A base64 value also lands here and comes back as its encoded text, whereas
                // XML-RPC defines base64 as encoded binary that the receiver decodes.
                default:
                    return typed.Value;
            }
        }

        private static XElement Write(object value)
        {
            switch (value)
            {
                case int i:
                    return new XElement("value", new XElement("i4", i));
                case bool b:
                    return new XElement("value", new XElement("boolean", b ? 1 : 0));
                case double d:
                    return new XElement("value", new XElement("double", d.ToString("R", CultureInfo.InvariantCulture)));
                case DateTime dt:
                    return new XElement("value", new XElement("dateTime.iso8601", dt.ToString(DateFormat, CultureInfo.InvariantCulture)));
                case Dictionary<string, object> s:
                    return new XElement("value", new XElement("struct", s.Select(m => new XElement("member", new XElement("name", m.Key), Write(m.Value)))));
                case List<object> list:
                    return new XElement("value", new XElement("array", new XElement("data", list.Select(Write))));
                default:
                    return new XElement("value", new XElement("string", value));
            }
        }

        private static XElement Result(object value)
        {
            return new XElement("methodResponse", new XElement("params", new XElement("param", Write(value))));
        }

        private static XElement Fault(int code, string message)
        {
            return new XElement("methodResponse", new XElement("fault", Write(new Dictionary<string, object> { ["faultCode"] = code, ["faultString"] = message })));
        }

        private class FaultException : Exception
        {
            public FaultException(int code, string message) : base(message)
            {
                Code = code;
            }

            public int Code { get; }
        }
    }
}
