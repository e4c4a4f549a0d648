using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace Dalladex.Email {
    /// <summary>
    /// Exposed to COM with a fixed GUID. COM clients bind through IVb6SmtpMailMembers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BBD8FF53-A261-4060-A4D3-9FD97F678EE7")]
    [ComVisible(true)]
    public class SmtpMail : DalladexBaseClass<SmtpMail>, IVb6SmtpMailMembers {
        #region Public Members

        /// <summary>
        /// Milliseconds, so 10000 is 10 seconds.
        /// </summary>
        public const int DefaultTimeout = 10000;
        public const int DefaultPort = 25;

        /// <summary>
        /// Backing field for Timeout.
        /// </summary>
        private int _timeout;

        #endregion Public Members

        #region Public Properties

        /// <summary>
        /// Gets or sets the SMTP mail server to send the sender.
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the SMTP port number of the mail server used to send the mail.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the timeout value (in milliseconds) when connecting to the SMTP server.
        /// </summary>
        public int Timeout {
            get { return _timeout; }
            set {
                try {
                    // Converting an int to an int cannot fail, so the fallback below is reached
                    // only if Convert throws.
                    _timeout = Convert.ToInt32(value);
                }
                catch (Exception ex) {
                    _timeout = DefaultTimeout;
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value determining if the STARTTLS SMTP command should be sent.
        /// </summary>
        public bool Tls { get; set; }

        /// <summary>
        /// Gets or sets the username of the sender. Usually the sender's account on the SMTP mail server.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password of the sender. Usually the sender's password on the SMTP mail server.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the sender's name to be displayed in the From section of the email.
        /// </summary>
        public string FromName { get; set; }

        /// <summary>
        /// Gets or sets the sender's email address.
        /// </summary>
        public string FromAddress { get; set; }

        /// <summary>
        /// Gets or sets the recipients name to be displayed in the To section of the email.
        /// </summary>
        public string ToName { get; set; }

        /// <summary>
        /// Gets or sets the recipients email address.
        /// </summary>
        public string ToAddress { get; set; }

        /// <summary>
        /// Gets or sets the replyToName to be displayed in the From section of the email.
        /// </summary>
        public string ReplyToName { get; set; }

        /// <summary>
        /// Gets or sets the replyToAddress email address.
        /// </summary>
        public string ReplyToAddress { get; set; }

        /// <summary>
        /// Gets or sets the email addresses delimited by a semi colon (;) to be carbon copied.
        /// </summary>
        public string CcAddress { get; set; }

        /// <summary>
        /// Gets or sets the email addresses delimited by a semi colon (;) to be blind carbon copied.
        /// </summary>
        public string BccAddress { get; set; }

        /// <summary>
        /// Gets or sets the email subject.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the email message text.
        /// </summary>
        public string MessageText { get; set; }

        /// <summary>
        /// Gets or sets the PlainMessageText.
        /// </summary>
        public string PlainMessageText { get; set; }

        /// <summary>
        /// Gets or sets if IsBody string contains is HTML format text
        /// </summary>
        public bool IsHtmlMessage { get; set; }

        /// <summary>
        /// Gets or sets the IsTestBodyMailMessage.
        /// This is used to check messageText is test message or not on SmtpMaiQueue.cs
        /// </summary>
        public bool IsTestMessage { get; set; }

        /// <summary>
        /// Gets or sets a interface message on Email form will be visible or not.
        /// </summary>
        public bool IsInteractiveMessage { get; set; }

        /// <summary>
        /// Gets or sets a interface checkbox of Email form is selected or not.
        /// </summary>
        public bool ContainsAttachment { get; set; }

        /// <summary>
        /// Gets or sets the email message attachment name.
        /// </summary>
        public string AttachmentName { get; set; }

        /// <summary>
        /// Gets or sets the email message attachment text.
        /// </summary>
        public string AttachedText { get; set; }

        /// <summary>
        /// Gets or sets the binary attachment
        /// </summary>
        public byte[] BinaryAttachment { get; set; }

        /// <summary>
        /// Gets or sets the docx from Pdf attachment name.
        /// </summary>
        public string PdfFromDocxAttachmentName { get; set; }

        /// <summary>
        /// Gets or sets the email docx from Pdf attachment file.
        /// </summary>
        public byte[] PdfFromDocxAttachmentBinaryData { get; set; }

        /// <summary>
        /// Not set by the constructor and not written to XML. It stays null unless assigned.
        /// </summary>
        public List<SmtpAttachment> Attachments { get; set; }

        //Flag if SMTP Mail contain calendar event as reminder or not
        public bool SendCalendarReminder { get; set; }

        //Start date time of calendar event
        public DateTime StartDateTime { get; set; }

        //End date time of calendar event
        public DateTime EndDateTime { get; set; }

        //Location from calendar event
        public string Location { get; set; }

        /// <summary>
        /// Keys are "barcode" plus the source array index, as built by SetBarcodeArray.
        /// </summary>
        public Dictionary<string, string> BarcodeList { get; set; }

        public bool DoesBarcodeListContainFilenames { get; set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Defaults are a 10 s timeout, port 25 and an interactive message. The calendar start and
        /// end are set to the current UTC time, so the event has zero length until changed.
        /// </summary>
        public SmtpMail() {
            Timeout = DefaultTimeout;
            Port = DefaultPort;
            IsInteractiveMessage = true;
            BarcodeList = new Dictionary<string, string>();
            StartDateTime = DateTime.UtcNow;
            EndDateTime = DateTime.UtcNow;
            DoesBarcodeListContainFilenames = false;
        }

        /// <summary>
        /// Returns only the values, in dictionary enumeration order. The keys are dropped.
        /// </summary>
        public string[] GetBarcodeArray() {
            var items = new string[BarcodeList.Count];
            BarcodeList.Values.CopyTo(items, 0);

            return items;
        }

        /// <summary>
        /// Null or empty entries are skipped, but the index still counts, so keys can have gaps.
        /// For example, {"A", "", "C"} gives barcode0 = A and barcode2 = C. A null items array
        /// throws.
        /// </summary>
        public void SetBarcodeArray(ref string[] items) {
            BarcodeList.Clear();
            for (int i = 0; i < items.Length; i++) {
                var barcodeElement = items[i];

                if (string.IsNullOrEmpty(barcodeElement))
                    continue;

                var nextKey = "barcode" + i;
                BarcodeList.Add(nextKey, barcodeElement);
            }
        }

        /// <summary>
        /// No host name counts as configured. With a host set, the port and the trimmed From
        /// address must be valid. A null FromAddress throws at Trim.
        /// </summary>
        public bool IsConfigured() {
            if (string.IsNullOrEmpty(HostName)) return true;

            if (!SmtpMailQueue.IsValidPort(Port.ToString())) return false;

            if (!SmtpMailQueue.IsValidEmail(FromAddress.Trim())) return false;

            return true;
        }

        #endregion Public Methods

        #region Overriden Public Properties

        public override string XmlTag => "SmtpMail";

        #endregion Overriden Public Properties

        #region Overriden Public Methods

        /// <summary>
        /// Reads one child element by name. Username, SenderName, SenderAddress, RecipientName and
        /// RecipientAddress are alternative element names that fill the same properties as
        /// UserName, FromName, FromAddress, ToName and ToAddress. Whichever appears later in the
        /// document wins.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement) {
            try {
                switch (currentElement) {
                    case "HostName":
                        HostName = reader.GetElementValue();
                        break;

                    case "Port":
                        // A non-numeric value throws and is handed to HandleException, which
                        // decides whether it is rethrown.
                        Port = Convert.ToInt32(reader.GetElementValue());
                        break;

                    case "Timeout":
                        Timeout = Convert.ToInt32(reader.GetElementValue());
                        break;

                    case "Tls":
                        Tls = Convert.ToBoolean(reader.GetElementValue());
                        break;

                    case "UserName":
                        UserName = reader.GetElementValue();
                        break;

                    case "Password":
                        // Stored encrypted. WriteXml encrypts it, so both sides must use the same
                        // pair.
                        Password = reader.GetElementValue().DecryptString();
                        break;

                    case "FromName":
                        FromName = reader.GetElementValue();
                        break;

                    case "FromAddress":
                        FromAddress = reader.GetElementValue();
                        break;

                    case "ToName":
                        ToName = reader.GetElementValue();
                        break;

                    case "ToAddress":
                        ToAddress = reader.GetElementValue();
                        break;

                    case "ReplyToName":
                        ReplyToName = reader.GetElementValue();
                        break;

                    case "ReplyToAddress":
                        ReplyToAddress = reader.GetElementValue();
                        break;

                    case "CcAddress":
                        CcAddress = reader.GetElementValue();
                        break;

                    case "BccAddress":
                        BccAddress = reader.GetElementValue();
                        break;

                    case "Subject":
                        Subject = reader.GetElementValue();
                        break;

                    case "MessageText":
                        MessageText = reader.GetElementValue();
                        break;

                    case "PlainMessageText":
                        PlainMessageText = reader.GetElementValue();
                        break;

                    case "ContainsAttachment":
                        ContainsAttachment = Convert.ToBoolean(reader.GetElementValue());
                        break;

                    case "AttachedText":
                        AttachedText = reader.GetElementValue();
                        break;

                    case "Username":
                        UserName = reader.GetElementValue();
                        break;

                    case "SenderName":
                        FromName = reader.GetElementValue();
                        break;

                    case "SenderAddress":
                        FromAddress = reader.GetElementValue();
                        break;

                    case "RecipientName":
                        ToName = reader.GetElementValue();
                        break;

                    case "RecipientAddress":
                        ToAddress = reader.GetElementValue();
                        break;

                    case "SendCalendarReminder":
                        // Defaults to false when the value cannot be read.
                        SendCalendarReminder = reader.ReadBool(false);
                        break;

                    case "StartDateTime":
                        // Falls back to the current UTC time when the value cannot be read.
                        StartDateTime = reader.ReadDateTime(DateTime.UtcNow);
                        break;

                    case "EndDateTime":
                        EndDateTime = reader.ReadDateTime(DateTime.UtcNow);
                        break;

                    case "Location":
                        Location = reader.ReadString();
                        break;
                }
            }
            catch (Exception ex) {
                // Rethrows only when HandleException returns true. Otherwise the element is
                // skipped and reading goes on.
                if (ex.HandleException())
                    throw;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter) {
            xmlClassWriter.WriteString("HostName", HostName);
            xmlClassWriter.WriteNumber("Port", Port);
            xmlClassWriter.WriteNumber("Timeout", Timeout);
            xmlClassWriter.WriteBool("Tls", Tls);

            xmlClassWriter.WriteString("UserName", UserName);
            // The password is never written in plain text.
            xmlClassWriter.WriteString("Password", Password.EncryptString());

            xmlClassWriter.WriteString("FromName", FromName);
            xmlClassWriter.WriteString("FromAddress", FromAddress);

            xmlClassWriter.WriteString("ToName", ToName);
            xmlClassWriter.WriteString("ToAddress", ToAddress);

            xmlClassWriter.WriteString("ReplyToName", ReplyToName);
            xmlClassWriter.WriteString("ReplyToAddress", ReplyToAddress);

            xmlClassWriter.WriteString("CcAddress", CcAddress);
            xmlClassWriter.WriteString("BccAddress", BccAddress);
            xmlClassWriter.WriteString("Subject", Subject);
            xmlClassWriter.WriteString("MessageText", MessageText);
            xmlClassWriter.WriteString("PlainMessageText", PlainMessageText);


            xmlClassWriter.WriteBool("ContainsAttachment", ContainsAttachment);

            xmlClassWriter.WriteString("AttachedText", AttachedText);

            xmlClassWriter.WriteBool("SendCalendarReminder", SendCalendarReminder);

            xmlClassWriter.WriteDateTime("StartDateTime", StartDateTime);

            xmlClassWriter.WriteDateTime("EndDateTime", EndDateTime);

            xmlClassWriter.WriteString("Location", Location);
        }

        /// <summary>
        /// The barcode dictionary is copied, but binary attachments and the Attachments list are
        /// not copied, so the clone has none.
        /// </summary>
        public override SmtpMail DeepClone() {
            return new SmtpMail {
                HostName = HostName,
                Port = Port,
                Timeout = Timeout,
                Tls = Tls,
                UserName = UserName,
                Password = Password,
                FromName = FromName,
                FromAddress = FromAddress,
                ToName = ToName,
                ToAddress = ToAddress,
                ReplyToName = ReplyToName,
                ReplyToAddress = ReplyToAddress,
                CcAddress = CcAddress,
                BccAddress = BccAddress,
                Subject = Subject,
                MessageText = MessageText,
                PlainMessageText = PlainMessageText,
                IsHtmlMessage = IsHtmlMessage,
                IsTestMessage = IsTestMessage,
                IsInteractiveMessage = IsInteractiveMessage,
                ContainsAttachment = ContainsAttachment,
                AttachmentName = AttachmentName,
                AttachedText = AttachedText,
                BarcodeList = new Dictionary<string, string>(BarcodeList),
                SendCalendarReminder = SendCalendarReminder,
                StartDateTime = StartDateTime,
                EndDateTime = EndDateTime,
                Location = Location,
                DoesBarcodeListContainFilenames = DoesBarcodeListContainFilenames
            };
        }

        #endregion Overriden Public Methods
    }
}
