using System;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.Devices
{
    /// <summary>
    /// The encoder that the settings describe: the PC/SC reader by name, whether it sits in the card printer and at
    /// which station, and how to talk to the card. It is saved as the EncoderDevice element of the settings XML.
    /// </summary>
    [Serializable]
    public class EncoderDevice
    {
        public EncoderDevice()
        {
            Name = string.Empty;
            // What the settings window shows for a device that has no share mode or protocol yet.
            CardShareMode = Pcsc.CardShareMode.Exclusive;
            CardProtocol = Pcsc.CardProtocol.Tx;
        }

        public string Name { get; set; }

        public bool IsEncoderInPrinter { get; set; }

        public EncoderStation Station { get; set; }

        public Pcsc.CardShareMode CardShareMode { get; set; }

        public Pcsc.CardProtocol CardProtocol { get; set; }

        public SecureCommunicationMethod SecureCommunicationMode { get; set; }
    }
}
