// Stand-in for the online screening services: the HTTP server on 127.0.0.1 that each service's stand-in answers from, and the people on its lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WatchListServices
{
    /// <summary>A person on a screening service's list.</summary>
    public class ListedPerson
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DateOfBirth { get; set; }
        public string Country { get; set; }
        /// <summary>The list the person is on.</summary>
        public string List { get; set; }

        public string Name => FirstName + " " + LastName;
    }

    /// <summary>
    /// One service: its login, the people on its lists and the requests it answered. Names match whatever their case
    /// and spacing.
    /// </summary>
    public abstract class ScreeningServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        protected ScreeningServer(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }
        public string Password { get; }
        public int Port { get; private set; }
        public string Address => "http://127.0.0.1:" + Port;
        public List<ListedPerson> People { get; } = new List<ListedPerson>();
        public List<string> Requests { get; } = new List<string>();

        /// <summary>Starts listening on the given port, or on a free one when it is 0.</summary>
        public void Start(int port = 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, port);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _listener.Prefixes.Add(Address + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>The answer to one request (its URL and body); null with the status set for a refusal.</summary>
        protected abstract string Answer(HttpListenerRequest request, string body, HttpListenerResponse response);

        protected IEnumerable<ListedPerson> FindByName(string name)
        {
            return People.Where(person => Normalize(person.Name) == Normalize(name));
        }

        protected static string Normalize(string text)
        {
            return string.Join(" ", (text ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToUpperInvariant();
        }

        /// <summary>The fields of a form post or query string.</summary>
        protected static Dictionary<string, string> ParseForm(string text)
        {
            return text.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                       .Select(field => field.Split(new[] { '=' }, 2))
                       .ToDictionary(field => WebUtility.UrlDecode(field[0]), field => field.Length > 1 ? WebUtility.UrlDecode(field[1]) : string.Empty);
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

                    string answer;
                    lock (Requests)
                    {
                        Requests.Add(context.Request.Url.PathAndQuery + (body.Length > 0 ? " " + body : string.Empty));
                        try
                        {
                            answer = Answer(context.Request, body, response);
                        }
                        catch (Exception)
                        {
                            response.StatusCode = 400;
                            answer = null;
                        }
                    }

                    if (answer == null)
                    {
                        continue;
                    }

                    var data = Encoding.UTF8.GetBytes(answer);
                    response.ContentType = "text/xml; charset=utf-8";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
            }
        }
    }
}
