using System;
using System.Collections.Generic;
using SyneRa.Exceptions;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.Devices.RfidEncoders;
using Dalladex.Encoder.RfidConfiguration;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.Devices
{
    /// <summary>
    /// The card printer that holds the encoder, by its PrinterType: each step goes to that printer's own device code
    /// (Fargo and Evolis move the card, Toppan encodes the stripe through the page's device context, the Prima4's
    /// ThingMagic reader writes the RFID tag). A printer type without code for a step has nothing to do there, and the
    /// step succeeds. A failed step leaves its reason in ErrorMessage.
    /// </summary>
    public class Printer
    {
        private readonly string _printerName;
        private readonly PrinterType _printerType;
        private readonly IntPtr _printerDc;
        private string _errorMessage = string.Empty;

        public Printer(string printerName, PrinterType printerType, IntPtr printerDc)
        {
            _printerName = printerName;
            _printerType = printerType;
            _printerDc = printerDc;
        }

        public Printer(string printerName, PrinterType printerType) : this(printerName, printerType, IntPtr.Zero)
        {
        }

        public string ErrorMessage => _errorMessage;

        /// <summary>
        /// Each printer's code opens the printer for every move, so there is no connection to hold.
        /// </summary>
        public bool ConnectToPrinter(EncoderStation encoderStation)
        {
            _errorMessage = string.Empty;
            return true;
        }

        public bool LoadCard(bool encodeOnly, EncoderStation encoderStation)
        {
            _errorMessage = string.Empty;
            switch (_printerType)
            {
                case PrinterType.TelnerenFargoPrinter:
                    return FargoPrinter.LoadCard(_printerName, encoderStation, ref _errorMessage);
                case PrinterType.TelnerenEvolisPrinter:
                    return EvolisPrinter.LoadCard(_printerName, ref _errorMessage);
                default:
                    return true;
            }
        }

        public bool EjectCard(EncoderStation encoderStation)
        {
            _errorMessage = string.Empty;
            switch (_printerType)
            {
                case PrinterType.TelnerenFargoPrinter:
                    return FargoPrinter.EjectCard(_printerName, ref _errorMessage);
                case PrinterType.TelnerenEvolisPrinter:
                    return EvolisPrinter.EjectCard(_printerName, ref _errorMessage);
                default:
                    return true;
            }
        }

        public bool DisconnectFromPrinter(EncoderStation encoderStation)
        {
            _errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Connects to the printer's reader with the given settings, writes the data to the tag and disconnects again,
        /// also after a failed write.
        /// </summary>
        public bool EncodeRfid(string rfidData, RfidReaderSettings readerSettings)
        {
            _errorMessage = string.Empty;
            if (_printerType != PrinterType.Prima4)
            {
                return true;
            }

            try
            {
                var encoder = new RfidEncoder(RfidEncoderType.ThingMagicMercury, readerSettings, rfidData);
                bool encoded = encoder.ConnectToEncoder() && encoder.EncodeEpc();
                bool disconnected = encoder.DisconnectFromEncoder();
                if (!encoded || !disconnected)
                {
                    _errorMessage = Localization.RfidEncodingError.Translate() + ": " + encoder.ErrorMessage;
                }
                return encoded && disconnected;
            }
            catch (Exception exception)
            {
                _errorMessage = Localization.RfidEncodingError.Translate() + ": " + exception.Message;
                exception.HandleException();
                return false;
            }
        }

        public bool EncodeMagStripe(string track1Data, string track2Data, string track3Data)
        {
            _errorMessage = string.Empty;
            if (_printerType != PrinterType.TelnerenToppanPrinter)
            {
                return true;
            }

            string command = string.Empty;
            if (ToppanPrinter.EncodeMagStripe(_printerDc, track1Data, track2Data, track3Data, ref command))
            {
                return true;
            }

            var tracks = new List<string>();
            if (!string.IsNullOrEmpty(track1Data)) tracks.Add("1");
            if (!string.IsNullOrEmpty(track2Data)) tracks.Add("2");
            if (!string.IsNullOrEmpty(track3Data)) tracks.Add("3");
            _errorMessage = Localization.MagEncodingError.Translate(string.Join(", ", tracks));
            return false;
        }
    }
}
