using System;

namespace Dalladex.Barcode
{
    /// <summary>
    /// Class of Utility Functions used for managing numeric strings.
    /// </summary>
    public abstract partial class Barcode
    {
        /// <summary>
        /// Parses the given string to an Int
        /// </summary>
        /// <param name="intString">String to parse</param>
        /// <returns>Int value or 0 if ParseInt fails</returns>
        public static Int32 ParseInt(string intString)
        {
            // TryParse leaves intOut at 0 on failure, but the explicit return makes the 0 fallback
            // visible.
            Int32 intOut;

            if (!Int32.TryParse(intString, out intOut))
            {
                return 0;
            }

            return intOut;
        }

        /// <summary>
        /// Parses the given string to a Long
        /// </summary>
        /// <param name="longString">String to parse</param>
        /// <returns>Long value or 0 if ParseLong fails</returns>
        public static Int64 ParseLong(string longString)
        {
            Int64 longOut;

            // Null, empty, whitespace, non-digit and out-of-range text all give 0 instead of
            // throwing.
            if (!Int64.TryParse(longString, out longOut))
            {
                return 0;
            }

            return longOut;
        }

        /// <summary>
        /// Gets the summation of all the digits in the given string
        /// </summary>
        /// <param name="codeString">String to sum over</param>
        /// <returns>Int value total sum of all digits</returns>
        public static Int64 GetTotalSum(string codeString)
        {
            try
            {
                if (string.IsNullOrEmpty(codeString))
                {
                    return 0;
                }

                Int64 sum = 0;

                // Each character is parsed on its own, so non-digits add 0: "12A4" sums to 7.
                for (int i = 0; i < codeString.Length; i++)
                {
                    sum += ParseLong(codeString[i].ToString());
                }

                return sum;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the summation of all the digits in the EVEN numbered
        /// locations of the given string
        /// </summary>
        /// <param name="codeString">String to sum over</param>
        /// <returns>Int value total sum of all digits at even locations</returns>
        public static Int64 GetEvenSum(string codeString)
        {
            try
            {
                Int64 sum = 0;

                if (string.IsNullOrEmpty(codeString))
                {
                    return 0;
                }

                int size = codeString.Length;

                if (size <= 0)
                {
                    return 0;
                }

                // Even means zero-based index 0, 2, 4…, so the first character counts as even.
                for (int i = 0; i < size; i = i + 2)
                {
                    // Each character adds its code minus '0' and is not checked for being a digit,
                    // so only digit strings give a true digit sum.
                    if (codeString[i] != 0x00)
                    {
                        sum += codeString[i] - '0';
                    }
                }

                return sum;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the summation of all the digits in the ODD numbered locations
        /// of the given string
        /// </summary>
        /// <param name="codeString">The string to sum over</param>
        /// <returns>Int value total sum of all digits at odd locations</returns>
        public static Int64 GetOddSum(string codeString)
        {
            try
            {
                Int64 sum = 0;

                if (string.IsNullOrEmpty(codeString))
                {
                    return 0;
                }

                int size = codeString.Length;

                if (size <= 0)
                {
                    return 0;
                }

                // Odd means zero-based index 1, 3, 5…: for "123456" this sums 2+4+6 = 12.
                for (int i = 1; i < size; i = i + 2)
                {
                    if (codeString[i] != 0x00)
                    {
                        sum += codeString[i] - '0';
                    }
                }

                return sum;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the number of numeric digits at the start of the given string
        /// </summary>
        /// <param name="codeString">The string to count over</param>
        /// <returns>Number of consecutive digits at the beginning of the string</returns>
        public static int GetNumberOfDigitsAtStart(string codeString)
        {
            if (string.IsNullOrEmpty(codeString))
            {
                return 0;
            }

            try
            {
                // Iterate through each character. Break from the loop
                // if that character is not a digit. Keep summing the count without break.

                int count = 0;

                for (int i = 0; i < codeString.Length; i++)
                {
                    // Only ASCII '0' to '9' count, so "12AB3" gives 2.
                    if (codeString[i] < '0' || codeString[i] > '9')
                    {
                        break;
                    }

                    count++;
                }

                return count;

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Checks whether the integer value is even
        /// </summary>
        /// <param name="intNumber">Integer number to check for even-ness</param>
        /// <returns>true for an even number, false for an odd number</returns>
        public static bool IsEven(int intNumber)
        {
            // In C# the remainder takes the sign of the dividend, so -3 % 2 is -1 and negative odd
            // numbers still return false.
            return (intNumber % 2) == 0;
        }
    }
}
