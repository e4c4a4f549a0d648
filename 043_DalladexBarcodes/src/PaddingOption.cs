namespace Dalladex.Barcodes
{
    /// <summary>
    /// Padding options for barcode data.
    /// </summary>
    public enum PaddingOption
    {
        /// <summary>
        /// Zeroes.
        /// </summary>
        Zeroes,

        /// <summary>
        /// Spaces.
        /// </summary>
        Spaces,

        /// <summary>
        /// Not padded, compact size.
        /// </summary>
        Compact,
    }
}
