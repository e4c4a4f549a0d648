/*
 * Holds a variable-length byte array, either fixed or kept as text in a field dictionary through
 * CompositeValue, and converts it between bytes, typed values and formatted strings according to
 * DataType. Numbers are stored big-endian: FormattedStringToT and SetDataValue reverse
 * BitConverter's output, and ToT reverses a copy before reading it back. GetDataValue and
 * SetDataValue are the typed entry points. FixedString and the dictionary go through
 * TtoFormattedString and FormattedStringToT. Most conversion failures come back as empty strings
 * or null rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using SyneRa.Exceptions;

namespace Dalladex.Encoder.DataObjects
{
    public class CompositeByteArray : CompositeValue<byte[]>
    {
        /// <summary>
        /// SetDataValue uses this to interpret the object it is given, while DataType drives
        /// formatting and reading back.
        /// </summary>
        public DataType FieldType { get; set; }

        public enum EResponse
        {
            No,
            Yes
        }
        public EResponse Response { get; set; }

        public int FieldLength { get; set; }

        protected override string BytesToString(byte[] value)
        {
            try
            {
                // Hex digits with BitConverter's dashes removed, so {0x0A, 0xFF} gives "0AFF";
                // null gives an empty string.
                return value != null ? BitConverter.ToString(value).Replace("-", "") : "";

            }
            catch (Exception exception)
            {
                return null;
            }
        }

        protected override byte[] StringToBytes(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                // An odd digit count gets a leading zero so that each pair maps to one byte: "ABC"
                // becomes "0ABC" and then {0x0A, 0xBC}.
                if (value.Length % 2 != 0)
                {
                    value = "0" + value;
                }
                var bytes = new byte[value.Length / 2];
                for (int i = 0; i < value.Length; i = i + 2)
                {
                    bytes[i / 2] = byte.Parse(value.Substring(i, 2),
                        System.Globalization.NumberStyles.HexNumber);
                }
                return bytes;
            }
            catch (Exception exception)
            {
                // A single non-hex pair makes the whole conversion return null.
                return null;
            }
        }

        private static string ToText(byte[] value)
        {
            string res = string.Empty;
            for (int i = 0; i < value.Length; i++)
                res += ((char)value[i]).ToString();
            return res;
        }

        public static object ToT(DataType dataType, byte[] value)
        {
            // Null yields an empty string rather than null, which TtoFormattedString turns into
            // empty text.
            if (value == null)
                return string.Empty;
            // Works on a copy because Array.Reverse below reverses in place and would otherwise
            // alter the caller's stored bytes.
            value = (byte[])value.Clone();
            try
            {
                switch (dataType)
                {
                    case DataType.Hex:
                        return value;
                    case DataType.Int16:
                        // Reversing turns stored big-endian bytes into BitConverter's order on a
                        // little-endian machine, so {0x01, 0x02} gives 258. BitConverter reads
                        // from the start of the reversed array, so when there are extra bytes the
                        // last ones of the original count. Too few bytes throw and end in the
                        // catch.
                        Array.Reverse(value);
                        return BitConverter.ToInt16(value, 0);
                    case DataType.Int32:
                        Array.Reverse(value);
                        return BitConverter.ToInt32(value, 0);
                    case DataType.Int64:
                        Array.Reverse(value);
                        return BitConverter.ToInt64(value, 0);
                    case DataType.UInt8:
                        // A single byte needs no reversal; an empty array throws and ends in the
                        // catch.
                        return value[0];
                    case DataType.UInt16:
                        Array.Reverse(value);
                        return BitConverter.ToUInt16(value, 0);
                    case DataType.UInt32:
                        Array.Reverse(value);
                        return BitConverter.ToUInt32(value, 0);
                    case DataType.UInt64:
                        Array.Reverse(value);
                        return BitConverter.ToUInt64(value, 0);
                    case DataType.Text:
                        return ToText(value);

                    default:
                        return string.Empty;
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return string.Empty;
            }
        }

        protected override string TtoFormattedString(byte[] value)
        {            
            var o = ToT(DataType, value);
            // Hex returns the byte array itself, which is shown as hex digits; every other result
            // is a number or a string and goes through Convert.ToString.
            if (o is byte[])
                return BytesToString(value);
            return Convert.ToString(o);            
        }

        public object GetDataValue(Dictionary<string, string> fieldValues = null)
        {
            // Reads the fixed or dictionary value and converts it with DataType, so the caller
            // gets a number, a string or a byte array boxed as object.
            var value = GetValue(fieldValues);
            return ToT(DataType, value);
        }

        protected override byte[] FormattedStringToT(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                // Numbers are parsed as decimal and written big-endian: for Int16 on a
                // little-endian machine, "258" gives {0x02, 0x01} from BitConverter, which is
                // reversed to {0x01, 0x02}.
                switch (DataType)
                {
                    case DataType.Hex:
                        return StringToBytes(value);
                    case DataType.UInt8:
                        var bytes = new byte[1];
                        // byte.Parse limits UInt8 to 0 through 255; larger values throw and return
                        // null.
                        bytes[0] = byte.Parse(value);
                        return bytes;
                    case DataType.Int16:
                        bytes = BitConverter.GetBytes(short.Parse(value));
                        Array.Reverse(bytes);
                        return bytes;
                    case DataType.Int32:
                        bytes = BitConverter.GetBytes(int.Parse(value));
                        Array.Reverse(bytes);
                        return bytes;
                    case DataType.Int64:
                        bytes = BitConverter.GetBytes(long.Parse(value));
                        Array.Reverse(bytes);
                        return bytes;
                    case DataType.UInt16:
                        bytes = BitConverter.GetBytes(ushort.Parse(value));
                        Array.Reverse(bytes);
                        return bytes;
                    case DataType.UInt32:
                        bytes = BitConverter.GetBytes(uint.Parse(value));
                        Array.Reverse(bytes);
                        return bytes;
                    case DataType.UInt64:
                        bytes = BitConverter.GetBytes(ulong.Parse(value));
                        Array.Reverse(bytes);
                        return bytes;
                    case DataType.Text:
                        // Text is encoded as UTF-8 here, while ToT reads one char per byte, so
                        // only ASCII text reads back unchanged.
                        return Encoding.UTF8.GetBytes(value);

                    default:
                        return null;
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return null;
            }
        }

        /// <summary>
        /// Bytes come out in BitConverter's machine order (SetDataValue turns numbers big-endian),
        /// and the casts need the exact boxed type, so an int passed for Int16 fails and yields
        /// null.
        /// </summary>
        private static byte[] FromT(DataType dataType, object value)
        {

            try
            {
                switch (dataType)
                {
                    case DataType.Hex:
                        // Hex hands back the caller's own array, not a copy, so a Fixed value ends
                        // up sharing it.
                        return (byte[])value;
                    case DataType.UInt8:
                        return new[] { (byte)value };
                    case DataType.Int16:
                        return BitConverter.GetBytes((short)value);
                    case DataType.Int32:
                        return BitConverter.GetBytes((int)value);
                    case DataType.Int64:
                        return BitConverter.GetBytes((long)value);
                    case DataType.UInt16:
                        return BitConverter.GetBytes((ushort)value);
                    case DataType.UInt32:
                        return BitConverter.GetBytes((uint)value);
                    case DataType.UInt64:
                        return BitConverter.GetBytes((ulong)value);
                    case DataType.Text:
                        return Encoding.UTF8.GetBytes((string)value);
                    default:
                        return null;
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return null;
            }
        }

        public void SetDataValue(object oValue, Dictionary<string, string> fieldValues = null)
        {
            // A null object leaves the stored value untouched rather than clearing it.
            if (oValue == null)
                return;

            // Converted using FieldType, not DataType, while SetValue formats the result using
            // DataType. Numbers are stored big-endian, as FormattedStringToT writes them and ToT
            // reads them.
            byte[] value = FromT(this.FieldType, oValue);
            if (value != null && IsNumericDataType(this.FieldType))
                Array.Reverse(value);
            SetValue(value, fieldValues);
        }

        public override ArrayList GetSupportedDataTypes()
        {
            // Every DataType except Undefined.
            return new ArrayList() { DataType.Hex, DataType.Text, DataType.Int16, DataType.Int32, DataType.Int64, DataType.UInt8, DataType.UInt16, DataType.UInt32, DataType.UInt64 };
        }
    }
}
