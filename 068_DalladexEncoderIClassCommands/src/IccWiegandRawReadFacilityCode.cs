using System;
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccWiegandRawReadFacilityCode command
    /// </summary>
    [Serializable]
    public class IccWiegandRawReadFacilityCode : IclassWiegandRaw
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
        /// IccWiegandRawReadFacilityCode
        /// </summary>
        public IccWiegandRawReadFacilityCode()
        {
            // The default constructor leaves SubFamily at its enum default; only CommandList is
            // initialised.
            CommandList = new SmartCommandList();
        }

        /// <summary>
        /// IccWiegandRawReadFacilityCode
        /// </summary>
        /// <param name="subFamily"></param>
        /// <param name="commandList"></param>
        public IccWiegandRawReadFacilityCode(IclassCardCommand.IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
        {
            // The list is stored as given, not copied.
            SubFamily = subFamily;
            CommandList = commandList;
        }
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int)IclassWiegandRawAction.ReadFacilityCode;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Read Facility Code Wiegand Raw";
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
            // Returns the stored value rather than the base class Generic constant.
            return (int)SubFamily; 
        }
        /// <summary>
        /// Contains Sub Commands
        /// </summary>
        /// <returns></returns>
        public override bool ContainsSubCommands()
        {
            // Reports sub-commands even though the default list is empty.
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
            // Callers must handle a null response from this parser.
            return null;
        }
    }
}
