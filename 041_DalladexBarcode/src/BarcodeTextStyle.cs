namespace Dalladex.Barcode
{
    /// <summary>
    /// Enum to be used to specify the text style for the barcode text
    /// </summary>
    public enum BarcodeTextStyle
    {
        /// <summary>
        /// Specifies the barcode text to be displayed in standard text style
        /// </summary>        
        Standard = 0,

        /// <summary>
        /// Specifies the barcode text to be displayed in the large font size
        /// </summary>
        Extended = 1
    }
}
