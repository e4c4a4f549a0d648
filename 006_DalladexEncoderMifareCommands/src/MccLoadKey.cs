using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Represents a LoadKey command associated with an encode data format definition step, including the flow of
    ///     command objects to be executed.
    /// </summary>
    public class MccLoadKey : MifareClassicCommand
    {
        #region Public Properties

        public CompositeByte KeyLocation { get; set; }

        public CompositeByte KeyIndex { get; set; }

        public CompositeByteArray KeyValue { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        ///     Creates an instance of a command object of this type using default values
        /// </summary>
        public MccLoadKey()
        {
            KeyLocation = new CompositeByte();
            KeyIndex = new CompositeByte();
            KeyValue = new CompositeByteArray();
        }

        #endregion Constructors

        /// <summary>
        ///     Gets the action for the command type - used for initializing new commands
        /// </summary>
        /// <returns>The action for the command type - used for initializing new commands.</returns>
        public override int GetAction()
        {
            return (int)MifareCommandAction.LoadKey;
        }

        /// <summary>
        ///     Gets the command name
        /// </summary>
        /// <returns>The command name</returns>
        public override string GetCommandName()
        {
            return Localization.DisplayCommandLoad;
        }

        /// <summary>
        ///     Gets the APDU command to send to the reader.
        /// </summary>
        /// <param name="fieldValues">The record field values to retrieve input parameters or set output results for this command</param>
        /// <returns>The APDU command to send to the reader.</returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            // The reader-level LoadKey uses instruction 0x82. The key bytes go in the data field,
            // and the final argument is passed fixed as 0x04.
            var command = new ApduCommand(0xFF, 0x82, KeyLocation.GetValue(fieldValues),
                                            KeyIndex.GetValue(fieldValues), KeyValue.GetValue(fieldValues),
                                            0x04);
            return command;
        }
    }
}
