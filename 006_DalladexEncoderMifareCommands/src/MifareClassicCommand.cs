using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Descendants for this class implement different MIFARE Classic commands.
    ///     Commands are initialized with a Class and Instruction.
    /// </summary>
    [Serializable]
    public abstract class MifareClassicCommand : MifareCommand
    {
        #region Enums

        /// <summary>
        ///     Content of the Action field which must map to the command buttons
        /// </summary>
        public enum MifareCommandAction
        {
            /// <summary>
            /// These values are stored in command definitions and mapped to buttons, so existing
            /// numbers must not change.
            /// </summary>
            GetData = 0,
            LoadKey = 1,
            GeneralAuthenticate = 2,
            ReadBinary = 3,
            UpdateBinary = 4,
            GetAtr = 5,
            // Not connected to any button
            CustomCommand = 9999
        }

        #endregion

        /// <summary>
        ///     Returns the sub-family associated with the command
        /// </summary>
        public override int GetSubFamily()
        {
            return (int) MifareCommandSubFamily.Classic;
        }

        /// <summary>
        ///     Returns a Dictionary of MifareCommandAction and their value as the Dictionary item pair for all supported actions
        ///     for this command. This abstract method must be implemented per command as the MCC supports all while the custom
        ///     command supports a subset.
        ///     The subset is because the command must correspond to an ISO standard.
        /// </summary>
        public override Dictionary<string, int> GetSupportedActions()
        {
            Dictionary<string, int> commandActions = new Dictionary<string, int>();
            // Each action is turned into a command only to read its display name, then translated.
            // Two actions with the same translated name would make Add throw.
            foreach (MifareCommandAction value in Enum.GetValues(typeof(MifareCommandAction)))
            {
                string actionName =
                    UiLocalizationUtilities.Translate(
                        CreateSmartCommand(new SmartCommandCommandType { Action = (int)Enum.Parse(typeof(MifareCommandAction), value.ToString()) })
                            .GetCommandName());

                commandActions.Add(actionName, Convert.ToInt16(value));
            }
            return commandActions;
        }

        /// <summary>
        ///     Returns the appropriate command object of a specific action and subfamily based on the passed SmartCommand type
        /// </summary>
        /// <param name="smartCommandCommandType"></param>
        public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
        {
            // An unknown action returns null, so callers that use the result directly would fail.
            SmartCommand.SmartCommand command;

            switch (smartCommandCommandType.Action)
            {
                case (int)MifareCommandAction.GetData:
                    command = new MccGetData();
                    break;

                case (int)MifareCommandAction.LoadKey:
                    command = new MccLoadKey();
                    break;

                case (int)MifareCommandAction.GeneralAuthenticate:
                    command = new MccGeneralAuthenticate();
                    break;

                case (int)MifareCommandAction.ReadBinary:
                    command = new MccReadBinary();
                    break;

                case (int)MifareCommandAction.UpdateBinary:
                    command = new MccUpdateBinary();
                    break;

                case (int)MifareCommandAction.GetAtr:
                    command = new MccGetAtr();
                    break;

                case (int)MifareCommandAction.CustomCommand:
                    command = new MccCustomCommand();
                    break;

                default:
                    command = null;
                    break;
            }

            return command;
        }

        /// <summary>
        /// Returns a new custom command object of MCC's type.
        /// </summary>
        public static CustomCommand CreateCustomCommand()
        {
            return new MccCustomCommand();
        }
    }
}
