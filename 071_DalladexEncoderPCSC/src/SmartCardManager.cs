/*
 * Wraps PC/SC calls to list readers, open a context and card connection, send APDUs and read card
 * attributes, and adds an encrypted iClass exchange on top for the OmniKey synchronous method. The
 * context and card handles live in fields that Connect fills and that Disconnect, ReleaseContext
 * and CloseConnection reset to zero. Every PC/SC return code is stored in _pcscError, and most
 * methods throw when it is nonzero. The secure path needs InitializeIclassSession first: it
 * derives a 16-byte session key and sends the first encrypted datagram. The decrypted reply to
 * that datagram seeds the reader header that GenerateSicDatagram uses for
 * AuthenticateIclassSession and for each SecureTransmit, and every later reply replaces it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.PCSC
{
    public class SmartCardManager
    {
        /// <summary>
        /// Length in bytes of the session key built in InitializeIclassAsyncApiSession and used as
        /// the 3DES key for later datagrams and replies.
        /// </summary>
        private const int SessionKeyLength = 16;
        /// <summary>
        /// Encrypted reply bytes expected from the reader before the status bytes; callers add
        /// ApduResponse.StatusLength to get the full receive buffer size.
        /// </summary>
        private const int IclassRecieveBufferLength = 16;

        /// <summary>
        /// Eight zero bytes used as the initialization vector by every DES and 3DES call in this
        /// class; it is shared, so it must never be written to.
        /// </summary>
        private readonly static byte[] ZeroArray = new byte[8];

        /// <summary>
        /// One shared generator supplies the random host headers, the initial reader header and the
        /// random data for the session key.
        /// </summary>
        private readonly static RandomNumberGenerator Rng = RandomNumberGenerator.Create();

        public delegate void CardInsertedEventHandler();

        public event CardInsertedEventHandler CardInsertedEventHandlers;

        public delegate void CardRemovedEventHandler();

        public event CardRemovedEventHandler CardRemovedEventHandlers;

        /// <summary>
        /// PC/SC context handle; zero means no context is open, which ReleaseContext and
        /// GetStatusChange check before doing anything.
        /// </summary>
        private nint _hPcscContext = default;
        /// <summary>
        /// Card connection handle set by Connect; zero means not connected, which Disconnect and
        /// both transaction methods check.
        /// </summary>
        private nint _hCardContext = default;
        /// <summary>
        /// Last PC/SC return code, overwritten by each call; zero is success.
        /// </summary>
        private uint _pcscError = 0;
        public nint Context => this._hPcscContext;

        public nint Card => this._hCardContext;

        /// <summary>
        /// Protocol the reader agreed on in Connect, passed to SCardTransmit in the I/O request
        /// header.
        /// </summary>
        private Pcsc.CardProtocol _cardProtocol = Pcsc.CardProtocol.T0;

        /// <summary>
        /// First 8 bytes are _randomData, last 8 come from the DES step in
        /// InitializeIclassAsyncApiSession.
        /// </summary>
        private byte[] _sessionKey;

        /// <summary>
        /// Two random bytes regenerated before each datagram is built.
        /// </summary>
        private byte[] _sicHostDataHeader;

        /// <summary>
        /// Random at session start; afterwards rebuilt from bytes 2 and 3 of the last decrypted
        /// reply.
        /// </summary>
        private byte[] _sicReaderDataHeader;

        /// <summary>
        /// Eight random bytes fixed for the session; they form the first half of the session key
        /// and the DES key in GenerateSicDatagram.
        /// </summary>
        private byte[] _randomData;

        /// <summary>
        /// Set only by InitializeIclassAsyncApiSession, from whether its first datagram got a 90 00
        /// status.
        /// </summary>
        private bool _secureIclassSessionStarted;
        public bool IsSecureIclassSessionStarted => this._secureIclassSessionStarted;

        /// <summary>
        /// Last reply decrypted with the session key; GenerateSicDatagram reads bytes 2 and 3 of
        /// it, so it must be filled before any datagram after the first.
        /// </summary>
        private byte[] _decryptedReaderCommunication;

        /// <summary>
        /// Chosen in InitializeIclassSession and used by the authenticate, transmit and end methods
        /// to pick a code path.
        /// </summary>
        private SecureCommunicationMethod _secureCommunicationMethod;

        /// <summary>
        /// Runs the same teardown as CloseConnection so that handles still open at collection are
        /// released.
        /// </summary>
        ~SmartCardManager()
        {
            this.CloseConnection();
        }

        ///<summary>Closes connection to reader and disconnects from card.</summary>
        public void CloseConnection()
        {
            // Errors are passed to HandleException instead of leaving this method directly, which
            // matters because the finalizer calls it.
            try
            {
                // The secure session is ended first because the disengage command needs the card
                // handle, which Disconnect clears.
                if (this._secureIclassSessionStarted)
                {
                    this.EndIclassSession();
                }
                // Disconnect also releases the context when a card was connected; the following
                // ReleaseContext covers the case with a context and no card.
                this.Disconnect(Pcsc.CardDisposition.UnpowerCard);
                this.ReleaseContext();
            } catch (Exception e)
            {
                e.HandleException();
            }            
        }

        /// <summary>Returns an array of names of available smart card readers.</summary>
        public string[] ListReaders()
        {
            // A fresh context is opened just for the listing and released before returning.
            this.EstablishContext(Pcsc.PcscScope.User);
            string[] reader = new string[] { };

            //Finding out number of readers
            nuint readersCount = 0;
            nint readerBuffer = IntPtr.Zero;
            // The first call passes no buffer and only reads back the size needed for the
            // multi-string of names.
            this._pcscError = Pcsc.SCardListReaders(this._hPcscContext, null, readerBuffer, out readersCount);
            if(this._pcscError == 0) //SCARD_S_SUCCESS
            {
                //Allocating appropriate buffer for reading names string
                readerBuffer = Marshal.AllocHGlobal((int)readersCount);

                //Reading list of reader names
                //The names are separated (and ended) by null bytes.
                this._pcscError = Pcsc.SCardListReaders(this._hPcscContext, null, readerBuffer, out readersCount);
                if(this._pcscError == 0) //SCARD_S_SUCCESS
                {
                    // The last terminating null is dropped. For example, a buffer "A\0B\0\0" has
                    // readersCount 5, so 4 bytes "A\0B\0" are copied and the split gives "A" and
                    // "B".
                    char[] readerNames = new char[(int)readersCount - 1];
                    //Coverting unmanaged memory to .Net friendly managed string
                    for (int i = 0; i < (int)readersCount - 1; i++)
                    {
                        // Each byte is widened straight to a char, so names are read as
                        // single-byte text.
                        readerNames[i] = (char)Marshal.ReadByte(readerBuffer, i);
                    }
                    string str = new string(readerNames);
                    // RemoveEmptyEntries drops the empty piece left by the separator after the
                    // last name.
                    reader = str.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }

                Marshal.FreeHGlobal(readerBuffer);
            }
            // When the size query fails, the context is still released and an empty array is
            // returned.
            this.ReleaseContext();
            return reader;
        }

        ///<summary>Establishes context with Smart Card Reader Interface.</summary>
        public void EstablishContext(Pcsc.PcscScope scope)
        {
            // Any earlier context is released first so its handle is not lost when the field is
            // overwritten.
            this.ReleaseContext();

            //Allocating space for integer pointer
            nint contextPtr = Marshal.AllocHGlobal(Marshal.SizeOf(this._hPcscContext));
            //Establishing connection
            this._pcscError = Pcsc.SCardEstablishContext((uint)scope, IntPtr.Zero, IntPtr.Zero, contextPtr);
            if(this._pcscError != 0)//!SCARD_S_SUCCESS
            {
                //!SCARD_S_SUCCESS
                Marshal.FreeHGlobal(contextPtr);
                throw new Exception(Pcsc.ErrorMessage(this._pcscError));
            }

            //!Reading the pointer-sized context handle!
            this._hPcscContext = Marshal.ReadIntPtr(contextPtr);

            Marshal.FreeHGlobal(contextPtr);
        }

        ///<summary>Gets reader status change.</summary>
        ///<param name="readerName">Name of reader to get status change from</param>
        public void GetStatusChange(string readerName)
        {
            // With no open context there is nothing to query, so the call does nothing.
            if (this._hPcscContext == (nint)0)
            {
                return;
            }
            var readerState = new Pcsc.CardReaderState[1];
            readerState[0].ReaderName = readerName;
            // A current state of zero makes PC/SC report the reader's present state instead of
            // waiting for a change from a known one.
            readerState[0].CurrentState = 0;

            //300ms timeout
            this._pcscError = Pcsc.SCardGetStatusChange(this._hPcscContext, 300, readerState, 1);
            // A nonzero code, for example on timeout, is raised as an exception, which aborts
            // Connect.
            if (this._pcscError != 0)
            {
                throw new Exception(Pcsc.ErrorMessage(this._pcscError));
            }
        }

        ///<summary>Destroys resources currently in use and no longer required.</summary>
        public void ReleaseContext()
        {
            // Returns quietly when no context is open, so this can be called repeatedly during
            // teardown.
            if (this._hPcscContext == (nint)0)
            {
                return;
            }
            //!Destroys all resources currently in use by the context, setting it into invalid state. Communication with the reader subsystem can no longer be accomplished.    
            this._pcscError = Pcsc.SCardReleaseContext(this._hPcscContext);
            if (this._pcscError != 0)
            {
                throw new Exception(Pcsc.ErrorMessage(this._pcscError));
            }
            // The handle is cleared only after a successful release; when release fails, the
            // exception leaves the old handle in place.
            this._hPcscContext = (nint)0;
        }

        ///<summary>Establishes a connection between the calling application and a smart card contained by reader.</summary>
        ///<param name="reader">Reader name</param>
        ///<param name="shareMode">Smart Card reader Sharemode</param>
        ///<param name="preferredProtocol">Preferred communication Protocol</param>
        public void Connect(string reader, Pcsc.CardShareMode shareMode, Pcsc.CardProtocol preferredProtocol)
        {
            //If there is an existing connection, disconnect it
            this.Disconnect(Pcsc.CardDisposition.LeaveCard);
            //Then reestablish it
            EstablishContext(Pcsc.PcscScope.User);
            // Checks the reader state before connecting; a failure throws and the connect is never
            // attempted.
            this.GetStatusChange(reader);

            // Unmanaged slots receive the card handle and the active protocol; both are freed on
            // the error path and on the success path.
            var card = Marshal.AllocHGlobal(Marshal.SizeOf(this._hCardContext));
            //The protocol is a DWORD, which pcsc-lite makes pointer-sized on 64-bit Linux
            var protocol = Marshal.AllocHGlobal(IntPtr.Size);

            //Establish connection to card
            this._pcscError = Pcsc.SCardConnectW(this._hPcscContext, reader, (uint)shareMode, (uint)preferredProtocol, card, protocol);
            if (this._pcscError != 0)
            {
                Marshal.FreeHGlobal(card);
                Marshal.FreeHGlobal(protocol);
                throw new Exception(Pcsc.ErrorMessage(this._pcscError));
            }
            this._hCardContext = Marshal.ReadIntPtr(card);
            // Only the low 32 bits of the protocol slot are read into the protocol enum.
            this._cardProtocol = (Pcsc.CardProtocol)(uint)Marshal.ReadInt32(protocol);
            Marshal.FreeHGlobal(card);
            Marshal.FreeHGlobal(protocol);
        }

        ///<summary>Terminates connection with reader</summary>
        ///<param name="disposition">What to do with card after connection is terminated</param>
        public void Disconnect(Pcsc.CardDisposition disposition)
        {
            // As in CloseConnection, errors go to HandleException instead of leaving the method
            // directly.
            try
            {
                if (this._hCardContext != (nint)0)
                {
                    this._pcscError = Pcsc.SCardDisconnect(this._hCardContext, (uint)disposition);
                    // The handle is cleared before the error check, so a failed disconnect still
                    // leaves the object marked as not connected.
                    this._hCardContext = (nint)0;
                    if (this._pcscError != 0)
                    {
                        throw new Exception(Pcsc.ErrorMessage(this._pcscError));
                    }
                    // A successful disconnect also closes the context, so any later card operation
                    // needs Connect again.
                    this.ReleaseContext();
                }
            } catch (Exception e)
            {
                e.HandleException();
            }            
        }

        ///<summary>Sets up reader for iClass secure comminication.
        ///This function sets internal reader security paramters.
        ///The ones on the card are set by calling secure transmit.</summary>
        ///<param name="communicationMethod">Method by which this program communicates with iClass reader</param>
        public bool InitializeIclassSession(SecureCommunicationMethod communicationMethod)
        {
            // The method is stored even when it is not supported, and later calls switch on it.
            this._secureCommunicationMethod = communicationMethod;
            switch (this._secureCommunicationMethod)
            {
                case SecureCommunicationMethod.OmniKeySyncApi:
                    // The OmniKey synchronous method does the real key setup; the SDK method
                    // reports success with no setup, and any other value returns false.
                    return InitializeIclassAsyncApiSession();
                case SecureCommunicationMethod.Omnikey5x27Sdk:
                    return true;
                default:
                    return false;
            }
        }

        public bool AuthenticateIclassSession()
        {

            // Only the OmniKey synchronous method sends an authenticate command; every other
            // method counts as authenticated.
            if(this._secureCommunicationMethod != SecureCommunicationMethod.OmniKeySyncApi)
            {
                //If not using async API method, just return true
                return true;
            }

            // Needs a prior successful InitializeIclassSession, because the datagram uses the
            // session key and the stored decrypted reply.
            byte[] sicDatagram = GenerateSicDatagram();

            var tempDatagram = new byte[]
            {
                (byte)0x84, //CLA
                (byte)0x88, //INS
                (byte)0x00, //P1
                (byte)0x21, //P2
                (byte)0x10, //Lc //Always 16
                sicDatagram[0],
                sicDatagram[1],
                sicDatagram[2],
                sicDatagram[3],
                sicDatagram[4],
                sicDatagram[5],
                sicDatagram[6],
                sicDatagram[7],
                sicDatagram[8],
                sicDatagram[9],
                sicDatagram[10],
                sicDatagram[11],
                sicDatagram[12],
                sicDatagram[13],
                sicDatagram[14],
                sicDatagram[15]
            };

            ApduResponse response;
            // The result is true only when the reply ends in 90 00; a successful reply also
            // replaces the stored decrypted reply used by the next datagram.
            return this.TransmitSicSendBuffer(tempDatagram, IclassRecieveBufferLength + ApduResponse.StatusLength, out response);
        }

        ///<summary>Ends the iClass secure session.</summary> 
        public void EndIclassSession()
        {
            // Only the OmniKey synchronous method has a session to close; other methods do nothing
            // here.
            switch (this._secureCommunicationMethod)
            {
                case SecureCommunicationMethod.OmniKeySyncApi:
                    EndIClassAsyncApiSession();
                    break;
            }
        }

        ///<summary>Securely send an apdu command to reader.
        ///Either encryptes the command or calls a specific dll to transmit so.</summary> 
        ///<param name="apduCommand">Apdu command to send</param>
        public ApduResponse SecureTransmit(ApduCommand apduCommand)
        {
            // Returns null for any method other than the OmniKey synchronous one.
            switch (this._secureCommunicationMethod)
            {
                case SecureCommunicationMethod.OmniKeySyncApi:
                    return SecureTransmitIClassAsyncApi(apduCommand);
            }
            return null;
        }

        public ApduResponse SecureTransmitIClassAsyncApi(ApduCommand apduCommand)
        {
            // Returns null instead of throwing when InitializeIclassSession has not succeeded.
            if (!this._secureIclassSessionStarted)
            {
                //iClass session must be started (initialize and authenticate called)
                return null;
            }

            byte[] sicDatagram = GenerateSicDatagram();

            // A command with no data sends only the datagram; otherwise the datagram goes first
            // and the command data follows it.
            if(apduCommand.Data == null)
            {
                //If data is empty, fill it with sic datagram
                apduCommand.Data = sicDatagram;
            }
            else
            {
                //Reader requires an 8 byte buffer. We cut off any extra bytes in apdu command.
                //And pad the buffer with zeros if necessary.
                byte[] tempData = new byte[8];
                // Data is fitted to exactly 8 bytes: 3 bytes become those 3 plus 5 zeros, and 10
                // bytes keep only the first 8.
                if(apduCommand.Data.Length < 8)
                {
                    Array.Copy(apduCommand.Data, 0, tempData, 0, apduCommand.Data.Length);
                }
                else
                {
                    Array.Copy(apduCommand.Data, 0, tempData, 0, 8);
                }
                var data = new byte[tempData.Length + sicDatagram.Length];
                Array.Copy(sicDatagram, 0, data, 0, sicDatagram.Length);
                Array.Copy(tempData, 0, data, sicDatagram.Length, tempData.Length);

                apduCommand.Data = data;
            }
           
            var sendBuffer = apduCommand.ConvertToBuffer(true);

            ApduResponse response;
            // The transmit result is ignored; on a bad status the response holds only the two
            // status bytes, and on success it holds 8 decrypted bytes plus the status.
            this.TransmitSicSendBuffer(sendBuffer, 26, out response);

            return response;
        }

        /// <summary>Send an apdu command to reader</summary> 
        /// <param name="apduCommand">Apdu command to send</param>
        public ApduResponse Transmit(ApduCommand apduCommand)
        {
            // The buffer size is passed in and read back by SCardTransmit, so afterwards it holds
            // the reply length actually received.
            nuint pufRecvLength = (nuint)(apduCommand.RecvLengthExpected + ApduResponse.StatusLength);
            // Whether any reply data is expected is passed on to ConvertToBuffer.
            byte[] baSendBuff = apduCommand.ConvertToBuffer(apduCommand.RecvLengthExpected > 0);
            byte[] baRecvBuff = new byte[apduCommand.RecvLengthExpected + ApduResponse.StatusLength];
            var stIORequest = new Pcsc.CardIoRequest()
            {
                Protocol = (uint)this._cardProtocol,
                ProtocolLength = 8//IOREQUEST struct size + Protocol length
            };
            this._pcscError = Pcsc.SCardTransmit(this._hCardContext, 
                ref stIORequest, baSendBuff, 
                (uint)baSendBuff.Length, IntPtr.Zero, baRecvBuff, 
                ref pufRecvLength);
            if (this._pcscError != 0)
            {
                throw new Exception(Pcsc.ErrorMessage(this._pcscError));
            }
            else
            {
                // Only the received length is passed on, so a shorter reply is not padded out to
                // the full buffer.
                return new ApduResponse(baRecvBuff, (uint)pufRecvLength);
            }
        }

        ///<summary>Establishes temporary exclusive access for the application.</summary>
        public void BeginTransaction()
        {
            // Without a card connection this does nothing and does not throw.
            if (this._hCardContext != (nint)0)
            {
                this._pcscError = Pcsc.SCardBeginTransaction(this._hCardContext);
                if (this._pcscError != 0)
                {
                    throw new Exception(Pcsc.ErrorMessage(this._pcscError));
                }
            }
        }

        ///<summary>Terminates temporary exclusive access.</summary>
        public void EndTransaction(Pcsc.CardDisposition disposition)
        {
            if (this._hCardContext != (nint)0)
            {
                this._pcscError = Pcsc.SCardEndTransaction(this._hCardContext, (uint)disposition);
                if (this._pcscError != 0)
                {
                    throw new Exception(Pcsc.ErrorMessage(this._pcscError));
                }
            }
        }

        ///<summary>Gets card attributes</summary>
        public byte[] GetAttribute(Pcsc.CardAttributes atrID)
        {
            byte[] responseAttributes = null;
            nuint bufLen = 0;
            // First call with a null buffer only asks for the attribute size.
            this._pcscError = Pcsc.SCardGetAttrib(this._hCardContext, (uint)atrID, responseAttributes, ref bufLen);
            if (this._pcscError == 0)
            {
                //Successful retreival of attribute, get actual attribute             
                if (bufLen != 0)
                {
                    responseAttributes = new byte[(int)bufLen];
                    this._pcscError = Pcsc.SCardGetAttrib(this._hCardContext, (uint)atrID, responseAttributes, ref bufLen);
                    if (this._pcscError != 0)
                    {
                        throw new Exception(Pcsc.ErrorMessage(this._pcscError));
                    }
                }
            }
            else
            {
                throw new Exception(Pcsc.ErrorMessage(this._pcscError));
            }
            return responseAttributes;
        }

        ///<summary>Initializes iClass session for "SCardcli" method of iclass communication.</summary>
        private bool InitializeIclassAsyncApiSession()
        {
            // The flag is cleared first, so any failure below leaves the session marked as not
            // started.
            this._secureIclassSessionStarted = false;
            // Exclusive access is taken here and is not released by this method.
            this.BeginTransaction();

            this._sessionKey = new byte[SessionKeyLength];

            //Generate Initialize parts of datagram
            RandomizeSicHostDataHeader();
            this._sicReaderDataHeader = new byte[2];
            Rng.GetBytes(this._sicReaderDataHeader);
            this._randomData = new byte[8];
            Rng.GetBytes(this._randomData);

            byte[] encKey = {
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00
            };
            var iv = ZeroArray;
            // The 16-byte block is host header (2), reader header (2), 0x08, the 8 random bytes,
            // then 0x80 and two zero bytes.
            var toEncrypt = new byte[] {
                    this._sicHostDataHeader[0],
                    this._sicHostDataHeader[1],
                    this._sicReaderDataHeader[0],
                    this._sicReaderDataHeader[1],
                    0x08,
                    this._randomData[0],
                    this._randomData[1],
                    this._randomData[2],
                    this._randomData[3],
                    this._randomData[4],
                    this._randomData[5],
                    this._randomData[6],
                    this._randomData[7],
                    0x80,
                    0x00,
                    0x00
            };

            byte[] tempBuffer = Encryption.EncryptDes(toEncrypt, encKey, iv);
            byte[] desEncrypted = new byte[SessionKeyLength];            

            //First 8 bytes of session key are random number. Second 8 bytes are
            //the second 8 bytes from encoded buffer
            byte[] sessionKeyFirstPart = new byte[8];
            // Only bytes 8 to 15 of the DES output are kept.
            Array.Copy(tempBuffer, 8, desEncrypted, 0, 8);

            // Builds the session key as random data in bytes 0 to 7 and the kept DES bytes in 8 to
            // 15; the same DES bytes are copied into sessionKeyFirstPart.
            for(int i = 0; i < 8; i++)
            {
                sessionKeyFirstPart[i] = desEncrypted[i];

                this._sessionKey[i] = this._randomData[i];
                this._sessionKey[i + 8] = desEncrypted[i];
            }


            //The 3DES key is the 8 byte Encryption KDF key
            //concatenated with a second 8 byte key (eg. K1||K2).
            byte[] encKey3Des = {
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00
            };
            iv = ZeroArray;
            // The second block repeats the first 16 bytes and adds the 8 kept DES bytes, 24 bytes
            // in all, matching the Lc of 0x18 below.
            toEncrypt = new byte[] {
                this._sicHostDataHeader[0],
                this._sicHostDataHeader[1],
                this._sicReaderDataHeader[0],
                this._sicReaderDataHeader[1],
                0x08,
                this._randomData[0],
                this._randomData[1],
                this._randomData[2],
                this._randomData[3],
                this._randomData[4],
                this._randomData[5],
                this._randomData[6],
                this._randomData[7],
                0x80,
                0x00,
                0x00,
                sessionKeyFirstPart[0],
                sessionKeyFirstPart[1],
                sessionKeyFirstPart[2],
                sessionKeyFirstPart[3],
                sessionKeyFirstPart[4],
                sessionKeyFirstPart[5],
                sessionKeyFirstPart[6],
                sessionKeyFirstPart[7],
            };
            var finalDatagram = Encryption.EncryptTripleDes(toEncrypt, encKey3Des, iv);
            var intitialDatagram = new byte[] {
                    0x84, //CLA
                    0x72, //INS
                    0x00, //P1
                    0x01, //P2
                    0x18, //Lc
                    finalDatagram[0],
                    finalDatagram[1],
                    finalDatagram[2],
                    finalDatagram[3],
                    finalDatagram[4],
                    finalDatagram[5],
                    finalDatagram[6],
                    finalDatagram[7],
                    finalDatagram[8],
                    finalDatagram[9],
                    finalDatagram[10],
                    finalDatagram[11],
                    finalDatagram[12],
                    finalDatagram[13],
                    finalDatagram[14],
                    finalDatagram[15],
                    finalDatagram[16],
                    finalDatagram[17],
                    finalDatagram[18],
                    finalDatagram[19],
                    finalDatagram[20],
                    finalDatagram[21],
                    finalDatagram[22],
                    finalDatagram[23],
            };

            ApduResponse response;
            // A 90 00 reply both starts the session and stores its decrypted form, which supplies
            // the reader header for the first GenerateSicDatagram call.
            this._secureIclassSessionStarted = this.TransmitSicSendBuffer(intitialDatagram, IclassRecieveBufferLength + ApduResponse.StatusLength, out response);
            return this._secureIclassSessionStarted;
        }

        /// <summary>
        /// Sends the disengage command through the CLICC transmit path with a 26-byte receive
        /// buffer; neither the reply nor the return code is checked.
        /// </summary>
        private void EndIClassAsyncApiSession()
        {
            //Disengage method
            byte[] disengage = {
                0x84,
                0x72,
                0x01,
                0x00,
                0x00
            };
            uint recievedDataLength = 26;
            byte[] recievedData = new byte[recievedDataLength];
            Pcsc.SCardCLICCTransmit(this._hCardContext, disengage, (uint)disengage.Length, recievedData,
                ref recievedDataLength);
        }

        private byte[] GenerateSicDatagram()
        {
            // The session's 8 random bytes act as the DES key for the inner block.
            byte[] encryptionMessage = {
                this._randomData[0],
                this._randomData[1],
                this._randomData[2],
                this._randomData[3],
                this._randomData[4],
                this._randomData[5],
                this._randomData[6],
                this._randomData[7],
            };

            byte[] iv = ZeroArray;
            // Each datagram gets new host header bytes, so two datagrams in a row differ even when
            // the reply is the same.
            this.RandomizeSicHostDataHeader();

            byte tempByte = this._decryptedReaderCommunication[2];
            // The reader header is the bitwise inverse of bytes 2 and 3 of the last decrypted
            // reply; for example 0x12 becomes 0xED.
            this._sicReaderDataHeader[0] = (byte)(tempByte ^ 0xFF);
            tempByte = this._decryptedReaderCommunication[3];
            this._sicReaderDataHeader[1] = (byte)(tempByte ^ 0xFF);

            var friEncrypt = new byte[] {
                this._sicHostDataHeader[0],
                this._sicHostDataHeader[1],
                this._sicReaderDataHeader[0],
                this._sicReaderDataHeader[1],
                0x00,
                0x80,
                0x00,
                0x00
            };

            // DES output of the 8-byte header block becomes the second half of the block that is
            // 3DES encrypted.
            var desEncrypted = Encryption.EncryptDes(friEncrypt, encryptionMessage, iv);

            byte[] encKey = new byte[SessionKeyLength];
            // A copy of the session key is passed, so the stored key stays as it was.
            Array.Copy(this._sessionKey, 0, encKey, 0, SessionKeyLength);

            iv = ZeroArray;

            var dataTBeEncrypted = new byte[] {
                this._sicHostDataHeader[0],
                this._sicHostDataHeader[1],
                this._sicReaderDataHeader[0],
                this._sicReaderDataHeader[1],
                0x00,
                0x80,
                0x00,
                0x00,
                desEncrypted[0],
                desEncrypted[1],
                desEncrypted[2],
                desEncrypted[3],
                desEncrypted[4],
                desEncrypted[5],
                desEncrypted[6],
                desEncrypted[7]
            };

            // The 16-byte plaintext is header block then DES output, encrypted with 3DES under the
            // session key.
            return Encryption.EncryptTripleDes(dataTBeEncrypted, encKey, iv);
        }

        private bool TransmitSicSendBuffer(byte[] sendBuffer, int expectedRecieveBuffLength, out ApduResponse apduResponse)
        {
            byte[] recievedData = new byte[expectedRecieveBuffLength];

            uint recievedDataLength = (uint)recievedData.Length;
            // The reply length is passed by reference and updated to what the reader actually
            // returned.
            this._pcscError = Pcsc.SCardCLICCTransmit(this._hCardContext, sendBuffer, (uint)sendBuffer.Length, recievedData, ref recievedDataLength);

            // The status bytes are read from the end of the received data, not the end of the
            // buffer; a reply ending 90 00 counts as success.
            byte status1 = recievedData[recievedDataLength - ApduResponse.StatusLength];
            byte status2 = recievedData[recievedDataLength - 1];

            if (!(status1 == 0x90 && status2 == 0x00))
            {
                // On failure the response carries only the status bytes, and nothing is decrypted.
                var statusData = new byte[] { status1, status2 };
                apduResponse = new ApduResponse(statusData, ApduResponse.StatusLength);
                //Transmit failed
                return false;
            }

            byte[] outData;
            // Decryption also replaces _decryptedReaderCommunication, which the next
            // GenerateSicDatagram call reads.
            DecryptIclassData(recievedData, status1, status2, out outData);

            apduResponse = new ApduResponse(outData, (uint)outData.Length);
            //Transmit succeeded
            return true;
        }

        /// <summary>
        /// A new array is assigned each time instead of refilling the old one.
        /// </summary>
        private void RandomizeSicHostDataHeader()
        {
            var tempBuffer = new byte[2];
            Rng.GetBytes(tempBuffer);
            this._sicHostDataHeader = tempBuffer;
        }

        private void DecryptIclassData(byte[] recievedBuffer, byte status1, byte status2, out byte[] decryptedRecieveData)
        {
            var key = new byte[SessionKeyLength];
            Array.Copy(this._sessionKey, 0, key, 0, SessionKeyLength);

            byte[] iv = ZeroArray;

            var tempBuffer = new byte[16];
            // Only the first 16 received bytes are decrypted with the session key; anything after
            // them is ignored.
            Array.Copy(recievedBuffer, 0, tempBuffer, 0, 16);

            this._decryptedReaderCommunication = Encryption.DecryptTripleDes(tempBuffer, key, iv);

            // The result is 10 bytes: decrypted bytes 5 to 12 followed by the two status bytes.
            decryptedRecieveData = new byte[] {
                this._decryptedReaderCommunication[5],
                this._decryptedReaderCommunication[6],
                this._decryptedReaderCommunication[7],
                this._decryptedReaderCommunication[8],
                this._decryptedReaderCommunication[9],
                this._decryptedReaderCommunication[10],
                this._decryptedReaderCommunication[11],
                this._decryptedReaderCommunication[12],
                status1,
                status2
            };
        }        

        private void NotifyCardInserted()
        {
            // The null-conditional call skips the event when nothing is subscribed.
            CardInsertedEventHandlers?.Invoke();
        }

        private void NotifyCardRemoved()
        {
            // As with insertion, nothing happens when no handler is subscribed.
            CardRemovedEventHandlers?.Invoke();
        }
    }
}
