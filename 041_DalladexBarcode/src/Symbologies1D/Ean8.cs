using System;
using System.Xml;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Class represents the EAN-8 barcode symbology.
    /// </summary>
    /// <remarks>
    /// Seven data digits and a modulo 10 check digit: four digits in code set A left of the
    /// center guard, four in code set C right of it.
    /// </remarks>
    internal class Ean8 : Barcode
    {
        #region Constants

        /// <summary>
        /// Start and end guard bit pattern.
        /// </summary>
        private const string StartBitPattern = "101";

        /// <summary>
        /// Center guard bit pattern.
        /// </summary>
        private const string CenterBitPattern = "01010";

        /// <summary>
        /// Total bars of the symbol: 3 + 4×7 + 5 + 4×7 + 3.
        /// </summary>
        private const int TotalBarsInBarcode = 67;

        /// <summary>
        /// Maximum length of the data, without the check digit.
        /// </summary>
        private const int MaximumLengthOfCode = 7;

        /// <summary>
        /// Number of digits on each side of the center guard.
        /// </summary>
        private const int DigitsPerHalf = 4;

        /// <summary>
        /// The character used to denote the single lined portion of the barcode.
        /// </summary>
        private const char ShortLineCharacter = '1';

        /// <summary>
        /// The character used to denote the double lined portion of the barcode.
        /// </summary>
        private const char LongLineCharacter = '2';

        #endregion

        #region Members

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
        /// Initializes the new instance of the Ean8 class.
        /// </summary>
        public Ean8()
        {
            this.IsTextDisplayed = true;
            this.TextStyle = BarcodeTextStyle.Extended;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Function returns check digit for the EAN-8: from the left, the 7 digits weigh 3 and 1
        /// in turn.
        /// </summary>
        /// <param name="refinedData">refined data for the check digit</param>
        /// <returns>calculated check digit</returns>
        public override String GetCheckDigit(String refinedData)
        {
            try
            {
                if (String.IsNullOrEmpty(refinedData))
                {
                    return String.Empty;
                }

                String convertedData;
                FitToLength(refinedData, out convertedData, MaximumLengthOfCode);
                Int64 result = (10 - (((GetEvenSum(convertedData) * 3) + GetOddSum(convertedData)) % 10)) % 10;
                return result.ToString();
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Function returns refined raw data for the barcode: the digits, padded in front to 7.
        /// </summary>
        /// <param name="barcodeData">barcodeData</param>
        /// <returns>refinedData</returns>
        public override String GetRefinedData(String barcodeData)
        {
            return PadText(FilterNumbers(barcodeData), PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
        }

        /// <summary>
        /// Function returns the final barcode bar stream for the symbology
        /// </summary>
        /// <param name="refinedData">refined data to be barcoded</param>
        /// <returns>barstream of the barcode</returns>
        public override String GetBarStream(String refinedData)
        {
            String finalData = this.GetFinalData(refinedData);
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

                barStream = guardBit;
                for (Int32 index = 0; index < DigitsPerHalf; index++)
                {
                    barStream += Ean13.GetBarStreamFromCodeSet(finalData[index].ToString(), Ean13EncodingSet.CodeSetA);
                }

                barStream += centerBit;
                for (Int32 index = DigitsPerHalf; index < (DigitsPerHalf * 2); index++)
                {
                    barStream += Ean13.GetBarStreamFromCodeSet(finalData[index].ToString(), Ean13EncodingSet.CodeSetC);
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
            return TotalBarsInBarcode;
        }

        /// <summary>
        /// Function reads the properties from the XML node.
        /// </summary>
        /// <param name="node">The XML node to read the data from.</param>
        public override void ReadXmlData(XmlNode node)
        {
            XmlNode currentNode = node.SelectSingleNode("BarcodeProperties/HRTextProperties");
            if (currentNode == null)
            {
                return;
            }

            XmlNode subNode = currentNode.SelectSingleNode("TextStyle");
            XmlNode anotherNode = currentNode.SelectSingleNode("IsTextDisplayed");
            if ((subNode == null) || (anotherNode == null))
            {
                return;
            }

            this.TextStyle = (BarcodeTextStyle) ParseInt(subNode.InnerText);
            this.IsTextDisplayed = Convert.ToBoolean(anotherNode.InnerText);
        }

        /// <summary>
        /// Function returns the 7 data digits followed by the check digit.
        /// </summary>
        /// <param name="refinedData">refined barcode data</param>
        /// <returns>final data</returns>
        public override String GetFinalData(String refinedData)
        {
            if (String.IsNullOrEmpty(refinedData))
            {
                return String.Empty;
            }

            return refinedData + this.GetCheckDigit(refinedData);
        }

        #endregion
    }
}
