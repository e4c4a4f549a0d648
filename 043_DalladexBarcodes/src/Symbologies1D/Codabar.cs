using System;
using System.Xml;
using Dalladex.Barcodes;
using SyneRa.Exceptions;

namespace Dalladex.Barcodes.Symbologies1D
{
    /// <summary>
    /// Represents a Codabar barcode.
    /// </summary>
    internal class Codabar : Barcode
    {
        #region Private Constants
        /// <summary>
        /// This is the nw string representation of bars and spaces for each character in Codabar barcode.
        /// </summary>
        private static readonly string[] NwPatterns = new string[] 
        { 
            "NNNNNWW", "NNNNWWN", "NNNWNNW", "WWNNNNN", 
            "NNWNNWN", "WNNNNWN", "NWNNNNW", "NWNNWNN",
            "NWWNNNN", "WNNWNNN", "NNNWWNN", "NNWWNNN",
            "WNNNWNW", "WNWNNNW", "WNWNWNN", "NNWNWNW",
            "NNWWNWN", "NWNWNNW", "NNNWNWW", "NNNWWWN"
        };

        /// <summary>
        /// This is the total number of bars for each character in Codabar barcode.
        /// </summary>
        private const int TotalBarsInChar = 7;

        /// <summary>
        /// This is the minimum length of code for Codabar barcode.
        /// </summary>
        private const int MinimumLengthOfCode = 2;

        /// <summary>
        /// This is the default start character for Codabar barcode.
        /// </summary>
        private const char DefaultStartCharacter = 'A';

        /// <summary>
        /// This is the default stop character for Codabar barcode.
        /// </summary>
        private const char DefaultStopCharacter = 'B';

        /// <summary>
        /// This is the character set for Codabar barcode values.
        /// </summary>
        private const string CharacterSet = "0123456789-$:/.+ABCD";

        /// <summary>
        /// This is the start/stop char set for Codabar barcode values.
        /// </summary>
        private const string StartStopCharacters = "ABCD";
        #endregion

        #region Public Property
        /// <summary>
        /// Gets or sets a value indicating which check digit method to use for Codabar encoding.
        /// </summary>
        public CheckDigitMethod CheckDigitMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use start and stop characters when generating the check digit.
        /// </summary>
        public bool UseStartStopBitsInCheckDigit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the check digit in human readable text.
        /// </summary>
        public bool ShowCheckDigit
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs an instance of the <see cref="Codabar"/> class.
        /// </summary>
        public Codabar()
        {
            CheckDigitMethod = Dalladex.Barcodes.CheckDigitMethod.CodabarMod16;
            UseStartStopBitsInCheckDigit = false;
            ShowCheckDigit = true;
        }
        #endregion

        #region "CORE FUNCTIONS" - Core functions
        /// <summary>
        /// Returns the check digit for refined data.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Check digit.</returns>
        /// <remarks>
        /// In case of valid refined data not empty, the return value should not be empty;
        /// in case of invalid refined data, the return value should be empty;
        /// </remarks>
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
            return string.Empty;
        }

        /// <summary>
        /// Returns the refined data that contains only valid data digits depending on the original barcode data.
        /// </summary>
        /// <param name="barcodeData">Data in data entry control.</param> 
        /// <returns>Refined data.</returns>
        /// <remarks>
        /// The original barcode data might not conform to barcode rules.
        /// So we need to refine this into refined data that contains only valid data digits.
        /// This is essential prior to encoding barcode into bar. If refined data is empty then return empty value.
        /// </remarks>
        public override string GetRefinedData(string barcodeData)
        {
            return RefineData(barcodeData);
        }

        /// <summary>
        /// Returns the bit image corresponding to the refined data, which will be the basis for drawing bars on the
        /// thermal printer or <see cref="BarcodePanel"/>.
        /// </summary>
        /// <param name="refinedData">Refined data.</param>
        /// <returns>Bar stream.</returns>
        /// <remarks>
        /// In case of valid final data not empty, the return value should not be empty;
        /// in case of invalid final data, the return value should be empty;
        /// </remarks>
        public override string GetBarStream(string refinedData)
        {
            string nwStream = GetNwStream(GetFinalData(refinedData));
            return GenerateBarStream(nwStream);
        }

