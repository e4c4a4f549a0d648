using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SyneRa.Logging;

namespace Dalladex.Email
{
    /*
     To use the Vb6SmtpMailQueue interop class:
     1) Register the .dll file with the .tlb file created by .NET using regasm tool
     2) In VB6 code, add the Object Reference\Dalladex.Email.Vb6SmtpMailQueue. Doing this will automatically add the internal library references.
    */
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", 
        MessageId = "Dalladex.Email.SmtpMailQueue.Instance().SendEmailCompleted")]
    [Guid("442C1383-3BCF-4A88-9E42-DB4DCCC4F753"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(IVb6SmtpMailQueueEvents))]
    [ComVisible(true)]
    public class Vb6SmtpMailQueue : IVb6SmtpMailQueueMembers
    {
        /// <summary>
        /// Signature mirrors the DispId 1 method in IVb6SmtpMailQueueEvents, so VB6 sinks receive
        /// this event with the same arguments.
        /// </summary>
        public delegate void SendEmailCompletedDelegate(object sender, SmtpMailQueueEventArgs e);
        public event SendEmailCompletedDelegate SendEmailCompleted;

        public void SendEmailAsync(SmtpMail smtpMail)
        {
            // A null message is ignored silently; no event is raised and nothing is logged.
            if (smtpMail == null) return;

            smtpMail.DoesBarcodeListContainFilenames = true;
            // One subscription to the shared queue, so each completion is reported once.
            SmtpMailQueue.Instance().SendEmailCompleted -= Vb6SmtpMailQueueSendEmailCompleted;
            SmtpMailQueue.Instance().SendEmailCompleted += Vb6SmtpMailQueueSendEmailCompleted;
            SmtpMailQueue.SendEmailAsync(smtpMail);
        }

        public string GetResultMessage(SmtpResultCode resultCode)
        {
            return SmtpMailQueue.GetResultMessage(resultCode);
        }

        /// <summary>
        /// Runs once per completion raised by the queue; the caller's event is raised before
        /// logging, so a throwing VB6 handler skips the log.
        /// </summary>
        private void Vb6SmtpMailQueueSendEmailCompleted(object sender, SmtpMailQueueEventArgs e)
        {
            var logMessage = string.Format("Email result: {0} | email address: {1}", e.ResultCode, e.SmtpMail.ToAddress);
            // The error text is appended only for non-success results that carry a message.
            if (e.ResultCode != SmtpResultCode.Success && !string.IsNullOrEmpty(e.ErrorMessage))
            {
                logMessage += " Error message: " + e.ErrorMessage;
            }

            OnSendEmailCompleted(sender, e);
            DalladexFileLogger.Instance().Write(logMessage, MessageType.Debug);
        }

        protected virtual void OnSendEmailCompleted(object sender, SmtpMailQueueEventArgs e)
        {
            // Copying to a local avoids a race if the last subscriber detaches between the null
            // check and the call.
            var handler = SendEmailCompleted;
            if (handler != null) handler(sender, e);
        }
    }
}
