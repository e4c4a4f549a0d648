/*
 * Checks that VbWorkstationDevicesUis names the Opticon 2001 batch barcode reader and returns an
 * empty string for the Count value.
 */
using Dalladex.WorkstationDevices;
using Dalladex.WorkstationDevices.Ui;
using Xunit;

namespace Dalladex.Tests.WorkstationDevicesUi
{
    public class WorkstationDevicesUiTests
    {
        [Fact]
        public void OnlySupportedBatchScannersHaveAName()
        {
            var uis = new VbWorkstationDevicesUis();
            Assert.Equal("Opticon 2001", uis.GetBatchImportScannerName(BatchImportSettings.BatchBarcodeReaderDevices.Opticon2001));
            Assert.Equal(string.Empty, uis.GetBatchImportScannerName(BatchImportSettings.BatchBarcodeReaderDevices.Count));
        }
    }
}