        /// <summary>
        /// Returns barcode data that has been formatted (by the insertion of special characters)
        /// according to barcode's data format.
        /// </summary>
        /// <param name="barcodeData">Data in the data entry control.</param>
        /// <returns>Formatted data.</returns>
        /// <remarks>
        /// In case of valid data not empty, the return value should not be empty;
        /// in case of invalid data, the return value should be empty;
        /// </remarks>
        public override string GetFormattedData(string barcodeData)
        {
            if (string.IsNullOrEmpty(barcodeData))
            {
                return string.Empty;
            }
            string formattedData = RefineData(barcodeData);
            try
            {
                if (IncludeCheckDigit && ShowCheckDigit && !string.IsNullOrEmpty(formattedData))
                {
                    // The check digit goes just before the stop character, so that the text reads
                    // like the encoded data.
                    formattedData = formattedData.Substring(0, formattedData.Length - 1) + GetCheckDigit(formattedData) +
                                    formattedData[formattedData.Length - 1];
                }
                return formattedData;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return formattedData;
            }
        }

        /// <summary>
        /// Returns total items in bar stream.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The total count of items in bar stream.</returns>
        /// <remarks>
        /// This value relies on final data.
        /// </remarks>
        public override int GetTotalItemsInBarStream(string originalData)
        {
            string barStream = GetBarStream(GetRefinedData(originalData));
            return barStream.Length;
        }

