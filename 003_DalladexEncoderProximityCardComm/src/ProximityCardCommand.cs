/*
 * Models the proximity/smart card command family as a small class hierarchy with factories that
 * turn a SmartCommandCommandType into a concrete command. ProximityCardCommand.CreateSmartCommand
 * picks a branch by sub-family and passes generic requests to
 * GenericProximityCardCommand.CreateSmartCommand. That factory picks by action and yields
 * PccGetAtr or PccCustomCommand, and unknown values give null. The sub-family and action lists are
 * built by walking the enums and reading each member's translated name. PccCustomCommand is
 * outside the generic branch, so it repeats the family and sub-family ids and borrows those lists
 * from a generic command.
 */
namespace Dalladex.Encoder.ProximityCardCommands
{
    using System;
    using System.Collections.Generic;
    using Dalladex.Encoder.PCSC;
    using Dalladex.Encoder.SmartCommand;
    using Dalladex.UiLocalization;

    [Serializable]
    public abstract class ProximityCardCommand : SmartCommand
    {
        public override int GetFamily()
        {
            return (int)SmartCommandTypes.Family.ProxSmartCard;
        }

        public enum ProximityCardCommandSubFamily
        {
            ProximityCard = (int)SmartCommandTypes.SubFamily.ProxGeneric
        }

        public override Dictionary<string, int> GetSupportedSubFamilies()
        {
            Dictionary<string, int> subFamilies = new Dictionary<string, int>();
            // The enum has one member, so the result holds a single entry: the translated caption
            // mapped to the ProxGeneric id.
            foreach (var subFamily in Enum.GetValues(typeof(ProximityCardCommandSubFamily)))
            {
                subFamilies.Add(GetSubFamilyDisplayName((int)subFamily).Translate(), (int)subFamily);
            }

            return subFamilies;
        }

        /// <summary>
        /// Ignores its argument and returns the same untranslated caption for any id.
        /// </summary>
        public override string GetSubFamilyDisplayName(int family) => Localization.SubFamilyProxSmart;

        public static SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
        {
            // Only ProxGeneric is routed here, and the nested factory then switches on Action, so
            // both fields must match for a non-null result.
            switch (smartCommandCommandType.SubFamily)
            {
                case (int)SmartCommandTypes.SubFamily.ProxGeneric:
                    return GenericProximityCardCommand.CreateSmartCommand(smartCommandCommandType);
            }

            return null;
        }
    }

    [Serializable]
    public abstract class GenericProximityCardCommand : ProximityCardCommand
    {
        public override int GetSubFamily()
        {
            return (int)SmartCommandTypes.SubFamily.ProxGeneric;
        }

        public enum ProximityCardCommandAction
        {
            GetAtr = 0,
            CustomCommand = 9999,
        }

        public override Dictionary<string, int> GetSupportedActions()
        {
            Dictionary<string, int> actions = new Dictionary<string, int>();
            foreach (var action in Enum.GetValues(typeof(ProximityCardCommandAction)))
            {
                // Inside this class the unqualified call binds to the hiding factory below, which
                // reads only Action, so the other fields can stay unset. Parsing the name back
                // gives the same value, for example GetAtr maps to 0.
                string actionName = CreateSmartCommand(new SmartCommandCommandType()
                {
                    Action = (int)Enum.Parse(typeof(ProximityCardCommandAction), action.ToString())
                }).GetCommandName().Translate();

                // The translated names are the keys, so two actions that translate to the same
                // text would make Add throw. Both values, 0 and 9999, fit in a short.
                actions.Add(actionName, Convert.ToInt16(action));
            }

            return actions;
        }

        /// <summary>
        /// Hides the base factory with the same signature, and callers reach it directly or through
        /// ProximityCardCommand.CreateSmartCommand.
        /// </summary>
        public new static SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
        {
            switch (smartCommandCommandType.Action)
            {
                case (int)ProximityCardCommandAction.GetAtr:
                    return new PccGetAtr();
                case (int)ProximityCardCommandAction.CustomCommand:
                    return new PccCustomCommand();
            }

            return null;
        }

        public static CustomCommand CreateCustomCommand() => new PccCustomCommand();
    }

    [Serializable]
    public class PccGetAtr : GenericProximityCardCommand
    {
        public override int GetAction()
        {
            return (int)ProximityCardCommandAction.GetAtr;
        }

        public override string GetCommandName()
        {
            return Localization.DisplayCommandGetAtr;
        }

        /// <summary>
        /// Marks this as a request for a card attribute rather than a byte-built command, and the
        /// attribute it names is the ATR string.
        /// </summary>
        public override bool IsCardAttributeCommand()
        {
            return true;
        }

        public override Pcsc.CardAttributes GetCommandCardAttribute()
        {
            return Pcsc.CardAttributes.AtrString;
        }
    }

    [Serializable]
    public class PccCustomCommand : CustomCommand
    {
        public PccCustomCommand()
        {
            // Gives each APDU part (class, instruction, P1, P2, Lc, Le, data) an empty composite
            // object before any editing.
            Class = new DataObjects.CompositeByte();
            Instruction = new DataObjects.CompositeByte();
            P1 = new DataObjects.CompositeByte();
            P2 = new DataObjects.CompositeByte();
            Lc = new DataObjects.CompositeByte();
            Le = new DataObjects.CompositeByte();
            Data = new DataObjects.CompositeByteArray();
        }

        public override int GetAction()
        {
            return (int)GenericProximityCardCommand.ProximityCardCommandAction.CustomCommand;
        }

        public override bool IsCardAttributeCommand()
        {
            return false;
        }

        public override int GetFamily()
        {
            return (int)SmartCommandTypes.Family.ProxSmartCard;
        }

        public override Dictionary<string, int> GetSupportedSubFamilies()
        {
            // Borrows the generic command's list so the custom command offers the same sub-family.
            // Action is left unset, so this relies on its default matching a known action, because
            // an unknown one makes the factory return null.
            return ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType()
            {
                Family = (int)SmartCommandTypes.Family.ProxSmartCard,
                SubFamily = (int)SmartCommandTypes.SubFamily.ProxGeneric
            }).GetSupportedSubFamilies();
        }

        public override int GetSubFamily()
        {
            return (int)SmartCommandTypes.SubFamily.ProxGeneric;
        }

        public override Dictionary<string, int> GetSupportedActions()
        {
            // Borrows the generic action list the same way, which includes both GetAtr and this
            // command's own CustomCommand entry.
            return ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType()
            {
                Family = (int)SmartCommandTypes.Family.ProxSmartCard,
                SubFamily = (int)SmartCommandTypes.SubFamily.ProxGeneric
            }).GetSupportedActions();
        }
    }
}
