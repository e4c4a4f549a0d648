using System;
using System.Security.Cryptography.X509Certificates;
using CERTENROLLLib;

namespace Dalladex.Encoder.ActiveDirectoryCertificateServices.Com
{
    /// <summary>
    /// Enrolls a certificate for another user through Windows certificate enrolment (CertEnroll): the request
    /// for the template names the user as requester and is signed with this user's enrollment agent certificate.
    /// </summary>
    public static class ComInterface
    {
        /// <summary>
        /// CertEnroll's enrollment status values, and NoEnrollmentAgentCertificate when there is nothing to sign
        /// the request with.
        /// </summary>
        public enum EnrollmentResultStatus
        {
            NoEnrollmentAgentCertificate = 0,
            Enrolled = 0x1,
            EnrollPended = 0x2,
            EnrollUiDeferredEnrollmentRequired = 0x4,
            EnrollError = 0x10,
            EnrollUnknown = 0x20,
            EnrollSkipped = 0x40,
            EnrollDenied = 0x100
        }

        /// <summary>
        /// The enhanced key usage of an enrollment agent certificate (Certificate Request Agent).
        /// </summary>
        private const string CertificateRequestAgentOid = "1.3.6.1.4.1.311.20.2.1";

        public static EnrollmentResultStatus ExecuteEnrollOnBehalfOfAnotherUserRequest(string templateName, string userName, out string resultMessage)
        {
            resultMessage = null;
            X509Certificate2 agentCertificate = FindEnrollmentAgentCertificate();
            if (agentCertificate == null)
                return EnrollmentResultStatus.NoEnrollmentAgentCertificate;

            var signer = new CSignerCertificate();
            signer.Initialize(false, X509PrivateKeyVerify.VerifyNone, EncodingType.XCN_CRYPT_STRING_HEXRAW, agentCertificate.Thumbprint);

            var request = new CX509CertificateRequestCmc();
            request.InitializeFromTemplateName(X509CertificateEnrollmentContext.ContextUser, templateName);
            request.RequesterName = userName;
            request.SignerCertificate = signer;

            var enrollment = new CX509Enrollment();
            enrollment.InitializeFromRequest(request);
            enrollment.Enroll();

            resultMessage = enrollment.Status.ErrorText;
            return (EnrollmentResultStatus)enrollment.Status.Status;
        }

        /// <summary>
        /// The first certificate in the user's personal store that is valid now and is an enrollment agent's.
        /// </summary>
        private static X509Certificate2 FindEnrollmentAgentCertificate()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (X509Certificate2 certificate in store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false))
                {
                    foreach (X509Extension extension in certificate.Extensions)
                    {
                        var usage = extension as X509EnhancedKeyUsageExtension;
                        if (usage != null && usage.EnhancedKeyUsages[CertificateRequestAgentOid] != null)
                            return certificate;
                    }
                }
                return null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
