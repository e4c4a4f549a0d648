/*
 * Extends SmtpMail with a saved list of recipient addresses and copies an existing SmtpMail into
 * itself. The copying constructor and DeepClone both go through ImportSmtpMail, which copies the
 * connection, address, message and barcode fields and then rebuilds Attachments from the source.
 * The recipient list is read and replaced as arrays.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalladex.Email {
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("92981F48-1910-4DBF-9CDE-16CD7D91FB32")]
    [ComVisible(true)]
    public class ReportEmail : SmtpMail, IVb6ReportEmailMembers {
        public List<string> SavedToAddresses { get; set; } = new List<string>();

        public bool AddToSavedToAddresses { get; set; }

        public ReportEmail() {
            ContainsAttachment = true;
        }

        public ReportEmail(SmtpMail smtpMail) {
            ImportSmtpMail(smtpMail);
        }

        /// <summary>
        /// Replaces Attachments with a fresh list, so any attachments already on this object are
        /// dropped. If AttachedText is non-empty, ContainsAttachment is forced true and a text
        /// attachment is added first. Deep clones of the source's Attachments follow only when
        /// ContainsAttachment is true. Example: a source with ContainsAttachment false,
        /// AttachedText "x" and two attachments gives three attachments; with AttachedText empty it
        /// gives none.
        /// </summary>
        public void ImportSmtpMail(SmtpMail smtpMail) {
            HostName = smtpMail.HostName;
            Port = smtpMail.Port;
            UserName = smtpMail.UserName;
            Password = smtpMail.Password;
            Tls = smtpMail.Tls;

            FromName = smtpMail.FromName;
            FromAddress = smtpMail.FromAddress;

            ToName = smtpMail.ToName;
            ToAddress = smtpMail.ToAddress;
          
            ReplyToName = smtpMail.ReplyToName;
            ReplyToAddress = smtpMail.ReplyToAddress;
           
            CcAddress = smtpMail.CcAddress;
            BccAddress = smtpMail.BccAddress;
            Subject = smtpMail.Subject;
            MessageText = smtpMail.MessageText;
            PlainMessageText = smtpMail.PlainMessageText;

            IsHtmlMessage = smtpMail.IsHtmlMessage;
            IsInteractiveMessage = smtpMail.IsInteractiveMessage;
            ContainsAttachment = smtpMail.ContainsAttachment;
            AttachedText = smtpMail.AttachedText;
            // The barcodes go into a new dictionary, so later edits don't reach the source, and a
            // null source list throws ArgumentNullException.
            BarcodeList = new Dictionary<string, string>(smtpMail.BarcodeList);
            DoesBarcodeListContainFilenames = smtpMail.DoesBarcodeListContainFilenames;
            Attachments = new List<SmtpAttachment>();

            if (!string.IsNullOrEmpty(smtpMail.AttachedText)) {
                ContainsAttachment = true;
                Attachments.Add(new SmtpAttachment {Name = smtpMail.AttachmentName, Text = smtpMail.AttachedText});
            }

            if (!ContainsAttachment) return;

            if (smtpMail.Attachments != null)
                for (int i = 0; i < smtpMail.Attachments.Count; ++i) {
                    Attachments.Add(smtpMail.Attachments[i].DeepClone());
                }
        }

        /// <summary>
        /// Empty until addresses are set.
        /// </summary>
        public string[] GetRecipientAddresses() {
            return SavedToAddresses.ToArray();
        }

        public void SetRecipientAddresses(ref string[] items) {
            // Copies items into a new list, so later edits to the array don't change it; a null
            // array throws ArgumentNullException.
            SavedToAddresses = new List<string>(items);
        }

        public override SmtpMail DeepClone() {
            return new ReportEmail(base.DeepClone()) {
                SavedToAddresses = SavedToAddresses,
                AddToSavedToAddresses = AddToSavedToAddresses
            };
        }
    }
}
