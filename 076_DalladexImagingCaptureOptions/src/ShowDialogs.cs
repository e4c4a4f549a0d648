using System.Windows.Forms;
using Dalladex.Imaging.CaptureOptions.Views;

namespace Dalladex.Imaging.CaptureOptions
{
    public static class ShowDialogs
    {
        /// <summary>
        /// Shows the Image Capture Options dialog box for selected type of image.
        /// </summary>
        /// <param name="captureOptions">The options previously set for the image capture.</param>
        /// <param name="imageType">The type of image for which the capture options used.</param>
        /// <param name="binaryDbFields">The list of available binary fields in the database table, comma separated.</param>
        /// <param name="asciiDbFields">The list of available ascii fields in the database table, comma separated.</param>
        /// <returns>Settings selected by the user.</returns>
        public static bool ShowImageCaptureOptionsForm(ref ImageCaptureOptions captureOptions, CaptureImageType imageType, string binaryDbFields, string asciiDbFields)
        {
            var frm = new ImageCaptureOptionsForm(imageType, binaryDbFields, asciiDbFields);
            // Fills the dialog from the current options so it opens showing the existing settings.
            frm.WriteValuesToUi(captureOptions);

            // captureOptions is replaced only on OK. On cancel or close, the caller's reference is
            // left unchanged and false is returned.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                captureOptions = frm.ReadValuesFromUi();
                return true;
            }
            return false;
        }
    }
}
