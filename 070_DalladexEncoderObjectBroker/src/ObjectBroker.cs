/*
 * Turns card-command descriptions into command objects and existing commands into matching control
 * objects. CreateSmartCommand reads the numeric Family of a command type and hands the whole type
 * to that family's own factory. GetSmartControl works down from a command's family to its
 * subfamily to its action, and builds a new control for each combination it recognises. Neither
 * method keeps any state, and both return null when nothing matches, so callers must check the
 * result before using it.
 */
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.ProximityCardCommands;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.MifareCommandControls;
using Dalladex.Encoder.ProximityCardCommandControls;
using Dalladex.Encoder.IClassCommandControls;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.SmartCommandControls;

namespace Dalladex.Encoder.ObjectBroker
{
    public static class ObjectBroker
    {
        /// <summary>
        /// The type is passed on unchanged, so the family factory picks its own subfamily and
        /// action from it. This method only chooses which factory to call.
        /// </summary>
        public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
        {
            // Family is an int, so each case casts its enum member to int for the comparison. A
            // number with no matching case reaches the default branch.
            switch (smartCommandCommandType.Family)
            {
                case (int)SmartCommand.SmartCommand.SmartCommandFamily.Mifare:
                    return MifareCommand.CreateSmartCommand(smartCommandCommandType);
                case (int)SmartCommand.SmartCommand.SmartCommandFamily.ProximityCard:
                    return ProximityCardCommand.CreateSmartCommand(smartCommandCommandType);
                case (int)SmartCommand.SmartCommand.SmartCommandFamily.IClass:
                    return IclassCardCommand.CreateSmartCommand(smartCommandCommandType);
                default:
                    // An unknown family yields null rather than an exception.
                    return null;
            }
        }

        /// <summary>
        /// Works in three levels: family, then subfamily where one applies, then action. Every
        /// combination without a branch drops through to the null at the end. The argument is used
        /// without a null check.
        /// </summary>
        public static SmartCommandCtl GetSmartControl(SmartCommand.SmartCommand smartCommand)
        {
            // The raw family number is cast to the enum so the switch can use named members. A
            // number matching none of them hits no case and ends in null.
            var family = (SmartCommand.SmartCommand.SmartCommandFamily)smartCommand.GetFamily();

            switch (family)
            {
                case SmartCommand.SmartCommand.SmartCommandFamily.Mifare:
                    // Only the Classic subfamily has controls. Any other Mifare subfamily skips
                    // the block, breaks, and returns null.
                    var subFamily = (MifareCommand.MifareCommandSubFamily)smartCommand.GetSubFamily();
                    if (subFamily == MifareCommand.MifareCommandSubFamily.Classic)
                    {
                        // The raw action number is read through the Mifare Classic action enum, so
                        // its values are only meaningful for this subfamily.
                        switch ((MifareClassicCommand.MifareCommandAction)smartCommand.GetAction())
                        {
                            case MifareClassicCommand.MifareCommandAction.GetData:
                                return new MccGetDataCtl();
                            case MifareClassicCommand.MifareCommandAction.LoadKey:
                                return new MccLoadKeyCtl();
                            case MifareClassicCommand.MifareCommandAction.GeneralAuthenticate:
                                return new MccGeneralAuthenticateCtl();
                            case MifareClassicCommand.MifareCommandAction.ReadBinary:
                                return new MccReadBinaryCtl();
                            case MifareClassicCommand.MifareCommandAction.UpdateBinary:
                                return new MccUpdateBinaryCtl();
                            case MifareClassicCommand.MifareCommandAction.CustomCommand:
                                // CustomCommandCtl takes the family as an int argument. The same
                                // control class is built here, for Proximity Card and for IClass,
                                // with a different value each time.
                                return new CustomCommandCtl((int)SmartCommand.SmartCommand.SmartCommandFamily.Mifare);
                            case MifareClassicCommand.MifareCommandAction.GetAtr:
                                // The same PccGetAtrCtl class serves GetAtr for all three
                                // families. The Family property set here is what tells those
                                // instances apart.
                                return new PccGetAtrCtl() { Family = SmartCommand.SmartCommand.SmartCommandFamily.Mifare };
                        }
                    }
                    // Reached when a Classic action has no case, or when the subfamily is not
                    // Classic. Either path leads to the null return.
                    break;
                case SmartCommand.SmartCommand.SmartCommandFamily.ProximityCard:
                    // Proximity Card has no subfamily check, so the action alone decides the
                    // control.
                    switch ((GenericProximityCardCommand.ProximityCardCommandAction)smartCommand.GetAction())
                    {
                        case GenericProximityCardCommand.ProximityCardCommandAction.GetAtr:
                            return new PccGetAtrCtl() { Family = SmartCommand.SmartCommand.SmartCommandFamily.ProximityCard };
                        case GenericProximityCardCommand.ProximityCardCommandAction.CustomCommand:
                            return new CustomCommandCtl((int)SmartCommand.SmartCommand.SmartCommandFamily.ProximityCard);
                    }
                    break;
                case SmartCommand.SmartCommand.SmartCommandFamily.IClass:
                    // Each IClass subfamily reads the raw action number through its own action
                    // enum. The same number can therefore name a different action depending on the
                    // subfamily.
                    var subFamilyI = (IclassCardCommand.IclassCardCommandSubFamily)smartCommand.GetSubFamily();
                    switch (subFamilyI)
                    {
                        case IclassCardCommand.IclassCardCommandSubFamily.GenericIClassCard:
                            switch ((GenericIClassCommand.GenericIClassCardCommandAction)smartCommand.GetAction())
                            {
                                case GenericIClassCommand.GenericIClassCardCommandAction.SelectPage:
                                    return new IccSelectPageCtl();
                                case GenericIClassCommand.GenericIClassCardCommandAction.ReadData:
                                    return new IccReadCtl();
                                case GenericIClassCommand.GenericIClassCardCommandAction.UpdateData:
                                    return new IccUpdateCtl();
                                case GenericIClassCommand.GenericIClassCardCommandAction.CustomCommand:
                                    return new CustomCommandCtl((int)SmartCommand.SmartCommand.SmartCommandFamily.IClass);
                                case GenericIClassCommand.GenericIClassCardCommandAction.GetAtr:
                                    return new PccGetAtrCtl() { Family = SmartCommand.SmartCommand.SmartCommandFamily.IClass };
                            }
                            break;

                        // Corp10002K2K, Corp1000, H10304 and H10301 all reuse IccReadCardNumberCtl
                        // and IccReadFacilityNumberCtl. The SubFamily initialiser is the only
                        // thing that distinguishes their instances.
                        case IclassCardCommand.IclassCardCommandSubFamily.Corp10002K2K:
                            switch ((IclassCorp10002K2K.IclassCorp10002K2KAction)smartCommand.GetAction())
                            {
                                case IclassCorp10002K2K.IclassCorp10002K2KAction.ReadCardNumber:
                                    return new IccReadCardNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.Corp10002K2K };
                                case IclassCorp10002K2K.IclassCorp10002K2KAction.ReadFacilityCode:
                                    return new IccReadFacilityNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.Corp10002K2K };
                            }
                            break;

                        case IclassCardCommand.IclassCardCommandSubFamily.Corp1000:
                            switch ((IclassCorp1000.IclassCorp1000Action)smartCommand.GetAction())
                            {
                                case IclassCorp1000.IclassCorp1000Action.ReadCardNumber:
                                    return new IccReadCardNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.Corp1000 };
                                case IclassCorp1000.IclassCorp1000Action.ReadFacilityCode:
                                    return new IccReadFacilityNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.Corp1000 };
                            }
                            break;

