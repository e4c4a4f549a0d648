/*
 * Reads the facility code from an H10304 card. It gathers scattered bits from a 32-bit window of
 * the read block. IclassH10304.CreateSmartCommand sets up one IccRead sub-command.
 * ParseResponseList decodes the single reply into a big-endian 4-byte code and keeps the reply's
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
  public class IccH10304ReadFacilityCode : IclassH10304
  {
    public IclassCardCommandSubFamily SubFamily { get; set; }

    public SmartCommandList CommandList { get; set; }

    /// <summary>
    /// SubFamily is left at 0, GenericIClassCard, so GetSubFamily reports that value until the
    /// property is set.
    /// </summary>
    public IccH10304ReadFacilityCode()
    {
      CommandList = new SmartCommandList();
    }

    public IccH10304ReadFacilityCode(IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
    {
      SubFamily = subFamily;
      CommandList = commandList;
    }

    public override int GetAction()
    {
      return (Int32)IclassH10304Action.ReadFacilityCode;
    }

    public override String GetCommandName()
    {
      return "Read Facility Code H10304";
    }

    public override String GetShortCommandName()
    {
      return "Read Facility Code";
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
    /// A null list or any count other than one yields status 0x00 0x00 and no data. A failed reply
    /// yields its own status bytes and no data.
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
          
          // On a little-endian host, bytes 3 to 6 form a 32-bit value with byte 3 highest. The
          // block needs at least 7 bytes. If byte 3 is 0x80 or more, the value is negative, but
          // the masks below keep the sign bits out of the result.
          Int32 all32Bits       = BitConverter.ToInt32(new Byte[] { memoryBlock[6], memoryBlock[5], memoryBlock[4], memoryBlock[3] }, 0);
          // Value bits 15 to 27 become result bits 2 to 14.
          Int32 bits7_14        = (all32Bits >> 13) & 0x7FFC;
          // Value bit 11 becomes result bit 1.
          Int32 bits4_5         = (all32Bits >> 10) & 0x0002;
          // Value bit 5 becomes result bit 0.
          Int32 bit3            = (all32Bits >> 5) & 0x0001;                     
          // The code spans at most 15 bits. With bytes 3 to 6 all FF, the parts give 0x7FFC, 0x2
          // and 0x1, for a total of 0x7FFF.
          Int32 facilityCode    = bits7_14 | bits4_5 | bit3;
          
          returnValue.Status1 = response.Status1;
          returnValue.Status2 = response.Status2;

          Byte[] data = BitConverter.GetBytes(facilityCode);
          // Reversing the host-order bytes gives big-endian output on a little-endian host, for
          // example 00 00 7F FF.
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
