// Stands in for Windows certificate enrolment (CertEnroll): a request made on behalf of a user is enrolled when it is signed by a valid enrollment agent certificate and names a domain\user, else denied; no CA is reached and no certificate is issued.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace CERTENROLLLib
{
    public enum X509CertificateEnrollmentContext
    {
        ContextUser = 1
    }

    public enum X509PrivateKeyVerify
    {
        VerifyNone = 0
    }

    public enum EncodingType
    {
        XCN_CRYPT_STRING_HEXRAW = 12
    }

    public enum EnrollmentEnrollStatus
    {
        Enrolled = 0x1,
        EnrollDenied = 0x100
    }

    public interface IX509EnrollmentStatus
    {
        EnrollmentEnrollStatus Status { get; }
        string ErrorText { get; }
    }

    public class CSignerCertificate
    {
        private const int CryptENotFound = unchecked((int)0x80092004);

        internal X509Certificate2 Certificate { get; private set; }

        /// <summary>Finds the certificate by its hash (hex) in the user's or the machine's personal store.</summary>
        public void Initialize(bool MachineContext, X509PrivateKeyVerify VerifyType, EncodingType Encoding, string strCertificate)
        {
            // VerifyType and Encoding are ignored here: the string is always searched for as a hex
            // thumbprint, whatever encoding is passed.
            var store = new X509Store(StoreName.My, MachineContext ? StoreLocation.LocalMachine : StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, strCertificate, false);
                if (found.Count == 0)
                    throw new COMException("Cannot find object or property.", CryptENotFound);
                Certificate = found[0];
            }
            finally
            {
                store.Close();
            }
        }
    }

    public class CX509CertificateRequestCmc
    {
        public string TemplateName { get; private set; }
        public string RequesterName { get; set; }
        public CSignerCertificate SignerCertificate { get; set; }

        /// <summary>
        /// The stub ignores Context and only stores the template name, while CertEnroll's method
        /// builds the inner request from the template.
        /// </summary>
        public void InitializeFromTemplateName(X509CertificateEnrollmentContext Context, string strTemplateName)
        {
            TemplateName = strTemplateName;
        }
    }

    public class CX509Enrollment
    {
        private class EnrollmentStatus : IX509EnrollmentStatus
        {
            public EnrollmentEnrollStatus Status { get; set; }
            public string ErrorText { get; set; }
        }

        private const string CertificateRequestAgentOid = "1.3.6.1.4.1.311.20.2.1";

        private CX509CertificateRequestCmc _request;

        public IX509EnrollmentStatus Status { get; private set; }

        public void InitializeFromRequest(CX509CertificateRequestCmc pRequest)
        {
            _request = pRequest;
        }

        public void Enroll()
        {
            X509Certificate2 signer = _request.SignerCertificate?.Certificate;
            string[] requester = (_request.RequesterName ?? string.Empty).Split('\\');
            string deniedBecause = null;

            if (signer == null || DateTime.Now < signer.NotBefore || DateTime.Now > signer.NotAfter || !IsEnrollmentAgent(signer))
                deniedBecause = "The request is not signed by a valid enrollment agent certificate.";
            else if (requester.Length != 2 || requester[0].Length == 0 || requester[1].Length == 0)
                deniedBecause = "The requester name is not a domain\\user name: " + _request.RequesterName;

            Status = new EnrollmentStatus
            {
                Status = deniedBecause == null ? EnrollmentEnrollStatus.Enrolled : EnrollmentEnrollStatus.EnrollDenied,
                ErrorText = deniedBecause
            };
        }

        private static bool IsEnrollmentAgent(X509Certificate2 certificate)
        {
            foreach (X509Extension extension in certificate.Extensions)
            {
                var usage = extension as X509EnhancedKeyUsageExtension;
                if (usage != null && usage.EnhancedKeyUsages[CertificateRequestAgentOid] != null)
                    return true;
            }
            return false;
        }
    }
}
