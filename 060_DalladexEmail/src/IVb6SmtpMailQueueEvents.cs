/*
 * Dispatch event interface that Vb6SmtpMailQueue names as its COM event source.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Email
{
    [Guid("FD388BEF-3DB2-4E13-A239-676234F47570")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6SmtpMailQueueEvents
    {
        /// <summary>
        /// The queue's .NET event of the same name is raised through this dispatch id.
        /// </summary>
        [DispId(1)]
        void SendEmailCompleted(object sender, SmtpMailQueueEventArgs e);
    }
}
