/*
 * Encodes a string of decimal digits as a bar stream. Input is refined to its digits 0–9, a mod-10
 * check digit is appended to form the final data, each digit becomes an eight-symbol narrow/wide
 * pattern, and the joined patterns are framed by start and end patterns and expanded to bits
 * through the base class. GetBarStream and GetTotalItemsInBarStream drive that chain, while
 * GetFormattedData builds the display text separately from the untrimmed input. Both display flags
 * start false and ReadXmlData may overwrite them.
 */
namespace Dalladex.Barcodes.Symbologies1D
{
    #region Using directives

    using System;
    using System.Xml;
    using SyneRa.Exceptions;

    #endregion

    internal class Msi : Barcode
    {
        #region Public Properties

        /// <summary>
        /// When true, GetFormattedData appends the check digit to the display text.
        /// </summary>
        public bool ShowCheckDigit { get; set; }
        /// <summary>
        /// When true, GetFormattedData wraps the display text, including any appended check digit,
        /// in asterisks.
        /// </summary>
        public bool ShowStartStopBit { get; set; }

        #endregion

        #region Constructor

        public Msi()
        {
            ShowCheckDigit = false;
            ShowStartStopBit = false;
        }

        #endregion

        #region Private Constants

        private const string StartBitPattern = "WN";
        private const string EndBitPattern = "NWN";
        /// <summary>
        /// Each digit pattern in NwPatterns has this many symbols, and GenerateBarStream steps
        /// through the N/W stream by this amount.
        /// </summary>
        private const int TotalBarsInChar = 8;
        /// <summary>
        /// A character's position in this string is its digit value, which GetDataDigitIndex
        /// returns and NwPatterns is indexed by.
        /// </summary>
        private const string CharacterSet = "0123456789";
        /// <summary>
        /// Indexed by digit value: entry 0 encodes '0' and entry 9 encodes '9', each as eight N/W
        /// symbols.
        /// </summary>
        private static readonly string[] NwPatterns = new[] { 
        "NWNWNWNW", "NWNWNWWN", "NWNWWNNW", "NWNWWNWN", "NWWNNWNW",
        "NWWNNWWN", "NWWNWNNW", "NWWNWNWN", "WNNWNWNW", "WNNWNWWN"
        };

        #endregion

        #region Public Methods

        public override string GetCheckDigit(string refinedData)
        {
            return GenerateCheckDigit(refinedData).ToString();
        }

        public override string GetRefinedData(string barcodeData)
        {
            return RefineData(barcodeData);
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// The refined digits gain their check digit, become N/W symbols, then bits; two refined
        /// digits give three final digits, so 24 N/W symbols before framing.
        /// </summary>
        public override string GetBarStream(string refinedData)
        {
            var nwStream = GetNwStream(GetFinalData(refinedData));
            return GenerateBarStream(nwStream);
        }

        public override string GetFinalData(string refinedData)
        {
            var finalData = string.Empty;

            try
            {
                // Empty input returns empty without calling GenerateCheckDigit, so its
                // char.MinValue result is never appended here.
                if (string.IsNullOrEmpty(refinedData))
                {
                    return string.Empty;
                }

                finalData = refinedData + GetCheckDigit(refinedData);
                return finalData;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return finalData;
            }
        }

        public override string GetFormattedData(string barcodeData)
        {
            // Starts from the raw input, so the display keeps any non-digit characters that
            // refining drops.
            var outputString = barcodeData;

            if (ShowCheckDigit)
            {
                // The check digit is computed on the refined data, so non-digit characters are
                // left out of the calculation.
                outputString = outputString + GetCheckDigit(GetRefinedData(outputString));
            }
            if (ShowStartStopBit)
            {
                outputString = "*" + outputString + "*";
            }

            return outputString;
        }

        public override int GetTotalItemsInBarStream(string originalData)
        {
            // Builds the whole stream from the raw input only to measure it; the count depends on
            // BarRatio through the bit expansion.
            var barStream = GetBarStream(GetRefinedData(originalData));
            return barStream.Length;
        }

        #endregion

        #region Public Methods

        public override void ReadXmlData(XmlNode node)
        {
            base.ReadXmlData(node);

            var hrProperties = node.SelectSingleNode("BarcodeProperties/HRTextProperties");
            // Both flags are applied only when both child nodes exist; if either is missing the
            // method returns early and neither flag changes.
            if (hrProperties == null)
            {
                return;
            }

            var showCheckDigitNode = hrProperties.SelectSingleNode("ShowCheckDigit");
            if (showCheckDigitNode == null)
            {
                return;
            }

            var showStartStopNode = hrProperties.SelectSingleNode("ShowStartStopBit");
            if (showStartStopNode == null)
            {
                return;
            }

            // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
            // FormatException on other text; the first flag is set before the second is parsed.
            ShowCheckDigit = Convert.ToBoolean(showCheckDigitNode.InnerText);
            ShowStartStopBit = Convert.ToBoolean(showStartStopNode.InnerText);
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Computes the check digit from the two sums that BreakCodeIntoParts produces. Empty input
        /// returns char.MinValue, so callers that need text check for empty data first, as
        /// GetFinalData does.
        /// </summary>
        public static char GenerateCheckDigit(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return char.MinValue;
            }

            long sumRightPart;
            long sumLeftPart;
            
            BreakCodeIntoParts(refinedData, out sumLeftPart, out sumRightPart);

            var sum = sumLeftPart + sumRightPart;

            // The outer modulo maps a sum ending in 0 to 0 rather than 10: sum 30 gives (10 - 0) %
            // 10 = 0, while sum 23 gives 10 - 3 = 7.
            var finalCheckDigit = (10 - (sum % 10)) % 10;
            return finalCheckDigit.ToString()[0];
        }

        #endregion

        #region Private Methods

        private static string RefineData(string originalData)
        {
            var refinedData = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(originalData))
                {
                    return string.Empty;
                }

                // Keeps digits in their order and drops anything not in CharacterSet, so "12-34a"
                // refines to "1234".
                for (var index = 0; index < originalData.Length; index++)
                {
                    var dataDigit = originalData[index];
                    var digitPosition = GetDataDigitIndex(dataDigit);
                    if (digitPosition >= 0)
                    {
                        refinedData += dataDigit;
                    }
                }

                return refinedData;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return refinedData;
            }
        }

