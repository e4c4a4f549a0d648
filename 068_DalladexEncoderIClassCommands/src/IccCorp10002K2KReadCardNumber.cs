/*
 * Turns the single response of its sub-command list into a card number. The sub-family and list
 * come from the constructor; IclassCorp10002K2K.CreateSmartCommand fills the list with one IccRead
 * of block 7. ParseResponseList takes that one response and, on the Omnikey 5x27 SDK path,
 * rebuilds block 7 from PAC bits. It then returns a 20-bit card number as four bytes, most
 * significant first, along with the card's status words.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccCorp10002K2KReadCardNumber command
    /// </summary>
    [Serializable]
    public class IccCorp10002K2KReadCardNumber : IclassCorp10002K2K
    {
         /// <summary>
        /// SubFamily
        /// </summary>
        public IclassCardCommand.IclassCardCommandSubFamily SubFamily { get; set; }
        /// <summary>
        /// CommandList
        /// </summary>
        public SmartCommandList CommandList { get; set; }

        /// <summary>
        /// IccCorp10002K2KReadCardNumber
        /// </summary>
        public IccCorp10002K2KReadCardNumber()
        {
            // The default constructor leaves SubFamily at the enum's default value and supplies an
            // empty list.
            CommandList = new SmartCommandList();
        }
        /// <summary>
        /// IccCorp10002K2KReadCardNumber
        /// </summary>
        /// <param name="subFamily"></param>
        /// <param name="commandList"></param>
        public IccCorp10002K2KReadCardNumber(IclassCardCommand.IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
        {
            // The list is stored by reference, so later changes to the caller's list show up in
            // GetSubCommandList.
            SubFamily = subFamily;
            CommandList = commandList;
        }
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) IclassCorp10002K2KAction.ReadCardNumber;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Read Card Number Corp 1000 2K2K";
        }
        /// <summary>
        /// Get Short Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetShortCommandName()
        {
            return "Read Card Number";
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
        /// Get Pac Bits Command
        /// </summary>
        /// <returns></returns>
        public override bool IsPacBitsCommand()
        {
            return true;
        }
        /// <summary>
        /// Get SubFamily
        /// </summary>
        /// <returns></returns>
        public override int GetSubFamily() 
        { 
            // Returns the stored property, which replaces the base class's fixed Corp10002K2K
            // value.
            return (int)SubFamily; 
        }
        /// <summary>
        /// Contains Sub Commands
        /// </summary>
        /// <returns></returns>
        public override bool ContainsSubCommands()
        {
            return true;
        }
        /// <summary>
        /// Get Sub Command List
        /// </summary>
        /// <returns></returns>
        public override SmartCommandList GetSubCommandList()
        {
            return CommandList;
        }
        /// <summary>
        /// Expects exactly one response, matching the single read in the sub-command list.
        /// </summary>
        public override ApduResponse ParseResponseList(List<ApduResponse> responseList, SecureCommunicationMethod communincationMethod)
        {
            ApduResponse myReponse = new ApduResponse();
            // A null list or any count other than one gives status 00 00 and leaves Data unset.
            if ((responseList == null) || (responseList.Count != 1))
            {
                myReponse.Status1 = 0x00;
                myReponse.Status2 = 0x00;

                return myReponse;
            }
            ApduResponse response = responseList[0];
            // On a failed response the card's status words pass through unchanged and Data stays
            // unset.
            if (!response.Success)
            {
                myReponse.Status1 = response.Status1;
                myReponse.Status2 = response.Status2;
                return myReponse;
            }
            byte[] iclassCardData;
            // The SDK path returns PAC bits, so block 7 is rebuilt from them. Other methods use
            // the response bytes as read. In both cases indexes 5 to 7 must exist.
            if (communincationMethod == SecureCommunicationMethod.Omnikey5x27Sdk)
                iclassCardData = Utilities.GetMemoryBlockFromPacBits(response.Data, 7);
            else
                iclassCardData = response.Data;
            // On a little-endian host the three bytes form data[5]<<16 | data[6]<<8 | data[7].
            // Dropping bit 0 and keeping 20 bits gives the card number. Example: 12 34 57 gives
            // 0x123457, which shifts to 0x91A2B, and masking keeps 0x91A2B = 596523.
            int cardNumber = (BitConverter.ToInt32(new byte[] { iclassCardData[7], iclassCardData[6], iclassCardData[5], 0x00 }, 0) >> 1) & 0xFFFFF; // 20 bits from 5th byte
            myReponse.Status1 = response.Status1;
            myReponse.Status2 = response.Status2;
            // BitConverter writes in machine order; reversing on a little-endian host puts the
            // most significant byte first, so 596523 becomes 00 09 1A 2B.
            var dataReverse = BitConverter.GetBytes(cardNumber);
            Array.Reverse(dataReverse);
            myReponse.Data = dataReverse;
            return myReponse;
        }
    }
}
