using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Dalladex.Encoder.PCSC
{
    /// <summary>
    /// Holds a reader reply, split into the data part and the two trailing status bytes.
    /// </summary>
    public class ApduResponse
    {
        /// <summary>
        /// This is the number of trailing status bytes that end every valid reply.
        /// </summary>
        public const int StatusLength = 2;

        public ApduResponse()
        {
        }

        public ApduResponse(byte[] buffer, uint responseLength)
        {
            LoadFromBuffer(buffer, responseLength);
        }

        public byte[] Data { get; set; }
        public byte Status1 { get; set; }
        public byte Status2 { get; set; }

        public ushort Status
        {
            get
            {
                // For example, Status1 0x90 and Status2 0x00 give 0x9000.
                return (ushort)((this.Status1 << 8) + this.Status2);
            }
        }

        public bool Success
        {
            get
            {
                // Only the first status byte is checked, so any 0x90xx reply counts as success.
                return Status1 == 0x90;
            }
        }

        public void LoadFromBuffer(byte[] buffer, uint responseLength)
        {
            byte[] data = null;

            // responseLength, not buffer.Length, marks where the reply ends. The buffer can be
            // larger than the reply. Replies shorter than 2 bytes, null buffers, and lengths past
            // the buffer end fail this check. The status bytes then keep their earlier values and
            // Data becomes null.
            if (buffer != null && buffer.Length >= StatusLength && responseLength >= StatusLength && responseLength <= buffer.Length)
            {
                // The status bytes are the last two bytes of the reply, not the last two of the
                // buffer.
                Status1 = buffer[responseLength - StatusLength];
                Status2 = buffer[responseLength - 1];

                // A reply that holds only the 2 status bytes leaves Data null rather than an empty
                // array.
                if (responseLength > StatusLength)
                {
                    data = new byte[responseLength - StatusLength];
                    // This copies the leading responseLength - 2 bytes. For a 5-byte reply that is
                    // bytes 0 to 2, with the status in bytes 3 and 4.
                    Array.Copy(buffer, data, data.Length);
                }
            }

            // Data is always overwritten, including with null when the buffer is rejected, so data
            // from an earlier load does not survive.
            this.Data = data;
            return;
        }

        public override string ToString()
        {
            byte[] data = Data;
            string result = "";

            // Nothing is printed when Data is null, which also covers status-only replies.
            if (data != null)
            {
                result = string.Format("SW={0:X04}", Status);

                if (data.Length > 2)
                {
                    StringBuilder sb = new StringBuilder((data.Length - 2) * 2);

                    for (int i = 0; i < data.Length - 2; i++)
                        sb.AppendFormat("{0:X02}", data[i]);

                    result = result + " Data=" + sb.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieves the description of an error from its corresponding error code
        /// </summary>
        /// <param name="error">The error code to check</param>
        /// <returns>A string representing the description of the error, or null it the error code is unknown.</returns>
        public static String ErrorDescription(uint error)
        {
            // The table is rebuilt and every text is translated again on each call, so the
            // descriptions follow the current UI language. Each text must match the caption of the
            // same name in Localization exactly, or the translation lookup will not find it. The
            // keys are unique enum values, so the initializer does not throw on a duplicate key.
            Dictionary<uint, string> errorList = new Dictionary<uint, string>()
            {
                {(uint)ApduError.MiNotagerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("No answer received (no card in the field, or card is mute)")},
                {(uint)ApduError.MiCrcerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("CRC error in card's answer")},
                {(uint)ApduError.MiAutherr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card authentication failed")},
                {(uint)ApduError.MiParityerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Parity error in card's answer")},
                {(uint)ApduError.MiCodeerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Invalid card response opcode")},
                {(uint)ApduError.MiSernrerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card's serial number is invalid")},
                {(uint)ApduError.MiNotautherr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card operation denied, must be authenticated first")},
                {(uint)ApduError.MiBitcounterr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Wrong number of bits in card's answer")},
                {(uint)ApduError.MiBytecounterr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Wrong number of bytes in card's answer")},
                {(uint)ApduError.MiTranserr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card transaction error (NACK received)")},
                {(uint)ApduError.MiWriteerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card write error")},
                {(uint)ApduError.MiReaderr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card read error")},
                {(uint)ApduError.MiOvflerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("RC FIFO overflow")},
                {(uint)ApduError.MiFramingerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Framing error in card's answer")},
                {(uint)ApduError.MiAccesserr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card access error (NACK received)")},
                {(uint)ApduError.MiUnknownCommand, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("RC unknown opcode")},
                {(uint)ApduError.MiCollerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("A collision between 2 (or more) cards has occured")},
                {(uint)ApduError.MiIniterr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("RC hardware failure")},
                {(uint)ApduError.MiInterfaceerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Wrong status on RC interface")},
                {(uint)ApduError.MiAccesstimeout, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Timeout on RC interface")},
                {(uint)ApduError.MiNobitwiseanticoll, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("2 (or more) cards have been found, but at least 1 does not support anticollision")},
                {(uint)ApduError.MiCasclevex, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card serial number longer than specified")},
                {(uint)ApduError.MiBaudrateNotSupported, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("RC doesn't support this baudrate")},
                {(uint)ApduError.MiWrongParameterValue, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("RC doesn’t support this value")},
                {(uint)ApduError.TclNotagerr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("A card has been found, but isn't T=CL compliant")},
                {(uint)ApduError.TclCidNotActive, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("The specified CID isn't assigned yet")},
                {(uint)ApduError.TclAtslen, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Invalid length for card's ATS")},
                {(uint)ApduError.TclAtsError, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Invalid data in card's ATS")},
                {(uint)ApduError.TclFatalProtocol, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card's response doesn't meet T=CL specifications")},
                {(uint)ApduError.TclRecbufOverflow, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card's response is longer than our receive buffer")},
                {(uint)ApduError.TclTransmerrNotag, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card not responding anymore (maybe it has been removed)")},
                {(uint)ApduError.TclBaudrateNotSupportedPicc, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card doesn't support the specified baudrate")},
                {(uint)ApduError.TclPpsFormat, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card's answer to our PPS request is invalid")},
                {(uint)ApduError.TclPpsError, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Card didn't accepted our PPS request")},
                {(uint)ApduError.MiBreak, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Command execution has been interrupted by another input")},
                {(uint)ApduError.MiNyImplemented, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Unknown or un-implemented command")},
                {(uint)ApduError.TclCidActive, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("The specified CID is already in use")},
                {(uint)ApduError.MiWrongAddr, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Invalid address (sector or block number)")},
                {(uint)ApduError.MiRecbufOverflow, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Internal buffer overflow")},
                {(uint)ApduError.MiWrongValue, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("An invalid value has been specified in command input")},
                {(uint)ApduError.MiWrongLength, Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Length of input command is invalid")}
            };

            string description;
            // An unknown code leaves description null, and null is what the method returns. The
            // TryGetValue result is not needed.
            errorList.TryGetValue(error, out description);

            return description;
        }

        public string GetErrorMessage()
        {
            // A first status byte of 0x6F means the second byte carries a reader error code from
            // ApduError. It is looked up in the description table.
            if (Status1 == 0x6F)
            {
                // StackFrame(1) names the method that called GetErrorMessage, so the message shows
                // which operation failed. An unknown code gives a null description, which
                // concatenates as an empty string, leaving nothing after the prefix.
                return new StackFrame(1)
                            .GetMethod().Name + " Error: 0x"
                            + Status2.ToString("X")
                            + Environment.NewLine
                            + Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Description:")
                            + " " + ErrorDescription(Status2);
            }

            // For any other status, both bytes are shown in hex next to a generic translated text.
            return new StackFrame(1).GetMethod().Name 
                        + " Error: Status1 = 0x" + Status1.ToString("X")
                        + " Status2 = 0x" + Status2.ToString("X")
                        + Environment.NewLine
                        + Dalladex.UiLocalization.UiLocalizationUtilities.Translate("Description:")
                        + " " + Dalladex.UiLocalization.UiLocalizationUtilities.Translate("An unknown error has occurred.");
        }

        /// <summary>
        /// Error codes returned by the reader.
        /// </summary>
        public enum ApduError : uint
        {
            /// <summary>
            /// These values are matched against Status2 of 0x6F replies and used as keys in
            /// ErrorDescription. The numbering has gaps, so a new code needs both a table entry and
            /// a Localization caption.
            /// </summary>
            MiNotagerr = 1,             //No answer from card (no card in the field ot card is mute)
            MiCrcerr = 2,               //CRC error in card's answer
            MiAutherr = 4,              //Card authentification failed
            MiParityerr = 5,            //Parity error in card's answer
            MiCodeerr = 6,              //Invalid opcode in answer frame from card
            MiSernrerr = 8,             //Invalid serial number in answer frame from card
            MiNotautherr = 10,          //Operation denied because module is not authenticated
            MiBitcounterr = 11,         //Wrong number of bits in card's answer
            MiBytecounterr = 12,        //Wrong number of bytes in card's answer
            MiTranserr=14,              //Card transaction error (NACK received)
            MiWriteerr=15,              //Error during write operation
            MiReaderr=18,               //Error during read operation
            MiOvflerr=19,               //RC's FIFO overflow
            MiFramingerr=21,            //Framing error in card's answer
            MiAccesserr=22,             //Card access error (NACK received)
            MiUnknownCommand=23,        //RC unknown opcode error
            MiCollerr=24,               //Collision of 2 (or more) cards'serial number during anticollision
            MiIniterr=26,               //RC hardware failure
            MiInterfaceerr=27,          //Wrong status on RC interface
            MiAccesstimeout=28,         //Acces timeout on RC interface
            MiNobitwiseanticoll=29,     //2 (or more) cards have been found but they don't support anticollision
            MiCasclevex=52,             //Card's serial number is longer than specified
            MiBaudrateNotSupported=54,  //The card doesn't support this baudrate (and remind there are 2 values : Tx & Rx)
            MiWrongParameterValue=60,   //RC doesn't support this value

            TclNotagerr=61,             //A card has been found but it's not T=CL compliant
            TclCidNotActive=71,         //Try to send data to a not activated target
            TclAtslen=75,               //Invalid length for card's ATS
            TclAtsError=77,             //Invalid data in card's ATS
            TclFatalProtocol=78,        //Card's response doesn't meet T=CL specifications
            TclRecbufOverflow=79,       //Card's response is bigger than our receive buffer
            TclTransmerrNotag=82,       //Timeout: the card doesn't respond anymore (it has maybe been removed)
            TclBaudrateNotSupportedPicc=83, // Our PPS request was rejected because the card baudrate isn't supported
            TclPpsFormat=87,            //Invalid response to our PPS request
            TclPpsError=88,             //Card rejected our PPS request
            MiBreak=99,                 //Command execution has been interrupted by another input
            MiNyImplemented=100,        //The command isn't implemented or it is unknown
            TclCidActive=108,           //The specified CID is already used and activated
            MiWrongAddr=110,            //Invalid address (sector / block)
            MiRecbufOverflow=112,       //A buffer overflowed
            MiWrongValue=123,           //Invalid value in command input
            MiWrongLength=125,          //Invalid length in command input
        }
    }
}
