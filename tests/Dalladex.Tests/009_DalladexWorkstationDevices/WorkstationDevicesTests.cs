/*
 * Checks how the AssureTec scanner settings name fields for each document source. It also checks
 * that the turnstile, background scanner, batch import and Topaz pad settings survive a round trip
 * from WriteObject to ReadObject. The aliases shorten the nested enum types used as arguments.
 * Each settings class writes XML text that a fresh instance reads back, so a value that fails to
 * load shows up as a default.
 */
using Dalladex.ComPort;
using Dalladex.WorkstationDevices;
using Xunit;
using Fields = Dalladex.WorkstationDevices.GeneralScannerUtilities.DocumentScannerFields;
using DocumentTypes = Dalladex.WorkstationDevices.AssureTecScannerUtilities.AssureTecDocumentTypes;

namespace Dalladex.Tests.WorkstationDevices
{
    public class WorkstationDevicesTests
    {
        [Fact]
        public void ScannerFieldNamesTakeThePrefixOfTheirSourceExceptImages()
        {
            var settings = new VbAssureTecScannerSettings();
            // OCR fields take the "VI " prefix and mag stripe fields take "MS ".
            Assert.Equal("VI Surname", settings.GetScannerFieldName(Fields.ScannerFieldNameLast, DocumentTypes.OcrData));
            Assert.Equal("MS Address Line 2", settings.GetScannerFieldName(Fields.ScannerFieldAddress4, DocumentTypes.MagStripeData));
            // Composite data gets no prefix, and the passport number reads as Document Number.
            Assert.Equal("Document Number", settings.GetScannerFieldName(Fields.ScannerFieldPassportNumber, DocumentTypes.CompositeData));
            // Image fields keep a bare name whatever the source.
            Assert.Equal("Photo", settings.GetScannerFieldName(Fields.ScannerFieldImageFace, DocumentTypes.SmartCardData));
            // Audit has no name under 2D barcode data, so the result is empty.
            Assert.Equal(string.Empty, settings.GetScannerFieldName(Fields.ScannerFieldAudit, DocumentTypes.Barcode2DData));
            Assert.Equal("VI Nationality Code", settings.GetScannerFieldName(Fields.ScannerFieldNationality, DocumentTypes.OcrData));
            Assert.Equal("Nationality Name", settings.GetScannerFieldName(Fields.ScannerFieldNationalityLong, DocumentTypes.CompositeData));
        }

        [Fact]
        public void TurnstileSettingsWrittenAsXmlReadBackWithTheirPort()
        {
            var saved = new VbTurnstileConfiguration { OpenCommand = "O1", CloseCommand = "C1", DelayLength = 250 };
            // Port settings are set through their own method, not the object initializer.
            saved.SetComPortSettings(new VbComPortSettings { PortNumber = 5, BaudRate = ComBaudRate.ComBaudRate2400 });

            var read = new VbTurnstileConfiguration();
            read.ReadObject(saved.WriteObject());
            Assert.Equal("O1", read.OpenCommand);
            Assert.Equal("C1", read.CloseCommand);
            Assert.Equal(250, read.DelayLength);
            Assert.Equal(5, read.GetComPortSettings().PortNumber);
            // GetConfiguration exposes the same port settings as GetComPortSettings.
            Assert.Equal(ComBaudRate.ComBaudRate2400, read.GetConfiguration().PortSettings.BaudRate);

            // Replaces only the port settings. A baud rate left out comes back as 9600, and the
            // open command stays.
            read.ReadComPortSettings(new VbComPortSettings { PortNumber = 9 }.WriteObject());
            Assert.Equal(9, read.GetComPortSettings().PortNumber);
            Assert.Equal(ComBaudRate.ComBaudRate9600, read.GetComPortSettings().BaudRate);
            Assert.Equal("O1", read.OpenCommand);
        }

        [Fact]
        public void ScannerBatchImportAndPadSettingsWrittenAsXmlReadBack()
        {
            var scanner = new VbBackgroundScannerSettings { ListenToComPort = true, ConvertDataFromHex = true };
            // The scanner's port comes from port XML, the same path the turnstile uses.
            scanner.ReadComPortSettings(new VbComPortSettings { PortNumber = 3 }.WriteObject());
            var scannerRead = new VbBackgroundScannerSettings();
            scannerRead.ReadObject(scanner.WriteObject());
            Assert.True(scannerRead.ListenToComPort);
            Assert.True(scannerRead.ConvertDataFromHex);
            Assert.Equal(3, scannerRead.GetComPortSettings().PortNumber);

            var batch = new VbBatchImportSettings { AllowLoadScansFromFile = false, AllowLoadScansFromDevice = true, PortNumber = 6 };
            var batchRead = new VbBatchImportSettings();
            batchRead.ReadObject(batch.WriteObject());
            // The root element is BatchCheckInOutOptions, not the class name.
            Assert.Equal("BatchCheckInOutOptions", batchRead.XmlTag());
            Assert.False(batchRead.AllowLoadScansFromFile);
            Assert.True(batchRead.AllowLoadScansFromDevice);
            Assert.Equal(6, batchRead.PortNumber);

            var pad = new VbTopazLcdSigPadSettings { ShowNdaOnSigPad = true, DisplayStandbyMessage = true, StandbyMessage = "Welcome" };
            var padRead = new VbTopazLcdSigPadSettings();
            padRead.ReadObject(pad.WriteObject());
            Assert.True(padRead.ShowNdaOnSigPad);
            Assert.True(padRead.DisplayStandbyMessage);
            Assert.Equal("Welcome", padRead.StandbyMessage);
        }

        [Fact]
        public void UnreadableBatchImportValuesFallBackToTheirDefaults()
        {
            var settings = new VbBatchImportSettings();
            // The element names ScanDeviceType and DeviceCOMPort differ from the property names,
            // and none of the three values parses.
            settings.ReadObject("<BatchCheckInOutOptions><AllowLoadScansFromFile>maybe</AllowLoadScansFromFile>" +
                                "<ScanDeviceType>Scanner9</ScanDeviceType><DeviceCOMPort>x</DeviceCOMPort></BatchCheckInOutOptions>");
            // An unreadable flag falls back to true, an unknown device to Opticon2001 and a
            // non-numeric port to 0.
            Assert.True(settings.AllowLoadScansFromFile);
            Assert.Equal(BatchImportSettings.BatchBarcodeReaderDevices.Opticon2001, settings.DeviceType);
            Assert.Equal(0, settings.PortNumber);
        }
    }
}
