/*
 * Holds the English texts of card-reader and card error messages, plus two message fragments, as
 * compile-time constants, and returns them all as one list through GetProjectCaptions.
 * GetProjectCaptions is the only member here that reads them. The ApduError texts repeat,
 * character for character, the literals that ApduResponse.ErrorDescription passes to
 * UiLocalizationUtilities.Translate. The last two constants repeat literals from
 * ApduResponse.GetErrorMessage. Nothing ties the constants to those literals except identical
 * text, so an edit on one side must be copied to the other by hand.
 */
using System.Collections.Generic;

namespace Dalladex.Encoder.PCSC
{
    /// <summary>
    /// A static class to support localization through extraction of captions from CS files.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// The ApduError texts follow the same order as the ApduResponse.ApduError enum and the
        /// dictionary in ErrorDescription, from code 1 (MiNotagerr) to code 125 (MiWrongLength).
        /// For example, ErrorDescription(1) looks up the literal that equals this constant. The
        /// constants are internal, so other assemblies see them only as items returned by
        /// GetProjectCaptions.
        /// </summary>
        internal const string ApduErrorMiNoTagErr = "No answer received (no card in the field, or card is mute)";
        internal const string ApduErrorMiCrcErr = "CRC error in card's answer";
        internal const string ApduErrorMiAuthErr = "Card authentication failed";
        internal const string ApduErrorMiParityErr = "Parity error in card's answer";
        internal const string ApduErrorMiCodeErr = "Invalid card response opcode";
        internal const string ApduErrorMiSerNrErr = "Card's serial number is invalid";
        internal const string ApduErrorMiNotAuthErr = "Card operation denied, must be authenticated first";
        internal const string ApduErrorMiBitCountErr = "Wrong number of bits in card's answer";
        internal const string ApduErrorMiByteCountErr = "Wrong number of bytes in card's answer";
        /// <summary>
        /// This text and ApduErrorMiAccessErr differ only in their first words. They belong to
        /// separate codes, 14 and 22, and both must stay distinct.
        /// </summary>
        internal const string ApduErrorMiTransErr = "Card transaction error (NACK received)";
        internal const string ApduErrorMiWriteErr = "Card write error";
        internal const string ApduErrorMiReadErr = "Card read error";
        internal const string ApduErrorMiOvflErr = "RC FIFO overflow";
        internal const string ApduErrorMiFramingErr = "Framing error in card's answer";
        internal const string ApduErrorMiAccessErr = "Card access error (NACK received)";
        internal const string ApduErrorMiUnknownCommand = "RC unknown opcode";
        /// <summary>
        /// Must equal the ErrorDescription literal for MiCollerr letter for letter, spelling
        /// included. Change both together.
        /// </summary>
        internal const string ApduErrorMiCollErr = "A collision between 2 (or more) cards has occured";
        internal const string ApduErrorMiInitErr = "RC hardware failure";
        internal const string ApduErrorMiInterfaceErr = "Wrong status on RC interface";
        internal const string ApduErrorMiAccessTimeout = "Timeout on RC interface";
        internal const string ApduErrorMiNoBitwiseAnticoll = "2 (or more) cards have been found, but at least 1 does not support anticollision";
        internal const string ApduErrorMiCasclevex = "Card serial number longer than specified";
        internal const string ApduErrorMiBaudrateNotSupported = "RC doesn't support this baudrate";
        /// <summary>
        /// This text uses a typographic apostrophe (’) where the other captions use the ASCII one
        /// ('). That matches the ErrorDescription literal for MiWrongParameterValue (code 60).
        /// Ordinal string comparison treats the two characters as different, so retyping it with '
        /// would give a text that no longer equals that literal.
        /// </summary>
        internal const string ApduErrorMiWrongParameterValue = "RC doesn’t support this value";
        /// <summary>
        /// The T=CL group starts here at code 61. The constant names use a different casing from
        /// the enum (TclNoTagErr against TclNotagerr). Only the string value links a constant to
        /// its enum entry, so renaming either one changes nothing, while editing the text does.
        /// </summary>
        internal const string ApduErrorTclNoTagErr = "A card has been found, but isn't T=CL compliant";
        internal const string ApduErrorTclCidNotActive = "The specified CID isn't assigned yet";
        internal const string ApduErrorTclAtslen = "Invalid length for card's ATS";
        internal const string ApduErrorTclAtsError = "Invalid data in card's ATS";
        internal const string ApduErrorTclFatalProtocol = "Card's response doesn't meet T=CL specifications";
        internal const string ApduErrorTclRecBufOverflow = "Card's response is longer than our receive buffer";
        internal const string ApduErrorTclTransmErrNoTag = "Card not responding anymore (maybe it has been removed)";
        internal const string ApduErrorTclBaudrateNotSupportedPicc = "Card doesn't support the specified baudrate";
        /// <summary>
        /// Codes 87 and 88 split the PPS failures into an answer that could not be parsed and a
        /// request the card refused.
        /// </summary>
        internal const string ApduErrorTclPpsFormat = "Card's answer to our PPS request is invalid";
        /// <summary>
        /// Must match the ErrorDescription literal for TclPpsError exactly, wording included.
        /// </summary>
        internal const string ApduErrorTclPpsError = "Card didn't accepted our PPS request";
        /// <summary>
        /// Mi and Tcl entries interleave from here because the order follows the numeric codes 99,
        /// 100 and 108 rather than the prefixes.
        /// </summary>
        internal const string ApduErrorMiBreak = "Command execution has been interrupted by another input";
        internal const string ApduErrorMiNyImplemented = "Unknown or un-implemented command";
        internal const string ApduErrorTclCidActive = "The specified CID is already in use";
        internal const string ApduErrorMiWrongAddr = "Invalid address (sector or block number)";
        internal const string ApduErrorMiRecbufOverflow = "Internal buffer overflow";
        internal const string ApduErrorMiWrongValue = "An invalid value has been specified in command input";
        /// <summary>
        /// Last ApduError text, for code 125. A new enum value added to ErrorDescription needs its
        /// text added here and in GetProjectCaptions to appear in the caption list.
        /// </summary>
        internal const string ApduErrorMiWrongLength = "Length of input command is invalid";

