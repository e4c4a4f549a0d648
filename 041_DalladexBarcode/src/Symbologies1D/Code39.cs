using System;
using System.Text;
using System.Xml;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Code39 barcode symbology
    /// </summary>
    internal class Code39 : Barcode
    {
        #region Constants

        /// <summary>
        /// Start bit pattern for the barcode symbology.
        /// </summary>
        private const string StartBitPattern = "*";

        /// <summary>
        /// End bit pattern for the barcode symbology.
        /// </summary>
        private const string EndBitPattern = "*";

        /// <summary>
        /// Total bars in a character
        /// </summary>
        private const Int32 TotalBarsInChar = 9;

        /// <summary>
        /// Minimum length of the code39-code39 barcode to be generated should not be less than 1.
        /// </summary>
        private const Int32 MinimumLengthOfCode = 1;

        /// <summary>
        /// Ascii characters have a length of 43.        
        /// </summary>
        private const Int32 LengthOfAsciiCharTable = 43;

        /// <summary>
        /// Character set of the Code39-code39 barcode.
        /// </summary>
        public const string CharacterSet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

        /// <summary>
        /// Narrow wide values for the Code39 barcode symbology
        /// </summary>
        public static readonly String[] NwPatterns = new[]
        {
            "NNNWWNWNN",
            "WNNWNNNNW",
            "NNWWNNNNW",
            "WNWWNNNNN",
            "NNNWWNNNW",
            "WNNWWNNNN",
            "NNWWWNNNN",
            "NNNWNNWNW",
            "WNNWNNWNN",
            "NNWWNNWNN",
            "WNNNNWNNW",
            "NNWNNWNNW",
            "WNWNNWNNN",
            "NNNNWWNNW",
            "WNNNWWNNN",
            "NNWNWWNNN",
            "NNNNNWWNW",
            "WNNNNWWNN",
            "NNWNNWWNN",
            "NNNNWWWNN",
            "WNNNNNNWW",
            "NNWNNNNWW",
            "WNWNNNNWN",
            "NNNNWNNWW",
            "WNNNWNNWN",
            "NNWNWNNWN",
            "NNNNNNWWW",
            "WNNNNNWWN",
            "NNWNNNWWN", 
            "NNNNWNWWN",
            "WWNNNNNNW", 
            "NWWNNNNNW",
            "WWWNNNNNN",
            "NWNNWNNNW", 
            "WWNNWNNNN",
            "NWWNWNNNN",
            "NWNNNNWNW", 
            "WWNNNNWNN",
            "NWWNNNWNN", 
            "NWNWNWNNN",
            "NWNWNNNWN",
            "NWNNNWNWN",
            "NNNWNWNWN",
            "NWNNWNWNN"
        };

        #endregion

        #region Members

        /// <summary>
        /// The check digit in use by Code 39.
        /// </summary>
        public CheckDigitMethod CheckDigitMethod
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the new instance of the Code39 class and the barcode generators that it uses.
        /// </summary>
        public Code39()
        {
            this.CheckDigitMethod = CheckDigitMethod.Mod11;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Function returns check digit for the Code39
        /// </summary>
        /// <param name="refinedData">refined data for the check digit</param>
        /// <returns>calculated check digit</returns>
        public override String GetCheckDigit(String refinedData)
        {
            // An unmatched CheckDigitMethod leaves '\0', whose ToString is a one-character string,
            // not an empty one.
            Char checkDigit = '\0';
            switch (this.CheckDigitMethod)
            {
                case CheckDigitMethod.Mod43:
                    checkDigit = GenerateCheckDigit(refinedData);
                    break;
                case CheckDigitMethod.Mod11:
                    // Mod11 works on data padded to 9 digits with leading zeroes.
                    checkDigit = GetMod11CheckDigit(Barcode.PadText(refinedData, PaddingPosition.Front, 9, PaddingOption.Zeroes));
                    break;
                case CheckDigitMethod.MsiMod10:
                    checkDigit = Msi.GenerateCheckDigit(refinedData);
                    break;
                case CheckDigitMethod.UccMod10:
                    // UccMod10 reuses the UPC-A check digit on data padded to 11 digits.
                    checkDigit = UpcA.GenerateCheckDigit(Barcode.PadText(refinedData, PaddingPosition.Front, 11, PaddingOption.Zeroes));
                    break;
                case CheckDigitMethod.UnisionMod10:
                    checkDigit = GetUnisonCheckDigit(refinedData);
                    break;
            }

            return checkDigit.ToString();
        }

        /// <summary>
        /// Function returns refined raw data for the barcode
        /// </summary>
        /// <param name="barcodeData">barcodeData</param>
        /// <returns>refinedData</returns>
        public override String GetRefinedData(String barcodeData)
        {
            if (String.IsNullOrEmpty(barcodeData))
            {
                return String.Empty;
            }

            // Without a check digit, or with Mod43, the full Code 39 character set is kept,
            // uppercased. Every other check method keeps digits only.
            String refinedData = (!this.IncludeCheckDigit || CheckDigitMethod == CheckDigitMethod.Mod43) ? RefineData(barcodeData) : FilterNumbers(barcodeData);

            // Pad the code to 1 if required
            if (refinedData.Length < 1)
            {
                refinedData = PadText(refinedData, PaddingPosition.Front, 1, PaddingOption.Zeroes);
            }

            return refinedData;
        }

        /// <summary>
        /// Function returns the final barcode bar stream for the symbology
        /// </summary>
        /// <param name="refinedData">refined data which needs to be processed</param>
        /// <returns>barstream of the barcode</returns>
        public override String GetBarStream(String refinedData)
        {
            // The pipeline is: add the check character and '*' delimiters, map each character to 9
            // narrow/wide elements, then expand these to bits at BarRatio.
            return GenerateBarStream(GetNwStream(GetFinalData(refinedData)), BarRatio, TotalBarsInChar);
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
        /// <param name="originalData">data which needs to be processed</param>
        /// <returns>total bars to be generated for the barcode</returns>
        public override Int32 GetTotalItemsInBarStream(String originalData)
        {
            String processedData = this.GetRefinedData(originalData);
            // The width is found by building the whole bar stream, so it tracks BarRatio and the
            // check setting.
            return this.GetBarStream(processedData).Length;
        }

        /// <summary>
        /// Function returns the refined data to be used for the final data calculations
        /// </summary>
        /// <param name="refinedData">refined barcode data</param>
        /// <returns>final data</returns>
        public override String GetFinalData(String refinedData)
        {
            String finalData = refinedData;
            // When the check character is omitted, the data goes between the delimiters as it is.
            if (this.IncludeCheckDigit)
            {
                finalData = refinedData + this.GetCheckDigit(refinedData);
            }

            // The '*' delimiters are the last entry of CharacterSet, so they map to the last
            // narrow/wide pattern.
            return (Code39.StartBitPattern + finalData + Code39.EndBitPattern);
        }

        /// <summary>
        /// Function reads the properties from the XML node.
        /// </summary>
        /// <param name="node">The XML node to read the data from.</param>
        public override void ReadXmlData(XmlNode node)
        {
            base.ReadXmlData(node);
            XmlNode currentNode = node.SelectSingleNode("Code39/CheckDigitMethod");
            if (currentNode == null)
            {
                return;
            }

            // Int32.Parse throws on a non-numeric value, unlike the ParseInt used elsewhere.
            this.CheckDigitMethod = (CheckDigitMethod)Int32.Parse(currentNode.InnerText);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Function generates the check digit for the code39 barcode
        /// </summary>
        /// <param name="refinedData">refined data is to be used to generate the check digit</param> 
        /// <returns>generated check digit for the code 39</returns>
        public static Char GenerateCheckDigit(String refinedData)
        {
            //Implements Code39 Modulo 43 checksum generation
            //Per specification doc, checksum corresponds to the character whos value equals the summation of all character values, modulo 43.
            //Character Values:0-9 = 0-9, A-Z = 10-35, -(dash) = 36, . (period) = 37, (space) = 38, $ = 39, / = 40, + = 41, % = 42
            Int32 character_value_sum = 0;
            for (Int32 i = 0; i < refinedData.Length; i++)
            {
                // Characters outside CharacterSet return -1 and add nothing to the sum.
                Int32 CharacterValue = Code39.GetDataDigitIndex(refinedData[i]);
                if (CharacterValue >= 0)
                {
                    character_value_sum += CharacterValue;
                }
            }

            // The modulo 43 keeps the index at 0..42, so '*' is never chosen as the check
            // character. For example, "AB" gives 10 + 11 = 21, which is 'L'.
            Int32 CalculatedCheckDigit = character_value_sum % Code39.LengthOfAsciiCharTable; //Perform the modulo
            return Code39.CharacterSet[CalculatedCheckDigit]; //Return the character with the appropriate value which is our checksum.
        }

        /// <summary>
        /// Function returns the index of the character in the Code39 barcode
        /// </summary>
        /// <param name="dataDigit">character for which index is needed</param> 
        /// <returns>index of the character</returns>
        public static Int32 GetDataDigitIndex(Char dataDigit)
        {
            // Matching is case-insensitive, so 'a' and 'A' share index 10.
            Char charVal = Char.ToUpper(dataDigit);
            for (Int32 i = 0; i < CharacterSet.Length; i++)
            {
                if (Code39.CharacterSet[i].Equals(charVal))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Function gets the check digit based on the unison method
        /// </summary>
        /// <param name="refinedData">refined input data</param> 
        /// <returns>check digit calculated based on the unsion method</returns>
        public static Char GetUnisonCheckDigit(String refinedData)
        {
            try
            {
                if (String.IsNullOrEmpty(refinedData))
                {
                    return '\0';
                }

                Int64 evenSum = 0;
                String oddDigits = String.Empty;
                Int32 dataLength;
                dataLength = refinedData.Length;
                // Characters at even indexes are gathered into one number, and those at odd
                // indexes are summed digit by digit. For "1234", this gives oddDigits "13" and
                // evenSum 2 + 4 = 6.
                for (Int32 index = 0; index < dataLength; index += 2)
                {
                    oddDigits += refinedData[index].ToString();
                    if ((index + 1) < dataLength)
                    {
                        evenSum += Barcode.ParseLong(refinedData[index + 1].ToString());
                    }
                }

                // The gathered number is doubled before its digits are totalled. For "1234", 13 ×
                // 2 = 26.
                Int64 totalSum = Barcode.GetTotalSum((Barcode.ParseLong(oddDigits) * 2).ToString()) + evenSum;
                // The check digit brings the total up to a multiple of 10, with 10 mapped to 0.
                Int64 result = (10 - (totalSum % 10)) % 10;
                return result.ToString()[0];
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return '\0';
            }
        }

        /// <summary>
        /// Function gets the narrow wide stream for the final data of the barcode
        /// </summary>
        /// <param name="finalData">final data of the barcode</param> 
        /// <returns>narrow wide stream based on the final data</returns>
        public static String GetNwStream(String finalData)
        {
            Int32 totalInputChars = finalData.Length;
            String charNwStream = String.Empty;

            // Calculate the NW stream values for each of the characters
            for (Int32 charIndex = 0; charIndex < totalInputChars; charIndex++)
            {
                // finalData must hold only CharacterSet characters. Each one contributes exactly 9
                // elements.
                Int32 characterIndex = GetDataDigitIndex(finalData[charIndex]);
                charNwStream += Code39.NwPatterns[characterIndex];
            }

            return charNwStream;
        }

        /// <summary>
        /// Function converts the narrow wide stream to the zeroes and ones bar stream
        /// </summary>
        /// <param name="nwStream">narrow wide stream to use</param> 
        /// <param name="barRatio">bar ratio to use</param> 
        /// <param name="totalBarsInChar">maximum number of bars required by a character</param> 
        /// <returns>converted bar stream</returns>
        public static String GenerateBarStream(String nwStream, Double barRatio, Int32 totalBarsInChar)
        {
            Int32 totalInputChars = nwStream.Length;
            String barStream = String.Empty;
            // The stream is cut into 9-element groups, so its length must be a multiple of
            // totalBarsInChar for Substring to succeed.
            for (Int32 charIndex = 0; charIndex < totalInputChars; charIndex += totalBarsInChar)
            {
                string nwSubString = nwStream.Substring(charIndex, totalBarsInChar);
                barStream += Barcode.ExpandNwToBits(nwSubString, barRatio, "1");

                //generate the interchar digits stream
                if (charIndex + totalBarsInChar < totalInputChars)
                {
                    barStream += Barcode.GetInterCharacterBits(barRatio);
                }
            }

            return barStream;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Function returns the refined data based on the input data
        /// </summary>
        /// <param name="barcodeData">data which needs to be refined</param>
        /// <returns>final refined data</returns>
        private static String RefineData(String barcodeData)
        {
            String finalString = String.Empty;
            try
            {
                if (String.IsNullOrEmpty(barcodeData))
                {
                    return String.Empty;
                }

                Int32 totalCharacters;
                totalCharacters = barcodeData.Length;
                for (Int32 index = 0; index < totalCharacters; index++)
                {
                    Char charValue = Char.ToUpper(barcodeData[index]);
                    // Characters outside CharacterSet, and the '*' delimiter, are dropped rather than replaced.
                    if (charValue != '*' && GetDataDigitIndex(charValue) >= 0)
                    {
                        finalString += charValue.ToString();
                    }
                }

                return finalString;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return finalString;
            }
        }

        #endregion
    }
}
