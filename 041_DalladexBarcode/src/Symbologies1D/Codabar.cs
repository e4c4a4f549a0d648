using System;
using System.Globalization;
using System.Xml;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Codabar barcode symbology encoder.
    /// </summary>
    internal class Codabar : Barcode
    {
        #region Constructor

        /// <summary>
        /// Default Constructor of Codabar class. Initialize with default values.
        /// </summary>
        public Codabar()
            : base()
        {
            // Initialize the Properties with default values
            CheckDigitMethod = CheckDigitMethod.CodabarMod16;
            // By default, the mod checks cover only the data between the start and stop
            // characters.
            UseStartStopBitsInCheckDigit = false;
            ShowCheckDigit = true;
        }

        #endregion

        #region Private Constants

        /// <summary>
        /// Constant for Total Number of Items per char.
        /// </summary>
        private const int TotalBarsInChar = 7;
        /// <summary>
        /// Used twice: once to pad the raw data and once to pad the data between the start and stop
        /// characters.
        /// </summary>
        private const int MinimumLengthOfCode = 2;
        private const char DefaultStartCharacter = 'A';
        private const char DefaultStopCharacter = 'B';

        #endregion

        #region Private Static Fields

        /// <summary>
        /// The narrow/wide patterns.
        /// </summary>
        private static readonly string[] NwPatterns =
        {
            // 0
            "NNNNNWW",

            // 1
            "NNNNWWN",

            // 2
            "NNNWNNW",

            // 3
            "WWNNNNN",

            // 4
            "NNWNNWN",

            // 5
            "WNNNNWN",

            // 6
            "NWNNNNW",

            // 7
            "NWNNWNN",

            // 8
            "NWWNNNN",

            // 9
            "WNNWNNN",

            // 10
            "NNNWWNN",

            // 11
            "NNWWNNN",

            // 12
            "WNNNWNW",

            // 13
            "WNWNNNW",

            // 14
            "WNWNWNN",

            // 15
            "NNWNWNW",

            // Here starts the start/stop chars (16 - 19)

            // 16
            "NNWWNWN",

            // 17
            "NWNWNNW",

            // 18
            "NNNWNWW",

            // 19
            "NNNWWWN"
        };

        /// <summary>
        /// The character set.
        /// </summary>
        private const string CharacterSet = "0123456789-$:/.+ABCD";

        /// <summary>
        /// The start stop characters.
        /// </summary>
        private const string StartStopCharacters = "ABCD";
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Check Digit Method to use while calculation for Barcode Check Digit value.
        /// </summary>
        public CheckDigitMethod CheckDigitMethod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to Use Start Stop Bits In Check Digit used while calculation for Barcode Check Digit value or not.
        /// </summary>
        public bool UseStartStopBitsInCheckDigit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to Show Check Digit or not.
        /// </summary>
        public bool ShowCheckDigit { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the check digit for the specified original data.
        /// </summary>
        /// <param name="refinedData">The user provided data to encode.</param>
        /// <returns>
        /// The check digit for the specified original data.
        /// </returns>
        public override string GetCheckDigit(string refinedData)
        {
            if (CheckDigitMethod == CheckDigitMethod.CodabarMod10)
            {
                return GenerateMod10CheckDigit(refinedData);
            }

            if (CheckDigitMethod == CheckDigitMethod.CodabarMod16)
            {
                return GenerateMod16CheckDigit(refinedData);
            }

            // For any other method, no check digit is added. The splices then leave the data
            // unchanged apart from rebuilding it.
            return string.Empty;
        }

        /// <summary>
        /// Returns the refined data from the given input barcode data
        /// </summary>
        /// <param name="barcodeData">The data to be encoded as Barcoded.</param>
        /// <returns>
        /// The refined data as string.
        /// </returns>
        public override string GetRefinedData(string barcodeData)
        {
            return RefineData(barcodeData);
        }

        /// <summary>
        /// Converts the data into barcode strings.
        /// </summary>
        /// <param name="refinedData">The refined data to be encoded.</param>
        /// <returns>
        /// The string representation of the Barcode.
        /// </returns>
        public override string GetBarStream(string refinedData)
        {
            var nwStream = GetNwStream(GetFinalData(refinedData));
            return GenerateBarStream(nwStream);
        }

        /// <summary>
        /// Gets the formatted data after applying the check digit logic.
        /// </summary>
        /// <param name="barcodeData">The data that required to encode in barcode.</param>
        /// <returns>
        /// The formatted data after applying the Check digit logic.
        /// </returns>
        public override string GetFormattedData(string barcodeData)
        {
            if (string.IsNullOrEmpty(barcodeData))
            {
                return string.Empty;
            }

            var refinedData = RefineData(barcodeData);

            try
            {
                // The check digit appears in the text only when it is both included and shown. The
                // bar stream follows IncludeCheckDigit alone.
                if (IncludeCheckDigit && ShowCheckDigit)
                {
                    // Adds check digit to final string (removes stop character and adds in the end)
                    refinedData = refinedData.Substring(0, refinedData.Length - 1) + GetCheckDigit(refinedData) + refinedData[refinedData.Length - 1];
                }

                return refinedData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return refinedData;
            }
        }

        /// <summary>
        /// Gets total items in barcode stream.
        /// </summary>
        /// <param name="originalData">The input data to encode in barcode.</param>
        /// <returns>
        /// The total number of barcode item listed in barcode stream.
        /// </returns>
        public override int GetTotalItemsInBarStream(string originalData)
        {
            // The length is measured on the refined data, so input characters that were filtered
            // out do not count.
            return GetBarStream(GetRefinedData(originalData)).Length;
        }

        /// <summary>
        /// Returns the final data to generate Barcode.
        /// </summary>
        /// <param name="refinedData">The user provided refined Barcode data.</param>
        /// <returns>
        /// The final data ready to be consumed by barcode bar stream generator.
        /// </returns>
        public override string GetFinalData(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return string.Empty;
            }

            var data = refinedData;
            try
            {
                if (IncludeCheckDigit)
                {
                    // Adds check digit to final string (removes stop character and adds in the end)
                    data = refinedData.Substring(0, refinedData.Length - 1) + GetCheckDigit(refinedData) + refinedData[refinedData.Length - 1];
                }

                return data;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return data;
            }
        }

        /// <summary>
        /// Reads the XML data.
        /// </summary>
        /// <param name="node">The node.</param>
        public override void ReadXmlData(XmlNode node)
        {
            base.ReadXmlData(node);

            var nodeCodabar = node.SelectSingleNode("Codabar");
            if (nodeCodabar == null)
            {
                return;
            }

            var nodeCheckDigitMethod = nodeCodabar.SelectSingleNode("CheckDigitMethod");
            if (nodeCheckDigitMethod == null)
            {
                return;
            }

            // Each setting is read only if every earlier node exists. A missing node returns
            // early, and all later settings keep their current values.
            CheckDigitMethod = (CheckDigitMethod)ParseInt(nodeCheckDigitMethod.InnerText);

            var nodeUseStartStopBitsInCheckDigit = nodeCodabar.SelectSingleNode("UseStartStopBitsInCheckDigit");
            if (nodeUseStartStopBitsInCheckDigit == null)
            {
                return;
            }

            // Convert.ToBoolean accepts only "True"/"False" in any case and throws on other text.
            UseStartStopBitsInCheckDigit = Convert.ToBoolean(nodeUseStartStopBitsInCheckDigit.InnerText);

            // The HRTextProperties node is looked up from the original node, not from inside
            // Codabar. The variable is reused only as a holder.
            nodeCodabar = node.SelectSingleNode("BarcodeProperties/HRTextProperties");
            if (nodeCodabar == null)
            {
                return;
            }

            var nodeShowCheckDigit = nodeCodabar.SelectSingleNode("ShowCheckDigit");
            if (nodeShowCheckDigit == null)
            {
                return;
            }

            ShowCheckDigit = Convert.ToBoolean(nodeShowCheckDigit.InnerText);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Generates the MOD10 check digit.
        /// </summary>
        /// <param name="refinedData">The original data.</param>
        /// <returns>Check digit produced by the use of MOD10</returns>
        private string GenerateMod10CheckDigit(string refinedData)
        {
            try
            {
                if (string.IsNullOrEmpty(refinedData))
                {
                    return string.Empty;
                }

                var localOriginalData = refinedData;
                if (!UseStartStopBitsInCheckDigit)
                {
                    // This strips exactly one character from each end. It relies on RefineData
                    // having placed a start/stop character at both ends.
                    localOriginalData = RemoveStartStopBits(localOriginalData);
                }

                var contentsAtOdd = 0;
                var contentsAtEven = 0;
                var oddGreaterThanFour = 0;

                for (var index = 0; index < localOriginalData.Length; index++)
                {
                    // Positions count from 1, so index 0 is an odd position and gets doubled.
                    // Symbols '-' to '+' count as their CharacterSet index (10 to 15), not as
                    // digits.
                    if (IsEven(index + 1))
                    {
                        contentsAtEven += GetDataDigitIndex(localOriginalData[index]);
                        continue;
                    }

                    var val = GetDataDigitIndex(localOriginalData[index]);
                    contentsAtOdd += val;

                    // Each odd-position value above 4 adds one more, because doubling it gives a
                    // two-digit number. Adding this count makes up the carried tens digit, as in a
                    // Luhn sum.
                    if (val > 4)
                    {
                        oddGreaterThanFour++;
                    }
                }

                var result = contentsAtEven + (2 * contentsAtOdd) + oddGreaterThanFour;
                // The outer % 10 turns a remainder of 0 into the digit 0 instead of 10. For
                // example, data "12" gives odd=1, even=2, so result = 2 + 2×1 + 0 = 4 and the
                // check digit is 6.
                var checkDigit = (10 - (result % 10)) % 10;
                return checkDigit.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Generates the MOD16 check digit.
        /// </summary>
        /// <param name="refinedData">The original data.</param>
        /// <returns>Check digit produced by the use of MOD16</returns>
        private string GenerateMod16CheckDigit(string refinedData)
        {
            try
            {
                var localOriginalData = refinedData;
                if (!UseStartStopBitsInCheckDigit)
                {
                    localOriginalData = RemoveStartStopBits(localOriginalData);
                }

                var sum = 0;
                var index = 0;
                while (index < localOriginalData.Length)
                {
                    sum += GetDataDigitIndex(localOriginalData[index]);
                    index++;
                }

                // The outer % 16 maps a remainder of 0 to 0. For example, data "12" gives sum 3
                // and check value 13, which maps to CharacterSet[13], the ':' symbol. Results 10
                // to 15 therefore become symbols, not digits.
                var checkDigit = (16 - (sum % 16)) % 16;
                var checkDigitChar = CharacterSet[checkDigit];
                return checkDigitChar.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Refines the data.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>returns the Refined Data</returns>
        private static string RefineData(string originalData)
        {
            try
            {
                if (string.IsNullOrEmpty(originalData))
                {
                    return originalData;
                }

                var refinedData = string.Empty;

                var index = 0;
                while (index < originalData.Length)
                {
                    // Upper-casing lets lower-case a to d be accepted as start/stop characters.
                    // Other letters are then dropped because they are not in CharacterSet.
                    var dataDigit = char.ToUpper(originalData[index]);
                    if (GetDataDigitIndex(dataDigit) >= 0)
                    {
                        refinedData += dataDigit;
                    }

                    index++;
                }

                // Codabar data should be at least 2 characters long
                if (refinedData.Length < MinimumLengthOfCode)
                {
                    // Zeros go at the front because, for a single start/stop character such as
                    // "C", the padded "0C" keeps C last so it can still serve as the stop
                    // character. The result is "A0C" and then "A00C".
                    refinedData = PadText(refinedData, PaddingPosition.Front, MinimumLengthOfCode, PaddingOption.Zeroes);
                }

                // Start character must be at beginning of barcode
                if (refinedData.Length == 0 || !IsCharacterStartStopCharacter(refinedData[0]))
                {
                    refinedData = DefaultStartCharacter + refinedData;
                }

                // Stop character must be at end of barcode
                if (refinedData.Length == 1 || !IsCharacterStartStopCharacter(refinedData[refinedData.Length - 1]))
                {
                    refinedData += DefaultStopCharacter;
                }

                // Start/stop characters in the middle of the data are dropped here. Only the first
                // and last characters of the result may be A to D, so every refined string has the
                // form start + at least two data characters + stop.
                var unpaddedData = string.Empty;

                for (var dataIndex = 0; dataIndex < refinedData.Length; dataIndex++)
                {
                    if (!IsCharacterStartStopCharacter(refinedData[dataIndex]))
                    {
                        unpaddedData += refinedData[dataIndex];
                    }
                }

                // Pad middle data if not at least 2 long
                if (unpaddedData.Length < MinimumLengthOfCode)
                {
                    unpaddedData = PadText(unpaddedData, PaddingPosition.End, MinimumLengthOfCode, PaddingOption.Zeroes);
                }

                // The result always has at least four characters. For example, "12" becomes "A12B"
                // and "a" becomes "A00B", because the front pad gives "0a"→"0A" before the middle
                // is re-padded at the end.
                return refinedData[0] + unpaddedData + refinedData[refinedData.Length - 1];
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts data digit into Narrow/Wide bit form.
        /// </summary>
        /// <param name="finalData">The original data.</param>
        /// <returns>Narrow Wide bit pattern</returns>
        private static string GetNwStream(string finalData)
        {
            try
            {
                if (string.IsNullOrEmpty(finalData))
                {
                    return string.Empty;
                }

                var nwStream = string.Empty;

                for (var index = 0; index < finalData.Length; index++)
                {
                    var dataDigit = GetDataDigitIndex(finalData[index]);
                    // Characters outside CharacterSet are skipped, not encoded. A check digit
                    // returned as string.Empty on failure just adds nothing.
                    if (dataDigit < 0 || dataDigit >= NwPatterns.Length)
                    {
                        continue;
                    }

                    nwStream += NwPatterns[dataDigit];
                }

                return nwStream;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts Narrow Wide bar into binary bit stream.
        /// </summary>
        /// <param name="nwStream">The NarrowWide Mapping.</param>
        /// <returns>Bar stream</returns>
        private string GenerateBarStream(string nwStream)
        {
            var barStream = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(nwStream))
                {
                    return string.Empty;
                }

                var index = 0;
                while (index < nwStream.Length)
                {
                    // This assumes the length of nwStream is a multiple of TotalBarsInChar.
                    // GetNwStream only ever appends whole seven-element patterns, so each slice is
                    // one full character.
                    var subStrCode = nwStream.Substring(index, TotalBarsInChar);
                    barStream += ExpandNwToBits(subStrCode, BarRatio, "1");

                    // Add Intercharacter bits only if more characters remain after this character
                    if (index + TotalBarsInChar < nwStream.Length)
                    {
                        barStream += GetInterCharacterBits(BarRatio);
                    }

                    index += TotalBarsInChar;
                }

                return barStream;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return barStream;
            }
        }

        /// <summary>
        /// Determines whether character is front/end i.e. Start Stop Character or not.
        /// </summary>
        /// <param name="dataDigit">The data digit.</param>
        /// <returns>
        /// <c>true</c> if is data digit a start stop character; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsCharacterStartStopCharacter(char dataDigit)
        {
            try
            {
                return StartStopCharacters.IndexOf(dataDigit) >= 0;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Removes the start stop bits from the data string provided.
        /// </summary>
        /// <param name="dataString">The data string.</param>
        /// <returns>Data removed from Start/Stop Bits</returns>
        private static string RemoveStartStopBits(string dataString)
        {
            if (string.IsNullOrEmpty(dataString) || dataString.Length < 1)
            {
                return dataString;
            }

            // The last character is always cut. The first is cut only if more than one character
            // remains, so a two-character string keeps its first character.
            var localDataString = dataString.Substring(0, dataString.Length - 1);
            if (localDataString.Length > 1)
            {
                localDataString = localDataString.Substring(1);
            }

            return localDataString;
        }

        /// <summary>
        /// Looks up the given character in the dataset.
        /// </summary>
        /// <param name="dataDigit">The character to look for.</param>
        /// <returns>The index of the given data digit in the character set</returns>
        private static int GetDataDigitIndex(char dataDigit)
        {
            try
            {
                return CharacterSet.IndexOf(dataDigit);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return -1;
            }
        }
        #endregion

    }
}
