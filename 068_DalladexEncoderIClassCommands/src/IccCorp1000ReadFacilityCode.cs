using System;
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccCorp1000ReadFacilityCode command
    /// </summary>
    [Serializable]
    public class IccCorp1000ReadFacilityCode : IclassCorp1000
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
        /// IccCorp1000ReadFacilityCode
        /// </summary>
        public IccCorp1000ReadFacilityCode()
        {
            // The default constructor leaves SubFamily at its enum default; only CommandList is
            // initialised so serialization and GetSubCommandList never see null.
            CommandList = new SmartCommandList();
        }
        /// <summary>
        /// IccCorp1000ReadFacilityCode
        /// </summary>
        /// <param name="subFamily"></param>
        /// <param name="commandList"></param>
        public IccCorp1000ReadFacilityCode(IclassCardCommand.IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
        {
            // The factory passes the one-element IccRead list here; it is kept as given, not
            // copied.
            SubFamily = subFamily;
            CommandList = commandList;
        }
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) IclassCorp1000Action.ReadFacilityCode;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Read Facility Code Corp 1000";
        }
        /// <summary>
        /// Get Short Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetShortCommandName()
        {
            return "Read Facility Code";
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
            // Returns the stored value rather than the base class constant, so a
            // default-constructed instance reports the enum default.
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
        /// Parse Response List
        /// </summary>
        /// <param name="responseList"></param>
        /// <param name="communincationMethod"></param>
        /// <returns></returns>
        public override ApduResponse ParseResponseList(List<ApduResponse> responseList, SecureCommunicationMethod communincationMethod)
        {
            ApduResponse myReponse = new ApduResponse();
            // Exactly one response is expected, matching the single read in the sub-command list;
            // anything else yields status 0x00 0x00 and no data.
            if ((responseList == null) || (responseList.Count != 1))
            {
                myReponse.Status1 = 0x00;
                myReponse.Status2 = 0x00;

                return myReponse;
            }
            ApduResponse response = responseList[0];
            // A failed read passes the card's status words through unchanged with no data.
            if (!response.Success)
            {
                myReponse.Status1 = response.Status1;
                myReponse.Status2 = response.Status2;
                return myReponse;
            }
            byte[] iclassCardData;
            // In PAC mode the raw PAC bits are first unpacked into an 8-byte block-7 image so the
            // offsets below match a plain block read.
            if (communincationMethod == SecureCommunicationMethod.Omnikey5x27Sdk)
                iclassCardData = Utilities.GetMemoryBlockFromPacBits(response.Data, 7);
            else
                iclassCardData = response.Data;
            // Bytes 3..5 are placed little-endian into an int, shifted right 5 and masked to 12
            // bits. Example: bytes 3..5 = 0x00 0x20 0x20 gives 0x002020 >> 5 = 0x101, masked to
            // 0x101 = 257.
            int facilityCode = (BitConverter.ToInt32(new byte[] { iclassCardData[5], iclassCardData[4], iclassCardData[3], 0x00 }, 0) >> 5) & 0xFFF; // 12 lsb from 3rd byte
            myReponse.Status1 = response.Status1;
            myReponse.Status2 = response.Status2;
            // BitConverter is little-endian on this platform, so reversing yields the value as 4
            // big-endian bytes.
            var dataReverse = BitConverter.GetBytes(facilityCode);
            Array.Reverse(dataReverse);
            myReponse.Data = dataReverse;
            return myReponse;
        }
    }
}
