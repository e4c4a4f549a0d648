namespace Dalladex.Barcode
{
    /// <summary>
    ///  This class implements common functions that are utlized in drawing the graphics for Barcode
    /// </summary>
    public abstract partial class Barcode
    {
        /// <summary>
        /// Gets the Check Digit for the MOD11 implementation of Barcode
        /// </summary>
        /// <param name="refinedData">data whose checkdigit is to be retreived</param>
        /// <returns>Check Digit</returns>
        public static char GetMod11CheckDigit(string refinedData)
        {
            int digitSum = 0;

            // Weights run from 10 down by one per character: "123456789" sums to 210, 210 % 11 =
            // 1, and 11 - 1 = 10 gives 'X'.
            for (int i = 0, size = refinedData.Length; i <size; i++)
            {
                // Non-digit characters parse to 0 and add nothing to the sum.
                digitSum += (11 - i - 1) * ParseInt(refinedData[i].ToString());
            }

            // The outer % 11 turns a remainder of 0 into check digit 0 rather than 11.
            int remainder = (11 - (digitSum % 11)) % 11;

            if (remainder == 10)
            {
                return 'X';
            }
            else
            {
                return remainder.ToString()[0];
            }

        }

        /// <summary>
        /// Returns the InterCharacterBits.
        /// </summary>
        /// <param name="barRatio">Bar Ratio</param>
        /// <returns>Inter Character Space Bits in String format</returns>
        public static string GetInterCharacterBits(double barRatio)
        {
            long wideSpan, narrowSpan;
            GetNwSpans(barRatio,out wideSpan, out narrowSpan);

            // The gap between characters is one narrow span of spaces; the wide span is worked out
            // and left unused.
            return ReplicateBit(Constants.SpaceValue, narrowSpan);
        }

        /// <summary>
        /// Generates a Bit-Represented String from the N/W supplied string
        /// </summary>
        /// <param name="nwStream">N/W string input</param>
        /// <param name="barRatio">Bar Ratio</param>
        /// <param name="startBit">Bit to start with</param>
        /// <returns>Converted Bit String</returns>
        public static string ExpandNwToBits(string nwStream, double barRatio, string startBit)
        {
            long wideSpan, narrowSpan;
            string finalBits = string.Empty;

            GetNwSpans(barRatio, out wideSpan, out narrowSpan);

            int streamLength = nwStream.Length;

            // start with the given bit
            string currentBit = startBit;

            // scan through the entire stream...
            for (int i = 0; i < streamLength; currentBit = ToggleBit(currentBit), i++)
            {
                switch (nwStream[i])
                {
                    case Constants.NarrowPattern:
                        // With ratio 3.0 (narrow 1, wide 3), "NWN" starting at "1" expands to
                        // "10001".
                        finalBits += ReplicateBit(currentBit, narrowSpan);
                        break;

                    case Constants.WidePattern:
                        finalBits += ReplicateBit(currentBit, wideSpan);
                        break;
                }
            }
            return finalBits;
        }

        /// <summary>
        /// Gets the Narrow and Wide spans used in N/W
        /// </summary>
        /// <param name="barRatio">barRatio</param>
        /// <param name="wideSpan">Wide Span</param>
        /// <param name="narrowSpan">Narrow Span</param>
        public static void GetNwSpans(double barRatio, out long wideSpan, out long narrowSpan)
        {
            // Only the first decimal digit of the ratio is used; the narrow span is picked so that
            // ratio × narrow is a whole number.
            int thirdDigit = ((int)(barRatio * 10)) % 10;


            switch (thirdDigit)
            {
                case 1: case 3: case 7: case 9:
                    narrowSpan = 10;
                    break;

                case 2: case 4: case 6: case 8:
                    narrowSpan = 5;
                    break;

                case 5:
                    narrowSpan = 2;
                    break;

                default:
                    narrowSpan = 1;
                    break;
            }
            // Examples: 2.5 gives narrow 2 and wide 5; 3.0 gives narrow 1 and wide 3.
            wideSpan = (long)(barRatio * narrowSpan);
        }

        public static string ReplicateBit(string bit, long count)
        {
            string buffer = string.Empty;

            // A count of 0 or less gives an empty string.
            for (int i = 0; i < count; i++)
            {
                buffer += bit;
            }

            return buffer;
        }

        public static string ToggleBit(string bit)
        {
            // Anything other than BarValue, including unexpected text, toggles to BarValue.
            return (bit == Constants.BarValue) ? Constants.SpaceValue : Constants.BarValue;
        }

        public static string GetCodeSet(string refinedData, char seperatorCharacter, int index)
        {
            if (index < 0)
            {
                return string.Empty;
            }

            // Split keeps empty entries, so adjacent separators still count as indexes.
            string[] tempList = refinedData.Split(seperatorCharacter);

            if (tempList.Length <= index)
            {
                return string.Empty;
            }

            return tempList[index];
        }
    }
}
