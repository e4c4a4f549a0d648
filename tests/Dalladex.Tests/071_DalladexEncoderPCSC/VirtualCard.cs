using System;
using System.IO;
using System.Text;
using System.Threading;
using Dalladex.Encoder.PCSC;
using Xunit;

namespace Dalladex.Tests.Encoder
{
    /// <summary>Test classes that use the card run one at a time: [Collection(VirtualCard.Collection)].</summary>
    [CollectionDefinition(VirtualCard.Collection)]
    public class VirtualCardCollection
    {
    }

    /// <summary>
    /// The stand-in card of stubs/VirtualCardReader: a pcscd reader driver whose MIFARE Classic 1K card is an image file
    /// (started by .ci/run; see /work/CARD.md).
    /// </summary>
    public static class VirtualCard
    {
        public const string Collection = "VirtualCard";
        public const string ReaderName = "Dalladex Virtual Card Reader 00 00";
        public const string ImagePath = "/tmp/dalladex-card.bin";
        public static readonly byte[] Uid = { 0x04, 0xA1, 0xB2, 0xC3 };

        /// <summary>Puts a blank card in the reader (key A and key B FF FF FF FF FF FF), or a blank DESFire card (a card file
        /// holding only "DESFire": PICC master key all zeros, no application), and returns the reader name.</summary>
        public static string Insert(bool desFire = false)
        {
            var image = new byte[1024];
            Array.Copy(Uid, image, 4);
            for (int trailer = 3 * 16; trailer < image.Length; trailer += 64)
            {
                for (int i = 0; i < 16; i++)
                    image[trailer + i] = i < 6 || i > 9 ? (byte)0xFF : new byte[] { 0xFF, 0x07, 0x80, 0x69 }[i - 6];
            }
            File.WriteAllBytes(ImagePath, desFire ? Encoding.ASCII.GetBytes("DESFire") : image);

            // pcscd looks for the card every 400 ms; closing the connection unpowers the card (ends any authentication)
            for (int attempt = 0; ; attempt++)
            {
                var manager = new SmartCardManager();
                try
                {
                    manager.Connect(ReaderName, Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
                    manager.CloseConnection();
                    return ReaderName;
                }
                catch (Exception) when (attempt < 25)
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>The card's bytes as they are now.</summary>
        public static byte[] Image()
        {
            return File.ReadAllBytes(ImagePath);
        }
    }
}
