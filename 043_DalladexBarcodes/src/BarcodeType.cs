namespace Dalladex.Barcodes
{
    /// <summary>
    /// Types of barcode.
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// U.P.C. A.
        /// </summary>
        BarcodeUpcA,

        /// <summary>
        /// P.O.S.T.N.E.T.
        /// </summary>
        BarcodePostNet,

        /// <summary>
        /// European Article Number, 13 digits.
        /// </summary>
        BarcodeEan13,

        /// <summary>
        /// International standard book number.
        /// </summary>
        BarcodeIsbn,

        /// <summary>
        /// International Standard Serial Number.
        /// </summary>
        BarcodeIssn,

        /// <summary>
        /// Uses seven different element widths to encode characters.
        /// </summary>
        BarcodeCode39,

        /// <summary>
        /// Five-bar supplement.
        /// </summary>
        BarcodeSupplement5,

        /// <summary>
        /// Two-bar supplement.
        /// </summary>
        BarcodeSupplement2,

        /// <summary>
        /// Each character consists of three bars and three spaces.
        /// </summary>
        BarcodeCode128,

        /// <summary>
        /// All bars are of the same width. 
        /// </summary>
        BarcodeStandard2Of5,

        /// <summary>
        /// All bars are of the same width.
        /// </summary>
        BarcodeInterleaved2Of5,

        /// <summary>
        /// Four different element widths to represent characters, typically
        /// used for encoding numerals like parcel tracking numbers.
        /// </summary>
        BarcodeCodabar,

        /// <summary>
        /// U.C.C./E.A.N.-128.
        /// </summary>
        BarcodeUcc128,

        /// <summary>
        /// U.P.C. E.
        /// </summary>
        BarcodeUpcE,

        /// <summary>
        /// Uses seven different element widths to encode characters.
        /// </summary>
        BarcodeCode39FullAscii,

        /// <summary>
        /// Like Code 3 of 9 barcodes, but with lower space requirements. 
        /// </summary>
        BarcodeCode93,

        /// <summary>
        /// Modified U.P.C. barcode.
        /// </summary>
        BarcodeMsi,

        /// <summary>
        /// European Article Number, 8 digits.
        /// </summary>
        BarcodeEan8,

        /// <summary>
        /// Like Code 3 of 9 barcodes, but with lower space requirements. 
        /// </summary>
        BarcodeCode93FullAscii,

        /// <summary>
        /// Australia Post POSTAL/Shippingbar/Security.
        /// </summary>
        BarcodeAutraliaPost,

        /// <summary>
        /// Royal Mail 4/State code.
        /// </summary>
        BarcodeRoyalMail,

        /// <summary>
        /// The number of barcode types.
        /// </summary>
        BarcodeCount
    }
}
