/*
 * Declares the COM contract that DalladexEncoderConnector implements. It covers encoding from
 * settings, RFID or magnetic-stripe data, card ejection and the two configuration dialogs.
 */
using System.Runtime.InteropServices;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.RfidConfiguration;

namespace Dalladex.Encoder.Connector
{
    /// <summary>
    /// As a dual interface it can be called early-bound through the vtable or late-bound through
    /// IDispatch. The vtable follows declaration order, so reordering or inserting members breaks
    /// compiled clients of this GUID.
    /// </summary>
    [Guid("DEF9EE71-9C7B-4952-AE32-9B1E95A6EDF3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDalladexEncoderConnector
    {
        bool Execute(string settingsXml, string printerName, int printerDc, PrinterType printerType, bool encodeOnly, string recordValuesXml, ref string resultXml, int pauseDuration);
        void EjectCard(string settingsXml, string printerName, int printerDc, PrinterType printerType, ref string resultXml);
        bool ExecuteRfid(string encodeData, string printerName, PrinterType printerType, EncoderStation encoderStation, VbRfidReaderConfiguration vbReaderSettings, bool endodeOnly, ref string resultXml, int pauseDuration);
        bool ExecuteMagStripeEncode(string track1Data, string track2Data, string track3Data, string printerName, PrinterType printerType, int printerDc, ref string resultXml, int pauseDuration);
        bool ShowConfigurationUi(ref string settingsXml, string columnNamesXml, bool disableEncoderLocationCheckbox, bool isEncoderInsidePrinter);
        bool IsEncoderInPrinter(string settingsXml);

        bool ShowRfidConnectionConfigurationUi(PrinterType printer, ref RfidReaderSettings settings);
    }
}
