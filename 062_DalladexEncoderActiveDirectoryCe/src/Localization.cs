/*
 * Holds the English caption texts for this encoder's messages and warnings. Controller passes the
 * internal ones through UiLocalizationUtilities.Translate before returning them, while the public
 * ones can also be read outside the assembly. GetProjectCaptions gathers all of them into one
 * list.
 */
using System.Collections.Generic;

namespace Dalladex.Encoder.ActiveDirectoryCertificateServices
{
    public static class Localization
    {
        internal const string NoEnrollmentAgentCertificateMessage = "Cannot find enrollment agent certificate";
        internal const string EnrolledMessage = "Enrollment successful";
        internal const string EnrollPendedMessage = "Enroll pended";
        internal const string EnrollUiDeferredEnrollmentRequiredMessage = "Enroll Ui Deferred Enrollment Required";
        internal const string EnrollErrorMessage = "Enroll Error";
        internal const string EnrollUnknownMessage = "Enroll Unknown Error";
        internal const string EnrollSkippedMessage = "Enroll Skipped";
        internal const string EnrollDeniedMessage = "Enroll Denied";
        internal const string GenericErrorMessage = "Unknown Enroll Error";
        internal const string EnrollmentCancelledMessage = "Enrollment cancelled";
        internal const string UsernameFieldIsBlankMessage = "Error: Username field is blank.";
        internal const string TemplateNameIsBlankMessage = "Error: Template name is blank.";

        /// <summary>
        /// These are public, unlike the messages above, and Controller does not use them.
        /// </summary>
        public const string ErrorMessage = "Error";
        public const string UsernameFieldIsMissingWarning = "Please select the record field that contains the user's Active Directory username.";
        public const string TemplateNameIsMissingWarning = "Please enter the name of the template to be used during enrollment.";

        /// <summary>
        /// Returns a new list of all fifteen constants in declaration order; a constant added to
        /// the class is included only if it is also added here.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>
            {
                NoEnrollmentAgentCertificateMessage,
                EnrolledMessage,
                EnrollPendedMessage,
                EnrollUiDeferredEnrollmentRequiredMessage,
                EnrollErrorMessage,
                EnrollUnknownMessage,
                EnrollSkippedMessage,
                EnrollDeniedMessage,
                GenericErrorMessage,
                EnrollmentCancelledMessage,
                UsernameFieldIsBlankMessage,
                TemplateNameIsBlankMessage,
                ErrorMessage,
                UsernameFieldIsMissingWarning,
                TemplateNameIsMissingWarning
            };
        }
    }
}
