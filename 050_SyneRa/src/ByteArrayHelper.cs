/*
 * Byte-level helpers: zlib inflation into a buffer sized by the caller, sub-array copying, reading
 * a 32-bit integer, and a BinaryFormatter round trip. ObjectToByteArray and ByteArrayToObject are
 * inverses of each other.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace SyneRa
{
    public static class ByteArrayHelper
    {
        // Method to uncompress a compressed byte array with ZLIB
        public static bool UncompressByteArray(byte[] inBytes, byte[] outBytes)
        {
            // false tells the Inflater to expect a zlib header on the input.
            var inflater = new Inflater(false);
            inflater.SetInput(inBytes);
            // Writes at most outBytes.Length bytes, so the caller must know the uncompressed size;
            // true is returned whatever amount was produced.
            inflater.Inflate(outBytes, 0, outBytes.Length);

            return true;
        }

        public static Byte[] MidBytes(byte[] inBytes, int start, int length)
        {
            var outBytes = new Byte[length];
            // Throws when start plus length runs past inBytes. Example: ({1,2,3,4,5}, 1, 3) gives
            // {2,3,4}.
            Buffer.BlockCopy(inBytes, start, outBytes, 0, length); // srcArray, srcOffset, dstArray

            return outBytes;
        }

        // This method returns 4 bytes from the start offset as an integer.
        public static long BytesToLong(byte[] inBytes)
        {
            // Always reads offset 0 in platform byte order. A value with the top bit set comes out
            // negative after widening.
            return BitConverter.ToInt32(inBytes, 0);
        }

        public static byte[] ObjectToByteArray(object objectToConvert)
        {
            // A null object gives null rather than an empty array.
            if (objectToConvert == null)
                return null;

            var bf = new BinaryFormatter();
            var ms = new MemoryStream();
            bf.Serialize(ms, objectToConvert);

            return ms.ToArray();
        }

        public static object ByteArrayToObject(Byte[] arrayBytes)
        {
            var memStream = new MemoryStream();
            var binForm = new BinaryFormatter();
            memStream.Write(arrayBytes, 0, arrayBytes.Length);
            // Write leaves the position at the end, so the stream must be rewound before
            // Deserialize can read.
            memStream.Seek(0, SeekOrigin.Begin);
            return binForm.Deserialize(memStream);
        }
    }
}
