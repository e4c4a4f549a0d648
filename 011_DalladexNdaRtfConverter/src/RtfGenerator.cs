#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

#endregion

namespace Dalladex.NdaRtfConverter
{
    internal static class RtfGenerator
    {
        /// <summary>
        /// This method generates an RTF file from the passed RTF text and, if a signature file is given,
        /// appends the signature image at the end of the text.
        /// </summary>
        /// <param name="rtfText">Contract text in RTF format</param>
        /// <param name="signatureFileName">Image file of the signature (optional)</param>
        /// <param name="outputFileName">Final RTF file name incl. path</param>
        /// <returns>Always true</returns>

        public static bool GenerateRtfFile(string rtfText, string signatureFileName, string outputFileName) {
            RichTextBox box = new RichTextBox();
            string picture = string.Empty;

            box.Rtf = rtfText;
            
            // A null or empty signature name skips the image, and only the text is saved.
            if (!string.IsNullOrEmpty(signatureFileName)) {
                try
                {
                    // Any failure in loading or writing the image is swallowed, so the file is
                    // still written without the signature.
                    Image signatureImage = Image.FromFile(signatureFileName);

                    box.AppendText(Environment.NewLine);

                    // The image goes in as an RTF picture (PNG, its size in pixels) written here, as
                    // the box pastes none under Mono.
                    MemoryStream png = new MemoryStream();
                    signatureImage.Save(png, ImageFormat.Png);
                    picture = string.Format(@"{{\pict\pngblip\picw{0}\pich{1} {2}}}", signatureImage.Width, signatureImage.Height, BitConverter.ToString(png.ToArray()).Replace("-", ""));
                } catch (Exception) {
                    
                }
            }

            // Save errors are not caught and reach the COM caller as an exception. The picture
            // goes after the text, inside the document's closing brace.
            string rtf = box.Rtf;
            File.WriteAllText(outputFileName, rtf.Insert(rtf.LastIndexOf('}'), picture));

            return true;
        }
    }

}
