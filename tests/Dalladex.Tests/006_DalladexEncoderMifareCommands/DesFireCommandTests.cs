/*
 * Tests DESFire command lists and EncoderCommand.Invoke. A list is built from prototype commands,
 * saved and reloaded as XML and run on the virtual card; an empty list is run without a card; the
 * prototype catalogue is checked for names, order and parameter shapes. Invoke calls the method of
 * the command's name on a given type, converting record field text into the method's parameters
 * and storing outputs and return values in the updated dictionary. MemoryDesFire supplies three
 * such methods that answer from memory, so the conversions can be checked with no card and no
 * native library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Tests.Encoder;
using Xunit;

namespace Dalladex.Tests.MifareCommands
{
    /// <summary>Methods of the same names and parameters as 067 DESFire's, answering from memory.</summary>
    public static class MemoryDesFire
    {
        /// <summary>
        /// Static and shared: holds the buffer passed to the last WriteData call so the test can
        /// inspect it.
        /// </summary>
        public static byte[] Written;

        /// <summary>
        /// Each byte is FileID + FromOffset + its index, cut to a byte: FileID 2, offset 16, four
        /// bytes gives 12 13 14 15; NbytesRead reports the whole buffer and 0 is returned.
        /// </summary>
        public static UInt32 ReadData(IntPtr hDESFire, Byte FileID, UInt32 FromOffset, UInt32 NbytesToRead, [Out] Byte[] DataBuffer, out UInt32 NbytesRead)
        {
            for (int i = 0; i < DataBuffer.Length; i++)
                DataBuffer[i] = (byte)(FileID + FromOffset + i);
            NbytesRead = (uint)DataBuffer.Length;
            return 0;
        }

        /// <summary>
        /// Keeps the buffer it is given instead of writing anywhere, and returns 0.
        /// </summary>
        public static UInt32 WriteData(IntPtr hDESFire, Byte FileID, UInt32 FromOffset, UInt32 NbytesToWrite, [In] Byte[] DataBuffer)
        {
            Written = DataBuffer;
            return 0;
        }

        /// <summary>
        /// KeyVersion is KeyNumber + 0x10, so key 3 gives 0x13 (19); the non-zero return shows
        /// Invoke passes the method's return value through.
        /// </summary>
        public static UInt32 GetKeyVersion(IntPtr hDESFire, Byte KeyNumber, out Byte KeyVersion)
        {
            KeyVersion = (byte)(KeyNumber + 0x10);
            return 0x1AE;
        }
    }

    [Collection(VirtualCard.Collection)]
    public class DesFireCommandTests
    {
        /// <summary>
        /// A fresh catalogue is loaded for each call and a deep clone of the one command with that
        /// name is returned; Single throws if the name is missing or repeated.
        /// </summary>
        private static EncoderCommand Prototype(string name)
        {
            var prototypes = new DESFireCommand();
            prototypes.LoadPrototypeCommands();
            return prototypes.Commands.Single(c => c.Name == name).DeepClone();
        }

        /// <summary>A parameter that takes its value from the record field of its own name.</summary>
        private static CompositeByteArray Param(EncoderCommand command, string name)
        {
            // The parameter is switched to Database, so its value is read from the record field
            // with the parameter's own name; it is returned so callers can also change its
            // DataType.
            CompositeByteArray param = command.Params.Single(p => p.FieldName == name);
            param.ValueType = CompositeValueType.Database;
            return param;
        }

        [Fact]
        public void ASavedDesFireListRunsOnTheCardThroughTheNativeLibraryAndReportsTheCardsRefusal()
        {
            // ApplicationID of SelectApplication now comes from the record, as decimal text.
            var select = Prototype("SelectApplication");
            Param(select, "ApplicationID");
            var list = new DESFireCommand();
            list.Commands.Add(select);
            list.Commands.Add(Prototype("FormatPICC"));

            // The reloaded object is read as DesFireCommandList; the checks show command names,
            // their order and the parameter's ValueType all survive the XML round trip.
            var serializer = new XmlSerializer(typeof(DESFireCommand));
            var xml = new StringWriter();
            serializer.Serialize(xml, list);
            var loaded = (DesFireCommandList)serializer.Deserialize(new StringReader(xml.ToString()));
            Assert.Equal(new[] { "SelectApplication", "FormatPICC" }, loaded.Commands.Select(c => c.Name));
            Assert.Equal(CompositeValueType.Database, loaded.Commands[0].Params[0].ValueType);

            var sc = new SmartCardManager();
            sc.Connect(VirtualCard.Insert(), Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            object[] result;
            try
            {
                // The run receives the card handle from the connection, the record and an empty
                // updated dictionary.
                result = loaded.Run(sc.Card, new Dictionary<string, string> { { "ApplicationID", "1193046" } }, new Dictionary<string, string>());
            }
            finally
            {
                sc.CloseConnection();
            }
            // the MIFARE Classic stand-in card refuses the DESFire class 90 with 6E 00, and the list stops at its first command
            Assert.Equal(0x6E00u, result[0]);
            // result[0] is the status and result[2] the name of the command the run stopped at.
            Assert.Equal("SelectApplication", result[2]);
        }

        [Fact]
        public void AnEmptyListRunsAsSuccess()
        {
            // No command reaches the card, so none is connected.
            object[] result = new DESFireCommand().Run(IntPtr.Zero, null, new Dictionary<string, string>());
            // With no commands the run reports status 0 and no stopping command.
            Assert.Equal(new object[] { 0u, null, null }, result);
        }

        [Fact]
        public void PrototypesFollowTheDeviceMethodsWithTheirTypesAndBufferLengths()
        {
            var prototypes = new DESFireCommand();
            prototypes.LoadPrototypeCommands();
            List<string> names = prototypes.Commands.Select(c => c.Name).ToList();
            // Prototype names come in ordinal order.
            Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);
            Assert.DoesNotContain("CreateHandle", names);
            Assert.DoesNotContain("ReadRecords", names);
            Assert.DoesNotContain("GetApplicationIDs", names);
            Assert.Contains("GetVersion2", names);
            Assert.Contains("ReadFileBytes", names);

            EncoderCommand authenticate = prototypes.Commands.Single(c => c.Name == "Authenticate");
            Assert.Equal(DataType.UInt32, authenticate.ReturnType);
            // Each parameter reads as name:type:response:length; Authenticate takes an 8-bit key
            // number and a 16-byte key, neither a response.
            Assert.Equal(new[] { "KeyNumber:UInt8:No:0", "AccessKey:Undefined:No:16" },
                authenticate.Params.Select(p => $"{p.FieldName}:{p.FieldType}:{p.Response}:{p.FieldLength}"));

            EncoderCommand read = prototypes.Commands.Single(c => c.Name == "ReadData");
            // DataBuffer and NbytesRead are marked as responses, the values Invoke writes back to
            // the record.
            Assert.Equal(new[] { "FileID:UInt8:No:0", "FromOffset:UInt32:No:0", "NbytesToRead:UInt32:No:0", "DataBuffer:Undefined:Yes:-3", "NbytesRead:UInt32:Yes:0" },
                read.Params.Select(p => $"{p.FieldName}:{p.FieldType}:{p.Response}:{p.FieldLength}"));
        }

        [Fact]
        public void InvokeConvertsRecordValuesToTheMethodsTypesAndStoresWhatComesBack()
        {
            // DataBuffer holds only three bytes while NbytesToWrite asks for four, which sets up
            // the padding checked below.
            var fields = new Dictionary<string, string> { { "FileID", "2" }, { "FromOffset", "16" }, { "NbytesToRead", "4" }, { "NbytesToWrite", "4" }, { "DataBuffer", "0A0B0C" } };
            var updated = new Dictionary<string, string>();

            var read = Prototype("ReadData");
            Param(read, "FileID");
            Param(read, "FromOffset");
            Param(read, "NbytesToRead");
            // Hex makes the returned buffer land in updated as hex text.
            Param(read, "DataBuffer").DataType = DataType.Hex;
            Param(read, "NbytesRead");
            // The read returns MemoryDesFire's status 0 as a uint; with FileID 2 and offset 16 it
            // fills 12 13 14 15.
            Assert.Equal(0u, read.Invoke(typeof(MemoryDesFire), IntPtr.Zero, fields, updated));
            // buffers come back reversed (the library's byte order), numbers as their decimal text
            Assert.Equal("15141312", updated["DataBuffer"]);
            Assert.Equal("4", updated["NbytesRead"]);

            var write = Prototype("WriteData");
            Param(write, "FileID");
            Param(write, "FromOffset");
            Param(write, "NbytesToWrite");
            Param(write, "DataBuffer").DataType = DataType.Hex;
            // WriteData gets 0A 0B 0C padded to 0A 0B 0C 00, which reversed is what Written holds.
            Assert.Equal(0u, write.Invoke(typeof(MemoryDesFire), IntPtr.Zero, fields, updated));
            // a buffer is sized by its length parameter, padded with zeros and reversed on the way in
            Assert.Equal(new byte[] { 0x00, 0x0C, 0x0B, 0x0A }, MemoryDesFire.Written);

            var keyVersion = Prototype("GetKeyVersion");
            // KeyNumber is left fixed at 3, not taken from the record.
            keyVersion.Params[0].FixedValue = new byte[] { 3 };
            Param(keyVersion, "KeyVersion");
            Assert.Equal(0x1AEu, keyVersion.Invoke(typeof(MemoryDesFire), IntPtr.Zero, fields, updated));
            Assert.Equal("19", updated["KeyVersion"]);
            // A type without a GetKeyVersion method makes Invoke return null.
            Assert.Null(keyVersion.Invoke(typeof(DesFireCommandTests), IntPtr.Zero, fields, updated));
        }
    }
}
