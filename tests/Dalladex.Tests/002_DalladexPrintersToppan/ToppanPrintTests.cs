/*
 * Tests card printing through VbToppanUtilities to a PDF print queue and checks two outputs: the
 * page count of the PDF that appears in the user's PDF folder, and the lines the device log
 * receives for UV images and magnetic stripe data. Each test writes solid-colour PNG images into
 * its own temporary folder, removed on Dispose, and deletes the device log first, so only lines
 * from that test are read. Because the PDF arrives some time after printing, a listing of the
 * folder taken before the print is compared with later listings to find the new file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Dalladex.Printers.Toppan;
using Xunit;

namespace Dalladex.Tests.Printers
{
    public class ToppanPrintTests : IDisposable
    {
        // The CUPS queue that .ci/run makes with cups-pdf, which writes each job to ~/PDF.
        private const string Printer = "PDF";
        // The CP500 stand-in (stubs/CP500Extensions) records each UV image and driver escape here.
        private const string DeviceLog = "/tmp/dalladex-cp500.log";
        /// <summary>
        /// The folder PDF under the user's home directory, where the queue's jobs are looked for.
        /// </summary>
        private static readonly string PdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets its own
        /// folder for the images it creates.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public ToppanPrintTests()
        {
            // File.Delete does nothing when the file is missing, so the first run needs no log to
            // exist.
            File.Delete(DeviceLog);
        }

        public void Dispose()
        {
            // Recursive delete removes the generated PNG files together with the folder.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void PrintCardPrintsBothSidesWithTheirUvImagesAndEncodesTheStripe()
        {
            var card = new VbToppanUtilities
            {
                FrontColorFileName = Image("front.png", Color.Red),
                FrontUvFileName = Image("front-uv.png", Color.White),
                BackColorFileName = Image("back.png", Color.Blue),
                BackUvFileName = Image("back-uv.png", Color.Black),
                Track1Data = "B4111111111111111^DOE/JANE^2912",
                Track2Data = "4111111111111111=2912",
                Track3Data = "0042"
            };
            // Snapshot taken before printing; any file not in it afterwards is taken as this job's
            // output.
            string[] before = PdfFiles();

            Assert.True(card.PrintCard(Printer));

            // Two pages, one for each side, because both colour images are set.
            Assert.Equal(2, Pages(WaitForNewPdf(before)));
            string[] log = File.ReadAllLines(DeviceLog);
            // Only the start and end of each line are matched, so whatever the log writes between
            // the side and the file name is not checked; side=1 is the front UV image and side=2
            // the back.
            Assert.Contains(log, line => line.StartsWith("SetUV side=1 ") && line.EndsWith(" file=" + card.FrontUvFileName));
            Assert.Contains(log, line => line.StartsWith("SetUV side=2 ") && line.EndsWith(" file=" + card.BackUvFileName));
            // The three tracks reach the device as one line: track 1 opened by %, tracks 2 and 3
            // by ;, each closed by ?.
            Assert.Contains("PASSTHROUGH %B4111111111111111^DOE/JANE^2912?;4111111111111111=2912?;0042?", log);
        }

        [Fact]
        public void ABackUvImageAloneAddsNoPageNoTracksSendNothingAndAnUnknownPrinterFails()
        {
            // Only a front colour image and a back UV image are set: no back colour image and no
            // track data.
            var card = new VbToppanUtilities { FrontColorFileName = Image("front.png", Color.Red), BackUvFileName = Image("back-uv.png", Color.Black) };
            string[] before = PdfFiles();

            Assert.True(card.PrintCard(Printer));

            // One page: the back UV image alone does not add a back page.
            Assert.Equal(1, Pages(WaitForNewPdf(before)));
            string[] log = File.ReadAllLines(DeviceLog);
            // Keeping the first two words of each line leaves exactly one entry, so there is no
            // front UV line and no PASSTHROUGH line when all tracks are empty.
            Assert.Equal(new[] { "SetUV side=2" }, log.Select(line => string.Join(" ", line.Split(' ').Take(2))));

            // An unknown printer name makes PrintCard return false instead of throwing.
            Assert.False(card.PrintCard("No Such Printer"));
        }

        private string Image(string name, Color color)
        {
            string path = Path.Combine(_folder, name);
            // Every image is 101 by 64 pixels, filled with one colour.
            using (var bitmap = new Bitmap(101, 64))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static string[] PdfFiles()
        {
            // Each entry is path|last-write ticks, so a file rewritten under an old name also
            // counts as new; a missing folder gives an empty list.
            return Directory.Exists(PdfFolder)
                ? Directory.GetFiles(PdfFolder, "*.pdf").Select(f => f + "|" + File.GetLastWriteTimeUtc(f).Ticks).ToArray()
                : new string[0];
        }

        // cups-pdf writes the job a few seconds after it is sent: the first new file whose size has settled.
        private static string WaitForNewPdf(string[] before)
        {
            // -1 stands for no file seen yet, so the first poll that finds a file can never match
            // it.
            long lastLength = -1;
            // 240 polls of 250 ms each wait up to about 60 seconds.
            for (int i = 0; i < 240; i++)
            {
                Thread.Sleep(250);
                string found = PdfFiles().Except(before).Select(f => f.Split('|')[0]).FirstOrDefault();
                // The first new entry is taken and its ticks suffix cut off to get the path.
                long length = found == null ? -1 : new FileInfo(found).Length;
                // The same positive length on two polls in a row means the write has settled: for
                // lengths 0, 4096, 4096 the file is returned on the third poll.
                if (length > 0 && length == lastLength)
                    return found;
                lastLength = length;
            }
            // No settled new file within the whole wait fails the test with the folder in the
            // message.
            throw new TimeoutException("No PDF in " + PdfFolder);
        }

        private static int Pages(string pdf)
        {
            // ISO-8859-1 maps each byte to one character, so the binary parts of the PDF cannot
            // break the text; \b after Page excludes /Pages, so only page objects are counted.
            return Regex.Matches(File.ReadAllText(pdf, Encoding.GetEncoding("ISO-8859-1")), @"/Type\s*/Page\b").Count;
        }
    }
}
