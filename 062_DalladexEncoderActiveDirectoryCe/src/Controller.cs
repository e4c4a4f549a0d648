/*
 * Runs an enroll-on-behalf-of-another-user request for one record and turns its outcome into a
 * success flag plus a message. The public method takes the user name from the record and checks it
 * and the template name, then calls ComInterface. It hands the returned status and message to
 * ProcessResultCode, which puts a translated status text in front. COM errors and other exceptions
 * are caught and turned into messages instead of reaching the caller.
 */
using Dalladex.Encoder.ActiveDirectoryCertificateServices.Com;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dalladex.Encoder.CustomSerialization;
using Dalladex.UiLocalization;
using SyneRa.Exceptions;

namespace Dalladex.Encoder.ActiveDirectoryCertificateServices
{
    public static class Controller
    {
        /// <summary>
        /// The user-cancelled HRESULT is stored unsigned and cast with unchecked in the catch,
        /// because COMException.ErrorCode is a signed int.
        /// </summary>
        private const uint ScardWCancelledByUser = 0x8010006E;
        /// <summary>
        /// Returns true on enrollment or user cancellation and false otherwise; every return
        /// assigns resultMessage.
        /// </summary>
        public static bool ExecuteEnrollOnBehalfOfAnotherUserRequest(CertificateRequestCommand command, Dictionary<string, string> recordValueKeyPairs, out string resultMessage)
        {
            try
            {
                // there seems to be a bug in Windows 7 x64 which throws a NotSupported exception if username is Null or Empty
                // this is extremely confusing to the end user, so we will check beforehand and pass back a readable message instead
                string userName = null;

                /*
                 * column name might be null (if it is 'not chosen', for example)
                 * or might not be in the recordValueKeyPairs, so it might not matter, for example in the case of automated decodes
                 * if the user name field is mandatory, a message is returned
                 */
                if (command.ActiveDirectoryUserNameColumn != null)
                    recordValueKeyPairs.TryGetValue(command.ActiveDirectoryUserNameColumn, out userName);
                // TryGetValue leaves userName null when the key is absent, so an unchosen column,
                // a missing column and an empty value all end here.
                if (String.IsNullOrEmpty(userName))
                {
                    resultMessage = UiLocalizationUtilities.Translate(Localization.UsernameFieldIsBlankMessage);
                    return false;
                }

                // This check comes after the user name check, so when both are blank only the user
                // name message is returned.
                if (String.IsNullOrEmpty(command.TemplateName))
                {
                    resultMessage = UiLocalizationUtilities.Translate(Localization.TemplateNameIsBlankMessage);
                    return false;
                }

                // The COM call fills resultMessage first, and ProcessResultCode then prefixes the
                // status text. For example, EnrollDenied with COM text "x" gives the translated
                // "Enroll Denied", a newline, then "x", and returns false.
                return ProcessResultCode(ComInterface.ExecuteEnrollOnBehalfOfAnotherUserRequest(command.TemplateName, userName, out resultMessage), ref resultMessage);
            }
            catch (COMException exception)
            {
                //SCARD_W_CANCELLED_BY_USER
                if (exception.ErrorCode == unchecked((int)ScardWCancelledByUser))
                {
                    resultMessage = UiLocalizationUtilities.Translate(Localization.EnrollmentCancelledMessage);
                    // Cancellation counts as success, so the caller gets true along with the
                    // cancelled message.
                    return true;
                }

                // Other COM errors return their own text untranslated and skip HandleException.
                resultMessage = exception.Message;
                return false;
            }
            catch (Exception exception)
            {
                resultMessage = exception.Message;
                // The message is kept before the exception goes to HandleException.
                exception.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Maps an enrollment status to translated text; any unlisted value falls to the generic
        /// message.
        /// </summary>
        private static bool ProcessResultCode(ComInterface.EnrollmentResultStatus resultStatus, ref string resultMessage)
        {
            string message;
            switch (resultStatus)
            {
                case ComInterface.EnrollmentResultStatus.NoEnrollmentAgentCertificate:
                    message = UiLocalizationUtilities.Translate(Localization.NoEnrollmentAgentCertificateMessage);
                    break;

                case ComInterface.EnrollmentResultStatus.Enrolled:
                    message = UiLocalizationUtilities.Translate(Localization.EnrolledMessage);
                    break;

                case ComInterface.EnrollmentResultStatus.EnrollPended:
                    message = UiLocalizationUtilities.Translate(Localization.EnrollPendedMessage);
                    break;

                case ComInterface.EnrollmentResultStatus.EnrollUiDeferredEnrollmentRequired:
                    message = UiLocalizationUtilities.Translate(Localization.EnrollUiDeferredEnrollmentRequiredMessage);
                    break;

                case ComInterface.EnrollmentResultStatus.EnrollError:
                    message = UiLocalizationUtilities.Translate(Localization.EnrollErrorMessage);
                    break;

                case ComInterface.EnrollmentResultStatus.EnrollUnknown:
                    message = UiLocalizationUtilities.Translate(Localization.EnrollUnknownMessage);
                    break;

                case ComInterface.EnrollmentResultStatus.EnrollSkipped:
                    message = UiLocalizationUtilities.Translate(Localization.EnrollSkippedMessage);
                    break;

                case ComInterface.EnrollmentResultStatus.EnrollDenied:
                    message = UiLocalizationUtilities.Translate(Localization.EnrollDeniedMessage);
                    break;

                default:
                    message = UiLocalizationUtilities.Translate(Localization.GenericErrorMessage);
                    break;
            }

            // A null or empty COM message leaves just the status text; otherwise the output is the
            // status text, a newline, then the COM text.
            resultMessage = string.IsNullOrEmpty(resultMessage) ? message : message + Environment.NewLine + resultMessage;

            // Only Enrolled returns true; Pended, Skipped and every other status return false even
            // though a message is filled.
            return resultStatus == ComInterface.EnrollmentResultStatus.Enrolled;
        }
    }
}
