namespace Dalladex.Barcodes
{
    /// <summary>
    /// EAN-13 encoding sets.
    /// </summary>
    public enum Ean13EncodingSet
    {
        /// <summary>
        /// EAN 13 encoding set A.
        /// </summary>
        CodeSetA,

        /// <summary>
        /// EAN 13 encoding set B.
        /// </summary>
        CodeSetB,

        /// <summary>
        /// EAN 13 encoding set C.
        /// </summary>
        CodeSetC,

        /// <summary>
        /// Automatically determine the check digit.
        /// </summary>
        CodeSetCheckDigit
    }
}
