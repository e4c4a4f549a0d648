using System;
using System.Xml;
using Dalladex.Barcodes;
using SyneRa.Exceptions;

namespace Dalladex.Barcodes.Symbologies1D
{
    /// <summary>
    /// Represents a UpcE barcode.
    /// </summary>
    internal class UpcE : Barcode
    {
        #region Private Constants
        /// <summary>
        /// This is the start bit pattern for the barcode.
        /// </summary>
        private const string StartBitPattern = "101";

        /// <summary>
        /// This is the end bit pattern for the barcode.
        /// </summary>
        private const string EndBitPattern = "010101";

        /// <summary>
        /// This is the total number of bars in the bar stream for the <c>UpcE</c> barcode.
        /// If there is no human-readable text or the human-readable text is displayed in standard format or an
        /// add-on is used, then this is the total number of bars in the bar stream; if human-readable text is
        /// displayed in extended format and an add-on is not used, then the total number of bars in the bar stream
        /// is <see cref="TotalBarsInBarcode"/> + <see cref="SpaceInBarsForOuterDigits"/>.
        /// </summary>
        private const int TotalBarsInBarcode = 51;

        /// <summary>
        /// This is the number of bars needed to display the outer digits for human-readable text.
        /// </summary>
        private const int SpaceInBarsForOuterDigits = 14;

        /// <summary>
        /// This is the maximum length of code.
        /// This length includes the number system, <see cref="ManufacturerCodeLength"/> and
        /// <see cref="ProductCodeLength"/>), but does not include the <c>CheckDigit</c> or <c>Extension2Digit</c>
        /// / <c>Extension5Digit</c>.
        /// </summary>
        private const int MaximumLengthOfCode = 11;

        /// <summary>
        /// This is the short line pattern character in NW string.
        /// <see cref="ExpandNwToBits"/>
        /// </summary>
        private const char ShortLineCharacter = '1';

        /// <summary>
        /// This is the long line pattern character in NW string.
        /// <see cref="ExpandNwToBits"/>
        /// </summary>
        private const char LongLineCharacter = '2';

        /// <summary>
        /// This is the extension line pattern character in NW string.
        /// <see cref="ExpandNwToBits"/>
        /// </summary>
        private const char ExtensionLineCharacter = '5';

        /// <summary>
        /// Represents the RuleOne.
        /// </summary>
        private const int RuleOne = 1;

        /// <summary>
        /// Represents the RuleTwo.
        /// </summary>
        private const int RuleTwo = 2;

        /// <summary>
        /// Represents the RuleThree.
        /// </summary>
        private const int RuleThree = 3;

        /// <summary>
        /// Represents the RuleFour.
        /// </summary>
        private const int RuleFour = 4;

        /// <summary>
        /// Represents the Length of <c>ProductCode</c>.
        /// </summary>
        private const int ProductCodeLength = 5;

        /// <summary>
        /// Represents the Length of <c>ManufacturerCode</c>.
        /// </summary>
        private const int ManufacturerCodeLength = 5;

        /// <summary>
        /// Represents the RuleOneProudctPrefix.
        /// </summary>
        private const string RuleOneProductCodePrefix = "00";

        /// <summary>
        /// Represents the RuleTwoProudctPrefix.
        /// </summary>
        private const string RuleTwoProductCodePrefix = "000";

        /// <summary>
        /// Represents the RuleThreeProudctPrefix.
        /// </summary>
        private const string RuleThreeProdcutCodePrefiex = "0000";

        /// <summary>
        /// Represents the first valid Manufacturer Code that match RuleOne.
        /// </summary>
        private const string RuleOneValidManufacturerCode1 = "000";

        /// <summary>
        /// Represents the second valid Manufacturer Code that match RuleOne.
        /// </summary>
        private const string RuleOneValidManufacturerCode2 = "100";

        /// <summary>
        /// Represents the third valid Manufacturer Code that match RuleOne.
        /// </summary>
        private const string RuleOneValidManufacturerCode3 = "200";

        /// <summary>
        /// Represents the upper Bound of the valid <c>ProductCode</c> that match RuleOne.
        /// </summary>
        private const int RuleOneValidProductCodeUpperBound = 999;

        /// <summary>
        /// Represents the validManufacturer that match RuleTwo.
        /// </summary>
        private const string RuleTwoValidManufacturerCodeEnd = "00";

        /// <summary>
        /// Represents the upper Bound of the valid <c>ProductCode</c> that match RuleTwo.
        /// </summary>
        private const int RuleTwoValidProductCodeUpperBound = 99;

