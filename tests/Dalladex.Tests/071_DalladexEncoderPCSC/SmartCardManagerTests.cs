/*
 * Drives SmartCardManager through pcscd against the virtual card: connect, transmit APDUs, read an
 * attribute and close. The card image file shows what a write stored. The tests share one reader
 * and image file through the VirtualCard collection, so they run one at a time, and each card test
 * starts by inserting a blank card. The last test needs no reader: it checks the bytes ApduCommand
 * builds and how ApduResponse splits data from status.
 */
using System;
using System.Linq;
using Dalladex.Encoder.PCSC;
using Xunit;

namespace Dalladex.Tests.Encoder
{
    /// <summary>
    /// The collection keeps these tests from running alongside other classes that rewrite the same
    /// image file and use the same reader.
    /// </summary>
    [Collection(VirtualCard.Collection)]
    public class SmartCardManagerTests
    {
        /// <summary>
        /// The ATR the virtual reader reports, compared byte for byte with what GetAttribute
        /// returns.
        /// </summary>
        private static readonly byte[] Mifare1kAtr = { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x6A };

        [Fact]
        public void ApdusReachTheCardAndWhatIsWrittenReadsBack()
        {
            string reader = VirtualCard.Insert();
            var manager = new SmartCardManager();
            Assert.Contains(reader, manager.ListReaders());
            manager.Connect(reader, Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            // The connection is closed in finally, so a failed assertion still releases the card.
            try
            {
                // The UID request asks for 4 bytes and must return exactly VirtualCard.Uid.
                Assert.Equal(VirtualCard.Uid, manager.Transmit(new ApduCommand(0xFF, 0xCA, 0x00, 0x00, null, 4)).Data);
                Assert.Equal(Mifare1kAtr, manager.GetAttribute(Pcsc.CardAttributes.AtrString));

                var data = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
                // Each step must succeed before the next: the key is loaded and the block
                // authenticated before the 16-byte write, and the read of block 9 then has to
                // return the written bytes with status 0x9000.
                Assert.True(manager.Transmit(new ApduCommand(0xFF, 0x82, 0x00, 0x01, Enumerable.Repeat((byte)0xFF, 6).ToArray(), 0)).Success);
                Assert.True(manager.Transmit(new ApduCommand(0xFF, 0x86, 0x00, 0x00, new byte[] { 0x01, 0x00, 0x09, 0x61, 0x01 }, 0)).Success);
                Assert.True(manager.Transmit(new ApduCommand(0xFF, 0xD6, 0x00, 0x09, data, 0)).Success);
                ApduResponse read = manager.Transmit(new ApduCommand(0xFF, 0xB0, 0x00, 0x09, null, 16));
                Assert.Equal(0x9000, read.Status);
                Assert.Equal(data, read.Data);
                // Block 9 starts at byte 9 * 16 = 144 of the image, so bytes 144 to 159 must hold
                // the written data, which shows the write reached the card itself.
                Assert.Equal(data, VirtualCard.Image().Skip(9 * 16).Take(16).ToArray());
            }
            finally
            {
                manager.CloseConnection();
            }
        }

        [Fact]
        public void CardRefusalsComeBackAsStatusAndPcscFailuresAsMessages()
        {
            string reader = VirtualCard.Insert();
            var manager = new SmartCardManager();
            manager.Connect(reader, Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            ApduResponse refused;
            try
            {
                // Insert closes its connection, which unpowers the card and ends any
                // authentication, so this read of block 4 runs unauthenticated and is refused.
                refused = manager.Transmit(new ApduCommand(0xFF, 0xB0, 0x00, 0x04, null, 16));
            }
            finally
            {
                manager.CloseConnection();
            }
            // A refusal comes back as a response rather than an exception: Success is false, Data
            // is null and Status holds both status bytes as 0x6982.
            Assert.False(refused.Success);
            Assert.Null(refused.Data);
            Assert.Equal(0x6982, refused.Status);
            Assert.Contains("Status1 = 0x69 Status2 = 0x82", refused.GetErrorMessage());
            // A response built from just two status bytes, with length 2, still yields its error
            // message text.
            Assert.Contains("Card authentication failed", new ApduResponse(new byte[] { 0x6F, 0x04 }, 2).GetErrorMessage());

            // A failure inside PC/SC itself is thrown as a plain Exception whose message carries
            // both the hexadecimal code and its text.
            var error = Assert.Throws<Exception>(() => new SmartCardManager().Connect("No Such Reader 00 00", Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx));
            Assert.Contains("0x80100009", error.Message);
            Assert.Contains("The specified reader name is not recognized.", error.Message);
        }

        [Fact]
        public void CommandBuffersFollowIso7816AndRepliesSplitDataFromStatus()
        {
            var command = new ApduCommand(0xFF, 0xD6, 0x00, 0x04, new byte[] { 0xAA, 0xBB, 0xCC }, 0x10);
            // Without Le the buffer is header, length byte and data. With Le, the Le byte 0x10 is
            // appended as the last byte.
            Assert.Equal(new byte[] { 0xFF, 0xD6, 0x00, 0x04, 0x03, 0xAA, 0xBB, 0xCC }, command.ConvertToBuffer(false));
            Assert.Equal(new byte[] { 0xFF, 0xD6, 0x00, 0x04, 0x03, 0xAA, 0xBB, 0xCC, 0x10 }, command.ConvertToBuffer(true));
            // With no data and no Le the buffer still ends in a zero length byte, five bytes in
            // all.
            Assert.Equal(new byte[] { 0xFF, 0x86, 0x00, 0x00, 0x00 }, new ApduCommand(0xFF, 0x86, 0x00, 0x00, null, 0).ConvertToBuffer(false));

            // Only the first 4 bytes count. The last two of those are the status, so Data is 01
            // 02, Status is 0x9000, and the trailing EE EE bytes are ignored.
            var reply = new ApduResponse(new byte[] { 0x01, 0x02, 0x90, 0x00, 0xEE, 0xEE }, 4);
            Assert.Equal(new byte[] { 0x01, 0x02 }, reply.Data);
            Assert.Equal(0x9000, reply.Status);
            Assert.True(reply.Success);
            // Both 0x9000 and 0x9001 count as success, while 0x6300 does not.
            Assert.True(new ApduResponse(new byte[] { 0x90, 0x01 }, 2).Success);
            Assert.False(new ApduResponse(new byte[] { 0x63, 0x00 }, 2).Success);
        }
    }
}