        /// <summary>
        /// The PC/SC texts begin here. Unlike the ApduError group, nothing in this class maps them
        /// to numeric codes, so within it their only role is as entries in the list
        /// GetProjectCaptions returns.
        /// </summary>
        internal const string PcscErrorInternalError = "An internal consistency check failed.";
        internal const string PcscErrorCancelled = "The action was cancelled by an SCardCancel request.";
        internal const string PcscErrorInvalidHandle = "The supplied handle was invalid.";
        internal const string PcscErrorInvalidParameter = "One or more of the supplied parameters could not be properly interpreted.";
        /// <summary>
        /// The constant's name and its text describe different things. Nothing here depends on the
        /// name, so go by the text when matching it elsewhere.
        /// </summary>
        internal const string PcscErrorInvalidTarget = "Registry startup information is missing or invalid.";
        internal const string PcscErrorNoMemory = "Not enough memory available to complete this command.";
        internal const string PcscErrorWaitedTooLong = "An internal consistency timer has expired.";
        internal const string PcscErrorInsufficientBuffer = "The data buffer to receive returned data is too small for the returned data.";
        internal const string PcscErrorUnknownReader = "The specified reader name is not recognized.";
        internal const string PcscErrorTimeout = "The user-specified timeout value has expired.";
        internal const string PcscErrorSharingViolation = "The smart card cannot be accessed because of other connections outstanding.";
        internal const string PcscErrorNoSmartcard = "The operation requires a Smart Card, but no Smart Card is currently in the device.";
        internal const string PcscErrorCantDispose = "The system could not dispose of the media in the requested manner.";
        internal const string PcscErrorProtoMismatch = "The requested protocols are incompatible with the protocol currently in use with the smart card.";
        internal const string PcscErrorNotReady = "The reader or smart card is not ready to accept commands.";
        internal const string PcscErrorInvalidValue = "One or more of the supplied parameters values could not be properly interpreted.";
        internal const string PcscErrorSystemCancelled = "The action was cancelled by the system, presumably to log off or shut down.";
        internal const string PcscErrorCommError = "An internal communications error has been detected.";
        internal const string PcscErrorUnknownError = "An internal error has been detected, but the source is unknown.";
        internal const string PcscErrorInvalidAtr = "An ATR obtained from the registry is not a valid ATR string.";
        internal const string PcscErrorNotTransacted = "An attempt was made to end a non-existent transaction.";
        internal const string PcscErrorReaderUnavailable = "The specified reader is not currently available for use.";
        internal const string PcscErrorShutdown = "The operation has been aborted to allow the server application to exit.";
        internal const string PcscErrorPciTooSmall = "The PCI Receive buffer was too small.";
        internal const string PcscErrorReaderUnsupported = "The reader driver does not meet minimal requirements for support.";
        internal const string PcscErrorDuplicateReader = "The reader driver did not produce a unique reader name.";
        internal const string PcscErrorCardUnsupported = "The smart card does not meet minimal requirements for support.";
        /// <summary>
        /// This text and the next both concern the resource manager but are separate conditions:
        /// not running at all versus having shut down. Keep them as distinct strings.
        /// </summary>
        internal const string PcscErrorNoService = "The Smart card resource manager is not running.";
        internal const string PcscErrorServiceStopped = "The Smart card resource manager has shut down.";
        internal const string PcscErrorUnexpected = "An unexpected card error has occurred.";
        internal const string PcscErrorIccInstallation = "No Primary Provider can be found for the smart card.";
        internal const string PcscErrorIccCreateorder = "The requested order of object creation is not supported.";
        internal const string PcscErrorUnsupportedFeature = "This smart card does not support the requested feature.";
        internal const string PcscErrorDirNotFound = "The identified directory does not exist in the smart card.";
        internal const string PcscErrorFileNotFound = "The identified file does not exist in the smart card.";
        internal const string PcscErrorNoDir = "The supplied path does not represent a smart card directory.";
        internal const string PcscErrorNoFile = "The supplied path does not represent a smart card file.";
        internal const string PcscErrorNoAccess = "Access is denied to this file.";
        internal const string PcscErrorWriteTooMany = "The smartcard does not have enough memory to store the information.";
        internal const string PcscErrorBadSeek = "There was an error trying to set the smart card file object pointer.";
        /// <summary>
        /// InvalidChv and WrongChv carry two different PIN texts. They are not interchangeable,
        /// because any match is made on the exact string.
        /// </summary>
        internal const string PcscErrorInvalidChv = "The supplied PIN is incorrect.";
        internal const string PcscErrorUnknownResMng = "An unrecognized error code was returned from a layered component.";
        internal const string PcscErrorNoSuchCertificate = "The requested certificate does not exist.";
        internal const string PcscErrorCertificateUnavailable = "The requested certificate could not be obtained.";
        internal const string PcscErrorNoReadersAvailable = "Cannot find a smart card reader.";
        internal const string PcscErrorCommDataLost = "A communications error with the smart card has been detected.Retry the operation.";
        internal const string PcscErrorNoKeyContainer = "The requested key container does not exist on the smart card.";
        internal const string PcscErrorServerTooBusy = "The Smart card resource manager is too busy to complete this operation.";
        internal const string PcscErrorUnsupportedCard = "The reader cannot communicate with the card, due to ATR string configuration conflicts.";
        internal const string PcscErrorUnresponsiveCard = "The smart card is not responding to a reset.";
        /// <summary>
        /// These three texts cover a card that lost power, was reset, or was removed. Each is a
        /// separate constant, so merging them would drop captions from the list.
        /// </summary>
        internal const string PcscErrorUnpoweredCard = "Power has been removed from the smart card, so that further communication is not possible.";
        internal const string PcscErrorResetCard = "The smart card has been reset, so any shared state information is invalid.";
        internal const string PcscErrorRemovedCard = "The smart card has been removed, so further communication is not possible.";
        internal const string PcscErrorSecurityViolation = "Access was denied because of a security violation.";
        internal const string PcscErrorWrongChv = "The card cannot be accessed because the wrong PIN was presented.";
        internal const string PcscErrorChvBlocked = "The card cannot be accessed because the maximum number of PIN entry attempts has been reached.";
        internal const string PcscErrorEof = "The end of the smart card file has been reached.";
        internal const string PcscErrorCancelledByUser = "The action was canceled by the user.";
        /// <summary>
        /// Last PC/SC text. The fragments below are not error descriptions but pieces that
        /// GetErrorMessage joins into a message.
        /// </summary>
        internal const string PcscErrorCardNotAuthenticated = "No PIN was presented to the Smart card.";

