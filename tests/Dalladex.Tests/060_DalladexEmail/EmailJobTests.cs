using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dalladex.Email;
using Xunit;

namespace Dalladex.Tests.Email
{
    /// <summary>060's jobs: mail sent in the background through SMTP (a listener on 127.0.0.1) or SendGrid's web API.</summary>
    public class EmailJobTests
    {
        internal static SmtpMail Mail(SmtpListener server, string toAddress)
        {
            // Fills sender, recipient, subject, host and both bodies, because the checks reject an
            // empty sender, recipient, host or body; Port comes from the listener, so the listener
            // must still be open when this runs.
            return new SmtpMail
            {
                HostName = "127.0.0.1",
                Port = server.Port,
                FromName = "Front Desk",
                FromAddress = "desk@example.com",
                ToAddress = toAddress,
                Subject = "Visitor arrived",
                MessageText = "Ada Lovelace is waiting in the lobby.",
                PlainMessageText = "Ada Lovelace is waiting in the lobby."
            };
        }

        [Fact]
        public void TheQueueSendsEachMailInTheBackgroundAndReportsEachOnce()
        {
            using (var server = new SmtpListener())
            {
                var queue = new Vb6SmtpMailQueue();
                // SendEmailCompleted is raised from background work, so a BlockingCollection
                // gathers the reports and the test waits on it with timeouts.
                var reported = new BlockingCollection<SmtpMailQueueEventArgs>();
                queue.SendEmailCompleted += (sender, e) => reported.Add(e);

                queue.SendEmailAsync(Mail(server, "first@example.com"));
                queue.SendEmailAsync(Mail(server, "second@example.com"));

                SmtpMailQueueEventArgs first, second, more;
                // Each report gets 10 seconds; the third take gets 500 ms and must find nothing,
                // which shows each mail is reported once.
                Assert.True(reported.TryTake(out first, 10000));
                Assert.True(reported.TryTake(out second, 10000));
                Assert.False(reported.TryTake(out more, 500));
                // The reports are expected in the order the mails were queued, and both must
                // succeed.
                Assert.Equal(new[] { "first@example.com", "second@example.com" }, new[] { first.SmtpMail.ToAddress, second.SmtpMail.ToAddress });
                Assert.Equal(new[] { SmtpResultCode.Success, SmtpResultCode.Success }, new[] { first.ResultCode, second.ResultCode });
                // Next returns the listener's recorded sessions one at a time; each holds the RCPT
                // TO line of its own recipient.
                Assert.Contains("RCPT TO:<first@example.com>", server.Next());
                Assert.Contains("RCPT TO:<second@example.com>", server.Next());
            }
        }

