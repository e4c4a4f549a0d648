/*
 * Methods Vb6SmtpMailQueue exposes to COM: queue a send, and turn a result code into text.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Email
{
    [Guid("C8B3BC1C-0636-4560-B783-8B3C64F26298")]
    [ComVisible(true)]
    public interface IVb6SmtpMailQueueMembers
    {
        void SendEmailAsync(SmtpMail smtpMail);
        string GetResultMessage(SmtpResultCode resultCode);
    }
}
