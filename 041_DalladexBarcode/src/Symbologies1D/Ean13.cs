using System;
using System.Xml;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Class represents the EAN-13 barcode symbology.
    /// </summary>
    /// <remarks>
    /// Twelve data digits and a modulo 10 check digit. The first digit is not drawn as bars: it
    /// picks the A/B parity of the six left-hand digits. The right-hand digits use code set C.
    /// </remarks>
    internal class Ean13 : Barcode
    {
        #region Constants

        /// <summary>
        /// Length of the 2 digit extension.
        /// </summary>
        public const int EanExtension2DigitLength = 2;

        /// <summary>
        /// Length of the 5 digit extension.
        /// </summary>
        public const int EanExtension5DigitLength = 5;

        /// <summary>
        /// Start and end guard bit pattern.
        /// </summary>
        private const string StartBitPattern = "101";

        /// <summary>
        /// Center guard bit pattern.
        /// </summary>
        private const string CenterBitPattern = "01010";

        /// <summary>
        /// Total bars of the symbol: 3 + 6×7 + 5 + 6×7 + 3.
        /// </summary>
        private const int TotalBarsInBarcode = 95;

        /// <summary>
        /// Space in bars reserved left of the start guard for the first digit, which is printed
        /// in the left quiet zone.
        /// </summary>
        private const int SpaceInBarsForOuterDigit = 7;

        /// <summary>
        /// Maximum length of the data, without the check digit.
        /// </summary>
        private const int MaximumLengthOfCode = 12;

        /// <summary>
        /// Number of digits on each side of the center guard.
        /// </summary>
        private const int DigitsPerHalf = 6;

        /// <summary>
        /// The character used to denote the single lined portion of the barcode.
        /// </summary>
        private const char ShortLineCharacter = '1';

        /// <summary>
        /// The character used to denote the double lined portion of the barcode.
        /// </summary>
        private const char LongLineCharacter = '2';

        /// <summary>
        /// The character used to denote the barcode extension.
        /// </summary>
        private const char ExtensionLineCharacter = '5';

        /// <summary>
        /// The bars before the barcode extension.
        /// </summary>
        private const int BarsBeforeExtension = 8;

        /// <summary>
        /// Code set A (odd parity) patterns of the digits 0 to 9.
        /// </summary>
        private static readonly string[] CodeSetA = new[] { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };

        /// <summary>
        /// Code set B (even parity) patterns of the digits 0 to 9.
        /// </summary>
        private static readonly string[] CodeSetB = new[] { "0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101", "0010001", "0001001", "0010111" };

        /// <summary>
        /// Code set C (right-hand) patterns of the digits 0 to 9.
        /// </summary>
        private static readonly string[] CodeSetC = new[] { "1110010", "1100110", "1101100", "1000010", "1011100", "1001110", "1010000", "1000100", "1001000", "1110100" };

        /// <summary>
        /// Code sets of the six left-hand digits, indexed by the first digit.
        /// </summary>
        private static readonly string[] CodeSetCheckDigit = new[] { "AAAAAA", "AABABB", "AABBAB", "AABBBA", "ABAABB", "ABBAAB", "ABBBAA", "ABABAB", "ABABBA", "ABBABA" };

        #endregion

        #region Members

        /// <summary>
        /// Gets/Sets the Barcode Extension 2.
        /// </summary>
        private Supplement2 Extension2Barcode { get; set; }

        /// <summary>
        /// Gets/Sets the Barcode Extension 5.
        /// </summary>
        private Supplement5 Extension5Barcode { get; set; }

        /// <summary>
        /// Gets or sets the extension type.
        /// </summary>
        public Ean13Extension ExtensionType { get; set; }

        /// <summary>
        /// Gets or sets the flag to show the barcode text.
        /// </summary>
        private Boolean IsTextDisplayed { get; set; }

        /// <summary>
        /// Gets or sets the text style used to display the barcode text.
        /// </summary>
        private BarcodeTextStyle TextStyle { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the new instance of the Ean13 class.
        /// </summary>
        public Ean13()
        {
            this.Extension2Barcode = new Supplement2();
            this.Extension5Barcode = new Supplement5();
            this.ExtensionType = Ean13Extension.Ean13ExtNone;
            this.IsTextDisplayed = true;
            this.TextStyle = BarcodeTextStyle.Extended;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Function returns check digit for the EAN-13.
        /// </summary>
        /// <param name="refinedData">refined data for the check digit</param>
        /// <returns>calculated check digit</returns>
        public override String GetCheckDigit(String refinedData)
        {
            return CalculateCheckDigit(refinedData).ToString();
        }

        /// <summary>
        /// Function returns refined raw data for the barcode: the digits, padded in front to 12
        /// (14 or 17 with an extension).
        /// </summary>
        /// <param name="barcodeData">barcodeData</param>
        /// <returns>refinedData</returns>
        public override String GetRefinedData(String barcodeData)
        {
            return PadText(FilterNumbers(barcodeData), PaddingPosition.Front, this.GetMaximumCodeLength(), PaddingOption.Zeroes);
        }

        /// <summary>
        /// Function returns the final barcode bar stream for the symbology
        /// </summary>
        /// <param name="refinedData">refined data to be barcoded</param>
        /// <returns>barstream of the barcode</returns>
        public override String GetBarStream(String refinedData)
        {
            String returnValue = this.GenerateBarStream(this.GetFinalData(refinedData));
            if (this.ExtensionType != Ean13Extension.Ean13ExtNone)
            {
                returnValue += this.GenerateExtensionBarStream(this.GetExtensionFinalData(refinedData));
            }

            return returnValue;
        }

        /// <summary>
        /// Function returns the formatted data to be displayed for the barcode
        /// </summary>
        /// <param name="barcodeData">Original data for the barcode</param>
        /// <returns>formatted data for the barcode in human readable format</returns>
        public override String GetFormattedData(String barcodeData)
        {
            return this.GetRefinedData(barcodeData);
        }

        /// <summary>
        /// Function returns the total bars used for the final barcode data.
        /// </summary>
        /// <param name="originalData">data to be barcoded</param>
        /// <returns>total bars to be generated for the barcode</returns>
        public override Int32 GetTotalItemsInBarStream(String originalData)
        {
            Int32 totalBars = TotalBarsInBarcode;
            if (this.TextStyle == BarcodeTextStyle.Extended)
            {
                totalBars += SpaceInBarsForOuterDigit;
            }

            switch (this.ExtensionType)
            {
                case Ean13Extension.Ean13Ext2Digit:
                    totalBars += BarsBeforeExtension + this.Extension2Barcode.GetTotalItemsInBarStream(originalData);
                    break;
                case Ean13Extension.Ean13Ext5Digit:
                    totalBars += BarsBeforeExtension + this.Extension5Barcode.GetTotalItemsInBarStream(originalData);
                    break;
            }

            return totalBars;
        }

        /// <summary>
        /// Function reads the properties from the XML node.
        /// </summary>
        /// <param name="node">The XML node to read the data from.</param>
        public override void ReadXmlData(XmlNode node)
        {
            XmlNode currentNode = node.SelectSingleNode("BarcodeProperties");
            if (currentNode == null)
            {
                return;
            }

            XmlNode subNode = currentNode.SelectSingleNode("ExtensionType");
            if (subNode == null)
            {
                return;
            }

            this.ExtensionType = (Ean13Extension) ParseInt(subNode.InnerText);

            currentNode = currentNode.SelectSingleNode("HRTextProperties");
            if (currentNode == null)
            {
                return;
            }

            subNode = currentNode.SelectSingleNode("TextStyle");
            XmlNode anotherNode = currentNode.SelectSingleNode("IsTextDisplayed");
            if ((subNode == null) || (anotherNode == null))
            {
                return;
            }

            this.TextStyle = (BarcodeTextStyle) ParseInt(subNode.InnerText);
            this.IsTextDisplayed = Convert.ToBoolean(anotherNode.InnerText);
        }

        /// <summary>
        /// Function returns the 12 data digits followed by the check digit.
        /// </summary>
        /// <param name="refinedData">refined barcode data</param>
        /// <returns>final data</returns>
        public override String GetFinalData(String refinedData)
        {
            if (String.IsNullOrEmpty(refinedData))
            {
                return String.Empty;
            }

            String convertedData = refinedData;
            if ((this.ExtensionType != Ean13Extension.Ean13ExtNone) && (convertedData.Length > MaximumLengthOfCode))
            {
                convertedData = refinedData.Substring(0, MaximumLengthOfCode);
            }

            return convertedData + this.GetCheckDigit(convertedData);
        }

        /// <summary>
        /// Function returns the barcode extension's final data: the digits after the first 12.
        /// </summary>
        /// <param name="refinedData">refined barcode data</param>
        /// <returns>extension final data</returns>
        public override String GetExtensionFinalData(String refinedData)
        {
            if (String.IsNullOrEmpty(refinedData) || (refinedData.Length <= MaximumLengthOfCode) || (this.ExtensionType == Ean13Extension.Ean13ExtNone))
            {
                return String.Empty;
            }

            return refinedData.Substring(MaximumLengthOfCode);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Function returns the modulo 10 check digit of the first 12 digits: from the left, the
        /// digits weigh 1 and 3 in turn.
        /// </summary>
        /// <param name="refinedData">refined data</param>
        /// <returns>check digit</returns>
        public static Char CalculateCheckDigit(String refinedData)
        {
            try
            {
                if (String.IsNullOrEmpty(refinedData))
                {
                    return '\0';
                }

                String convertedData;
                FitToLength(refinedData, out convertedData, MaximumLengthOfCode);
                Int64 result = (10 - ((GetEvenSum(convertedData) + (GetOddSum(convertedData) * 3)) % 10)) % 10;
                return result.ToString()[0];
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return '\0';
            }
        }

        /// <summary>
        /// Function returns the bit pattern of a digit in a code set; for
        /// <see cref="Ean13EncodingSet.CodeSetCheckDigit"/> it returns the code sets (A or B) of
        /// the six left-hand digits picked by the first digit.
        /// </summary>
        /// <param name="dataDigit">digit to encode</param>
        /// <param name="codeSet">code set to use</param>
        /// <returns>bit pattern, or empty for a character that is no digit</returns>
        public static String GetBarStreamFromCodeSet(String dataDigit, Ean13EncodingSet codeSet)
        {
            if (String.IsNullOrEmpty(dataDigit) || !Char.IsDigit(dataDigit[0]))
            {
                return String.Empty;
            }

            Int32 index = ParseInt(dataDigit);
            switch (codeSet)
            {
                case Ean13EncodingSet.CodeSetA:
                    return CodeSetA[index];
                case Ean13EncodingSet.CodeSetB:
                    return CodeSetB[index];
                case Ean13EncodingSet.CodeSetC:
                    return CodeSetC[index];
                case Ean13EncodingSet.CodeSetCheckDigit:
                    return CodeSetCheckDigit[index];
                default:
                    return String.Empty;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Function generates the EAN-13 bar stream from the 13 digit final data.
        /// </summary>
        /// <param name="finalData">final data for the barcode</param>
        /// <returns>bar stream</returns>
        private String GenerateBarStream(String finalData)
        {
            String barStream = String.Empty;
            try
            {
                if (String.IsNullOrEmpty(finalData))
                {
                    return String.Empty;
                }

                String guardBit = StartBitPattern;
                String centerBit = CenterBitPattern;
                if (this.IsTextDisplayed && (this.TextStyle == BarcodeTextStyle.Extended))
                {
                    guardBit = guardBit.Replace(ShortLineCharacter, LongLineCharacter);
                    centerBit = centerBit.Replace(ShortLineCharacter, LongLineCharacter);
                }

                String codeSets = GetBarStreamFromCodeSet(finalData[0].ToString(), Ean13EncodingSet.CodeSetCheckDigit);
                barStream = guardBit;
                for (Int32 index = 1; index <= DigitsPerHalf; index++)
                {
                    Ean13EncodingSet codeSet = (codeSets[index - 1] == 'A') ? Ean13EncodingSet.CodeSetA : Ean13EncodingSet.CodeSetB;
                    barStream += GetBarStreamFromCodeSet(finalData[index].ToString(), codeSet);
                }

                barStream += centerBit;
                for (Int32 index = DigitsPerHalf + 1; index <= (DigitsPerHalf * 2); index++)
                {
                    barStream += GetBarStreamFromCodeSet(finalData[index].ToString(), Ean13EncodingSet.CodeSetC);
                }

                return barStream + guardBit;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return barStream;
            }
        }

        /// <summary>
        /// Function generates the extension bar stream, after the 8 blank bars that separate it.
        /// </summary>
        /// <param name="extensionFinalData">extension final data</param>
        /// <returns>bar stream of the extension</returns>
        private String GenerateExtensionBarStream(String extensionFinalData)
        {
            if (String.IsNullOrEmpty(extensionFinalData))
            {
                return String.Empty;
            }

            String extensionBarStream = ReplicateBit("0", BarsBeforeExtension);
            switch (this.ExtensionType)
            {
                case Ean13Extension.Ean13Ext2Digit:
                    extensionBarStream += this.Extension2Barcode.GetBarStream(extensionFinalData);
                    break;
                case Ean13Extension.Ean13Ext5Digit:
                    extensionBarStream += this.Extension5Barcode.GetBarStream(extensionFinalData);
                    break;
            }

            if (this.IsTextDisplayed)
            {
                extensionBarStream = extensionBarStream.Replace(ShortLineCharacter, ExtensionLineCharacter);
            }

            return extensionBarStream;
        }

        /// <summary>
        /// Function returns the maximum code length: 12 data digits plus the extension digits.
        /// </summary>
        /// <returns>Maximum code length</returns>
        private Int32 GetMaximumCodeLength()
        {
            switch (this.ExtensionType)
            {
                case Ean13Extension.Ean13Ext2Digit:
                    return MaximumLengthOfCode + EanExtension2DigitLength;
                case Ean13Extension.Ean13Ext5Digit:
                    return MaximumLengthOfCode + EanExtension5DigitLength;
                default:
                    return MaximumLengthOfCode;
            }
        }

        #endregion
    }
}
