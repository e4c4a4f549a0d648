namespace Dalladex.Barcodes
{
    /// <summary>
    /// PaddingPosition Enum that holds the Settings of the PaddingPosition Drop Down Box
    /// </summary>
    public enum PaddingPosition
    {
        /// <summary>
        /// No-paddings
        /// </summary>
        None = -1,
        /// <summary>
        /// Add paddings at the end of the string
        /// </summary>
        End = 0,
        /// <summary>
        /// Add paddings at the start of the string
        /// </summary>
        Start = 1
    }
}
