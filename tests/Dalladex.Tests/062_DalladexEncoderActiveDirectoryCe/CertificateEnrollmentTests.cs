/*
 * Tests Controller.ExecuteEnrollOnBehalfOfAnotherUserRequest, which takes a
 * CertificateRequestCommand and a record, reads the user name from the record column the command
 * names, and reports success or a failure message through its out parameter. Success needs the
 * enrollment agent certificate in the current user's personal store, and WithAgent puts it there
 * only for one action. The failure test checks a blank user name, a blank template name, a missing
 * agent and a denial, in that order, and the agent is present only for the last.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Dalladex.Encoder.ActiveDirectoryCertificateServices;
using Xunit;

namespace Dalladex.Tests.Encoder
{
    public class CertificateEnrollmentTests
    {
        // An enrollment agent's certificate (Certificate Request Agent usage, valid 2000-2049), without its key.
        private static readonly X509Certificate2 Agent = new X509Certificate2(Convert.FromBase64String(
            "MIIBxTCCAS6gAwIBAgIBATANBgkqhkiG9w0BAQsFADAbMRkwFwYDVQQDDBBFbnJvbGxtZW50IEFnZW50MB4XDTAwMDEwMTAwMDAwMFoXDTQ5" +
            "MTIzMTAwMDAwMFowGzEZMBcGA1UEAwwQRW5yb2xsbWVudCBBZ2VudDCBnzANBgkqhkiG9w0BAQEFAAOBjQAwgYkCgYEAx1saGKRdWAheguND" +
            "ydTTWbHyzHz2ryZNpZAOizmIAxcMJvnfhCHlT4OD62JKOB3G7P+i2u9YqR5uHML+rnSOUz8kvl7RChdf/9//sjkscuADczbeesqi701hfxjo" +
            "wi+4KjDj7VkrABUxORroVjfBSKo5vSoE3AagtmpAU+HJ0fMCAwEAAaMZMBcwFQYDVR0lBA4wDAYKKwYBBAGCNxQCATANBgkqhkiG9w0BAQsF" +
            "AAOBgQAb6GBTjrJS78yha8KbvKxW3MIA2mhEo4deFTl20GBWpzrjFAIWM9oFRHG/a9vmtSoAIoTixD3gYM69Q94JXfDZgnR90XShyqrkUNc2" +
            "gRB2U/sdXYqcJinYaMkKAhjavo9K1sAtX4FDxLQpaiZRxqc0qRjCyXZrowR+J9GV4/as0A=="));

        /// <summary>
        /// Shared by the tests and never changed: template SmartcardUser, with the user name taken
        /// from the record's Login column.
        /// </summary>
        private static readonly CertificateRequestCommand Command = new CertificateRequestCommand { TemplateName = "SmartcardUser", ActiveDirectoryUserNameColumn = "Login" };

        [Fact]
        public void AnAgentEnrollsACertificateForTheUserNamedInTheRecord()
        {
            string message = null;
            WithAgent(() => Assert.True(Controller.ExecuteEnrollOnBehalfOfAnotherUserRequest(Command, Record(@"CORP\jdoe"), out message)));
            Assert.Equal("Enrollment successful", message);
        }

        [Fact]
        public void BlankFieldsNoAgentAndADenialFailWithTheirMessages()
        {
            string message;
            Assert.False(Controller.ExecuteEnrollOnBehalfOfAnotherUserRequest(Command, Record(""), out message));
            Assert.Equal("Error: Username field is blank.", message);
            // A command without a template name fails even with a user name present, so the
            // template check comes after the user name check.
            Assert.False(Controller.ExecuteEnrollOnBehalfOfAnotherUserRequest(new CertificateRequestCommand { ActiveDirectoryUserNameColumn = "Login" }, Record(@"CORP\jdoe"), out message));
            Assert.Equal("Error: Template name is blank.", message);

            // Outside WithAgent the store has no agent certificate, so this otherwise valid
            // request fails on that alone.
            Assert.False(Controller.ExecuteEnrollOnBehalfOfAnotherUserRequest(Command, Record(@"CORP\jdoe"), out message));
            Assert.Equal("Cannot find enrollment agent certificate", message);

            string denied = null;
            WithAgent(() => Assert.False(Controller.ExecuteEnrollOnBehalfOfAnotherUserRequest(Command, Record("jdoe"), out denied)));
            // A name without a domain part passes the local checks but is denied; the message
            // starts with the denial, with its reason on the next line.
            Assert.StartsWith("Enroll Denied" + Environment.NewLine + "The requester name is not a domain\\user name", denied);
        }

        private static Dictionary<string, string> Record(string login)
        {
            // The key Login matches Command's ActiveDirectoryUserNameColumn.
            return new Dictionary<string, string> { { "Login", login } };
        }

        // The agent's certificate is in the user's personal store only while the action runs.
        private static void WithAgent(Action action)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            // The finally removes the certificate even when an assertion inside the action fails,
            // so later tests start without the agent.
            store.Add(Agent);
            try
            {
                action();
            }
            finally
            {
                store.Remove(Agent);
                store.Close();
            }
        }
    }
}
