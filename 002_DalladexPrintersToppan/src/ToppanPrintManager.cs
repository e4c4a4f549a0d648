using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;

using SyneRa.Exceptions;
using Dalladex.Encoder.Devices;

namespace Dalladex.Printers.Toppan
{
    /// <summary>
    ///   Implements a simple print manager for Toppan printers.
    /// </summary>
    public class ToppanPrintManager
    {
        /// <summary>
        /// Set at the start of each print and read by OnPrintPage. Both fields hold the state of
        /// one job, so an instance runs one print at a time.
        /// </summary>
        private ToppanPrintVariables _printVariables;
        /// <summary>
        /// False while the first PrintPage event, the front side, is expected; true from then on.
        /// </summary>
        private bool _frontPrinted;

        #region Operations -------------------------------------------------------------------------

        /// <summary>
        ///   Provides P/Invoke access to the Kernel32 global lock function.
        /// </summary>
        /// <param name="handle">Handle to the global memory block to be locked.</param>
        /// <returns>A <see cref="System.IntPtr"/> resulting from the procedure.</returns>
        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern System.IntPtr GlobalLock(System.Runtime.InteropServices.HandleRef handle);

        /// <summary>
        ///   Provides P/Invoke access to the Kernel32 global unlock function.
        /// </summary>
        /// <param name="handle">Handle to the global memory block to be unlocked.</param>
        /// <returns>True unlocking was successfully performed, false otherwise.</returns>
        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GlobalUnlock(System.Runtime.InteropServices.HandleRef handle);

