using System;

namespace Dalladex.Email {
    /// <summary>
    /// Reports the outcome of a queued send with its result code and the mail it concerns.
    /// </summary>
    public class SmtpMailQueueEventArgs : EventArgs {
        /// <summary>
        /// Gets or sets the SmtpResultCode.
        /// </summary>
        public SmtpResultCode ResultCode { get; set; }

        /// <summary>
        /// Gets or sets the SmtpMail.
        /// </summary>
        public SmtpMail SmtpMail { get; set; }

        /// <summary>
        /// Error text for a failed send. It has no documented value for a successful one.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
