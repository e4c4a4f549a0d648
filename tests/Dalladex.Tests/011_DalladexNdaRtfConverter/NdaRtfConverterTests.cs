/*
 * Runs the RTF converter against files in a temporary folder, which each test creates in its
 * constructor and removes with its contents in Dispose. One test checks the written RTF text and
 * decodes the embedded picture. The other covers a missing signature image and an output folder
 * that does not exist.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dalladex.NdaRtfConverter;
using Xunit;

namespace Dalladex.Tests.NdaRtfConverter
{
    /// <summary>
    /// The signed contract as the converter writes it: the contract text, then the signature as an RTF picture.
    /// </summary>
    public class NdaRtfConverterTests : IDisposable
    {
        /// <summary>
        /// A minimal RTF document whose sentence the test looks for before the picture.
        /// </summary>
        private const string Contract = @"{\rtf1\ansi I will keep it secret.\par}";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "nda_" + Guid.NewGuid().ToString("N"));
        private readonly INdaRtfConverter _converter = new Dalladex.NdaRtfConverter.NdaRtfConverter();

        public NdaRtfConverterTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void WriteNdaToRtfSavesTheSignedContractAsRtf()
        {
            string signature = Path.Combine(_folder, "signature.png");
            // 40 by 20 pixels with one black pixel, matching picw40 and pich20 in the expected
            // picture.
            using (var bitmap = new Bitmap(40, 20))
            {
                bitmap.SetPixel(3, 3, Color.Black);
                bitmap.Save(signature, ImageFormat.Png);
            }
            string output = Path.Combine(_folder, "nda.rtf");

            Assert.True(_converter.WriteNdaToRtf(Contract, signature, output));

            string rtf = File.ReadAllText(output);
            Assert.StartsWith(@"{\rtf1", rtf);
            // The signature follows the text in a paragraph of its own, the picture's bytes in hex.
            var picture = Regex.Match(rtf, @"I will keep it secret\.[^{]*\\par[^{]*{\\pict\\pngblip\\picw40\\pich20 ([0-9A-F]+)}\s*}\s*$");
            Assert.True(picture.Success, rtf);
            string hex = picture.Groups[1].Value;
            // Each pair of hex digits becomes one byte of the PNG, and the black pixel at 3, 3
            // must survive the trip.
            using (var image = new Bitmap(new MemoryStream(Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray())))
                Assert.Equal(Color.Black.ToArgb(), image.GetPixel(3, 3).ToArgb());
        }

        [Fact]
        public void MissingSignatureStillSavesTheTextButAnUnwritableFileThrows()
        {
            string output = Path.Combine(_folder, "nda.rtf");
            // The signature file does not exist, yet the call still returns true and writes the
            // text.
            Assert.True(_converter.WriteNdaToRtf(Contract, Path.Combine(_folder, "none.png"), output));
            Assert.Contains("I will keep it secret.", File.ReadAllText(output));

            // The folder none is never created, so writing fails with an exception rather than a
            // false result.
            Assert.ThrowsAny<Exception>(() => _converter.WriteNdaToRtf(Contract, null, Path.Combine(_folder, "none", "nda.rtf")));
        }
    }
}
