/*
 * Tests the handling of the licence key, the activation key and the disabled flag. Before each
 * test the features are set to one product and edition, and the licence values under the product
 * registry key are cleared before and after. RefusingActivationServer swaps the process-wide
 * default web proxy for a local listener that records the first line of each request and answers
 * 403. The tests can then see whether, and where, the licensing code tried to go online without
 * any real server. The server must be created before the code under test makes its request, and
 * disposing it puts the old proxy back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Dalladex.Licensing;
using Dalladex.Tests.LocalApplicationData;
using SyneRa;
using SyneRa.SystemInfo;
using Xunit;

namespace Dalladex.Tests.Licensing
{
    /// <summary>
    /// Stands in for the licence activation server: the process's web proxy points at 127.0.0.1, where every request
    /// (the HTTPS tunnel to the activation host) is refused.
    /// </summary>
    public sealed class RefusingActivationServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back from LocalEndpoint once the
        /// listener has started.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Captured at construction so Dispose can restore the process-wide proxy. Without that,
        /// later requests in the process would go through this listener.
        /// </summary>
        private readonly IWebProxy _proxy = WebRequest.DefaultWebProxy;
        /// <summary>
        /// Shared between the serving thread and the test thread, so every access locks the list
        /// itself.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        public RefusingActivationServer()
        {
            _listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port);
            // A background thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // One request per connection: the reply says Connection: close, and the client
                    // is disposed after it.
                    using (var client = _listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        // Only the request line is read, for example a CONNECT line for an HTTPS
                        // tunnel. The headers are left unread.
                        var line = new StreamReader(stream, Encoding.ASCII).ReadLine();
                        lock (Requests) Requests.Add(line);
                        // A 403 with an empty body, so no tunnel is opened for the client.
                        var refusal = Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        stream.Write(refusal, 0, refusal.Length);
                    }
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        /// <summary>
        /// Polls every 100 ms, so 10 waits about one second and 100 about ten. It returns as soon
        /// as any request has been recorded.
        /// </summary>
        public bool WaitForRequest(int tenthsOfASecond)
        {
            for (int i = 0; i < tenthsOfASecond; i++)
            {
                lock (Requests) if (Requests.Count > 0) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _proxy;
            // Stopping the listener makes AcceptTcpClient throw, which ends Serve through its
            // catch.
            _listener.Stop();
        }
    }

    /// <summary>The licence lives under the product's registry key (Mono keeps the registry in files).</summary>
    [Collection("Features")]
    public class LicensingJobTests : IDisposable
    {
        /// <summary>
        /// Both constants have the grouped shape of keys but are not issued ones, so they can be
        /// stored and still fail validation.
        /// </summary>
        private const string NotAKey = "1234-5678-9012-3456";
        private const string NotAnActivationKey = "123456-789012-345678-901234";

        public LicensingJobTests()
        {
            // Sets the shared features state, which is why the class is in the Features collection
            // and doesn't run in parallel with the other users of that state.
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            ClearLicence();
        }

        public void Dispose()
        {
            ClearLicence();
        }

        private static void ClearLicence()
        {
            // Writing empty strings to the three value names resets the stored licence. The
            // disabled-flag test writes 'utf', one of these names.
            foreach (var value in new[] { "unicode", "ansi", "utf" })
            {
                RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), value, string.Empty);
            }
        }

        [Fact]
        public void HardwareIdIsTenDigitsStableAndRecognisedAsThisPcs()
        {
            var license = new Vb6License();
            var hardwareId = license.GetHardwareId();
            // Ten decimal digits, the same on a second call, and accepted by HardwareInfo as this
            // machine's ID.
            Assert.Matches("^[0-9]{10}$", hardwareId);
            Assert.Equal(hardwareId, license.GetHardwareId());
            Assert.True(HardwareInfo.IsHardwareIdValid(hardwareId));

            // Its WMI queries bind to the program's System.Management: root\cimv2 ends in a caught failure (null),
            // not in a TypeLoadException for the collection's enumerator.
            var query = typeof(HardwareInfo).GetMethod("GetWmiProperty", BindingFlags.NonPublic | BindingFlags.Static);
            // Null is passed as the target because the method is static.
            Assert.Null(query.Invoke(null, new object[] { "win32_diskdrive", "serialnumber" }));
        }

        [Fact]
        public void WithoutAKeyTheProductIsUnlicensedAndNotActivated()
        {
            var license = new Vb6License();
            license.Reset();
            Assert.Equal(string.Empty, license.ReadLicenseKey(false));
            Assert.False(license.IsLicenseKeyValid(license.ReadLicenseKey(false)));
            Assert.False(license.IsStoredLicenseKeyValidForProduct(Product.LobbyTrack));
            Assert.Equal(Edition.Unknown, license.GetEditionFromLicenseKey(license.ReadLicenseKey(false)));
            Assert.False(license.IsProductActivated());
            int days;
            // With no activation key, the expiry check returns false and sets days to 0, and
            // deactivation is refused.
            Assert.False(license.HasActivationKeyDaysAllowedExpired(out days));
            Assert.Equal(0, days);
            Assert.False(license.IsLicenseDeactivationAllowed(out days));
        }

        [Fact]
        public void AKeyThatIsNotIssuedIsStoredButRefused()
        {
            var license = new Vb6License();
            license.WriteLicenseKey(NotAKey);
            Assert.Equal(NotAKey, license.ReadLicenseKey(true));
            Assert.False(license.IsLicenseKeyValid(NotAKey));
            Assert.False(license.IsLicenseKeyValid("1234-5678-9012"));
            Assert.False(license.IsStoredLicenseKeyValidForProduct(Product.LobbyTrack));

            // WriteActivationKey returns true for this unissued key even though the key fails
            // validation afterwards.
            Assert.True(license.WriteActivationKey(NotAnActivationKey));
            Assert.Equal(NotAnActivationKey, license.ReadActivationKey(true));
            Assert.False(license.IsActivationKeyValid(NotAnActivationKey, false));
            Assert.False(license.IsProductActivated());
        }

        [Fact]
        public void TheDisabledFlagIsReadFromTheRegistryOrTheLocalDataFile()
        {
            var license = new Vb6License();
            Assert.False(license.IsLicenseDisabled());
            // '1' under 'utf' turns the flag on and '0' turns it off.
            RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), "utf", "1");
            Assert.True(license.IsLicenseDisabled());
            RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), "utf", "0");
            Assert.False(license.IsLicenseDisabled());

            using (var folder = new ProgramFolder())
            {
                // A flag row in the local data file is enough on its own, with the registry value
                // still '0'.
                folder.AddRegistryRow("DisableProductFlag", "1", null);
                Assert.True(license.IsLicenseDisabled());
                // Writing an activation key clears the flag in both places.
                license.WriteActivationKey(NotAnActivationKey);
                Assert.False(license.IsLicenseDisabled());
            }
        }

        [Fact]
        public void ActivationAskedOfARefusingServerGivesNoKey()
        {
            var license = new Vb6License();
            license.WriteLicenseKey(NotAKey);
            using (var server = new RefusingActivationServer())
            {
                // A refusing server gives an empty key. The recorded CONNECT line shows that the
                // request went through the proxy to port 443 of the activation host.
                Assert.Equal(string.Empty, license.GetActivationKeyFromServer());
                Assert.Contains(server.Requests, request => request.StartsWith("CONNECT activation.example:443"));
            }
            // Nothing from the failed attempt is stored as the activation key.
            Assert.Equal(string.Empty, license.ReadActivationKey(false));
            Assert.False(license.IsProductActivated());
        }

        [Fact]
        public void DeactivationIsRefusedWithoutAnActivationOlderThanTheGracePeriod()
        {
            var license = new Vb6License();
            license.WriteLicenseKey(NotAKey);
            using (var server = new RefusingActivationServer())
            {
                // With no activation key stored, deactivation returns empty without any request,
                // and the licence key stays stored.
                Assert.Equal(string.Empty, license.DeactivateSoftware());
                Assert.Empty(server.Requests);
            }
            Assert.Equal(NotAKey, license.ReadLicenseKey(true));
        }

        [Fact]
        public void TheBackgroundCheckAsksTheServerOnlyForStoredKeysAndKeepsTheLicenceWhenItCannotBeReached()
        {
            var license = new Vb6License();
            using (var server = new RefusingActivationServer())
            {
                // With no keys stored, the validation thread makes no request within the
                // one-second wait.
                license.StartLicenseValidationThread();
                Assert.False(server.WaitForRequest(10));

                license.WriteLicenseKey(NotAKey);
                license.WriteActivationKey(NotAnActivationKey);
                license.StartLicenseValidationThread();
                // Once both keys are stored, a request arrives within ten seconds.
                Assert.True(server.WaitForRequest(100));
            }
            // Gives the thread time to handle the refusal before the check that an unreachable
            // server doesn't set the disabled flag.
            Thread.Sleep(500);
            Assert.False(license.IsLicenseDisabled());
        }
    }
}
