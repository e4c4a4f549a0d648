namespace Dalladex.Barcodes
{
    /// <summary>
    /// Code 128 code sets.
    /// </summary>
    public enum Code128CodeSet
    {
        /// <summary>
        /// Automatically detect the optimal code sets for given barcode
        /// characters.
        /// </summary>
        Auto,

        /// <summary>
        /// Code 128 code set A.
        /// </summary>
        A,

        /// <summary>
        /// Code 128 code set B.
        /// </summary>
        B,

        /// <summary>
        /// Code 128 code set C.
        /// </summary>
        C,
    }
}
