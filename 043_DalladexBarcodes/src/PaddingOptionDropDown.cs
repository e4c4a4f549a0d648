namespace Dalladex.Barcodes
{
    /// <summary>
    /// PaddingOption Enum that holds Settings of the PaddingOption Drop Down Box
    /// </summary>
    public enum PaddingOption
    {
        /// <summary>
        /// Zero
        /// </summary>
        Zeroes = 0,
        /// <summary>
        /// Spaces
        /// </summary>
        Spaces = 1,
        /// <summary>
        /// Compact
        /// </summary>
        Compact = 2
    }
}
