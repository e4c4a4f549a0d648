/*
 * Reads a card number from an H10301 card. IclassH10301.CreateSmartCommand supplies one IccRead as
 * its sub-command. ParseResponseList turns the single reply into a 4-byte big-endian number and
 * keeps the reply's status bytes. The other overrides return fixed answers that mark it as a
 * PAC-bits command with sub-commands.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.IClassCommands
{
  [Serializable]
  public class IccH10301ReadCardNumber : IclassH10301
  {
    public IclassCardCommandSubFamily SubFamily { get; set; }

    public SmartCommandList CommandList { get; set; }

    /// <summary>
    /// A parameterless instance has SubFamily at 0, GenericIClassCard. GetSubFamily returns that
    /// stored value, not H10301, until the property is set.
    /// </summary>
    public IccH10301ReadCardNumber()
    {
      CommandList = new SmartCommandList();
    }

    public IccH10301ReadCardNumber(IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
    {
      SubFamily = subFamily;
      CommandList = commandList;
    }

    public override int GetAction()
    {
      return (Int32)IclassH10301Action.ReadCardNumber;
    }

    public override String GetCommandName()
    {
      return "Read Card Number H10301";
    }

    public override String GetShortCommandName()
    {
      return "Read Card Number";
    }

    public override Boolean IsCardAttributeCommand()
    {
      return false;
    }

    public override Boolean IsPacBitsCommand()
    {
      return true;
    }

    public override Int32 GetSubFamily()
    {
      return (Int32)SubFamily;
    }

    public override Boolean ContainsSubCommands()
    {
      return true;
    }

    public override SmartCommandList GetSubCommandList()
    {
      return CommandList;
    }

    /// <summary>
    /// Any count other than one response, or a null list, returns status 0x00 0x00 and no data. An
    /// unsuccessful reply keeps its own status bytes, but no data is set.
    /// </summary>
    public override ApduResponse ParseResponseList(List<ApduResponse> responseList, SecureCommunicationMethod communincationMethod)
    {
      // Create return value
      ApduResponse returnValue = new ApduResponse();

      // Verify that we have one valid response from reader
      if (responseList != null && responseList.Count == 1)
      {
        ApduResponse response = responseList[0];
        if (response.Success)
        {
          Byte[] memoryBlock;

          // Before we grab the values we need to check to see if this was an enhanced or standard secure channel communication
          if (communincationMethod == SecureCommunicationMethod.Omnikey5x27Sdk)
          {
            // With the Omnikey5x27Sdk method, the block comes from
            // Utilities.GetMemoryBlockFromPacBits with 7. With any other method, the raw reply
            // data is used as is.
            memoryBlock = Utilities.GetMemoryBlockFromPacBits(response.Data, 0x07);
          }
          else
          {
            memoryBlock = response.Data;
          }

          // The card number is 16-bits
          Int32 cardNumber = (0x00) |
                             ((BitConverter.ToInt32(new Byte[] { memoryBlock[7], memoryBlock[6], memoryBlock[5], 0x00 }, 0) >> 1) & 0xFFFF);

          returnValue.Status1 = response.Status1;
          returnValue.Status2 = response.Status2;

          Byte[] data = BitConverter.GetBytes(cardNumber);
          // Reversing host-order bytes gives big-endian output on a little-endian host, for
          // example 0x1A2B as 00 00 1A 2B.
          Array.Reverse(data);
          returnValue.Data = data;
        }
        else
        {
          returnValue.Status1 = response.Status1;
          returnValue.Status2 = response.Status2;
        }
      }
      else
      {
        returnValue.Status1 = 0x00;
        returnValue.Status2 = 0x00;
      }

      return returnValue;
    }
  }
}
