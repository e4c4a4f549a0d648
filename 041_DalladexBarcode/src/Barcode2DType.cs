namespace Dalladex.Barcode
{
    /// <summary>
    /// Enum to be used to specify the two dimensional barcode type
    /// </summary>
    public enum Barcode2DType
    {
        /// <summary>
        /// Specifies the barcode to be 2 Dimensional barcode of type PDF417
        /// </summary>
        Barcode2DPdf417 = 0,
        
        /// <summary>
        /// Specifies the barcode to be 2 Dimensional barcode of type Data matrix ecc
        /// </summary>
        Barcode2DDataMatrixEcc200 = 1,

        /// <summary>
        /// Specifies the barcode to be 2 Dimensional barcode of type Qr
        /// </summary>
        Barcode2DQr = 2
    }
}
