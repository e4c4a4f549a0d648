/*
 * Builds smart-card APDUs from CustomCommand settings, sends them through SmartCardManager to the
 * virtual card and checks how replies are cut into record fields, then saves and reloads a
 * SmartCommandList as XML. Field, Custom and Apdu are the shared builders. Field points a value at
 * a hex record field, Custom sets every header byte but P1, and Apdu renders what GetApduCommand
 * builds as bare hex. Field values are looked up by name in the dictionary given to GetApduCommand
 * or ProcessApduResponse, and replies go into the second dictionary. xUnit does not run tests of
 * the VirtualCard collection in parallel, so they take the one card image in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.ProximityCardCommands;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Tests.Encoder;
using Xunit;

namespace Dalladex.Tests.SmartCommands
{
    [Collection(VirtualCard.Collection)]
    public class SmartCommandTests
    {
        /// <summary>
        /// Hex text from the record field with this name, so "AABB" gives the bytes AA BB.
        /// </summary>
        private static CompositeByteArray Field(string name) =>
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = name, DataType = DataType.Hex };

        /// <summary>A custom APDU as the Prox / Smart Card family builds it (family 1, sub-family 0, action 9999).</summary>
        private static CustomCommand Custom(byte ins, byte p2 = 0, byte lc = 0, byte le = 0, string data = null)
        {
            // The cast throws if family 1, action 9999 does not create a CustomCommand.
            var command = (CustomCommand)ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 1, SubFamily = 0, Action = 9999 });
            // P1 is never set here, so it renders as 00 in every APDU below, as in FF D6 00 04.
            command.Class.FixedValue = 0xFF;
            command.Instruction.FixedValue = ins;
            command.P2.FixedValue = p2;
            command.Lc.FixedValue = lc;
            command.Le.FixedValue = le;
            command.Data.FixedString = data;
            return command;
        }

        /// <summary>
        /// BitConverter puts dashes between bytes and they are dropped, so a header reads
        /// "FFD6000404" with the data following.
        /// </summary>
        private static string Apdu(SmartCommand command, Dictionary<string, string> fields) =>
            BitConverter.ToString(command.GetApduCommand(fields).ConvertToBuffer(true)).Replace("-", "");

        [Fact]
        public void CustomApdusWriteDataSizedByLcAndStoreTheReplyWindowInTheRecord()
        {
            string reader = VirtualCard.Insert();
            // The 6-byte key fills an Lc of 6 exactly, while the 2-byte badge is shorter than the
            // Lc of 16 used to write it.
            var fields = new Dictionary<string, string> { { "Key", "FFFFFFFFFFFF" }, { "Badge", "AABB" } };
            var updated = new Dictionary<string, string>();
            // These are the PC/SC storage-card instructions Load Keys (82), General Authenticate
            // (86), Update Binary (D6) and Read Binary (B0). P2 4 picks block 4 for the write and
            // for both reads.
            var loadKey = Custom(0x82, lc: 6);
            loadKey.Data = Field("Key");
            var update = Custom(0xD6, p2: 4, lc: 16);
            update.Data = Field("Badge");
            var read = Custom(0xB0, p2: 4, le: 16);
            // Offset 14 of the 16-byte block, with a length of 0, keeps the last two bytes, AA BB.
            read.ResponseDataOffset.FixedValue = 14;
            read.ResponseData = Field("Tail");
            var refused = Custom(0xB0, p2: 4, le: 16);
            // Only the class byte differs from read, 84 instead of FF, and the card answers with
            // an error status.
            refused.Class.FixedValue = 0x84;
            refused.ResponseData = Field("Refused");
            // Order matters: the key is loaded and authentication passed before the block is
            // written and read.
            var commands = new[] { loadKey, Custom(0x86, lc: 5, data: "0100046000"), update, read, refused };

            var results = new List<bool>();
            var sc = new SmartCardManager();
            sc.Connect(reader, Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            try
            {
                // A false result does not stop the loop, so the refused read still runs after the
                // others.
                foreach (SmartCommand command in commands)
                    results.Add(command.ProcessApduResponse(sc.Transmit(command.GetApduCommand(fields)), fields, updated));
            }
            finally
            {
                // Closing in finally releases the reader even when Transmit or processing throws.
                sc.CloseConnection();
            }

            // the short data is right-aligned in the 16 bytes that Lc asks for; a refused APDU stores nothing
            Assert.Equal(new[] { true, true, true, true, false }, results);
            // Block 4 starts at byte 4 * 16 = 64 of the card image, and the two badge bytes sit at
            // its end after 14 zero bytes.
            Assert.Equal(new byte[14].Concat(new byte[] { 0xAA, 0xBB }), VirtualCard.Image().Skip(4 * 16).Take(16));
            // Only read stores anything here. The other commands set no ResponseData, and refused
            // stores nothing after its error status.
            Assert.Equal(new Dictionary<string, string> { { "Tail", "AABB" } }, updated);
        }

        [Fact]
        public void CustomCommandCutsOrPadsItsDataToLcAndTakesHeaderBytesFromTheRecord()
        {
            var fields = new Dictionary<string, string> { { "Cla", "FF" }, { "Data", "AABBCCDDEE" } };
            var command = Custom(0xD6, p2: 4, lc: 4, le: 0x10);
            command.Class = new CompositeByte { ValueType = CompositeValueType.Database, FieldName = "Cla", DataType = DataType.Hex };
            command.Data = Field("Data");
            // Lc 4 keeps the first four of the five data bytes, and Le 10 follows the data.
            Assert.Equal("FFD6000404AABBCCDD10", Apdu(command, fields));
            command.Lc.FixedValue = 5;
            Assert.Equal("FFD6000405AABBCCDDEE10", Apdu(command, fields));
            command.Lc.FixedValue = 0;
            // Lc 0 sends no data but still writes the 00 Lc byte before Le.
            Assert.Equal("FFD600040010", Apdu(command, fields));
            command.Lc.FixedValue = 3;
            command.Data = Field("Missing");
            // A field absent from the record gives Lc zero bytes, here three.
            Assert.Equal("FFD6000403000000" + "10", Apdu(command, fields));
        }

        [Fact]
        public void RepliesAreStoredThroughTheOffsetAndLengthWindow()
        {
            var command = Custom(0xB0);
            command.ResponseData = Field("Out");
            var updated = new Dictionary<string, string>();
            // Ten data bytes 00 to 09, then status 90 00, twelve bytes in all.
            var reply = new ApduResponse(Enumerable.Range(0, 10).Select(i => (byte)i).Concat(new byte[] { 0x90, 0x00 }).ToArray(), 12);
            // Sets the offset and length window, processes the same reply and returns what landed
            // in Out.
            string Store(byte offset, byte length)
            {
                command.ResponseDataOffset.FixedValue = offset;
                command.ResponseDataLength.FixedValue = length;
                Assert.True(command.ProcessApduResponse(reply, null, updated));
                return updated["Out"];
            }

            // Length 0 means up to the end of the data, so offset 3 takes bytes 03 to 09.
            Assert.Equal("03040506070809", Store(3, 0));
            // Offset 8 leaves only two bytes, so the length of 4 is made up with zeros on the
            // right, unlike Lc data, which is padded on the left.
            Assert.Equal("08090000", Store(8, 4));
            Assert.Equal("", Store(10, 0));
            // An offset past the last data byte stores an empty value, with no zero padding
            // despite length 2.
            Assert.Equal("", Store(11, 2));

            // a status-only reply keeps the field and reports the card's status
            updated["Out"] = "kept";
            Assert.False(command.ProcessApduResponse(new ApduResponse(new byte[] { 0x69, 0x82 }, 2), null, updated));
            Assert.Equal("kept", updated["Out"]);

            // a card attribute value comes as hex text, fitted to the length
            command.ResponseDataLength.FixedValue = 2;
            // The offset of 11 left by Store still stands, yet the value starts at the first byte.
            // This text path applies only the length, so 2 keeps 3B 8F.
            Assert.True(command.ProcessApduResponse("3B8F8001", null, updated));
            Assert.Equal("3B8F", updated["Out"]);
            command.ResponseDataLength.FixedValue = 6;
            command.ProcessApduResponse("3B8F8001", null, updated);
            Assert.Equal("3B8F80010000", updated["Out"]);
            // Here length 0 stores an empty value, whereas on a byte reply it meant the rest of
            // the data.
            command.ResponseDataLength.FixedValue = 0;
            command.ProcessApduResponse("3B8F8001", null, updated);
            Assert.Equal("", updated["Out"]);
        }

        [Fact]
        public void ACommandListSavedInTheEncoderSettingsLoadsBackInPlace()
        {
            // Family 1, action 0 creates the ATR command, which reloads as a PccGetAtr.
            var atr = ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 1, SubFamily = 0, Action = 0 });
            atr.ResponseData = Field("Atr");
            var custom = Custom(0xCA, le: 4);
            custom.ResponseDataOffset.FixedValue = 1;
            // The two commands are of different classes, so the XML has to carry each one's
            // concrete type for it to load back.
            var list = new SmartCommandList { atr, custom };

            // the layout of 064 ApplicationData.SerializeData / DeserializeData: the device, then the list
            var xml = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                writer.WriteStartElement("settings");
                new XmlSerializer(typeof(string)).Serialize(writer, "device");
                new XmlSerializer(typeof(SmartCommandList)).Serialize(writer, list);
                // A sibling after the list lets the reader check that deserializing stopped at the
                // list's end.
                writer.WriteElementString("after", "x");
                writer.WriteEndElement();
            }

            SmartCommandList loaded;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
            {
                // ReadToDescendant stops on settings, and Read moves to its first child so
                // Deserialize starts on the string element.
                reader.ReadToDescendant("settings");
                reader.Read();
                Assert.Equal("device", new XmlSerializer(typeof(string)).Deserialize(reader));
                loaded = (SmartCommandList)new XmlSerializer(typeof(SmartCommandList)).Deserialize(reader);
                // MoveToContent skips any whitespace to the next element, which is after only if
                // the list read consumed exactly its own element.
                reader.MoveToContent();
                Assert.Equal("after", reader.Name);
            }

            Assert.Equal(new[] { typeof(PccGetAtr), typeof(PccCustomCommand) }, loaded.Cast<object>().Select(c => c.GetType()));
            Assert.Equal("Atr", ((SmartCommand)loaded[0]).ResponseData.FieldName);
            // No value comes from a field, so a null record is enough: Lc 00, no data, Le 04.
            Assert.Equal("FFCA000000" + "04", Apdu((SmartCommand)loaded[1], null));
            Assert.Equal(1, ((SmartCommand)loaded[1]).ResponseDataOffset.FixedValue);

            // the family numbers saved with each command, as the settings dialog lists them
            Assert.Equal(new Dictionary<string, int> { { "MIFARE", 0 }, { "Prox / Smart Card", 1 }, { "HID iClass", 2 } }, atr.GetSupportedFamilies());
            // A family number outside the three listed gives an empty name.
            Assert.Equal("", SmartCommand.GetFamilyDisplayName(3));
        }
    }
}
