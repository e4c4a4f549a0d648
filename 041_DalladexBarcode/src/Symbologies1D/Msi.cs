namespace Dalladex.Barcode.Symbologies1D
{
    using System;
    using System.Xml;
    using SyneRa.Exceptions;

    /// <summary>
    /// Represents the MSI Code barcode.
    /// </summary>
    internal class Msi : Barcode
    {
        #region Constants

        /// <summary>
        /// Start bit pattern of barcode.
        /// </summary>
        private const string StartBitPattern = "WN";

        /// <summary>
        /// End bit pattern of barcode.
        /// </summary>
        private const string EndBitPattern = "NWN";

        /// <summary>
        /// Total bars present in each character.
        /// </summary>
        private const int TotalBarsInChar = 8;

        /// <summary>
        /// Character set of the barcode.
        /// </summary>
        private const string CharacterSet = "0123456789";
        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to show check digit with barcode data.
        /// </summary>
        public bool ShowCheckDigit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show start stop bit around barcode data.
        /// </summary>
        public bool ShowStartStopBit { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>Msi</c> class.
        /// </summary>
        public Msi()
        {
            this.ShowCheckDigit = false;
            this.ShowStartStopBit = false;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets check digit.
        /// </summary>
        /// <param name="refinedData">Data that is refined and ready to be used to create barcode.</param>
        /// <returns>Check digit as string.</returns>
        public override string GetCheckDigit(string refinedData)
        {
            // Empty data gives the '\0' character, so the string returned here is not empty.
            return GenerateCheckDigit(refinedData).ToString();
        }

        /// <summary>
        /// Gets refined data by cleansing the original barcode data.
        /// </summary>
        /// <param name="barcodeData">Original barcode data.</param>
        /// <returns>Refined barcode data.</returns>
        public override string GetRefinedData(string barcodeData)
        {
            return RefineData(barcodeData);
        }

        /// <summary>
        /// Gets bar stream.
        /// </summary>
        /// <param name="refinedData">Data that is refined and ready to be used to create barcode.</param>
        /// <returns>Barstream data for the barcode.</returns>
        public override string GetBarStream(string refinedData)
        {
            // The check digit is added before encoding, so the bars always contain it, whether or
            // not ShowCheckDigit is set.
            string nwStream = GetNwStream(this.GetFinalData(refinedData));
            return this.GenerateBarStream(nwStream);
        }

        /// <summary>
        /// Gets final data.
        /// </summary>
        /// <param name="refinedData">Data that is refined and ready to be used to create barcode.</param>
        /// <returns>String representing original data with the check digit.</returns>
        public override string GetFinalData(string refinedData)
        {
            string finalData = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(refinedData))
                {
                    return string.Empty;
                }

                // GetCheckDigit always returns a digit character here, because empty input has
                // already returned.
                finalData = refinedData + this.GetCheckDigit(refinedData);

                return finalData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return finalData;
            }
        }

        /// <summary>
        /// Gets formatted data.
        /// </summary>
        /// <param name="barcodeData">Original barcode data.</param>
        /// <returns>Formatted data.</returns>
        public override string GetFormattedData(string barcodeData)
        {
            // The readable text uses the input as given, without refining, so non-digits can
            // appear in it even though they are left out of the bars.
            string formattedData = barcodeData;

            // Present the check digit only if the ShowCheckDigit is set to true.
            if (this.ShowCheckDigit)
            {
                // This check digit is computed on the refined text, so it matches the digit in the
                // bars.
                formattedData += this.GetCheckDigit(this.GetRefinedData(barcodeData));
            }

            // Present the start and stop char around the data only if the ShowStartStopBit is set to true.
            if (this.ShowStartStopBit)
            {
                formattedData = "*" + formattedData + "*";
            }

            return formattedData;
        }

        /// <summary>
        /// Gets the total number of items to be encoded in the bar stream.
        /// </summary>
        /// <param name="originalData">Data that is used to create barcode.</param>
        /// <returns>Total number of items encoded in the bar stream.</returns>
        public override int GetTotalItemsInBarStream(string originalData)
        {
            return this.GetBarStream(this.GetRefinedData(originalData)).Length;
        }

        /// <summary>
        /// Reads xml data and assign properties accordingly.
        /// </summary>
        /// <param name="node">Xml node to read data from.</param>
        /// <remarks>This method is used only to load the old bvw files.</remarks>
        public override void ReadXmlData(XmlNode node)
        {
            base.ReadXmlData(node);

            XmlNode displayTextParentNode = node.SelectSingleNode("BarcodeProperties/HRTextProperties");
            // Each missing node stops the read, so both flags change only when both nodes are
            // present.
            if (displayTextParentNode == null)
            {
                return;
            }

            XmlNode showCheckDigitNode = displayTextParentNode.SelectSingleNode("ShowCheckDigit");
            if (showCheckDigitNode == null)
            {
                return;
            }

            XmlNode showStartStopBitNode = displayTextParentNode.SelectSingleNode("ShowStartStopBit");
            if (showStartStopBitNode == null)
            {
                return;
            }

            // Convert.ToBoolean with the current culture accepts only "True" or "False", ignoring
            // case and surrounding spaces; other text throws here.
            this.ShowCheckDigit = Convert.ToBoolean(showCheckDigitNode.InnerText);
            this.ShowStartStopBit = Convert.ToBoolean(showStartStopBitNode.InnerText);
        }

        /// <summary>
        /// Applies MSI check digit algorithm to generate check digit for data.
        /// </summary>
        /// <param name="refinedData">Data that is refined and ready to be used to create barcode.</param>
        /// <returns>Character representing the check digit.</returns>
        public static char GenerateCheckDigit(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return '\0';
            }

            long sumLeftPart, sumRightPart;
            BreakCodeIntoParts(refinedData, out sumLeftPart, out sumRightPart);
            long sum = sumLeftPart + sumRightPart;

            // For example, "1234" gives the number 24, doubled to 48, whose digits sum to 12, plus
            // 1 + 3 = 4 from the remaining positions: 16, so the check digit is (10 - 6) % 10 = 4.
            return ((10 - (sum % 10)) % 10).ToString()[0];
        }

        /// <summary>
        /// Refines data by omitting the unwanted characters.
        /// </summary>
        /// <param name="originalData">Original barcode data.</param>
        /// <returns>Object representing the refined data.</returns>
        private static string RefineData(string originalData)
        {
            string refinedData = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(originalData))
                {
                    return string.Empty;
                }

                for (int index = 0; index < originalData.Length; index++)
                {
                    char currentChar = originalData[index];
                    // Only the ten decimal digits are kept; everything else is dropped without a
                    // message.
                    if (GetDataDigitIndex(currentChar) >= 0)
                    {
                        refinedData += currentChar;
                    }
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
        /// Gets N and W bits for the supplied barcode data.
        /// </summary>
        /// <param name="finalData">Barcode data that consists of data and check digit.</param>
        /// <returns>Object representing N and W bit stream for the supplied data.</returns>
        private static string GetNwStream(string finalData)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(finalData))
                {
                    return string.Empty;
                }

                for (int index = 0; index < finalData.Length; index++)
                {
                    int indexPosition = GetDataDigitIndex(finalData[index]);
                    if (indexPosition >= 0 && indexPosition < NwPatterns.Length)
                    {
                        result += NwPatterns[indexPosition];
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return result;
            }
        }

        /// <summary>
        /// Converts N and W bit stream to proper barcoded bar stream.
        /// </summary>
        /// <param name="nwStream">N and W bit stream for the supplied data.</param>
        /// <returns>Barstream Object representing barcoded bar stream.</returns>
        private string GenerateBarStream(string nwStream)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(nwStream))
                {
                    return string.Empty;
                }

                // Add start bit pattern.
                result = ExpandNwToBits(StartBitPattern, this.BarRatio, "1");

                int index;
                // Each digit gives eight N/W elements; the last chunk may be shorter only if the
                // stream length is not a multiple of eight.
                for (index = 0; index < nwStream.Length; index += TotalBarsInChar)
                {
                    string partNwCode = index + TotalBarsInChar < nwStream.Length ? nwStream.Substring(index, TotalBarsInChar) : nwStream.Substring(index);
                    result += ExpandNwToBits(partNwCode, this.BarRatio, "1");
                }

                // Add end bit pattern.
                return result + ExpandNwToBits(EndBitPattern, this.BarRatio, "1");
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return result;
            }
        }

        /// <summary>
        /// Gets data digit index in the character set.
        /// </summary>
        /// <param name="dataDigit">Data digit character.</param>
        /// <returns>Data digit index.</returns>
        private static int GetDataDigitIndex(char dataDigit)
        {
            try
            {
                for (int index = 0; index < CharacterSet.Length; index++)
                {
                    if (dataDigit == CharacterSet[index])
                    {
                        return index;
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return -1;
            }
        }

        /// <summary>
        /// Breaks the code into left and right parts.
        /// </summary>
        /// <param name="refinedData">Data that will be used to create barcode.</param>
        /// <param name="sumLeftPart">Out parameter representing sum of left part of the code.</param>
        /// <param name="sumRightPart">Out parameter representing sum of right part of the code.</param>
        private static void BreakCodeIntoParts(string refinedData, out long sumLeftPart, out long sumRightPart)
        {
            int len = refinedData.Length;
            string sumRightString = string.Empty;

            sumLeftPart = 0;
            // Counting from the rightmost digit, every other digit goes into a number that is
            // later doubled, and the digits between them are added one by one.
            for (int index = len - 1; index >= 0; index -= 2)
            {
                sumRightString = refinedData[index] + sumRightString;
                if (index - 1 >= 0)
                {
                    sumLeftPart += ParseLong(refinedData[index - 1].ToString());
                }
            }

            // Calculate double of the right part.
            sumRightPart = ParseLong(sumRightString) * 2;

            // Take the total sum.
            sumRightPart = GetTotalSum(sumRightPart.ToString());
        }

        /// <summary>
        /// Represents the N and W sets for each code of the barcode.
        /// </summary>
        private static readonly string[] NwPatterns = new string[] { "NWNWNWNW", "NWNWNWWN", "NWNWWNNW", "NWNWWNWN", "NWWNNWNW", "NWWNNWWN", "NWWNWNNW", "NWWNWNWN", "WNNWNWNW", "WNNWNWWN" };
        #endregion Methods
    }
}
