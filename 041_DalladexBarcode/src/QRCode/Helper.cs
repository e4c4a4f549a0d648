using System.Drawing;
using QRCoder;

namespace Dalladex.Barcode.QRCode
{
    /// <summary>
    /// QR code pictures for the barcodes that e-mails carry; QRCoder draws them.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The QR code of the text as a bitmap; null for an empty text.
        /// </summary>
        public static Bitmap GetImageForAlphaNumericCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }

            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(code, QRCodeGenerator.ECCLevel.Q))
            using (var qrCode = new QRCoder.QRCode(data))
            {
                return qrCode.GetGraphic(5);
            }
        }
    }
}
