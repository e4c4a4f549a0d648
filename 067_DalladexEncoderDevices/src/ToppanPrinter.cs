using System;
using System.Runtime.InteropServices;
using System.Text;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.Devices
{
    /// <summary>
    /// Encodes the magnetic stripe of the card being printed on a Toppan printer: the track data goes to the
    /// printer driver as a PASSTHROUGH escape on the page's device context, so it travels with the print job.
    /// </summary>
    public static class ToppanPrinter
    {
        private const Int32 Passthrough = 19;

        [DllImport("gdi32.dll")]
        private static extern Int32 ExtEscape(IntPtr hdc, Int32 nEscape, Int32 cbInput, Byte[] lpszInData, Int32 cbOutput, IntPtr lpszOutData);

        /// <summary>
        /// The command holds the three tracks in order, each between its ISO 7811 sentinels ("%...?" for track 1,
        /// ";...?" for tracks 2 and 3). With no track data nothing is sent and the command stays empty.
        /// </summary>
        public static Boolean EncodeMagStripe(IntPtr hdc, String track1Data, String track2Data, String track3Data, ref String command)
        {
            try
            {
                command = String.Empty;
                if (String.IsNullOrEmpty(track1Data) && String.IsNullOrEmpty(track2Data) && String.IsNullOrEmpty(track3Data))
                    return true;

                command = "%" + track1Data + "?;" + track2Data + "?;" + track3Data + "?";

                // PASSTHROUGH input: the byte count as a WORD, then the bytes.
                Byte[] data = Encoding.ASCII.GetBytes(command);
                Byte[] input = new Byte[data.Length + 2];
                BitConverter.GetBytes((UInt16)data.Length).CopyTo(input, 0);
                data.CopyTo(input, 2);

                Int32 result = ExtEscape(hdc, Passthrough, input.Length, input, 0, IntPtr.Zero);
                if (result <= 0)
                {
                    throw new PrinterApiException("An error occured while trying to encode the magnetic stripe.".Translate(), "Toppan", command, result);
                }
                return true;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return false;
            }
        }
    }
}
