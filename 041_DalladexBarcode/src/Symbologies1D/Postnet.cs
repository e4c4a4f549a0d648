namespace Dalladex.Barcode.Symbologies1D
{
    using System;
    using SyneRa.Exceptions;

    /// <summary>
    /// Represents the Postnet Code barcode.
    /// </summary>
    internal class Postnet : Barcode
    {
        #region Constants

        /// <summary>
        /// Start bit pattern of barcode.
        /// </summary>
        private const string StartBitPattern = "4";

        /// <summary>
        /// End bit pattern of barcode.
        /// </summary>
        private const string EndBitPattern = "4";

        /// <summary>
        /// Maximum length of the code.
        /// </summary>
        private const int MaximumLengthOfCode = 11;

        /// <summary>
        /// Character set used for the barcode.
        /// </summary>
        private static readonly string[] CharacterSet = new string[] { "44333", "33344", "33434", "33443", "34334", "34343", "34433", "43334", "43343", "43433" };
        #endregion Constants

        #region Methods

        /// <summary>
        /// Gets check digit for barcoded data.
        /// </summary>
        /// <param name="refinedData">Data that is used to create barcode.</param>
        /// <returns>Character representing the check digit.</returns>
        public override string GetCheckDigit(string refinedData)
        {
            return GenerateCheckDigit(refinedData).ToString();
        }

        /// <summary>
        /// Refines data from original barcode data.
        /// </summary>
        /// <param name="barcodeData">Original barcode data.</param>
        /// <returns>Refined data containing only numbers.</returns>
        public override string GetRefinedData(string barcodeData)
        {
            return RefineData(barcodeData);
        }

        /// <summary>
        /// Gets bar stream.
        /// </summary>
        /// <param name="refinedData">Data that is used to create barcode.</param>
        /// <returns>Barstream encoded as full height, half height bars.</returns>
        public override string GetBarStream(string refinedData)
        {
            // The check digit is appended before encoding, so the bars always carry it, but the
            // readable text does not.
            return GenerateBarStream(this.GetFinalData(refinedData));
        }

        /// <summary>
        /// Gets formatted data.
        /// </summary>
        /// <param name="barcodeData">Data that is used to create barcode.</param>
        /// <returns>Object representing formatted data.</returns>
        public override string GetFormattedData(string barcodeData)
        {
            // The readable text shows the padded digits without the check digit.
            return this.GetRefinedData(barcodeData);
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
        /// Gets final data.
        /// </summary>
        /// <param name="refinedData">Data that is used to create barcode.</param>
        /// <returns>Object representing data with the check digit.</returns>
        public override string GetFinalData(string refinedData)
        {
            // For empty data the check digit is -1, giving "-1"; GenerateBarStream then keeps only
            // the '1', with no check digit added.
            return refinedData + this.GetCheckDigit(refinedData);
        }

        /// <summary>
        /// Generates check digit for refined data.
        /// </summary>
        /// <param name="refinedData">Data that is used to create barcode.</param>
        /// <returns>Object representing check digit.</returns>
        private static int GenerateCheckDigit(string refinedData)
        {
            try
            {
                if (string.IsNullOrEmpty(refinedData))
                {
                    return -1;
                }

                // The check digit makes the digit total a multiple of 10; for example, "12345"
                // sums to 15, giving check digit 5.
                long sum = GetTotalSum(refinedData);

                return (int)((10 - (sum % 10)) % 10);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return -1;
            }
        }

        /// <summary>
        /// Filters non numeric characters and aligns zeros in the beginning.
        /// </summary>
        /// <param name="barcodeData">Original barcode data.</param>
        /// <returns>Refined data containing only numbers with zero padding in the beginning.</returns>
        /// <remarks>This method filters the non numeric characters and then aligns the data to a full (5,9 or 11) length.</remarks>
        private static string RefineData(string barcodeData)
        {
            string refinedData = FilterNumbers(barcodeData);
            int alignmentFilter;

            // Lengths are rounded up to 5, 9 or 11 digits. More than 11 digits are not cut,
            // because PadText is asked only to pad.
            if (refinedData.Length <= 5)
            {
                alignmentFilter = 5;
            }
            else if (refinedData.Length <= 9)
            {
                alignmentFilter = 9;
            }
            else
            {
                alignmentFilter = MaximumLengthOfCode;
            }

            // For example, "123456" becomes "000123456".
            return PadText(refinedData, PaddingPosition.Front, alignmentFilter, PaddingOption.Zeroes);
        }

        /// <summary>
        /// Converts original data to actual barcoded data i.e. start, end and each character is converted to a combination of full height and half height bars.
        /// </summary>
        /// <param name="finalData">Data that is to be encoded as barcode.</param>
        /// <returns>Object representing the barcoded data encoded using FH (Full height) and HH (Half height) bars.</returns>
        private static string GenerateBarStream(string finalData)
        {
            string result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(finalData))
                {
                    return string.Empty;
                }

                // The frame bar is added before and after the data, around the digits and the
                // check digit.
                result = StartBitPattern;

                for (int index = 0; index < finalData.Length; index++)
                {
                    // Each character is parsed as a digit; values outside 0 to 9 are skipped by
                    // the range check below.
                    int characterIndex = ParseInt(finalData[index].ToString());

                    // The bar stream should be in between 0 to 9
                    if (characterIndex >= 0 && characterIndex < CharacterSet.Length)
                    {
                        result += CharacterSet[characterIndex];
                    }
                }

                return result + EndBitPattern;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return result;
            }
        }
        #endregion Methods
    }
}
