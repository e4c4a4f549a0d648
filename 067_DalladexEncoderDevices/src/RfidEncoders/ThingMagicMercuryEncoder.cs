using System;
using System.IO;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.ComPort;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.RfidConfiguration;
using Dalladex.UiLocalization;
using ThingMagic;

namespace Dalladex.Encoder.Devices.RfidEncoders
{
    /// <summary>
    /// Holds one reader shared by every RfidEncoder instance, so only one Mercury encoder can be
    /// connected at a time in the process.
    /// </summary>
    static class ThingMagicMercuryEncoder
    {
        private static Reader _deviceReader;

        /// <summary>
        /// Connects to the RFID encoder.
        /// </summary>
        /// <param name="settings">The settings to use in the connection.</param>
        /// <param name="errorMessage">Any error messages that result from the connection.</param>
        /// <returns>True if the connection was a success; false if an error occurred.</returns>
        internal static bool ConnectToEncoder(MercuryReaderConfiguration settings, ref string errorMessage)
        {
            try
            {
                // Reconnecting first tears down any earlier reader, so calling this twice never
                // leaves an open port behind.
                if (_deviceReader != null)
                {
                    _deviceReader.Destroy();
                }

                string readerUri = GetReaderUri(settings);

                _deviceReader = Reader.Create(readerUri);
                // Device might be setup to work at different baud rate than API default...
                var serialReader = _deviceReader as SerialReader;
                // Only serial readers take a baud rate; network readers skip this and keep their
                // own defaults.
                if (serialReader != null)
                {
                    // Set to appropriate baud rate
                    _deviceReader.ParamSet("/reader/baudRate",
                                           (int)settings.PortSettings.BaudRate);
                }

                _deviceReader.Connect();
                return true;
            }
            catch (Exception ex)
            {
                // The caller sees only the message text; the exception itself is not rethrown, so
                // failure shows up only as the false return.
                errorMessage = ex.Message;
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Writes EPC data to an RFID tag on the connected encoder.
        /// </summary>
        /// <param name="epcData">The EPC data to be encoded.</param>
        /// <param name="errorMessage">Any error message that resulted from attempting to encode the data.</param>
        /// <returns>True if the encoding was performed successfully; false if an error occurred.</returns>
        internal static bool EncodeEpc(string epcData, ref string errorMessage)
        {
            // Empty or null data counts as success, and the reader is never touched.
            if (string.IsNullOrEmpty(epcData))
            {
                return true;
            }

            try
            {
                // Covers a write attempted before a connect, or after a disconnect.
                if (_deviceReader == null)
                {
                    throw new Exception(UiLocalizationUtilities.Translate("No Device Found - Check Connection"));
                }

                _deviceReader.ParamSet("/reader/tagop/antenna", 1);
                _deviceReader.ParamSet("/reader/tagop/protocol", TagProtocol.GEN2);

                // The ASCII text becomes hex, two hex digits per character. For example, "AB"
                // becomes "4142".
                string hexEpcData = epcData.AsciiStringToHexString();
                // The padded hex must be a whole number of 16-bit words before it is written.
                hexEpcData = ValidateEpcData(hexEpcData);
                // Perform Write EPC operation
                _deviceReader.WriteTag(null, new TagData(hexEpcData));
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                ex.HandleException();
                return false;
            }

        }

        /// <summary>
        /// Disconnects from the encoder.
        /// </summary>
        /// <param name="errorMessage">Any error messages that resulted from the disconnect attempt.</param>
        /// <returns>True if the disconnect was performed successfully.</returns>
        internal static bool DisconnectFromEncoder(ref string errorMessage)
        {
            if (_deviceReader == null)
            {
                return true;
            }

            try
            {
                _deviceReader.Destroy();
                _deviceReader = null;
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                ex.HandleException();
                // Unlike connect and encode, a failed disconnect is rethrown after the message is
                // recorded, and the shared reader is left in place.
                throw;
            }
        }

        private static string GetReaderUri(MercuryReaderConfiguration settings)
        {
            string uriToUse = string.Empty;
            if (settings.UseComPort)
            {
                // A missing port is reported here, before any reader object is created.
                if (!ComUtilities.IsPortValid(settings.PortSettings.PortNumber))
                {
                    throw new IOException(UiLocalizationUtilities.Translate("The there is no device connected to the specified COM port."));
                }
                uriToUse = string.Format("tmr:///COM{0}" , settings.PortSettings.PortNumber);
            }
            else
            {
                // The network address is appended as it is given, with nothing checked.
                uriToUse = "tmr://" + settings.NetworkAddress;
            }

            return uriToUse;
        }

        /// <summary>
        /// Pads hex text with trailing zeros to a multiple of 4 hex digits, which is one 16-bit
        /// word. For example, "41424" (length 5) becomes "41424000".
        /// </summary>
        private static string ValidateEpcData(string origData)
        {
            string newData = origData;
            int remainder = origData.Length % 4;

            // length must be divisible by 4, add trailing zeros if not.
            if (remainder == 0)
            {
                return origData;
            }

            // The remainder is between 1 and 3 here, so 1 to 3 zeros are added.
            remainder = 4 - remainder;

            for (int i = 0; i < remainder; i++)
            {
                newData = newData + "0";
            }

            return newData;
        }
    }
}
