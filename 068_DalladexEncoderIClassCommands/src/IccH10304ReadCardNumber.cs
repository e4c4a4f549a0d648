/*
 * Reads a card number from an H10304 card. Unlike the plain shift-and-mask readers, it joins three
 * separate bit runs from the read block. IclassH10304.CreateSmartCommand provides one IccRead
 * sub-command. ParseResponseList decodes the single reply into 4 big-endian bytes and copies its
 * status bytes.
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
  public class IccH10304ReadCardNumber : IclassH10304
  {
    public IclassCardCommandSubFamily SubFamily { get; set; }

    public SmartCommandList CommandList { get; set; }

    /// <summary>
    /// SubFamily stays 0, GenericIClassCard, after this constructor. GetSubFamily reports it until
    /// it is assigned.
    /// </summary>
    public IccH10304ReadCardNumber()
    {
      CommandList = new SmartCommandList();
    }

    public IccH10304ReadCardNumber(IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
    {
      SubFamily = subFamily;
      CommandList = commandList;
    }

    public override int GetAction()
    {
      return (Int32)IclassH10304Action.ReadCardNumber;
    }

    public override String GetCommandName()
    {
      return "Read Card Number H10304";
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
    /// Only a single response is decoded. A null list or any other count returns status 0x00 0x00
    /// with no data, and a failed response returns its status bytes with no data.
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

          // On a little-endian host, byte 5 is the high byte of this 24-bit value. The block needs
          // at least 8 bytes.
          Int32 all24Bits  = BitConverter.ToInt32(new Byte[] { memoryBlock[7], memoryBlock[6], memoryBlock[5], 0x00 }, 0);
          // Moves bits 20 to 22 of the value into result bits 16 to 18.
          Int32 bits20_22 = (all24Bits >> 4) & 0x070000;
          // Moves bits 14 to 18 into result bits 11 to 15.
          Int32 bits14_18 = (all24Bits >> 3) & 0x00F800;
          // Moves bits 1 to 11 into result bits 0 to 10.
          Int32 bits1_11  = (all24Bits >> 1) & 0x0007FF;         
          // The result is a 19-bit number. Bits 0, 12, 13, 19 and 23 of the value are ignored.
          // 0xFFFFFF gives 0x7FFFF, and 0x003000, which has only bits 12 and 13 set, gives 0.
          Int32 cardNumber =  bits20_22 | bits14_18 | bits1_11;
          
          returnValue.Status1 = response.Status1;
          returnValue.Status2 = response.Status2;

          Byte[] data = BitConverter.GetBytes(cardNumber);
          // Reversal makes the output big-endian on a little-endian host, so 0x7FFFF becomes 00 07
          // FF FF.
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
