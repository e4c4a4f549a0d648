/*
 * Reads the facility code from an H10301 card. IclassH10301.CreateSmartCommand gives it one
 * IccRead sub-command. ParseResponseList takes the single reply and returns the code as 4
 * big-endian bytes along with the reply's status bytes. The constant overrides flag it as a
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
  public class IccH10301ReadFacilityCode : IclassH10301
  {
    public IclassCardCommandSubFamily SubFamily { get; set; }

    public SmartCommandList CommandList { get; set; }

    /// <summary>
    /// Without the other constructor, SubFamily remains 0, GenericIClassCard, and GetSubFamily
    /// reports that value until it is assigned.
    /// </summary>
    public IccH10301ReadFacilityCode()
    {
      CommandList = new SmartCommandList();
    }

    public IccH10301ReadFacilityCode(IclassCardCommandSubFamily subFamily, SmartCommandList commandList)
    {
      SubFamily = subFamily;
      CommandList = commandList;
    }

    public override int GetAction()
    {
      return (Int32)IclassH10301Action.ReadFacilityCode;
    }

    public override String GetCommandName()
    {
      return "Read Facility Code H10301";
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
    /// The reply list must be non-null and hold exactly one entry. Otherwise the result carries
    /// status 0x00 0x00 and no data. A failed reply passes its status bytes through with no data.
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

          // On a little-endian host, bytes 4 and 5 form a 16-bit value with byte 4 high. Its bits
          // 1 to 8 become the code: 12 34 gives 0x1234 >> 1 = 0x091A, masked to 0x1A. This takes
          // bits 1 to 7 of byte 5 and bit 0 of byte 4. The H10301 card-number read takes bit 0 of
          // byte 5, so the two fields do not overlap.
          Int32 facilityCode = (0x00) |
                               ((BitConverter.ToInt32(new Byte[] { memoryBlock[5], memoryBlock[4], 0x00, 0x00 }, 0) >> 1) & 0xFF);

          returnValue.Status1 = response.Status1;
          returnValue.Status2 = response.Status2;

          Byte[] data = BitConverter.GetBytes(facilityCode);
          // Reversing the host-order bytes produces big-endian output on a little-endian host, so
          // 0x1A becomes 00 00 00 1A.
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
