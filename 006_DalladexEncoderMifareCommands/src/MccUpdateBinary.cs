using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Represents a UpdateBinary command associated with an encode data format definition step, including the flow of
    ///     command objects to be executed.
    /// </summary>
    public class MccUpdateBinary : MifareClassicCommand
    {
        #region Public Properties

        public CompositeByte BlockNumber { get; set; }

        public CompositeByteArray Data { get; set; }

        public CompositeByte DataLength { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        ///     Creates an instance of a command object of this type using default values
        /// </summary>
        public MccUpdateBinary()
        {
            BlockNumber = new CompositeByte();
            Data = new CompositeByteArray();
            DataLength = new CompositeByte();
            DataLength.SetValue(0x10, null);    // always update a block of 16 bytes
        }

        #endregion Constructors

        /// <summary>
        ///     Gets the action for the command type - used for initializing new commands
        /// </summary>
        /// <returns>The action for the command type - used for initializing new commands.</returns>
        public override int GetAction()
        {
            return (int)MifareCommandAction.UpdateBinary;
        }

        /// <summary>
        ///     Gets the command name
        /// </summary>
        /// <returns>The command name</returns>
        public override string GetCommandName()
        {
            return Localization.DisplayCommandUpdate;
        }

        /// <summary>
        ///     Gets the APDU command to send to the reader.
        /// </summary>
        /// <param name="fieldValues">The record field values to retrieve input parameters or set output results for this command</param>
        /// <returns>The APDU command to send to the reader.</returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            byte[] originalData = null;
            var blockNumber = BlockNumber.GetValue(fieldValues);
            // A null data value sends the command with no data field.
            var data = Data.GetValue(fieldValues);
            var le = DataLength.GetValue(fieldValues);

            if (data != null)
            {
                // The data is padded with zeros or cut to DataLength, 16 by default, so a whole
                // block is always written. For example, 4 input bytes are followed by 12 zero
                // bytes.
                originalData = new byte[le];
                Array.Copy(data, 0, originalData, 0, Math.Min(originalData.Length, data.Length));
            }

            ApduCommand command = new ApduCommand(0xFF, 0xD6, 0x00, blockNumber,
                                                   originalData, 0x00);
            return command;
        }
    }
}
