namespace Dalladex.Barcodes
{
    /// <summary>
    /// Defines the Barcode Available in the 1-ds
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// Australia Post
        /// </summary>
        BarcodeAutraliaPost = 1,

        /// <summary>
        /// Codabar
        /// </summary>
        BarcodeCodabar,

        /// <summary>
        /// Code39
        /// </summary>
        BarcodeCode39,

        /// <summary>
        /// Code39FullAscii
        /// </summary>
        BarcodeCode39FullAscii,

        /// <summary>
        /// Code93
        /// </summary>
        BarcodeCode93,

        /// <summary>
        /// Code93FullAscii
        /// </summary>
        BarcodeCode93FullAscii,

        /// <summary>
        /// Code128
        /// </summary>
        BarcodeCode128,

        /// <summary>
        /// EAN-13
        /// </summary>
        BarcodeEan13,

        /// <summary>
        /// EAN-8
        /// </summary>
        BarcodeEan8,

        /// <summary>
        /// Interleaved 2 of 5
        /// </summary>
        BarcodeInterleaved2Of5,

        /// <summary>
        /// ISBN
        /// </summary>
        BarcodeIsbn,

        /// <summary>
        /// ISSN
        /// </summary>
        BarcodeIssn,

        /// <summary>
        /// MSI
        /// </summary>
        BarcodeMsi,

        /// <summary>
        /// POSTNET
        /// </summary>
        BarcodePostNet,

        /// <summary>
        /// RMC
        /// </summary>
        BarcodeRoyalMail,

        /// <summary>
        /// Standard 2 of 5
        /// </summary>
        BarcodeStandard2Of5,

        /// <summary>
        /// Supplement 2 of 5
        /// </summary>
        BarcodeSupplement2,

        /// <summary>
        /// Supplement 5 of 5
        /// </summary>
        BarcodeSupplement5,

        /// <summary>
        /// UCC128
        /// </summary>
        BarcodeUcc128,

        /// <summary>
        /// UPC-A
        /// </summary>
        BarcodeUpcA,

        /// <summary>
        /// UPC-E
        /// </summary>
        BarcodeUpcE
    }

}
