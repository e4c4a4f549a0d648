/*
 * Runs the encoder connector from end to end the way a late-bound host does. Host runs ComHost.Run
 * with a type name, method names and their string arguments, and captures each printed return
 * value and ref value as one line. Tests serialize ApplicationData settings, pass record values as
 * Record's XML, and compare the printed result XML, the virtual card's image and the log files the
 * device libraries write. The class is in the VirtualCard collection, so xUnit does not run its
 * tests in parallel with other tests that insert the virtual card.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalladex.Desktop;
using Dalladex.Encoder.ActiveDirectoryCertificateServices;
using Dalladex.Encoder.Application;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.Connector;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.RfidConfiguration;
using Xunit;

namespace Dalladex.Tests.Encoder
{
    /// <summary>The encoder application's COM entry (J103-J105), called as the VB6 host did, through the start's host part.</summary>
    [Collection(VirtualCard.Collection)]
    public class EncoderConnectorTests
    {
        /// <summary>
        /// The first argument to Host names the type to call late-bound. Each method name then
        /// follows with its own arguments, so one Host call can make several calls in sequence.
        /// </summary>
        private const string Connector = "Dalladex.Encoder.Connector.DalladexEncoderConnector";

        // An enrollment agent's certificate (Certificate Request Agent usage, valid 2000-2049), without its key.
        private static readonly X509Certificate2 Agent = new X509Certificate2(Convert.FromBase64String(
            "MIIBxTCCAS6gAwIBAgIBATANBgkqhkiG9w0BAQsFADAbMRkwFwYDVQQDDBBFbnJvbGxtZW50IEFnZW50MB4XDTAwMDEwMTAwMDAwMFoXDTQ5" +
            "MTIzMTAwMDAwMFowGzEZMBcGA1UEAwwQRW5yb2xsbWVudCBBZ2VudDCBnzANBgkqhkiG9w0BAQEFAAOBjQAwgYkCgYEAx1saGKRdWAheguND" +
            "ydTTWbHyzHz2ryZNpZAOizmIAxcMJvnfhCHlT4OD62JKOB3G7P+i2u9YqR5uHML+rnSOUz8kvl7RChdf/9//sjkscuADczbeesqi701hfxjo" +
            "wi+4KjDj7VkrABUxORroVjfBSKo5vSoE3AagtmpAU+HJ0fMCAwEAAaMZMBcwFQYDVR0lBA4wDAYKKwYBBAGCNxQCATANBgkqhkiG9w0BAQsF" +
            "AAOBgQAb6GBTjrJS78yha8KbvKxW3MIA2mhEo4deFTl20GBWpzrjFAIWM9oFRHG/a9vmtSoAIoTixD3gYM69Q94JXfDZgnR90XShyqrkUNc2" +
            "gRB2U/sdXYqcJinYaMkKAhjavo9K1sAtX4FDxLQpaiZRxqc0qRjCyXZrowR+J9GV4/as0A=="));

        /// <summary>The host's late-bound calls: each method's return value and ref values, one per line.</summary>
        internal static string[] Host(params string[] args)
        {
            // Console.Out is swapped for a StringWriter so everything ComHost prints is captured.
            // The finally block restores the original writer even when Run throws or the assertion
            // fails; without it, later tests would print into this buffer.
            TextWriter output = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                // A nonzero exit code from Run fails the test before any output is parsed.
                Assert.Equal(0, ComHost.Run(args));
            }
            finally
            {
                Console.SetOut(output);
            }
            // Trim removes the trailing newline so the split leaves no empty last entry, and
            // trimming '\r' handles both line-ending styles. For example,
            // "True\r\n<commandresult>...\r\n" becomes ["True", "<commandresult>..."]. Empty
            // output gives a single empty string.
            return printed.ToString().Trim().Split('\n').Select(line => line.TrimEnd('\r')).ToArray();
        }

        /// <summary>
        /// The value is placed inside one databasecolumn element of the record XML the connector
        /// reads database values from. For example, Record("BadgeNumber", "000123") yields a
        /// BadgeNumber column holding 000123. Neither argument is escaped.
        /// </summary>
        internal static string Record(string column, string value)
        {
            return "<recordvalues><databasecolumn columnname=\"" + column + "\">" + value + "</databasecolumn></recordvalues>";
        }

        /// <summary>Settings as the configuration window saves them: a reader in the printer that writes the record's
        /// badge number to block 4 of a MIFARE card and saves the card's UID.</summary>
        internal static ApplicationData CardSettings(string reader)
        {
            // Only the reader name varies between callers; the rest matches what the configuration
            // window would save for an encoder inside the printer, opened in shared mode.
            var settings = new ApplicationData();
            settings.Encoder.Name = reader;
            settings.Encoder.IsEncoderInPrinter = true;
            settings.Encoder.CardShareMode = Pcsc.CardShareMode.Shared;
            // The commands run in list order. The key is loaded before block 4 is authenticated
            // with key location 0x60, and the block is authenticated before it is written, which
            // is the sequence a MIFARE Classic card expects.
            settings.ApduCommandList.Add(new MccLoadKey { KeyValue = { FixedString = "FFFFFFFFFFFF" } });
            settings.ApduCommandList.Add(new MccGeneralAuthenticate { BlockNumber = { FixedValue = 4 }, KeyLocation = { FixedValue = 0x60 } });
            // The block's data is taken from the record's BadgeNumber column as text, so "000123"
            // is written as its six ASCII bytes. The test shows the other ten bytes of the 16-byte
            // block are zero.
            settings.ApduCommandList.Add(new MccUpdateBinary { BlockNumber = { FixedValue = 4 }, Data = { ValueType = CompositeValueType.Database, FieldName = "BadgeNumber", DataType = DataType.Text } });
            // GetData's response goes into the CardUid column, which the connector reports back as
            // a dbcolumnupdate element in its result XML.
            settings.ApduCommandList.Add(new MccGetData { ResponseData = { ValueType = CompositeValueType.Database, FieldName = "CardUid" } });
            return settings;
        }

        [Fact]
        public void ACardIsEncodedAtThePrintersStationAndEjected()
        {
            // Deleting the log first means the final exact-lines assertion sees only what this
            // test caused.
            File.Delete("/tmp/dalladex-fargo.log");
            // Insert returns the reader name that the settings must point at.
            string settings = CardSettings(VirtualCard.Insert()).GetSerializedData();

            // One host run makes two calls: Execute encodes the card, then EjectCard sends it out.
            // The output therefore holds Execute's return value, then Execute's result XML, then
            // EjectCard's result.
            string[] output = Host(Connector, "Execute", settings, "CardPrinter", "0", "TelnerenFargoPrinter", "False", Record("BadgeNumber", "000123"), "", "0",
                "EjectCard", settings, "CardPrinter", "0", "TelnerenFargoPrinter", "");

            Assert.Equal("True", output[0]);
            Assert.EndsWith("<commandresult><resultcode>0</resultcode><errormessage /><dbcolumnupdate columnname=\"CardUid\">04A1B2C3</dbcolumnupdate></commandresult>", output[1]);
            Assert.EndsWith("<commandresult><resultcode>0</resultcode><errormessage /></commandresult>", output[2]);
            // Block 4 starts at byte 4 * 16 = 64 of the card image. Its 16 bytes are the six ASCII
            // digits followed by ten zero bytes.
            Assert.Equal(Encoding.ASCII.GetBytes("000123").Concat(new byte[10]), VirtualCard.Image().Skip(4 * 16).Take(16));
            // Encoding leaves no trace in the printer log; only the eject appears, as a single
            // move to the output.
            Assert.Equal(new[] { "MoveTo CardPrinter Output" }, File.ReadAllLines("/tmp/dalladex-fargo.log"));
        }

        [Fact]
        public void ACertificateIsEnrolledForTheUserTheRecordNames()
        {
            // With this command type, Execute runs the certificate request list instead of card
            // commands. The request names its template and the record column that holds the user
            // name.
            var settings = new ApplicationData { CommandType = ApplicationData.CommandTypes.ActiveDirectoryCertificateServices };
            settings.AdcsCommandList.Add(new CertificateRequestCommand { TemplateName = "SmartcardUser", ActiveDirectoryUserNameColumn = "Login" });

            // The agent certificate is added to the current user's personal store for this run
            // only. The finally block removes it and closes the store even if the host call fails.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(Agent);
            string[] output;
            try
            {
                // The record's Login column supplies the user the certificate is requested for.
                output = Host(Connector, "Execute", settings.GetSerializedData(), "", "0", "TelnerenWindowsPrinter", "True", Record("Login", @"CORP\jdoe"), "", "0");
            }
            finally
            {
                store.Remove(Agent);
                store.Close();
            }

            Assert.Equal("True", output[0]);
            Assert.EndsWith("<commandresult><resultcode>0</resultcode><errormessage /></commandresult>", output[1]);
        }

        [Fact]
        public void AnRfidTagIsWrittenThroughThePrintersMercuryReader()
        {
            File.Delete("/tmp/dalladex-mercury.log");
            // The host's reader object, as the VB6 host makes it from the printer's saved reader settings.
            var reader = new VbRfidReaderConfiguration();
            // The reader object is set up for the printer type before the saved reader settings
            // are read into it.
            reader.InitializeReaderObject(PrinterType.Prima4);
            // UseComPort is False, so the reader is reached by its network address rather than a
            // serial port.
            reader.ReadObject("<MercuryReaderConfiguration><UseComPort>False</UseComPort><NetworkAddress>localhost</NetworkAddress></MercuryReaderConfiguration>");
            string result = null;

            // ExecuteRfid is called on the connector directly, because Host's string arguments
            // cannot carry the reader configuration object. The result XML comes back through the
            // ref parameter.
            Assert.True(new DalladexEncoderConnector().ExecuteRfid("ID-0042", "RfidPrinter", PrinterType.Prima4, EncoderStation.Rfid, reader, false, ref result, 0));

            Assert.EndsWith("<commandresult><resultcode>0</resultcode><errormessage /></commandresult>", result);
            // The EPC is the ASCII of "ID-0042" (49 44 2D 30 30 34 32) with one zero byte after
            // it, written on antenna 1.
            Assert.Equal(new[] { "Connect tmr://localhost", "WriteTag tmr://localhost antenna=1 protocol=GEN2 epc=49442D3030343200" },
                File.ReadAllLines("/tmp/dalladex-mercury.log"));
        }

        [Fact]
        public void TheMagneticStripeIsEncodedInTheToppanPrintJob()
        {
            File.Delete("/tmp/dalladex-cp500.log");
            string[] output = null;
            // Printing goes to the printer named PDF. The encode call is made inside PrintPage
            // because it needs that page's device context.
            var card = new PrintDocument { PrinterSettings = { PrinterName = "PDF" } };
            // The host encodes the stripe on the card page's device context, while it prints the card.
            card.PrintPage += (sender, e) =>
            {
                e.Graphics.FillRectangle(Brushes.Navy, 0, 0, 300, 190);
                // GetHdc locks the Graphics until ReleaseHdc, so nothing may draw on e.Graphics in
                // between. The finally block releases it even if Host fails.
                IntPtr dc = e.Graphics.GetHdc();
                try
                {
                    // The handle is passed as the decimal text of its low 32 bits, cut with
                    // unchecked so a large handle wraps instead of throwing. The three track
                    // strings come before the printer name and type.
                    output = Host(Connector, "ExecuteMagStripeEncode", "B4111111111111111^DOE/JANE^2912", "4111111111111111=2912", "0042", "PDF",
                        "TelnerenToppanPrinter", unchecked((int)dc.ToInt64()).ToString(), "", "0");
                }
                finally
                {
                    e.Graphics.ReleaseHdc(dc);
                }
            };
            // Print runs PrintPage before it returns, so output is already set when the assertions
            // run.
            card.Print();

            Assert.Equal("True", output[0]);
            Assert.EndsWith("<commandresult><resultcode>0</resultcode><errormessage /></commandresult>", output[1]);
            // The printer gets one passthrough line with all three tracks. Track 1 is framed by %
            // and ?, and tracks 2 and 3 each by ; and ?.
            Assert.Equal(new[] { "PASSTHROUGH %B4111111111111111^DOE/JANE^2912?;4111111111111111=2912?;0042?" }, File.ReadAllLines("/tmp/dalladex-cp500.log"));
        }
    }
}
