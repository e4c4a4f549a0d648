/*
 * Builds H10301 commands from an action number and publishes those actions by translated short
 * name. For both actions, CreateSmartCommand puts one IccRead with block-number low byte 7 into a
 * new list. The readers' parsers expect exactly one response per run, which matches this single
 * read.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
  [Serializable]
  public abstract class IclassH10301 : IclassCardCommand
  {
    public enum IclassH10301Action
    {
      ReadCardNumber = 0,

      ReadFacilityCode
    }

    public override Int32 GetSubFamily()
    {
      return (Int32)IclassCardCommandSubFamily.H10301;
    }

    public override Dictionary<String, Int32> GetSupportedActions()
    {
      Dictionary<String, Int32> supportedActions = new Dictionary<String, Int32>();

      // Each action is built once only to read its short name. The two names differ, so Add does
      // not collide.
      foreach (Object value in Enum.GetValues(typeof(IclassH10301Action)))
      {
        SmartCommandCommandType action = new SmartCommandCommandType();
        action.Action = (Int32)Enum.Parse(typeof(IclassH10301Action), value.ToString());
        String actionName = UiLocalizationUtilities.Translate(IclassH10301.CreateSmartCommand(action).GetShortCommandName());
        supportedActions.Add(actionName, Convert.ToInt16(value));
      }

      return supportedActions;
    }

    public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
    {
      SmartCommandList commandList = new SmartCommandList();

      // An unknown Action falls through and returns null. GetSupportedActions only passes defined
      // enum values, so it never receives null.
      switch (smartCommandCommandType.Action)
      {
        case (Int32)IclassH10301Action.ReadCardNumber:

          IccRead iccRead1 = new IccRead();
          iccRead1.BlockNumberLsb.FixedValue = 0x07;
          commandList.Add(iccRead1);

          return new IccH10301ReadCardNumber(IclassCardCommandSubFamily.H10301, commandList);

        case (Int32)IclassH10301Action.ReadFacilityCode:

          IccRead iccRead2 = new IccRead();
          iccRead2.BlockNumberLsb.FixedValue = 0x07;
          commandList.Add(iccRead2);

          return new IccH10301ReadFacilityCode(IclassCardCommandSubFamily.H10301, commandList);
      }

      return null;
    }
  }
}
