using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using BarcodeHelper = Dalladex.Barcode.QRCode.Helper;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.UiLocalization;
using SendGrid;
using SendGrid.Helpers.Mail;
using Attachment = System.Net.Mail.Attachment;

namespace Dalladex.Email
{
	/// <summary>
	/// This class facilitates the sending of emails in a thread-safe fashion using the SMTP mail server specified by the user.
	/// The email queue is asynchronous, and events are raised when emails are sent.
	/// 
	/// Code for implementing the singleton:
	/// http://www.codeproject.com/Articles/1992/An-Indepth-Look-into-the-Singleton-Pattern-in-C.aspx
	/// </summary>
	public class SmtpMailQueue : IDisposable
	{
		public delegate void SendEmailCompletedDelegate(object sender, SmtpMailQueueEventArgs e);
		public event SendEmailCompletedDelegate SendEmailCompleted;

		private static readonly object LockObject = new object();
		private static SmtpMailQueue _instance = null;
		private readonly AutoResetEvent _resetEvent = new AutoResetEvent(false);
		private bool _continueThread = false;

		[DllImport("dnsapi", EntryPoint = "DnsQuery_W", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int DnsQuery([MarshalAs(UnmanagedType.VBByRefStr)] ref string pszName, QueryTypes wType, QueryOptions options, int aipServers, ref IntPtr ppQueryResults, int pReserved);

		[DllImport("dnsapi", EntryPoint = "DnsRecordListFree", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern void DnsRecordListFree(IntPtr pRecordList, int freeType);

		/// <summary>
		/// The field order and types follow the unmanaged DNS record layout with its MX data.
		/// PtrToStructure reads the fields sequentially, so reordering or resizing any field
		/// corrupts pNext and pNameExchange.
		/// </summary>
		private struct MxRecord
		{
			public IntPtr pNext;
			public string pName;
			public short wType;
			public short wDataLength;
			public int flags;
			public int dwTtl;
			public int dwReserved;
			public IntPtr pNameExchange;
			public short wPreference;
			public short Pad;
		}

		private enum QueryOptions : int
		{
			DnsQueryAcceptTruncatedResponse = 1,
			DnsQueryByPassCache = 8,
			DnsQueryDontResetTtlValues = 1048576,
			DnsQueryNoHostsFile = 64,
			DnsQueryNoLocalName = 32,
			DnsQueryNoNetBt = 128,
			DnsQueryNoRecursion = 4,
			DnsQueryNoWireQuery = 16,
			DnsQueryResreved = -16777216,
			DnsQueryReturnMessage = 512,
			DnsQueryStandard = 0,
			DnsQueryTreatAsFqdn = 4096,
			DnsQueryUseTcpOnly = 2,
			DnsQueryWireOnly = 256
		}

		private enum QueryTypes : int
		{
			DnsTypeMx = 15
		}

		private Queue<SmtpMail> Items
		{
			get;
			set;
		}

		/// <summary>
		/// Every caller shares one queue and one worker thread. The first call creates both.
		/// </summary>
		public static SmtpMailQueue Instance()
		{
			CreateInstance();
			return _instance;
		}

		private static void CreateInstance()
		{
			// The lock guarantees a single instance even when several threads call Instance()
			// together. The same lock also guards the queue.
			lock (LockObject)
			{
				if (_instance == null)
				{
					_instance = new SmtpMailQueue();
				}
			}
		}

		private SmtpMailQueue()
		{
			Items = new Queue<SmtpMail>();
			_continueThread = true;
			Thread mailQueueThread = new Thread(StartMailQueue);
			// A background thread does not keep the process alive, so mail still in the queue at
			// exit is dropped.
			mailQueueThread.IsBackground = true;
			mailQueueThread.Start();
		}

		/// <summary>
		/// Clearing the queue and clearing the flag, then signalling the event, wakes a waiting
		/// worker so it sees the cleared flag and leaves its loop.
		/// </summary>
		public void Dispose()
		{
			if (_instance != null)
			{
				Instance().Items.Clear();
				_instance._continueThread = false;
				Instance()._resetEvent.Set();
			}
		}

		private void StartMailQueue()
		{
			try
			{
				while (_continueThread)
				{
					ProcessMailQueue();
				}
			}
			catch (Exception ex)
			{
				if (ex.HandleException())
				{
					throw;
				}
			}
		}

		private void ProcessMailQueue()
		{
			try
			{
				// Count is read outside the lock. The worker is the only consumer, so a nonzero
				// count means Dequeue has an item.
				while (Items.Count > 0)
				{
					// Process the mail queue in a thread-safe manner.
					SmtpMail smtpMail;
					lock (LockObject)
					{
						smtpMail = Items.Dequeue();
					}

					string errorMessage;
					// SendEmail catches its own exceptions and reports them as Failure. A single
					// bad message therefore does not stop the worker.
					SmtpResultCode resultCode = SendEmail(smtpMail, out errorMessage);

					// Raise the event that the email message was sent and log any failures.
					SmtpMailQueueEventArgs args = new SmtpMailQueueEventArgs();
					args.ResultCode = resultCode;
					args.SmtpMail = smtpMail;
					args.ErrorMessage = errorMessage;
					// The handler runs on the queue's worker thread, not the caller's, and the
					// next message waits until it returns.
					OnSendEmailCompleted(this, args);
				}

				// If the program is not shutting down, then wait for something to be added to the message queue.
				if (_continueThread)
				{
					// AutoResetEvent remembers one Set that happens while nothing is waiting. An
					// Enqueue that arrives during sending therefore still wakes the next WaitOne.
					_resetEvent.WaitOne();
				}
			}
			catch (Exception ex)
			{
				if (ex.HandleException())
				{
					throw;
				}
			}
		}

		#region Validation Methods

		/// <summary>
		/// Used to validate if the email address in question is valid.
		/// </summary>
		public static bool IsValidEmail(string emailaddress)
		{
			try
			{
				MailAddress m = new MailAddress(emailaddress);
				return m.Address == emailaddress;
			}
			catch (Exception ex)
			{
				if (ex.HandleException())
				{
					throw;
				}
				return false;
			}
		}

		/// <summary>
		/// Used to convert a port string to an actual port number.
		/// </summary>
		public static int ConvertPortNumber(string smtpPortString)
		{
			int smtpPort;

			try
			{
				// If a port number cannot be parsed, then default it to the std 25 number.
				if (!Int32.TryParse(smtpPortString, out smtpPort))
				{
					// Only unparseable text falls back to 25. Parsed values are not range-checked,
					// so "70000" or "-1" are returned as they are.
					smtpPort = 25;
				}
				return smtpPort;
			}
			catch (FormatException ex)
			{
				if (ex.HandleException())
				{
					throw;
				}
				return -1;
			}
		}

		/// <summary>
		/// Used to determine if a string is a valid port number.
		/// </summary>
		public static bool IsValidPort(string smtpPortString)
		{
			int smtpPort;

			try
			{
				// This only tests that the text is an integer. "0" and "-5" both count as valid
				// ports.
				return Int32.TryParse(smtpPortString, out smtpPort);
			}
			catch (FormatException ex)
			{
				if (ex.HandleException())
				{
					throw;
				}
				return false;
			}
		}
		#endregion Validation Methods

		#region Methods

		/// <summary>
		/// This method returns the SMTP mail server name based on the computer's domain name
		/// </summary>
		public static string DetectSmtpServer()
		{
			string smtpServer = string.Empty;

			try
			{
				IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
				string[] mxRecords = GetMxRecords(ipProperties.DomainName);
				if (mxRecords != null)
				{
					// GetMxRecords never returns null. An empty array makes [0] throw, which the
					// catch turns into an empty result. A failed query throws, which the catch
					// also turns into an empty result.
					smtpServer = mxRecords[0];
				}
			}
			catch (Exception ex)
			{
				ex.HandleException();
			}

			return smtpServer;
		}

		/// <summary>
		/// This method returns the MX records of the given domain
		/// </summary>
		/// <param name="domainName">The domain name to look up</param>
		private static string[] GetMxRecords(string domainName)
		{
			// The lookup uses the Windows dnsapi library, so any other platform is rejected before
			// the P/Invoke is attempted.
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				throw new NotSupportedException();
			}

			IntPtr queryResults = IntPtr.Zero;
			ArrayList exchanges = new ArrayList();

			try
			{
				// Get the record collection for the specified DNS
				int errorCode = DnsQuery(ref domainName, QueryTypes.DnsTypeMx, QueryOptions.DnsQueryByPassCache, 0, ref queryResults, 0);
				if (errorCode != 0)
				{
					throw new InvalidOperationException(GetErrorDescription(errorCode, domainName));
				}

				// Loop through the unmanaged memory block until the next pointer is NULL
				IntPtr recordPointer = queryResults;
				// The results form a linked list in unmanaged memory that ends at a null pNext.
				// Records of other types are walked past but not collected.
				while (!recordPointer.Equals(System.IntPtr.Zero))
				{
					// Get the next record in the list
					MxRecord record = (MxRecord)Marshal.PtrToStructure(recordPointer, typeof(MxRecord));
					if (record.wType == (int)QueryTypes.DnsTypeMx)
					{
						// If the record type is for an MX record, then save it
						string exchange = Marshal.PtrToStringAuto(record.pNameExchange);
						if (exchange != null)
						{
							exchanges.Add(exchange);
						}
					}
					recordPointer = record.pNext;
				}
			}
			finally
			{
				// The whole list is released in one call from its head pointer. This runs even
				// when the walk throws partway through.
				DnsRecordListFree(queryResults, 0);
			}

			return (String[])exchanges.ToArray(typeof(string));
		}

		/// <summary>
		/// This method returns an error string conditional on the passed error code.
		/// </summary>
		/// <param name="errorCode">The error code returned by the DNS query</param>
		private static string GetErrorDescription(int errorCode, string domainName)
		{
			switch (errorCode)
			{
				case (9003):
					return UiLocalizationUtilities.Translate("DNS record does not exist for <ST>.", domainName);

				case (9501):
					return UiLocalizationUtilities.Translate("No records found for given DNS (<ST>).", domainName);

				case (9560):
					return UiLocalizationUtilities.Translate("DNS (<ST>) name contains an invalid character.", domainName);

				default:
					return UiLocalizationUtilities.Translate("Unable to get records for given DNS (<ST>).", domainName);
			}
		}

		/// <summary>
		/// Used to send an email using the SendGrid.com API
		/// </summary>
		/// <param name="emailStatusId">Primary key in the email_status database table.</param>
		/// <param name="messageKey">MessageKey used to retrieve the lettertext, set to null if emailStatusId is null.</param>
		public static SmtpResultCode SendEmailViaSendGrid(SmtpMail smtpMail, int? emailStatusId, string messageKey, string apiKey, out string errorMessage)
		{
			Collection<MemoryStream> memoryStreamsForDisposal = new Collection<MemoryStream>();
			try
			{
				errorMessage = string.Empty;

				if (string.IsNullOrEmpty(apiKey))
				{
					return SmtpResultCode.InvalidCredentials;
				}

				// Validate the settings for the message.
				if (string.IsNullOrEmpty(smtpMail.FromAddress))
				{
					return SmtpResultCode.InvalidFromAddress;
				}
				if (string.IsNullOrEmpty(smtpMail.ToAddress))
				{
					return SmtpResultCode.InvalidToAddress;
				}
				if (!smtpMail.IsTestMessage)
				{
					if (!smtpMail.ContainsAttachment && string.IsNullOrEmpty(smtpMail.MessageText))
					{
						return SmtpResultCode.InvalidMessageText;
					}
				}

				var sendGridMessage = new SendGridMessage();

				// Set the message's fields.
				sendGridMessage.From = new EmailAddress(smtpMail.FromAddress, smtpMail.FromName);
				sendGridMessage.AddTo(smtpMail.ToAddress, smtpMail.ToName);

				string replyToAddress = null;
				if (!string.IsNullOrEmpty(smtpMail.ReplyToAddress))
				{
					replyToAddress = GetFriendlyAddress(smtpMail.ReplyToName, smtpMail.ReplyToAddress);
				}
				// The friendly string only decides whether a reply-to is set. The address and name
				// themselves are passed to EmailAddress separately.
				if (!string.IsNullOrEmpty(replyToAddress))
				{
					sendGridMessage.ReplyTo = new EmailAddress(smtpMail.ReplyToAddress, smtpMail.ReplyToName);
				}

				if (smtpMail.IsHtmlMessage)
				{
					string body = smtpMail.MessageText;
					// The body is rewritten in place so each inline data-URI image becomes a cid
					// reference. Its streams go into memoryStreamsForDisposal and are disposed
					// only in the finally block, after the HTML has been read.
					List<Tuple<MemoryStream, string>> embeddedImageResult = ExtractEmbeddedImages(ref body, memoryStreamsForDisposal);			// Must add memory streams to collection before htmlView disposal!
					AlternateView htmlView = AlternateView.CreateAlternateViewFromString(body, null, MediaTypeNames.Text.Html);
					var barcodeList = smtpMail.BarcodeList;
					if (smtpMail.DoesBarcodeListContainFilenames == true)
					{
						AttachBarcodeFilesToSendGridMessage(sendGridMessage, barcodeList);
					}
					else
					{
						AttachBarcodesToSendGridMessage(sendGridMessage, barcodeList);
					}
					AttachImagesToSendGridMessage(sendGridMessage, embeddedImageResult);
					// Reading the view's content stream yields the rewritten body, where data-URI
					// images are already replaced by cid references.
					using (var reader = new StreamReader(htmlView.ContentStream))
					{
						sendGridMessage.HtmlContent = reader.ReadToEnd();
					}
				}
				// Only BinaryData attachments are sent through this path. Text-only attachments
				// are skipped here.
				if (smtpMail.ContainsAttachment && smtpMail.Attachments != null && smtpMail.Attachments.Count > 0)
				{
					foreach (SmtpAttachment smtpAttachment in smtpMail.Attachments)
					{
						if (smtpAttachment.BinaryData != null)
						{
							string attachmentContent = System.Convert.ToBase64String(smtpAttachment.BinaryData);
							sendGridMessage.AddAttachment(CreateAttachmentName(smtpAttachment, smtpMail.Subject), attachmentContent);
						}
					}
				}
				sendGridMessage.Subject = smtpMail.Subject;
				if (!string.IsNullOrEmpty(smtpMail.PlainMessageText))
				{
					sendGridMessage.PlainTextContent = smtpMail.PlainMessageText;
				}

				// The custom args are attached only when both the id and the key are present, so
				// the two always travel together.
				if (emailStatusId != null && !string.IsNullOrEmpty(messageKey))
				{
					sendGridMessage.AddCustomArg("email_status_id", emailStatusId.Value.ToString());
					sendGridMessage.AddCustomArg("message_key", messageKey);
				}

				var client = new SendGridClient(apiKey);

				// Success means the API accepted the message; a refusal returns its reply as the error.
				Response response = client.SendEmailAsync(sendGridMessage).GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode)
				{
					errorMessage = response.StatusCode + " " + response.Body.ReadAsStringAsync().GetAwaiter().GetResult();
					return SmtpResultCode.Failure;
				}

				return SmtpResultCode.Success;
			}
			catch (Exception ex)
			{
				errorMessage = ex.GetAllExceptionMessages();
				ex.HandleException();
				return SmtpResultCode.Failure;
			}
			finally
			{
				try
				{
					foreach (MemoryStream m in memoryStreamsForDisposal)
					{
						m.Dispose();
					}
				}
				catch (Exception ex)
				{
					ex.HandleException();
				}
			}
		}

		/// <summary>
		/// Used to send an the email using the SMTP mail server.
		/// </summary>						
		public static SmtpResultCode SendEmail(SmtpMail smtpMail, out string errorMessage)
		{
			Collection<MemoryStream> memoryStreamsForDisposal = new Collection<MemoryStream>();
			try
			{
				errorMessage = string.Empty;

				// Validate the settings for the message.
				if (string.IsNullOrEmpty(smtpMail.FromAddress))
				{
					return SmtpResultCode.InvalidFromAddress;
				}
				if (string.IsNullOrEmpty(smtpMail.ToAddress))
				{
					return SmtpResultCode.InvalidToAddress;
				}
				if (string.IsNullOrEmpty(smtpMail.HostName))
				{
					return SmtpResultCode.InvalidSmtpHost;
				}
				if (!smtpMail.IsTestMessage)
				{
					if (!smtpMail.ContainsAttachment && string.IsNullOrEmpty(smtpMail.MessageText))
					{
						return SmtpResultCode.InvalidMessageText;
					}
				}

				// Prepare the email addresses.
				string fromAddress = GetFriendlyAddress(smtpMail.FromName, smtpMail.FromAddress);
				string toAddress = GetFriendlyAddress(smtpMail.ToName, smtpMail.ToAddress);
				string replyToAddress = null;
				if (!string.IsNullOrEmpty(smtpMail.ReplyToAddress))
				{
					replyToAddress = GetFriendlyAddress(smtpMail.ReplyToName, smtpMail.ReplyToAddress);
				}

				// Create the mail message.
				using (MailMessage messageToSend = new MailMessage())
				{
					// Set the message's fields.
					messageToSend.From = new MailAddress(fromAddress);
					messageToSend.To.Add(toAddress);
					if (!string.IsNullOrEmpty(replyToAddress))
					{
						messageToSend.ReplyToList.Add(replyToAddress);
					}
					if (!string.IsNullOrEmpty(smtpMail.CcAddress))
					{
						messageToSend.CC.Add(smtpMail.CcAddress);
					}
					if (!string.IsNullOrEmpty(smtpMail.BccAddress))
					{
						messageToSend.Bcc.Add(smtpMail.BccAddress);
					}

					// This should only be done for Certain types of emails such as a follow up appointment email.
					if (smtpMail.SendCalendarReminder)
					{
						AlternateView plainTextView = PrepareReminderBodyView(smtpMail);
						if (plainTextView != null)
						{
							messageToSend.AlternateViews.Add(plainTextView);
						}
						AlternateView htmlView = PrepareReminderHtmlView(smtpMail);
						if (htmlView != null)
						{
							messageToSend.AlternateViews.Add(htmlView);
						}
						AlternateView calendarView = PrepareCalendarView(smtpMail, messageToSend);
						if (calendarView != null)
						{
							messageToSend.AlternateViews.Add(calendarView);
						}
						messageToSend.IsBodyHtml = true;
						messageToSend.Subject = smtpMail.Subject;
					}
					else
					{
						if (smtpMail.IsHtmlMessage)
						{
							string body = smtpMail.MessageText;
							// The body is rewritten in place so each inline data-URI image becomes
							// a cid reference. Its streams go into memoryStreamsForDisposal and
							// are disposed only in the finally block, after the message has been
							// sent. The linked resources read those streams during Send, so they
							// must stay open until then.
							List<Tuple<MemoryStream, string>> embeddedImageResult = ExtractEmbeddedImages(ref body, memoryStreamsForDisposal);			// Must add memory streams to collection before htmlView disposal!
							AlternateView htmlView = AlternateView.CreateAlternateViewFromString(body, null, MediaTypeNames.Text.Html);
							var barcodeList = smtpMail.BarcodeList;
							// Barcode values are either paths to existing JPEG files or text to
							// render as QR images. Either way the dictionary key becomes the cid
							// that the HTML refers to.
							if (smtpMail.DoesBarcodeListContainFilenames == true)
							{
								AddBarcodeImageFilesToView(ref htmlView, ref barcodeList);
							}
							else
							{
								RenderAndAddQRCodeBarcodesToView(ref htmlView, ref barcodeList, memoryStreamsForDisposal);	// Must add memory streams to collection before htmlview disposal!
							}
							AppendImagesToView(ref htmlView, embeddedImageResult);
							messageToSend.AlternateViews.Add(htmlView);
							messageToSend.IsBodyHtml = true;
						}
						if (smtpMail.ContainsAttachment && smtpMail.Attachments != null && smtpMail.Attachments.Count > 0)
						{
							if (smtpMail is ReportEmail)
							{
								string attachmentMessageText = Features.Instance().GetProductTitle() + UiLocalizationUtilities.Translate(" Report (see attachment)");
								smtpMail.MessageText = attachmentMessageText;
								smtpMail.PlainMessageText = attachmentMessageText;
							}
							foreach (SmtpAttachment smtpAttachment in smtpMail.Attachments)
							{
								if (smtpAttachment.BinaryData != null || !string.IsNullOrEmpty(smtpAttachment.Text))
								{
									Attachment attachment = CreateAttachment(smtpAttachment, smtpMail.Subject);
									if (attachment != null)
									{
										messageToSend.Attachments.Add(attachment);
									}
								}
							}
						}
						// A test message with neither subject nor body gets a translated default
						// text for both, so the send still has content.
						if (smtpMail.IsTestMessage && string.IsNullOrEmpty(smtpMail.Subject) && string.IsNullOrEmpty(smtpMail.MessageText))
						{
							smtpMail.Subject = Features.Instance().GetProductTitle() + UiLocalizationUtilities.Translate(" Test Message");
							smtpMail.MessageText = UiLocalizationUtilities.Translate("This message was sent to test the SMTP mail server settings.");
							smtpMail.PlainMessageText = smtpMail.MessageText;
						}
						// Plain text body has to be added before HTML body, otherwise Emailclients see the plain text one as a fallback to the HTML. 
						messageToSend.Body = smtpMail.PlainMessageText;
						messageToSend.Subject = smtpMail.Subject;
						messageToSend.Priority = MailPriority.Normal;
					}
					messageToSend.BodyEncoding = System.Text.Encoding.UTF8;

					// Send the message.
					using (SmtpClient smtpClient = new SmtpClient(smtpMail.HostName, smtpMail.Port))
					{
						// Credentials are set only when a user name is given. Otherwise the server
						// is contacted without authentication.
						if (!String.IsNullOrEmpty(smtpMail.UserName))
						{
							smtpClient.Credentials = new NetworkCredential(smtpMail.UserName, smtpMail.Password);
						}
						smtpClient.Timeout = smtpMail.Timeout;
						// In System.Net.Mail, EnableSsl upgrades the connection with STARTTLS. It
						// does not open an implicitly encrypted connection.
						smtpClient.EnableSsl = smtpMail.Tls;
						smtpClient.Send(messageToSend);
					}
				}

				// Return a success.
				return SmtpResultCode.Success;
			}
			catch (Exception ex)
			{
				ex.HandleException();
				errorMessage = ex.GetAllExceptionMessages();
				return SmtpResultCode.Failure;
			}
			finally
			{
				try
				{
					foreach (MemoryStream m in memoryStreamsForDisposal)
					{
						m.Dispose();
					}
				}
				catch (Exception ex)
				{
					ex.HandleException();
				}
			}
		}

		/// <summary>
		/// This plain-text view gives clients that cannot show calendar parts the meeting details.
		/// </summary>
		private static AlternateView PrepareReminderBodyView(SmtpMail messageSettings)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("Type:Single Meeting");
			sb.AppendLine("Organizer: " + messageSettings.FromName);
			sb.AppendLine("Start Time:" + messageSettings.StartDateTime.ToLongDateString() + " " + messageSettings.StartDateTime.ToLongTimeString());
			sb.AppendLine("End Time:" + messageSettings.EndDateTime.ToLongDateString() + " " + messageSettings.EndDateTime.ToLongTimeString());
			sb.AppendLine("Time Zone:" + TimeZone.CurrentTimeZone.StandardName);
			sb.AppendLine("Location: " + messageSettings.Location);
			sb.AppendLine();
			sb.AppendLine("*~*~*~*~*~*~*~*~*~*");
			sb.AppendLine();
			sb.AppendLine(messageSettings.PlainMessageText);

			string altBody = sb.ToString();

			ContentType contype = new ContentType("text/plain");

			AlternateView plainTextView = AlternateView.CreateAlternateViewFromString(altBody, contype);

			return plainTextView;
		}

		private static AlternateView PrepareReminderHtmlView(SmtpMail messageSettings)
		{
			ContentType contype = new ContentType("text/html");

			AlternateView htmlView = AlternateView.CreateAlternateViewFromString(messageSettings.MessageText, contype);

			return htmlView;
		}

		private static AlternateView PrepareCalendarView(SmtpMail messageSettings, MailMessage messageToSend)
		{
			// The literal Z marks UTC. Every value formatted with this string is converted to
			// universal time first, for example 20240105T143000Z.
			string format = "yyyyMMddTHHmmssZ";
			string curDate;

			curDate = DateTime.Now.ToUniversalTime().ToString(format);

			StringBuilder sb = new StringBuilder();

			sb.AppendLine("BEGIN:VCALENDAR");
			sb.AppendLine("METHOD:REQUEST");
			sb.AppendLine("PRODID:Microsoft CDO for Microsoft Exchange");
			sb.AppendLine("VERSION:2.0");
			sb.AppendLine("BEGIN:VTIMEZONE");
			// The VTIMEZONE block is fixed text, while DTSTART, DTEND and DTSTAMP are given in
			// UTC.
			sb.AppendLine("TZID:(GMT-06.00) Central Time (US &amp; Canada)");
			sb.AppendLine("X-MICROSOFT-CDO-TZID:11");
			sb.AppendLine("BEGIN:STANDARD");
			sb.AppendLine("DTSTART:16010101T020000");
			sb.AppendLine("TZOFFSETFROM:-0500");
			sb.AppendLine("TZOFFSETTO:-0600");
			sb.AppendLine("RRULE:FREQ=YEARLY;WKST=MO;INTERVAL=1;BYMONTH=11;BYDAY=1SU");
			sb.AppendLine("END:STANDARD");
			sb.AppendLine("BEGIN:DAYLIGHT");
			sb.AppendLine("DTSTART:16010101T020000");
			sb.AppendLine("TZOFFSETFROM:-0600");
			sb.AppendLine("TZOFFSETTO:-0500");
			sb.AppendLine("RRULE:FREQ=YEARLY;WKST=MO;INTERVAL=1;BYMONTH=3;BYDAY=2SU");
			sb.AppendLine("END:DAYLIGHT");
			sb.AppendLine("END:VTIMEZONE");
			sb.AppendLine("BEGIN:VEVENT");
			sb.AppendLine("DTSTAMP:" + curDate);
			sb.AppendLine("DTSTART:" + messageSettings.StartDateTime.ToUniversalTime().ToString(format));
			sb.AppendLine("SUMMARY:" + messageSettings.Subject);
			// A new UID on every call means each send creates a separate event in the recipient's
			// calendar, not an update to an existing one.
			sb.AppendLine("UID:{" + System.Guid.NewGuid() + "}");
			sb.AppendLine("ATTENDEE;ROLE=REQ-PARTICIPANT;PARTSTAT=NEEDS-ACTION;RSVP=TRUE;CN=\"" + messageToSend.To + "\":MAILTO:" + messageToSend.To);
			sb.AppendLine("ACTION;RSVP=TRUE;CN=\"" + messageSettings.FromAddress + "\":MAILTO:" + messageSettings.FromAddress);
			sb.AppendLine("ORGANIZER;CN=\"" + messageSettings.FromName + "\":mailto:" + messageSettings.FromAddress);
			sb.AppendLine("LOCATION:" + messageSettings.Location);

			// If the end is before the start, DTEND falls back to the start, which gives a
			// zero-length event.
			if (messageSettings.StartDateTime.CompareTo(messageSettings.EndDateTime) <= 0)
			{
				sb.AppendLine("DTEND:" + messageSettings.EndDateTime.ToUniversalTime().ToUniversalTime().ToString(format));
			}
			else
			{
				sb.AppendLine("DTEND:" + messageSettings.StartDateTime.ToUniversalTime().ToUniversalTime().ToString(format));
			}
			sb.AppendLine("DESCRIPTION:" + messageSettings.Subject);
			sb.AppendLine("SEQUENCE:1");
			sb.AppendLine("PRIORITY:5");
			sb.AppendLine("CLASS:");
			sb.AppendLine("CREATED:" + curDate);
			sb.AppendLine("LAST-MODIFIED:" + curDate);
			sb.AppendLine("STATUS:CONFIRMED");
			sb.AppendLine("TRANSP:OPAQUE");
			sb.AppendLine("X-MICROSOFT-CDO-BUSYSTATUS:BUSY");
			sb.AppendLine("X-MICROSOFT-CDO-INSTTYPE:0");
			sb.AppendLine("X-MICROSOFT-CDO-INTENDEDSTATUS:BUSY");
			sb.AppendLine("X-MICROSOFT-CDO-ALLDAYEVENT:FALSE");
			sb.AppendLine("X-MICROSOFT-CDO-IMPORTANCE:1");
			sb.AppendLine("X-MICROSOFT-CDO-OWNERAPPTID:-1");
			sb.AppendLine("X-MICROSOFT-CDO-ATTENDEE-CRITICAL-CHANGE:" + curDate);
			sb.AppendLine("X-MICROSOFT-CDO-OWNER-CRITICAL-CHANGE:" + curDate);
			sb.AppendLine("BEGIN:VALARM");
			sb.AppendLine("ACTION:DISPLAY");
			sb.AppendLine("DESCRIPTION:REMINDER");
			// The alarm fires 15 minutes before the event starts.
			sb.AppendLine("TRIGGER;RELATED=START:-PT00H15M00S");
			sb.AppendLine("END:VALARM");
			sb.AppendLine("END:VEVENT");
			sb.AppendLine("END:VCALENDAR");

			string messageBody = sb.ToString();

			ContentType contype = new ContentType("text/calendar");

			// The method parameter must agree with the METHOD:REQUEST line inside the calendar
			// text.
			contype.Parameters.Add("method", "Request");
			AlternateView calendarView = AlternateView.CreateAlternateViewFromString(messageBody, contype);

			// The calendar text is sent as 7-bit.
			calendarView.TransferEncoding = TransferEncoding.SevenBit;

			return calendarView;
		}

		private static string GetFriendlyAddress(string friendlyName, string emailAddress)
		{
			if (string.IsNullOrEmpty(friendlyName))
			{
				return emailAddress;
			}

			// Wrap the friendly name in quotations.
			return "\"" + friendlyName + "\" <" + emailAddress + ">";
		}

		private static string CreateAttachmentName(SmtpAttachment smtpAttachment, string subject)
		{
			if (string.IsNullOrEmpty(smtpAttachment.Name))
			{
				string attachmentFileName = string.IsNullOrEmpty(subject) ? UiLocalizationUtilities.Translate("Attached File") : subject;
				// When the attachment has no name, the subject is used, or a translated "Attached
				// File" if the subject is empty. ".csv" is always appended, so a subject of
				// "Monthly" gives "Monthly.csv".
				return attachmentFileName + ".csv";
			}

			return smtpAttachment.Name;
		}

		private static Attachment CreateAttachment(SmtpAttachment smtpAttachment, string subject)
		{
			// Create the file on disk.
			string filePath = Path.Combine(Path.GetTempPath(), CreateAttachmentName(smtpAttachment, subject));
			FileSystem.DeleteFile(filePath);

			// Create an attachment to the file.
			Attachment attachment = null;

			// Text takes precedence over BinaryData when both are set. With neither, the result is
			// null and the caller skips it.
			if (!String.IsNullOrEmpty(smtpAttachment.Text))
			{
				File.WriteAllText(filePath, smtpAttachment.Text);
				attachment = new Attachment(filePath);
			}
			else if (smtpAttachment.BinaryData != null)
			{
				File.WriteAllBytes(filePath, smtpAttachment.BinaryData);
				attachment = new Attachment(filePath);
			}
			return attachment;
		}

		#endregion Methods

		#region Public Methods

		/// <summary>
		/// Used to add an email to the queue so it can be sent asynchronously.
		/// </summary>
		public static void SendEmailAsync(SmtpMail smtpMail)
		{
			try
			{
				// Make a copy of the smtp mail message so it can be send when the queue gets around to it.
				lock (LockObject)
				{
					// The worker sends a deep copy, so changes the caller makes after queuing do
					// not affect the queued message. The send methods also write Subject and
					// MessageText on this copy.
					SmtpMail smtpMailNew = smtpMail.DeepClone();

					Instance().Items.Enqueue(smtpMailNew);
					// Enqueue and signal happen inside the same lock that the worker uses for
					// Dequeue.
					Instance()._resetEvent.Set();
				}
			}
			catch (Exception ex)
			{
				if (ex.HandleException())
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Used to get the result title of an operation.
		/// </summary>
		public static string GetResultTitle(SmtpResultCode resultCode)
		{
			switch (resultCode)
			{
				case SmtpResultCode.Success:
					return UiLocalizationUtilities.Translate("Success");

				case SmtpResultCode.MailServerDetectionFailed:
					return UiLocalizationUtilities.Translate("Mail Server Detection Failed");

				// Every code other than the two above, including Failure, gets the "Invalid
				// Settings" title.
				default:
					return UiLocalizationUtilities.Translate("Invalid Settings");
			}
		}

		/// <summary>
		/// Used to get the result message of an operation.
		/// </summary>
		public static string GetResultMessage(SmtpResultCode resultCode)
		{
			switch (resultCode)
			{
				case SmtpResultCode.InvalidSmtpConnection:
					return UiLocalizationUtilities.Translate("Please enter the SMTP host name and port number.");

				case SmtpResultCode.InvalidSmtpHost:
					return UiLocalizationUtilities.Translate("Please enter the name of the SMTP mail server.");

				case SmtpResultCode.InvalidSmtpPort:
					return UiLocalizationUtilities.Translate("Please enter a valid SMTP port.");

				case SmtpResultCode.InvalidFromAddress:
					return UiLocalizationUtilities.Translate("Please enter the email address to be used as the sender of the emails.");

				case SmtpResultCode.InvalidReplyToAddress:
					return UiLocalizationUtilities.Translate("Please enter the email address to be used as the 'Reply To' of the emails.");

				case SmtpResultCode.InvalidToAddress:
					return UiLocalizationUtilities.Translate("Please enter the email address to be used as the recipient of the emails.");

				case SmtpResultCode.InvalidTestAddress:
					return UiLocalizationUtilities.Translate("Please enter the recipients email address for the test email.");

				case SmtpResultCode.InvalidMessageText:
					return UiLocalizationUtilities.Translate("The email body cannot be blank.");

				case SmtpResultCode.Success:
					return UiLocalizationUtilities.Translate("Email was sent successfully.");

				case SmtpResultCode.Failure:
					return UiLocalizationUtilities.Translate("Unable to send the email. See log for additional details.");

				case SmtpResultCode.MailServerDetectionFailed:
					return UiLocalizationUtilities.Translate("Unable to identify the mail server.");

				default:
					// Codes without a message are logged as a warning and produce an empty string.
					DalladexFileLogger.Instance().Write("ShowMessage(SmtpResultCode)::resultCode= " + resultCode, MessageType.Warning);
					return string.Empty;
			}
		}

		private static void AttachBarcodesToSendGridMessage(SendGridMessage sendGridMessage, Dictionary<string, string> barcodeList)
		{
			if (barcodeList == null || barcodeList.Count < 1)
			{
				return;
			}

			foreach (KeyValuePair<string, string> pair in barcodeList)
			{
				using (Bitmap barcodeImage = BarcodeHelper.GetImageForAlphaNumericCode(pair.Value))
				{
					if (barcodeImage != null)
					{
						using (MemoryStream myMemoryStream = new MemoryStream())
						{
							barcodeImage.Save(myMemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
							myMemoryStream.Position = 0;
							// The attachment is marked inline and its content id is the dictionary
							// key, so <img src="cid:KEY"> in the HTML shows it.
							sendGridMessage.AddAttachment("barcode.jpg", Convert.ToBase64String(myMemoryStream.ToArray()), "jpg", "inline", pair.Key);
						}
					}
				}
			}
		}

		private static void AttachBarcodeFilesToSendGridMessage(SendGridMessage sendGridMessage, Dictionary<string, string> barcodeList)
		{
			if (barcodeList == null)
			{
				return;
			}

			foreach (KeyValuePair<string, string> pair in barcodeList)
			{
				if (!String.IsNullOrEmpty(pair.Value) && File.Exists(pair.Value))
				{
					sendGridMessage.AddAttachment("barcode.jpg", Convert.ToBase64String(File.ReadAllBytes(pair.Value)), "jpg", "inline", pair.Key);
				}
			}
		}

		/// <summary>
		/// Attaches the barcode image files to the htmlView as linked resources.
		/// </summary>
		private static void AddBarcodeImageFilesToView(ref AlternateView htmlView, ref Dictionary<string, string> barcodeList)
		{
			if (barcodeList == null)
			{
				return;
			}

			foreach (KeyValuePair<string, string> pair in barcodeList)
			{
				// Empty or missing file paths are skipped without any message.
				if (!String.IsNullOrEmpty(pair.Value) && File.Exists(pair.Value))
				{
					LinkedResource deviceCodesData = new LinkedResource(pair.Value)
					{
						ContentId = pair.Key,
						ContentType = { MediaType = MediaTypeNames.Image.Jpeg },
						TransferEncoding = TransferEncoding.Base64
					};

					deviceCodesData.ContentType.Name = deviceCodesData.ContentId;
					deviceCodesData.ContentLink = new Uri("cid:" + deviceCodesData.ContentId);
					htmlView.LinkedResources.Add(deviceCodesData);
				}
			}
		}

		private static void RenderAndAddQRCodeBarcodesToView(ref AlternateView htmlView, ref Dictionary<string, string> barcodeList, Collection<MemoryStream> memoryStreamsForDispose)
		{
			if (barcodeList == null)
			{
				return;
			}

			foreach (KeyValuePair<string, string> pair in barcodeList)
			{
				using (Bitmap barcodeImage = BarcodeHelper.GetImageForAlphaNumericCode(pair.Value))
				{
					if (barcodeImage != null)
					{
						// This stream is not disposed here because LinkedResource reads it only
						// when the message is sent. The caller disposes it afterwards through the
						// collection.
						MemoryStream myMemoryStream = new MemoryStream();
						memoryStreamsForDispose.Add(myMemoryStream);
						barcodeImage.Save(myMemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
						myMemoryStream.Position = 0;
						LinkedResource deviceCodesData = new LinkedResource(myMemoryStream)
						{
							ContentId = pair.Key,
							ContentType = { MediaType = MediaTypeNames.Image.Jpeg },
							TransferEncoding = TransferEncoding.Base64
						};

						deviceCodesData.ContentType.Name = deviceCodesData.ContentId;
						deviceCodesData.ContentLink = new Uri("cid:" + deviceCodesData.ContentId);
						htmlView.LinkedResources.Add(deviceCodesData);
					}
				}
			}
		}

		private static void AttachImagesToSendGridMessage(SendGridMessage sendGridMessage, IEnumerable<Tuple<MemoryStream, string>> memoryStreams)
		{
			if (memoryStreams == null)
			{
				return;
			}

			foreach (Tuple<MemoryStream, string> item in memoryStreams)
			{
				// The content id is also used as the file name, and the content type is left
				// unset.
				sendGridMessage.AddAttachment(item.Item2, Convert.ToBase64String(item.Item1.ToArray()), null, "inline", item.Item2);
			}
		}

		private static void AppendImagesToView(ref AlternateView htmlView, IEnumerable<Tuple<MemoryStream, string>> memoryStreams)
		{
			if (memoryStreams == null)
			{
				return;
			}

			foreach (Tuple<MemoryStream, string> memStreamToImageSourcePair in memoryStreams)
			{
				LinkedResource imgSource = new LinkedResource(memStreamToImageSourcePair.Item1)
				{
					ContentId = memStreamToImageSourcePair.Item2,
					TransferEncoding = TransferEncoding.Base64,
				};

				//KEEP content-id same as the memory stream to image source pair item 2.
				imgSource.ContentType.Name = imgSource.ContentId;
				imgSource.ContentLink = new Uri("cid:" + imgSource.ContentId);
				htmlView.LinkedResources.Add(imgSource);
			}
		}

		/// <summary>
		/// This method will filter our any image tags within the body of the email text.
		/// It will return a list tupe of a memory stream and the image text source.
		/// </summary> 
		/// <returns>List of memory streams and image text sources</returns>
		private static List<Tuple<MemoryStream, string>> ExtractEmbeddedImages(ref string body, ICollection<MemoryStream> memoryStreamsForDisposal)
		{
			try
			{
				// See if there are any image tags passed in and get references to them.
				int index = 0;
				List<Tuple<MemoryStream, string>> listOfMemStreamsImageText = new List<Tuple<MemoryStream, string>>();
				// Only the exact form <img src="data:image/TYPE;base64,..."> with double quotes
				// matches. Images with other attributes before src, or with single quotes, are
				// left in the body unchanged.
				Regex regex = new Regex("<img src=\"data:image/\\w+;base64,([^\"]*)\"");

				while (true)
				{
					Match match = regex.Match(body);
					if (match.Success != true)
					{
						break;
					}
					index++;

					//remove the base64 strings from the body and replace it with the content id.
					string contentId = "image" + index;
					// Only the first match is replaced, so the next pass finds the next image. For
					// two embedded images the body ends up with cid:image1 and cid:image2, and the
					// returned list pairs each stream with that id in the same order.
					body = regex.Replace(body, "<img src=\"cid:" + contentId + "\"", 1);

					//create an save a reference to the memory stream in order to close it when the view is disposed.
					MemoryStream imgStream = new MemoryStream(Convert.FromBase64String(match.Groups[1].Value));
					memoryStreamsForDisposal.Add(imgStream);

					//save this value to return the content id.
					listOfMemStreamsImageText.Add(new Tuple<MemoryStream, string>(imgStream, contentId));
				}

				return listOfMemStreamsImageText;
			}
			catch (Exception ex)
			{
				ex.HandleException();
				return new List<Tuple<MemoryStream, string>>();
			}

		}

		/// <summary>
		/// This method returns a template for the email test message.
		/// </summary>
		public static string GetTestEmailBody(Dictionary<string, string> barcodeList, string emailTemplateText)
		{
			string body = emailTemplateText;
			if (string.IsNullOrEmpty(body))
			{
				return string.Empty;
			}

			// Replace the document result fields which are contained in brackets.
			body = body.Replace("<<", "[");
			body = body.Replace(">>", "]");

			// Replace document result fields by people identifier.
			ReplaceTestBarcodeFieldsWithIdentifiers(ref body, ref barcodeList);

			return body;
		}

		private static void ReplaceTestBarcodeFieldsWithIdentifiers(ref string text, ref Dictionary<string, string> barcodeList)
		{
			// Get all the bar code list references in the message which are in the form of %%<number val>%% , e.g. "%%25%%".
			MatchCollection barcodeReferencesMatches = Regex.Matches(text, @"%%(\w+)%%");

			// Replace each open bracket receipt field with a result identifier which later gets replaced in the email.
			int index = 0;
			foreach (Match match in barcodeReferencesMatches)
			{
				string codeIdentifier = "barcode" + index;
				//needs to be different for each code ebcause they are stored in a dictionary and duplicate values is not allowed.
				barcodeList.Add(codeIdentifier, "123454321");
				// String.Replace swaps every occurrence of the token. If "%%25%%" appears twice,
				// the first pass replaces both, and the second pass still adds "barcode1" with
				// nothing left in the text to replace.
				text = text.Replace(match.Groups[0].ToString(), "<img src=cid:" + codeIdentifier + ">");
				index++;
			}
		}

		#endregion Public Methods

		private void OnSendEmailCompleted(object sender, SmtpMailQueueEventArgs e)
		{
			// Handlers are invoked synchronously, so an exception from a handler propagates into
			// the worker's catch.
			if (SendEmailCompleted != null)
			{
				SendEmailCompleted(sender, e);
			}
		}
	}
}
