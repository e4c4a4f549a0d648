namespace Dalladex.Barcodes
{
    /// <summary>
    /// Direct EAN-13 barcode extensions, for serial numbers or issues. Both
    /// options can use encoding sets A or B.
    /// </summary>
    public enum Ean13Extension
    {
        /// <summary>
        /// No EAN-13 extension.
        /// </summary>
        Ean13ExtNone,

        /// <summary>
        /// Two-digit EAN-13 extension.
        /// </summary>
        Ean13Ext2Digit,

        /// <summary>
        /// Five-digit EAN-13 extension.
        /// </summary>
        Ean13Ext5Digit,

        /// <summary>
        /// Other.
        /// </summary>
        Ean13ExtOther,
    }
}