        /// <summary>
        /// Represents the validManufacturer that match RuleThree.
        /// </summary>
        private const char RuleThreeValidManufacturerCodeEnd = '0';

        /// <summary>
        /// Represents the upper Bound of the valid <c>ProductCode</c> that match RuleThree.
        /// </summary>
        private const int RuleThreeValidProductCodeUpperBound = 9;

        /// <summary>
        /// Represents the lowerBound of the valid <c>ProductCode</c> that match RuleFour.
        /// </summary>
        private const int RuleFourValidProductCodeLowerBound = 5;

        /// <summary>
        /// Represents the upper Bound of the valid <c>ProductCode</c> that match RuleFour.
        /// </summary>
        private const int RuleFourValidProudctCodeUpperBound = 9;

        /// <summary>
        /// Represents the <c>DefaultNumberSystem</c>.
        /// </summary>
        private const char DefaultNumberSystem = '0';

        /// <summary>
        /// Represents number of bars before extension in barcode image with extension.
        /// </summary>
        private const int BarsBeforeExtension = 8;

        /// <summary>
        /// Represents the parity patterns of the data digits, indexed by the check digit.
        /// </summary>
        private static readonly string[] NumberSystem = new string[]
        {
            "EEEOOO", "EEOEOO", "EEOOEO", "EEOOOE", "EOEEOO",
            "EOOEEO", "EOOOEE", "EOEOEO", "EOEOOE", "EOOEOE"
        };
        #endregion

        #region Public Property
        /// <summary>
        /// Represents the extension2 barcode.
        /// </summary>
        private Supplement2 Extension2Barcode
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the extension5 barcode.
        /// </summary>
        private Supplement5 Extension5Barcode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add-on (extension) of EAN-13 is to use.
        /// </summary>
        private Ean13Extension ExtensionType
        {
            get;
            set;
        }

        /// <summary>
        /// Represents whether is the human-readable text to be displayed.
        /// </summary>
        private bool IsTextDisplayed
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the HRText style.
        /// </summary>
        private BarcodeTextStyle TextStyle
        {
            get;
            set;
        }
        #endregion
        
        #region Constructor

        /// <summary>
        /// Constructs an instance of the <see cref="UpcE"/> class.
        /// </summary>
        public UpcE()
        {
            // Both add-on encoders are created up front, so switching the extension type later
            // never meets a null encoder.
            Extension2Barcode = new Supplement2();
            Extension5Barcode = new Supplement5();
            // The defaults are no add-on, text shown and extended style; ReadXmlData overrides
            // them only when every node it needs is present.
            ExtensionType = Ean13Extension.Ean13ExtNone;
            IsTextDisplayed = true;
            TextStyle = BarcodeTextStyle.Extended;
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
            // GenerateCheckDigit returns -1 on failure, so any negative result becomes an empty
            // string instead of "-1".
            int checkDigit = GenerateCheckDigit(refinedData);
            return checkDigit >= 0 ? checkDigit.ToString() : string.Empty;
        }

