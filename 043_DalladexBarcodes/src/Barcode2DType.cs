using System;

namespace Dalladex.Barcodes
{
    /// <summary>
    /// An enumeration to represent the formats supported for the Barcode2D barcode.
    /// </summary>
    [Serializable]
    public enum Barcode2DType
    {
        /// <summary>
        /// Represents the Pdf417 format.
        /// </summary>
        Barcode2DPdf417 = 0,
        /// <summary>
        /// Represents the data matrix ecc200 format.
        /// </summary>
        Barcode2DDataMatrixEcc200 = 1,
        /// <summary>
        /// Represents the Qr format.
        /// </summary>
        Barcode2DQr = 2,
    }
}
