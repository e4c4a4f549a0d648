using System;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Code39 barcode symbology with full ASCII: each of the 128 ASCII characters is encoded as one
    /// Code39 character or as one of the shift characters $, %, / or + followed by a letter.
    /// </summary>
    internal class Code39FullAscii : Code39
    {
        #region Constants

        /// <summary>
        /// Code39 characters of the ASCII characters 0 to 127.
        /// </summary>
        private static readonly String[] FullAsciiCharacterSet = new[]
        {
            "%U", "$A", "$B", "$C", "$D", "$E", "$F", "$G", "$H", "$I", "$J", "$K", "$L", "$M", "$N", "$O",
            "$P", "$Q", "$R", "$S", "$T", "$U", "$V", "$W", "$X", "$Y", "$Z", "%A", "%B", "%C", "%D", "%E",
            " ", "/A", "/B", "/C", "/D", "/E", "/F", "/G", "/H", "/I", "/J", "/K", "/L", "-", ".", "/O",
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "/Z", "%F", "%G", "%H", "%I", "%J",
            "%V", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O",
            "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "%K", "%L", "%M", "%N", "%O",
            "%W", "+A", "+B", "+C", "+D", "+E", "+F", "+G", "+H", "+I", "+J", "+K", "+L", "+M", "+N", "+O",
            "+P", "+Q", "+R", "+S", "+T", "+U", "+V", "+W", "+X", "+Y", "+Z", "%P", "%Q", "%R", "%S", "%T"
        };

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the new instance of the Code39FullAscii class; its check digit is the modulo 43
        /// character, since the data is not numeric.
        /// </summary>
        public Code39FullAscii()
        {
            this.CheckDigitMethod = CheckDigitMethod.Mod43;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Function returns the check digit of the Code39 characters that encode the data.
        /// </summary>
        /// <param name="refinedData">refined data for the check digit</param>
        /// <returns>calculated check digit</returns>
        public override String GetCheckDigit(String refinedData)
        {
            return base.GetCheckDigit(GetCode39Data(refinedData));
        }

        /// <summary>
        /// Function returns refined raw data for the barcode: the ASCII characters of the data.
        /// </summary>
        /// <param name="barcodeData">barcodeData</param>
        /// <returns>refinedData</returns>
        public override String GetRefinedData(String barcodeData)
        {
            if (String.IsNullOrEmpty(barcodeData))
            {
                return String.Empty;
            }

            String refinedData = String.Empty;
            foreach (Char character in barcodeData)
            {
                if (character < FullAsciiCharacterSet.Length)
                {
                    refinedData += character;
                }
            }

            return refinedData;
        }

        /// <summary>
        /// Function returns the Code39 characters of the data, with the check character if included,
        /// between the '*' delimiters.
        /// </summary>
        /// <param name="refinedData">refined barcode data</param>
        /// <returns>final data</returns>
        public override String GetFinalData(String refinedData)
        {
            String finalData = GetCode39Data(refinedData);
            if (this.IncludeCheckDigit)
            {
                finalData += base.GetCheckDigit(finalData);
            }

            return "*" + finalData + "*";
        }

        /// <summary>
        /// Function returns the Code39 characters that encode the ASCII data; characters outside ASCII
        /// are left out.
        /// </summary>
        /// <param name="refinedData">refined data</param>
        /// <returns>Code39 characters</returns>
        public static String GetCode39Data(String refinedData)
        {
            String code39Data = String.Empty;
            try
            {
                if (String.IsNullOrEmpty(refinedData))
                {
                    return String.Empty;
                }

                foreach (Char character in refinedData)
                {
                    if (character < FullAsciiCharacterSet.Length)
                    {
                        code39Data += FullAsciiCharacterSet[character];
                    }
                }

                return code39Data;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return code39Data;
            }
        }

        #endregion
    }
}
