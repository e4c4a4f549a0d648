using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Represents a GetData (also known as GetUID) command associated with an encode data format definition step, including
    ///     the flow of command objects to be executed.
    /// </summary>
    [Serializable]
    public class MccGetData : MifareClassicCommand
    {
        #region Public Properties

        public CompositeByte P1 { get; set; }

        public CompositeByte P2 { get; set; }

        public CompositeByte Le { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        ///     Creates an instance of a command object of this type using default values
        /// </summary>
        public MccGetData()
        {
            P1 = new CompositeByte();
            P2 = new CompositeByte();
            // By default the expected response length is 0x0B bytes, unless a record field
            // overrides it.
            Le = new CompositeByte {FixedValue = 0x0B};
        }

        #endregion Constructors

        /// <summary>
        ///     Gets the action for the command type - used for initializing new commands
        /// </summary>
        /// <returns>The action for the command type - used for initializing new commands.</returns>
        public override int GetAction()
        {
            return (int)MifareCommandAction.GetData;
        }

        /// <summary>
        ///     Gets the command name
        /// </summary>
        /// <returns>The command name</returns>
        public override string GetCommandName()
        {
            return Localization.DisplayCommandGet;
        }

        /// <summary>
        ///     Gets the APDU command to send to the reader.
        /// </summary>
        /// <param name="fieldValues">The record field values to retrieve input parameters or set output results for this command</param>
        /// <returns>The APDU command to send to the reader.</returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            // CLA 0xFF marks a reader-level pseudo command rather than one sent to the card. P1
            // and P2 select which data is returned.
            ApduCommand command = new ApduCommand(0xFF, 0xCA, P1.GetValue(fieldValues),
                                                   P2.GetValue(fieldValues), null, Le.GetValue(fieldValues));
            return command;
        }
    }
}
