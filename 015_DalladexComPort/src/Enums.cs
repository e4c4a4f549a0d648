/*
 * Defines the fixed choices for a serial port setup. The values in ComPorts, ComDataBits and
 * ComBaudRate equal the quantity named, while ComParity and ComStopBits use codes starting at zero
 * and carry Description text for display lookups.
 */
using System.ComponentModel;

namespace Dalladex.ComPort
{
    public enum ComPorts
    {
        Com1 = 1,
        Com2 = 2,
        Com3 = 3,
        Com4 = 4,
        Com5 = 5,
        Com6 = 6,
        Com7 = 7,
        Com8 = 8,
        Com9 = 9,
        Com10 = 10,
        Com11 = 11,
        Com12 = 12,
        Com13 = 13,
        Com14 = 14,
        Com15 = 15,
        Com16 = 16,
        Com17 = 17,
        Com18 = 18,
        Com19 = 19,
        Com20 = 20,
        Com21 = 21,
        Com22 = 22,
        Com23 = 23,
        Com24 = 24,
        Com25 = 25,
        Com26 = 26,
        Com27 = 27,
        Com28 = 28,
        Com29 = 29,
        Com30 = 30,
        Com31 = 31,
        Com32 = 32
    }

    public enum ComDataBits
    {
        ComDataBits4 = 4,
        ComDataBits5 = 5,
        ComDataBits6 = 6,
        ComDataBits7 = 7,
        ComDataBits8 = 8
    }

    /// <summary>
    /// Each member's value is the rate itself, so (int)ComBaudRate.ComBaudRate57600 is 57600.
    /// </summary>
    public enum ComBaudRate
    {
        ComBaudRate1200 = 1200,
        ComBaudRate2400 = 2400,
        ComBaudRate4800 = 4800,
        ComBaudRate9600 = 9600,
        ComBaudRate19200 = 19200,
        ComBaudRate38400 = 38400,
        ComBaudRate57600 = 57600,
        ComBaudRate115200 = 115200
    }

    /// <summary>
    /// Space is 3 and Mark is 4; these integers are what CommPortSettings reads from XML.
    /// </summary>
    public enum ComParity
    {
        [Description("None")] ComParityNone = 0,
        [Description("Even")] ComParityEven = 1,
        [Description("Odd")] ComParityOdd = 2,
        [Description("Space")] ComParitySpace = 3,
        [Description("Mark")] ComParityMark = 4
    }

    /// <summary>
    /// The integer is an index, not the count: ComStopBits15 is 1, and its Description "1.5" gives
    /// the actual value.
    /// </summary>
    public enum ComStopBits
    {
        [Description("1")] ComStopBits1 = 0,
        [Description("1.5")] ComStopBits15 = 1,
        [Description("2")] ComStopBits2 = 2
    }
}