        [Fact]
        public void TheSendGridPathSendsTheMessageToTheWebApiAndReportsARefusalAsAFailure()
        {
            // The client takes SendGrid's host from the library: this machine's proxy setting leads its request to a
            // recorder on 127.0.0.1, which refuses it.
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, which is read back below for the proxy
            // setting.
            proxy.Start();
            string request = null;
            // The recorder reads only the first request line. For HTTPS through a proxy this is
            // the CONNECT line, and the recorder answers 502 so that no TLS connection is ever
            // opened.
            var recorder = new Thread(() =>
            {
                try
                {
                    using (var client = proxy.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        request = new StreamReader(stream, Encoding.ASCII).ReadLine();
                        var reply = Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\n\r\n");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (SocketException)
                {
                    // Stopped before any request came.
                }
            }) { IsBackground = true };
            recorder.Start();
            // The old proxy value is saved so the finally block can restore it, since environment
            // variables are shared by the whole process.
            var proxySetting = Environment.GetEnvironmentVariable("https_proxy");
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
            try
            {
                var mail = new SmtpMail { FromAddress = "desk@example.com", ToName = "Ada", ToAddress = "ada@example.com", Subject = "Badge", MessageText = "Ready" };
                string error;
                Assert.Equal(SmtpResultCode.Failure, SmtpMailQueue.SendEmailViaSendGrid(mail, 7, "welcome", "SG.key", out error));
                // Join waits for the recorder, so request is set before it is read; the error text
                // then starts with the 502 status name.
                Assert.True(recorder.Join(10000));
                Assert.Equal("CONNECT api.sendgrid.com:443 HTTP/1.1", request);
                Assert.StartsWith("BadGateway", error);
            }
            finally
            {
                Environment.SetEnvironmentVariable("https_proxy", proxySetting);
                proxy.Stop();
            }
        }

        [Fact]
        public void TheMessageCarriesItsAddressesSubjectBodyAndImagesAndAnInviteItsSubject()
        {
            using (var server = new SmtpListener())
            {
                var mail = Mail(server, "ada@example.com");
                mail.ToName = "Ada Lovelace";
                mail.ReplyToName = "Reception";
                mail.ReplyToAddress = "reception@example.com";
                mail.CcAddress = "host@example.com";
                mail.BccAddress = "audit@example.com";
                string error;
                // This mail has Cc and Bcc set as well as To, and each of the three becomes an
                // RCPT TO recipient.
                Assert.Equal(SmtpResultCode.Success, SmtpMailQueue.SendEmail(mail, out error));
                // Each expected line must end with a newline, so a header that only starts with
                // the text does not pass; the plain body is checked in its Base64 form.
                var message = server.Next();
                foreach (var line in new[] { "RCPT TO:<ada@example.com>", "RCPT TO:<host@example.com>", "RCPT TO:<audit@example.com>",
                    "From: \"Front Desk\" <desk@example.com>", "To: \"Ada Lovelace\" <ada@example.com>", "Cc: host@example.com",
                    "Reply-To: \"Reception\" <reception@example.com>", "Subject: Visitor arrived",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(mail.PlainMessageText)) })
                {
                    Assert.Contains(line + Environment.NewLine, message);
                }
                // The Bcc address gets the mail through RCPT TO but is never written as a header.
                Assert.DoesNotContain("Bcc:", message);

                // Inline data images and the barcodes (rendered as QR codes) travel as parts that the HTML names by cid.
                mail.IsHtmlMessage = true;
                mail.MessageText = "<p>Badge</p><img src=\"data:image/png;base64,iVBORw0KGgo=\"><img src=cid:barcode0>";
                mail.BarcodeList.Add("barcode0", "V-1234");
                Assert.Equal(SmtpResultCode.Success, SmtpMailQueue.SendEmail(mail, out error));
                message = server.Next();
                // The data-URI image is replaced by cid:image1 with its own content-ID part; =3D
                // is quoted-printable for "=", and the barcode's cid stays as written.
                Assert.Contains("<img src=3D\"cid:image1\"><img src=3Dcid:barcode0>", message);
                Assert.Contains("content-ID: <image1>", message);
                // The barcode from BarcodeList goes out as an image part named by its key.
                Assert.Contains("content-type: image/jpeg; name=barcode0", message);

                // A calendar invite carries the subject as well as its calendar part.
                mail.SendCalendarReminder = true;
                // A UTC start time is written in DTSTART as 20240105T143000Z, followed by the
                // subject as SUMMARY.
                mail.StartDateTime = new DateTime(2024, 1, 5, 14, 30, 0, DateTimeKind.Utc);
                mail.EndDateTime = mail.StartDateTime.AddHours(1);
                Assert.Equal(SmtpResultCode.Success, SmtpMailQueue.SendEmail(mail, out error));
                message = server.Next();
                // The invite still carries the subject header and keeps the Cc and Bcc recipients.
                Assert.Contains("Subject: Visitor arrived" + Environment.NewLine, message);
                Assert.Contains("RCPT TO:<host@example.com>", message);
                Assert.Contains("RCPT TO:<audit@example.com>", message);
                Assert.Contains("DTSTART:20240105T143000Z" + Environment.NewLine + "SUMMARY:Visitor arrived", message);
            }
        }

        [Fact]
        public void AnEmptyAddressHostOrBodyIsReportedAndNothingIsSent()
        {
            using (var server = new SmtpListener())
            {
                string error;
                var mail = Mail(server, "ada@example.com");
                mail.FromAddress = "";
                // Each empty field gives its own result code, and the SendGrid path checks the
                // sender and recipient in the same way.
                Assert.Equal(SmtpResultCode.InvalidFromAddress, SmtpMailQueue.SendEmail(mail, out error));
                Assert.Equal(SmtpResultCode.InvalidFromAddress, SmtpMailQueue.SendEmailViaSendGrid(mail, null, null, "SG.key", out error));
                mail = Mail(server, "");
                Assert.Equal(SmtpResultCode.InvalidToAddress, SmtpMailQueue.SendEmail(mail, out error));
                Assert.Equal(SmtpResultCode.InvalidToAddress, SmtpMailQueue.SendEmailViaSendGrid(mail, null, null, "SG.key", out error));
                // This mail still has an empty recipient, yet an empty key gives
                // InvalidCredentials, so the SendGrid key is checked before the recipient.
                Assert.Equal(SmtpResultCode.InvalidCredentials, SmtpMailQueue.SendEmailViaSendGrid(mail, null, null, "", out error));
                mail = Mail(server, "ada@example.com");
                mail.HostName = "";
                Assert.Equal(SmtpResultCode.InvalidSmtpHost, SmtpMailQueue.SendEmail(mail, out error));
                mail = Mail(server, "ada@example.com");
                mail.MessageText = "";
                Assert.Equal(SmtpResultCode.InvalidMessageText, SmtpMailQueue.SendEmail(mail, out error));
                // No failed check opened a session with the listener.
                Assert.Empty(server.Messages);
            }
        }

        [Fact]
        public void AServerThatRefusesTheRecipientOrIsNotThereGivesAFailureWithItsReason()
        {
            string error;
            // RefuseRecipients makes the listener reject RCPT TO, and the error text then names
            // the recipient.
            using (var server = new SmtpListener { RefuseRecipients = true })
            {
                Assert.Equal(SmtpResultCode.Failure, SmtpMailQueue.SendEmail(Mail(server, "ada@example.com"), out error));
                Assert.Contains("recipient", error);
                // The mail is built before the listener is disposed because Mail reads its port;
                // the send then finds no server and fails with a non-empty reason.
                var mail = Mail(server, "ada@example.com");
                server.Dispose();
                Assert.Equal(SmtpResultCode.Failure, SmtpMailQueue.SendEmail(mail, out error));
                Assert.NotEmpty(error);
            }
        }

        [Fact]
        public void ANewReportEmailHasNoRecipientsUntilTheyAreSet()
        {
            // A new ReportEmail has an empty recipient list, not null.
            Assert.Empty(new ReportEmail().GetRecipientAddresses());
        }
    }
}
