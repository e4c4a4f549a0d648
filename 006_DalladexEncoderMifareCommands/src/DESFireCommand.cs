/*
 * Runs a list of DESFire encoder calls against a card. LoadPrototypeCommands fills the inherited
 * Commands list once, by reflecting over the static DESFire class through WalkType with a skip set
 * and a table of buffer lengths. Run then opens one DESFire handle for the card and invokes each
 * command in list order through EncoderCommand.Invoke, which reads arguments from the input record
 * values and writes outputs to the output record values. It stops at the first null or nonzero
 * return, deletes the handle, and packs the outcome into a three-item array of code, text and
 * command name.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.Devices;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Represents a Contactless MIFARE DESFire command associated with an encode data format definition.
    ///     Commands are initialized with a Class and Instruction.
    /// </summary>
    public class DESFireCommand : DesFireCommandList
    {
        /// <summary>
        ///     Loads the prototype commands either from reflection or hard coded if needed
        /// </summary>
        public void LoadPrototypeCommands()
        {
            // Names in this set never become prototype commands; CreateHandle and DeleteHandle are
            // instead called directly by Run, once around the whole sequence.
            HashSet<string> methodsToSkip = new HashSet<string>
                                                {
                                                    "CreateHandle",
                                                    "DeleteHandle",
                                                    "GetApplicationIDs",
                                                    "GetVersion",
                                                    "GetFileSettings",
                                                    "ReadFile",
                                                    "ReadRecords",
                                                    "ReadRecords2"
                                                };

            // Length of an array to set in commands as we always allocate buffers in c#
            Dictionary<string, FieldLength> mapFieldLength = new Dictionary<string, FieldLength>
                                                                 {
                                                                     {
                                                                         "Authenticate",
                                                                         new FieldLength {Field = "AccessKey", Length = 16}
                                                                     },
                                                                     {
                                                                         "GetVersion2",
                                                                         new FieldLength {Field = "Uid", Length = 7}
                                                                     },
                                                                     {
                                                                         "GetFileIDs",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "FileIDBuffer",
                                                                                  LengthField = "MaxFileIDs"
                                                                             }
                                                                     },
                                                                     {
                                                                         "ReadData2",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToRead"
                                                                             }
                                                                     },
                                                                     {
                                                                         "ReadData",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToRead"
                                                                             }
                                                                     },
                                                                     {
                                                                         "ReadFileBytes",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToRead"
                                                                             }
                                                                     },
                                                                     {
                                                                         "ReadRecordBytes",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToRead"
                                                                             }
                                                                     },
                                                                     {
                                                                         "ReadRecordBytes2",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToRead"
                                                                             }
                                                                     },
                                                                     {
                                                                         "WriteData2",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToWrite"
                                                                             }
                                                                     },
                                                                     {
                                                                         "WriteData",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToWrite"
                                                                             }
                                                                     },
                                                                     {
                                                                         "WriteFile",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToWrite"
                                                                             }
                                                                     },
                                                                     {
                                                                         "WriteRecord",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToWrite"
                                                                             }
                                                                     },
                                                                     {
                                                                         "WriteRecord2",
                                                                         new FieldLength
                                                                             {
                                                                                  Field = "DataBuffer",
                                                                                  LengthField = "NbytesToWrite"
                                                                             }
                                                                     }
                                                                 };

            // Replaces any earlier list. WalkType keeps public methods of DESFire whose return and
            // parameter types map to a DataType, drops the first (handle) parameter, and sorts the
            // commands by ordinal name. A fixed Length sets a buffer size directly, so
            // Authenticate's AccessKey is sized to 16 bytes. A LengthField instead stores -(1 +
            // i), where i is the length parameter's position after the handle: if NbytesToRead is
            // the second such parameter, DataBuffer gets -2 and Invoke sizes that buffer from the
            // input value of Params[1].
            Commands = WalkType(typeof (DESFire), methodsToSkip, mapFieldLength);
        }

        /// <summary>
        ///     Executes the encoder commands on a card using the input (parameters) and output (results) record values from the
        ///     record fields
        /// </summary>
        /// <param name="hCard">The reader handle</param>
        /// <param name="inputRecordValues">The record field values used as the input for the commands</param>
        /// <param name="outputRecordValues">The record field values used as the output for the commands</param>
        /// <returns>The return of the call and the equivalent string for the return</returns>
        public override object[] Run(IntPtr hCard, Dictionary<string, string> inputRecordValues, Dictionary<string, string> outputRecordValues)
        {
            // always allocate a hEncoder for the device and dispose of it after running all the commands
            IntPtr hEncoder = DESFire.CreateHandle(hCard);

            // Passed to every Invoke so that each command can be called by its Name as a public
            // static member of DESFire.
            Type encoderType = typeof (DESFire);

            // Commands read their input arguments from this dictionary, so a null argument is
            // swapped for an empty one; outputRecordValues is passed on as given.
            if (inputRecordValues == null)
                inputRecordValues = new Dictionary<string, string>();

            // Declared outside the loop so that after a break it still names the command that
            // stopped the run; it stays null only when Commands is empty.
            EncoderCommand command = null;
            // The (uint) unboxing checks below need a boxed uint, so the starting value is 0u;
            // with an empty command list this value also leads to the success result.
            object oRetCode = 0u;
            // Runs the commands in list order; LoadPrototypeCommands leaves them in ordinal name
            // order, so any other order has to be set through Commands directly.
            for (int iCmd = 0; iCmd < Commands.Count; iCmd++)
            {
                // Every command in the run receives the same encoder handle, opened once above.
                command = Commands[iCmd];

                // execute the encoder command
                oRetCode = command.Invoke(encoderType, hEncoder, inputRecordValues, outputRecordValues);

                // bail out on error
                if (oRetCode == null || (uint) oRetCode != 0)
                    break;
            }

            // dispose of the encoder handle
            DESFire.DeleteHandle(hEncoder);

            // Invoke returns null when the reflective call throws; that case is reported with
            // 0xFFFF, the text EXCEPTION and the command's name, after the handle has already been
            // deleted.
            if (oRetCode == null)
                return new object[] {Convert.ToUInt32(0xFFFF), "EXCEPTION", command.Name};

            // A nonzero code means the loop stopped at this command.
            if ((uint)oRetCode != 0)
            {
                // Only the low byte is mapped to RETURN_CODES, so a code of 0x105 is looked up as
                // 0x05; the full value is still returned as the first item of the array.
                DESFire.RETURN_CODES code = (DESFire.RETURN_CODES)(byte)((uint)oRetCode);
                string retCodeString = code.ToString();
                // Enum.ToString gives the member name for a defined value and decimal digits
                // otherwise. Since a name cannot begin with a digit, a leading digit marks an
                // unnamed code, which is then shown in hexadecimal, so an unnamed 200 comes out as
                // hex digits ending in C8.
                if (char.IsNumber(retCodeString[0]))
                    retCodeString = code.ToString("X");

                // command is set whenever a call has returned, so this check only matters on the
                // path where no command ran.
                if (command != null)
                    return new object[] { Convert.ToUInt32(oRetCode), retCodeString, command.Name};
            }

            // Reached when every command returned 0 or the list was empty; the null text and null
            // name mark success.
            return new object[] {Convert.ToUInt32(0), null, null};
        }
    }
}
