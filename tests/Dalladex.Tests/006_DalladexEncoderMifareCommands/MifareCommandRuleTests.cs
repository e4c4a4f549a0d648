/*
 * Checks the APDU bytes each MIFARE Classic command builds, how ReadBinary handles a reply, and
 * how the factory maps actions, all without a card. Apdu turns a command into the hex text of its
 * buffer, so each expectation is one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Xunit;
using Act = Dalladex.Encoder.MifareCommands.MifareClassicCommand.MifareCommandAction;

namespace Dalladex.Tests.MifareCommands
{
    public class MifareCommandRuleTests
    {
        private static string Apdu(SmartCommand command, Dictionary<string, string> fields)
        {
            ApduCommand apdu = command.GetApduCommand(fields);
            // Le is added to the buffer only when a reply is expected; BitConverter joins bytes
            // with dashes, which are removed.
            return BitConverter.ToString(apdu.ConvertToBuffer(apdu.RecvLengthExpected > 0)).Replace("-", "");
        }

        [Fact]
        public void EachCommandBuildsItsPcscApduFromFixedValuesAndRecordFields()
        {
            // Block 6 as UInt8 text gives byte 06 in each APDU that takes the block from the
            // record.
            var fields = new Dictionary<string, string> { { "Block", "6" }, { "Key", "A0A1A2A3A4A5" }, { "Data", "0102030405060708090A0B0C0D0E0F101112" } };
            var block = new CompositeByte { ValueType = CompositeValueType.Database, FieldName = "Block", DataType = DataType.UInt8 };

            Assert.Equal("FFCA0000000B", Apdu(MifareCardJobTests.Create(Act.GetData), fields));

            var loadKey = (MccLoadKey)MifareCardJobTests.Create(Act.LoadKey);
            loadKey.KeyIndex.FixedValue = 1;
            loadKey.KeyValue = MifareCardJobTests.Field("Key");
            // Key index 1 lands in P2, then Lc 06 and the six key bytes from the record.
            Assert.Equal("FF82000106A0A1A2A3A4A504", Apdu(loadKey, fields));

            var authenticate = (MccGeneralAuthenticate)MifareCardJobTests.Create(Act.GeneralAuthenticate);
            authenticate.BlockNumber = block;
            authenticate.KeyLocation.FixedValue = 0x61;
            authenticate.KeyIndex.FixedValue = 1;
            // The data carries block 06 from the record, key location 61 and key index 01.
            Assert.Equal("FF860000050100066101", Apdu(authenticate, fields));

            var read = (MccReadBinary)MifareCardJobTests.Create(Act.ReadBinary);
            read.BlockNumber = block;
            // Block 06 is P2 of the read.
            Assert.Equal("FFB000060040", Apdu(read, fields));

            // update writes a whole block: longer data is cut to 16 bytes, shorter data is padded with zeros
            var update = (MccUpdateBinary)MifareCardJobTests.Create(Act.UpdateBinary);
            update.BlockNumber = block;
            update.Data = MifareCardJobTests.Field("Data");
            // Lc is 10 (16 bytes): the 18-byte record data is cut to its first 16.
            Assert.Equal("FFD6000610" + "0102030405060708090A0B0C0D0E0F10", Apdu(update, fields));
            update.Data = new CompositeByteArray { FixedString = "AABB" };
            // AABB plus 28 zero hex digits, that is 2 bytes and 14 zero bytes, fill the block.
            Assert.Equal("FFD6000610" + "AABB" + new string('0', 28), Apdu(update, fields));
        }

        [Fact]
        public void ReadBinaryKeepsTheFirstSixteenBytesOfTheReplyAndThrowsOnAFailedStatus()
        {
            var read = (MccReadBinary)MifareCardJobTests.Create(Act.ReadBinary);
            read.ResponseData = MifareCardJobTests.Field("Block");
            var updated = new Dictionary<string, string>();
            // Reply of 64 data bytes 00..3F followed by status 90 00, 66 bytes in all.
            var reply = Enumerable.Range(0, 64).Select(i => (byte)i).Concat(new byte[] { 0x90, 0x00 }).ToArray();

            // Fields can be null because the reply is written only to updated.
            Assert.True(read.ProcessApduResponse(new ApduResponse(reply, 66), null, updated));
            Assert.Equal("000102030405060708090A0B0C0D0E0F", updated["Block"]);

            // A failed status throws instead of returning false.
            var error = Assert.Throws<Exception>(() => read.ProcessApduResponse(new ApduResponse(new byte[] { 0x6F, 0x04 }, 2), null, updated));
            Assert.Contains("Card authentication failed", error.Message);
        }

        [Fact]
        public void TheFactoryMapsEveryActionAndTheCustomCommandReportsTheClassicSubFamily()
        {
            var custom = MifareClassicCommand.CreateCustomCommand();
            Assert.Equal(new SmartCommandCommandType { Family = 0, SubFamily = 0, Action = 9999 }, custom.GetCommandType());
            Assert.Equal(new Dictionary<string, int> { { "MIFARE Classic", 0 } }, custom.GetSupportedSubFamilies());
            Dictionary<string, int> actions = custom.GetSupportedActions();
            // Action values come in order 0 to 5, then 9999.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 9999 }, actions.Values);
            foreach (KeyValuePair<string, int> action in actions)
            {
                SmartCommand command = MifareCardJobTests.Create((Act)action.Value);
                // Each action's name in the list equals the name its command reports.
                Assert.Equal(action.Key, command.GetCommandName());
                Assert.Equal(new SmartCommandCommandType { Family = 0, SubFamily = 0, Action = action.Value }, command.GetCommandType());
            }
            Assert.True(MifareCardJobTests.Create(Act.GetAtr).IsCardAttributeCommand());
            // Action 6 and subfamily 1 are not mapped, so the factory returns null.
            Assert.Null(MifareCardJobTests.Create((Act)6));
            Assert.Null(MifareCommand.CreateSmartCommand(new SmartCommandCommandType { SubFamily = 1 }));
        }
    }
}
