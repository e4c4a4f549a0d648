/*
 * Base class for the iClass command family. It lists the sub-families, gives their display names,
 * and routes command creation to each sub-family's factory. GetSupportedSubFamilies pairs each
 * translated display name with its numeric value. CreateSmartCommand uses the SubFamily field of a
 * SmartCommandCommandType to pick the matching static factory, and that factory then uses Action
 * to build a concrete command.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.IClassCommands
{
  [Serializable]
  public abstract class IclassCardCommand : SmartCommand.SmartCommand
  {
    public enum IclassCardCommandFamily
    {
      IclassCommands = (int)SmartCommandFamily.IClass
    }

    /// <summary>
    /// The values are 0 and 2 through 7, with no member for 1. Casting 1, or any other unlisted
    /// number, falls outside every switch case below.
    /// </summary>
    public enum IclassCardCommandSubFamily
    {
      GenericIClassCard = 0,
      
      H10301 = 2,

      H10302 = 3,

      H10304 = 4,

      H10320 = 5,

      Corp1000 = 6,

      Corp10002K2K = 7
    }

    public override int GetFamily()
    {
      return 2;
    }

    public override Dictionary<String, Int32> GetSupportedSubFamilies()
    {
      Dictionary<String, Int32> subFamilyList = new Dictionary<String, Int32>();

      // The dictionary is keyed by translated name, and Add throws on a duplicate key. If two
      // display names translated to the same text, this loop would throw.
      foreach (Int32 subFamily in Enum.GetValues(typeof(IclassCardCommandSubFamily)))
      {
        subFamilyList.Add(UiLocalizationUtilities.Translate(GetSubFamilyDisplayName(subFamily)), subFamily);
      }

      return subFamilyList;
    }

    /// <summary>
    /// An unknown value such as 1 or 8 falls through the switch and gets the generic text.
    /// </summary>
    public override String GetSubFamilyDisplayName(int subFamily)
    {
      switch ((IclassCardCommandSubFamily)subFamily)
      {
        case IclassCardCommandSubFamily.GenericIClassCard:

          return "Generic iClass Card Commands";

        case IclassCardCommandSubFamily.H10301:

          return "H10301 Card Commands";

        case IclassCardCommandSubFamily.H10302:

          return "H10302 Card Commands";

        case IclassCardCommandSubFamily.H10304:

          return "H10304 Card Commands";

        case IclassCardCommandSubFamily.H10320:

          return "H10320 Card Commands";

        case IclassCardCommandSubFamily.Corp1000:

          return "Corp 1000 Card Commands";

        case IclassCardCommandSubFamily.Corp10002K2K:

          return "Corp 1000 2K/2K Card Commands";
      }

      return "Generic iClass Card Commands";
    }

    /// <summary>
    /// An unlisted SubFamily returns null, so callers must check for null. Each sub-family factory
    /// also checks its own Action value.
    /// </summary>
    public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
    {
      switch (smartCommandCommandType.SubFamily)
      {
        case (Int32)IclassCardCommandSubFamily.GenericIClassCard:

          return GenericIClassCommand.CreateSmartCommand(smartCommandCommandType);

        case (Int32)IclassCardCommandSubFamily.H10301:

          return IclassH10301.CreateSmartCommand(smartCommandCommandType);

        case (Int32)IclassCardCommandSubFamily.H10302:

          return IclassH10302.CreateSmartCommand(smartCommandCommandType);
        
        case (Int32)IclassCardCommandSubFamily.H10304:

          return IclassH10304.CreateSmartCommand(smartCommandCommandType);

        case (Int32)IclassCardCommandSubFamily.H10320:

          return IclassH10320.CreateSmartCommand(smartCommandCommandType);

        case (Int32)IclassCardCommandSubFamily.Corp1000:

          return IclassCorp1000.CreateSmartCommand(smartCommandCommandType);

        case (Int32)IclassCardCommandSubFamily.Corp10002K2K:

          return IclassCorp10002K2K.CreateSmartCommand(smartCommandCommandType);
      }

      return null;
    }
  }
}
