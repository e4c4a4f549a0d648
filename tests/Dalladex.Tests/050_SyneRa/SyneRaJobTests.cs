/*
 * Checks the SyneRa helpers that VB6 calls through COM. These cover feature gates, string
 * encryption, unique keys, token dictionaries and string lists, and VB6 array XML. They also cover
 * HTTP fetches, XML settings and dates, folder and registry paths, installed-product lookup, and
 * driver licence scan parsing. Each test drives one helper through its entry point and asserts on
 * what comes back. Tests that touch process-wide state put it back in a finally block or work on a
 * uniquely named registry key. That state includes the thread culture, the DataDirectory slot, the
 * registry and the installed-products singleton. Sharing the Features collection makes these tests
 * run one at a time with the others in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dalladex.Cloud.Api.Models;
using Microsoft.Win32;
using SyneRa;
using SyneRa.Networking;
using SyneRa.SystemInfo;
using Xunit;

namespace Dalladex.Tests.SyneRa
{
    [Collection("Features")]
    public class SyneRaJobTests
    {
        [Fact]
        public void FeaturesAnswerTheGatesOfTheProductAndEditionGivenByVb6()
        {
            var features = new Vb6Features();
            // Initialize takes the product, edition, designer mode and interface as ints, the form
            // VB6 passes them in.
            features.Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            Assert.True(features.AllowWatchList());
            Assert.Equal("Lobby Track", features.GetProductTitle());

            // Re-initializing with only the edition changed turns the watch list gate off, so the
            // gate follows the latest edition given.
            features.Initialize((int)Product.LobbyTrack, (int)Edition.Standard, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            Assert.False(features.AllowWatchList());
            // The Features singleton shows the edition last passed to Vb6Features, so the two
            // share state.
            Assert.Equal(Edition.Standard, Features.Instance().Edition);
        }

        [Fact]
        public void EncryptedPasswordDecryptsToTheSameTextAndPlainTextPassesThrough()
        {
            var encrypt = new Vb6Encrypt();
            // The ciphertext must differ from the input and decrypt back to it exactly.
            var encrypted = encrypt.EncryptString("s3cret pass");
            Assert.NotEqual("s3cret pass", encrypted);
            Assert.Equal("s3cret pass", encrypt.DecryptString(encrypted));
            Assert.Equal(string.Empty, encrypt.EncryptString(string.Empty));
            // Text that was never encrypted passes through DecryptString unchanged.
            Assert.Equal("not encrypted", encrypt.DecryptString("not encrypted"));
            // Replacing the last four characters corrupts real ciphertext, which must throw rather
            // than pass through as plain text.
            Assert.ThrowsAny<Exception>(() => encrypt.DecryptString(encrypted.Substring(0, encrypted.Length - 4) + "!!!!"));
        }

        [Fact]
        public void UniqueKeysHaveTheLengthAndAlphabetAsked()
        {
            var generator = new Vb6UniqueIdGenerator();
            var alphanumeric = generator.GetUniqueAlphanumericKey(40);
            Assert.Matches("^[A-HJ-NP-Z2-9]{40}$", alphanumeric);
            Assert.Matches("^[0-9]{12}$", generator.GetUniqueNumericKey(12));
            // Only one pair of keys is compared, so this catches a fixed output but not rare
            // repeats.
            Assert.NotEqual(alphanumeric, generator.GetUniqueAlphanumericKey(40));
        }

        [Fact]
        public void TokenValueDictionaryHandsTokensAndSublistsToVb6()
        {
            // Used through its VB6 interface, the way VB6 reaches it.
            IVb6TokenValueDictionary dictionary = new TokenValueDictionary();
            dictionary.AddTokenValuePair("FirstName", "Ada");
            dictionary.AddTokenValuePair("LastName", "Lovelace");
            dictionary.AddTokenValuePair("Badge", null);

            Assert.Equal("Ada", dictionary.GetValueForToken("FirstName"));
            // Badge, whose value is null, is left out when the flag is true.
            Assert.Equal(new[] { "FirstName", "LastName" }, dictionary.GetTokens(true));
            // Tokens absent from the dictionary are dropped, so asking for LastName and Missing
            // gives one entry, and that sublist then counts as existing in the dictionary.
            var sublist = dictionary.GetSublistForTokens(new[] { "LastName", "Missing" });
            Assert.Equal(1, sublist.GetNumberOfEntries());
            Assert.True(dictionary.DoesTokenValueDictionaryExist(sublist));
            // Returns true here, having removed the Badge pair.
            Assert.True(dictionary.RemoveNullValuePairs());
            Assert.False(dictionary.DoesTokenExist("Badge"));

            IVbStringList list = new VbStringList();
            list.Add("one");
            list.Add("two");
            // Indexes are zero-based: 'two' is at 1, then moves to 0 once RemoveAt(0) takes out
            // 'one'.
            Assert.Equal(1, list.GetItemIndex("two"));
            Assert.True(list.RemoveAt(0));
            Assert.Equal("two", list.Item(0));
        }

        [Fact]
        public void Vb6ArrayBlocksBecomeXmlThatTheListReaderReads()
        {
            var helper = new Vb6StringHelper();
            // XML names cannot start with a digit, so tags like <1> from a VB6 array are renamed
            // with the enclosing element's name: <1> under Codes becomes <Codes1>.
            var xml = helper.ConvertVb6ArrayBlocksToXmlArrayBlocks(
                "<Settings><Codes><Array><LBound>1</LBound><UBound>2</UBound><1>A7</1><2>B9</2></Array></Codes></Settings>");
            Assert.Equal("<Settings><Codes><Array><LBound>1</LBound><UBound>2</UBound><Codes1>A7</Codes1><Codes2>B9</Codes2></Array></Codes></Settings>", xml);
            // Capitals are split into words but a run of capitals stays one word: 'BadgeIDNumber'
            // becomes 'Badge ID Number'.
            Assert.Equal("Badge ID Number", helper.InsertSpacesBetweenCapitals("BadgeIDNumber", true));

            var bytes = Encoding.UTF8.GetBytes("photo");
            // The bytes survive a base64 round trip; BytesToBase64String takes its array by ref.
            Assert.Equal(bytes, helper.Base64StringToBytes(helper.BytesToBase64String(ref bytes)));
            // Text that is not base64 gives null instead of an exception.
            Assert.Null(helper.Base64StringToBytes("not base64!"));
        }

        [Fact]
        public void WebManagerFetchesAPageAndAnImageFromAnHttpServer()
        {
            // A port the OS reports free avoids clashing with a fixed port already in use.
            var port = FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // The server thread answers exactly two requests, one per fetch below, echoing the
                // path so each body shows which URL was asked; server.Join waits for it after both
                // fetches.
                var server = new Thread(() =>
                {
                    for (int request = 0; request < 2; request++)
                    {
                        var context = listener.GetContext();
                        var body = Encoding.UTF8.GetBytes("served " + context.Request.Url.AbsolutePath);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                server.Start();

                var webManager = new Vb6WebManager();
                string response;
                Assert.Equal((int)TelnerenWebRequestErrors.None, webManager.GetHttpResponse("http://127.0.0.1:" + port + "/page", out response));
                Assert.Equal("served /page", response);

                // GetHttpImage writes the response body to the given file, read back below.
                var imagePath = Path.GetTempFileName();
                Assert.Equal((int)TelnerenWebRequestErrors.None, webManager.GetHttpImage("http://127.0.0.1:" + port + "/photo.jpg", imagePath));
                Assert.Equal("served /photo.jpg", File.ReadAllText(imagePath));
                server.Join();
            }

            string refused;
            // A port just freed has no listener, so the connection fails and comes back as
            // OpeningWebPage.
            Assert.Equal((int)TelnerenWebRequestErrors.OpeningWebPage, new Vb6WebManager().GetHttpResponse("http://127.0.0.1:" + FreePort() + "/", out refused));
            Assert.Equal((int)TelnerenWebRequestErrors.OpeningWebPage, new Vb6WebManager().GetHttpImage("http://127.0.0.1:1/", ""));
        }

        [Fact]
        public void SettingsObjectWrittenAsXmlReadsBackEqual()
        {
            var pair = new DalladexKeyValuePair<string, string>("Printer", "Front <Desk>", "Setting");
            // The element takes its name from the third constructor argument, and < and > in the
            // value are escaped.
            var xml = pair.WriteXml();
            Assert.Equal("<Setting><Key>Printer</Key><Value>Front &lt;Desk&gt;</Value></Setting>", xml);

            var read = new DalladexKeyValuePair<string, string>();
            // ReadXml still reads the pair when trailing NUL characters follow the XML.
            read.ReadXml(xml + "\0\0");
            Assert.Equal("Printer", read.Key);
            Assert.Equal("Front <Desk>", read.Value);

            var list = new List<DalladexKeyValuePair<string, string>>();
            // One item is added per DalladexKeyValuePair element, and the empty <Value /> reads as
            // an empty string rather than null.
            XmlListReader<DalladexKeyValuePair<string, string>>.ProcessList(
                "<List><DalladexKeyValuePair><Key>a</Key><Value>1</Value></DalladexKeyValuePair><DalladexKeyValuePair><Key>b</Key><Value /></DalladexKeyValuePair></List>",
                list, null);
            Assert.Equal(2, list.Count);
            Assert.Equal("b", list[1].Key);
            Assert.Equal(string.Empty, list[1].Value);
        }

        [Fact]
        public void DatesWrittenAsXmlReadBackInACultureWithAnotherCalendar()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // th-TH uses the Thai Buddhist calendar, 543 years ahead; read back in that
                // reckoning, 29 February 2024 would fall in 2567, which has no leap day, so the
                // round trip holds only if the date is written and read independent of culture.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
                var when = new DateTime(2024, 2, 29, 13, 45, 10);
                var writer = new XmlClassWriter("Settings");
                writer.WriteDateTime("Since", when);
                var reader = System.Xml.XmlReader.Create(new StringReader(writer.GetSerializedXml()));
                reader.ReadToDescendant("Since");
                Assert.Equal(when, global::SyneRa.Extensions.XmlReaderExtension.ReadDateTime(reader, DateTime.MinValue));
            }
            finally
            {
                // Restored even when the assertion fails, so later tests on this thread keep their
                // culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FolderPathsFollowTheExeFolder()
        {
            var exeFolder = Path.Combine(Path.GetTempPath(), "DalladexApp" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(exeFolder, "Application Data"));
            Directory.CreateDirectory(Path.Combine(exeFolder, "Sample Databases"));
            try
            {
                // Sets the process-wide DataDirectory to the exe folder's Application Data with a
                // trailing backslash.
                AppFolderPaths.InitializeFolderPaths(exeFolder);
                Assert.Equal(exeFolder + @"\Application Data\", AppDomain.CurrentDomain.GetData("DataDirectory"));
                Assert.Equal(Path.Combine(exeFolder, "Sample Databases"), AppFolderPaths.GetSampleDatabaseFolder());
            }
            finally
            {
                // DataDirectory is process-wide, so it is cleared before the temporary folder is
                // deleted.
                AppDomain.CurrentDomain.SetData("DataDirectory", null);
                Directory.Delete(exeFolder, true);
            }
        }

        [Fact]
        public void RegistryValuesAreWrittenUnderSoftwareAndReadBack()
        {
            // A GUID in the key keeps runs apart; ClearSystemRegistryKeys removes it at the end.
            var key = @"Dalladex Tests\" + Guid.NewGuid().ToString("N");
            RegistryManager.WriteRegistryFieldValue(key, "LicenseKey", "ABC-123");
            Assert.Equal("ABC-123", RegistryManager.ReadRegistryFieldValue(key, "LicenseKey", false));
            // A missing value reads as an empty string, not null.
            Assert.Equal(string.Empty, RegistryManager.ReadRegistryFieldValue(key, "Missing", true));
            RegistryManager.ClearSystemRegistryKeys(key);
            Assert.Equal(string.Empty, RegistryManager.ReadRegistryFieldValue(key, "LicenseKey", false));
        }

        [Fact]
        public void InstalledProductsAreFoundInTheWindowsInstallRecords()
        {
            var uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\DalladexTest" + Guid.NewGuid().ToString("N");
            // A uniquely named uninstall entry is written under HKLM, which needs write access
            // there; the lookup finds it by its DisplayName.
            using (var key = Registry.LocalMachine.CreateSubKey(uninstall))
            {
                key.SetValue("DisplayName", "Lobby Track Mobile 11");
                key.SetValue("InstallLocation", @"C:\Dalladex\LTM");
            }
            try
            {
                // The services read the install records once per process; other tests may have read them already.
                typeof(InstalledProductsServices).GetField("_isLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(InstalledProductsServices.Instance(), false);
                // The lookup returns the entry's InstallLocation.
                Assert.Equal(@"C:\Dalladex\LTM", InstalledProductsServices.Instance().GetProductInstallationFolder(Product.LobbyTrackMobile));
                Assert.False(InstalledProductsServices.Instance().IsProductInstalled(Product.TimeTrack));
            }
            finally
            {
                // Removes the entry even if an assertion failed.
                Registry.LocalMachine.DeleteSubKeyTree(uninstall);
            }
        }

        [Fact]
        public void ScannedDriversLicenceBarcodeGivesNamedFields()
        {
            string error;
            bool invalid;
            // Follows the AAMVA barcode layout: a compliance header, then one element per line as
            // a three-letter code and its value, with DCS the family name, DAC the first name and
            // DAJ the state.
            var fields = DriversLicenseScanHelper.ParseScannedBarcodeData(
                "@\n\u001e\rANSI 6360140101DL00290250DLDAQ123\nDCSSMITH\nDACJOHN\nDAJNY\nDBB01151980\n\r\n", out error, out invalid);
            Assert.False(invalid);
            Assert.Equal("SMITH", fields[DriversLicenseScanHelper.ScannerFieldMappingKeyLastName]);
            Assert.Equal("JOHN", fields[DriversLicenseScanHelper.ScannerFieldMappingKeyFirstName]);
            Assert.Equal("NY", fields[DriversLicenseScanHelper.ScannerFieldMappingKeyState]);

            // Text without the barcode layout yields null with invalid set, while empty input
            // gives an empty result rather than null.
            Assert.Null(DriversLicenseScanHelper.ParseScannedBarcodeData("plain text", out error, out invalid));
            Assert.True(invalid);
            Assert.Empty(DriversLicenseScanHelper.ParseScannedBarcodeData(string.Empty, out error, out invalid));
        }

        [Fact]
        public void ScannedFullNameGivesTheFamilyNameAsLastNameAndTheMagStripeTheAddressWithoutItsSeparator()
        {
            // DAA holds the whole name as family, first and middle parts split by commas; the
            // parser takes the first part as last name and the second as first name.
            var name = DriversLicenseScanHelper.ParseScannedBarcodeData(
                "@\n\u001e\rANSI 6360140101DL00290250DLDAQ123\nDAASMITH,JOHN,Q\nDAJNY\nDBB01151980\n\r\n", out _, out _);
            // On the magnetic stripe, ^ separates fields and $ splits the address field into its
            // first and second lines.
            var stripe = DriversLicenseScanHelper.ParseScannedBarcodeData(
                "%NYALBANY^SMITH$JOHN^123 MAIN ST$APT 4^?;6360141234567=250119800115?%!!12207      ?", out _, out _);
            Assert.Equal(new[] { "SMITH", "JOHN", "123 MAIN ST", "APT 4" }, new[] { name[DriversLicenseScanHelper.ScannerFieldMappingKeyLastName],
                name[DriversLicenseScanHelper.ScannerFieldMappingKeyFirstName], stripe[DriversLicenseScanHelper.ScannerFieldMappingKeyAddress1],
                stripe[DriversLicenseScanHelper.ScannerFieldMappingKeyAddress2] });
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the OS choose a free port; the listener stops at once so the
            // caller can bind that port itself.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