        /// <summary>
        /// Matches the "Description:" literal that GetErrorMessage translates and places after a
        /// newline, before the error text. For Status1 0x6F and Status2 0x02, the message ends with
        /// this prefix, a space, and the description for code 2.
        /// </summary>
        internal const string DescriptionPrefixCaption = "Description:";
        /// <summary>
        /// Matches the fallback text GetErrorMessage translates whenever Status1 is not 0x6F, so
        /// every non-0x6F status ends with this caption regardless of Status2.
        /// </summary>
        internal const string UnknownErrorCaption = "An unknown error has occurred.";

        /// <summary>
        /// Returns the list of captions in the current project.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // A new List is built on each call, so a caller that casts and changes the result does
            // not affect later calls. Items come out in declaration order: the ApduError texts,
            // then the PC/SC texts, then the two fragments. A constant declared above but left out
            // of this initializer never reaches the caller. The trailing comma after the last item
            // is legal in a C# collection initializer.
            return new List<string>()
            {
                ApduErrorMiNoTagErr,
                ApduErrorMiCrcErr,
                ApduErrorMiAuthErr,
                ApduErrorMiParityErr,
                ApduErrorMiCodeErr,
                ApduErrorMiSerNrErr,
                ApduErrorMiNotAuthErr,
                ApduErrorMiBitCountErr,
                ApduErrorMiByteCountErr,
                ApduErrorMiTransErr,
                ApduErrorMiWriteErr,
                ApduErrorMiReadErr,
                ApduErrorMiOvflErr,
                ApduErrorMiFramingErr,
                ApduErrorMiAccessErr,
                ApduErrorMiUnknownCommand,
                ApduErrorMiCollErr,
                ApduErrorMiInitErr,
                ApduErrorMiInterfaceErr,
                ApduErrorMiAccessTimeout,
                ApduErrorMiNoBitwiseAnticoll,
                ApduErrorMiCasclevex,
                ApduErrorMiBaudrateNotSupported,
                ApduErrorMiWrongParameterValue,
                ApduErrorTclNoTagErr,
                ApduErrorTclCidNotActive,
                ApduErrorTclAtslen,
                ApduErrorTclAtsError,
                ApduErrorTclFatalProtocol,
                ApduErrorTclRecBufOverflow,
                ApduErrorTclTransmErrNoTag,
                ApduErrorTclBaudrateNotSupportedPicc,
                ApduErrorTclPpsFormat,
                ApduErrorTclPpsError,
                ApduErrorMiBreak,
                ApduErrorMiNyImplemented,
                ApduErrorTclCidActive,
                ApduErrorMiWrongAddr,
                ApduErrorMiRecbufOverflow,
                ApduErrorMiWrongValue,
                ApduErrorMiWrongLength,
                PcscErrorInternalError,
                PcscErrorCancelled,
                PcscErrorInvalidHandle,
                PcscErrorInvalidParameter,
                PcscErrorInvalidTarget,
                PcscErrorNoMemory,
                PcscErrorWaitedTooLong,
                PcscErrorInsufficientBuffer,
                PcscErrorUnknownReader,
                PcscErrorTimeout,
                PcscErrorSharingViolation,
                PcscErrorNoSmartcard,
                PcscErrorCantDispose,
                PcscErrorProtoMismatch,
                PcscErrorNotReady,
                PcscErrorInvalidValue,
                PcscErrorSystemCancelled,
                PcscErrorCommError,
                PcscErrorUnknownError,
                PcscErrorInvalidAtr,
                PcscErrorNotTransacted,
                PcscErrorReaderUnavailable,
                PcscErrorShutdown,
                PcscErrorPciTooSmall,
                PcscErrorReaderUnsupported,
                PcscErrorDuplicateReader,
                PcscErrorCardUnsupported,
                PcscErrorNoService,
                PcscErrorServiceStopped,
                PcscErrorUnexpected,
                PcscErrorIccInstallation,
                PcscErrorIccCreateorder,
                PcscErrorUnsupportedFeature,
                PcscErrorDirNotFound,
                PcscErrorFileNotFound,
                PcscErrorNoDir,
                PcscErrorNoFile,
                PcscErrorNoAccess,
                PcscErrorWriteTooMany,
                PcscErrorBadSeek,
                PcscErrorInvalidChv,
                PcscErrorUnknownResMng,
                PcscErrorNoSuchCertificate,
                PcscErrorCertificateUnavailable,
                PcscErrorNoReadersAvailable,
                PcscErrorCommDataLost,
                PcscErrorNoKeyContainer,
                PcscErrorServerTooBusy,
                PcscErrorUnsupportedCard,
                PcscErrorUnresponsiveCard,
                PcscErrorUnpoweredCard,
                PcscErrorResetCard,
                PcscErrorRemovedCard,
                PcscErrorSecurityViolation,
                PcscErrorWrongChv,
                PcscErrorChvBlocked,
                PcscErrorEof,
                PcscErrorCancelledByUser,
                PcscErrorCardNotAuthenticated,
                DescriptionPrefixCaption,
                UnknownErrorCaption,
            };
        }
    }
}
