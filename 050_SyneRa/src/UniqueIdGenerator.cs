/*
 * Builds random keys by drawing one cryptographic random byte per character and mapping it into a
 * character set; the alphanumeric and numeric helpers only choose the set.
 */
using System.Security.Cryptography;
using System.Text;

namespace SyneRa
{
    public class UniqueIdGenerator
    {
        public static string GetUniqueAlphanumericKey(int size)
        {
            return GetKeyFromCharset(size, "ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
        }

        public static string GetUniqueNumericKey(int size)
        {
            return GetKeyFromCharset(size, "1234567890");
        }

        public static string GetKeyFromCharset(int size, string chars)
        {
            var charSetArray = chars.ToCharArray();
            var rng = new RNGCryptoServiceProvider();
            var data = new byte[size];
            rng.GetNonZeroBytes(data);
            var result = new StringBuilder(size);
            foreach (var b in data)
            {
                // Each byte from 1 to 255 picks a character by remainder; for example, byte 200
                // with the 32-character set gives 200 % 32 = 8, the letter J.
                result.Append(charSetArray[b % (charSetArray.Length)]);
            }
            return result.ToString();
        }
    }
}
