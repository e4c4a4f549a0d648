using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;
using static Dalladex.Encoder.MifareCommands.MifareCommand;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    /// A free-form APDU command that belongs to the Classic sub-family. All header bytes come from
    /// record fields or fixed values.
    /// </summary>
    public class MccCustomCommand : CustomCommand
    {
        #region Constructors

        /// <summary>
        ///     Creates an instance of a command object of this type using default values
        /// </summary>
        public MccCustomCommand()
        {
            Class = new CompositeByte();
            Instruction = new CompositeByte();
            P1 = new CompositeByte();
            P2 = new CompositeByte();
            Lc = new CompositeByte();
            Le = new CompositeByte();
            Data = new CompositeByteArray();
        }

        #endregion Constructors

        public override int GetAction()
        {
            return (int)MifareClassicCommand.MifareCommandAction.CustomCommand;
        }

        public override bool IsCardAttributeCommand()
        {
            return false;
        }

        public override int GetFamily()
        {
            return (int)MifareCommandFamily.Mifare;
        }

        /// <summary>
        ///     Returns a Dictionary of MifareCommandSubFamily names and their values as the Dictionary item pair for all
        ///     supported subfamilies for this command. This abstract method must be implemented per command as the MCC supports
        ///     all while the custom command supports a subfamily.
        ///     The subfamily is because the command must correspond to an ISO standard.
        /// </summary>
        public override Dictionary<string, int> GetSupportedSubFamilies()
        {
            // Supported sub-families are taken from the command the factory creates for the
            // Classic sub-family.
            return MifareCommand.CreateSmartCommand(new SmartCommandCommandType{Family = (int) MifareCommandFamily.Mifare, SubFamily = (int) MifareCommandSubFamily.Classic}).GetSupportedSubFamilies();
        }

        public override int GetSubFamily()
        {
            return (int)MifareCommandSubFamily.Classic;
        }

        /// <summary>
        ///     Returns a Dictionary of MifareCommandAction and their value as the Dictionary item pair for all supported actions
        ///     for this command. This abstract method must be implemented per command as the MCC supports all while the custom
        ///     command supports a subset.
        ///     The subset is because the command must correspond to an ISO standard.
        /// </summary>
        public override Dictionary<string, int> GetSupportedActions()
        {
            // This lists the same actions as MifareClassicCommand.GetSupportedActions, including
            // CustomCommand itself, so both lists must be kept in step.
            var commandActions = new Dictionary<string, int>();
            foreach (MifareClassicCommand.MifareCommandAction value in System.Enum.GetValues(typeof(MifareClassicCommand.MifareCommandAction)))
            {
                string actionName =
                    UiLocalizationUtilities.Translate(
                        MifareClassicCommand.CreateSmartCommand(new SmartCommandCommandType { Action = (int)System.Enum.Parse(typeof(MifareClassicCommand.MifareCommandAction), value.ToString()) })
                            .GetCommandName());

                commandActions.Add(actionName, System.Convert.ToInt16(value));
            }
            return commandActions;
        }
    }
}