        /// <summary>
        ///   Sets the UV image on the specified device mode structure.
        /// </summary>
        /// <param name="devmode">
        ///   A pointer to a device mode structure (DevMode) to be changed.
        /// </param>
        /// <param name="side">[in] The print side, 1 for front, 2 for back</param>
        /// <param name="fileName">[in] The file name to the UV image</param>
        /// <param name="x">[in] The left top position X</param>
        /// <param name="y">[in] The left top position Y</param>
        /// <param name="isMonochrome">
        ///   Set True to convert to monochrome, False to convert to full color.
        /// </param>
        /// <returns>The result of the operation.</returns>
        [DllImport("CP500Extensions.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr SetUV(IntPtr devmode, int side, [MarshalAs(UnmanagedType.LPWStr), In] string fileName, short x, short y, [MarshalAs(UnmanagedType.Bool)] bool isMonochrome);

        /// <summary>
        ///   Provides P/Invoke access to the Gdi32 ext escape function.
        /// </summary>
        /// <param name="hdc">A device context manager</param>
        /// <param name="nEscape">Escape code (number)</param>
        /// <param name="cbInput">Number of bytes in 'lpszInData'</param>
        /// <param name="lpszInData">An array of input parameter bytes</param>
        /// <param name="cbOutput">Number of bytes in 'lpszOutData'</param>
        /// <param name="lpszOutData">An array of output parameter bytes</param>
        /// <returns>The result of the escape transmission.</returns>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int ExtEscape(IntPtr hdc, [MarshalAs(UnmanagedType.I4)] int nEscape, [MarshalAs(UnmanagedType.I4)] int cbInput, IntPtr lpszInData, [MarshalAs(UnmanagedType.I4)] int cbOutput, IntPtr lpszOutData);

        /// <summary>
        ///   Prints a double sided ID card with the two sides UV impregnated.
        /// </summary>
        /// <param name="printerName">The printer name</param>
        /// <param name="printVariables">The description of printing image variables</param>
        /// <returns>True if print was successfully performed, false otherwise.</returns>
        public bool PrintCardsWithUv(string printerName, ToppanPrintVariables printVariables)
        {
            // Any exception, including one from the native calls, is passed to HandleException and
            // reported as false.
            try
            {
                PrintDocument    document = new PrintDocument();

                // StandardPrintController sends pages to the printer without the progress dialog
                // that the default controller shows.
                document.PrintController = new StandardPrintController();
                // Duplex is set so that the second page prints on the reverse side of the same
                // card.
                document.PrinterSettings = new PrinterSettings { PrinterName = printerName, Duplex = Duplex.Horizontal };
                document.PrintPage += OnPrintPage;

                _frontPrinted = false;
                // Null variables become an empty set: no UV images, no colour images, and null
                // track data for the stripe.
                _printVariables = printVariables ?? new ToppanPrintVariables();

                // GetHdevmode returns a global memory handle holding a copy of the DEVMODE.
                // Changes to it take effect only after SetHdevmode below. Mono's printing (CUPS) has
                // no DEVMODE and throws NotImplementedException: there SetUV gets none.
                bool hasDevMode = Type.GetType("Mono.Runtime") == null;
                var hDevMode = hasDevMode ? document.PrinterSettings.GetHdevmode() : IntPtr.Zero;

                // Both UV images go into the same DEVMODE before it is applied and before Print.
                // The front is side 1 and the back is side 2.
                SetUvImage(hDevMode, _printVariables.FrontUvFileName, false);
                SetUvImage(hDevMode, _printVariables.BackUvFileName, true);

                if (hasDevMode)
                    document.PrinterSettings.SetHdevmode(hDevMode);
                // Print raises PrintPage for each page before returning, so the fields above must
                // already be set.
                document.Print();

                return true;
            }
            catch (Exception ex)
            { ex.HandleException();  return false; }
        }

        /// <summary>
        ///   Prints the specified page
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">The <see cref="System.Drawing.Printing.PrintPageEventArgs"/> instance containing the event data.</param>
        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // The first event is the front side, and only the front carries the stripe encoding.
            if (!_frontPrinted)
            {
                string magCommand = string.Empty;

                // Print front magStripe
                using (GraphicsHandle handle = GraphicsHandle.Open(e.Graphics))
                {
                    // The device context is taken and released around the stripe command.
                    // PrintColorPanel then draws through e.Graphics, which cannot be used while
                    // its HDC is held.
                    ToppanPrinter.EncodeMagStripe(handle.Handle, _printVariables.Track1Data, _printVariables.Track2Data, _printVariables.Track3Data, ref magCommand);
                }

                if (!string.IsNullOrEmpty(_printVariables.FrontColorFileName))
                {
                    PrintColorPanel(e.Graphics, _printVariables.FrontColorFileName);
                }

                // A back page is requested only when a back colour file is named; a back UV image
                // alone does not add one.
                e.HasMorePages = !string.IsNullOrEmpty(_printVariables.BackColorFileName);
                _frontPrinted = true;
            }
            else
            {
                // With no back colour file this branch leaves HasMorePages at its default of
                // false.
                if (!string.IsNullOrEmpty(_printVariables.BackColorFileName))
                {
                    PrintColorPanel(e.Graphics, _printVariables.BackColorFileName);
                    e.HasMorePages = false;
                }
            }
        }

        /// <summary>
        ///   Stores the UV image on the specified device mode with the specified image name to be displayed.
        /// </summary>
        /// <param name="hDevMode">The device mode to store the UV image</param>
        /// <param name="uvFileName">Name of the UV image file</param>
        /// <param name="isBack">Set true if this is the back UV image file, false if front</param>
        private void SetUvImage(IntPtr hDevMode, string uvFileName, bool isBack)
        {
            // File.Exists returns false for null, empty or missing names, so that side gets no UV
            // image and no error.
            if (!File.Exists(uvFileName))
                return;

            var handle = new HandleRef(null, hDevMode);
            // GlobalLock turns the handle into a pointer to the DEVMODE, which SetUV edits in
            // place. The image is placed at 0,0 in full colour.
            SetUV(GlobalLock(handle), isBack ? 2 : 1, uvFileName, 0, 0, false);
            // The unlock pairs the lock above before the DEVMODE is handed back by SetHdevmode.
            GlobalUnlock(handle);
        }

        /// <summary>
        ///   Prints specified color graphics file.
        /// </summary>
        /// <param name="g">The graphics</param>
        /// <param name="colorFileName">Name of the color graphics file.</param>
        private void PrintColorPanel(Graphics g, string colorFileName)
        {
            // Image.FromFile keeps the file open until the image is disposed; the using releases
            // it once drawing ends.
            using (Image img = Image.FromFile(colorFileName))
            {
                // Save and Restore wrap the unit change so the page's graphics state is the same
                // afterwards.
                var st = g.Save();

                // In pixel units the image is drawn at its own pixel size from the top-left
                // corner. For example, a 1000 by 600 image covers 1000 by 600 device pixels.
                g.PageUnit = GraphicsUnit.Pixel;
                g.TranslateTransform(0, 0);
                g.DrawImage(img, 0, 0, img.Width, img.Height);

                g.Restore(st);
            }
        }

        #endregion ------------------------------------------------------------------- Operations
    }
}
