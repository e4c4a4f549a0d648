using System;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.SmartCommandControls {
    /// <summary>
    /// Editor of an APDU data field (CompositeByteArray): a fixed value in hex, as text or as a number, or a
    /// record field. An empty hex or text value sends no data.
    /// </summary>
    public class CompositeByteArrayCtl : CompositeValueCtl<byte[]> {
        protected override void CheckFixedString(string text, DataType dataType) {
            switch (dataType) {
                case DataType.Hex:
                    foreach (char digit in text) {
                        if (!Uri.IsHexDigit(digit)) { throw new FormatException("'" + text + "' is no hex value."); }
                    }
                    break;
                case DataType.Text:
                    break;
                case DataType.Int16:
                    short.Parse(text);
                    break;
                case DataType.Int32:
                    int.Parse(text);
                    break;
                case DataType.Int64:
                    long.Parse(text);
                    break;
                case DataType.UInt8:
                    byte.Parse(text);
                    break;
                case DataType.UInt16:
                    ushort.Parse(text);
                    break;
                case DataType.UInt32:
                    uint.Parse(text);
                    break;
                case DataType.UInt64:
                    ulong.Parse(text);
                    break;
                default:
                    throw new FormatException(dataType + " is no format of a fixed value.");
            }
        }
    }
}
