/*
 * Custom APDU command for the generic iClass subfamily. It starts with an empty composite value
 * for every APDU field and reports the iClass family, the generic subfamily and action 9999. Its
 * subfamily list is taken from a generic command built by IclassCardCommand.CreateSmartCommand.
 * Its action list is rebuilt from GenericIClassCommand's enum through
 * GenericIClassCommand.CreateSmartCommand, so names and numbers come from those classes rather
 * than being repeated here.
 */
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccCustomCommand command
    /// </summary>
    [System.Serializable]
    public class IccCustomCommand : CustomCommand
    {
        /// <summary>
        /// IccCustomCommand
        /// </summary>
        public IccCustomCommand()
        {
            // Each APDU part gets its own empty object, so reading a field of a fresh command
            // never meets null.
            Class = new CompositeByte();
            Instruction = new CompositeByte();
            P1 = new CompositeByte();
            P2 = new CompositeByte();
            Lc = new CompositeByte();
            Le = new CompositeByte();
            Data = new CompositeByteArray();
        }
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            // This is 9999, the number GenericIClassCommand.CreateSmartCommand maps back to
            // IccCustomCommand.
            return (int) GenericIClassCommand.GenericIClassCardCommandAction.CustomCommand;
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
        /// Get Card Family
        /// </summary>
        /// <returns></returns>
        public override int GetFamily()
        {
            return (int) IclassCardCommand.IclassCardCommandFamily.IclassCommands;
        }
        /// <summary>
        ///Get Supported SubFamilies
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, int> GetSupportedSubFamilies()
        {
            // Only family and subfamily are set and Action keeps its default. The built command is
            // used only to ask for its subfamily list.
            var subFamilies = IclassCardCommand.CreateSmartCommand(
                new SmartCommandCommandType
                {
                    Family = (int) IclassCardCommand.IclassCardCommandFamily.IclassCommands,
                    SubFamily = (int) IclassCardCommand.IclassCardCommandSubFamily.GenericIClassCard
                }).GetSupportedSubFamilies();

            return subFamilies;
        }
        /// <summary>
        /// Get SubFamily
        /// </summary>
        /// <returns></returns>
        public override int GetSubFamily()
        {
            return (int) IclassCardCommand.IclassCardCommandSubFamily.GenericIClassCard;
        }
        /// <summary>
        /// Get Supported Actions
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, int> GetSupportedActions()
        {
            Dictionary<string, int> actions = new Dictionary<string, int>();

            foreach (var value in typeof (GenericIClassCommand.GenericIClassCardCommandAction).GetEnumValues())
            {
                var executeOtherCommand = (GenericIClassCommand.GenericIClassCardCommandAction) value;
                switch (executeOtherCommand)
                {
                    // Same filter as GenericIClassCommand.GetSupportedActions except that GetAtr
                    // is left out, giving four entries.
                    case GenericIClassCommand.GenericIClassCardCommandAction.SelectPage:
                    case GenericIClassCommand.GenericIClassCardCommandAction.ReadData:
                    case GenericIClassCommand.GenericIClassCardCommandAction.UpdateData:
                    case GenericIClassCommand.GenericIClassCardCommandAction.CustomCommand:
                        break;
                    default:
                        continue;
                }

                // Only Action is set, because GenericIClassCommand.CreateSmartCommand switches on
                // Action alone.
                var command = GenericIClassCommand.CreateSmartCommand(
                    new SmartCommandCommandType
                    {
                        Action = (int) ((GenericIClassCommand.GenericIClassCardCommandAction) value)
                    });

                // Dictionary.Add throws if two of the names translate to the same text.
                var localized = UiLocalization.UiLocalizationUtilities.Translate(command.GetCommandName());
                // A plain int cast replaces the Int16 conversion used in GenericIClassCommand.
                // Both give the same number for these members.
                actions.Add(localized, (int) value);
            }

            return actions;
        }
    }
}
