/*
 * Checks that a Mercury RFID reader's settings come back through WriteObject and ReadObject, and
 * that AssignObject copies them rather than sharing them.
 */
using Dalladex.ComPort;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.RfidConfiguration;
using Xunit;

namespace Dalladex.Tests.RfidConfiguration
{
    public class RfidConfigurationTests
    {
        [Fact]
        public void SavedReaderSettingsLoadBackAndAssignedSettingsAreACopy()
        {
            var saved = new VbRfidReaderConfiguration();
            // The cast below throws unless Prima4 gives a MercuryReaderConfiguration.
            saved.InitializeReaderObject(PrinterType.Prima4);
            var mercury = (MercuryReaderConfiguration)saved.ReaderSettings;
            mercury.UseComPort = true;
            mercury.NetworkAddress = "rfid-reader";
            mercury.PortSettings = new CommPortSettings { PortNumber = 5, BaudRate = ComBaudRate.ComBaudRate115200 };

            var loaded = new VbRfidReaderConfiguration();
            // The reading side is initialized for the same printer first, so its settings are of
            // the type the XML was written from.
            loaded.InitializeReaderObject(PrinterType.Prima4);
            loaded.ReadObject(saved.WriteObject());
            var read = (MercuryReaderConfiguration)loaded.ReaderSettings;
            Assert.True(read.UseComPort);
            Assert.Equal("rfid-reader", read.NetworkAddress);
            Assert.Equal(5, read.PortSettings.PortNumber);
            Assert.Equal(ComBaudRate.ComBaudRate115200, read.PortSettings.BaudRate);

            var copy = new VbRfidReaderConfiguration();
            copy.InitializeReaderObject(PrinterType.Prima4);
            copy.AssignObject(loaded);
            // Changing the loaded settings after the assign leaves the copy's address as it was.
            read.NetworkAddress = "other-reader";
            Assert.Equal("rfid-reader", ((MercuryReaderConfiguration)copy.ReaderSettings).NetworkAddress);
        }
    }
}
