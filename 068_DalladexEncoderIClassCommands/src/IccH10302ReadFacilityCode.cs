/*
 * Represents a compound command that reads the facility code from an H10302-format iClass card. It
 * does no card I/O of its own. Instead it carries a sub-command list, which starts empty or is
 * passed in with a sub-family. It tells callers to fetch that list, since ContainsSubCommands
 * returns true. The other overrides report a fixed read action, display names and the stored
 * sub-family as an integer.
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
    public class IccH10302ReadFacilityCode : IclassH10302
    {
        /// <summary>
        /// Starts with an empty sub-command list. SubFamily keeps the enum's default (zero) value
        /// until it is set.
        /// </summary>
        public IccH10302ReadFacilityCode()
        {
            CommandList = new SmartCommandList();
        }

        /// <summary>
        /// Both arguments are stored as given, with no null or consistency checks.
        /// </summary>
        public IccH10302ReadFacilityCode(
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
            return 1;
        }

        #endregion

        #region Command Members

        public override string GetCommandName()
        {
            return "Read Facility Code H10302";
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
            // Converts the enum to its underlying integer. A command built with the parameterless
            // constructor yields 0 here.
            return (int) this.SubFamily;
        }

        public override bool ContainsSubCommands()
        {
            // Returning true directs callers to the list from GetSubCommandList for the actual
            // steps.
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

        public SmartCommandList CommandList { get; set; }
        public IclassCardCommand.IclassCardCommandSubFamily SubFamily { get; set; }
    }
}