        /// <summary>
        /// Returns the final data, from which the check digit is derived.
        /// </summary>
        /// <param name="refinedData"> The refined data.</param> 
        /// <returns> Final data.</returns>
        public override string GetFinalData(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return string.Empty;
            }
            string finalData = refinedData;
            try
            {
                if (IncludeCheckDigit)
                {
                    // The check character is placed just before the stop character, matching the
                    // order in which characters are encoded.
                    finalData = refinedData.Substring(0, refinedData.Length - 1) + GetCheckDigit(refinedData) +
                                refinedData[refinedData.Length - 1];
                }
                return finalData;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return finalData;
            }
        }
        #endregion

        #region "FORMATTING FUNCTIONS" - Barcode's information display functions.

        /// <summary>
        /// Reads the specialized barcode properties from the xml node.
        /// </summary>
        /// <param name="node">The specialized barcode properties node.</param>
        public override void ReadXmlData(XmlNode node)
        {
            base.ReadXmlData(node);
            XmlNode barcodeNode = node.SelectSingleNode("Codabar");
            if (barcodeNode == null)
            {
                return;
            }
            // Read the CheckDigitMethod from Xml node.
            XmlNode checkDigitNode = barcodeNode.SelectSingleNode("CheckDigitMethod");
            if (checkDigitNode == null)
            {
                return;
            }
            CheckDigitMethod = (CheckDigitMethod)Barcode.ParseInt(checkDigitNode.InnerText);

            // Read the UseStartStopBitInCheckDigit information from node.
            XmlNode stopBitNode = barcodeNode.SelectSingleNode("UseStartStopBitsInCheckDigit");
            if (stopBitNode == null)
            {
                return;
            }
            UseStartStopBitsInCheckDigit = Convert.ToBoolean(stopBitNode.InnerText);

            // This path is looked up from the root node given, not below the Codabar node.
            barcodeNode = node.SelectSingleNode("BarcodeProperties/HRTextProperties");
            if (barcodeNode == null)
            {
                return;
            }
            // Read the IsCheckDigitDisplayed from Xml node.
            XmlNode digitNode = barcodeNode.SelectSingleNode("ShowCheckDigit");
            if (digitNode == null)
            {
                return;
            }
            ShowCheckDigit = Convert.ToBoolean(digitNode.InnerText);
        }
        #endregion

        #region CHECKSUM CALCULATION
        /// <summary>
        /// This function returns the check digit for the refined data.
        /// </summary>
        /// <param name="refinedData">refined data.</param>        
        /// <returns>1-charater long check digit.</returns>
        /// <remarks>(LibraryConstraint) refinedData must be atleast 1 digit long.</remarks>
        private string GenerateMod10CheckDigit(string refinedData)
        {
            try
            {
                if (string.IsNullOrEmpty(refinedData))
                {
                    return string.Empty;
                }

                string tempData = refinedData;

                // By default the start and stop characters are stripped, so only the data
                // characters count in the check.
                if (!UseStartStopBitsInCheckDigit)
                {
                    tempData = RemoveStartStopBits(tempData);
                }

                int evenSum = 0;
                int oddSum = 0;
                int oddValueMoreThan4Count = 0;

                // Note : Index starts with zero.
                for (int index = 0; index < tempData.Length; index++)
                {
                    // Index is 0 based, for traditional calculations
                    // we need 1 based indexes.
                    if (Barcode.IsEven(index + 1))
                    {
                        // For even positions
                        evenSum += GetDataDigitIndex(tempData[index]);
                        continue;
                    }
                    // For odd positions
                    int oddValue = GetDataDigitIndex(tempData[index]);
                    oddSum += oddValue;
                    // Each odd-position value above 4 adds 1 more to the sum, on top of its
                    // doubled value.
                    if (oddValue > 4)
                    {
                        oddValueMoreThan4Count++;
                    }
                }

                int sumValue = evenSum + (2 * oddSum) + oddValueMoreThan4Count;

                // Returns zero if sumValue equals 0 or a multiple of 10
                int checkDigit = (10 - sumValue % 10) % 10;
                return checkDigit.ToString();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// This function returns the check digit for the refined data.
        /// </summary>
        /// <param name="refinedData">refined data.</param>        
        /// <returns>1-charater long check digit.</returns>
        /// <remarks>(LibraryConstraint) refinedData must be atleast 1 digit long.</remarks>
        private string GenerateMod16CheckDigit(string refinedData)
        {
            try
            {
                string tempData = refinedData;

                if (!UseStartStopBitsInCheckDigit)
                {
                    tempData = RemoveStartStopBits(tempData);
                }
                int rollingSum = 0;
                for (int index = 0; index < tempData.Length; index++)
                {
                    // Each character's value is its index in the table, so digits count as
                    // themselves, and '-' to '+' count as 10 to 15.
                    rollingSum += GetDataDigitIndex(tempData[index]);
                }

                // Note double mod 16
                int checkDigitIndex = (16 - (rollingSum % 16)) % 16;

                return CharacterSet[checkDigitIndex].ToString();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
        }
        #endregion

        #region REFINING DATA AND FINAL DATA
        /// <summary>
        /// This function refines the originalData into a valid barcode standard string by removing 
        /// spaces and invalid characters.
        /// </summary>
        /// <param name="originalData"> The original data.</param> 
        /// <returns> Valid refined data.</returns>
        private static string RefineData(string originalData)
        {
            try
            {
                if (string.IsNullOrEmpty(originalData))
                {
                    return originalData;
                }

                string tempData = string.Empty;
                for (int i = 0; i < originalData.Length; i++)
                {
                    char digit = char.ToUpper(originalData[i]);
                    if (GetDataDigitIndex(digit) >= 0)
                    {
                        tempData = tempData + digit;
                    }
                }

                // Short input is first padded to 2 characters at the front, so empty input becomes
                // "00".
                if (tempData.Length < MinimumLengthOfCode)
                {
                    tempData = Barcode.PadText(tempData, PaddingPosition.Front, MinimumLengthOfCode,
                                               PaddingOption.Zeroes);
                }

                // Inserts start char if not present at the start
                if (tempData.Length == 0 || !IsCharacterStartStopCharacter(tempData[0]))
                {
                    // When the data does not start with A to D, 'A' is added at the front.
                    tempData = DefaultStartCharacter + tempData;
                }

                // Inserts stop char if not present at the end
                if (tempData.Length == 1 || !IsCharacterStartStopCharacter(tempData[tempData.Length - 1]))
                {
                    // When the data does not end with A to D, 'B' is added at the end.
                    tempData = tempData + DefaultStopCharacter;
                }

                // Now replace the inner start/stop characters if any
                string sandwichedData = string.Empty;
                // A to D may appear only as the outer pair, so any that occur inside the data are
                // removed.
                for (int i = 0; i < tempData.Length; i++)
                {
                    if (!IsCharacterStartStopCharacter(tempData[i]))
                    {
                        sandwichedData = sandwichedData + tempData[i];
                    }
                }
                // Now pad up the sandwiched data
                if (sandwichedData.Length < MinimumLengthOfCode)
                {
                    // If removing those letters left fewer than 2 data characters, zeros are added
                    // at the end.
                    sandwichedData = Barcode.PadText(sandwichedData, PaddingPosition.End, MinimumLengthOfCode,
                                                     PaddingOption.Zeroes);
                }

                // Now stitch it up with the start and stop chars
                return tempData[0] + sandwichedData + tempData[tempData.Length - 1];
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts from general data to NwString according to codabar.
        /// </summary>
        /// <param name="finalData">The final data.</param>
        /// <returns>Nw String.</returns>
        /// <remarks>(LibraryConsraint) final data must be atleast 2 chars long and must contain up 
        /// to 16 digits and the start/stop characters</remarks>
        private static string GetNwStream(string finalData)
        {
            try
            {
                if (string.IsNullOrEmpty(finalData))
                {
                    return string.Empty;
                }
                string nwStream = string.Empty;

                for (int i = 0; i < finalData.Length; ++i)
                {
                    int dataDigitIndex = GetDataDigitIndex(finalData[i]);
                    // Unknown characters add no pattern, so every pattern in the stream is exactly
                    // 7 characters long.
                    if (dataDigitIndex >= 0 && dataDigitIndex < NwPatterns.Length)
                    {
                        nwStream = nwStream + NwPatterns[dataDigitIndex];
                    }
                }
                return nwStream;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
        }
        #endregion

        #region GENERATING BARSTREAM
        /// <summary>
        /// Generates barStream from the NW(narrow or wide) stream.
        /// </summary>
        /// <param name="nwStream">Nw stream.</param>
        /// <returns>bar stream.</returns>
        /// <remarks>(LibraryConstraint) NW stream must be atleast 14 chars long.</remarks>
        private string GenerateBarStream(string nwStream)
        {
            string barStream = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(nwStream))
                {
                    return string.Empty;
                }
                for (int i = 0; i < nwStream.Length; i = i + TotalBarsInChar)
                {
                    // The stream is cut into 7-symbol characters; a length that is not a multiple
                    // of 7 would throw here, and the exception handler returns the bars built so
                    // far.
                    string subNwStream = nwStream.Substring(i, TotalBarsInChar);
                    barStream += Barcode.ExpandNwToBits(subNwStream, BarRatio, "1");
                    // The gap between characters is added only between them, never after the last
                    // one.
                    if (i + TotalBarsInChar < nwStream.Length)
                    {
                        barStream += Barcode.GetInterCharacterBits(BarRatio);
                    }
                }
                return barStream;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return barStream;
            }
        }
        #endregion

        #region CALCULATION FUNCTIONS FOR CODABAR - Support functions
        /// <summary>
        /// This function returns that the character is the start stop character or not.
        /// </summary>
        /// <param name="dataDigit">character to be processed</param>
        /// <returns>whether contained or not.</returns>
        private static bool IsCharacterStartStopCharacter(char dataDigit)
        {
            try
            {
                int index = StartStopCharacters.IndexOf(dataDigit);
                return index >= 0;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return false;
            }
        }

        /// <summary>
        /// This function removes the start stop bits from the code Standard
        /// string.
        /// </summary>
        /// <param name="dataString">Code Standard string</param>
        /// <returns>string without the start and stop chars.</returns>
        /// <remarks>CodeStandard is a string of the format "{start} WORD {stop}</remarks>
        private static string RemoveStartStopBits(string dataString)
        {
            if (string.IsNullOrEmpty(dataString) || dataString.Length < 1)
            {
                return dataString;
            }
            // Removes the last (stop byte)
            string tempString = dataString.Substring(0, dataString.Length - 1);
            if (tempString.Length > 1)
            {
                // Removes start string
                tempString = tempString.Substring(1);
            }
            return tempString;
        }

        /// <summary>
        /// This function returns the index (of character Set) if the datadigit is valid.
        /// </summary>
        /// <param name="dataDigit">data to be processed</param>
        /// <returns>index, -1 if not found</returns>
        private static int GetDataDigitIndex(char dataDigit)
        {
            try
            {
                return CharacterSet.IndexOf(dataDigit);
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return -1;
            }
        }
        #endregion
    }
}