        /// <summary>
        /// Returns the refined data that contain only valid data digits depending on the original barcode data.
        /// </summary>
        /// <param name="barcodeData">Data in data entry control.</param>
        /// <returns>Refined data.</returns>
        /// <remarks>
        /// The original barcode data might contain invalid data digits, so before encoding this barcode data,
        /// we need to refine the original barcode data into refined data that contain only valid data digits;
        /// if the refined data is empty, then retrun value be empty.
        /// </remarks>
        public override string GetRefinedData(string barcodeData)
        {
            try
            {
                // Only digits survive the filtering, so letters and separators in the entry are
                // dropped before the length is fixed.
                string onlyNumbers = Barcode.FilterNumbers(barcodeData);
                if (string.IsNullOrEmpty(onlyNumbers))
                {
                    // Returns zero string as there were no valid numbers in data
                    return Barcode.ReplicateBit(DefaultNumberSystem.ToString(), GetMaximumCodeLength());
                }
                // Rule 1 explains that the string must start with 0, so this check verifies that the refined data
                // will start with zero.
                if (onlyNumbers[0] != DefaultNumberSystem)
                {
                    onlyNumbers = DefaultNumberSystem.ToString() + onlyNumbers;
                }
                // Padding goes at the front, so a short entry keeps its digits at the end; the
                // maximum length includes any add-on digits.
                return Barcode.PadText(onlyNumbers, PaddingPosition.Front, GetMaximumCodeLength(),
                    PaddingOption.Zeroes);
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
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
            // The main symbol always comes first and the add-on bars are appended after it,
            // matching the order in which the text is split.
            string finalData = GetFinalData(refinedData);
            if (string.IsNullOrEmpty(finalData))
            {
                return string.Empty;
            }
            string barStreamFromFinalData = GenerateBarStream(finalData);
            string barStreamFromExtensionFinalData = string.Empty;
            // Add-on bars are produced only when an extension type is set, even if the refined
            // data is longer than 11 digits.
            if (ExtensionType != Ean13Extension.Ean13ExtNone)
            {
                string extensionFinalData = GetExtensionFinalData(refinedData);
                barStreamFromExtensionFinalData = GenerateExtensionBarStream(extensionFinalData);
            }
            return barStreamFromFinalData + barStreamFromExtensionFinalData;
        }

        /// <summary>
        /// Returns barcode data that has been formatted (by the insertion of special characters) according to barcode's data format.
        /// </summary>
        /// <param name="barcodeData">Data in the data entry control.</param>
        /// <returns>Formatted data.</returns>
        /// <remarks>
        /// In case of valid data not empty, the return value should not be empty;
        /// in case of invalid data, the return value should be empty;
        /// </remarks>
        public override string GetFormattedData(string barcodeData)
        {
            // Does not use special character, so the return data is the same as refined data.
            return GetRefinedData(barcodeData);
        }

        /// <summary>
        /// Returns total items in bar stream.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The total count of items in bar stream.</returns>
        /// <remarks>This value relies on final data.</remarks>
        public override int GetTotalItemsInBarStream(string originalData)
        {
            // The base of 51 counts the start guard, six 7-bit digits and the end guard: 3 + 42 +
            // 6.
            int totalItems = TotalBarsInBarcode;

            // Accounts for the full-height guard bars on either side of the code
            if (TextStyle == BarcodeTextStyle.Extended)
            {
                // Without an add-on, outer digits take 14 bars in extended style; with an add-on
                // only half, 7, is reserved, since the right side is taken by the add-on.
                if (ExtensionType == Ean13Extension.Ean13ExtNone)
                {
                    // Accounts for the space in bars for outer digits
                    totalItems += SpaceInBarsForOuterDigits;
                }
                else
                {
                    totalItems += SpaceInBarsForOuterDigits / 2;
                }
            }

            // extensionItems stays 0 when no add-on is chosen, and then no gap is added below.
            int extensionItems = 0;
            switch (ExtensionType)
            {
                case Ean13Extension.Ean13Ext2Digit:
                    extensionItems = Extension2Barcode.GetTotalItemsInBarStream(originalData);
                    break;
                case Ean13Extension.Ean13Ext5Digit:
                    extensionItems = Extension5Barcode.GetTotalItemsInBarStream(originalData);
                    break;
            }
            if (ExtensionType != Ean13Extension.Ean13ExtNone)
            {
                // Accounts for guard space
                totalItems += BarsBeforeExtension + extensionItems;
            }
            return totalItems;
        }

        /// <summary>
        /// Returns the final data, from which the check digit is derived.
        /// </summary>
        /// <param name="refinedData">Refined data.</param>
        /// <returns>Final Data.</returns>
        public override string GetFinalData(string refinedData)
        {
            try
            {
                string internalRefinedData = refinedData;

                // truncates extension data as we are processing it now.
                if (ExtensionType != Ean13Extension.Ean13ExtNone && internalRefinedData.Length > MaximumLengthOfCode)
                {
                    internalRefinedData = internalRefinedData.Substring(0, MaximumLengthOfCode);
                }
                return FormatDataForRules(internalRefinedData);
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the refined data from which extension2 or extension5 barstream-final data is derived.
        /// </summary>
        /// <param name="refinedData">Refined Data.</param>
        /// <returns>Extension Data (Extension2Digit/Extension5Digit)</returns>
        public override string GetExtensionFinalData(string refinedData)
        {
            // The add-on text is whatever follows the first 11 digits; for "0123450000012" with a
            // 2-digit add-on this is "12".
            return string.IsNullOrEmpty(refinedData) || refinedData.Length <= MaximumLengthOfCode ||
                ExtensionType == Ean13Extension.Ean13ExtNone
                ? string.Empty
                : refinedData.Substring(MaximumLengthOfCode);
        }

        /// <summary>
        /// For thermal printing, it returns the refined data 
        /// </summary>
        /// <param name="originalData">Original Data.</param>
        /// <returns>Refined Data</returns>
        public override string GetThermalRefinedData(string originalData)
        {
            try
            {
                string refinedData = GetRefinedData(originalData);
                // The final data is first rebuilt as a full 12-character code and then compressed
                // to the short form used by thermal printing.
                string finalData = GetFinalData(refinedData);
                if (string.IsNullOrEmpty(finalData))
                {
                    return string.Empty;
                }
                string thermalRefinedData = ConvertFromUpcAToUpcE(finalData);
                // The leading number-system digit is dropped, leaving only the six encoded digits
                // for the printer.
                thermalRefinedData = thermalRefinedData.Substring(1, thermalRefinedData.Length - 1);
                string extensionFinalData = string.Empty;
                if (ExtensionType != Ean13Extension.Ean13ExtNone)
                {
                    extensionFinalData = GetExtensionFinalData(refinedData);
                }
                return thermalRefinedData + extensionFinalData;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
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
            XmlNode barcodeNode = node.SelectSingleNode("BarcodeProperties");
            if (barcodeNode == null)
            {
                return;
            }
            // Read the ExtensionType from Xml node.
            XmlNode extensionNode = barcodeNode.SelectSingleNode("ExtensionType");
            // A missing ExtensionType stops reading, so the text properties below also keep their
            // current values.
            if (extensionNode == null)
            {
                return;
            }
            ExtensionType = (Ean13Extension)Barcode.ParseInt(extensionNode.InnerText);

            barcodeNode = barcodeNode.SelectSingleNode("HRTextProperties");
            if (barcodeNode == null)
            {
                return;
            }

            // Read the TextStyle from Xml node.
            XmlNode textNode = barcodeNode.SelectSingleNode("TextStyle");
            // TextStyle and IsTextDisplayed are assigned together only after both nodes exist, so
            // one is never updated without the other.
            if (textNode == null)
            {
                return;
            }
            // Read the IsTextDisplayed from Xml node.
            XmlNode displayNode = barcodeNode.SelectSingleNode("IsTextDisplayed");
            if (displayNode == null)
            {
                return;
            }
            TextStyle = (BarcodeTextStyle)Barcode.ParseInt(textNode.InnerText);
            IsTextDisplayed = Convert.ToBoolean(displayNode.InnerText);
        }
        #endregion

        #region "CALCULATION FUNCTIONS FOR UPCE" - Support functions
        /// <summary>
        /// This function converts the 12 digit <c>UpcA</c> into 6 digit <c>UpcE</c>.
        /// </summary>
        /// <param name="upcAData">The data of <c>UpcA</c>.</param>
        /// <returns>6 Digit <c>UpcE</c>.</returns>
        /// <remarks>(LibraryConstraint) refinedData must be at least 12 digit long.</remarks>
        public static string ConvertFromUpcAToUpcE(string upcAData)
        {
            // The manufacturer and product parts are pulled from the full code, then one of the
            // four rules decides which digits survive.
            string manufacturerCode = GetManufacturerCode(upcAData);
            string productCode = GetProductCode(upcAData);

            int ruleNumber = GetRuleNumber(manufacturerCode, productCode);

            // When no rule matches, the result is empty instead of a partial code, so callers must
            // be ready for an empty string.
            return ruleNumber > 0 ? GetNumberSystem() + GetConvertedData(manufacturerCode, productCode, ruleNumber)
                       : string.Empty;
        }

        /// <summary>
        /// This function generates the check digit for the final data.
        /// </summary>
        /// <param name="refinedData">refined data.</param>
        /// <returns>check digit in integer.</returns>
        /// <remarks>(LibraryConstraint) refinedData must be at least 10 digits long.</remarks>
        private static int GenerateCheckDigit(string refinedData)
        {
            try
            {
                // Refines the data according to rules.
                string finalData = FormatDataForRules(refinedData);
                // Generates checkDigit using Upca as bother Upca and UpcE are same with addition of zeros to maintain size.
                char checkDigit = UpcA.GenerateCheckDigit(finalData);
                // The digit character is parsed back into an int so that it can index the parity
                // table.
                return Barcode.ParseInt(checkDigit.ToString());
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return -1;
            }
        }

        /// <summary>
        /// This function generates the bar stream for the final data.
        /// </summary>
        /// <param name="finalData">Final data.</param>
        /// <returns>Barstream based on Final data.</returns>
        /// <remarks>(LibraryConstraint) final data is at least 12 chars long.</remarks>
        private string GenerateBarStream(string finalData)
        {
            string barStream = string.Empty;
            try
            {
                int checkDigit = GenerateCheckDigit(finalData);
                // The check digit picks one of ten parity rows; anything outside 0 to 9, including
                // -1 on failure, gives an empty bar stream.
                if (checkDigit < 0 || checkDigit >= NumberSystem.Length)
                {
                    return string.Empty;
                }
                string barParityStream = NumberSystem[checkDigit];
                // Refines the data for UPC-E and adds zeroes removed in GetRefinedData()
                string refinedData = ConvertFromUpcAToUpcE(finalData);

                string upceStartPattern = StartBitPattern;
                string upceEndPattern = EndBitPattern;

                // In extended text style, guard bars are marked as long lines ('2') so that they
                // are drawn taller than the data bars.
                if (IsTextDisplayed && TextStyle == BarcodeTextStyle.Extended)
                {
                    upceStartPattern = upceStartPattern.Replace(ShortLineCharacter, LongLineCharacter);
                    upceEndPattern = upceEndPattern.Replace(ShortLineCharacter, LongLineCharacter);
                }

                barStream = upceStartPattern;
                for (int i = 0; i < barParityStream.Length; i++)
                {
                    // This stops early when conversion gave an empty or short result, so a missing
                    // rule never causes an index error.
                    if (i + 1 >= refinedData.Length)
                    {
                        break;
                    }
                    // Each 'E' in the parity row selects code set B and each 'O' code set A for
                    // the matching digit.
                    barStream += GetBarStreamFromParity(refinedData[i + 1], barParityStream[i]);
                }
                barStream = barStream + upceEndPattern;
                return barStream;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return barStream;
            }
        }

        /// <summary>
        /// Generates bar stream for extension.
        /// </summary>
        /// <param name="extensionFinalData">Final Data Of Extension</param>
        /// <returns>Bar Stream Of Extension</returns>
        private string GenerateExtensionBarStream(string extensionFinalData)
        {
            // Returns empty if there is no extension bar stream to generate.
            if (string.IsNullOrEmpty(extensionFinalData) || ExtensionType == Ean13Extension.Ean13ExtNone)
            {
                return string.Empty;
            }

            string barStream = string.Empty;
            try
            {
                // add blank after stream
                barStream = Barcode.ReplicateBit("0", BarsBeforeExtension);
                switch (ExtensionType)
                {
                    case Ean13Extension.Ean13Ext2Digit:
                        barStream += Extension2Barcode.GetBarStream(extensionFinalData);
                        break;
                    case Ean13Extension.Ean13Ext5Digit:
                        barStream += Extension5Barcode.GetBarStream(extensionFinalData);
                        break;
                }
                // When text is shown, add-on bars are marked '5' so that they can be drawn with a
                // different height, leaving room for the add-on digits.
                if (IsTextDisplayed)
                {
                    barStream = barStream.Replace(ShortLineCharacter, ExtensionLineCharacter);
                }
                return barStream;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return barStream;
            }
        }

        /// <summary>
        /// This function returns the 7 digit barstream for the data digit based 
        /// on the Codeset to which it belongs.
        /// </summary>
        /// <param name="dataDigit">The data digit.</param>
        /// <param name="parityChar">The character denoting the parity.</param>
        /// <returns>Bar pattern of 7 bits.</returns>
        /// <remarks>LibraryConstraints: parity char can be only E or O.</remarks>
        private static string GetBarStreamFromParity(char dataDigit, char parityChar)
        {
            switch (parityChar)
            {
                case 'E':
                    return Ean13.GetBarStreamFromCodeSet(dataDigit.ToString(), Ean13EncodingSet.CodeSetB);
                case 'O':
                    return Ean13.GetBarStreamFromCodeSet(dataDigit.ToString(), Ean13EncodingSet.CodeSetA);
                default:
                    // Any parity character other than E or O yields no bars, so the digit is
                    // skipped silently.
                    return string.Empty;
            }
        }

        /// <summary>
        /// This function converts the manufacturer code and product code into
        /// <c>UpcE</c> data according to the rule number.
        /// </summary>
        /// <param name="manufacturerCode">Manufacturer code.</param>
        /// <param name="productCode">Product Code.</param>
        /// <param name="ruleNumber">Rule Number.</param>
        /// <returns>converted data.</returns>
        /// <remarks>LibraryConstraints: Manufacturer Code and ProductCode are atleast 5 digits long.</remarks>
        private static string GetConvertedData(string manufacturerCode, string productCode, int ruleNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(manufacturerCode) || string.IsNullOrEmpty(productCode))
                {
                    return string.Empty;
                }
                if (manufacturerCode.Length < ManufacturerCodeLength || productCode.Length < ProductCodeLength)
                {
                    return string.Empty;
                }
                switch (ruleNumber)
                {
                    case RuleOne:
                        // With rule one, for example manufacturer "12100" and product "00345" give
                        // "12" + "345" + "1" = "123451".
                        return manufacturerCode.Substring(0, 2) + productCode.Substring(2, 3) +
                               manufacturerCode.Substring(2, 1);
                    case RuleTwo:
                        // With rule two, for example "12300" and "00045" give "123" + "45" + "3",
                        // with the trailing 3 marking this rule.
                        return manufacturerCode.Substring(0, 3) + productCode.Substring(3, 2) + "3";
                    case RuleThree:
                        // With rule three, for example "12340" and "00005" give "1234" + "5" +
                        // "4", with the trailing 4 marking this rule.
                        return manufacturerCode.Substring(0, 4) + productCode.Substring(4, 1) + "4";
                    case RuleFour:
                        // With rule four, the last product digit, always 5 to 9 here, is kept
                        // directly after all five manufacturer digits.
                        return manufacturerCode + productCode.Substring(4, 1);
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// This function takes the refined data and returns an upca data that denotes the data
        /// that will be converted to upce later on. 
        /// (This function trims off extension digits since it has to process the original data and
        /// is not concerned with the extension.)
        /// </summary>
        /// <param name="refinedData">refined data.</param>
        /// <returns>number framed data.</returns>
        /// <remarks>(LibraryConstraint) refined data must be atleast 11 digits long.</remarks>
        private static string FormatDataForRules(string refinedData)
        {
            try
            {
                string manufacturerCode = GetManufacturerCode(refinedData);
                string productCode = GetProductCode(refinedData);

                int ruleNumber = GetRuleNumber(manufacturerCode, productCode);

                // With no matching rule the data cannot be compressed, so an empty string is
                // passed up, and the check digit and bars will be empty too.
                if (ruleNumber <= 0)
                {
                    return string.Empty;
                }

                // Refines the product code based on its rule.
                productCode = RefineProductCodeForRule(productCode, ruleNumber);

                // Adds the number system and composes the upca code
                return GetNumberSystem() + manufacturerCode + productCode;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// This function returns the product code valid for rule.
        /// </summary>
        /// <param name="productCode">The original product Code.</param>
        /// <param name="ruleNumber">The rule Number.</param>
        /// <returns>product code valid for rule.</returns>
        /// <remarks>(LibraryConstraint) ruleNumber - must be one, two, three or four. <c>productCode</c> atleast 5 digits long.</remarks>
        private static string RefineProductCodeForRule(string productCode, int ruleNumber)
        {
            try
            {
                string validProdcutPrefix = string.Empty;
                switch (ruleNumber)
                {
                    case RuleOne:
                        validProdcutPrefix = RuleOneProductCodePrefix;
                        break;
                    case RuleTwo:
                        validProdcutPrefix = RuleTwoProductCodePrefix;
                        break;
                    case RuleThree:
                    case RuleFour:
                        // Rules three and four both keep only the last product digit, so both use
                        // the four-zero prefix.
                        validProdcutPrefix = RuleThreeProdcutCodePrefiex;
                        break;
                }

                if (string.IsNullOrEmpty(validProdcutPrefix))
                {
                    return productCode;
                }
                if (productCode.Length <= validProdcutPrefix.Length)
                {
                    return validProdcutPrefix;
                }
                if (string.Compare(validProdcutPrefix, productCode.Substring(0, validProdcutPrefix.Length)) != 0)
                {
                    // The prefix replaces the leading digits while keeping the length at 5; for
                    // example "12345" under rule two becomes "00045".
                    return productCode.Length < ProductCodeLength
                               ? validProdcutPrefix + productCode.Substring(validProdcutPrefix.Length)
                               : validProdcutPrefix +
                                 productCode.Substring(validProdcutPrefix.Length,
                                     ProductCodeLength - validProdcutPrefix.Length);
                }
                return productCode;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return productCode;
            }
        }

        /// <summary>
        /// This function gets the manufacturer code from refined data.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Manufacturer Code.</returns>
        /// <remarks>(LibraryConstraint) refinedData must be atleast 10 digits long.</remarks>
        private static string GetManufacturerCode(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return Barcode.ReplicateBit(DefaultNumberSystem.ToString(), ManufacturerCodeLength);
            }
            // When the data starts with '0', this is taken as the number system and the
            // manufacturer code is read from index 1; otherwise it is read from index 0.
            string manufacturerCode = IsValidNumberSystem(refinedData)
                                          ? (refinedData.Length > ManufacturerCodeLength ? refinedData.Substring(1, 5) : refinedData.Substring(1))
                                          : (refinedData.Length >= ManufacturerCodeLength  ? refinedData.Substring(0, 5) : refinedData.Substring(0));
            // Checks whether manufacturerCode is less than 5 in length then pads it to be of 5 length.
            if (manufacturerCode.Length < ManufacturerCodeLength)
            {
                // Short input is padded with zeros at the end, so the manufacturer code always has
                // exactly 5 digits.
                manufacturerCode = Barcode.PadText(manufacturerCode, PaddingPosition.End, ManufacturerCodeLength, PaddingOption.Zeroes);
            }
            return manufacturerCode;
        }

        /// <summary>
        /// This function gets the product Code from refined data.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Product code.</returns>
        /// <remarks>(LibraryConstraint) refinedData must be atleast 10 digits long.</remarks>
        private static string GetProductCode(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return Barcode.ReplicateBit(DefaultNumberSystem.ToString(), ProductCodeLength);
            }
            string productCode;
            if (IsValidNumberSystem(refinedData))
            {
                if (refinedData.Length < 6)
                {
                    return Barcode.ReplicateBit(DefaultNumberSystem.ToString(), ProductCodeLength);
                }
                // The product code follows the number system and 5 manufacturer digits, so it
                // starts at index 6 and is capped at 5 digits.
                productCode = refinedData.Length > 10 ? refinedData.Substring(6, 5) : refinedData.Substring(6);
            }
            else
            {
                if (refinedData.Length < 5)
                {
                    return Barcode.ReplicateBit(DefaultNumberSystem.ToString(), ProductCodeLength);
                }
                // Without a leading '0' the product code starts at index 5 instead.
                productCode = refinedData.Length >= 10 ? refinedData.Substring(5, 5) : refinedData.Substring(5);
            }
            if (productCode.Length < ProductCodeLength)
            {
                productCode = Barcode.PadText(productCode, PaddingPosition.End, ProductCodeLength, PaddingOption.Zeroes);
            }
            return productCode;
        }

        /// <summary>
        /// This function gets the rule number based on manufacturer and product code.
        /// </summary>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <param name="productCode">The product code.</param>
        /// <returns>rule number.</returns>
        /// <remarks>(LibraryConstraint) manufacturerCode & productCode must be atleast 5 digits long.</remarks>
        private static int GetRuleNumber(string manufacturerCode, string productCode)
        {
            // The order of the rules matters: a code fitting several rules takes the first one,
            // so, for example, "12000" matches rule one before rule two.
            if (DoesCodeFollowRuleOne(manufacturerCode, productCode))
            {
                return RuleOne;
            }
            if (DoesCodeFollowRuleTwo(manufacturerCode, productCode))
            {
                return RuleTwo;
            }
            if (DoesCodeFollowRuleThree(manufacturerCode, productCode))
            {
                return RuleThree;
            }
            if (DoesCodeFollowRuleFour(manufacturerCode, productCode))
            {
                return RuleFour;
            }
            return 0;
        }

        /// <summary>
        /// This returns false if the code doesnt follow rule one.
        /// </summary>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <param name="productCode">The product code.</param>
        /// <returns>rule one conformance.</returns>
        /// <remarks>(LibraryConstraint) manufacturerCode & productCode must be atleast 5 digits long.</remarks>
        private static bool DoesCodeFollowRuleOne(string manufacturerCode, string productCode)
        {
            if (string.IsNullOrEmpty(manufacturerCode) || string.IsNullOrEmpty(productCode))
            {
                return false;
            }
            if (manufacturerCode.Length < ManufacturerCodeLength || productCode.Length < ProductCodeLength)
            {
                return false;
            }
            // Rule one needs the manufacturer code to end in "000", "100" or "200", and the
            // product code to start with "00", which is enforced later by the prefix.
            string validManufacturerCode = manufacturerCode.Substring(2, 3);
            if (string.Compare(validManufacturerCode, RuleOneValidManufacturerCode1) != 0 &&
                string.Compare(validManufacturerCode, RuleOneValidManufacturerCode2) != 0 &&
                string.Compare(validManufacturerCode, RuleOneValidManufacturerCode3) != 0)
            {
                return false;
            }
            int validProductCode = Barcode.ParseInt(productCode.Substring(2, 3));
            // Any three digits parse to 0 to 999, so once digits are valid the range check on the
            // last three product digits always passes.
            return validProductCode >= 0 && validProductCode <= RuleOneValidProductCodeUpperBound;
        }

        /// <summary>
        /// This returns false if the code doesnt follow rule two.
        /// </summary>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <param name="productCode">The product code.</param>
        /// <returns>rule Two conformance.</returns>
        /// <remarks>(LibraryConstraint) manufacturerCode & productCode must be atleast 5 digits long.</remarks>
        private static bool DoesCodeFollowRuleTwo(string manufacturerCode, string productCode)
        {
            if (string.IsNullOrEmpty(manufacturerCode) || string.IsNullOrEmpty(productCode))
            {
                return false;
            }
            if (manufacturerCode.Length < ManufacturerCodeLength || productCode.Length < ProductCodeLength)
            {
                return false;
            }
            string validManufacturerCode = manufacturerCode.Substring(3, 2);
            if (string.Compare(validManufacturerCode, RuleTwoValidManufacturerCodeEnd) != 0)
            {
                return false;
            }
            int validProductCode = Barcode.ParseInt(productCode.Substring(3, 2));
            return validProductCode >= 0 && validProductCode <= RuleTwoValidProductCodeUpperBound;
        }

        /// <summary>
        /// This returns false if the code doesnt follow rule three.
        /// </summary>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <param name="productCode">The product code.</param>
        /// <returns>rule three conformance.</returns>
        /// <remarks>(LibraryConstraint) manufacturerCode & productCode must be atleast 5 digits long.</remarks>
        private static bool DoesCodeFollowRuleThree(string manufacturerCode, string productCode)
        {
            if (string.IsNullOrEmpty(manufacturerCode) || string.IsNullOrEmpty(productCode))
            {
                return false;
            }
            if (manufacturerCode.Length < ManufacturerCodeLength || productCode.Length < ProductCodeLength)
            {
                return false;
            }
            int validProductCode = Barcode.ParseInt(productCode[4].ToString());
            // Rule three needs the manufacturer code to end in '0'; it is reached only when rules
            // one and two have failed.
            return manufacturerCode[ManufacturerCodeLength - 1] == RuleThreeValidManufacturerCodeEnd &&
                   validProductCode >= 0 && validProductCode <= RuleThreeValidProductCodeUpperBound;
        }

        /// <summary>
        /// This returns false if the code doesnt follow rule four.
        /// </summary>
        /// <param name="manufacturerCode">The manufacturer code.</param>
        /// <param name="productCode">The product code.</param>
        /// <returns>rule four conformance.</returns>
        /// <remarks>(LibraryConstraint) manufacturerCode & productCode must be atleast 5 digits long.</remarks>
        private static bool DoesCodeFollowRuleFour(string manufacturerCode, string productCode)
        {
            if (string.IsNullOrEmpty(manufacturerCode) || string.IsNullOrEmpty(productCode))
            {
                return false;
            }
            if (manufacturerCode.Length < ManufacturerCodeLength || productCode.Length < ProductCodeLength)
            {
                return false;
            }
            int validProductCode = Barcode.ParseInt(productCode[4].ToString());
            // Rule four is the fallback for a nonzero last manufacturer digit, but only a last
            // product digit of 5 to 9 is accepted; a digit of 0 to 4 then matches no rule.
            return manufacturerCode[ManufacturerCodeLength - 1] != RuleThreeValidManufacturerCodeEnd &&
                   validProductCode >= RuleFourValidProductCodeLowerBound &&
                   validProductCode <= RuleFourValidProudctCodeUpperBound;
        }

        /// <summary>
        /// This return true if the com string has valid number system in data.
        /// </summary>
        /// <param name="refinedData">refined data.</param>
        /// <returns>number system.</returns>
        /// <remarks>(LibraryConstraint) refined data must be atleast 6 digits long.</remarks>
        private static bool IsValidNumberSystem(string refinedData)
        {
            if (string.IsNullOrEmpty(refinedData))
            {
                return false;
            }
            return GetNumberSystem() == refinedData[0];
        }
        /// <summary>
        /// This function returns the default number system.
        /// </summary>
        /// <returns>default number system</returns>
        private static char GetNumberSystem()
        {
            return DefaultNumberSystem;
        }

        /// <summary>
        /// This function returns the maximum code length smt the object
        /// can handle as per scenario.
        /// </summary>
        /// <returns>maximum Code Length</returns>
        private int GetMaximumCodeLength()
        {
            switch (ExtensionType)
            {
                # region Case Ean13Extension.Ean13Ext2Digit
                case Ean13Extension.Ean13Ext2Digit:
                    // Two or five add-on digits are allowed after the 11-digit code, so refined
                    // data grows to 13 or 16 digits.
                    return MaximumLengthOfCode + 2;
                # endregion

                # region Case Ean13Extension.Ean13Ext5Digit
                case Ean13Extension.Ean13Ext5Digit:
                    return MaximumLengthOfCode + 5;
                # endregion

                default:
                    return MaximumLengthOfCode;
            }
        }
        #endregion
    }
}
