namespace Dalladex.Barcode.Symbologies1D
{
    using System;
    using System.Xml;
    using SyneRa.Exceptions;

    /// <summary>
    /// Represents an ISSN barcode.
    /// </summary>
    internal class Issn : Barcode
    {
        #region Constants

        /// <summary>
        /// Represents the start bit pattern for ISSN barcode.
        /// </summary>
        private const string StartBitPattern = "977";

        /// <summary>
        /// Represents the maximum length of code in ISSN barcode.
        /// </summary>
        private const int MaximumLengthOfCode = 9;

        /// <summary>
        /// Represents the default bar code data.
        /// </summary>
        private const string DefaultBarcodeData = "0000-000-00";

        /// <summary>
        /// Represents character which separates sets.
        /// </summary>
        private const char SeperatorCharacter = '-';

        /// <summary>
        /// Represents the total number of sets.
        /// </summary>
        private const int TotalNumberOfSets = 3;

        /// <summary>
        /// Represents the length of formatted data before prefix is added.
        /// </summary>
        private const int FormattedDataLength = 8;

        /// <summary>
        /// Represents the prefix added to formatted data before populating in the ReadableText.
        /// </summary>
        private const string FormattedDataPrefix = "ISSN ";
        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets or sets Ean13 barcode property.
        /// </summary>
        private Ean13 Ean13Barcode { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>Issn</c> class.
        /// </summary>
        public Issn()
        {
            // Check digit, bar stream, item count and extension type are all taken from this Ean13
            // instance.
            this.Ean13Barcode = new Ean13();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets the check digit.
        /// </summary>
        /// <param name="refinedData">Data that is used to create barcode.</param>
        /// <returns>Check digit represented as character.</returns>
        public override string GetCheckDigit(string refinedData)
        {
            return this.Ean13Barcode.GetCheckDigit(refinedData);
        }

        /// <summary>
        /// Gets the refined data.
        /// </summary>
        /// <param name="barcodeData">Data that is used to create barcode.</param>
        /// <returns>Object representing refined data ready to be encoded in barcode.</returns>
        public override string GetRefinedData(string barcodeData)
        {
            try
            {
                // Pad zeroes in the barcode data.
                string refinedData = FilterNumbers(barcodeData);
                // Zeros are added at the front to reach 9 digits, or 11 or 14 with an extension,
                // before the prefix.
                refinedData = PadText(refinedData, PaddingPosition.Front, this.GetMaximumCodeLength(), PaddingOption.Zeroes);

                // Add the 3-digit prefix in the barcode data.
                return StartBitPattern + refinedData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the bar stream.
        /// </summary>
        /// <param name="refinedData">Object representing refined data ready to be encoded in barcode.</param>
        /// <returns>Barstream.</returns>
        public override string GetBarStream(string refinedData)
        {
            return this.Ean13Barcode.GetBarStream(refinedData);
        }

        /// <summary>
        /// Gets formatted data.
        /// </summary>
        /// <param name="barcodeData">Data that is used to create barcode.</param>
        /// <returns>Object representing formatted data.</returns>
        /// <remarks>Relevance: This method appends check digits to barcode data and inserts separator in between data.</remarks>
        public override string GetFormattedData(string barcodeData)
        {
            try
            {
                // Get the refined data and then format it.
                string formattedData = string.IsNullOrEmpty(barcodeData) ? DefaultBarcodeData : this.FormatData(barcodeData);
                // A formatting failure or a result shorter than "0000-000" yields an empty string
                // instead of a partial label.
                if (formattedData.Length < FormattedDataLength)
                {
                    return string.Empty;
                }

                // Formatted data is also the main data that will be placed in the HR section.
                formattedData = formattedData.Substring(0, FormattedDataLength);
                // The modulus 11 check digit covers the seven digits kept and is appended with no
                // dash, for example "ISSN 1234-5679".
                return FormattedDataPrefix + formattedData + GenerateFormattedCheckDigit(FilterNumbers(formattedData));
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the total number of items to be encoded in the bar stream.
        /// </summary>
        /// <param name="originalData">Data that is used to create barcode.</param>
        /// <returns>Total number of items encoded in the bar stream.</returns>
        public override int GetTotalItemsInBarStream(string originalData)
        {
            return this.Ean13Barcode.GetTotalItemsInBarStream(originalData);
        }

        /// <summary>
        /// Reads XML data and assign properties accordingly.
        /// </summary>
        /// <param name="node">Represents XML data.</param>
        /// <remarks>This method is used only to load the old bvw files.</remarks>
        public override void ReadXmlData(XmlNode node)
        {
            this.Ean13Barcode.ReadXmlData(node);
        }

        /// <summary>
        /// Gets the code set length.
        /// </summary>
        /// <param name="index">Represents index of the code set.</param>
        /// <returns>Object representing the code set length.</returns>
        public static int GetCodeSetLength(int index)
        {
            // Indexes beyond the three standard sets give length 0, so callers add no padding
            // there.
            if (index < 0 || index >= SetLengths.Length)
            {
                return 0;
            }

            return SetLengths[index];
        }

        /// <summary>
        /// Formats the data to suit supplement barcode standard.
        /// </summary>
        /// <param name="originalData">Barcode data to be formated.</param>
        /// <returns>Object representing formatted data.</returns>
        private string FormatData(string originalData)
        {
            try
            {
                // Refined data is the one that we are going to format.
                string refinedData = string.Empty;

                // Input without dashes is padded as one digit run and then cut into 4-3-2 sets.
                if (GetNumberOfOccurencesOfPattern(originalData, SeperatorCharacter.ToString()) == 0)
                {
                    refinedData = this.AddZeroes(originalData);
                    return this.InsertSeparatorCharacter(refinedData);
                }

                // Maximum length of the data without separators.
                int finalDataLength = this.GetMaximumCodeLength();

                // Total number of sets present in the barcode data (including extension type if any).
                int totalNumberOfSets = TotalNumberOfSets;
                if (this.Ean13Barcode.ExtensionType != Ean13Extension.Ean13ExtNone)
                {
                    totalNumberOfSets++;
                }

                // Variable stores the length of formatted data without any alignment adjustment.
                int lengthWithoutAlignmentAdjustment = 0;

                for (int i = 0; i < totalNumberOfSets; i++)
                {
                    string codeSet = FilterNumbers(GetCodeSet(originalData, SeperatorCharacter, i));
                    int setLength = 0;

                    if (i < TotalNumberOfSets)
                    {
                        // If it is the first three sets, then get the set length using the inbuilt sets.
                        setLength = GetCodeSetLength(i);
                    }
                    else
                    {
                        // If it is not the first three sets i.e. extension type is present,
                        // then get the extension type length from the extension type.
                        switch (this.Ean13Barcode.ExtensionType)
                        {
                            case Ean13Extension.Ean13Ext2Digit:
                                setLength = Ean13.EanExtension2DigitLength;
                                break;

                            case Ean13Extension.Ean13Ext5Digit:
                                setLength = Ean13.EanExtension5DigitLength;
                                break;
                        }
                    }

                    // Too many digits in a set are cut from the right; too few are handled by
                    // InsertZeros.
                    if (codeSet.Length > setLength)
                    {
                        codeSet = codeSet.Substring(0, setLength);
                    }

                    lengthWithoutAlignmentAdjustment += codeSet.Length;
                    refinedData += codeSet;

                    // If global alignment doesnt have any space the append current final data to the fixed size selected.
                    if (lengthWithoutAlignmentAdjustment > finalDataLength)
                    {
                        int length = refinedData.Length - (lengthWithoutAlignmentAdjustment - finalDataLength);
                        refinedData = refinedData.Substring(0, length);
                        break;
                    }

                    // Add the separator character between sets.
                    if (i + 1 < totalNumberOfSets)
                    {
                        refinedData += "-";
                    }
                }

                // Check if the set characters have been added to the last set or not.
                if (GetNumberOfOccurencesOfPattern(refinedData, SeperatorCharacter.ToString()) < totalNumberOfSets - 1)
                {
                    refinedData += "-"; // Append the separator to the last set.
                }

                // Append zeros optionally to the last set to form the final barcode data.
                return this.InsertZeros(refinedData);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method generates the check digit.
        /// </summary>
        /// <param name="formattedData">Formatted data with the need of generating check digit.</param>
        /// <returns>The check digit.</returns>
        private static string GenerateFormattedCheckDigit(string formattedData)
        {
            try
            {
                int sum = 0;
                // Positions 6 down to 0 get weights 2 to 8, so the first digit has weight 8 and
                // the seventh has weight 2.
                for (int i = 1; i <= 7; i++)
                {
                    // Missing positions in short input are skipped, which counts them as zero.
                    if ((7 - i) < formattedData.Length)
                    {
                        sum += (i + 1) * ParseInt(formattedData[7 - i].ToString());
                    }
                }

                // For example, "1234567" sums to 8+14+18+20+20+18+14 = 112; 112 % 11 = 2, and 11 -
                // 2 = 9 gives check digit 9. A remainder of 0 gives 0.
                int temp = ((11 - (sum % 11)) % 11);

                // A value of 10 cannot be shown as one digit, so the letter X is used.
                if (temp == 10)
                {
                    return "X";
                }

                return temp.ToString();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds zeroes in the barcode data for a proper padding.
        /// </summary>
        /// <param name="originalData">Original barcode data.</param>
        /// <returns>Refined barcode data with proper padding but without prefix.</returns>
        private string AddZeroes(string originalData)
        {
            int dataLength = this.GetMaximumCodeLength();

            // Refined data is the one that we are going to format.
            string refinedData = originalData;

            // Input at or over the maximum is returned unchanged, and InsertSeparatorCharacter
            // reads only the leading positions it needs.
            if (refinedData.Length < dataLength)
            {
                refinedData = PadText(refinedData, PaddingPosition.Front, dataLength, PaddingOption.Zeroes);
            }

            return refinedData;
        }

        /// <summary>
        /// Inserts zeros to appropriate code sets.
        /// </summary>
        /// <param name="originalData">Original data that is used to create barcode.</param>
        /// <returns>Object representing processed data with alignment.</returns>
        /// <remarks>Relevance: This method is used to insert zeroes into the data wherever needed when alignment adjustment is used.</remarks>
        private string InsertZeros(string originalData)
        {
            if (string.IsNullOrEmpty(originalData))
            {
                return string.Empty;
            }

            try
            {
                // Counting the gaps between sets: 2 dashes for three sets, or 3 with an extension.
                int totalNumberOfSets = TotalNumberOfSets - 1;
                if (this.Ean13Barcode.ExtensionType != Ean13Extension.Ean13ExtNone)
                {
                    totalNumberOfSets++;
                }

                // For example, with no extension, 9 digits plus 2 dashes = 11 characters are
                // expected; a shorter string gets that many zeros.
                int zeroCountNeedToBeInserted = this.GetMaximumCodeLength() + totalNumberOfSets - originalData.Length;
                if (zeroCountNeedToBeInserted < 1)
                {
                    return originalData;
                }

                string[] codeSets = originalData.Split(SeperatorCharacter);
                // Padding goes from the last set backwards, so zeros land at the front of the
                // rightmost short set first.
                for (int i = codeSets.Length - 1; i >= 0; i--)
                {
                    int lengthNeedToBeInserted = 0;

                    // Take care for the extension types.
                    if (this.Ean13Barcode.ExtensionType != Ean13Extension.Ean13ExtNone && i == 3)
                    {
                        switch (this.Ean13Barcode.ExtensionType)
                        {
                            case Ean13Extension.Ean13Ext2Digit:
                                {
                                    lengthNeedToBeInserted = Ean13.EanExtension2DigitLength - codeSets[i].Length;
                                    break;
                                }

                            case Ean13Extension.Ean13Ext5Digit:
                                {
                                    lengthNeedToBeInserted = Ean13.EanExtension5DigitLength - codeSets[i].Length;
                                    break;
                                }

                            default:
                                break;
                        }
                    }
                    else
                    {
                        lengthNeedToBeInserted = GetCodeSetLength(i) - codeSets[i].Length;
                    }

                    if (lengthNeedToBeInserted > 0)
                    {
                        // if more zeros are needed then available then use the count.
                        if (lengthNeedToBeInserted > zeroCountNeedToBeInserted)
                        {
                            lengthNeedToBeInserted = zeroCountNeedToBeInserted;
                        }

                        // Pad zeroes in code set.
                        codeSets[i] = ReplicateBit("0", lengthNeedToBeInserted) + codeSets[i];

                        // Decrease the zero count needed. 
                        zeroCountNeedToBeInserted -= lengthNeedToBeInserted;

                        // If all zeroes are consumed the return back.
                        if (zeroCountNeedToBeInserted <= 0)
                        {
                            break;
                        }
                    }
                }

                // Reconstruct the original string.
                string finalData = string.Empty;
                for (int i = 0; i < codeSets.Length; i++)
                {
                    finalData += codeSets[i];
                    if (i + 1 < codeSets.Length)
                    {
                        finalData += SeperatorCharacter;
                    }
                }

                return finalData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Inserts a separator character to the refined data.
        /// </summary>
        /// <param name="refinedData">Refined data without separator character.</param>
        /// <returns>Object representing data with separator character.</returns>
        private string InsertSeparatorCharacter(string refinedData)
        {
            try
            {
                // Unpadded input yields an empty string, so the fixed offsets below stay within
                // the string.
                if (string.IsNullOrEmpty(refinedData) || refinedData.Length < this.GetMaximumCodeLength())
                {
                    return string.Empty;
                }

                // Insert separator characters.
                string finalData = refinedData.Substring(0, SetLengths[0]);
                finalData += SeperatorCharacter + refinedData.Substring(SetLengths[0], SetLengths[1]);
                finalData += SeperatorCharacter + refinedData.Substring(SetLengths[0] + SetLengths[1], SetLengths[2]);

                // Take care for the extension types.
                switch (this.Ean13Barcode.ExtensionType)
                {
                    case Ean13Extension.Ean13Ext2Digit:
                        {
                            // The extension digits start at index 9, after the 4+3+2 standard
                            // digits.
                            finalData += "-" + refinedData.Substring(MaximumLengthOfCode, 2);
                            break;
                        }

                    case Ean13Extension.Ean13Ext5Digit:
                        {
                            finalData += "-" + refinedData.Substring(MaximumLengthOfCode, 5);
                            break;
                        }

                    default:
                        break;
                }

                return finalData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets maximum code length.
        /// </summary>
        /// <returns>Object representing the maximum length of the code.</returns>
        private int GetMaximumCodeLength()
        {
            // The extension digits count toward the data length, so 9 becomes 11 or 14.
            switch (this.Ean13Barcode.ExtensionType)
            {
                case Ean13Extension.Ean13Ext2Digit:
                    return MaximumLengthOfCode + Ean13.EanExtension2DigitLength;

                case Ean13Extension.Ean13Ext5Digit:
                    return MaximumLengthOfCode + Ean13.EanExtension5DigitLength;

                default:
                    return MaximumLengthOfCode;
            }
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Represents the length of the set.
        /// </summary>
        private static readonly int[] SetLengths = new int[] { 4, 3, 2 };

        #endregion Fields
    }
}
