using System;

namespace Dalladex.Barcode.Symbologies1D
{
    /// <summary>
    /// Represents a Code93 barcode with full ASCII: each of the 128 ASCII characters is encoded as
    /// one Code93 character or as one of the shift characters ($), (%), (/) or (+) followed by a
    /// letter, in the same way as <see cref="Code39FullAscii"/>.
    /// </summary>
    internal class Code93FullAscii : Code93
    {
        #region "CORE FUNCTIONS" - Core functions
        /// <summary>
        /// Returns the two check characters of the Code93 characters that encode the data.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Check digit.</returns>
        public override string GetCheckDigit(string refinedData)
        {
            return GenerateCheckDigit(GetCode93Data(refinedData));
        }

        /// <summary>
        /// Returns the ASCII characters of the data.
        /// </summary>
        /// <param name="barcodeData">Data in data entry control.</param>
        /// <returns>Refined data.</returns>
        public override string GetRefinedData(string barcodeData)
        {
            if (string.IsNullOrEmpty(barcodeData))
            {
                return string.Empty;
            }
            // The Code39 full ASCII conversion leaves out the characters it has no code for.
            string refinedData = string.Empty;
            foreach (char character in barcodeData)
            {
                if (!string.IsNullOrEmpty(Code39FullAscii.GetCode39Data(character.ToString())))
                {
                    refinedData += character;
                }
            }
            return refinedData;
        }

        /// <summary>
        /// Returns the Code93 characters of the data followed by the two check characters.
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Final data.</returns>
        public override string GetFinalData(string refinedData)
        {
            string code93Data = GetCode93Data(refinedData);
            return code93Data + GenerateCheckDigit(code93Data);
        }
        #endregion

        #region REFINING DATA AND FINAL DATA
        /// <summary>
        /// Returns the Code93 characters of the ASCII data: the Code39 full ASCII characters, with the
        /// shift characters $, %, / and + of a pair written as ($), (%), (/) and (+).
        /// </summary>
        /// <param name="refinedData">The refined data.</param>
        /// <returns>Code93 characters.</returns>
        public static string GetCode93Data(string refinedData)
        {
            string code93Data = string.Empty;
            if (string.IsNullOrEmpty(refinedData))
            {
                return code93Data;
            }
            foreach (char character in refinedData)
            {
                string code39Data = Code39FullAscii.GetCode39Data(character.ToString());
                code93Data += (code39Data.Length == 2) ? "(" + code39Data[0] + ")" + code39Data[1] : code39Data;
            }
            return code93Data;
        }
        #endregion
    }
}
