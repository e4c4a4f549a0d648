/*
 * Encodes a five-digit supplement symbol as a string of '1' and '0' modules. The input is passed
 * through FilterNumbers and fitted to five characters, and a check digit is computed from them.
 * That check digit is not drawn; through CharacterSetCheckDigit it picks which of the two digit
 * tables encodes each position. GenerateBarStream then joins the start pattern, the five
 * seven-module digit codes and the separators between them, giving the fixed module count reported
 * by GetTotalItemsInBarStream.
 */
using SyneRa.Exceptions;

namespace Dalladex.Barcodes.Symbologies1D
{
    internal class Supplement5 : Barcode
    {
        #region Constants

        private const string StartBitPattern = "1011";
        private const string SeparatorBitPattern = "01";
        /// <summary>
        /// 4 start modules + 5 digits × 7 + 4 separators × 2 = 4 + 35 + 8 = 47.
        /// </summary>
        private const int TotalBarsInBarcode = 47;
        private const int MaximumLengthOfCode = 5;

        /// <summary>
        /// Indexed by digit value, each entry is a seven-module pattern, used for a position whose
        /// parity letter is 'A'.
        /// </summary>
        private static readonly string[] CharacterSetA = new[] { "0001101"
                                                                 , "0011001"
                                                                 , "0010011"
                                                                 , "0111101"
                                                                 , "0100011"
                                                                 , "0110001"
                                                                 , "0101111"
                                                                 , "0111011"
                                                                 , "0110111"
                                                                 , "0001011"
                                                               };
        /// <summary>
        /// Same layout as CharacterSetA, used where the parity letter is 'B'.
        /// </summary>
        private static readonly string[] CharacterSetB = new[] { "0100111"
                                                                 , "0110011"
                                                                 , "0011011"
                                                                 , "0100001"
                                                                 , "0011101"
                                                                 , "0111001"
                                                                 , "0000101"
                                                                 , "0010001"
                                                                 , "0001001"
                                                                 , "0010111"
                                                               };
        /// <summary>
        /// Indexed by the check digit, letter i of an entry picks set A or B for data digit i. For
        /// example, check digit 0 gives "BBAAA", so the first two digits use set B.
        /// </summary>
        private static readonly string[] CharacterSetCheckDigit = new[] { "BBAAA"
                                                                          , "BABAA"
                                                                          , "BAABA"
                                                                          , "BAAAB"
                                                                          , "ABBAA"
                                                                          , "AABBA"
                                                                          , "AAABB"
                                                                          , "ABABA"
                                                                          , "ABAAB"
                                                                          , "AABAB"
                                                                        };
        #endregion

        #region Public Members

        public override string GetCheckDigit(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return string.Empty;
            }

            // The check digit is (3 × evenSum + 9 × oddSum) mod 10; with evenSum 10 and oddSum 6
            // this is (30 + 54) mod 10 = 4. Null or empty input yields an empty string instead.
            var evenSum = GetEvenSum(refinedData);
            var oddSum = GetOddSum(refinedData);

            return (((evenSum * 3) + (oddSum * 9)) % 10).ToString();
        }

        public override string GetRefinedData(string barcodeData)
        {

            var filteredData = FilterNumbers(barcodeData);

            // Short input is padded with zeroes at the front to five characters, and longer input
            // keeps only its first five. So "123" becomes "00123" and "1234567" becomes "12345".
            if (filteredData.Length < MaximumLengthOfCode)
            {
                return PadText(filteredData, PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
            }

            return filteredData.Length > MaximumLengthOfCode
                ? filteredData.Substring(0, MaximumLengthOfCode)
                : filteredData;
        }

        public override string GetBarStream(string refinedData)
        {
            // GetFinalData pads again, so a refined string shorter than five characters passed
            // here directly is still encoded as five digits.
            return GenerateBarStream(GetFinalData(refinedData));
        }

        public override string GetFormattedData(string barcodeData)
        {
            // The formatted text is just the refined five-digit string, with no check digit
            // appended.
            return GetRefinedData(barcodeData);
        }

        public override int GetTotalItemsInBarStream(string originalData)
        {
            // The count is constant, so originalData is never examined.
            return TotalBarsInBarcode;
        }

        public override string GetFinalData(string refinedData)
        {
            return PadText(refinedData, PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
        }
        #endregion

        #region Private Methods

        private string GenerateBarStream(string finalData)
        {

            // The check digit is computed from the padded data and used only for its parity
            // pattern, adding no modules of its own.
            string checkDigit = GetCheckDigit(finalData);
            string checkDigitEncoding = GetCharacterEncoding(checkDigit, SupplementEncodingSet.CodeSetCheckDigit);

            int totalChars = finalData.Length;
            string barStream = StartBitPattern;
            try
            {
                for (int i = 0; i < totalChars; i++)
                {
                    // The parity string has five letters, so finalData longer than five throws
                    // IndexOutOfRangeException here, and the catch returns the stream built so
                    // far.
                    SupplementEncodingSet charSet = (checkDigitEncoding[i] == 'A') ?
                        SupplementEncodingSet.CodeSetA : SupplementEncodingSet.CodeSetB;
                    barStream += GetCharacterEncoding(finalData[i].ToString(), charSet);
                    // Separators go only between digits: four for five digits, none after the
                    // last.
                    if (i < totalChars - 1)
                    {
                        barStream += SeparatorBitPattern;
                    }
                }

                return barStream;
            }
            catch (System.Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return barStream;
            }

        }

        private static string GetCharacterEncoding(string dataDigit, SupplementEncodingSet codeSet)
        {
            // The parsed value indexes a ten-entry table, so it must be 0 to 9; any other value
            // throws IndexOutOfRangeException to the caller.
            int number = ParseInt(dataDigit);

            switch (codeSet)
            {
                case SupplementEncodingSet.CodeSetA:
                    return CharacterSetA[number];

                case SupplementEncodingSet.CodeSetB:
                    return CharacterSetB[number];

                case SupplementEncodingSet.CodeSetCheckDigit:
                    return CharacterSetCheckDigit[number];

                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
