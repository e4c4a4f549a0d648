namespace Dalladex.Barcodes
{
    /// <summary>
    /// Supplement extension encoding sets.
    /// </summary>
    public enum SupplementEncodingSet
    {
        /// <summary>
        /// Code set A.
        /// </summary>
        CodeSetA,

        /// <summary>
        /// Code set B.
        /// </summary>
        CodeSetB,

        /// <summary>
        /// Use the published generated check digit.
        /// </summary>
        CodeSetCheckDigit,
    }
}
