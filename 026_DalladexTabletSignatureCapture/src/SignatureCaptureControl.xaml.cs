/*
 * Wraps an ink canvas named SignatureCanvas that collects pen strokes. Callers can check whether
 * any stroke exists, clear all strokes, or save the canvas as it currently appears to a BMP file
 * at 96 DPI. Errors during saving go to HandleException and are not rethrown.
 */
using System;
using System.Windows.Media;
using System.Windows.Ink;
using SyneRa.Exceptions;


namespace Dalladex.TabletSignatureCapture
{
    /// <summary>
    /// Interaction logic for SignatureCaptureControl.xaml
    /// </summary>
    public partial class SignatureCaptureControl
    {
        public SignatureCaptureControl()
        {
            InitializeComponent();
        }

        public bool IsSignaturePresent()
        {
            return SignatureCanvas.Strokes.Count > 0;
        }

        public void SaveSignature(string fileName)
        {
            // A null or empty file name returns at once, and no file is written.
            if (String.IsNullOrEmpty(fileName))
            {
                return;
            }

            try
            {
                // The bitmap size is the canvas's rendered size truncated to whole pixels; for
                // example, a width of 353.7 gives 353 pixels.
                var rtb = new System.Windows.Media.Imaging.RenderTargetBitmap((int) SignatureCanvas.ActualWidth, (int) SignatureCanvas.ActualHeight, 96d, 96d, PixelFormats.Default);
                rtb.Render(SignatureCanvas);
                var encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rtb));
                // FileMode.Create replaces any existing file with the same name.
                var stm = System.IO.File.Open(fileName, System.IO.FileMode.Create);
                encoder.Save(stm); 
                stm.Close();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public void ClearSignature()
        {
            SignatureCanvas.Strokes.Clear();
        }
    }
}
