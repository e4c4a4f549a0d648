/*
 * Exposes the encoder operations to COM clients and forwards almost every call unchanged to the
 * shared EncoderManager instance. That instance loads the settings, drives the printer and fills
 * resultXml. IsEncoderInPrinter and ShowRfidConnectionConfigurationUi are the exceptions: the
 * first parses the settings itself, and the second opens the RFID reader dialog directly.
 */
using System.Runtime.InteropServices;
using Dalladex.Encoder.Application;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.RfidConfiguration;

namespace Dalladex.Encoder.Connector
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients see only the members of IDalladexEncoderConnector,
    /// with no generated class interface. The GUID is the class identity that clients are
    /// registered against.
    /// </summary>
    [Guid("3FABB9EB-AEF9-4506-9766-97DB4CF5091A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class DalladexEncoderConnector : IDalladexEncoderConnector
    {
        #region IDalladexEncoderConnector Members

        public bool Execute(string settingsXml, string printerName, int printerDc, PrinterType printerType, bool encodeOnly, string recordValuesXml, ref string resultXml, int pauseDuration)
        {
            return EncoderManager.Instance().Execute(settingsXml, printerName, printerDc, printerType, encodeOnly, recordValuesXml, ref resultXml, pauseDuration);
        }

        public void EjectCard(string settingsXml, string printerName, int printerDc, PrinterType printerType, ref string resultXml)
        {
            EncoderManager.Instance().EjectCard(settingsXml, printerName, printerDc, printerType, ref resultXml);            
        }

        public bool ExecuteRfid(string encodeData, string printerName, PrinterType printerType, EncoderStation encoderStation, VbRfidReaderConfiguration vbReaderSettings, bool encodeOnly, ref string resultXml, int pauseDuration)
        {
            // The manager takes a plain RfidReaderSettings, so the ReaderSettings property is read
            // from the VbRfidReaderConfiguration argument here before the call is forwarded.
            return EncoderManager.Instance().ExecuteRfid(encodeData, printerName, printerType, encoderStation, vbReaderSettings.ReaderSettings, encodeOnly, ref resultXml, pauseDuration);
        }

        public bool ExecuteMagStripeEncode(string track1Data, string track2Data, string track3Data, string printerName, PrinterType printerType, int printerDc, ref string resultXml, int pauseDuration)
        {
            return EncoderManager.Instance().ExecuteMagStripeEncode(track1Data, track2Data, track3Data, printerName, printerType, printerDc, ref resultXml, pauseDuration);
        }

        public bool ShowConfigurationUi(ref string settingsXml, string columnNamesXml, bool disableEncoderLocationCheckbox, bool isEncoderInsidePrinter)
        {
            return EncoderManager.Instance().ShowConfigurationUi(ref settingsXml, columnNamesXml, disableEncoderLocationCheckbox, isEncoderInsidePrinter);
        }

        public bool IsEncoderInPrinter(string settingsXml)
        {
            // Builds ApplicationData from the settings alone and bypasses the manager's exception
            // handling, so a parsing failure reaches the caller as an exception rather than as
            // false.
            var encApplication = new ApplicationData(settingsXml);
            return encApplication.Encoder.IsEncoderInPrinter;
        }

        public bool ShowRfidConnectionConfigurationUi(PrinterType printer, ref RfidReaderSettings settings)
        {
            return RfidReaderConfiguration.Ui.ConfigurationController.DisplayRfidConfigurationForPrinter(printer, ref settings);
        }

        #endregion IDalladexEncoderConnector Members
    }
}
