/*
 * Represents a compound command that reads the facility code from an H10320-format iClass card,
 * parallel to the H10302 variant. Its work is the list held in CommandList, which starts empty or
 * is supplied with a sub-family. ContainsSubCommands returning true points callers to that list.
 * GetAction, the name methods and GetSubFamily return fixed values or the stored enum as an int.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;

namespace Dalladex.Encoder.IClassCommands
{
    [Serializable]
    public class IccH10320ReadFacilityCode : IclassH10320
    {
        /// <summary>
        /// Returned unchanged by GetSubCommandList, so any reassignment here changes what callers
        /// execute.
        /// </summary>
        public SmartCommandList CommandList { get; set; }
        public IclassCardCommand.IclassCardCommandSubFamily SubFamily { get; set; }

        /// <summary>
        /// Leaves SubFamily at the enum's zero value, so GetSubFamily returns 0 until it is
        /// assigned.
        /// </summary>
        public IccH10320ReadFacilityCode()
        {
            CommandList = new SmartCommandList();
        }

        public IccH10320ReadFacilityCode(
            IclassCardCommand.IclassCardCommandSubFamily subFamily,
            SmartCommandList commandList)
        {
            SubFamily = subFamily;
            CommandList = commandList;
        }

        // read commands have action == 1.
        #region IClassCommands Members

        public override int GetAction()
        {
            return 1; // read;
        }

        #endregion

        #region Command Members

        public override string GetCommandName()
        {
            return "Read Facility Code H10320";
        }

        public override string GetShortCommandName()
        {
            return "Read Facility Code";
        }

        public override bool IsCardAttributeCommand()
        {
            return false;
        }

        #endregion

        #region CompoundCommand Members

        public override int GetSubFamily()
        {
            // The enum cast yields its underlying number, for example 0 for a default-built
            // instance.
            return (int)SubFamily;
        }

        public override bool ContainsSubCommands()
        {
            // Fixed true, so the sub-command list, not this object, carries the card operations.
            return true;
        }

        public override SmartCommandList GetSubCommandList()
        {
            return CommandList;
        }

        #endregion

        #region SmartCommand Members

        public override ApduResponse ParseResponseList(List<ApduResponse> responseList, Common.SecureCommunicationMethod communincationMethod)
        {
            return null;
        }

        #endregion
    }
}
