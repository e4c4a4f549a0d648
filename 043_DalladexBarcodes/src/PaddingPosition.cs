namespace Dalladex.Barcodes
{
    /// <summary>
    /// Padding positions for barcode data.
    /// </summary>
    public enum PaddingPosition
    {
        /// <summary>
        /// Padding to the front of the string.
        /// </summary>
        Front,

        /// <summary>
        /// Padding to the end of the string.
        /// </summary>
        End,
    }
}
