/*
 * Checks which printer types carry RFID reader settings: for the first type, initializing creates
 * a reader configuration, while for the second type the settings are null and serialize to an
 * empty string.
 */
using Dalladex.Encoder.Common;
using Dalladex.Encoder.RfidConfiguration;
using Dalladex.Encoder.RfidReaderConfiguration.Ui;
using Xunit;

namespace Dalladex.Tests.RfidReaderConfigurationUi
{
    public class RfidReaderConfigurationUiTests
    {
        // The Mercury dialog hosts the WPF COM port control, which Mono cannot load: the dialog itself is not opened.
        [Fact]
        public void OnlyThePrinterWithAMercuryReaderHasReaderSettingsToSetUp()
        {
            var readerSettings = new VbRfidReaderConfiguration();
            readerSettings.InitializeReaderObject(PrinterType.Prima4);
            Assert.IsType<MercuryReaderConfiguration>(readerSettings.ReaderSettings);

            var kept = readerSettings.ReaderSettings;
            // For a printer type with no reader the dialog call returns false. Since
            // readerSettings is passed by ref, Assert.Same shows the call kept the existing
            // settings object.
            Assert.False(new VbRfidReaderConfigurationUi().ShowRfidConfigurationDialog(PrinterType.TelnerenZebraPrinter, ref readerSettings));
            Assert.Same(kept, readerSettings.ReaderSettings);

            readerSettings.InitializeReaderObject(PrinterType.TelnerenZebraPrinter);
            Assert.Null(readerSettings.ReaderSettings);
            Assert.Equal(string.Empty, readerSettings.WriteObject());
        }
    }
}
