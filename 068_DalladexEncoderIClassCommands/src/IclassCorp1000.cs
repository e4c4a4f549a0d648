/*
 * Builds Corp 1000 commands from an action number and lists those actions for display.
 * CreateSmartCommand gives each action a one-entry command list holding an IccRead with
 * block-number low byte 7, then wraps it in the matching command class. GetSupportedActions builds
 * each command only to read its short name.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
  [Serializable]
  public abstract class IclassCorp1000 : IclassCardCommand
  {
    public enum IclassCorp1000Action
    {
      ReadCardNumber = 0,

      ReadFacilityCode
    }

    public override Int32 GetSubFamily()
    {
      return (Int32)IclassCardCommandSubFamily.Corp1000;
    }

    public override Dictionary<String, Int32> GetSupportedActions()
    {
      Dictionary<String, Int32> supportedActions = new Dictionary<String, Int32>();

      // The translated short name becomes the key. Two actions sharing a name would make Add
      // throw.
      foreach (Object value in Enum.GetValues(typeof(IclassCorp1000Action)))
      {
        SmartCommandCommandType action = new SmartCommandCommandType();
        // Round-trips the enum value through its name to get the action number.
        action.Action = (Int32)Enum.Parse(typeof(IclassCorp1000Action), value.ToString());
        String actionName = UiLocalizationUtilities.Translate(IclassCorp1000.CreateSmartCommand(action).GetShortCommandName());
        supportedActions.Add(actionName, Convert.ToInt16(value));
      }

      return supportedActions;
    }

    public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
    {
      SmartCommandList commandList = new SmartCommandList();

      // An Action outside the enum returns null. GetSupportedActions only passes enum values, so
      // it always gets a command back.
      switch (smartCommandCommandType.Action)
      {
        case (Int32)IclassCorp1000Action.ReadCardNumber:

          IccRead iccRead1 = new IccRead();
          iccRead1.BlockNumberLsb.FixedValue = 0x07;
          commandList.Add(iccRead1);

          return new IccCorp1000ReadCardNumber(IclassCardCommandSubFamily.Corp1000, commandList);

        case (Int32)IclassCorp1000Action.ReadFacilityCode:

          IccRead iccRead2 = new IccRead();
          iccRead2.BlockNumberLsb.FixedValue = 0x07;
          commandList.Add(iccRead2);

          return new IccCorp1000ReadFacilityCode(IclassCardCommandSubFamily.Corp1000, commandList);
      }

      return null;
    }
  }
}
