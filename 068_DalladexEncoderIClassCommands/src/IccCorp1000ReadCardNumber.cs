/*
 * Reads a card number from a Corp 1000 card. IclassCorp1000.CreateSmartCommand builds this command
 * with a single IccRead in CommandList. The caller runs those sub-commands and passes the replies
 * back to ParseResponseList. That method copies the status bytes and returns the number as 4
 * big-endian bytes. The fixed overrides mark it as a PAC-bits command that has sub-commands, not a
 * card-attribute command.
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
  public class IccCorp1000ReadCardNumber : IclassCorp1000
  {
    public IclassCardCommandSubFamily SubFamily { get; set; }

    public SmartCommandList CommandList { get; set; }

    /// <summary>
    /// SubFamily stays at its default 0, GenericIClassCard, until it is set. GetSubFamily reports
    /// that value, not the Corp 1000 value of the base class.
    /// </summary>
    public IccCorp1000ReadCardNumber()
    {
      CommandList = new SmartCommandList();
    }

    public IccCorp1000ReadCardNumber(IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
    {
      SubFamily = subFamily;
      CommandList = commandList;
    }

    public override int GetAction()
    {
      return (Int32)IclassCorp1000Action.ReadCardNumber;
    }

    public override String GetCommandName()
    {
      return "Read Card Number Corp 1000";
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
    /// Needs exactly one response, to match the one read in CommandList. A null list or a list of
    /// any other size gives status 0x00 0x00 and no data. A failed response passes its status bytes
    /// through without data.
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
            memoryBlock = Utilities.GetMemoryBlockFromPacBits(response.Data, 0x07);
          }
          else
          {
            memoryBlock = response.Data;
          }

          // BitConverter follows host byte order, so on a little-endian host bytes 5, 6 and 7 form
          // a 24-bit value with byte 5 highest. The shift drops bit 0 and the mask keeps the next
          // 20 bits. Bytes FF FF FF give 0xFFFFFF >> 1 = 0x7FFFFF, masked to 0xFFFFF. The block
          // must hold at least 8 bytes, or the indexing throws.
          Int32 cardNumber = (0x00) |
                             ((BitConverter.ToInt32(new Byte[] { memoryBlock[7], memoryBlock[6], memoryBlock[5], 0x00 }, 0) >> 1) & 0xFFFFF);

          returnValue.Status1 = response.Status1;
          returnValue.Status2 = response.Status2;

          Byte[] data = BitConverter.GetBytes(cardNumber);
          // GetBytes returns host order, and the reverse makes the bytes big-endian on a
          // little-endian host, so 0xFFFFF is returned as 00 0F FF FF.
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
