namespace Dalladex.Barcode.Symbologies1D
{
    using System;
    using System.Globalization;
    using System.Xml;
    using SyneRa.Exceptions;

    /// <summary>
    /// Represents ISBN Barcode.
    /// </summary>
    internal class Isbn : Barcode
    {
        #region Constants

        /// <summary>
        /// Represents the default start bit pattern for ISBN barcode.
        /// </summary>
        private const string StartBitPattern1 = "978";

        /// <summary>
        /// Represents the alternate start bit pattern for ISBN barcode.
        /// </summary>
        private const string StartBitPattern2 = "979";

        /// <summary>
        /// Represents the maximum length of code in ISBN barcode.
        /// </summary>
        private const int MaximumLengthOfCode = 12;

        /// <summary>
        /// Represents the default barcode data.
        /// </summary>
        private const string DefaultBarcodeData = "000-0-00-000000";

        /// <summary>
        /// Represents the prefix added along with data on the barcode.
        /// </summary>
        private const string ReadableTextPrefix = "ISBN ";

        /// <summary>
        /// Represents character which separates sets.
        /// </summary>
        private const char SeparatorCharacter = '-';

        /// <summary>
        /// Represents the length of barcode data (excluding the prefix if any).
        /// </summary>
        private const int BarcodeLengthWithoutPrefix = 9;

        /// <summary>
        /// Represents the total number of sets (excluding extension type if any).
        /// </summary>
        private const int TotalNumberOfSets = 3;
        #endregion Constants

