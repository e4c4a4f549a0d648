/*
 * Encodes a two-digit add-on symbol as a fixed 20-bit string. Input is reduced to numbers by
 * FilterNumbers and forced to exactly two digits. The value modulo 4 then picks one of four A/B
 * combinations that decide, digit by digit, which of two seven-bit tables encodes it. The bits are
 * a start pattern, the first digit, a separator and the second digit, and no check character is
 * added to the data or the display text.
 */
namespace Dalladex.Barcodes.Symbologies1D
{
    #region Using directives

    using System;
    using SyneRa.Exceptions;

    #endregion

    internal class Supplement2 : Barcode
    {
        #region Private Constants

        private const string StartBitPattern = "1011";
        private const string SeparatorBitPattern = "01";
        /// <summary>
        /// Start (4) + digit (7) + separator (2) + digit (7) = 20, the length GenerateBarStream
        /// produces for two digits.
        /// </summary>
        private const int TotalBarsInBarcode = 20;
        private const int MaximumLengthOfCode = 2;

        private static readonly string[] CharacterSetA = new[] { 
        "0001101",
        "0011001",
        "0010011",
        "0111101",
        "0100011",
        "0110001",
        "0101111",
        "0111011",
        "0110111",
        "0001011"
        };

        private static readonly string[] CharacterSetB = new[] { 
        "0100111",
        "0110011",
        "0011011",
        "0100001",
        "0011101",
        "0111001",
        "0000101",
        "0010001",
        "0001001",
        "0010111"
        };

        /// <summary>
        /// Indexed by the value modulo 4; each letter selects CharacterSetA or CharacterSetB for
        /// the digit in the same position.
        /// </summary>
        private static readonly string[] CodeSetCheckDigits = new[] { 
        "AA", 
        "AB", 
        "BA", 
        "BB"
        };

        #endregion

        #region Public Methods

        public override string GetCheckDigit(string refinedData)
        {
            // The whole refined value modulo 4, returned as text: "34" gives 2, which selects
            // "BA".
            return !string.IsNullOrEmpty(refinedData) ? (ParseInt(refinedData) % 4).ToString() : string.Empty;
        }

        public override string GetRefinedData(string barcodeData)
        {
            var data = FilterNumbers(barcodeData);
            // Shorter input is zero-padded in front and longer input is cut to its first two
            // digits, so "7" becomes "07" and "1234" becomes "12".
            return data.Length < MaximumLengthOfCode
                ? PadText(data, PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes)
                : data.Length > MaximumLengthOfCode ? data.Substring(0, MaximumLengthOfCode) : data;
        }

        #endregion

        #region Protected Methods

        public override string GetBarStream(string refinedData)
        {
            var finalData = PadText(GetFinalData(refinedData), PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
            return GenerateBarStream(finalData);
        }

        public override string GetFormattedData(string barcodeData)
        {
            // Shows only the two refined digits; the modulo-4 value affects the bar encoding, not
            // the text.
            return GetRefinedData(barcodeData);
        }

        public override int GetTotalItemsInBarStream(string originalData)
        {
            // Returned as a constant without building the stream, which relies on the data always
            // being two digits.
            return TotalBarsInBarcode;
        }

        #endregion

        #region Private Methods

        public override string GetFinalData(string refinedData)
        {
            return PadText(refinedData, PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
        }

        private string GenerateBarStream(string finalData)
        {
            var codeSetCheckDigits = GetCheckDigit(finalData);
            var checkDigitsCombination = GetEncodedCharacterString(codeSetCheckDigits, SupplementEncodingSet.CodeSetCheckDigit);

            var finalStream = StartBitPattern;

            try
            {
                int totalChars = finalData.Length;
                for (int i = 0; i < totalChars; i++)
                {
                    // For "34", the combination "BA" encodes 3 from set B and 4 from set A.
                    SupplementEncodingSet codeSet = checkDigitsCombination[i] == 'A' ? SupplementEncodingSet.CodeSetA : SupplementEncodingSet.CodeSetB;
                    finalStream += GetEncodedCharacterString(finalData[i].ToString(), codeSet);

                    // The separator goes only between digits, never after the last one.
                    if (i != totalChars - 1)
                    {
                        finalStream += SeparatorBitPattern;
                    }
                }

                return finalStream;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return finalStream;
            }
        }

        private static string GetEncodedCharacterString(string dataDigit, SupplementEncodingSet codeSet)
        {
            // The text is parsed to a table index, so callers pass a single digit for the A and B
            // tables and 0–3 for the combination table.
            var index = ParseInt(dataDigit);

            switch (codeSet)
            {
                case SupplementEncodingSet.CodeSetA:
                    return CharacterSetA[index];
                case SupplementEncodingSet.CodeSetB:
                    return CharacterSetB[index];
                case SupplementEncodingSet.CodeSetCheckDigit:
                    return CodeSetCheckDigits[index];
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
