/*
 * Chooses the reader settings class for a printer type; only Prima4 has one, so every other type
 * gets null.
 */
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.RfidConfiguration
{
    public static class ObjectBroker
    {
        public static RfidReaderSettings CreateRfidReaderSettingsObject(PrinterType printerType)
        {
            switch (printerType)
            {
                case PrinterType.Prima4:
                    return new MercuryReaderConfiguration();
                default:
                    return null;
            }
        }
    }
}
