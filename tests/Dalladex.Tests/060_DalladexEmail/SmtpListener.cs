/*
 * Runs a minimal SMTP server on the loopback address for the tests. The constructor starts the
 * listener on a port the system picks, then starts a background thread that accepts one client at
 * a time and runs a session until QUIT or the end of the connection. A session greets with 220 and
 * answers most commands with 250. It keeps MAIL and RCPT lines as the envelope, and on DATA it
 * appends the message lines up to the lone dot, adds the whole text to Messages and clears the
 * envelope for the next message. Tests connect on Port and wait with Next. Dispose stops the
 * listener, which makes AcceptTcpClient throw and so ends the thread.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Dalladex.Tests.Email
{
    /// <summary>
    /// A minimal SMTP server on 127.0.0.1 for the tests: each message it takes is recorded with its envelope (the
    /// MAIL and RCPT commands before it); with RefuseRecipients it answers every recipient with 550.
    /// </summary>
    public sealed class SmtpListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; Port reads the real one back once Start has
        /// bound it.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// Written by the server thread and taken by the test thread, so Next can block until a
        /// message arrives.
        /// </summary>
        public BlockingCollection<string> Messages { get; } = new BlockingCollection<string>();

        /// <summary>
        /// Read only when a RCPT line is answered, so a change takes effect from the next recipient
        /// on.
        /// </summary>
        public bool RefuseRecipients { get; set; }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public SmtpListener()
        {
            // Start must come before the thread, since both Port and AcceptTcpClient need the
            // bound listener; a background thread does not keep the test process alive.
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The next message taken, or null when none comes within ten seconds.</summary>
        public string Next()
        {
            string message;
            return Messages.TryTake(out message, 10000) ? message : null;
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Clients are served one after another: a second client waits until the first
                    // session ends.
                    using (var client = _listener.AcceptTcpClient())
                    {
                        Session(client.GetStream());
                    }
                }
            }
            catch (Exception)
            {
                // Stopped.
            }
        }

        private void Session(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            var envelope = new StringBuilder();
            writer.WriteLine("220 localhost SMTP");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Commands match on their first four characters, upper-cased, so "rcpt to:<a@b>"
                // counts as RCPT; a line shorter than four characters is compared whole.
                var command = line.Length < 4 ? line : line.Substring(0, 4).ToUpperInvariant();
                if (command == "DATA")
                {
                    writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                    // Lines are stored as read, so a dot-stuffed line keeps its leading dot; the
                    // end of the stream also ends the data.
                    while ((line = reader.ReadLine()) != null && line != ".")
                    {
                        envelope.AppendLine(line);
                    }
                    // The recorded text is the envelope lines followed by the data lines, each
                    // ended by a newline.
                    Messages.Add(envelope.ToString());
                    envelope.Clear();
                    writer.WriteLine("250 Queued");
                }
                else if (command == "QUIT")
                {
                    writer.WriteLine("221 Bye");
                    return;
                }
                else
                {
                    if (command == "MAIL" || command == "RCPT")
                    {
                        envelope.AppendLine(line);
                    }
                    // Every other command, EHLO and HELO included, gets 250; with RefuseRecipients
                    // set a RCPT gets 550, but its line is still kept in the envelope.
                    writer.WriteLine(command == "RCPT" && RefuseRecipients ? "550 Mailbox unavailable" : "250 OK");
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
