/*
 * Reads a card number from an H10320 card. IclassH10320.CreateSmartCommand creates it with one
 * IccRead in CommandList. ParseResponseList takes the single reply, copies its status bytes, and
 * returns the decoded number as 4 big-endian bytes. The constant overrides mark it as a PAC-bits
 * command with sub-commands.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.Common;
using Dalladex.UiLocalization;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.IClassCommands
{
  [Serializable]
  public class IccH10320ReadCardNumber : IclassH10320
  {
    public IclassCardCommandSubFamily SubFamily { get; set; }

    public SmartCommandList CommandList { get; set; }

    /// <summary>
    /// This constructor leaves SubFamily at 0, GenericIClassCard, which GetSubFamily reports until
    /// it is set.
    /// </summary>
    public IccH10320ReadCardNumber()
    {
      CommandList = new SmartCommandList();
    }

    public IccH10320ReadCardNumber(IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
    {
      SubFamily = subFamily;
      CommandList = commandList;
    }

    public override int GetAction()
    {
      return (Int32)IclassH10320Action.ReadCardNumber;
    }

    public override String GetCommandName()
    {
      return "Read Card Number H10320";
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
    /// The list must be non-null with exactly one response. Otherwise the result has status 0x00
    /// 0x00 and no data. An unsuccessful response returns its status bytes only.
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
            // The Omnikey5x27Sdk path takes the block through Utilities.GetMemoryBlockFromPacBits
            // with 7. Other methods use the reply bytes unchanged.
            memoryBlock = Utilities.GetMemoryBlockFromPacBits(response.Data, 0x07);
          }
          else
          {
            memoryBlock = response.Data;
          }

          // This reader shifts by 4, not 1, so bits 4 to 23 of the 24-bit value are kept. On a
          // little-endian host byte 5 is highest: 0x123456 >> 4 = 0x12345, unchanged by the 20-bit
          // mask. The block needs at least 8 bytes.
          Int32 cardNumber = (0x00) |
                             ((BitConverter.ToInt32(new Byte[] { memoryBlock[7], memoryBlock[6], memoryBlock[5], 0x00 }, 0) >> 4) & 0xFFFFF);

          returnValue.Status1 = response.Status1;
          returnValue.Status2 = response.Status2;

          Byte[] data = BitConverter.GetBytes(cardNumber);
          // Reversal yields big-endian bytes on a little-endian host, so 0x12345 becomes 00 01 23
          // 45.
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
