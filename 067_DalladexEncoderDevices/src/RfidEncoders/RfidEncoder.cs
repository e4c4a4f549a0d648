using Dalladex.Encoder.Common;
using Dalladex.Encoder.RfidConfiguration;

namespace Dalladex.Encoder.Devices.RfidEncoders
{
    /// <summary>
    /// Forwards calls to the driver for the selected encoder type. Any other type does nothing and
    /// reports success.
    /// </summary>
    public class RfidEncoder
    {
        /// <summary>
        /// The EPC data string to be encoded to the RFID Tag device.
        /// </summary>
        private string _epcData;

        /// <summary>
        /// The error message that results from any unsuccessful communication with the RFID Tag encoder device.
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// This type decides which driver handles every call, and therefore what ConnectionSettings
        /// must contain.
        /// </summary>
        public RfidEncoderType EncoderType
        {
            get; set;
        }

        public RfidReaderSettings ConnectionSettings
        {
            get; set;
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
            }
        }

        /// <summary>
        /// The data is fixed for the lifetime of the instance; each tag needs its own instance.
        /// </summary>
        public RfidEncoder(RfidEncoderType encoderType, RfidReaderSettings connectionSettings, string epcData)
        {
            EncoderType = encoderType;
            ConnectionSettings = connectionSettings;
            ErrorMessage = string.Empty;
            _epcData = epcData;
        }


        /// <summary>
        /// Connects to the defined encoder.
        /// </summary>
        /// <returns><c>True</c> if the connection was successful; <c>false</c> if an error occurred.</returns>
        public bool ConnectToEncoder()
        {
            switch (this.EncoderType)
            {
                case RfidEncoderType.ThingMagicMercury:
                    // For MercuryTt, ConnectionSettings must be a MercuryReaderConfiguration, or
                    // this cast throws an invalid cast exception before any error message is set.
                    var readerSettings = (MercuryReaderConfiguration)this.ConnectionSettings;
                    // Passing the backing field by reference lets the driver set ErrorMessage
                    // directly.
                    return ThingMagicMercuryEncoder.ConnectToEncoder(readerSettings, ref _errorMessage);
                default:
                    return true;
            }
        }

        public bool EncodeEpc()
        {
            switch (this.EncoderType)
            {
                case RfidEncoderType.ThingMagicMercury:
                    return ThingMagicMercuryEncoder.EncodeEpc(_epcData, ref _errorMessage);
                default:
                    return true;
            }
        }

        public bool DisconnectFromEncoder()
        {
            switch (this.EncoderType)
            {
                case RfidEncoderType.ThingMagicMercury:
                    // This call can throw rather than return false, so callers must handle both
                    // outcomes.
                    return ThingMagicMercuryEncoder.DisconnectFromEncoder(ref _errorMessage);
                default:
                    return true;
            }
        }
    }
}
