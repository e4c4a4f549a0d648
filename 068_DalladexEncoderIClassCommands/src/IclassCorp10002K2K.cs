/*
 * Base class for the Corp 1000 2K/2K subfamily. Both of its actions read one card block and decode
 * a field from it. CreateSmartCommand builds, for each action, a wrapper command whose one-entry
 * sub-command list holds an IccRead of block 7. GetSupportedActions lists every enum member under
 * its translated short name.
 */
using System.Collections.Generic;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.DataObjects;
using Dalladex.UiLocalization;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IClassCorp10002K2K base class
    /// </summary>
    [System.Serializable]
    public abstract class IclassCorp10002K2K : IclassCardCommand
    {
        /// <summary>
        /// Get SubFamily
        /// </summary>
        /// <returns></returns>
        public override int GetSubFamily()
        {
            return (int) IclassCardCommandSubFamily.Corp10002K2K;
        }

        /// <summary>
        /// Get Supported Actions
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, int> GetSupportedActions()
        {
            Dictionary<string, int> actions = new Dictionary<string, int>();

            foreach (var value in typeof (IclassCorp10002K2KAction).GetEnumValues())
            {
                // There is no null check, so every IclassCorp10002K2KAction member needs a case in
                // CreateSmartCommand or the next line throws.
                var command = CreateSmartCommand(new SmartCommandCommandType {Action = (int) System.Enum.Parse(typeof(IclassCorp10002K2KAction), value.ToString())});

                // Short names are used, so the actions are listed as "Read Card Number" and "Read
                // Facility Code" before translation.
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
            // A new list is made on each call, and the returned wrapper keeps it as its
            // sub-command list.
            var smartCommandList = new SmartCommandList();
            IccRead smartCommand;

            switch (smartCommandCommandType.Action)
            {
                case (int) IclassCorp10002K2KAction.ReadCardNumber:
                    // The nested initializer sets FixedValue on the CompositeByte that IccRead's
                    // constructor already created, so P2 is 0x07 and Le keeps its 0x08.
                    smartCommand = new IccRead { BlockNumberLsb = { FixedValue = 0x07 } };
                    smartCommandList.Add(smartCommand);
                    return new IccCorp10002K2KReadCardNumber(IclassCardCommandSubFamily.Corp10002K2K, smartCommandList);
                case (int) IclassCorp10002K2KAction.ReadFacilityCode:
                    // Same block 7 read as the card number case; only the wrapper's parsing
                    // differs.
                    smartCommand = new IccRead { BlockNumberLsb = { FixedValue = 0x07 } };
                    smartCommandList.Add(smartCommand);
                    return new IccCorp10002K2KReadFacilityCode(IclassCardCommandSubFamily.Corp10002K2K, smartCommandList);
            }

            // Any other action number returns null.
            return null;
        }

        /// <summary>
        /// Corp10002K2K commands
        /// </summary>
        public enum IclassCorp10002K2KAction
        {
            /// <summary>
            /// Corp 1000 2K2K Read Card Number
            /// </summary>
            ReadCardNumber = 0,
            /// <summary>
            /// Corp 1000 2K2K Read Facility Code
            /// </summary>
            ReadFacilityCode
        }
    }
}
