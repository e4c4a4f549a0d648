/*
 * Checks the serial-port settings object and the helpers around it. Settings written to XML by
 * WriteObject and read back by ReadObject come back with every field intact. AssignObject copies
 * values instead of sharing them, and SetSettings(null) resets the settings to their defaults. The
 * enum description dictionaries map members to text and back. IsPortValid is compared with the
 * ports the machine reports, so the test passes whether or not COM1 exists.
 */
using System.IO.Ports;
using System.Linq;
using Dalladex.ComPort;
using Xunit;

namespace Dalladex.Tests.ComPort
{
    public class ComPortTests
    {
        [Fact]
        public void PortSettingsWrittenAsXmlReadBackAndOnlyAnExistingPortIsValid()
        {
            var saved = new VbComPortSettings
            {
                PortNumber = 4,
                BaudRate = ComBaudRate.ComBaudRate19200,
                Parity = ComParity.ComParityMark,
                DataBits = ComDataBits.ComDataBits7,
                StopBits = ComStopBits.ComStopBits15
            };
            var xml = saved.WriteObject();
            Assert.Contains("<BaudRate>19200</BaudRate>", xml);
            // The XML holds the text 1 for the 1.5 stop-bits member, yet reading it back below
            // still gives ComStopBits15, so the stored form is not the Helper description "1.5".
            Assert.Contains("<StopBits>1</StopBits>", xml);

            var read = new VbComPortSettings();
            read.ReadObject(xml);
            Assert.Equal(4, read.PortNumber);
            Assert.Equal(ComBaudRate.ComBaudRate19200, read.BaudRate);
            Assert.Equal(ComParity.ComParityMark, read.Parity);
            Assert.Equal(ComDataBits.ComDataBits7, read.DataBits);
            Assert.Equal(ComStopBits.ComStopBits15, read.StopBits);

            // The expected value comes from SerialPort.GetPortNames, so the result follows the
            // machine's real ports rather than a fixed answer.
            Assert.Equal(SerialPort.GetPortNames().Contains("COM1"), ComUtilities.IsPortValid(1));
            // Port 0 is rejected outright.
            Assert.False(ComUtilities.IsPortValid(0));
        }

        [Fact]
        public void AssignedSettingsAreACopyAndNullSettingsAreTheDefaults()
        {
            var source = new VbComPortSettings { PortNumber = 7 };
            var copy = new VbComPortSettings();
            copy.AssignObject(source);
            // Changing the source after the assign shows that AssignObject copied the number
            // rather than keeping a link to the source.
            source.PortNumber = 2;
            Assert.Equal(7, copy.PortNumber);

            copy.SetSettings(null);
            Assert.Equal(CommPortSettings.DefaultPortNumber, copy.PortNumber);
            Assert.Equal(ComBaudRate.ComBaudRate9600, copy.BaudRate);
            Assert.Equal(ComStopBits.ComStopBits1, copy.StopBits);
        }

        [Fact]
        public void DescriptionsMapToTheirEnumMembersBothWays()
        {
            var stopBits = Helper.GetEnumDescriptionDictionay<ComStopBits>();
            Assert.Equal(ComStopBits.ComStopBits15, Helper.GetEnumValue(stopBits, "1.5"));
            // "3" is no member's description, so GetEnumValue falls back to ComStopBits1 instead
            // of throwing.
            Assert.Equal(ComStopBits.ComStopBits1, Helper.GetEnumValue(stopBits, "3"));
            Assert.Equal("2", Helper.GetEnumDescription(stopBits, ComStopBits.ComStopBits2));

            var parity = Helper.GetEnumDescriptionDictionay<ComParity>();
            // One entry per parity member, five in all.
            Assert.Equal(5, parity.Count);
            Assert.Equal("Space", Helper.GetEnumDescription(parity, ComParity.ComParitySpace));
            // A value with no member gives an empty string rather than an exception.
            Assert.Equal(string.Empty, Helper.GetEnumDescription(parity, (ComParity)9));
        }
    }
}
