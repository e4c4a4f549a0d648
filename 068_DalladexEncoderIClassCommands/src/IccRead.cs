using System;
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccRead command
    /// </summary>
    [Serializable]
    public class IccRead : GenericIClassCommand
    {
        /// <summary>
        /// BlockNumberMsb
        /// </summary>
        public CompositeByte BlockNumberMsb { get; set; }
        /// <summary>
        /// BlockNumberLsb
        /// </summary>
        public CompositeByte BlockNumberLsb { get; set; }
        /// <summary>
        /// Le
        /// </summary>
        public CompositeByte Le { get; set; }

        /// <summary>
        /// IccRead
        /// </summary>
        public IccRead()
        {
            BlockNumberMsb = new CompositeByte();
            BlockNumberLsb = new CompositeByte();
            // Le of 8 reads one 8-byte block.
            Le = new CompositeByte { FixedValue = 0x08 };
        }

        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) GenericIClassCardCommandAction.ReadData;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Read";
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
            // Only the low 6 bits of the block number MSB are kept so the top bits are free for
            // the flag set next.
            int p1 = BlockNumberMsb.FixedValue & 0x3F;

            // Setting bit 7 forces the plain form. Example: MSB 0x05 becomes 0x85.
            p1 |= 0x80; // a9 b9 for encryption, currently we are not supporting encryption
            

            // Uses FixedValue directly, so field values passed in are ignored for the block number
            // and Le.
            return new ApduCommand(0x84, 0xB0, (byte)p1, BlockNumberLsb.FixedValue,null, Le.FixedValue);
        }
    }
}
