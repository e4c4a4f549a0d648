// Stands in for ThingMagic.Reader and SerialReader (ThingMagic Mercury API): keeps the reader's parameters; each connect and tag write is appended to /tmp/dalladex-mercury.log; no RFID device is reached.
using System;
using System.Collections.Generic;
using System.IO;

namespace ThingMagic
{
    /// <summary>
    /// A reader named by a "tmr://" URI. A path after "tmr:///" names a serial reader.
    /// </summary>
    public class Reader
    {
        private const string Log = "/tmp/dalladex-mercury.log";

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
            File.AppendAllText(Log, "Connect " + _uri + Environment.NewLine);
        }

        public void Destroy()
        {
            _connected = false;
        }

        public void ParamSet(string key, object value)
        {
            _parameters[key] = value;
        }

        /// <summary>
        /// The target filter is ignored and no tag is changed; the only check is that Connect was
        /// called and Destroy was not called after it.
        /// </summary>
        public void WriteTag(object target, TagData epc)
        {
            if (!_connected)
            {
                throw new InvalidOperationException("The reader is not connected.");
            }

            _lastWrittenTag = epc;
            _parameters.TryGetValue("/reader/tagop/antenna", out object antenna);
            _parameters.TryGetValue("/reader/tagop/protocol", out object protocol);
            File.AppendAllText(Log, "WriteTag " + _uri + " antenna=" + antenna + " protocol=" + protocol + " epc=" + epc + Environment.NewLine);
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

        public override string ToString()
        {
            return BitConverter.ToString(_epcBytes).Replace("-", string.Empty);
        }
    }
}