        /// <summary>
        /// Gets or sets <c>Ean13</c> barcode object.
        /// </summary>
        public Ean13 Ean13Barcode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ISBN13 format should be used for ISBN barcode.
        /// </summary>
        public bool IsIsbn13Format { get; set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>Isbn</c> class.
        /// </summary>
        public Isbn()
        {
            // ISBN always delegates check digit, bar stream and item count to this Ean13 instance,
            // and its ExtensionType decides the code length and the number of sets, so it must
            // exist before any formatting call.
            this.Ean13Barcode = new Ean13();
            // New instances start in the 13-digit form, so the printed text carries the 978 or 979
            // prefix unless a loaded layout turns it off.
            this.IsIsbn13Format = true;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets check digit.
        /// </summary>
        /// <param name="refinedData">Data that is used to create barcode.</param>
        /// <returns>Character representing check digit.</returns>
        public override string GetCheckDigit(string refinedData)
        {
            // The refined data already carries the three-digit prefix, so the EAN-13 check digit
            // covers the full 12-digit code plus any extension digits.
            return this.Ean13Barcode.GetCheckDigit(refinedData);
        }

        /// <summary>
        /// Gets refined data.
        /// </summary>
        /// <param name="barcodeData">Data that is used to create barcode.</param>
        /// <returns>Object representing refined data of barcode.</returns>
        public override string GetRefinedData(string barcodeData)
        {
            try
            {
                // Digits are kept first so that separators and the "ISBN " text never reach the
                // prefix test or the padding below.
                string refinedData = FilterNumbers(barcodeData);

                // The prefix is settled before padding, because PadCodeCenter treats the first
                // three characters as the prefix and pads only after them.
                refinedData = this.AddPrefixToData(refinedData);

                return this.PadCodeCenter(refinedData);
            }
            catch (Exception ex)
            {
                // Any failure is reported through HandleException and yields an empty string
                // instead of propagating to the layout tool.
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets bar stream.
        /// </summary>
        /// <param name="refinedData">Data that is used to create barcode.</param>
        /// <returns>Object representing bar stream.</returns>
        public override string GetBarStream(string refinedData)
        {
            return this.Ean13Barcode.GetBarStream(refinedData);
        }

        /// <summary>
        /// Gets formatted data.
        /// </summary>
        /// <param name="barcodeData">Data that is used to create barcode.</param>
        /// <returns>Object representing formatted data.</returns>
        public override string GetFormattedData(string barcodeData)
        {
            try
            {
                if (string.IsNullOrEmpty(barcodeData))
                {
                    // Empty input shows a placeholder pattern in the readable text instead of a
                    // string of zeros.
                    return DefaultBarcodeData;
                }

                // Get the refined data and then format it.
                string formattedData = this.FormatData(barcodeData);
                // FormatData puts the prefix and a dash in front only in the 13-digit form, so the
                // cut length differs between the two branches.
                if (this.IsIsbn13Format)
                {
                    // Fifteen characters are the prefix, the 1-2-6 digit sets and their three
                    // dashes, for example "978-0-00-000000"; the extension set and any text after
                    // it are dropped.
                    formattedData = formattedData.Substring(0, 15);
                    // FilterNumbers strips the dashes so that the 12 digits go to the EAN-13
                    // calculation, and the check digit is shown as a fifth set.
                    formattedData += "-" + Ean13.CalculateCheckDigit(FilterNumbers(formattedData));
                }
                else
                {
                    // Eleven characters are the 1-2-6 digit sets with two dashes, for example
                    // "0-00-000000", without a prefix.
                    formattedData = formattedData.Substring(0, 11);
                    // The 10-digit form uses a modulus 11 check digit over the nine digits, not
                    // the EAN-13 digit used in the bars.
                    formattedData += "-" + GetMod11CheckDigit(FilterNumbers(formattedData));
                }

                // The readable text always starts with "ISBN ", even though the bars encode the
                // EAN-13 form.
                return ReadableTextPrefix + formattedData;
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
        /// Reads XML data and updates the barcode properties.
        /// </summary>
        /// <param name="node">Represents XML data.</param>
        /// <remarks>This method is used only to load the old bvw files.</remarks>
        public override void ReadXmlData(XmlNode node)
        {
            // A missing node leaves IsIsbn13Format at its current value, which is true for a new
            // instance.
            XmlNode isIsbn13FormatNode = node.SelectSingleNode("BarcodeISBN/ISBN13Format");
            if (isIsbn13FormatNode != null)
            {
                // Convert.ToBoolean accepts only "True" or "False" in any letter case, with
                // surrounding spaces allowed; any other text throws FormatException here, because
                // nothing in this method catches it.
                this.IsIsbn13Format = Convert.ToBoolean(isIsbn13FormatNode.InnerText, CultureInfo.InvariantCulture); // Must use ToBoolean but not ParseBool for old BVW files.
            }

            // The extension type and the other EAN-13 options are read by Ean13 from the same
            // node, after the ISBN option has been set.
            this.Ean13Barcode.ReadXmlData(node);
        }

        /// <summary>
        /// Formats data.
        /// </summary>
        /// <param name="barcodeData">Data that is used to create barcode.</param>
        /// <returns>Object representing formatted data.</returns>
        private string FormatData(string barcodeData)
        {
            try
            {
                // Parse the prefix from the barcode data.
                string prefixStartBit;
                // When no valid prefix is present, prefixStartBit is "978" and the data is left
                // whole, so the length sums below always subtract three.
                string refinedData = this.RemovePrefixFromData(barcodeData, out prefixStartBit);

                // Get the maximum valid length of barcode data (excluding the prefix if any).
                int maxLengthWithoutPrefix = this.GetMaximumCodeLength() - prefixStartBit.Length;

                string finalData = string.Empty;
                // Input without dashes is treated as one run of digits: it is padded at the front
                // and then cut into the fixed 1-2-6 sets.
                if (GetNumberOfOccurencesOfPattern(refinedData, SeparatorCharacter.ToString()) == 0)
                {
                    // With no extension, nine digits remain after the prefix, so "12345" becomes
                    // "000012345" before it is split.
                    finalData = PadText(refinedData, PaddingPosition.Front, maxLengthWithoutPrefix, PaddingOption.Zeroes);
                    finalData = this.InsertSeparatorCharacters(finalData);

                    if (this.IsIsbn13Format)
                    {
                        // The 10-digit form never shows the prefix, even when the input held one.
                        finalData = prefixStartBit + "-" + finalData;
                    }

                    return finalData;
                }

                // Total number of sets present in the barcode data (including extension type if any).
                int totalNumberOfSets = TotalNumberOfSets;
                // An extension adds a fourth dash-separated set after the three standard ones.
                if (this.Ean13Barcode.ExtensionType != Ean13Extension.Ean13ExtNone)
                {
                    totalNumberOfSets++;
                }

                // Variable stores the length of formatted data without any alignment adjustment.
                int lengthWithoutAlignmentAdjustment = 0;

                for (int i = 0; i < totalNumberOfSets; i++)
                {
                    // Each set is read by position between dashes and stripped to digits, so stray
                    // characters inside a set do not count toward its length.
                    string codeSet = FilterNumbers(GetCodeSet(refinedData, SeparatorCharacter, i));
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

                    // A set longer than its fixed length is truncated from the right; for example,
                    // "123" in the 2-digit second set becomes "12".
                    if (codeSet.Length > setLength)
                    {
                        codeSet = codeSet.Substring(0, setLength);
                    }
                    else if (codeSet.Length == 0 && i < TotalNumberOfSets)
                    {
                        // Code sets contain no data present.
                        codeSet = "0";
                    }

                    // If it is a first three standard sets then check the local alignment i.e. ISBN-10 or ISBN-13.
                    if (i < TotalNumberOfSets)
                    {
                        // If current set is the last set (i.e. third set) then get the length remaining in the barcode. 
                        if (i == 2 && lengthWithoutAlignmentAdjustment + codeSet.Length >= BarcodeLengthWithoutPrefix)
                        {
                            setLength = BarcodeLengthWithoutPrefix - lengthWithoutAlignmentAdjustment - 1; // Minus '1' applies only to the last set. (standard 2007)
                            codeSet = setLength > 0 ? codeSet.Substring(0, setLength) : string.Empty;
                        }
                        else if (lengthWithoutAlignmentAdjustment + codeSet.Length > BarcodeLengthWithoutPrefix)
                        {
                            setLength = BarcodeLengthWithoutPrefix - lengthWithoutAlignmentAdjustment;
                            codeSet = setLength > 0 ? codeSet.Substring(0, setLength) : string.Empty;
                        }
                    }

                    // The running total counts digits only, never dashes, so it can be compared
                    // against the digit lengths.
                    lengthWithoutAlignmentAdjustment += codeSet.Length;
                    finalData += codeSet;

                    // If global alignment doesnt have any space the append current final data to the fixed size selected.
                    if (lengthWithoutAlignmentAdjustment > maxLengthWithoutPrefix)
                    {
                        // The overflow counted in digits is removed from the end of the string,
                        // which also contains dashes, so the cut falls on the last digits added.
                        int length = finalData.Length - (lengthWithoutAlignmentAdjustment - maxLengthWithoutPrefix);
                        finalData = finalData.Substring(0, length);
                        break;
                    }

                    // Add the separator character between sets.
                    if (i + 1 < totalNumberOfSets)
                    {
                        finalData += "-";
                    }
                }

                // Check if the set characters have been added to the last set or not.
                if (GetNumberOfOccurencesOfPattern(finalData, SeparatorCharacter.ToString()) < totalNumberOfSets - 1)
                {
                    finalData += "-"; // Append the separator to the last set.
                }

                // Append zeros optionally to the last set to form the final barcode data.
                finalData = this.InsertZeroes(finalData, maxLengthWithoutPrefix);

                if (this.IsIsbn13Format)
                {
                    finalData = prefixStartBit + "-" + finalData;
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
        /// Pads the code center.
        /// </summary>
        /// <param name="originalData">Original data.</param>
        /// <returns>Padded data.</returns>
        private string PadCodeCenter(string originalData)
        {
            try
            {
                // Null or empty input yields an empty string, so nothing is encoded.
                if (string.IsNullOrEmpty(originalData))
                {
                    return string.Empty;
                }

                // Length of the initial data is too small to retrieve the prefix. Thus pad zeroes in the end.
                if (originalData.Length <= StartBitPattern1.Length)
                {
                    // With no extension, "978" becomes "978000000000", for 12 digits.
                    return PadText(originalData, PaddingPosition.End, this.GetMaximumCodeLength(), PaddingOption.Zeroes);
                }

                // Extract 3 digit prefix from the data.
                string prefixStartBit = originalData.Substring(0, StartBitPattern1.Length);

                // Extract the part of the data after the prefix.
                string refinedData = originalData.Substring(prefixStartBit.Length);

                // Pad zeroes in front of the data.
                refinedData = PadText(refinedData, PaddingPosition.Front, this.GetMaximumCodeLength() - prefixStartBit.Length, PaddingOption.Zeroes);

                return prefixStartBit + refinedData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds prefix to data.
        /// </summary>
        /// <param name="originalData">Original data that is used to create barcode.</param>
        /// <returns>Object representing corrected data.</returns>
        /// <remarks>This method checks for the correct location of prefix in the data and fix it if needed.</remarks>
        private string AddPrefixToData(string originalData)
        {
            try
            {
                // Length of the original data is too small to extract the prefix.
                if (originalData.Length < StartBitPattern1.Length)
                {
                    return StartBitPattern1 + originalData;
                }

                // Extract the prefix from the original data.
                string prefix = originalData.Substring(0, StartBitPattern1.Length);

                // In ISBN13 format both prefixes are accepted.
                if (this.IsIsbn13Format)
                {
                    // Data already contains a prefix. Thus no need to prepend the prefix again.
                    if (string.Compare(StartBitPattern1, prefix) == 0 || string.Compare(StartBitPattern2, prefix) == 0)
                    {
                        return originalData;
                    }
                }
                else
                {
                    // Data already contains a prefix. Thus no need to prepend the prefix again.
                    if (string.Compare(StartBitPattern1, prefix) == 0)
                    {
                        return originalData;
                    }
                }

                return StartBitPattern1 + originalData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // On failure the input is returned as given, with no prefix, unlike the other
                // helpers, which return an empty string.
                return originalData;
            }
        }

        /// <summary>
        /// Removes prefix from the data.
        /// </summary>
        /// <param name="barcodeData">Data that is used to create barcode.</param>
        /// <param name="prefix">Prefix parsed from the data.</param>
        /// <returns>Object representing refined data without prefix.</returns>
        private string RemovePrefixFromData(string barcodeData, out string prefix)
        {
            try
            {
                // Short input cannot hold a prefix; the default is reported and the data is
                // returned whole.
                if (barcodeData.Length < StartBitPattern1.Length)
                {
                    prefix = StartBitPattern1;
                    return barcodeData;
                }

                // The first three characters are compared as text, so a leading "97-8" would not
                // match.
                prefix = barcodeData.Substring(0, StartBitPattern1.Length);

                string refinedData = barcodeData;
                bool removePrefix = false;

                if (this.IsIsbn13Format)
                {
                    if (string.Compare(prefix, StartBitPattern1) == 0 || string.Compare(prefix, StartBitPattern2) == 0)
                    {
                        removePrefix = true;
                    }
                }
                else
                {
                    if (string.Compare(prefix, StartBitPattern1) == 0)
                    {
                        removePrefix = true;
                    }
                }

                if (removePrefix)
                {
                    // Input that is exactly the prefix returns an empty string; checking first
                    // also keeps the index below off an empty string.
                    if (refinedData.Length == StartBitPattern1.Length)
                    {
                        return string.Empty;
                    }

                    // Remove prefix from the barcode data.
                    refinedData = refinedData.Substring(prefix.Length);

                    // Remove separator character, if found.
                    if (refinedData[0] == SeparatorCharacter)
                    {
                        refinedData = refinedData.Substring(1);
                    }
                }
                else
                {
                    // if prefix is invalid, set it to default.
                    prefix = StartBitPattern1;
                }

                return refinedData;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                prefix = StartBitPattern1;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a particular code set length.
        /// </summary>
        /// <param name="index">Represents the index of the set.</param>
        /// <returns>Object representing code set length.</returns>
        private static int GetCodeSetLength(int index)
        {
            // Indexes beyond the three standard sets give length 0, which callers read as a set
            // needing no padding.
            if (index < 0 || index >= SetLengths.Length)
            {
                return 0;
            }

            return SetLengths[index];
        }

        /// <summary>
        /// Inserts separator characters to the refined data.
        /// </summary>
        /// <param name="refinedData">Refined data without separator character.</param>
        /// <returns>Object representing data with separator character.</returns>
        private string InsertSeparatorCharacters(string refinedData)
        {
            try
            {
                // Length of refined data should be equal to the length of code without prefix (i.e. length - 3). 
                if (string.IsNullOrEmpty(refinedData) || refinedData.Length < this.GetMaximumCodeLength() - StartBitPattern1.Length)
                {
                    return string.Empty;
                }

                // Variable stores the current progress of data set.
                int dataProcessed = 0;

                // Final data with separator characters.
                string finalData = string.Empty;

                // There are 3 sets (with lengths 1,2,6).
                for (int i = 0; i < SetLengths.Length; i++)
                {
                    int setLength = SetLengths[i];
                    // This guard stops the cut once the data is too short for the next set; the
                    // digits left over are then read as the extension set.
                    if (dataProcessed + setLength > refinedData.Length)
                    {
                        break;
                    }

                    finalData += i == 0 ? refinedData.Substring(dataProcessed, setLength) : SeparatorCharacter + refinedData.Substring(dataProcessed, setLength);
                    dataProcessed += setLength;
                }

                switch (this.Ean13Barcode.ExtensionType)
                {
                    case Ean13Extension.Ean13Ext2Digit:
                        // The extension digits come straight after the nine standard digits, at
                        // index 9.
                        finalData += SeparatorCharacter + refinedData.Substring(dataProcessed, Ean13.EanExtension2DigitLength);
                        break;

                    case Ean13Extension.Ean13Ext5Digit:
                        finalData += SeparatorCharacter + refinedData.Substring(dataProcessed, Ean13.EanExtension5DigitLength);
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
        /// Inserts zeros to appropriate code sets.
        /// </summary>
        /// <param name="originalData">Original data that is used to create barcode.</param>
        /// <param name="maxLengthWithoutPrefix">Represents maximum barcode length without prefix.</param>
        /// <returns>Object representing processed data with alignment.</returns>
        /// <remarks>Relevance: This method is used to insert zeroes into the data wherever needed when alignment adjustment is used.</remarks>
        private string InsertZeroes(string originalData, int maxLengthWithoutPrefix)
        {
            if (string.IsNullOrEmpty(originalData))
            {
                return string.Empty;
            }

            try
            {
                // Total number of sets (including extension type if any).
                int totalNumberOfSets = TotalNumberOfSets;
                if (this.Ean13Barcode.ExtensionType != Ean13Extension.Ean13ExtNone)
                {
                    totalNumberOfSets++;
                }

                // The target is the digit maximum plus one dash per gap between sets; for example,
                // 9 + 3 - 1 = 11 characters with no extension.
                int zeroCountNeedToBeInserted = maxLengthWithoutPrefix + totalNumberOfSets - 1 - originalData.Length;
                if (zeroCountNeedToBeInserted < 1)
                {
                    return originalData;
                }

                // This depends on the data holding exactly one dash between sets; an empty last
                // set still appears here as an empty entry.
                string[] codeSets = originalData.Split(SeparatorCharacter);
                // Sets are filled from the last one backwards, so missing positions become leading
                // zeros in the rightmost short set first.
                for (int i = codeSets.Length - 1; i >= 0; i--)
                {
                    int lengthNeedToBeInserted = 0;

                    // Take care for the extension types.
                    if (this.Ean13Barcode.ExtensionType != Ean13Extension.Ean13ExtNone && i == 3)
                    {
                        switch (this.Ean13Barcode.ExtensionType)
                        {
                            case Ean13Extension.Ean13Ext2Digit:
                                lengthNeedToBeInserted = Ean13.EanExtension2DigitLength - codeSets[i].Length;
                                break;

                            case Ean13Extension.Ean13Ext5Digit:
                                lengthNeedToBeInserted = Ean13.EanExtension5DigitLength - codeSets[i].Length;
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
                        finalData += SeparatorCharacter;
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
        /// Gets maximum code length.
        /// </summary>
        /// <returns>Object representing the maximum length of the code.</returns>
        private int GetMaximumCodeLength()
        {
            // The extension digits count toward the code length, so 12 becomes 14 or 17.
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
        /// Stores lengths of 3 sets.
        /// </summary>
        private static readonly int[] SetLengths = new int[] { 1, 2, 6 };

        #endregion Fields
    }
}
