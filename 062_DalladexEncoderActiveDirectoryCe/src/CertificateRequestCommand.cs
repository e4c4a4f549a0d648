/*
 * A certificate request command with a fixed name, plus the template and record column that are
 * read at enrollment.
 */
using Dalladex.Encoder.ActiveDirectoryCertificateServices.Com;

namespace Dalladex.Encoder.ActiveDirectoryCertificateServices
{
    public class CertificateRequestCommand : AdcsCommand
    {
        private const string CertficateRequestCommandName = "Certificate Request";

        public string TemplateName { get; set; }

        /// <summary>
        /// When this is null, no column is chosen, so enrollment reports a blank user name.
        /// </summary>
        public string ActiveDirectoryUserNameColumn { get; set; }

        public override string GetCommandName()
        {
            return CertficateRequestCommandName;
        }
    }
}
