using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.PCSC
{
    /// <summary>
    /// Interface class to the WINSCARD.DLL interface
    /// </summary>
    public class Pcsc
    {
       /// <summary>
        /// PcscScope - the Resource Manager's context scope
        /// </summary>
        public enum PcscScope : uint
        {
            /// <summary>
            /// The context is a user context, and any
            /// database operations are performed within the
            /// domain of the user.
            /// </summary>
            User = 0x0000,

            /// <summary>
            /// The context is that of the current terminal,
            /// and any database operations are
            /// performed within the domain of that terminal.
            /// (Calling application must have appropriate access permissions.)
            /// </summary>
            Terminal = 0x0001,

            /// <summary>
            /// The context is the system context,
            /// and any database operations are
            /// performed within the domain of the system.
            /// (Calling application must have appropriate access permissions.)
            /// </summary>
            System = 0x0002
        }

        /// <summary>
        /// ReaderState - the reader state returned by GetStatusChange.
        /// the members are flags: e.g. Unknown | Changed
        /// </summary>
        public enum ReaderState : uint
        {
            /// <summary>
            /// The calling application does not know the current state of the reader
            /// and wants it to be returned.
            /// </summary>
            Unaware = 0x0000,

            /// <summary>
            /// The calling application is not interested in this reader,
            /// and it should not be considered during monitoring operations.
            /// </summary>
            Ignore = 0x0001,

            /// <summary>
            /// There is difference between the current state, which the calling application
            /// knows, and the last state known to the Smard card resource manager.
            /// </summary>
            Changed = 0x0002,

            /// <summary>
            /// The Smard card resource manager can not determine the state of the reader.
            /// ChangeState is a request of last resort, when the application can not
            /// determine reader state by any means available.
            /// </summary>
            Unknown = 0x0004,

            /// <summary>
            /// The reader is unavailable for communication.
            /// The Smard card resource manager can not determine reason.
            /// </summary>
            Unavailable = 0x0008,

            /// <summary>
            /// Reader is available no card inside.
            /// </summary>
            Empty = 0x0010,

            /// <summary>
            /// Reader has smart card inside.
            /// </summary>
            Present = 0x0020,

            /// <summary>
            /// ATR on smart card match some entries in the reader list.
            /// </summary>
            Atrmatch = 0x0040,

            /// <summary>
            /// the smart card is allocated for exclusive use by another application.
            /// </summary>
            Exclusive = 0x0080,

            /// <summary>
            /// The is some one connected to the smart card, or it is in use by another
            /// application with reset privilidges.
            /// </summary>
            Inuse = 0x0100,

            /// <summary>
            /// There are smart card inside, but it did not answer the reset.
            /// </summary>
            Mute = 0x0200,

            /// <summary>
            /// the smart card is not powered and could not be powered up.
            /// </summary>
            Unpowered = 0x0400
        }

        /// <summary>
        /// Structure containing the PCSC result of a 'GetStatusChange' operation for each of the readers
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct CardReaderState
        {
            /// <summary>
            /// name of reader
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public String ReaderName;

            /// <summary>
            /// data for this reader
            /// </summary>
            public IntPtr UserData;

            /// <summary>
            /// the current state
            /// </summary>
            public UInt32 CurrentState;            // current state of reader at time of call

            /// <summary>
            /// the state as returned by the 'GetStatusChange' operation
            /// </summary>
            public UInt32 EventState;              // state of reader after state change

            /// <summary>
            /// length of answer to reset, zero if none
            /// </summary>
            public UInt32 AtrLength;               // Number of bytes in the returned ATR.

            /// <summary>
            /// the answer to reset, only meaningful if ATRLength > 0
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
            public byte[] Atr;                     // Atr of the card
        }

        /// <summary>
        /// Structure containing the unique identifier for the provider
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PcscGuid
        {
            /// <summary>
            /// first part of the unique identifier
            /// </summary>
            public uint data1;

            /// <summary>
            /// second part of the unique identifier
            /// </summary>
            public ushort data2;

            /// <summary>
            /// third part of the unique identifier
            /// </summary>
            public ushort data3;

            /// <summary>
            /// collection of bytes that make up the unique identifier
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] data4;
        }

        /// <summary>
        /// Structure of an IO request to transmit a command
        /// </summary>
        public struct CardIoRequest
        {
            /// <summary>
            /// current protocol
            /// </summary>
            public uint Protocol;       // Protocol identifier

            /// <summary>
            /// length of buffer
            /// </summary>
            public uint ProtocolLength; // Protocol Control Inf Length

            /// <summary>
            /// simple constructor
            /// </summary>
            /// <param name="protocol">current protocol</param>
            /// <param name="length">length of buffer</param>
            public CardIoRequest(uint protocol, uint length)
            {
                // Both fields are 32-bit, so the header is 8 bytes. That is the length callers
                // pass for a plain request with no extra protocol data.
                Protocol = protocol;
                ProtocolLength = length;
            }
        }

        /// <summary>
        /// ShareMode - whether the reader must be shared or is exclusively assigned to, this client
        /// </summary>
        public enum CardShareMode : uint
        {
            /// <summary>
            /// This application is not willing to share this card with other applications.
            /// </summary>
            Exclusive = 0x0001,

            /// <summary>
            /// This application is willing to share this card with other applications.
            /// </summary>
            Shared = 0x0002,

            /// <summary>
            /// Direct control of the reader, even without a card.
            /// </summary>
            Direct = 0x0003
        }

        /// <summary>
        /// CardState - the state of a card
        /// </summary>
        public enum CardState : uint
        {
            /// <summary>
            /// the current state is unknown
            /// </summary>
            Unknown = 0x0000,

            /// <summary>
            /// there is no card in the reader
            /// </summary>
            Absent = 0x0001,

            /// <summary>
            /// there is a card in the reader, but it is not moved into position for use
            /// </summary>
            Present = 0x0002,

            /// <summary>
            ///  card is in position for use, but there is no power to the card
            /// </summary>
            Swallowed = 0x0003,

            /// <summary>
            /// card is powered, but the reader driver is unaware of its mode
            /// </summary>
            Powered = 0x0004,

            /// <summary>
            /// an initial set of card parameters have been establised, but not yet set into use
            /// </summary>
            Negotiable = 0x0005,

            /// <summary>
            /// the card has been reset and specific communication protocols have been
            /// established.
            /// </summary>
            Specific = 0x0006
        }

        /// <summary>
        /// PCSC Error codes
        /// </summary>
        public enum PcscError : uint
        {
            /// <summary>
            /// Codes 0x80100001 to 0x80100031 are consecutive. The values then jump to 0x80100065
            /// for the card-state group starting at UnsupportedCard, so a new member must keep its
            /// exact native value rather than follow on from the line above.
            /// </summary>
            InternalError = (uint)0x80100001,
            Cancelled = (uint)0x80100002,
            InvalidHandle = (uint)0x80100003,
            InvalidParameter = (uint)0x80100004,
            InvalidTarget = (uint)0x80100005,
            NoMemory = (uint)0x80100006,
            WaitedTooLong = (uint)0x80100007,
            InsufficientBuffer = (uint)0x80100008,
            UnknownReader = (uint)0x80100009,
            Timeout = (uint)0x8010000A,
            SharingViolation = (uint)0x8010000B,
            NoSmartcard = (uint)0x8010000C,
            UnknownCard = (uint)0x8010000D,
            CantDispose = (uint)0x8010000E,
            ProtoMismatch = (uint)0x8010000F,
            NotReady = (uint)0x80100010,
            InvalidValue = (uint)0x80100011,
            SystemCancelled = (uint)0x80100012,
            CommError = (uint)0x80100013,
            UnknownError = (uint)0x80100014,
            InvalidAtr = (uint)0x80100015,
            NotTransacted = (uint)0x80100016,
            ReaderUnavailable = (uint)0x80100017,
            Shutdown = (uint)0x80100018,
            PciTooSmall = (uint)0x80100019,
            ReaderUnsupported = (uint)0x8010001A,
            DuplicateReader = (uint)0x8010001B,
            CardUnsupported = (uint)0x8010001C,
            NoService = (uint)0x8010001D,
            ServiceStopped = (uint)0x8010001E,
            Unexpected = (uint)0x8010001F,
            IccInstallation = (uint)0x80100020,
            IccCreateorder = (uint)0x80100021,
            UnsupportedFeature = (uint)0x80100022,
            DirNotFound = (uint)0x80100023,
            FileNotFound = (uint)0x80100024,
            NoDir = (uint)0x80100025,
            NoFile = (uint)0x80100026,
            NoAccess = (uint)0x80100027,
            WriteTooMany = (uint)0x80100028,
            BadSeek = (uint)0x80100029,
            InvalidChv = (uint)0x8010002A,
            UnknownResMng = (uint)0x8010002B,
            NoSuchCertificate = (uint)0x8010002C,
            CertificateUnavailable = (uint)0x8010002D,
            NoReadersAvailable = (uint)0x8010002E,
            CommDataLost = (uint)0x8010002F,
            NoKeyContainer = (uint)0x80100030,
            ServerTooBusy = (uint)0x80100031,
            /// <summary>
            /// This group starts at 0x80100065. Values 0x80100032 to 0x80100064 are not listed
            /// here, and ErrorDescription returns null for them.
            /// </summary>
            UnsupportedCard = (uint)0x80100065,
            UnresponsiveCard = (uint)0x80100066,
            UnpoweredCard = (uint)0x80100067,
            ResetCard = (uint)0x80100068,
            RemovedCard = (uint)0x80100069,
            SecurityViolation = (uint)0x8010006A,
            WrongChv = (uint)0x8010006B,
            ChvBlocked = (uint)0x8010006C,
            Eof = (uint)0x8010006D,
            CancelledByUser = (uint)0x8010006E,
            CardNotAuthenticated = (uint)0x8010006F
        }

        /// <summary>
        /// PCSC Card Attributes
        /// </summary>
        public enum CardAttributes : uint
        {
            /// <summary>
            /// Each attribute id packs its class into the upper 16 bits and a tag into the lower
            /// 16. Here VendorInfo (1) gives 0x00010000 | 0x0100 = 0x00010100. Members without a
            /// value count up from the previous one, so VendorIfdType is 0x00010101 and
            /// VendorIfdSerialNo is 0x00010103.
            /// </summary>
            VendorName = ((uint)CardClassOfAttributes.VendorInfo << 16) | 0x0100,
            VendorIfdType,
            VendorIfdVersion,
            VendorIfdSerialNo,

            ChannelID = ((uint)CardClassOfAttributes.Communications << 16) | 0x0110,

            AsyncProtocolTypes = ((uint)CardClassOfAttributes.Protocol << 16) | 0x0120,
            DefaultClk,
            MaxClk,
            DefaultDataRate,
            MaxDataRate,
            MaxIfsd,
            SyncProtocolTypes,

            PowerMgmtSupport = ((uint)CardClassOfAttributes.PowerMgmt << 16) | 0x0131,

            UserToCardAuthDevice = ((uint)CardClassOfAttributes.Security << 16) | 0x0140,
            UserAuthInputDevice = ((uint)CardClassOfAttributes.Security << 16) | 0x0142,

            Characteristics = ((uint)CardClassOfAttributes.Mechanical << 16) | 0x0150,

            /// <summary>
            /// The implicit members after this one count up from 0x00080201, so CurrentClk is
            /// 0x00080202 and ExtendedBwt is 0x0008020C. Reordering these members changes the ids
            /// sent to the driver.
            /// </summary>
            CurrentProtocolType = ((uint)CardClassOfAttributes.IfdProtocol << 16) | 0x0201,
            CurrentClk,
            CurrentF,
            CurrentD,
            CurrentN,
            CurrentW,
            CurrentIfsc,
            CurrentIfsd,
            CurrentBwt,
            CurrentCwt,
            CurrentEbcEncoding,
            ExtendedBwt,

            /// <summary>
            /// IccPresence is 0x00090300, and AtrString, three members later, is 0x00090303.
            /// </summary>
            IccPresence = ((uint)CardClassOfAttributes.IccState << 16) | 0x0300,
            IccInterfaceStatus,
            CurrentIoState,
            AtrString,
            IccTypePerAtr,

            /// <summary>
            /// These vendor-defined ids are all explicit because their tags are not consecutive.
            /// EscReset is 0x0007A000.
            /// </summary>
            EscReset = ((uint)CardClassOfAttributes.VendorDefined << 16) | 0xA000,
            EscCancel = ((uint)CardClassOfAttributes.VendorDefined << 16) | 0xA003,
            EscAuthrequest = ((uint)CardClassOfAttributes.VendorDefined << 16) | 0xA005,
            Maxinput = ((uint)CardClassOfAttributes.VendorDefined << 16) | 0xA007,

            /// <summary>
            /// System is 0x7FFF, so this is 0x7FFF0000 | 0x0001 = 0x7FFF0001. The implicit members
            /// that follow run from 0x7FFF0002 (DeviceInUse) to 0x7FFF0006 (DeviceSystemNameW).
            /// </summary>
            DeviceUnit = ((uint)CardClassOfAttributes.System << 16) | 0x0001,
            DeviceInUse,
            DeviceFriendlyNameA,
            DeviceSystemNameA,
            DeviceFriendlyNameW,
            DeviceSystemNameW,
            /// <summary>
            /// The explicit 0x7FFF0007 directly follows DeviceSystemNameW (0x7FFF0006). Inserting a
            /// member above this line shifts the implicit ones but not this one.
            /// </summary>
            SupressT1IfsRequest = ((uint)CardClassOfAttributes.System << 16) | 0x0007,

            /// <summary>
            /// These are aliases that resolve to the ANSI variants, 0x7FFF0003 and 0x7FFF0004, not
            /// new ids. Passing them to SCardGetAttrib returns single-byte text.
            /// </summary>
            DeviceFriendlyName = DeviceFriendlyNameA,
            DeviceSystemName = DeviceSystemNameA
        }

        /// <summary>
        /// PCSC Card Class of attributes
        /// </summary>
        public enum CardClassOfAttributes : uint
        {
            /// <summary>
            /// These class numbers are shifted left by 16 to form the attribute ids above. They
            /// must stay below 0x10000 to fit.
            /// </summary>
            VendorInfo = 1,
            Communications = 2,
            Protocol = 3,
            PowerMgmt = 4,
            Security = 5,
            Mechanical = 6,
            VendorDefined = 7,
            IfdProtocol = 8,
            IccState = 9,
            /// <summary>
            /// 0x7FFF &lt;&lt; 16 = 0x7FFF0000, which still fits in a uint.
            /// </summary>
            System = 0x7FFF
        }

        /// <summary>
        /// CardDisposition - the action to take on the card when disconnecting.
        /// </summary>
        public enum CardDisposition : uint
        {
            /// <summary>
            /// The CardDisposition values are passed as the uint disposition to SCardDisconnect,
            /// SCardEndTransaction and SCardReconnect.
            /// </summary>
            LeaveCard = 0x0000,

            /// <summary>
            /// Resetting the card invalidates the shared state of other connections to it. They
            /// then see the ResetCard error (0x80100068).
            /// </summary>
            ResetCard = 0x0001,

            /// <summary>
            /// After power is removed, other connections receive UnpoweredCard (0x80100067).
            /// </summary>
            UnpowerCard = 0x0002,

            // Eject the card.
            EjectCard = 0x0003

        }

        /// <summary>
        /// CardProtocol - the protocol used for the current connection
        /// </summary>
        public enum CardProtocol : uint
        {
            /// <summary>
            /// no protocol set yet during card connection negotiation
            /// </summary>
            Undefined = 0x00,

            /// <summary>
            /// The protocol values are bit flags, so T0 and T1 can be combined as preferred
            /// protocols in SCardConnectW and SCardReconnect.
            /// </summary>
            T0 = 0x0001,

            T1 = 0x0002,

            /// <summary>
            /// Tx is T0 | T1 (1 | 2 = 3) and lets the service choose either protocol.
            /// </summary>
            Tx = 0x0003,

            /// <summary>
            /// Raw sits in a separate bit (0x00010000), so it does not overlap T0 or T1.
            /// </summary>
            Raw = 0x00010000,

            /// <summary>
            /// The top bit (0x80000000) cannot be combined with the T0, T1 or Raw bits without
            /// changing the value's meaning.
            /// </summary>
            Default = 0x80000000
        }

        /// <summary>
        /// ProviderId - the possible provider ids
        /// </summary>
        public enum ProviderId : uint
        {
            /// <summary>
            /// These are passed as cardProviderId to SCardGetCardTypeProviderNameW.
            /// </summary>
            Primary = 0x00000001,

            Csp = 0x00000002,

            /// <summary>
            /// CardModule sets the high bit, unlike the two other provider ids.
            /// </summary>
            CardModule = 0x80000001
        }

        /// <summary>
        /// Control codes for the SCardControl call
        /// </summary>
        public enum CardControlCodes : uint
        {
            /// <summary>
            /// The method and access constants repeat small values (several are 0 or 1), so two
            /// members can compare equal. They exist only as building blocks for the codes below.
            /// </summary>
            MethodBuffered = 0x00000000,
            MethodInDirect = 0x00000001,
            MethodOutDirect = 0x00000002,
            MethodNeither = 0x00000003,
            FileAnyAccess = 0x00000000,
            FileReadAccess = 0x00000001,
            FileWriteAccess = 0x00000002,
            /// <summary>
            /// FileDeviceSmartcard is the device type placed in the upper 16 bits of every composed
            /// code below.
            /// </summary>
            FileDeviceSmartcard = 0x00000031,
            /// <summary>
            /// A control code is device &lt;&lt; 16 | access &lt;&lt; 14 | function &lt;&lt; 2 |
            /// method. For PscrCommand this is 0x00310000 | 0 | 0x2000 | 0 = 0x00312000. Each
            /// following function number adds 4, so GetVersions is 0x00312004.
            /// </summary>
            PscrCommand = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0800 << 2 | MethodBuffered),
            GetVersions = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0801 << 2 | MethodBuffered),
            SetTimeout = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0802 << 2 | MethodBuffered),
            ResetInterface = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0803 << 2 | MethodBuffered),
            GetConfiguration = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0804 << 2 | MethodBuffered),
            ScmPinpad = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0805 << 2 | MethodBuffered),
            ScmSetP = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0811 << 2 | MethodBuffered),
            ScmGetP = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0812 << 2 | MethodBuffered),
            /// <summary>
            /// Function 0x0820 gives 0x00312000 + (0x20 &lt;&lt; 2) = 0x00312080.
            /// </summary>
            GetDeviceName = (FileDeviceSmartcard << 16 | FileAnyAccess << 14 | 0x0820 << 2 | MethodBuffered)
        }

        /// <summary>
        /// Translation of PCSC errors to error description text
        /// No description is given for UnknownCard
        /// </summary>
        /// <param name="error">error codes are defined in PcscError</param>
        /// <returns>the description if the error code is known; else a null string</returns>
        public static string ErrorDescription(uint error)
        {
            // returnValue is only read when TryGetValue finds the code.
            string returnValue;
            // The dictionary is rebuilt on every call, and every text is passed to Translate each
            // time, so the current UI language is always used. UnknownCard (0x8010000D) has no
            // entry, and neither does any code outside the list, so those return null.
            if (new Dictionary<uint, string>
            {
                { 0x80100001, UiLocalizationUtilities.Translate("An internal consistency check failed.") },
                { 0x80100002, UiLocalizationUtilities.Translate("The action was cancelled by an SCardCancel request.") },
                { 0x80100003, UiLocalizationUtilities.Translate("The supplied handle was invalid.") },
                { 0x80100004, UiLocalizationUtilities.Translate("One or more of the supplied parameters could not be properly interpreted.") },
                { 0x80100005, UiLocalizationUtilities.Translate("Registry startup information is missing or invalid.") },
                { 0x80100006, UiLocalizationUtilities.Translate("Not enough memory available to complete this command.") },
                { 0x80100007, UiLocalizationUtilities.Translate("An internal consistency timer has expired.") },
                { 0x80100008, UiLocalizationUtilities.Translate("The data buffer to receive returned data is too small for the returned data.") },
                { 0x80100009, UiLocalizationUtilities.Translate("The specified reader name is not recognized.") },
                { 0x8010000A, UiLocalizationUtilities.Translate("The user-specified timeout value has expired.") },
                { 0x8010000B, UiLocalizationUtilities.Translate("The smart card cannot be accessed because of other connections outstanding.") },
                { 0x8010000C, UiLocalizationUtilities.Translate("The operation requires a Smart Card, but no Smart Card is currently in the device.") },
                { 0x8010000E, UiLocalizationUtilities.Translate("The system could not dispose of the media in the requested manner.") },
                { 0x8010000F, UiLocalizationUtilities.Translate("The requested protocols are incompatible with the protocol currently in use with the smart card.") },
                { 0x80100010, UiLocalizationUtilities.Translate("The reader or smart card is not ready to accept commands.") },
                { 0x80100011, UiLocalizationUtilities.Translate("One or more of the supplied parameters values could not be properly interpreted.") },
                { 0x80100012, UiLocalizationUtilities.Translate("The action was cancelled by the system, presumably to log off or shut down.") },
                { 0x80100013, UiLocalizationUtilities.Translate("An internal communications error has been detected.") },
                { 0x80100014, UiLocalizationUtilities.Translate("An internal error has been detected, but the source is unknown.") },
                { 0x80100015, UiLocalizationUtilities.Translate("An ATR obtained from the registry is not a valid ATR string.") },
                { 0x80100016, UiLocalizationUtilities.Translate("An attempt was made to end a non-existent transaction.") },
                { 0x80100017, UiLocalizationUtilities.Translate("The specified reader is not currently available for use.") },
                { 0x80100018, UiLocalizationUtilities.Translate("The operation has been aborted to allow the server application to exit.") },
                { 0x80100019, UiLocalizationUtilities.Translate("The PCI Receive buffer was too small.") },
                { 0x8010001A, UiLocalizationUtilities.Translate("The reader driver does not meet minimal requirements for support.") },
                { 0x8010001B, UiLocalizationUtilities.Translate("The reader driver did not produce a unique reader name.") },
                { 0x8010001C, UiLocalizationUtilities.Translate("The smart card does not meet minimal requirements for support.") },
                { 0x8010001D, UiLocalizationUtilities.Translate("The Smart card resource manager is not running.") },
                { 0x8010001E, UiLocalizationUtilities.Translate("The Smart card resource manager has shut down.") },
                { 0x8010001F, UiLocalizationUtilities.Translate("An unexpected card error has occurred.") },
                { 0x80100020, UiLocalizationUtilities.Translate("No Primary Provider can be found for the smart card.") },
                { 0x80100021, UiLocalizationUtilities.Translate("The requested order of object creation is not supported.") },
                { 0x80100022, UiLocalizationUtilities.Translate("This smart card does not support the requested feature.") },
                { 0x80100023, UiLocalizationUtilities.Translate("The identified directory does not exist in the smart card.") },
                { 0x80100024, UiLocalizationUtilities.Translate("The identified file does not exist in the smart card.") },
                { 0x80100025, UiLocalizationUtilities.Translate("The supplied path does not represent a smart card directory.") },
                { 0x80100026, UiLocalizationUtilities.Translate("The supplied path does not represent a smart card file.") },
                { 0x80100027, UiLocalizationUtilities.Translate("Access is denied to this file.") },
                { 0x80100028, UiLocalizationUtilities.Translate("The smartcard does not have enough memory to store the information.") },
                { 0x80100029, UiLocalizationUtilities.Translate("There was an error trying to set the smart card file object pointer.") },
                { 0x8010002A, UiLocalizationUtilities.Translate("The supplied PIN is incorrect.") },
                { 0x8010002B, UiLocalizationUtilities.Translate("An unrecognized error code was returned from a layered component.") },
                { 0x8010002C, UiLocalizationUtilities.Translate("The requested certificate does not exist.") },
                { 0x8010002D, UiLocalizationUtilities.Translate("The requested certificate could not be obtained.") },
                { 0x8010002E, UiLocalizationUtilities.Translate("Cannot find a smart card reader.") },
                { 0x8010002F, UiLocalizationUtilities.Translate("A communications error with the smart card has been detected.Retry the operation.") },
                { 0x80100030, UiLocalizationUtilities.Translate("The requested key container does not exist on the smart card.") },
                { 0x80100031, UiLocalizationUtilities.Translate("The Smart card resource manager is too busy to complete this operation.") },
                { 0x80100065, UiLocalizationUtilities.Translate("The reader cannot communicate with the card, due to ATR string configuration conflicts.") },
                { 0x80100066, UiLocalizationUtilities.Translate("The smart card is not responding to a reset.") },
                { 0x80100067, UiLocalizationUtilities.Translate("Power has been removed from the smart card, so that further communication is not possible.") },
                { 0x80100068, UiLocalizationUtilities.Translate("The smart card has been reset, so any shared state information is invalid.") },
                { 0x80100069, UiLocalizationUtilities.Translate("The smart card has been removed, so further communication is not possible.") },
                { 0x8010006A, UiLocalizationUtilities.Translate("Access was denied because of a security violation.") },
                { 0x8010006B, UiLocalizationUtilities.Translate("The card cannot be accessed because the wrong PIN was presented.") },
                { 0x8010006C, UiLocalizationUtilities.Translate("The card cannot be accessed because the maximum number of PIN entry attempts has been reached.") },
                { 0x8010006D, UiLocalizationUtilities.Translate("The end of the smart card file has been reached.") },
                { 0x8010006E, UiLocalizationUtilities.Translate("The action was canceled by the user.") },
                { 0x8010006F, UiLocalizationUtilities.Translate("No PIN was presented to the Smart card.") }
            }.TryGetValue(error, out returnValue))
                return returnValue;
            else
                return null;
        }

        /// <summary>
        /// Translation of PCSC errors to a general error message
        /// </summary>
        /// <param name="error">error codes are defined in PcscError</param>
        /// <returns>the error message</returns>
        public static string ErrorMessage(uint error)
        {
            // Frame 1 is the direct caller, so the message names the method that called
            // ErrorMessage. Calling it through a helper would name the helper instead. When
            // ErrorDescription returns null, the concatenation leaves the text after
            // "Description:" empty.
            StackFrame sf = new StackFrame(1);
            return sf.GetMethod().Name + " Error: 0x" + error.ToString("X") + Environment.NewLine + UiLocalizationUtilities.Translate("Description:") + " " + ErrorDescription(error);
        }

        // winscard.dll imports

        // Context Manager

        [DllImport("winscard.dll")]
        public static extern uint SCardEstablishContext(uint pcscScope, IntPtr reserved1, IntPtr reserved2, IntPtr hPcscContext);

        /// <summary>
        /// Release every context obtained from SCardEstablishContext. Handles created from it
        /// cannot be used after release.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardReleaseContext(IntPtr hPcscContext);

        /// <summary>
        /// A nonzero result means the context handle can no longer be used.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardIsValidContext(IntPtr hPcscContext);

        /// <summary>
        /// The reader list is a multi-string: names separated by nulls and ended by an extra null.
        /// The size is written back through the out parameter.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardListReaders(IntPtr hPcscContext, [MarshalAs(UnmanagedType.LPTStr)] string readerGroups, IntPtr pReaderListMemBlock, out nuint readerListMemBlockSize);

        /// <summary>
        /// CharSet.Unicode matches the W entry point, so strings are marshalled as UTF-16.
        /// </summary>
        [DllImport("winscard.dll", CharSet = CharSet.Unicode)]
        public static extern uint SCardListCardsW(IntPtr hPcscContext, byte[] atr, PcscGuid[] interfaces, uint interfaceCount, [In, Out, MarshalAs(UnmanagedType.LPWStr)] ref string cards, out uint cardsLength);

        /// <summary>
        /// Only memory that the service allocated itself is freed here, together with the context
        /// it was allocated under.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardFreeMemory(IntPtr hPcscContext, IntPtr pMem);

        /// <summary>
        /// CharSet.Auto must match the CharSet of CardReaderState. That keeps the reader-name
        /// pointer in each element the same width as the entry point being bound. The array is both
        /// read and written, so CurrentState is passed in and EventState comes back in each
        /// element.
        /// </summary>
        [DllImport("winscard.dll", CharSet = CharSet.Auto)]
        public static extern uint SCardGetStatusChange(IntPtr hPcscContext, uint timeout, [In, Out] CardReaderState[] readerStates, uint numOfReaders);

        /// <summary>
        /// This ends a pending SCardGetStatusChange on the same context, which then returns
        /// Cancelled (0x80100002).
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardCancel(IntPtr hPcscContext);

        // ISO function calls

        /// <summary>
        /// CharSet.Auto binds SCardConnectW with UTF-16 text on Windows, and pcsc-lite's SCardConnect
        /// (there are no W entry points) with UTF-8 text under Mono on Linux.
        /// </summary>
        [DllImport("winscard.dll", EntryPoint = "SCardConnect", CharSet = CharSet.Auto)]
        public static extern uint SCardConnectW(IntPtr hPcscContext, [In, MarshalAs(UnmanagedType.LPTStr)] string readerName, uint cardShareMode, uint cardPreferredProtocols, IntPtr pCardContextMemBlock, IntPtr pCardProtocolMemBlock);

        /// <summary>
        /// cardInitialization takes a CardDisposition value.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardReconnect(IntPtr hCardContext, uint cardShareMode, uint cardPreferredProtocols, uint cardInitialization, IntPtr pCardProtocolMemBlock);

        /// <summary>
        /// After disconnect the card handle cannot be used again.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardDisconnect(IntPtr hCardContext, uint cardDisposition);

        /// <summary>
        /// SizeParamIndex 6 points at atrLength, so the ATR array length is taken from that
        /// parameter.
        /// </summary>
        [DllImport("winscard.dll", CharSet = CharSet.Unicode)]
        public static extern uint SCardStatusW(IntPtr hCardContext, [In, Out, MarshalAs(UnmanagedType.LPWStr)] string readerName, ref uint readerNameLength, ref uint cardState, ref uint cardProtocol, [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] byte[] atr, ref uint atrLength);

        /// <summary>
        /// Each successful begin must be paired with SCardEndTransaction on the same handle. Until
        /// then, other connections are kept from the card.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardBeginTransaction(IntPtr hCardContext);

        /// <summary>
        /// cardDisposition takes a CardDisposition value and is applied when the transaction ends.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardEndTransaction(IntPtr hCardContext, uint cardDisposition);

        /// <summary>
        /// providerLength is read on input and updated on output.
        /// </summary>
        [DllImport("winscard.dll", CharSet = CharSet.Unicode)]
        public static extern uint SCardGetCardTypeProviderNameW(IntPtr hPcscContext, string cardName, uint cardProviderId, [In, Out, MarshalAs(UnmanagedType.LPWStr)] ref string provider, ref uint providerLength);

        /// <summary>
        /// sendLength (index 3) sizes the send buffer. recvLength is passed in as the receive buffer
        /// size and comes back as the number of bytes received; it is a DWORD, pointer-sized in
        /// pcsc-lite on 64-bit Linux, so it is passed as nuint.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardTransmit(IntPtr hCardContext, [In] ref CardIoRequest pSendIoRequest, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] sendBuffer, uint sendLength, IntPtr pRecvProtocol, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] recvBuffer, ref nuint recvLength);

        /// <summary>
        /// atrLength (a DWORD, as in SCardTransmit) gives the buffer size going in and the attribute
        /// length coming out.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardGetAttrib(IntPtr hCardContext, uint atrID, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] atr, ref nuint atrLength);

        /// <summary>
        /// controlCode takes a CardControlCodes value. recvLength is the buffer capacity, and
        /// recvdLength comes back with the number of bytes written.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern uint SCardControl(IntPtr hCardContext, uint controlCode, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] sendBuffer, uint sendLength, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] byte[] recvBuffer, uint recvLength, ref uint recvdLength);

        /// <summary>
        /// This entry point is bound from scardsyn.dll rather than winscard.dll, so that library
        /// must be loadable when the method is first called.
        /// </summary>
        [DllImport("scardsyn.dll")]
        public static extern uint SCardCLICCTransmit(IntPtr hCardContext, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] sendBuffer, uint sendLength, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] recvBuffer, ref uint recvLength);
    }
}
