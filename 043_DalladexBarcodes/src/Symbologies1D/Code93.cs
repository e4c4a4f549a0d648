using System;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Represents a Code93 barcode.
    /// </summary>
    internal class Code93 : Barcode
    {
        #region Private Constants
        /// <summary>
        /// This is the termination bar pattern for the barcode.
        /// </summary>
        private const string TerminationBarPattern = "1";

        /// <summary>
        /// This is the maximum length of code for C check-digit.
        /// </summary>
        private const int MaxCodeLengthForCCheckDigit = 20;

        /// <summary>
        /// This is the maximum length of code for K check-digit.
        /// </summary>
        private const int MaxCodeLengthForKCheckDigit = 15;

        /// <summary>
        /// Represents the length of Ascii char table (including extended character set: ($), (%), (/) and (+) )
        /// </summary>
        private const int LengthOfAsciiCharTable = 47;

        /// <summary>
        /// This is the start/stop character bar pattern for the barcode.
        /// </summary>
        private const string StartStopEncodingString = "101011110";

        /// <summary>
        /// This is the bar pattern for each character of the character set.
        /// </summary>
        private static readonly string[] BarStreamSet = new string[]
        {
            "100010100", "101001000", "101000100", "101000010", "100101000", "100100100", "100100010", "101010000",
            "100010010", "100001010", "110101000", "110100100", "110100010", "110010100", "110010010", "110001010",
            "101101000", "101100100", "101100010", "100110100", "100011010", "101011000", "101001100", "101000110",
            "100101100", "100010110", "110110100", "110110010", "110101100", "110100110", "110010110", "110011010",
            "101101100", "101100110", "100110110", "100111010", "100101110", "111010100", "111010010", "111001010",
            "101101110", "101110110", "110101110", "100100110", "111011010", "111010110", "100110010"
        };

        /// <summary>
        /// This is the character set for Code93 barcode values.
        /// </summary>
        private static readonly string[] CharacterSet = new string[]
        {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
            "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M",
            "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z",
            "-", ".", " ", "$", "/", "+", "%", "($)", "(%)", "(/)", "(+)"
        };
        #endregion

        #region "CORE FUNCTIONS" - Core functions
        /// <summary>
        /// Returns the check digit for refined data.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Check digit.</returns>
        /// <remarks>In case of valid refined data not empty, the return value should not be empty;
        /// in case of invalid refined data, the return value should be empty;</remarks>
        public override string GetCheckDigit(string refinedData)
        {
            return GenerateCheckDigit(refinedData);
        }

        /// <summary>
        /// Returns the refined data that contain only valid data digits depending on the original barcode data.
        /// </summary>
        /// <param name="barcodeData">Data in data entry control.</param>
        /// <returns>Refined data.</returns>
        /// <remarks>The original barcode data might contain invalid data digits, so before encoding this barcode data,
        /// we need to refine the original barcode data into refined data that contain only valid data digits;
        /// if the refined data is empty, then retrun value be empty.</remarks>
        public override string GetRefinedData(string barcodeData)
        {
            if (string.IsNullOrEmpty(barcodeData))
            {
                return string.Empty;
            }
            return RefineData(barcodeData);
        }

        /// <summary>
        /// Returns the bit image corresponding to the refined data, which will be the basis for drawing bars on the
        /// thermal printer or <see cref="BarcodePanel"/>.
        /// </summary>
        /// <param name="refinedData">Refined data.</param>
        /// <returns>Bar stream.</returns>
        /// <remarks>In case of valid final data not empty, the return value should not be empty
        /// in case of invalid final data, the return value should be empty;</remarks>
        public override string GetBarStream(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return string.Empty;
            }
            return GenerateBarStream(GetFinalData(refinedData));
        }

        /// <summary>
        /// Returns barcode data that has been formatted (by the insertion of special characters) according to barcode's data format.
        /// </summary>
        /// <param name="barcodeData">Data in data entry control.</param>
        /// <returns>Formatted data.</returns>
        /// <remarks>In case of valid data not empty, the return value should not be empty;
        /// in case of invalid data, the return value should be empty;</remarks>
        public override string GetFormattedData(string barcodeData)
        {
            // Does not use special character, so the return data is the same as refined data.
            return GetRefinedData(barcodeData);
        }

        /// <summary>
        /// Returns total items in bar stream.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The total count of items in bar stream.</returns>
        /// <remarks>This value relies on final data.</remarks>
        public override int GetTotalItemsInBarStream(string originalData)
        {
            string barStream = GetBarStream(GetRefinedData(originalData));
            return barStream.Length;
        }

        /// <summary>
        /// Returns the final data, from which the check digit is derived.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Final data.</returns>
        public override string GetFinalData(string refinedData)
        {
            return refinedData + GetCheckDigit(refinedData);
        }
        #endregion

        #region CHECKSUM CALCULATION
        /// <summary>
        /// This function returns the check digit for the refined data.
        /// </summary>
        /// <param name="refinedData">refined data.</param>        
        /// <returns>2-charaters long check digit.</returns>
        public static string GenerateCheckDigit(string refinedData)
        {
            // The C check character is weighted over a cycle of 20 and is then included in the
            // data used for the K character, so it must be computed first.
            string tempCCheckDigit = CalculateCheckDigitCharacter(refinedData, MaxCodeLengthForCCheckDigit);
            string tempRefinedData = refinedData + tempCCheckDigit;

            // The result is the two check characters in order; shift characters like "($)" make
            // each three text characters long.
            return tempCCheckDigit + CalculateCheckDigitCharacter(tempRefinedData, MaxCodeLengthForKCheckDigit);
        }
        #endregion

        #region REFINING DATA AND FINAL DATA
        /// <summary>
        /// This function returns the refined data that contain only valid data digits depending on the original barcode data.
        /// </summary>
        /// <param name="barcodeData">The original barcode data.</param>
        /// <returns>Refined data.</returns>
        public static string RefineData(string barcodeData)
        {
            int length = barcodeData.Length;
            string tempData = string.Empty;

            try
            {
                for (int i = 0; i < length; i++)
                {
                    // Input is uppercased before checking, so lowercase letters are kept as
                    // capitals instead of dropped.
                    string dataDigit = barcodeData[i].ToString().ToUpper();
                    // Characters outside the table are dropped; the single characters '$', '/',
                    // '+' and '%' are in the table and are kept.
                    if (IsValidDataDigit(dataDigit))
                    {
                        tempData += dataDigit;
                    }
                }
                return tempData;
            }
            catch (Exception)
            {
                return tempData;
            }
        }

        /// <summary>
        /// This function return that the data digit is a valid member of
        /// the character set or not.
        /// </summary>
        /// <param name="dataDigit">data to be processed</param>
        /// <returns>whether valid or not</returns>
        public static bool IsValidDataDigit(string dataDigit)
        {
            try
            {
                int index;
                for (index = 0; index < CharacterSet.Length; index++)
                {
                    if (dataDigit == CharacterSet[index])
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        #endregion

        #region GENERATING BARSTREAM
        /// <summary>
        /// This function returns the bar stream for the final data, enclosed by the
        /// start and stop patterns.
        /// </summary>
        /// <param name="finalData">data to be processed</param>
        /// <returns>bar stream set</returns>
        /// <remarks>(LibraryConstraint) the char in final data may be any of the refined 
        /// data charset or the appended CheckDigit pair.</remarks>
        public static string GenerateBarStream(string finalData)
        {
            int length = finalData.Length;
            string barStream = string.Empty;
            try
            {
                for (int i = 0; i < length; i++)
                {
                    string currentChar = finalData[i].ToString();
                    // On encountering the checkdigit starting symbol '(', pick the next following 
                    // characters upto total length 3.
                    if (string.Compare(currentChar, "(") == 0)
                    {
                        currentChar = finalData.Substring(i, 3);
                        i += 2;
                    }
                    // Get the index of the present character in the table.
                    int index = GetDataDigitIndex(currentChar);
                    if (index >= 0)
                    {
                        barStream += BarStreamSet[index];
                    }
                }
                // The start/stop pattern wraps the data and a final single bar closes the symbol.
                barStream = StartStopEncodingString + barStream + StartStopEncodingString + TerminationBarPattern;
                return barStream;
            }
            catch (Exception)
            {
                return barStream;
            }
        }
        #endregion

        #region CALCULATION FUNCTIONS FOR CODE93 - Support functions
        /// <summary>
        /// This function calculates the checkdigit corresponding to the refined data of the given
        /// max. length.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <param name="maxCodeLength">max. length of the code according to which weightage is to be allocated.</param>
        /// <returns>the check digit.</returns>
        /// <remarks>(LibraryConstraint) refined data must be atleast 1 digit long.
        /// and maxCodeLength - eithe rof 20, 15 </remarks>
        private static string CalculateCheckDigitCharacter(string refinedData, int maxCodeLength)
        {
            int weight = 1;
            int length = refinedData.Length;
            int sum = 0;
            try
            {
                for (int i = length - 1; i >= 0; i--)
                {
                    // Weights run from 1 up to the maximum and then start again at 1, counting
                    // from the rightmost character.
                    if (weight > maxCodeLength)
                    {
                        weight = 1;
                    }
                    string currentDigit = refinedData[i].ToString();
                    // On encountering the checkdigit closing symbol ')', pick the pevious two
                    // proceeding characters upto total length 3.
                    if (string.Compare(currentDigit, ")") == 0)
                    {
                        i -= 2;
                        currentDigit = refinedData.Substring(i, 3);
                    }
                    int index = GetDataDigitIndex(currentDigit);
                    sum += index * weight;
                    weight++;
                }
                // The sum modulo 47 selects a table entry, so a check character can be one of the
                // three-character shift symbols.
                int modIndex = sum % LengthOfAsciiCharTable;
                return CharacterSet[modIndex];
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This function returns the index (of character Set) if the datadigit is valid
        /// </summary>
        /// <param name="dataDigit">data to be processed</param>
        /// <returns>index</returns>
        /// <remarks>(LibraryConstraint) data is munch be from refined data charset & the
        /// checkdigit mod 47 char set.</remarks>
        private static int GetDataDigitIndex(string dataDigit)
        {
            if (string.IsNullOrEmpty(dataDigit))
            {
                return -1;
            }
            try
            {
                for (int index = 0; index < CharacterSet.Length; index++)
                {
                    // The comparison ignores case, so lowercase input still finds its index.
                    if (string.Compare(dataDigit, CharacterSet[index], true) == 0)
                    {
                        return index;
                    }
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return -1;
        }
        #endregion
    }
}
