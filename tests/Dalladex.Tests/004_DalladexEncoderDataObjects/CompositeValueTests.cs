/*
 * Tests how CompositeByte and CompositeByteArray turn record text into bytes and back. A value
 * comes from its fixed value or from the record field named by FieldName in a string dictionary,
 * and DataType decides the byte form; writes go back into the same dictionary, replacing the field
 * or appending to it per UpdateMethod. Expected bytes are written as hex strings and turned into
 * bytes by a Hex-typed array, so each case reads as one row.
 */
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Xunit;

namespace Dalladex.Tests.Encoder
{
    public class CompositeValueTests
    {
        /// <summary>
        /// Numbers are big-endian at their type's width: 258 as UInt16 is 01 02, -2 as Int16 is
        /// two's complement FF FE, 72623859790382856 is 0x0102030405060708; text is its character
        /// bytes, "Az" being 41 7A.
        /// </summary>
        [Theory]
        [InlineData(DataType.Text, "Az", "417A")]
        [InlineData(DataType.UInt8, "200", "C8")]
        [InlineData(DataType.Int16, "-2", "FFFE")]
        [InlineData(DataType.UInt16, "258", "0102")]
        [InlineData(DataType.Int32, "1", "00000001")]
        [InlineData(DataType.UInt32, "4294967295", "FFFFFFFF")]
        [InlineData(DataType.Int64, "-1", "FFFFFFFFFFFFFFFF")]
        [InlineData(DataType.UInt64, "72623859790382856", "0102030405060708")]
        public void RecordTextTurnsIntoBigEndianBytesAndBackPerDataType(DataType dataType, string text, string hex)
        {
            var fields = new Dictionary<string, string> { { "Card", text } };
            var value = new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Card", DataType = dataType };
            // Setting FixedString on a Hex array parses the expected hex into FixedValue bytes.
            var hexValue = new CompositeByteArray { DataType = DataType.Hex, FixedString = hex };

            Assert.Equal(hexValue.FixedValue, value.GetValue(fields));
            // GetDataValue gives the typed value, and its text must equal the original record
            // text.
            Assert.Equal(text, System.Convert.ToString(value.GetDataValue(fields)));

            // Writing the bytes back must rebuild the same record text, closing the round trip.
            value.SetValue(hexValue.FixedValue, fields);
            Assert.Equal(text, fields["Card"]);
        }

        [Fact]
        public void ValuesComeFromTheFixedValueOrTheRecordAndAreWrittenBackByUpdateMethod()
        {
            var fields = new Dictionary<string, string> { { "Serial", "0A" } };
            var fixedByte = new CompositeByte { ValueType = CompositeValueType.Fixed, DataType = DataType.Hex, FixedString = "CA" };
            var fieldByte = new CompositeByte { ValueType = CompositeValueType.Database, FieldName = "Serial", DataType = DataType.Hex };
            // A fixed value ignores the record: CA comes from FixedString even though the record
            // holds 0A.
            Assert.Equal(0xCA, fixedByte.GetValue(fields));
            Assert.Equal(0x0A, fieldByte.GetValue(fields));
            // A field missing from the record reads as 0 instead of throwing.
            Assert.Equal(0, new CompositeByte { ValueType = CompositeValueType.Database, FieldName = "Missing" }.GetValue(fields));
            // Setting FixedValue on a UInt8 byte also sets FixedString, as decimal text.
            Assert.Equal("200", new CompositeByte { DataType = DataType.UInt8, FixedValue = 200 }.FixedString);
            // Odd-length hex gets a leading zero: ABC becomes 0A BC.
            Assert.Equal(new byte[] { 0x0A, 0xBC }, new CompositeByteArray { DataType = DataType.Hex, FixedString = "ABC" }.FixedValue);

            var append = new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Serial", DataType = DataType.Hex, UpdateMethod = UpdateMethod.Append };
            // Append adds the new bytes' text after what the field holds: 0A then 1B gives 0A1B.
            append.SetValue(new byte[] { 0x1B }, fields);
            Assert.Equal("0A1B", fields["Serial"]);
            // Without UpdateMethod the field is assigned, and a field not yet in the record is
            // added.
            var assign = new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Uid", DataType = DataType.Hex };
            assign.SetValue(new byte[] { 0x04, 0xA1 }, fields);
            Assert.Equal("04A1", fields["Uid"]);
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = " ", DataType = DataType.Hex }.SetValue(new byte[] { 1 }, fields);
            // A blank field name (a single space) writes nothing, so only Serial and Uid are in
            // the record.
            Assert.Equal(2, fields.Count);
        }

        [Fact]
        public void EncoderResultsAreStoredAsTheNumbersTheyAre()
        {
            var fields = new Dictionary<string, string>();
            // SetDataValue takes a typed value; FieldType names the type passed in and DataType
            // the form stored, so 1000u is stored as decimal 1000 and (short)258 with Hex as 0102.
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Value", FieldType = DataType.UInt32, DataType = DataType.UInt32 }.SetDataValue(1000u, fields);
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Hex", FieldType = DataType.Int16, DataType = DataType.Hex }.SetDataValue((short)258, fields);
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Name", FieldType = DataType.Text, DataType = DataType.Text }.SetDataValue("Ann", fields);
            Assert.Equal("1000", fields["Value"]);
            Assert.Equal("0102", fields["Hex"]);
            Assert.Equal("Ann", fields["Name"]);
        }
    }
}
