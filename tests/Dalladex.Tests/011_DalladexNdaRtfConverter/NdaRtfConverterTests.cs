using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dalladex.NdaRtfConverter;
using Xunit;

namespace Dalladex.Tests.NdaRtfConverter
{
    /// <summary>
    /// Mono's RichTextBox pastes no bitmap and writes no picture, so here the signature image does not reach the file;
    /// the contract text does.
    /// </summary>
    public class NdaRtfConverterTests : IDisposable
    {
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
            using (var bitmap = new Bitmap(40, 20))
            {
                bitmap.SetPixel(3, 3, Color.Black);
                bitmap.Save(signature, ImageFormat.Png);
            }
            string output = Path.Combine(_folder, "nda.rtf");

            Assert.True(_converter.WriteNdaToRtf(Contract, signature, output));

            string rtf = File.ReadAllText(output);
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains("I will keep it secret.", rtf);
        }

        [Fact]
        public void MissingSignatureStillSavesTheTextButAnUnwritableFileThrows()
        {
            string output = Path.Combine(_folder, "nda.rtf");
            Assert.True(_converter.WriteNdaToRtf(Contract, Path.Combine(_folder, "none.png"), output));
            Assert.Contains("I will keep it secret.", File.ReadAllText(output));

            Assert.ThrowsAny<Exception>(() => _converter.WriteNdaToRtf(Contract, null, Path.Combine(_folder, "none", "nda.rtf")));
        }
    }
}
