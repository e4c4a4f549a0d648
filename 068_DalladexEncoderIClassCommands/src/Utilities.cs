/*
 * Rebuilds one 8-byte user memory block (7, 8 or 9) from a PAC bits buffer. Byte 1 holds a block
 * number stored plus one, and byte 2 holds a bit offset. Bytes are copied from index 2 + that
 * number downward into a buffer read as a little-endian integer, stopping at the block's first
 * index and zero-filling the rest. The value is then shifted right by the offset, masked to the
 * copied bits and returned most significant byte first. Block 7 spans indexes 3 to 10, block 8
 * spans 11 to 18 and block 9 spans 19 to 26.
 */
using System;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// Utilities Class 
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Get MemoryBlockFromPacBits
        /// </summary>
        /// <param name="pacBits"></param>
        /// <param name="memoryBlockNumber"></param>
        /// <returns></returns>
        public static byte[] GetMemoryBlockFromPacBits(byte[] pacBits, int memoryBlockNumber)
        {
            if (pacBits == null)
                return null;
            // Indexes 1 and 2 are read as header, so at least four bytes are needed.
            if (pacBits.Length <= 3)
                return null;

            // 2 + this value is the index of the least significant data byte.
            int startMemBlockNumber = pacBits[1] - 1;
            byte startBitPos = pacBits[2];
            int i;
            int lsBit = 0, shiftBits = 0;

            // The mask starts as all ones; shifting it right by the count of dropped or
            // zero-filled bits keeps only the valid bits.
            ulong bitMask = 0xFFFFFFFFFFFFFFFF;
            byte[] userMemBlockContent;

            // user block 7
            if (memoryBlockNumber == 7)
            {
                userMemBlockContent = new byte[8];
                // The data reaches past block 7, so all eight bytes, indexes 10 down to 3, are
                // taken with no bit offset.
                if (startMemBlockNumber >= 8)
                {
                    i = 10;
                }
                else
                {
                    i = 2 + startMemBlockNumber;
                    lsBit = startBitPos;
                    shiftBits = lsBit;
                }
                for ( var ii = 0; ii < 8; ii++)
                {
                    // Index 2 is the offset byte. Once it is reached, i stops moving, each
                    // remaining slot stays zero and each adds 8 to the mask shift.
                    if (i == 2) // get byte from memory block 2
                    {
                        userMemBlockContent[ii] = 0x00;
                        shiftBits += 8;
                    }
                    else
                        userMemBlockContent[ii] = pacBits[i--];
                }
                var usMemBlockDataUlong = BitConverter.ToInt64(userMemBlockContent, 0);
                bitMask = bitMask >> shiftBits;
                // Example: a number of 2, an offset of 3 and bytes A at index 3 and B at index 4
                // give (A<<8|B)>>3, masked to 13 bits.
                var byteData = BitConverter.GetBytes((((ulong)usMemBlockDataUlong) >> lsBit) & bitMask);
                Array.Reverse(byteData);
                return byteData;
            }
            else if (memoryBlockNumber == 8) // user block 8
            {
                // Block 8 is taken from index 11 upward, so shorter buffers return null.
                if (pacBits.Length < 12)
                    return null;
                userMemBlockContent = new byte[8];
                if (startMemBlockNumber >= 16)
                {
                    i = 18;
                    lsBit = 0;
                }
                else
                {
                    i = 2 + startMemBlockNumber;
                    lsBit = startBitPos;
                    shiftBits = lsBit;
                }

                for (var ii = 0; ii < 8; ii++)
                {
                    // Index 10 ends block 7, so copying for block 8 stops there.
                    if (i == 10) // get byte from memory block 9
                    {
                        userMemBlockContent[ii] = 0x00;
                        shiftBits += 8;
                    }
                    else
                        userMemBlockContent[ii] = pacBits[i--];
                }
                var usMemBlockDataUlong = BitConverter.ToInt64(userMemBlockContent, 0);
                bitMask = bitMask >> shiftBits;
                var byteData = BitConverter.GetBytes((((ulong)usMemBlockDataUlong) >> lsBit) & bitMask);
                Array.Reverse(byteData);
                return byteData;
            }
            else if (memoryBlockNumber == 9) // user block 9
            {
                // Block 9 is taken from index 19 upward, so shorter buffers return null.
                if (pacBits.Length < 20)
                    return null;
                userMemBlockContent = new byte[8];
                if (startMemBlockNumber >= 24)
                {
                    i = 26;
                    lsBit = 0;
                }
                else
                {
                    i = 2 + startMemBlockNumber;
                    lsBit = startBitPos;
                    shiftBits = lsBit;
                }

                for (var ii = 0; ii < 8; ii++)
                {
                    // Index 18 ends block 8, so copying for block 9 stops there.
                    if (i == 18) // get byte from memory block 17
                    {
                        userMemBlockContent[ii] = 0x00;
                        shiftBits += 8;
                    }
                    else
                        userMemBlockContent[ii] = pacBits[i--];
                }
                var usMemBlockDataUlong = BitConverter.ToInt64(userMemBlockContent, 0);
                bitMask = bitMask >> shiftBits;
                var byteData = BitConverter.GetBytes((((ulong)usMemBlockDataUlong) >> lsBit) & bitMask);
                Array.Reverse(byteData);
                return byteData;
            }
            else
                return null;
        }
    }
}
