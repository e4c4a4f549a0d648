namespace Dalladex.Email 
{
    /// <summary>
    /// This is used by the SMTP client 
    /// to let the calling entity know the result of the send email operation.
    /// </summary> 
    public enum SmtpResultCode
    {
        /// <summary>
        /// The numeric values cross the COM boundary and appear in logs, so existing numbers must
        /// not be renumbered.
        /// </summary>
        Success = 0,
        Failure = 1,
        InvalidSmtpConnection = 2,
        InvalidSmtpHost = 3,
        InvalidSmtpPort = 4,
        InvalidToAddress = 5,
        InvalidReplyToAddress = 6,
        InvalidFromAddress = 7,
        InvalidTestAddress = 8,
        InvalidMessageText = 9,
        MailServerDetectionFailed = 10,
        InvalidCredentials = 11
    }
}
