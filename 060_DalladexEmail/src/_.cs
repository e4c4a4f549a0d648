/*
 * Keeps the email code's user-facing captions, titles and error messages as English string
 * constants and also returns them as one list. GetProjectCaptions returns every constant declared
 * here, in declaration order, so the list and the constants must change together whenever a
 * caption is added or removed.
 */
namespace Dalladex.Email {
    /// <summary>
    /// These are const fields, so C# compiles their values into each assembly that uses them, and a
    /// changed text takes effect there only after those assemblies are rebuilt.
    /// </summary>
    public static class Localization {
        public const string DefaultAttachedFileName = "Attached File";
        /// <summary>
        /// The leading space is part of the value, so appending it straight after a name needs no
        /// separator: "Sales" plus this gives "Sales Report (see attachment)".
        /// </summary>
        public const string DefaultReportSeeAttachment = " Report (see attachment)";
        public const string DefaultTestSubject = " Test Message";
        public const string DefaultTestMessage = "This message was sent to test the SMTP mail server settings.";
        public const string SendTestEmailSuccessTitle = "Success";
        public const string MailServerDetectionFailedTitle = "Mail Server Detection Failed";
        public const string InvalidSettingsTitle = "Invalid Settings";
        public const string SendEmailSuccess = "Email was sent successfully.";
        public const string SendEmailFailure = "Unable to send the email. See log for additional details.";
        public const string InvalidSmtpConnection = "Please enter the SMTP host name and port number.";
        public const string InvalidSmtpHost = "Please enter the name of the SMTP mail server.";
        public const string InvalidSmtpPort = "Please enter a valid SMTP port.";
        public const string InvalidToAddress = "Please enter the email address to be used as the recipient of the emails.";
        public const string InvalidReplyToAddress = "Please enter the email address to be used as the 'Reply To' of the emails.";
        public const string InvalidFromAddress = "Please enter the email address to be used as the sender of the emails.";
        public const string InvalidTestEmailAddress = "Please enter the recipients email address for the test email.";
        public const string InvalidMessageText = "The email body cannot be blank.";
        public const string MailServerDetectionFailed = "Unable to identify the mail server.";
        /// <summary>
        /// &lt;ST&gt; is literal text in these four DNS messages, and nothing in this class
        /// replaces it.
        /// </summary>
        public const string ErrorDnsRecordDoesNotExist = "DNS record does not exist for <ST>.";
        public const string ErrorNoRecordsInDns = "No records found for given DNS (<ST>).";
        public const string ErrorInvalidCharInDnsName = "DNS (<ST>) name contains an invalid character.";
        public const string ErrorUnableToGetRecordsFromDns = "Unable to get records for given DNS (<ST>).";

        /// <summary>
        /// Builds a new list on each call, so a caller that adds or removes entries does not affect
        /// later calls. Its 22 entries follow declaration order.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> GetProjectCaptions() {
            return new System.Collections.Generic.List<string>
            {
                DefaultAttachedFileName,
                DefaultReportSeeAttachment,
                DefaultTestSubject,
                DefaultTestMessage,
                SendTestEmailSuccessTitle,
                MailServerDetectionFailedTitle,
                InvalidSettingsTitle,
                SendEmailSuccess,
                SendEmailFailure,
                InvalidSmtpConnection,
                InvalidSmtpHost,
                InvalidSmtpPort,
                InvalidToAddress,
                InvalidReplyToAddress,
                InvalidFromAddress,
                InvalidTestEmailAddress,
                InvalidMessageText,
                MailServerDetectionFailed,
                ErrorDnsRecordDoesNotExist,
                ErrorNoRecordsInDns,
                ErrorInvalidCharInDnsName,
                ErrorUnableToGetRecordsFromDns
            };
        }

        public static void LoadObjects() {

        }
    }
}
