/*
 * Lists the SmtpMail members a COM client reads and writes: addresses, body, attachment and
 * calendar-reminder fields, plus XML round-tripping and cloning. The fixed Guid keeps the
 * interface's identity the same on each registration.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.Email
{
    /// <summary>
    /// Interface so that VB6 code can access all the public members of the SmtpMail class. 
    /// </summary>
    [Guid("9D1E3002-15B6-4C91-AEA4-F0CF0EA318D2")]
    [ComVisible(true)]
    public interface IVb6SmtpMailMembers
    {
        string ToAddress { get; set; }
        string CcAddress { get; set; }
        string BccAddress { get; set; }
        string Subject { get; set; }
        string MessageText { get; set; }
        string PlainMessageText { get; set; }
        bool IsHtmlMessage { get; set; }
        bool IsInteractiveMessage { get; set; }
        bool ContainsAttachment { get; set; }
        string AttachedText { get; set; }
        bool SendCalendarReminder { get; set; }
        DateTime StartDateTime { get; set; }
        DateTime EndDateTime { get; set; }
        string Location { get; set; }
        /// <summary>
        /// Vb6SmtpMailQueue.SendEmailAsync sets this to true before every queued send, whatever the
        /// caller set.
        /// </summary>
        bool DoesBarcodeListContainFilenames { get; set; }
        string[] GetBarcodeArray();
        /// <summary>
        /// The array is taken by ref, the way VB6 passes arrays.
        /// </summary>
        void SetBarcodeArray(ref string[] items);
        bool IsConfigured();
        string XmlTag { get; }
        void ReadXml(string xml);
        string WriteXml();
        SmtpMail DeepClone();
    }
}
