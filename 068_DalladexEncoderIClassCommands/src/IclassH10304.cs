/*
 * Builds H10304 commands from an action number and lists them for display. Each action gets a new
 * list with one IccRead whose block-number low byte is 7. The card-number and facility-code
 * classes both decode from that one block. GetSupportedActions creates each command once just to
 * get its short name.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
  [Serializable]
  public abstract class IclassH10304 : IclassCardCommand
  {
    public enum IclassH10304Action
    {
      ReadCardNumber = 0,

      ReadFacilityCode
    }

    public override Int32 GetSubFamily()
    {
      return (Int32)IclassCardCommandSubFamily.H10304;
    }

    public override Dictionary<String, Int32> GetSupportedActions()
    {
      Dictionary<String, Int32> supportedActions = new Dictionary<String, Int32>();

      // The key is the translated short name. Equal names for two actions would make Add throw.
      foreach (Object value in Enum.GetValues(typeof(IclassH10304Action)))
      {
        SmartCommandCommandType action = new SmartCommandCommandType();
        action.Action = (Int32)Enum.Parse(typeof(IclassH10304Action), value.ToString());
        String actionName = UiLocalizationUtilities.Translate(IclassH10304.CreateSmartCommand(action).GetShortCommandName());
        supportedActions.Add(actionName, Convert.ToInt16(value));
      }

      return supportedActions;
    }

    public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
    {
      SmartCommandList commandList = new SmartCommandList();

      // An Action value outside the enum leads to a null return. Callers other than
      // GetSupportedActions must handle null.
      switch (smartCommandCommandType.Action)
      {
        case (Int32)IclassH10304Action.ReadCardNumber:

          IccRead iccRead1 = new IccRead();
          iccRead1.BlockNumberLsb.FixedValue = 0x07;
          commandList.Add(iccRead1);

          return new IccH10304ReadCardNumber(IclassCardCommandSubFamily.H10304, commandList);

        case (Int32)IclassH10304Action.ReadFacilityCode:

          IccRead iccRead2 = new IccRead();
          iccRead2.BlockNumberLsb.FixedValue = 0x07;
          commandList.Add(iccRead2);

          return new IccH10304ReadFacilityCode(IclassCardCommandSubFamily.H10304, commandList);
      }

      return null;
    }
  }
}
