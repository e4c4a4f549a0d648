/*
 * Checks the card-format command factory and the response parsers without a card. Create builds a
 * command from family 2, a subfamily and an action. Apdu renders a command's APDU as hex after
 * resolving record fields. Parse feeds one successful response to a format command and reads the
 * decoded number back as an int. The tests cover generic APDU bytes, the actions each subfamily
 * offers, saving and loading, Wiegand decoding from block 7 or from PAC bits, and how failed or
 * empty replies are reported.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.CustomSerialization;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Xunit;
using Sub = Dalladex.Encoder.IClassCommands.IclassCardCommand.IclassCardCommandSubFamily;
using Act = Dalladex.Encoder.IClassCommands.GenericIClassCommand.GenericIClassCardCommandAction;

namespace Dalladex.Tests.IClassCommands
{
    public class IClassCommandRuleTests
    {
        /// <summary>
        /// Family is always 2 here. The subfamily and action pick the concrete command type, and a
        /// pair with no command gives null.
        /// </summary>
        internal static SmartCommand Create(Sub subFamily, int action) =>
            IclassCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 2, SubFamily = (int)subFamily, Action = action });

        /// <summary>
        /// Null stays null; any other array becomes uppercase hex with no separators, so {0x04,
        /// 0xA1} gives "04A1".
        /// </summary>
        internal static string Hex(byte[] bytes) => bytes == null ? null : BitConverter.ToString(bytes).Replace("-", "");

        /// <summary>
        /// A missing field dictionary is replaced by an empty one, so commands with only fixed
        /// values need no record.
        /// </summary>
        private static string Apdu(SmartCommand command, Dictionary<string, string> fields = null) =>
            Hex(command.GetApduCommand(fields ?? new Dictionary<string, string>()).ConvertToBuffer(true));

        [Fact]
        public void EachGenericCommandBuildsItsIClassApdu()
        {
            var select = (IccSelectPage)Create(Sub.GenericIClassCard, (int)Act.SelectPage);
            select.PageNumber = new CompositeByte { ValueType = CompositeValueType.Database, FieldName = "Page", DataType = DataType.Hex };
            // The page value "02" from the Page field becomes P1, after class 84 and instruction
            // A6; 08 ends the command.
            Assert.Equal("84A602000008", Apdu(select, new Dictionary<string, string> { { "Page", "02" } }));

            Assert.Equal("848800210000", Apdu(Create(Sub.GenericIClassCard, (int)Act.Authenticate)));
            Assert.Equal("847200010000", Apdu(Create(Sub.GenericIClassCard, (int)Act.StartSession)));
            Assert.Equal("847201000000", Apdu(Create(Sub.GenericIClassCard, (int)Act.EndSession)));

            // The block number MSB keeps its low 6 bits and gets the plain-mode flag 0x80.
            var read = (IccRead)Create(Sub.GenericIClassCard, (int)Act.ReadData);
            // 0xC5 & 0x3F = 0x05, and adding the 0x80 flag gives P1 = 0x85. The LSB 0x13 becomes
            // P2, and 08 is the read length.
            read.BlockNumberMsb.FixedValue = 0xC5;
            read.BlockNumberLsb.FixedValue = 0x13;
            Assert.Equal("84B085130008", Apdu(read));

            var update = (IccUpdate)Create(Sub.GenericIClassCard, (int)Act.UpdateData);
            update.BlockNumberLsb.FixedValue = 0x09;
            update.Data = new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Block", DataType = DataType.Hex };
            // As bytes this is 84 D6 80 09, Lc 08, data 01 to 08, then a trailing 00. P1 is 0x80
            // because the MSB stays zero and only gets the flag.
            Assert.Equal("84D680090801020304050607" + "0800", Apdu(update, new Dictionary<string, string> { { "Block", "0102030405060708" } }));

            var atr = Create(Sub.GenericIClassCard, (int)Act.GetAtr);
            // GetAtr is a card-attribute request rather than an APDU, and it names the ATR string
            // attribute.
            Assert.True(atr.IsCardAttributeCommand());
            Assert.Equal(Pcsc.CardAttributes.AtrString, atr.GetCommandCardAttribute());

            var custom = (IccCustomCommand)Create(Sub.GenericIClassCard, (int)Act.CustomCommand);
            // The custom command reports family 2, subfamily 0 and action 9999.
            Assert.Equal(new[] { 2, 0, 9999 }, new[] { custom.GetFamily(), custom.GetSubFamily(), custom.GetAction() });

            // Generic action 7 and subfamily 1 have no command, so the factory returns null
            // instead of throwing.
            Assert.Null(Create(Sub.GenericIClassCard, 7));
            Assert.Null(IclassCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 2, SubFamily = 1 }));
        }

        [Fact]
        public void EverySubFamilyListsItsActionsFromItsFactory()
        {
            var generic = new IccRead();
            // Seven subfamilies are offered. The generic commands offer actions 0, 2, 3, 6 and
            // 9999, and the custom command's own list lacks 6.
            Assert.Equal(7, generic.GetSupportedSubFamilies().Count);
            Assert.Equal(new[] { 0, 2, 3, 6, 9999 }, generic.GetSupportedActions().Values.OrderBy(v => v));
            Assert.Equal(new[] { 0, 2, 3, 9999 }, new IccCustomCommand().GetSupportedActions().Values.OrderBy(v => v));
            Assert.Equal(7, new IccCustomCommand().GetSupportedSubFamilies().Count);

            // Each format offers one or two actions, named in the order card number then facility
            // code. A format with one action offers only the card number.
            var expected = new Dictionary<Sub, int> { { Sub.H10301, 2 }, { Sub.H10302, 1 }, { Sub.H10304, 2 }, { Sub.H10320, 1 }, { Sub.Corp1000, 2 }, { Sub.Corp10002K2K, 2 } };
            foreach (var pair in expected)
            {
                var reader = Create(pair.Key, 0);
                Assert.Equal((int)pair.Key, reader.GetSubFamily());
                Assert.Equal(pair.Value, reader.GetSupportedActions().Count);
                Assert.Equal(new[] { "Read Card Number", "Read Facility Code" }.Take(pair.Value), reader.GetSupportedActions().Keys);
            }
        }

        [Fact]
        public void ASavedCardFormatCommandLoadsBackWithItsBlockReadAndSubFamily()
        {
            // A format reader and a generic command are saved together, to check that both
            // concrete types and the reader's subfamily survive loading.
            var xml = XmlArrayListSerializer.SerializeArrayList(new ArrayList { Create(Sub.Corp1000, 1), Create(Sub.GenericIClassCard, (int)Act.EndSession) });
            var loaded = XmlArrayListSerializer.DeserializeArrayList(xml);

            var reader = Assert.IsType<IccCorp1000ReadFacilityCode>(loaded[0]);
            Assert.Equal((int)Sub.Corp1000, reader.GetSubFamily());
            // The loaded reader's single sub-command reads block 07 (P2) with the 0x80 flag in P1
            // and length 08.
            Assert.Equal("84B080070008", Apdu((SmartCommand)Assert.Single(reader.GetSubCommandList())));
            Assert.Equal("847201000000", Apdu((SmartCommand)loaded[1]));
        }

        /// <summary>Block 7 of an iClass card as the reader returns it, for a Wiegand value.</summary>
        internal static byte[] Block7(ulong wiegand) => BitConverter.GetBytes(wiegand).Reverse().ToArray();

        private static int Parse(Sub subFamily, int action, byte[] data, SecureCommunicationMethod method)
        {
            // One response with Status1 0x90 and Status2 left at zero is enough for a successful
            // parse.
            var result = Create(subFamily, action).ParseResponseList(new List<ApduResponse> { new ApduResponse { Data = data, Status1 = 0x90 } }, method);
            Assert.True(result.Success);
            // The decoded bytes are big-endian, so they are reversed before ToInt32 reads them on
            // a little-endian machine.
            return BitConverter.ToInt32(result.Data.Reverse().ToArray(), 0);
        }

        [Fact]
        public void CardNumberAndFacilityCodeAreDecodedPerFormatFromBlockOrPacBits()
        {
            // H10301, 26 bits: parity, 8-bit facility 123, 16-bit number 12345, parity; sentinel bit 26.
            ulong h10301 = (1UL << 26) | (123UL << 17) | (12345UL << 1) | 1;
            // Action 0 decodes the card number and action 1 the facility code from the same block
            // 7.
            Assert.Equal(12345, Parse(Sub.H10301, 0, Block7(h10301), SecureCommunicationMethod.OmniKeySyncApi));
            Assert.Equal(123, Parse(Sub.H10301, 1, Block7(h10301), SecureCommunicationMethod.OmniKeySyncApi));

            // Corp 1000, 35 bits: 12-bit company 3000 at bit 21, 20-bit number 765432 at bit 1.
            ulong corp1000 = (3000UL << 21) | (765432UL << 1);
            // The same two actions decode a different bit layout for Corp 1000.
            Assert.Equal(765432, Parse(Sub.Corp1000, 0, Block7(corp1000), SecureCommunicationMethod.OmniKeySyncApi));
            Assert.Equal(3000, Parse(Sub.Corp1000, 1, Block7(corp1000), SecureCommunicationMethod.OmniKeySyncApi));

            // With the OMNIKEY 5x27 SDK the response holds PAC bits: byte 1 = data bytes + 1,
            // byte 2 = unused low bits, then the 26 bits left-aligned in 4 bytes.
            var pac = new byte[24];
            // Byte 1 = 5 means four data bytes, and byte 2 = 6 unused low bits because 32 - 26 =
            // 6.
            pac[1] = 5;
            pac[2] = 6;
            // The 26 bits are masked, shifted left by 6 to sit at the top of 32 bits, and copied
            // big-endian into bytes 3 to 6.
            Array.Copy(BitConverter.GetBytes((uint)(h10301 & 0x3FFFFFF) << 6).Reverse().ToArray(), 0, pac, 3, 4);
            Assert.Equal(12345, Parse(Sub.H10301, 0, pac, SecureCommunicationMethod.Omnikey5x27Sdk));
            Assert.Equal(123, Parse(Sub.H10301, 1, pac, SecureCommunicationMethod.Omnikey5x27Sdk));
        }

        [Fact]
        public void AFailedReadPassesTheCardStatusOnAndAMissingReplyGivesZeroStatus()
        {
            foreach (var sub in new[] { Sub.H10301, Sub.H10302, Sub.H10304, Sub.H10320, Sub.Corp1000, Sub.Corp10002K2K })
            {
                var reader = Create(sub, 0);
                // The status bytes 69 82 are combined as 0x6982; the result has no data and is not
                // a success.
                var failed = reader.ParseResponseList(new List<ApduResponse> { new ApduResponse { Status1 = 0x69, Status2 = 0x82 } }, SecureCommunicationMethod.OmniKeySyncApi);
                Assert.Equal(0x6982, failed.Status);
                Assert.Null(failed.Data);
                Assert.False(failed.Success);

                // An empty response list has no status to pass on, so the status is 0.
                var none = reader.ParseResponseList(new List<ApduResponse>(), SecureCommunicationMethod.OmniKeySyncApi);
                Assert.Equal(0, none.Status);
            }
        }

        [Fact]
        public void UserBlock9IsReadFromItsOwnPacBytesWhenItIsFull()
        {
            // 24 data bytes (byte 1 = 25): block 9 is data bytes 19 to 26.
            byte[] pac = Enumerable.Range(0, 27).Select(i => (byte)i).ToArray();
            pac[1] = 25;
            // Each byte holds its own index, so the result 0x13 to 0x1A shows that block 9 is
            // taken from array indices 19 to 26, the last eight bytes of the buffer.
            Assert.Equal("131415161718191A", Hex(Utilities.GetMemoryBlockFromPacBits(pac, 9)));
        }
    }
}
