// Stand-in for the online event service's desktop API: answers the JSON POSTs of the desktop client (sign-in, events, attendees) on 127.0.0.1 from the organizers, events and attendees it holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dalladex.Cloud.Api.Models.Desktop;
using Newtonsoft.Json;

namespace DalladexCloudService
{
    /// <summary>A registration for an event: the service's id and the values in the order of the event's RegistrationFields.</summary>
    public class Attendee
    {
        public int Id { get; set; }
        public List<string> Values { get; set; }
    }

    /// <summary>
    /// One service. Each command is a POST to {Url}{command}[?query] whose body is the organizer's
    /// CredentialsModel as JSON; the answer is the command's data as JSON. AreCredentialsValid answers
    /// false for wrong credentials, every other command answers 401 Unauthorized.
    /// </summary>
    public class CloudServiceServer : IDisposable
    {
        public const string ApiPath = "/api/desktop/v1/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private int _nextEventId = 100;
        private int _nextAttendeeId = 1000;

        public int Port { get; private set; }

        /// <summary>The API base address, as the client's base URI takes it.</summary>
        public string Url => "http://127.0.0.1:" + Port + ApiPath;

        /// <summary>Organizer e-mail to password.</summary>
        public Dictionary<string, string> Organizers { get; } = new Dictionary<string, string>();

        /// <summary>Events by id; NumAttendees is answered from the attendees held.</summary>
        public Dictionary<int, EventModel> Events { get; } = new Dictionary<int, EventModel>();

        /// <summary>Event id to the e-mail of the organizer who owns it.</summary>
        public Dictionary<int, string> EventOrganizers { get; } = new Dictionary<int, string>();

        /// <summary>Event id to its attendees in registration order.</summary>
        public Dictionary<int, List<Attendee>> Attendees { get; } = new Dictionary<int, List<Attendee>>();

        /// <summary>Most attendee rows one GetAttendees answer holds.</summary>
        public int BatchSize { get; set; } = 100;

        /// <summary>Each request received, as "e-mail command?query", in order.</summary>
        public List<string> Calls { get; } = new List<string>();

        /// <summary>Starts listening on the given port, or on a free one when it is 0.</summary>
        public void Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;

            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>Keeps the event for the organizer, giving it the next id when it has none; returns the id.</summary>
        public int AddEvent(string organizerEmail, EventModel eventModel)
        {
            lock (_lock)
            {
                if (eventModel.EventId == 0)
                    eventModel.EventId = _nextEventId++;
                Events[eventModel.EventId] = eventModel;
                EventOrganizers[eventModel.EventId] = organizerEmail;
                Attendees[eventModel.EventId] = new List<Attendee>();
                return eventModel.EventId;
            }
        }

        /// <summary>Registers an attendee with values in the event's field order; returns the new registration id.</summary>
        public int AddAttendee(int eventId, params string[] values)
        {
            lock (_lock)
            {
                var attendee = new Attendee { Id = _nextAttendeeId++, Values = values.ToList() };
                Attendees[eventId].Add(attendee);
                return attendee.Id;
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
                    var request = context.Request;
                    var path = request.Url.AbsolutePath;
                    if (request.HttpMethod != "POST" || !path.StartsWith(ApiPath, StringComparison.Ordinal))
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    object answer;
                    try
                    {
                        CredentialsModel credentials;
                        var charset = string.IsNullOrEmpty(request.ContentType) ? null : new ContentType(request.ContentType).CharSet;
                        var encoding = string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset);
                        using (var reader = new StreamReader(request.InputStream, encoding, true))
                        {
                            credentials = JsonConvert.DeserializeObject<CredentialsModel>(reader.ReadToEnd());
                        }
                        answer = Answer(path.Substring(ApiPath.Length), request.QueryString, credentials);
                    }
                    catch (HttpListenerException)
                    {
                        continue;
                    }
                    catch (StatusException error)
                    {
                        response.StatusCode = (int)error.Status;
                        continue;
                    }
                    catch (Exception)
                    {
                        response.StatusCode = 400;
                        continue;
                    }

                    var data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                    response.ContentType = "application/json; charset=utf-8";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
            }
        }

        private object Answer(string command, System.Collections.Specialized.NameValueCollection query, CredentialsModel credentials)
        {
            lock (_lock)
            {
                var email = credentials?.Email;
                Calls.Add(email + " " + command + (query.Count > 0 ? "?" + string.Join("&", query.AllKeys.Select(k => k + "=" + query[k])) : string.Empty));

                string password;
                var valid = email != null && Organizers.TryGetValue(email, out password) && password == credentials.Password;
                if (command == "AreCredentialsValid")
                    return valid;
                if (!valid)
                    throw new StatusException(HttpStatusCode.Unauthorized);

                if (command == "GetEvents")
                    return EventOrganizers.Where(e => e.Value == email).Select(e => Answered(Events[e.Key])).ToList();

                var eventId = int.Parse(query["eventId"], CultureInfo.InvariantCulture);
                string organizer;
                if (!EventOrganizers.TryGetValue(eventId, out organizer) || organizer != email)
                    throw new StatusException(HttpStatusCode.NotFound);

                switch (command)
                {
                    case "GetEvent":
                        return Answered(Events[eventId]);
                    case "GetAttendeeCount":
                        return NewAttendees(eventId, query).Count();
                    case "GetAttendees":
                        var rows = new List<List<string>> { new[] { "id" }.Concat(Events[eventId].RegistrationFields).ToList() };
                        rows.AddRange(NewAttendees(eventId, query).Take(BatchSize)
                                          .Select(a => new[] { a.Id.ToString(CultureInfo.InvariantCulture) }.Concat(a.Values).ToList()));
                        return rows;
                    default:
                        throw new StatusException(HttpStatusCode.NotFound);
                }
            }
        }

        /// <summary>The attendees registered after the lastRetrievedIdNumber of the query, in id order.</summary>
        private IEnumerable<Attendee> NewAttendees(int eventId, System.Collections.Specialized.NameValueCollection query)
        {
            var lastRetrieved = int.Parse(query["lastRetrievedIdNumber"], CultureInfo.InvariantCulture);
            return Attendees[eventId].Where(a => a.Id > lastRetrieved).OrderBy(a => a.Id);
        }

        private EventModel Answered(EventModel eventModel)
        {
            eventModel.NumAttendees = Attendees[eventModel.EventId].Count;
            return eventModel;
        }

        private class StatusException : Exception
        {
            public StatusException(HttpStatusCode status) : base(status.ToString())
            {
                Status = status;
            }

            public HttpStatusCode Status { get; }
        }
    }
}
