// Stands in for the HID OMNIKEY 5x27 SDK's PAC-bits read (the reader maker's native library; no such reader here).
using System;
using SyneRa.Exceptions;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.Devices
{
    /// <summary>
    /// Reads the card in the named PC/SC reader and answers its serial number (get data FF CA) as the PAC bits, laid
    /// out as the iClass formats read them: byte 1 the start block past the header, so bytes 3 to 10 hold the block,
    /// the number right-aligned. A reader without a card, or a card that refuses, gets an error code.
    /// </summary>
    public static class OmnikeyiClass5X27
    {
        private const int BlockStart = 3;
        private const int BlockLength = 8;

        /// <summary>
        /// 0 when pacs holds the card's bits, else a GetPacBitsErrorCodes value.
        /// </summary>
        public static int GetCardPacBits(string readerName, byte[] pacs)
        {
            var reader = new SmartCardManager();
            try
            {
                reader.Connect(readerName, Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return (int)GetPacBitsErrorCodes.ErrorConnectionNotEstablished;
            }

            try
            {
                ApduResponse response = reader.Transmit(new ApduCommand(0xFF, 0xCA, 0x00, 0x00, null, BlockLength));
                if (!response.Success || response.Data == null || response.Data.Length > BlockLength)
                {
                    return (int)GetPacBitsErrorCodes.ErrorRetrievingPacBits;
                }

                Array.Clear(pacs, 0, pacs.Length);
                // Start block 9 (8 counted from 0): the formats take the block from bytes 3 to 10.
                pacs[1] = 9;
                Array.Copy(response.Data, 0, pacs, BlockStart + BlockLength - response.Data.Length, response.Data.Length);
                return 0;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return (int)GetPacBitsErrorCodes.ErrorRetrievingPacBits;
            }
            finally
            {
                reader.CloseConnection();
            }
        }
    }
}
