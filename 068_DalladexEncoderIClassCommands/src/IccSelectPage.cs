using System;
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccSelectPage command
    /// </summary>
    [Serializable]
    public class IccSelectPage : GenericIClassCommand
    {
        /// <summary>
        /// PageNumber
        /// </summary>
         public CompositeByte PageNumber { get; set; }
        /// <summary>
        /// DataRequest
        /// </summary>
        public CompositeByte DataRequest { get; set; }
        /// <summary>
        /// Le
        /// </summary>
        public CompositeByte Le { get; set; }

        /// <summary>
        /// IccSelectPage
        /// </summary>
        public IccSelectPage()
        {
            // PageNumber has no fixed value and is resolved from fieldValues at APDU build time.
            PageNumber = new CompositeByte();
            DataRequest = new CompositeByte { FixedValue = 0x00 };
            // Le of 8 asks for one 8-byte block of data.
            Le = new CompositeByte { FixedValue = 0x08 };
        }

        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) GenericIClassCardCommandAction.SelectPage;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Select Page";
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
            // All three bytes resolve through fieldValues, unlike IccRead which uses only fixed
            // values.
            return new ApduCommand(0x84, 0xA6, PageNumber.GetValue(fieldValues),DataRequest.GetValue(fieldValues),null, Le.GetValue(fieldValues));
        }
    }
}
