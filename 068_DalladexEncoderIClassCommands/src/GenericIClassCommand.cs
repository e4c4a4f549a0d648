/*
 * Base class for the generic iClass subfamily. It reports the GenericIClassCard subfamily, builds
 * a list of offered actions and maps an action number to a new concrete command object.
 * GetSupportedActions walks the nested action enum and keeps a subset of it. For each kept action
 * it asks IclassCardCommand.CreateSmartCommand for a command, reads that command's name and stores
 * the translated name against the action number. The static CreateSmartCommand is the factory that
 * IccCustomCommand calls directly; it returns a fresh instance on each call, or null for an
 * unknown action.
 */
using System.Collections.Generic;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// GenericIClassCommand base class
    /// </summary>
    [System.Serializable]
    public abstract class GenericIClassCommand : IclassCardCommand
    {
        /// <summary>
        /// Get SubFamily
        /// </summary>
        /// <returns></returns>
        public override int GetSubFamily()
        {
            return (int) IclassCardCommandSubFamily.GenericIClassCard;
        }

        /// <summary>
        /// Get Supported actions
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, int> GetSupportedActions()
        {
            Dictionary<string, int> actions = new Dictionary<string, int>();

            // Enum values are visited in ascending numeric order, so CustomCommand (9999) comes
            // last.
            foreach (var value in typeof (GenericIClassCardCommandAction).GetEnumValues())
            {
                var executeOtherCommand = (GenericIClassCardCommandAction) value;
                switch (executeOtherCommand)
                {
                    // Only these five actions are listed. Authenticate, StartSession and
                    // EndSession fall to the default branch and are skipped.
                    case GenericIClassCardCommandAction.SelectPage:
                    case GenericIClassCardCommandAction.ReadData:
                    case GenericIClassCardCommandAction.UpdateData:
                    case GenericIClassCardCommandAction.GetAtr:
                    case GenericIClassCardCommandAction.CustomCommand:
                        break;
                    default:
                        // This moves on to the next enum value, so nothing is created or added for
                        // an excluded action.
                        continue;
                }

                // Enum.Parse on the value's own name gives the same number as casting value
                // directly. The request carries the family, subfamily and action, which
                // IclassCardCommand.CreateSmartCommand uses to pick the command.
                var command = IclassCardCommand.CreateSmartCommand(new SmartCommandCommandType {Family= (int) IclassCardCommandFamily.IclassCommands,SubFamily=(int)IclassCardCommandSubFamily.GenericIClassCard , Action = (int)System.Enum.Parse(typeof(GenericIClassCardCommandAction), value.ToString())});

                var localized = UiLocalizationUtilities.Translate(command.GetCommandName());
                // The key is the translated name and the value is the action number.
                // Dictionary.Add throws if two actions translate to the same text. Every member,
                // up to 9999, fits in Int16.
                actions.Add(localized, System.Convert.ToInt16(value));
            }

            return actions;
        }

        /// <summary>
        /// Create Generic command
        /// </summary>
        /// <param name="smartCommandCommandType"></param>
        /// <returns></returns>
        public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
        {
            // A new instance is created on every call, so a caller can configure the result
            // without touching other commands.
            switch (smartCommandCommandType.Action)
            {
                case (int)GenericIClassCardCommandAction.StartSession:
                    return new IccStartSession();
                case (int)GenericIClassCardCommandAction.SelectPage:
                    return new IccSelectPage();
                case (int)GenericIClassCardCommandAction.Authenticate:
                    return new IccAuthenticate();
                case (int)GenericIClassCardCommandAction.ReadData:
                    return new IccRead();
                case (int)GenericIClassCardCommandAction.UpdateData:
                    return new IccUpdate();
                case (int)GenericIClassCardCommandAction.EndSession:
                    return new IccEndSession();
                case (int)GenericIClassCardCommandAction.GetAtr:
                    return new IccGetAtr();
                case (int)GenericIClassCardCommandAction.CustomCommand:
                    return new IccCustomCommand();
            }

            // Any number without a case returns null, for example 7 or a value from another
            // subfamily's enum.
            return null;
        }

        /// <summary>
        /// Create Custom command
        /// </summary>
        /// <returns></returns>
        public static CustomCommand CreateCustomCommand()
        {
            // Shortcut for the CustomCommand case of CreateSmartCommand, typed as the
            // CustomCommand base.
            return new IccCustomCommand();
        }

        /// <summary>
        /// Action
        /// </summary>
        public enum GenericIClassCardCommandAction
        {
            /// <summary>
            /// SelectPage command
            /// </summary>
            SelectPage = 0,
            /// <summary>
            /// Authenticate command
            /// </summary>
            Authenticate = 1,
            /// <summary>
            /// ReadData command
            /// </summary>
            ReadData = 2,
            /// <summary>
            /// UpdateData command
            /// </summary>
            UpdateData = 3,
            /// <summary>
            /// StartSession command
            /// </summary>
            StartSession = 4,
            /// <summary>
            /// EndSession command
            /// </summary>
            EndSession = 5,
            /// <summary>
            /// GetAtr command
            /// </summary>
            GetAtr = 6,
            /// <summary>
            /// Custom command
            /// </summary>
            CustomCommand = 9999
        }
    }
}
