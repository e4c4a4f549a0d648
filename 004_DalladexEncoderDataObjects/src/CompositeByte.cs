/*
 * Stores one byte, either as a fixed value or as text in a field dictionary through
 * CompositeValue, and converts it in two ways: Hex as two hex digits and UInt8 as a decimal
 * number. Any other DataType, or any failure, formats as an empty string and parses as 0.
 */
using System;
using System.Collections;

namespace Dalladex.Encoder.DataObjects
{
    public class CompositeByte : CompositeValue<Byte>
    {
        protected override string BytesToString(byte value)
        {
            byte[] bytes = new byte[1];
            bytes[0] = value;                          
            // BitConverter.ToString on a one-byte array gives two uppercase hex digits, so 10
            // becomes "0A".
            return BitConverter.ToString(bytes);
        }

        protected override byte StringToBytes(string value)
        {
            return Convert.ToByte(value, 16);
        }      

        protected override string TtoFormattedString(byte value)
        {
            try
            {
                switch (DataType)
                {
                    case DataType.Hex:
                        return BytesToString(value);
                    case DataType.UInt8:
                        return ((uint)value).ToString();
                    default:
                        return String.Empty;
                }
            }
            catch (Exception exception)
            {
                return String.Empty;
            }
        }

        protected override byte FormattedStringToT(string value)
        {
            try
            {
                switch (DataType)
                {
                    case DataType.Hex:
                        return StringToBytes(value);
                    case DataType.UInt8:
                        // Keeps only the first byte BitConverter writes; on a little-endian
                        // machine that is the low byte, so "300" (0x12C) gives 44 (0x2C).
                        return BitConverter.GetBytes(uint.Parse(value))[0];
                    default:
                        return 0;
                }
            }
            catch (Exception exception)
            {
                return 0;
            }
        }

        public override ArrayList GetSupportedDataTypes()
        {
            return new ArrayList() { DataType.Hex, DataType.UInt8 };            
        }
    }
}
