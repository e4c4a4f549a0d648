#region Using Directives

using System;
using System.Drawing;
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

            box.Rtf = rtfText;
            
            // A null or empty signature name skips the image, and only the text is saved.
            if (!string.IsNullOrEmpty(signatureFileName)) {
                try
                {
                    // Any failure in loading or pasting the image is swallowed, so the file is
                    // still written without the signature.
                    Image image1 = Image.FromFile(signatureFileName);

                    box.AppendText(Environment.NewLine);

                    // Move the selection start to the end.
                    box.SelectionStart = box.Rtf.Length;

                    // Copy the bitmap and paste it into the RichTextBox.
                    IDataObject iData = Clipboard.GetDataObject();
                    // The clipboard is the only route used here to paste an image into the box, so
                    // the user's data is saved first and restored after.
                    Clipboard.Clear();
                    Clipboard.SetImage(image1);
                    box.Paste();

                    // Put any original data back in the Clipboard.
                    Clipboard.Clear();
                    if (iData != null)
                    {
                        Clipboard.SetDataObject(iData);
                    }
                } catch (Exception) {
                    
                }
            }

            // Save errors are not caught and reach the COM caller as an exception.
            box.SaveFile(outputFileName);

            return true;
        }
    }

}
