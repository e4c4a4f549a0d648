// Stands in for ThingMagic.Reader and SerialReader (ThingMagic Mercury API): keeps the reader's parameters and the last tag written; no RFID device is reached.
using System;
using System.Collections.Generic;

namespace ThingMagic
{
    /// <summary>
    /// A reader named by a "tmr://" URI. A path after "tmr:///" names a serial reader.
    /// </summary>
    public class Reader
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        private string _uri;
        private bool _connected;
        private TagData _lastWrittenTag;

        public static Reader Create(string uriString)
        {
            if (uriString == null || !uriString.StartsWith("tmr://", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Unsupported reader URI: " + uriString);
            }

            Reader reader = uriString.StartsWith("tmr:///", StringComparison.OrdinalIgnoreCase) ? new SerialReader() : new Reader();
            reader._uri = uriString;
            return reader;
        }

        public void Connect()
        {
            _connected = true;
        }

        public void Destroy()
        {
            _connected = false;
        }

        public void ParamSet(string key, object value)
        {
            _parameters[key] = value;
        }

        public void WriteTag(object target, TagData epc)
        {
            if (!_connected)
            {
                throw new InvalidOperationException("The reader is not connected.");
            }

            _lastWrittenTag = epc;
        }
    }

    public class SerialReader : Reader
    {
    }

    public enum TagProtocol
    {
        GEN2
    }

    public class TagData
    {
        public TagData(string hexEpc)
        {
            _epcBytes = new byte[hexEpc.Length / 2];
            for (int i = 0; i < _epcBytes.Length; i++)
            {
                _epcBytes[i] = Convert.ToByte(hexEpc.Substring(2 * i, 2), 16);
            }
        }

        private readonly byte[] _epcBytes;
    }
}
