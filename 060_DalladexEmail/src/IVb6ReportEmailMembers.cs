using System;
using System.Runtime.InteropServices;

namespace Dalladex.Email
{
    /// <summary>
    /// Interface so that VB6 code can access all the public members of the ReportEmailMessage class. 
    /// </summary>
    [Guid("A471E250-9DD6-4CFF-8F24-9B04D92B03D9")]
    [ComVisible(true)]
    public interface IVb6ReportEmailMembers
    {
        /// <summary>
        /// Recipient list is exchanged as whole arrays rather than a live collection, which VB6
        /// cannot bind to.
        /// </summary>
        string ToAddress { get; set; }
        string Subject { get; set; }
        string MessageText { get; set; }
        bool IsInteractiveMessage { get; set; }
        bool ContainsAttachment { get; set; }
        bool AddToSavedToAddresses { get; set; }
        void ImportSmtpMail(SmtpMail smtpMail);
        string[] GetRecipientAddresses();
        /// <summary>
        /// Passed by reference because VB6 arrays marshal as SAFEARRAY and must be passed ByRef.
        /// </summary>
        void SetRecipientAddresses(ref string[] items);
    }
}
