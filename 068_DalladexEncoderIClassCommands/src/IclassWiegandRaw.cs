using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.DataObjects;
using Dalladex.UiLocalization;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IClassWiegandRaw base class
    /// </summary>
    [System.Serializable]
    public abstract class IclassWiegandRaw : IclassCardCommand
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
        /// Get Supported Actions
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, int> GetSupportedActions()
        {
            // Built per call; keys are translated short names, so duplicate translations would
            // make Add throw.
            Dictionary<string, int> actions = new Dictionary<string, int>();

            foreach (var value in typeof (IclassWiegandRawAction).GetEnumValues())
            {
                var command = CreateSmartCommand(new SmartCommandCommandType {Action = (int) System.Enum.Parse(typeof(IclassWiegandRawAction), value.ToString())});
                // The factory returns null for every action here, so this skip keeps the loop from
                // dereferencing null and the result is empty.
                if (command == null)
                    continue;

                var localized = UiLocalizationUtilities.Translate(command.GetShortCommandName());
                actions.Add(localized, System.Convert.ToInt16(value));
            }

            return actions;
        }

        /// <summary>
        /// Crea commands code
        /// </summary>
        /// <param name="smartCommandCommandType"></param>
        /// <returns></returns>
        public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
        {
            // No action is mapped, so every request yields null.
            return null;
        }

        /// <summary>
        /// Wiegand Raw commands
        /// </summary>
        public enum IclassWiegandRawAction
        {
            /// <summary>
            /// Wiegand Raw Read Card Number
            /// </summary>
            ReadCardNumber = 0,
            /// <summary>
            /// Wiegand Raw Read Facility Code
            /// </summary>
            ReadFacilityCode
        }
    }
}