                        // H10320 supports only ReadCardNumber. Any other action breaks out and
                        // returns null.
                        case IclassCardCommand.IclassCardCommandSubFamily.H10320:
                            var tmpAction = (IclassH10320.IclassH10320Action)smartCommand.GetAction();
                            if (tmpAction == IclassH10320.IclassH10320Action.ReadCardNumber)
                            {
                                return new IccReadCardNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.H10320 };
                            }
                            break;

                        case IclassCardCommand.IclassCardCommandSubFamily.H10304:
                            switch ((IclassH10304.IclassH10304Action)smartCommand.GetAction())
                            {
                                case IclassH10304.IclassH10304Action.ReadCardNumber:
                                    return new IccReadCardNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.H10304 };
                                case IclassH10304.IclassH10304Action.ReadFacilityCode:
                                    return new IccReadFacilityNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.H10304 };
                            }
                            break;

                        // H10302 also has just ReadCardNumber, so any other action breaks out and
                        // returns null.
                        case IclassCardCommand.IclassCardCommandSubFamily.H10302:
                            var tmpAction2 = (IclassH10302.IclassH10302Action)smartCommand.GetAction();
                            if (tmpAction2 == IclassH10302.IclassH10302Action.ReadCardNumber)
                            {
                                return new IccReadCardNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.H10302 };
                            }
                            break;

                        case IclassCardCommand.IclassCardCommandSubFamily.H10301:
                            switch ((IclassH10301.IclassH10301Action)smartCommand.GetAction())
                            {
                                case IclassH10301.IclassH10301Action.ReadCardNumber:
                                    return new IccReadCardNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.H10301 };
                                case IclassH10301.IclassH10301Action.ReadFacilityCode:
                                    return new IccReadFacilityNumberCtl { SubFamily = IclassCardCommand.IclassCardCommandSubFamily.H10301 };
                            }
                            break;
                    }
                    // Reached by an IClass subfamily with no case, or by a subfamily whose action
                    // matched nothing.
                    break;
            }

            // This is the single fallback for every unmatched path. For example, a Mifare command
            // with a non-Classic subfamily, or a Proximity Card command whose action is neither
            // GetAtr nor CustomCommand, ends here with null.
            return null;
        }
    }
}
