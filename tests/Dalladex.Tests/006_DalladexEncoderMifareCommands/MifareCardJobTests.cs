/*
 * Builds a MIFARE Classic command list, round-trips it through XML and runs it on the virtual card
 * through SmartCardManager, checking the UID, the ATR, the block read back and the card's stored
 * image. Run sends the commands in order over one connection: attribute commands are answered by
 * reading the card attribute, the others are built into APDUs from the record fields and
 * transmitted, and a failed status throws before that reply is processed. Inputs come from fields
 * and every reply is written into updated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Tests.Encoder;
using Xunit;
using Act = Dalladex.Encoder.MifareCommands.MifareClassicCommand.MifareCommandAction;

namespace Dalladex.Tests.MifareCommands
{
    /// <summary>MIFARE Classic commands sent through 071's SmartCardManager to the stand-in card (stubs/VirtualCardReader).</summary>
    [Collection(VirtualCard.Collection)]
    public class MifareCardJobTests
    {
        /// <summary>
        /// Response or data field helper, hex by default.
        /// </summary>
        internal static CompositeByteArray Field(string name, DataType dataType = DataType.Hex) =>
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = name, DataType = dataType };

        /// <summary>
        /// Family 0, subfamily 0 with the given action; callers cast to the concrete command to set
        /// its parts.
        /// </summary>
        internal static SmartCommand Create(Act action) =>
            MifareCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 0, SubFamily = 0, Action = (int)action });

        /// <summary>The loop of 064 ApplicationData.ExecuteApduCommandList.</summary>
        internal static void Run(IEnumerable<SmartCommand> commands, Dictionary<string, string> fields, Dictionary<string, string> updated)
        {
            var sc = new SmartCardManager();
            // Connects by reader name, so a card must already be inserted, as the test does first.
            sc.Connect(VirtualCard.ReaderName, Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            try
            {
                foreach (SmartCommand command in commands)
                {
                    var response = new ApduResponse();
                    if (command.IsCardAttributeCommand())
                    {
                        response.Data = sc.GetAttribute(command.GetCommandCardAttribute());
                    }
                    else
                    {
                        response = sc.Transmit(command.GetApduCommand(fields));
                        // Throwing here stops the list, so no later command is sent after a
                        // refused one.
                        if (!response.Success)
                            throw new Exception(response.GetErrorMessage());
                    }
                    command.ProcessApduResponse(response, fields, updated);
                }
            }
            finally
            {
                // Disconnect in finally runs also when a command throws, leaving the card in the
                // reader.
                sc.Disconnect(Pcsc.CardDisposition.LeaveCard);
            }
        }

        [Fact]
        public void ASavedCommandListWritesABlockAndReadsItBackWithTheUidAndAtr()
        {
            VirtualCard.Insert();
            var uid = Create(Act.GetData);
            uid.ResponseData = Field("Uid");
            var atr = Create(Act.GetAtr);
            atr.ResponseData = Field("Atr");
            var loadKey = (MccLoadKey)Create(Act.LoadKey);
            loadKey.KeyValue.FixedString = "FFFFFFFFFFFF";
            var authenticate = (MccGeneralAuthenticate)Create(Act.GeneralAuthenticate);
            authenticate.BlockNumber.FixedValue = 4;
            authenticate.KeyLocation.FixedValue = 0x60;
            var update = (MccUpdateBinary)Create(Act.UpdateBinary);
            update.BlockNumber.FixedValue = 4;
            // The badge text is written as character bytes, 11 of them, into the 16-byte block.
            update.Data = Field("Badge", DataType.Text);
            var read = (MccReadBinary)Create(Act.ReadBinary);
            read.BlockNumber.FixedValue = 4;
            read.ResponseData = Field("ReadBack");
            var custom = MifareClassicCommand.CreateCustomCommand();
            custom.Class.FixedValue = 0xFF;
            custom.Instruction.FixedValue = 0xCA;
            custom.Le.FixedValue = 4;
            custom.ResponseData = Field("Serial");

            // Order matters: the key is loaded and block 4 authenticated before it is written and
            // read.
            var list = new SmartCommandList { uid, atr, loadKey, authenticate, update, read, custom };
            var serializer = new XmlSerializer(typeof(SmartCommandList));
            var xml = new StringWriter();
            serializer.Serialize(xml, list);
            var loaded = (SmartCommandList)serializer.Deserialize(new StringReader(xml.ToString()));
            // Each command keeps its concrete type after the XML round trip.
            Assert.Equal(list.Cast<object>().Select(c => c.GetType()), loaded.Cast<object>().Select(c => c.GetType()));

            var fields = new Dictionary<string, string> { { "Badge", "Badge 00042" } };
            var updated = new Dictionary<string, string>();
            Run(loaded.Cast<SmartCommand>(), fields, updated);

            Assert.Equal("04A1B2C3", updated["Uid"]);
            // The custom command (FF CA, Le 4) returns the same UID as GetData.
            Assert.Equal("04A1B2C3", updated["Serial"]);
            Assert.Equal("3B8F8001804F0CA000000306030001000000006A", updated["Atr"]);
            // The 11 bytes of Badge 00042 followed by 5 zero bytes fill the 16-byte block.
            Assert.Equal("42616467652030303034320000000000", updated["ReadBack"]);
            // Block 4 starts at byte 64 of the card image, 16 bytes per block.
            Assert.Equal(System.Text.Encoding.ASCII.GetBytes("Badge 00042").Concat(new byte[5]), VirtualCard.Image().Skip(4 * 16).Take(16));
        }
    }
}
