using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Represents a GeneralAuthenticate command associated with an encode data format definition step, including the flow
    ///     of command objects to be executed.
    /// </summary>
    public class MccGeneralAuthenticate : MifareClassicCommand
    {
        #region Public Properties

        public CompositeByte BlockNumber { get; set; }

        public CompositeByte KeyLocation { get; set; }

        public CompositeByte KeyIndex { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        ///     Creates an instance of a command object of this type using default values
        /// </summary>
        public MccGeneralAuthenticate()
        {
            BlockNumber = new CompositeByte();
            KeyLocation = new CompositeByte();
            KeyIndex = new CompositeByte();
        }

        #endregion Constructors

        /// <summary>
        ///     Gets the action for the command type - used for initializing new commands
        /// </summary>
        /// <returns>The action for the command type - used for initializing new commands.</returns>
        public override int GetAction()
        {
            return (int)MifareCommandAction.GeneralAuthenticate;
        }

        /// <summary>
        ///     Gets the command name
        /// </summary>
        /// <returns>The command name</returns>
        public override string GetCommandName()
        {
            return Localization.DisplayCommandAuthenticate;
        }

        /// <summary>
        ///     Gets the APDU command to send to the reader.
        /// </summary>
        /// <param name="fieldValues">The record field values to retrieve input parameters or set output results for this command</param>
        /// <returns>The APDU command to send to the reader.</returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            var blockNumber = BlockNumber.GetValue(fieldValues);
            var keyLocation = KeyLocation.GetValue(fieldValues);
            var keyIndex = KeyIndex.GetValue(fieldValues);

            // Five-byte data block in the order version 0x01, 0x00, block number, key location,
            // key index; the reader expects exactly this order.
            var data = new byte[5];
            data[0] = 0x01;
            data[1] = 0x00;
            data[2] = blockNumber;
            data[3] = keyLocation;
            data[4] = keyIndex;

            var command =
                new ApduCommand(0xFF, 0x86, 0x00,
                                0x00, data, 0x00);
            return command;
        }
    }
}
