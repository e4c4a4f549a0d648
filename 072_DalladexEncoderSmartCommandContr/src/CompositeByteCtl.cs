using System;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.SmartCommandControls {
    /// <summary>
    /// Editor of a one-byte APDU parameter (CompositeByte): a fixed value in hex or as a number from 0 to 255,
    /// or a record field.
    /// </summary>
    public class CompositeByteCtl : CompositeValueCtl<byte> {
        protected override void CheckFixedString(string text, DataType dataType) {
            switch (dataType) {
                case DataType.Hex:
                    Convert.ToByte(text, 16);
                    break;
                case DataType.UInt8:
                    byte.Parse(text);
                    break;
                default:
                    throw new FormatException(dataType + " is no format of a byte.");
            }
        }
    }
}
