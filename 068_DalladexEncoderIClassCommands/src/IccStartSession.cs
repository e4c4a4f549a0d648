using Dalladex.Encoder.PCSC;
using System.Collections.Generic;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccStartSession command
    /// </summary>
    public class IccStartSession : GenericIClassCommand
    {
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            // Not in the selectable list of GenericIClassCommand, so it is only created by direct
            // action value.
            return (int) GenericIClassCardCommandAction.StartSession;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Start Session";
        }
        /// <summary>
        /// Is Card Attribute Command
        /// </summary>
        /// <returns></returns>
        public override bool IsCardAttributeCommand()
        {
            return false;
        }
        /// <summary>
        /// Get Apdu Command instance
        /// </summary>
        /// <returns></returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            // P1 0x00, P2 0x01 with no data and Le 0x00; EndSession swaps P1 and P2 on the same
            // instruction.
            return new ApduCommand(0x84, 0x72, 0x00, 0x01, null, 0x00);
        }
    }

    /// <summary>
    /// IccAuthenticate command
    /// </summary>
    public class IccAuthenticate : GenericIClassCommand
    {
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) GenericIClassCardCommandAction.Authenticate;
        }
        /// <summary>
        ///Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Authenticate";
        }
        /// <summary>
        /// Is Card Attribute Command
        /// </summary>
        /// <returns></returns>
        public override bool IsCardAttributeCommand()
        {
            return false;
        }
        /// <summary>
        /// Get Apdu Command instance
        /// </summary>
        /// <returns></returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            // Sent with P2 0x21, no data and Le 0x00.
            return new ApduCommand(0x84, 0x88, 0x00, 0x21, null, 0x00);
        }
    } 

    /// <summary>
    /// IccEndSession command
    /// </summary>
    public class IccEndSession : GenericIClassCommand
    {
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) GenericIClassCardCommandAction.EndSession;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            // Returns an empty name, so it must not be passed through the translated action list
            // where it would become a key.
            return string.Empty;
        }
        /// <summary>
        /// Is Card Attribute Command
        /// </summary>
        /// <returns></returns>
        public override bool IsCardAttributeCommand()
        {
            return false;
        }
        /// <summary>
        /// Get Apdu Command instance
        /// </summary>
        /// <returns></returns>
        public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
        {
            // Same instruction as StartSession with P1 and P2 swapped.
            return new ApduCommand(0x84, 0x72, 0x01, 0x00, null,0x00);
        }
    }
}
