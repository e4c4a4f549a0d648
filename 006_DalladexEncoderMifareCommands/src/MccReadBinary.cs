using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    /// Reads one block through the reader-level Read Binary with P2 as the block number, then trims
    /// the reply to DataLength bytes.
    /// </summary>
    public class MccReadBinary : MifareClassicCommand
    {
        #region Public Properties

        public CompositeByte BlockNumber { get; set; }

        public CompositeByte DataLength { get; set; }

        public CompositeByte BufferLength { get; set; }

        private Byte[] Data { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        ///     Creates an instance of a command object of this type using default values
        /// </summary>
        public MccReadBinary()
        {
            BlockNumber = new CompositeByte();
            DataLength = new CompositeByte();
            BufferLength = new CompositeByte();
            // Set at construction, so reads return 16 bytes unless a field value changes it.
            DataLength.SetValue(0x10, null);    // always expect a block of 16 bytes
            BufferLength.SetValue(0x40, null);  // always prepare a receive buffer the max, to be shrunk later on as needed
        }

        #endregion Constructors

        /// <summary>
        ///     Gets the action for the command type - used for initializing new commands
        /// </summary>
        /// <returns>The action for the command type - used for initializing new commands.</returns>
        public override int GetAction()
        {
            return (int)MifareCommandAction.ReadBinary;
        }

        /// <summary>
        ///     Gets the command name
        /// </summary>
        /// <returns>The command name</returns>
        public override string GetCommandName()
        {
            return Localization.DisplayCommandRead;
        }

        /// <summary>
        ///     Gets the APDU command to send to the reader.
        /// </summary>
        /// <param name="fieldValues">The record field values to retrieve input parameters or set output results for this command</param>
        /// <returns>The APDU command to send to the reader.</returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            // ISO 7816-4
            ApduCommand command = new ApduCommand(0xFF, 0xB0, 0x00,
                                                   BlockNumber.GetValue(fieldValues), null,
                                                   BufferLength.GetValue(fieldValues));
            return command;                 
        }

        /// <summary>
        ///     Processes the APDU response.
        /// </summary>
        /// <param name="apduResponse">The result of transmitting an APDU from the reader.</param>
        /// <param name="fieldValues">The values as an input to this command, or results from running commands.</param>
        /// <param name="updatedRecordFieldNameValueList">The updated record field name value list.</param>
        /// <returns></returns>
        public override bool ProcessApduResponse(ApduResponse apduResponse, Dictionary<string, string> fieldValues, Dictionary<string, string> updatedRecordFieldNameValueList)
        {
            Data = null;
            // A failed status throws instead of returning false, so callers see the reader error
            // message.
            if (!apduResponse.Success)
            {
                throw new Exception(apduResponse.GetErrorMessage());
            }
            if (apduResponse.Data == null)
            {
                Console.WriteLine("ReadBinary: null");
                return apduResponse.Success;
            }

            // shrink data buffer 
            Data = new byte[DataLength.GetValue(fieldValues)];
            // The source offset always works out to 0, since Min(0, x) is at most 0 and Max then
            // returns 0. A reply shorter than DataLength leaves zero padding at the end.
            Array.Copy(apduResponse.Data, Math.Max(0, Math.Min(0, apduResponse.Data.Length - Data.Length)), Data, 0, Math.Min(apduResponse.Data.Length, Data.Length));
            apduResponse.Data = Data;

            // The trimmed buffer replaces the reply data before the base class stores the results.
            return base.ProcessApduResponse(apduResponse, fieldValues, updatedRecordFieldNameValueList);
        }
    }
}
