/*
 * Calls the device layer directly: an RFID encoder built from reader settings parsed from XML, and
 * static load and eject calls for two printer classes. Each device library records the calls it
 * receives in a log file. Tests delete the logs first and then compare them line by line. Failures
 * come back as false with a message rather than as an exception.
 */
using System.IO;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.Devices;
using Dalladex.Encoder.Devices.RfidEncoders;
using Dalladex.Encoder.RfidConfiguration;
using Xunit;

namespace Dalladex.Tests.EncoderDevices
{
    public class EncoderDevicesTests
    {
        // The Mercury, Fargo and Evolis stand-ins (stubs/MercuryAPI, stubs/Fargo.PrinterSDK, stubs/iomem) record here.
        private const string MercuryLog = "/tmp/dalladex-mercury.log";
        private const string FargoLog = "/tmp/dalladex-fargo.log";
        private const string EvolisLog = "/tmp/dalladex-iomem.log";

        /// <summary>
        /// Wraps the saved settings fragment in the root element ReadXml expects.
        /// </summary>
        private static MercuryReaderConfiguration Reader(string savedSettings)
        {
            var settings = new MercuryReaderConfiguration();
            settings.ReadXml("<MercuryReaderConfiguration>" + savedSettings + "</MercuryReaderConfiguration>");
            return settings;
        }

        [Fact]
        public void AnRfidTagIsWrittenThroughTheNetworkReaderTheSettingsName()
        {
            File.Delete(MercuryLog);
            var settings = Reader("<UseComPort>False</UseComPort><NetworkAddress>localhost</NetworkAddress>");
            // The last argument is the EPC text, which the log shows written as its ASCII bytes
            // plus one zero byte.
            var encoder = new RfidEncoder(RfidEncoderType.ThingMagicMercury, settings, "ID-0042");

            // Connect, encode and disconnect are called in that order. Each returns true on
            // success and leaves ErrorMessage empty.
            Assert.True(encoder.ConnectToEncoder());
            Assert.True(encoder.EncodeEpc());
            Assert.True(encoder.DisconnectFromEncoder());
            Assert.Equal(string.Empty, encoder.ErrorMessage);
            Assert.Equal(new[]
            {
                "Connect tmr://localhost",
                "WriteTag tmr://localhost antenna=1 protocol=GEN2 epc=49442D3030343200"
            }, File.ReadAllLines(MercuryLog));
        }

        [Fact]
        public void CardsAreFedAndEjectedInFargoAndEvolisPrinters()
        {
            File.Delete(FargoLog);
            File.Delete(EvolisLog);
            string error = null;

            // FargoPrinter moves the card to the printer station on load and to the output on
            // eject. EvolisPrinter writes one escape command per call.
            Assert.True(FargoPrinter.LoadCard("CardPrinter", EncoderStation.Read, ref error));
            Assert.True(FargoPrinter.EjectCard("CardPrinter", ref error));
            Assert.True(EvolisPrinter.LoadCard("CardPrinter", ref error));
            Assert.True(EvolisPrinter.EjectCard("CardPrinter", ref error));

            // error is still null because none of the four calls failed; the last test shows that
            // a failure sets it.
            Assert.Null(error);
            Assert.Equal(new[] { "MoveTo CardPrinter Printer", "MoveTo CardPrinter Output" }, File.ReadAllLines(FargoLog));
            // These are verbatim strings, so the expected log lines hold \x1B and \x0D as literal
            // text around the Sic and Se commands.
            Assert.Equal(new[] { @"CardPrinter \x1BSic\x0D", @"CardPrinter \x1BSe\x0D" }, File.ReadAllLines(EvolisLog));
        }

        [Fact]
        public void AMissingReaderOrPrinterIsReportedInsteadOfThrown()
        {
            // Port 250 has no device on it, so connecting fails with a message instead of
            // throwing.
            var noPort = new RfidEncoder(RfidEncoderType.ThingMagicMercury, Reader("<UseComPort>True</UseComPort><PortSettings><ComPortSettings><PortNumber>250</PortNumber></ComPortSettings></PortSettings>"), "ID-0042");
            Assert.False(noPort.ConnectToEncoder());
            Assert.Contains("no device connected", noPort.ErrorMessage);
            // Encoding after the failed connect also returns false and replaces the message.
            Assert.False(noPort.EncodeEpc());
            Assert.Contains("No Device Found", noPort.ErrorMessage);

            string error = null;
            // An empty printer name makes the command write fail, and the message starts with the
            // name of the failing call.
            Assert.False(EvolisPrinter.EjectCard(string.Empty, ref error));
            Assert.StartsWith("WritePebbleCommand: ", error);
        }
    }
}