        private static string GetNwStream(string finalData)
        {
            var nwData = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(finalData))
                {
                    return string.Empty;
                }

                for (var index = 0; index < finalData.Length; index++)
                {
                    var dataDigitIndex = GetDataDigitIndex(finalData[index]);
                    // Only digits produce patterns, so n digits give 8n symbols and other
                    // characters are skipped.
                    if ((dataDigitIndex >= 0) && (dataDigitIndex < NwPatterns.Length))
                    {
                        nwData += NwPatterns[dataDigitIndex];
                    }
                }

                return nwData;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return nwData;
            }
        }

        private string GenerateBarStream(string nwStream)
        {
            var barBitPattern = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(nwStream))
                {
                    return string.Empty;
                }

                // The start pattern is expanded before the loop and the end pattern is appended
                // after it, so every result is framed whatever the number of digit chunks.
                barBitPattern = ExpandNwToBits(StartBitPattern, BarRatio, "1");

                for (var index = 0; index < nwStream.Length; index += TotalBarsInChar)
                {
                    // Takes eight symbols per digit; the last chunk takes whatever remains, which
                    // is also eight because GetNwStream emits whole patterns.
                    var singleCodeData = ((index + TotalBarsInChar) < nwStream.Length)
                                             ? nwStream.Substring(index, TotalBarsInChar)
                                             : nwStream.Substring(index);

                    barBitPattern += ExpandNwToBits(singleCodeData, BarRatio, "1");
                }

                return barBitPattern + ExpandNwToBits(EndBitPattern, BarRatio, "1");
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return barBitPattern;
            }
        }

        /// <summary>
        /// Linear search over CharacterSet that returns 0–9 for a digit and -1 for any other
        /// character.
        /// </summary>
        private static int GetDataDigitIndex(char dataDigit)
        {
            try
            {
                for (var index = 0; index < CharacterSet.Length; index++)
                {
                    if (dataDigit == CharacterSet[index])
                    {
                        return index;
                    }
                }
                return -1;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return -1;
            }
        }

        /// <summary>
        /// Walks from the rightmost digit in steps of two, prepending each visited digit to a
        /// string and adding the digit to its left to sumLeftPart. "1234" gives the string "24" and
        /// sumLeftPart 3 + 1 = 4; "123" gives "13" and 2, because the leading digit has no left
        /// neighbour.
        /// </summary>
        private static void BreakCodeIntoParts(string refinedData, out long sumLeftPart, out long sumRightPart)
        {
            var totalCharacters = refinedData.Length;
            var tempRightPart = string.Empty;
            sumLeftPart = 0;

            for (var index = totalCharacters - 1; index >= 0; index -= 2)
            {
                tempRightPart = refinedData[index] + tempRightPart;
                if ((index - 1) >= 0)
                {
                    sumLeftPart += ParseLong(refinedData[index - 1].ToString());
                }
            }
            
            // The collected digits are read as one number and doubled, so "24" becomes 48, and
            // that result's text goes through GetTotalSum to produce sumRightPart.
            sumRightPart = ParseLong(tempRightPart) * 2;
            sumRightPart = GetTotalSum(sumRightPart.ToString());
        }

        #endregion
    }
}
