/*
 * Builds the one H10302 command, a card-number read, and lists it for display. CreateSmartCommand
 * wraps a single IccRead with block-number low byte 7 in IccH10302ReadCardNumber. That parser
 * requires exactly one response. GetSupportedActions builds the command once only to get its
 * translated short name.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.IClassCommands
{
  [Serializable]
  public abstract class IclassH10302 : IclassCardCommand
  {
    public enum IclassH10302Action
    {
      ReadCardNumber = 0,
    }

    public override Int32 GetSubFamily()
    {
      return (Int32)IclassCardCommandSubFamily.H10302;
    }

    public override Dictionary<String, Int32> GetSupportedActions()
    {
      Dictionary<String, Int32> supportedActions = new Dictionary<String, Int32>();

      foreach (Object value in Enum.GetValues(typeof(IclassH10302Action)))
      {
        SmartCommandCommandType action = new SmartCommandCommandType();
        // Parsing the enum's own name back gives the action number 0.
        action.Action = (Int32)Enum.Parse(typeof(IclassH10302Action), value.ToString());
        String actionName = UiLocalizationUtilities.Translate(IclassH10302.CreateSmartCommand(action).GetShortCommandName());
        supportedActions.Add(actionName, Convert.ToInt16(value));
      }

      return supportedActions;
    }

    public static SmartCommand.SmartCommand CreateSmartCommand(SmartCommandCommandType smartCommandCommandType)
    {
      SmartCommandList commandList = new SmartCommandList();

      // Any Action other than 0 returns null.
      switch (smartCommandCommandType.Action)
      {
        case (Int32)IclassH10302Action.ReadCardNumber:

          IccRead iccRead1 = new IccRead();
          iccRead1.BlockNumberLsb.FixedValue = 0x07;
          commandList.Add(iccRead1);

          return new IccH10302ReadCardNumber(IclassCardCommandSubFamily.H10302, commandList);
      }

      return null;
    }
  }
}
