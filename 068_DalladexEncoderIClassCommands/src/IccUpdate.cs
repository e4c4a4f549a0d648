using System;
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccUpdate command
    /// </summary>
    [Serializable]
    public class IccUpdate : GenericIClassCommand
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
        /// Data
        /// </summary>
        public CompositeByteArray Data { get; set; }

        /// <summary>
        /// IccUpdate
        /// </summary>
        public IccUpdate()
        {
            BlockNumberMsb = new CompositeByte();
            BlockNumberLsb = new CompositeByte();
            Data = new CompositeByteArray();
        }

        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) GenericIClassCardCommandAction.UpdateData;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Update";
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
            // Only the low 6 bits of the block number MSB are kept so bit 7 can be set below.
            int p1 = BlockNumberMsb.FixedValue & 0x3F;

            // Setting bit 7 forces the plain form. Example: MSB 0x41 becomes 0xC1.
            p1 |= 0x80; // a9 b9 for encryption, currently we are not supporting encryption

            // Only the data resolves through fieldValues; block bytes come from FixedValue.
            return new ApduCommand(0x84, 0xD6, (byte)p1, BlockNumberLsb.FixedValue, Data.GetValue(fieldValues), 0x00);
        }
    }
}
