using System;
using System.Xml;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Class represents the UPC-A barcode symbology.
    /// </summary>
    internal class UpcA : Barcode
    {
        #region Constants

        /// <summary>
        /// Start bit pattern for the UPC-A symbology.
        /// </summary>
        private const string StartBitPattern = "101";

        /// <summary>
        /// Character end bit pattern for the UPC-A symbology.
        /// </summary>
        private const string CenterBitPattern = "01010";

        /// <summary>
        /// Total bars to be displayed in the barcode.
        /// </summary>
        private const int TotalBarsInBarcode = 95;

        /// <summary>
        /// The default spacing reserved for the outer numbers of a barcode in bars.
        /// </summary>
        private const int SpaceInBarsForOuterDigits = 14;

        /// <summary>
        /// Maximum Length of the barcode to be generated should not exceed 11.
        /// </summary>
        private const int MaximumLengthOfCode = 11;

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
        /// The character index where the barcode is divided in two parts.
        /// </summary>
        private const int BarcodeCenterIndex = 6;

        /// <summary>
        /// The bars before the barcode extension.
        /// </summary>
        private const int BarsBeforeExtension = 8;

        #endregion

        #region Members

        /// <summary>
        /// Gets/Sets the Barcode Extension 2.
        /// </summary>
        private Supplement2 Extension2Barcode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the Barcode Extension 5.
        /// </summary>
        private Supplement5 Extension5Barcode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension type.
        /// </summary>
        private Ean13Extension ExtensionType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flag to show the barcode text.
        /// </summary>
        private Boolean IsTextDisplayed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text style used to display the barcode text.
        /// </summary>
        private BarcodeTextStyle TextStyle
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the new instance of the UpcA class.
        /// </summary>
        public UpcA()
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
        /// Function returns check digit for the UPC-A.
        /// </summary>
        /// <param name="refinedData">refined data for the check digit</param>
        /// <returns>calculated check digit</returns>
        public override String GetCheckDigit(String refinedData)
        {
            // GenerateCheckDigit returns '\0' for empty input or on failure, and its ToString
            // gives a one-character string rather than an empty one.
            return GenerateCheckDigit(refinedData).ToString();
        }

        /// <summary>
        /// Function returns refined raw data for the barcode
        /// </summary>
        /// <param name="barcodeData">barcodeData</param>
        /// <returns>refinedData</returns>
        public override String GetRefinedData(String barcodeData)
        {
            String filteredData = FilterNumbers(barcodeData);

            // Pad the code to 11, if required
            Int32 length = this.GetMaximumCodeLength();
            // The pad target follows ExtensionType: 11 digits without an add-on, 13 with the
            // two-digit add-on and 16 with the five-digit one, so the add-on digits sit after the
            // first 11.
            return PadText(filteredData, PaddingPosition.Front, length, PaddingOption.Zeroes);
        }

        /// <summary>
        /// Function returns the final barcode bar stream for the symbology
        /// </summary>
        /// <param name="refinedData">refined data to be barcoded</param>
        /// <returns>barstream of the barcode</returns>
        public override String GetBarStream(String refinedData)
        {
            // The main symbol and the add-on are built from the same refined data. GetFinalData
            // keeps the first 11 digits and GetExtensionFinalData takes the rest.
            String barData = this.GetFinalData(refinedData);
            String returnValue = this.GenerateBarStream(barData);
            String extensionStream = String.Empty;
            // With no add-on configured, only the main bar stream is returned.
            if (this.ExtensionType != Ean13Extension.Ean13ExtNone)
            {
                extensionStream = this.GenerateExtensionBarStream(this.GetExtensionFinalData(refinedData));
            }

            return returnValue + extensionStream;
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
        /// <param name="originalData">refined data to be barcoded</param>
        /// <returns>total bars to be generated for the barcode</returns>
        public override Int32 GetTotalItemsInBarStream(String originalData)
        {
            try
            {
                // 95 modules is 3 (start guard) + 6×7 (left digits) + 5 (center guard) + 6×7
                // (right digits) + 3 (end guard).
                Int32 totalBars = TotalBarsInBarcode;
                if (this.TextStyle == BarcodeTextStyle.Extended)
                {
                    if (this.ExtensionType == Ean13Extension.Ean13ExtNone)
                    {
                        // Extended text with no add-on reserves 14 extra modules for the outer
                        // digits, giving 95 + 14 = 109.
                        totalBars += SpaceInBarsForOuterDigits;
                    }
                    else
                    {
                        // There are two numeric digits on the left and 1 digit on the right, the space reserved is 3 bars
                        // 5 space bars for the left digits, and 2 for the right one, thus 7 bars.
                        totalBars += 7;
                    }
                }

                // The add-on adds the 8-module gap plus the add-on's own width. Without an add-on
                // nothing is added here.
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
            catch (Exception exception)
            {
                // On failure the width is reported as 0.
                exception.HandleException();
                return 0;
            }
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

            // ExtensionType is applied as soon as its node exists, even if the text-property nodes
            // further down are absent.
            this.ExtensionType = (Ean13Extension) ParseInt(subNode.InnerText);

            // From here on currentNode points at HRTextProperties, not BarcodeProperties.
            currentNode = currentNode.SelectSingleNode("HRTextProperties");
            if (currentNode == null)
            {
                return;
            }

            subNode = currentNode.SelectSingleNode("TextStyle");
            if (subNode == null)
            {
                return;
            }

            XmlNode anotherNode;
            anotherNode = currentNode.SelectSingleNode("IsTextDisplayed");
            if (anotherNode == null)
            {
                return;
            }

            // TextStyle and IsTextDisplayed are changed only when both nodes are present. If
            // either is missing, both keep their previous values.
            this.TextStyle = (BarcodeTextStyle) Barcode.ParseInt(subNode.InnerText);
            this.IsTextDisplayed = Convert.ToBoolean(anotherNode.InnerText);
        }

        /// <summary>
        /// Function returns the refined data to be used for the final data calculations
        /// Has to do some massaging in case of UPC-A, if included.
        /// </summary>
        /// <param name="refinedData">gets the refined barcode data</param>
        /// <returns>final data</returns>
        public override String GetFinalData(String refinedData)
        {
            try
            {
                // Empty input yields empty final data, and GenerateBarStream then produces
                // nothing.
                if (String.IsNullOrEmpty(refinedData))
                {
                    return String.Empty;
                }

                String convertedData = refinedData;
                // With an add-on configured, only the first 11 digits belong to the main symbol.
                // The remainder is encoded by the add-on.
                if ((this.ExtensionType != Ean13Extension.Ean13ExtNone) && (convertedData.Length > MaximumLengthOfCode))
                {
                    convertedData = refinedData.Substring(0, MaximumLengthOfCode);
                }

                // The final data is the 11 data digits plus one check digit, 12 characters, which
                // GenerateBarStream indexes as 0..11.
                return convertedData + this.GetCheckDigit(convertedData);
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Function returns the barcode extension's final data.
        /// </summary>
        /// <param name="refinedData">gets the refined barcode data</param>
        /// <returns>extension final data</returns>
        public override String GetExtensionFinalData(String refinedData)
        {
            // Extension data exists only when an add-on is set and the refined data runs past 11
            // digits. For example, 13 digits give a two-character extension.
            if (String.IsNullOrEmpty(refinedData) || (refinedData.Length <= MaximumLengthOfCode) || (this.ExtensionType == Ean13Extension.Ean13ExtNone))
            {
                return String.Empty;
            }

            return refinedData.Substring(MaximumLengthOfCode);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Function returns the calculated check digit based on the refined data.
        /// </summary>
        /// <param name="refinedData">filtered data</param>
        /// <returns>returns the check digit for the refined data</returns>
        public static Char GenerateCheckDigit(String refinedData)
        {
            try
            {
                if (String.IsNullOrEmpty(refinedData))
                {
                    return '\0';
                }

                String convertedData;
                // Both sums are taken over the data fitted to MaximumLengthOfCode digits.
                FitToLength(refinedData, out convertedData, MaximumLengthOfCode);
                Int64 oddSum = GetOddSum(convertedData);
                Int64 evenSum = GetEvenSum(convertedData);
                // The check digit makes 3×evenSum + oddSum + check a multiple of 10. A sum of 58
                // gives (10 − 8) % 10 = 2. A sum of 60 gives (10 − 0) % 10 = 0; the outer modulo
                // turns 10 into 0.
                Int32 result = (Int32) ((10 - (((evenSum*3) + oddSum)%10))%10);
                // result is always 0..9, so the first character of its text is the whole digit.
                return result.ToString()[0];
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return '\0';
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Function generates the UPC-A barcode bar strem based on the final data.
        /// </summary>
        /// <param name="finalData">final data for the barcode</param>
        /// <returns>bar stream for the UPC-A barcode symbology</returns>
        private String GenerateBarStream(String finalData)
        {
            String barStream = String.Empty;
            try
            {
                if (String.IsNullOrEmpty(finalData))
                {
                    return String.Empty;
                }

                String startBit = UpcA.StartBitPattern;
                String centerBit = UpcA.CenterBitPattern;
                // The first and last digits are encoded apart from the loops so that, like the
                // guards, they can be drawn as long bars.
                String firstDigit = Ean13.GetBarStreamFromCodeSet(finalData[0].ToString(), Ean13EncodingSet.CodeSetA);
                String lastDigit = Ean13.GetBarStreamFromCodeSet(finalData[finalData.Length - 1].ToString(), Ean13EncodingSet.CodeSetC);

                if (this.IsTextDisplayed && (this.TextStyle == BarcodeTextStyle.Extended))
                {
                    // Replacing '1' with '2' marks these modules as long lines. This happens only
                    // when the text is shown in the extended style.
                    startBit = startBit.Replace(UpcA.ShortLineCharacter, UpcA.LongLineCharacter);
                    centerBit = centerBit.Replace(UpcA.ShortLineCharacter, UpcA.LongLineCharacter);
                    firstDigit = firstDigit.Replace(UpcA.ShortLineCharacter, UpcA.LongLineCharacter);
                    lastDigit = lastDigit.Replace(UpcA.ShortLineCharacter, UpcA.LongLineCharacter);
                }

                barStream = startBit + firstDigit;
                // Digits 1..5 complete the left half in code set A. Digit 0 is already in
                // firstDigit.
                for (Int32 index = 1; index < UpcA.BarcodeCenterIndex; index++)
                {
                    barStream += Ean13.GetBarStreamFromCodeSet(finalData[index].ToString(), Ean13EncodingSet.CodeSetA);
                }

                barStream += centerBit;

                // The bound works out to 11, so digits 6..10 go to the right half in code set C.
                // The check digit at the last index is added through lastDigit.
                for (Int32 index = UpcA.BarcodeCenterIndex; index < ((MaximumLengthOfCode - 1) + 1); index++)
                {
                    barStream += Ean13.GetBarStreamFromCodeSet(finalData[index].ToString(), Ean13EncodingSet.CodeSetC);
                }

                // The end guard reuses the start pattern "101", including its long-line form.
                return barStream + lastDigit + startBit;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                // On failure, whatever part of the stream was already built is returned.
                return barStream;
            }
        }

        /// <summary>
        /// Function generates the extension barcode bar stream based on the final data.
        /// </summary>
        /// <param name="extensionFinalData">extension final data to be generated</param>
        /// <returns>bar stream of the barcode</returns>
        private String GenerateExtensionBarStream(String extensionFinalData)
        {
            String extensionBarStream = String.Empty;
            try
            {
                if (String.IsNullOrEmpty(extensionFinalData))
                {
                    return String.Empty;
                }

                // 8 blank modules separate the main symbol from the add-on.
                extensionBarStream = ReplicateBit("0", BarsBeforeExtension);
                switch (this.ExtensionType)
                {
                    case Ean13Extension.Ean13Ext2Digit:
                        extensionBarStream += this.Extension2Barcode.GetBarStream(extensionFinalData);
                        break;
                    case Ean13Extension.Ean13Ext5Digit:
                        extensionBarStream += this.Extension5Barcode.GetBarStream(extensionFinalData);
                        break;
                }

                // If the text is required to be displayed, need to change the length of the barcode extension bars.
                if (this.IsTextDisplayed)
                {
                    extensionBarStream = extensionBarStream.Replace(UpcA.ShortLineCharacter, UpcA.ExtensionLineCharacter);
                }

                return extensionBarStream;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return extensionBarStream;
            }
        }

        /// <summary>
        /// Function returns the maximum code length for the symbology
        /// </summary>
        /// <returns>Maximum code length for the symbology</returns>
        private Int32 GetMaximumCodeLength()
        {
            // These lengths are 11 data digits plus 2 or 5 add-on digits.
            switch (this.ExtensionType)
            {
                case Ean13Extension.Ean13Ext2Digit:
                    return 13;
                case Ean13Extension.Ean13Ext5Digit:
                    return 16;
                default:
                    return MaximumLengthOfCode;
            }
        }

        #endregion
    }
}
