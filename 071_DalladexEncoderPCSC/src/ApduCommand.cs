/*
 * Models a command sent to a card as the four header bytes, optional data and an expected reply
 * length, and ConvertToBuffer turns it into the byte layout CLA INS P1 P2, a length byte, the
 * data, then an optional final reply-length byte. ToString prints the same fields as hex for logs.
 * Every field is a settable property, so a command can be filled in by the six-argument
 * constructor or field by field before serializing.
 */
using System;
using System.Text;

namespace Dalladex.Encoder.PCSC
{
    public class ApduCommand
    {
        public ApduCommand()
        {
        }

        public ApduCommand(byte classID, byte instructionID, byte paramP1, byte paramP2, byte[] data, byte recvLengthExpected)
        {
            ClassofInstruction = classID;
            InstructionCode = instructionID;
            ParamP1 = paramP1;
            ParamP2 = paramP2;
            Data = data;
            RecvLengthExpected = recvLengthExpected;
        }

        public byte ClassofInstruction { get; set; }
        public byte InstructionCode { get; set; }
        public byte ParamP1 { get; set; }
        public byte ParamP2 { get; set; }

        public byte[] Data { get; set; }

        public byte RecvLengthExpected { get; set; }

        /// <summary>
        /// Returns the APDU command buffer
        /// </summary>
        /// <param name="includeRecieveLength">Include one byte that indicates how many recieve bytes are expected</param>
        /// <returns></returns>
        public byte[] ConvertToBuffer(bool includeRecieveLength)
        {
            //Five bytes required for an empty command APDU header according to ISO 7816-4
            int headerSize = includeRecieveLength ? 6 : 5;

            byte[] commandData = Data;

            byte[] buffer = commandData == null ? new byte[headerSize] : new byte[headerSize + commandData.Length];

            buffer[0] = this.ClassofInstruction;
            buffer[1] = this.InstructionCode;
            buffer[2] = this.ParamP1;
            buffer[3] = this.ParamP2;
            // The length byte is the buffer size minus the header, which is the data length: 3
            // data bytes with the receive length gives 9 - 6 = 3. With null data it is 0 and is
            // still written. Data longer than 255 bytes wraps in the byte cast, so 256 bytes gives
            // 0.
            buffer[4] = (byte)(buffer.Length - headerSize);

            if (commandData != null && buffer.Length > headerSize)
                Array.Copy(commandData, 0, buffer, 5, commandData.Length);

            // The reply-length byte always takes the last slot, after data copied from index 5:
            // with 3 data bytes it lands at index 8.
            if (includeRecieveLength)
                buffer[buffer.Length - 1] = this.RecvLengthExpected;

            return buffer;
        }

        public override string ToString()
        {
            byte[] data = Data;

            string dataString = null;
            byte dataLength = 0;

            if (data != null)
            {
                StringBuilder sb = new StringBuilder(data.Length * 2);

                foreach (byte b in data)
                    sb.AppendFormat("{0:X02}", b);

                dataString = "Data=" + sb.ToString();
                // The P3 shown is only the data length, never RecvLengthExpected. With null Data
                // it prints 00 and no Data= part.
                dataLength = (byte)data.Length;
            }

            StringBuilder commstr = new StringBuilder();
            commstr.AppendFormat("Class={0:X02} Ins={1:X02} P1={2:X02} P2={3:X02} P3={4:X02} ",
                ClassofInstruction, InstructionCode, ParamP1, ParamP2, dataLength);

            if (data != null)
                commstr.Append(dataString);

            return commstr.ToString();
        }
    }
}
