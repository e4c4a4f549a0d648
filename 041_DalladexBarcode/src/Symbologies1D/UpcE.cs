using System;
using System.Xml;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// class represents the UPC-E barcode symbologyu
    /// </summary>
    internal class UpcE : Barcode
    {
        #region Constants

        /// <summary>
        /// Start bit pattern for the UPC-E symbology.
        /// </summary>
        private const string StartBitPattern = "101";

        /// <summary>
        /// Character end bit pattern for the UPC-E symbology.
        /// </summary>
        private const string EndBitPattern = "010101";

        /// <summary>
        /// Total bars to be displayed in the barcode.
        /// </summary>
        private const int TotalBarsInBarcode = 51;

        /// <summary>
        /// The default spacing reserved for the outer numbers of a barcode in bars.
        /// </summary>
        private const int SpaceInBarsForOuterDigits = 14;

        /// <summary>
        /// Maximum length of the barcode to be generated should not exceed 11.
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
        /// Flag that stores rule number 1
        /// </summary>
        private const int RuleOne = 1;

        /// <summary>
        /// Flag that stores rule number 2
        /// </summary>
        private const int RuleTwo = 2;

        /// <summary>
        /// Flag that stores rule number 3
        /// </summary>
        private const int RuleThree = 3;

        /// <summary>
        /// Flag that stores rule number 4
        /// </summary>
        private const int RuleFour = 4;

        /// <summary>
        /// Constant to store the product code length
        /// </summary>
        private const int ProductCodeLength = 5;

        /// <summary>
        /// Contatnt to store the manufacturer code length
        /// </summary>
        private const int ManufacturerCodeLength = 5;

        /// <summary>
        /// Product code prefix for the rule number 1
        /// </summary>
        private const string RuleOneProductCodePrefix = "00";

        /// <summary>
        /// Productf code prefix for the rule number 2
        /// </summary>
        private const string RuleTwoProductCodePrefix = "000";

        /// <summary>
        /// Product code prefix for the rule number 3 and 4
        /// </summary> 
        private const string RuleThreeProdcutCodePrefiex = "0000";

        /// <summary>
        /// Valid manufacturer code 1 for the rule number 1
        /// </summary>
        private const string RuleOneValidManufacturerCode1 = "000";

        /// <summary>
        /// Valid manufacturer code 2 for the rule number 1
        /// </summary>
        private const string RuleOneValidManufacturerCode2 = "100";

        /// <summary>
        /// Valid manufacturer code 3 for the rule number 1
        /// </summary>
        private const string RuleOneValidManufacturerCode3 = "200";

        /// <summary>
        /// Product code upper bound for the rule number 1
        /// </summary>
        private const int RuleOneValidProductCodeUpperBound = 999;

        /// <summary>
        /// Manufacturer code end for the rule number 2
        /// </summary>
        private const string RuleTwoValidManufacturerCodeEnd = "00";

        /// <summary>
        /// Product code upper bound for the rule number 2
        /// </summary>
        private const int RuleTwoValidProductCodeUpperBound = 99;

        /// <summary>
        /// Manufacturer code end for the rule number 3
        /// </summary>
        private const char RuleThreeValidManufacturerCodeEnd = '0';

        /// <summary>
        /// Product code upper bound for the rule number 3
        /// </summary>
        private const int RuleThreeValidProductCodeUpperBound = 9;

        /// <summary>
        /// Product code lower bound for the rule number 4
        /// </summary>
        private const int RuleFourValidProductCodeLowerBound = 5;

        /// <summary>
        /// Product code upper bound for the rule number 4
        /// </summary>
        private const int RuleFourValidProudctCodeUpperBound = 9;

        /// <summary>
        /// Default Number System for the UPC-E barcode
        /// </summary>
        private const char DefaultNumberSystem = '0';


        /// <summary>
        /// The bars before the barcode extension.
        /// </summary>
        private const int BarsBeforeExtension = 8;

        /// <summary>
        /// Number system parity table
        /// </summary>
        private static readonly string[] NumberSystem = new String[] { "EEEOOO", "EEOEOO", "EEOOEO", "EEOOOE", "EOEEOO", "EOOEEO", "EOOOEE", "EOEOEO", "EOEOOE", "EOOEOE"};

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
        /// Gets/Sets a boolean flag to determine the text should be displayed or not.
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
        /// Initializes the new instance of the UpcE class and the barcode generators that it uses.
        /// </summary>
        public UpcE()
        {
            this.Extension2Barcode = new Supplement2();
            this.Extension5Barcode = new Supplement5();
            this.ExtensionType = Ean13Extension.Ean13ExtNone;
            this.TextStyle = BarcodeTextStyle.Extended;
            this.IsTextDisplayed = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Function returns check digit for the UPC-E
        /// </summary>
        /// <param name="refinedData">refined data for the check digit</param>
        /// <returns>calculated check digit</returns>
        public override String GetCheckDigit(String refinedData)
        {
            // A negative result means no check digit could be computed, and that is reported as an
            // empty string.
            Int32 result = GenerateCheckDigit(refinedData);
            if(result >= 0)
            {
                return result.ToString();
            }
            return String.Empty;
        }

        /// <summary>
        /// Function returns refined raw data for the barcode
        /// </summary>
        /// <param name="barcodeData">raw barcode data</param>
        /// <returns>refinedData</returns>
        public override String GetRefinedData(String barcodeData)
        {
            try
            {
                String filteredData = FilterNumbers(barcodeData);
                if (String.IsNullOrEmpty(filteredData))
                {
                    // Empty input becomes all zeros of the configured length: 11, 13 or 16.
                    return ReplicateBit("0", this.GetMaximumCodeLength());
                }

                // Refined data always starts with number system '0'. Data that doesn't is given a
                // leading '0', which moves every digit one place right before padding.
                if(filteredData[0] != UpcE.DefaultNumberSystem)
                {
                    filteredData = "0" + filteredData;
                }
                // Pad the code to 11, if required
                Int32 length = this.GetMaximumCodeLength();
                // Padding at the front with zeroes keeps the leading '0' and adds more zeroes
                // ahead of it.
                return PadText(filteredData, PaddingPosition.Front, length, PaddingOption.Zeroes);
            }
            catch(Exception exception)
            {
                exception.HandleException();
                return String.Empty;
            }
        }

        /// <summary>
        /// Function returns the final barcode bar stream for the symbology
        /// </summary>
        /// <param name="refinedData">refined data to be barcoded</param>
        /// <returns>barstream of the barcode</returns>
        public override String GetBarStream(String refinedData)
        {
            String barData = this.GetFinalData(refinedData);
            if (String.IsNullOrEmpty(barData))
            {
                return String.Empty;
            }
            String returnValue = this.GenerateBarStream(barData);
            String extensionStream = String.Empty;
            if (this.ExtensionType != Ean13Extension.Ean13ExtNone)
            {
                String finalData = this.GetExtensionFinalData(refinedData);
                extensionStream = this.GenerateExtensionBarStream(finalData);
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
        /// <param name="originalData">tbe barcode data whose total bars are to be calculated</param>
        /// <returns>total bars to be generated for the barcode</returns>
        public override Int32 GetTotalItemsInBarStream(String originalData)
        {
            // 51 modules is 3 (start guard) + 6×7 (six digits) + 6 (end guard).
            Int32 spacing = UpcE.TotalBarsInBarcode;

            if(this.TextStyle == BarcodeTextStyle.Extended)
            {
                if(this.ExtensionType == Ean13Extension.Ean13ExtNone)
                {
                    spacing += UpcE.SpaceInBarsForOuterDigits;
                }
                else
                {
                    // There are two numeric digits on the left and 1 digit on the right, the space reserved is 3 bars
                    // 5 space bars for the left digits, and 2 for the right one, thus 7 bars.
                    spacing += 7;
                }
            }

            Int32 extensionTotalBars = 0;
            switch (this.ExtensionType)
            {
                case Ean13Extension.Ean13Ext2Digit:
                    extensionTotalBars = this.Extension2Barcode.GetTotalItemsInBarStream(originalData);
                    break;
                case Ean13Extension.Ean13Ext5Digit:
                    extensionTotalBars = this.Extension5Barcode.GetTotalItemsInBarStream(originalData);
                    break;
            }
            // The 8-module gap comes only with an add-on, as in the bar stream. With extended text
            // and no add-on this gives 51 + 14 = 65.
            if (this.ExtensionType != Ean13Extension.Ean13ExtNone)
            {
                spacing += BarsBeforeExtension + extensionTotalBars;
            }
            return spacing;
        }

        /// <summary>
        /// Function returns the refined data to be used for the final data calculations
        /// Has to do some massaging in case of UPC-E, if included.
        /// </summary>
        /// <param name="refinedData">refined barcode data</param>
        /// <returns>final data</returns>
        public override String GetFinalData(String refinedData)
        {
            try
            {
                String convertedData = refinedData;
                // With an add-on, only the first 11 digits go into the rule formatting. The rest
                // is add-on data.
                if ((this.ExtensionType != Ean13Extension.Ean13ExtNone) && (convertedData.Length > UpcE.MaximumLengthOfCode))
                {
                    convertedData = refinedData.Substring(0, UpcE.MaximumLengthOfCode);
                }

                // The result is "0", then 5 manufacturer digits, then 5 product digits whose
                // leading digits are zeroed for the matching rule. It is empty if no compression
                // rule applies.
                return UpcE.FormatDataForRules(convertedData);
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
        /// <param name="refinedData">gets the refined data</param>
        /// <returns>extension's final data </returns>
        public override String GetExtensionFinalData(String refinedData)
        {
            if(String.IsNullOrEmpty(refinedData) || 
                (refinedData.Length <= UpcE.MaximumLengthOfCode) || 
                (this.ExtensionType == Ean13Extension.Ean13ExtNone))
            {
                return String.Empty;
            }

            return refinedData.Substring(UpcE.MaximumLengthOfCode);
        }

        /// <summary>
        /// Function returns the refined data in case of the thermal printing
        /// </summary>
        /// <param name="originalData">original barcode data</param>
        /// <returns>refined output data for the UPC-E thermal printing</returns>
        public override String GetThermalRefinedData(String originalData)
        {
            try
            {
                String refinedData = this.GetRefinedData(originalData);
                // The conversion yields the number system plus six compressed digits, or an empty
                // string when no rule applies.
                String finalData = this.GetFinalData(refinedData);
                if (String.IsNullOrEmpty(finalData))
                {
                    return String.Empty;
                }
                String convertedData = UpcE.ConvertFromUpcAToUpcE(finalData);
                // Drops the leading number-system character, so only the six compressed digits go
                // out. For an empty conversion, Substring(1, -1) throws and the catch returns an
                // empty string.
                convertedData = convertedData.Substring(1, convertedData.Length - 1);

                String extensionData = String.Empty;
                if (this.ExtensionType != Ean13Extension.Ean13ExtNone)
                {
                    extensionData = this.GetExtensionFinalData(refinedData);
                }

                // Add-on digits, if any, are appended unencoded after the six digits.
                return convertedData + extensionData;
            }
            catch(Exception exception)
            {
                exception.HandleException();
                return String.Empty;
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

            // ExtensionType is applied even when the text-property nodes are missing.
            this.ExtensionType = (Ean13Extension) ParseInt(subNode.InnerText);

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

            // Both text settings change only when both nodes exist.
            this.TextStyle = (BarcodeTextStyle) Barcode.ParseInt(subNode.InnerText);
            this.IsTextDisplayed = Convert.ToBoolean(anotherNode.InnerText);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Function returns the UPC-E data from the UPC-A data
        /// </summary>
        /// <param name="upcAData">complete UPC-A barcode data</param>
        /// <returns>converted data into the UPC-E</returns>
        public static String ConvertFromUpcAToUpcE(String upcAData)
        {
            // The manufacturer and product codes are always 5 digits each, padded when short.
            String manufacturerCode = UpcE.GetManufacturerCode(upcAData);
            String productCode = UpcE.GetProductCode(upcAData);

            Int32 ruleNumber = UpcE.GetRuleNumber(manufacturerCode, productCode);
            // Zero means the code matches no compression rule, so no short form is produced.
            if (ruleNumber <= 0)
            {
                return String.Empty;
            }
            // The result is 7 characters: the number system '0' and six digits.
            return UpcE.GetNumberSystem() + UpcE.GetConvertedData(manufacturerCode, productCode, ruleNumber);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Function returns the check digit of the UPC-E data as a number.
        /// </summary>
        /// <param name="refinedData">refined data for the check digit</param>
        /// <returns>calculated check digit, or -1 if it cannot be calculated</returns>
        private static Int32 GenerateCheckDigit(String refinedData)
        {
            try
            {
                // The UPC-E check digit is the UPC-A check digit of the rule-formatted 11 digits,
                // so digits the short form cannot carry are zeroed first.
                Char checkDigit = UpcA.GenerateCheckDigit(UpcE.FormatDataForRules(refinedData));
                // Failure is reported as -1, never as an exception.
                return Barcode.ParseInt(checkDigit.ToString());
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return -1;
            }
        }

        /// <summary>
        /// Function generates the UPC-E barcode bar stream based on the final data.
        /// </summary>
        /// <param name="finalData">final data for the barcode</param>
        /// <returns>bar stream of the UPC-E symbology</returns>
        private String GenerateBarStream(String finalData)
        {
            String returnValue = String.Empty;
            try
            {
                Int32 generatedCheckDigit = UpcE.GenerateCheckDigit(finalData);
                // The check digit indexes the 10-entry parity table, so anything outside 0..9
                // gives no bars.
                if((generatedCheckDigit < 0) || (generatedCheckDigit >= UpcE.NumberSystem.Length))
                {
                    return String.Empty;
                }

                // The check digit is not drawn as its own character. It is carried only by the
                // odd/even pattern of the six digits.
                String barSystem = UpcE.NumberSystem[generatedCheckDigit];

                // convertedData[0] is the number system, and the six digits to draw start at index
                // 1.
                String convertedData = UpcE.ConvertFromUpcAToUpcE(finalData);
                String startBit = UpcE.StartBitPattern;
                String endBit = UpcE.EndBitPattern;
                if (this.IsTextDisplayed && (this.TextStyle == BarcodeTextStyle.Extended))
                {
                    startBit = startBit.Replace(UpcE.ShortLineCharacter, UpcE.LongLineCharacter);
                    endBit = endBit.Replace(UpcE.ShortLineCharacter, UpcE.LongLineCharacter);
                }

                returnValue = startBit;

                for (Int32 index = 0; index < barSystem.Length; index++)
                {
                    // When the conversion is empty, no digits are added and only the guards
                    // remain.
                    if ((index + 1) >= convertedData.Length)
                    {
                        break;
                    }

                    returnValue += UpcE.GetBarStreamFromParity(convertedData[index + 1], barSystem[index]);
                }

                // The UPC-E end guard is 6 modules, with no center guard.
                return returnValue + endBit;
            }
            catch(Exception exception)
            {
                exception.HandleException();
                return returnValue;
            }            
        }

        /// <summary>
        /// Function generates the extension barcode bar stream based on the final data.
        /// </summary>
        /// <param name="extensionFinalData">final data to be generated</param> 
        /// <returns>bar stream for the barcode</returns>
        private String GenerateExtensionBarStream(String extensionFinalData)
        {
            // This returns nothing without add-on data, so no 8-module gap is emitted.
            if (String.IsNullOrEmpty(extensionFinalData) || (this.ExtensionType == Ean13Extension.Ean13ExtNone))
            {
                return String.Empty;
            }

            String returnValue = String.Empty;
            try
            {
                returnValue = ReplicateBit("0", UpcE.BarsBeforeExtension);
                switch (this.ExtensionType)
                {
                    case Ean13Extension.Ean13Ext2Digit:
                        returnValue += this.Extension2Barcode.GetBarStream(extensionFinalData);
                        break;
                    case Ean13Extension.Ean13Ext5Digit:
                        returnValue += this.Extension5Barcode.GetBarStream(extensionFinalData);
                        break;
                }

                // If the text is required to be displayed, need to change the length of the barcode extension bars.
                if (this.IsTextDisplayed)
                {
                    returnValue = returnValue.Replace(UpcE.ShortLineCharacter, UpcE.ExtensionLineCharacter);
                }

                return returnValue;
            }
            catch(Exception exception)
            {
                exception.HandleException();                
                return returnValue;
            }            
        }

        /// <summary>
        /// Function returns a bar stream from the given data digit and parity char
        /// </summary>
        /// <param name="dataDigit">data digit used for barcode generation</param>
        /// <param name="parityChar">parity characyer</param>
        /// <returns>bar stream from the given data and parity values</returns>
        private static String GetBarStreamFromParity(Char dataDigit, Char parityChar)
        {
            // 'E' selects code set B and 'O' selects code set A. Any other parity character
            // contributes no bars.
            switch(parityChar)
            {
                case 'E':
                    return Ean13.GetBarStreamFromCodeSet(dataDigit.ToString(), Ean13EncodingSet.CodeSetB);
                case 'O':
                    return Ean13.GetBarStreamFromCodeSet(dataDigit.ToString(), Ean13EncodingSet.CodeSetA);
            }

            return String.Empty;
        }

        /// <summary>
        /// Function returns the coverted data based on the rule number
        /// </summary>
        /// <param name="manufacturerCode">manufacturer code part</param>
        /// <param name="productCode">product code part</param>
        /// <param name="ruleNumber">rule number</param>
        /// <returns>converted UPC-E data</returns>
        private static String GetConvertedData(String manufacturerCode, String productCode, Int32 ruleNumber)
        {
            try
            {
                if (String.IsNullOrEmpty(manufacturerCode) || String.IsNullOrEmpty(productCode))
                {
                    return String.Empty;
                }

                // Both codes must hold 5 characters, because the Substring calls below index up to
                // position 4.
                if((manufacturerCode.Length < UpcE.ManufacturerCodeLength) || (productCode.Length < UpcE.ProductCodeLength))
                {
                    return String.Empty;
                }

                switch (ruleNumber)
                {
                    case UpcE.RuleOne:
                        // For manufacturer "12000" and product "00345", this gives "12" + "345" +
                        // "0" = "123450".
                        return manufacturerCode.Substring(0, 2) + productCode.Substring(2, 3) + manufacturerCode.Substring(2, 1);
                    case UpcE.RuleTwo:
                        // For manufacturer "12300" and product "00045", this gives "123" + "45" +
                        // "3" = "123453".
                        return manufacturerCode.Substring(0, 3) + productCode.Substring(3, 2) + "3";
                    case UpcE.RuleThree:
                        // For manufacturer "12340" and product "00005", this gives "1234" + "5" +
                        // "4" = "123454".
                        return manufacturerCode.Substring(0, 4) + productCode.Substring(4, 1) + "4";
                    case UpcE.RuleFour:
                        // For manufacturer "12345" and product "00007", this gives "123457". The
                        // last digit 5..9 is itself the marker.
                        return manufacturerCode + productCode.Substring(4, 1);
                    default:
                        return String.Empty;
                }
            }
            catch(Exception exception)
            {
                exception.HandleException();
                return String.Empty;
            }           
        }

        /// <summary>
        /// Function formats the data based on the rules for the manufacturer code and the product code.
        /// </summary>
        /// <param name="refinedData">barcode data which needs to be formatted</param>
        /// <returns>formatted data</returns>
        private static String FormatDataForRules(String refinedData)
        {
            try
            {
                String manufacturerCode = UpcE.GetManufacturerCode(refinedData);
                String productCode = UpcE.GetProductCode(refinedData);

                Int32 ruleNumber = UpcE.GetRuleNumber(manufacturerCode, productCode);
                if (ruleNumber <= 0)
                {
                    return String.Empty;
                }

                // The product's leading digits are replaced with the rule's zero prefix. For
                // example, rule one turns "12345" into "00345", so the expansion matches what the
                // short form can rebuild.
                productCode = UpcE.RefineProductCodeForRule(productCode, ruleNumber);
                // The result is 11 digits with no check digit. Callers add or derive the check
                // digit.
                return UpcE.GetNumberSystem() + manufacturerCode + productCode;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return String.Empty; 
            }       
        }

        /// <summary>
        /// Function refines the product code for the given rule number
        /// </summary>
        /// <param name="productCode">product code to be refined</param>
        /// <param name="ruleNumber">rule number</param>
        /// <returns>refined product code containing proper zeroes</returns>
        private static String RefineProductCodeForRule(String productCode, Int32 ruleNumber)
        {
            try
            {
                String prefix = String.Empty;
                switch (ruleNumber)
                {
                    case UpcE.RuleOne:
                        prefix = UpcE.RuleOneProductCodePrefix;
                        break;
                    case UpcE.RuleTwo:
                        prefix = UpcE.RuleTwoProductCodePrefix;
                        break;
                    case UpcE.RuleThree:
                    case UpcE.RuleFour:
                        prefix = UpcE.RuleThreeProdcutCodePrefiex;
                        break;
                }

                if (String.IsNullOrEmpty(prefix))
                {
                    return productCode;
                }

                // A product code no longer than the prefix collapses to the prefix alone.
                if(productCode.Length <= prefix.Length)
                {
                    return prefix;
                }

                String refinedData = productCode;
                // The product is rebuilt only when its leading digits differ from the prefix. The
                // total length stays at ProductCodeLength, so "12345" with prefix "000" becomes
                // "000" + "45".
                if (String.Compare(prefix, refinedData.Substring(0, prefix.Length)) != 0)
                {
                    if(refinedData.Length < ProductCodeLength)
                    {
                        refinedData = prefix + productCode.Substring(prefix.Length);
                    }
                    else
                    {
                        refinedData = prefix + productCode.Substring(prefix.Length, ProductCodeLength - prefix.Length);
                    }
                }

                return refinedData;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return productCode; 
            }           
        }

        /// <summary>
        /// Function returns the correct manufacturer code for the UPC-A
        /// </summary>
        /// <param name="refinedData">refined data</param>
        /// <returns>manufacturer code for the UPC-E</returns>
        private static String GetManufacturerCode(String refinedData)
        {
            if (String.IsNullOrEmpty(refinedData))
            {
                return ReplicateBit("0", 5);
            }

            String manufacturerCode;
            if (UpcE.IsValidNumberSystem(refinedData))
            {
                // With a leading number system, characters 1..5 are the manufacturer code. Without
                // one, characters 0..4 are used.
                manufacturerCode = refinedData.Length > 5 ? refinedData.Substring(1, 5) : refinedData.Substring(1);
            }
            else
            {
                manufacturerCode = refinedData.Length >= 5 ? refinedData.Substring(0, 5) : refinedData.Substring(0);
            }

            if (manufacturerCode.Length < 5)
            {
                // Short codes are padded with zeroes at the end so the rule checks always see 5
                // characters.
                manufacturerCode = PadText(manufacturerCode, PaddingPosition.End, 5, PaddingOption.Zeroes);
            }

            return manufacturerCode;
        }

        /// <summary>
        /// Function returns the correct product code from the UPC-A.
        /// </summary>
        /// <param name="refinedData">refined data</param>
        /// <returns>product code</returns>
        private static String GetProductCode(String refinedData)
        {
            if(String.IsNullOrEmpty(refinedData))
            {
                return ReplicateBit("0", 5);
            }

            String productCode;
            if (UpcE.IsValidNumberSystem(refinedData))
            {
                if (refinedData.Length < 6)
                {
                    return ReplicateBit("0", UpcE.ProductCodeLength);
                }
                // With a number system, the product code is characters 6..10. Shorter data takes
                // what remains and is padded below.
                productCode = refinedData.Length > 10 ? refinedData.Substring(6, 5) : refinedData.Substring(6);
            }
            else
            {
                if (refinedData.Length < ProductCodeLength)
                {
                    return ReplicateBit("0", UpcE.ProductCodeLength);
                }
                // Without a number system, the product code is characters 5..9.
                productCode = refinedData.Length >= 10 ? refinedData.Substring(5, 5) : refinedData.Substring(5);
            }

            if (productCode.Length < 5)
            {
                productCode = PadText(productCode, PaddingPosition.End, 5, PaddingOption.Zeroes);
            }

            return productCode;
        }

        /// <summary>
        /// Function returns the rule number for the manufacturer code and the product code
        /// </summary>
        /// <param name="manufacturerCode">manufacturer code</param>
        /// <param name="productCode">product code</param>
        /// <returns>rule number for the given codes</returns>
        private static Int32 GetRuleNumber(String manufacturerCode, String productCode)
        {
            // Rules are tried in order and the first match wins. Manufacturer "12000" also ends in
            // "00" and in "0", but it is taken as rule one.
            if (UpcE.DoesCodeFollowRuleOne(manufacturerCode, productCode))
            {
                return UpcE.RuleOne;
            }

            if (UpcE.DoesCodeFollowRuleTwo(manufacturerCode, productCode))
            {
                return UpcE.RuleTwo;
            }

            if (UpcE.DoesCodeFollowRuleThree(manufacturerCode, productCode))
            {
                return UpcE.RuleThree;
            }

            if (UpcE.DoesCodeFollowRuleFour(manufacturerCode, productCode))
            {
                return UpcE.RuleFour;
            }

            // Zero means no rule matched, and every caller treats that as "not convertible".
            return 0;
        }

        /// <summary>
        /// Function returns true or false based on whether the given codes follow the rule number one or not.
        /// </summary>
        /// <param name="manufacturerCode">manufacturer code of 5 digits</param>
        /// <param name="productCode">product code of 5 digits</param>
        /// <returns>boolean value specifying whether the given codes follow the rule number one or not.</returns>
        private static Boolean DoesCodeFollowRuleOne(String manufacturerCode, String productCode)
        {
            if (String.IsNullOrEmpty(manufacturerCode) || String.IsNullOrEmpty(productCode))
            {
                return false;
            }

            if((manufacturerCode.Length < ManufacturerCodeLength) || (productCode.Length < ProductCodeLength))
            {
                return false;
            }

            // Rule one needs manufacturer digits 3..5 to be "000", "100" or "200".
            String manufacturerSubstring = manufacturerCode.Substring(2, 3);
            if ((String.Compare(manufacturerSubstring, UpcE.RuleOneValidManufacturerCode1) != 0) &&
                (String.Compare(manufacturerSubstring, UpcE.RuleOneValidManufacturerCode2) != 0) &&
                (String.Compare(manufacturerSubstring, UpcE.RuleOneValidManufacturerCode3) != 0))
            {
                return false;
            }

            Int32 productValue = Barcode.ParseInt(productCode.Substring(2, 3));
            // Any three parsed digits fall in 0..999, so rule one hinges on the manufacturer code.
            return (productValue >= 0) && (productValue <= UpcE.RuleOneValidProductCodeUpperBound);
        }

        /// <summary>
        /// Function returns true or false based on whether the given codes follow the rule number two or not.
        /// </summary>
        /// <param name="manufacturerCode">manufacturer code of 5 digits</param>
        /// <param name="productCode">product code of 5 digits</param>
        /// <returns>boolean value specifying whether the given codes follow the rule number two or not.</returns>
        private static Boolean DoesCodeFollowRuleTwo(String manufacturerCode, String productCode)
        {
            if (String.IsNullOrEmpty(manufacturerCode) || String.IsNullOrEmpty(productCode))
            {
                return false;
            }

            if ((manufacturerCode.Length < ManufacturerCodeLength) || (productCode.Length < ProductCodeLength))
            {
                return false;
            }

            // Rule two needs the manufacturer code to end in "00". Codes that also satisfy rule
            // one never get here.
            if(String.Compare(manufacturerCode.Substring(3, 2), UpcE.RuleTwoValidManufacturerCodeEnd) != 0)
            {
                return false;
            }

            Int32 productValue = Barcode.ParseInt(productCode.Substring(3, 2));
            return (productValue >= 0) && (productValue <= UpcE.RuleTwoValidProductCodeUpperBound);
        }

        /// <summary>
        /// Function returns true or false based on whether the given codes follow the rule number three or not.
        /// </summary>
        /// <param name="manufacturerCode">manufacturer code of 5 digits</param>
        /// <param name="productCode">product code of 5 digits</param>
        /// <returns>boolean value specifying whether the given codes follow the rule number three or not.</returns>
        private static Boolean DoesCodeFollowRuleThree(String manufacturerCode, String productCode)
        {
            if (String.IsNullOrEmpty(manufacturerCode) || String.IsNullOrEmpty(productCode))
            {
                return false;
            }

            if ((manufacturerCode.Length < ManufacturerCodeLength) || (productCode.Length < ProductCodeLength))
            {
                return false;
            }

            // Rule three needs only a final manufacturer digit of '0'. Any single product digit
            // 0..9 passes.
            Int32 productValue = Barcode.ParseInt(productCode[4].ToString());
            return manufacturerCode[4] == UpcE.RuleThreeValidManufacturerCodeEnd && 
                (productValue >= 0) &&
                (productValue <= UpcE.RuleThreeValidProductCodeUpperBound);
        }

        /// <summary>
        /// Function returns true or false based on whether the given codes follow the rule number four or not.
        /// </summary>
        /// <param name="manufacturerCode">manufacturer code of 5 digits</param>
        /// <param name="productCode">product code of 5 digits</param>
        /// <returns>boolean value specifying whether the given codes follow the rule number four or not.</returns>
        private static Boolean DoesCodeFollowRuleFour(String manufacturerCode, String productCode)
        {
            if (String.IsNullOrEmpty(manufacturerCode) || String.IsNullOrEmpty(productCode))
            {
                return false;
            }

            if ((manufacturerCode.Length < ManufacturerCodeLength) || (productCode.Length < ProductCodeLength))
            {
                return false;
            }

            Int32 productValue = Barcode.ParseInt(productCode[4].ToString());
            // Rule four covers manufacturers not ending in '0' whose last product digit is 5..9.
            // Digits 0..4 there match no rule.
            return (manufacturerCode[4] != UpcE.RuleThreeValidManufacturerCodeEnd) && 
                (productValue >= UpcE.RuleFourValidProductCodeLowerBound) &&
                (productValue <= UpcE.RuleFourValidProudctCodeUpperBound);
        }

        /// <summary>
        /// Function validates whether the refined data has a valid number system or not.
        /// </summary>
        /// <param name="refinedData">refined data is to be validated</param>
        /// <returns>specifies true if the refined data has a valid number system</returns>
        private static Boolean IsValidNumberSystem(String refinedData)
        {
            if (String.IsNullOrEmpty(refinedData))
            {
                return false;
            }

            // Only '0' is accepted as a number system.
            return UpcE.GetNumberSystem() == refinedData[0];
        }

        /// <summary>
        /// Function returns the default number system used in the UPC-E symbology
        /// </summary>
        /// <returns>default number system char for the UPC-E symbology</returns>
        private static Char GetNumberSystem()
        {
            return UpcE.DefaultNumberSystem;
        }

        /// <summary>
        /// Function returns the maximum code length for the symbology
        /// </summary>
        /// <returns>returns the maximum code length for the symbology</returns>
        private Int32 GetMaximumCodeLength()
        {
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
