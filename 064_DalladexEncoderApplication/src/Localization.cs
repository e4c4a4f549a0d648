/*
 * Maps a status code from reading a card's PAC bits to a translated message, followed by the
 * translated error-code label and the number.
 */
using Dalladex.Encoder.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.Application
{
    public static class Localization
    {
        /// <summary>
        /// The text for a status of OmnikeyiClass5X27.GetCardPacBits (a GetPacBitsErrorCodes value), with the code.
        /// </summary>
        public static string GetPacsBitErrorMessage(int status)
        {
            string message;
            // An int with no named value, or a named value not listed below, falls to default and
            // gives the unknown-error text.
            switch ((GetPacBitsErrorCodes)status)
            {
                // Every failure in the two authentication exchanges with the reader shares one
                // message.
                case GetPacBitsErrorCodes.ErrorGeneratingNonce:
                case GetPacBitsErrorCodes.ErrorStoringMasterKey:
                case GetPacBitsErrorCodes.ErrorTransmittingAuth1:
                case GetPacBitsErrorCodes.ErrorDecodingAuth1:
                case GetPacBitsErrorCodes.InvalidAuth1ResponseCode:
                case GetPacBitsErrorCodes.ErrorAuth1CheckFailed:
                case GetPacBitsErrorCodes.ErrorTransmittingAuth2:
                case GetPacBitsErrorCodes.ErrorDecodingAuth2:
                case GetPacBitsErrorCodes.InvalidAuth2ResponseCode:
                case GetPacBitsErrorCodes.ErrorUnwrappingAuth2:
                    message = "The secure session with the reader could not be established.";
                    break;
                case GetPacBitsErrorCodes.ErrorConnectionNotEstablished:
                    message = Common.Localization.NoCardPresent;
                    break;
                case GetPacBitsErrorCodes.ErrorRetrievingPacBits:
                case GetPacBitsErrorCodes.ErrorConvertingToArray:
                    message = "The PAC bits could not be read from the card.";
                    break;
                default:
                    message = Common.Localization.UnknownError;
                    break;
            }

            // The English strings serve as keys for Translate; after a CRLF line break the number
            // follows the label with no separator.
            return message.Translate() + "\r\n" + Common.Localization.ErrorCode.Translate() + status;
        }
    }
}
