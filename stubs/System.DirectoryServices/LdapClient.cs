// Stands in for the LDAP v3 client under ADSI's LDAP provider: simple bind and search (RFC 4511, filters as RFC 4515).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace System.DirectoryServices
{
    /// <summary>
    /// One connection to a directory server, read and written in turn on the calling thread.
    /// </summary>
    internal sealed class LdapClient : IDisposable
    {
        internal const int ScopeBase = 0;
        internal const int ScopeSubtree = 2;
        private const int InvalidCredentials = 49;

        private readonly TcpClient _tcp;
        private readonly Stream _stream;
        private int _messageId;

        internal LdapClient(string host, int port, TimeSpan timeout)
        {
            _tcp = new TcpClient();
            if (timeout > TimeSpan.Zero)
            {
                _tcp.ReceiveTimeout = _tcp.SendTimeout = (int)timeout.TotalMilliseconds;
            }
            _tcp.Connect(host, port);
            _stream = _tcp.GetStream();
        }

        /// <summary>
        /// A simple bind; an empty name is an anonymous bind. A refused login throws ADSI's logon failure.
        /// </summary>
        internal void Bind(string name, string password)
        {
            // Always a simple bind, with the password sent as given over the plain connection,
            // whatever the entry's AuthenticationType; in .NET a DirectoryEntry binds securely
            // (Negotiate) by default instead.
            Send(Tlv(0x60, Integer(3), OctetString(name), Tlv(0x80, Encoding.UTF8.GetBytes(password))));
            var response = Receive();
            CheckResult(response.Item2);
        }

        /// <summary>
        /// The entries found, each its DN and its attributes (names compare without case). Null attributes: all.
        /// </summary>
        internal List<KeyValuePair<string, Dictionary<string, List<string>>>> Search(string baseDn, int scope, string filter, string[] attributes, int timeLimitSeconds)
        {
            var attributeList = new List<byte[]>();
            foreach (var attribute in attributes ?? new string[0])
            {
                attributeList.Add(OctetString(attribute));
            }
            Send(Tlv(0x63, OctetString(baseDn), Tlv(0x0A, scope), Tlv(0x0A, 0), Integer(0), Integer(timeLimitSeconds), Tlv(0x01, 0),
                ParseFilter(filter), Tlv(0x30, attributeList.ToArray())));

            var entries = new List<KeyValuePair<string, Dictionary<string, List<string>>>>();
            while (true)
            {
                var response = Receive();
                if (response.Item1 == 0x64)
                {
                    var reader = new BerReader(response.Item2);
                    var dn = reader.ReadString();
                    var values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                    var attributeReader = new BerReader(reader.Read().Item2);
                    while (attributeReader.More)
                    {
                        var attribute = new BerReader(attributeReader.Read().Item2);
                        var name = attribute.ReadString();
                        var valueReader = new BerReader(attribute.Read().Item2);
                        var list = new List<string>();
                        while (valueReader.More)
                        {
                            // Every value is decoded as UTF-8 text, so binary attributes come back
                            // as strings and integer attributes such as userAccountControl as
                            // their decimal text, unlike ADSI, whose search results give byte
                            // arrays and integers for them.
                            list.Add(valueReader.ReadString());
                        }
                        values[name] = list;
                    }
                    entries.Add(new KeyValuePair<string, Dictionary<string, List<string>>>(dn, values));
                }
                else if (response.Item1 == 0x65)
                {
                    CheckResult(response.Item2);
                    return entries;
                }
            }
        }

        public void Dispose()
        {
            try
            {
                Send(new byte[] { 0x42, 0x00 });
            }
            catch (IOException)
            {
            }
            _tcp.Close();
        }

        private static void CheckResult(byte[] ldapResult)
        {
            var reader = new BerReader(ldapResult);
            var code = reader.ReadInteger();
            reader.ReadString();
            var message = reader.ReadString();
            if (code == InvalidCredentials)
            {
                throw new COMException("The user name or password is incorrect.", unchecked((int)0x8007052E));
            }
            if (code != 0)
            {
                // Every other nonzero result code gives the generic 0x80004005, whereas ADSI gives
                // a distinct HRESULT for each LDAP error, such as 0x80072030 for an object that is
                // not there.
                throw new COMException("The server returned LDAP result " + code + ". " + message, unchecked((int)0x80004005));
            }
        }

        private void Send(byte[] protocolOp)
        {
            var message = Tlv(0x30, Integer(++_messageId), protocolOp);
            _stream.Write(message, 0, message.Length);
            _stream.Flush();
        }

        /// <summary>The protocol operation of the next message: its tag and contents.</summary>
        private Tuple<int, byte[]> Receive()
        {
            var message = new BerReader(ReadTlv(_stream).Item2);
            message.ReadInteger();
            return message.Read();
        }

        #region BER

        private static byte[] Tlv(int tag, params byte[][] contents)
        {
            var body = new MemoryStream();
            foreach (var content in contents)
            {
                body.Write(content, 0, content.Length);
            }
            var result = new MemoryStream();
            result.WriteByte((byte)tag);
            var length = (int)body.Length;
            if (length < 0x80)
            {
                result.WriteByte((byte)length);
            }
            else
            {
                var bytes = BitConverter.GetBytes(length);
                Array.Reverse(bytes);
                var skip = 0;
                while (bytes[skip] == 0)
                {
                    skip++;
                }
                result.WriteByte((byte)(0x80 | (4 - skip)));
                result.Write(bytes, skip, 4 - skip);
            }
            body.WriteTo(result);
            return result.ToArray();
        }

        private static byte[] Tlv(int tag, int value)
        {
            var bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            var skip = 0;
            while (skip < 3 && ((bytes[skip] == 0 && bytes[skip + 1] < 0x80) || (bytes[skip] == 0xFF && bytes[skip + 1] >= 0x80)))
            {
                skip++;
            }
            var content = new byte[4 - skip];
            Array.Copy(bytes, skip, content, 0, content.Length);
            return Tlv(tag, content);
        }

        private static byte[] Integer(int value)
        {
            return Tlv(0x02, value);
        }

        private static byte[] OctetString(string value)
        {
            return Tlv(0x04, Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        private static Tuple<int, byte[]> ReadTlv(Stream stream)
        {
            var tag = ReadByte(stream);
            var length = ReadByte(stream);
            if (length >= 0x80)
            {
                var count = length & 0x7F;
                length = 0;
                for (var i = 0; i < count; i++)
                {
                    length = (length << 8) | ReadByte(stream);
                }
            }
            var content = new byte[length];
            for (var read = 0; read < length;)
            {
                var got = stream.Read(content, read, length - read);
                if (got <= 0)
                {
                    throw new IOException("The directory server closed the connection.");
                }
                read += got;
            }
            return Tuple.Create(tag, content);
        }

        private static int ReadByte(Stream stream)
        {
            var value = stream.ReadByte();
            if (value < 0)
            {
                throw new IOException("The directory server closed the connection.");
            }
            return value;
        }

        private sealed class BerReader
        {
            private readonly MemoryStream _stream;

            internal BerReader(byte[] content)
            {
                _stream = new MemoryStream(content);
            }

            internal bool More
            {
                get { return _stream.Position < _stream.Length; }
            }

            internal Tuple<int, byte[]> Read()
            {
                return ReadTlv(_stream);
            }

            internal string ReadString()
            {
                return Encoding.UTF8.GetString(Read().Item2);
            }

            internal int ReadInteger()
            {
                var content = Read().Item2;
                var value = (content.Length > 0 && content[0] >= 0x80) ? -1 : 0;
                foreach (var b in content)
                {
                    value = (value << 8) | b;
                }
                return value;
            }
        }

        #endregion

        #region Filters (RFC 4515)

        private static byte[] ParseFilter(string filter)
        {
            filter = (filter ?? string.Empty).Trim();
            if (!filter.StartsWith("("))
            {
                filter = "(" + filter + ")";
            }
            var position = 0;
            var result = ParseFilter(filter, ref position);
            if (position != filter.Length)
            {
                throw new ArgumentException("The search filter is invalid: " + filter);
            }
            return result;
        }

        private static byte[] ParseFilter(string filter, ref int position)
        {
            Expect(filter, ref position, '(');
            byte[] result;
            var kind = position < filter.Length ? filter[position] : ')';
            if (kind == '&' || kind == '|' || kind == '!')
            {
                position++;
                var children = new List<byte[]>();
                while (position < filter.Length && filter[position] == '(')
                {
                    children.Add(ParseFilter(filter, ref position));
                }
                if (kind == '!' && children.Count != 1)
                {
                    throw new ArgumentException("The search filter is invalid: " + filter);
                }
                result = Tlv(kind == '&' ? 0xA0 : kind == '|' ? 0xA1 : 0xA2, children.ToArray());
            }
            else
            {
                var end = filter.IndexOf(')', position);
                if (end < 0)
                {
                    throw new ArgumentException("The search filter is invalid: " + filter);
                }
                result = ParseItem(filter.Substring(position, end - position));
                position = end;
            }
            Expect(filter, ref position, ')');
            return result;
        }

        private static byte[] ParseItem(string item)
        {
            var equals = item.IndexOf('=');
            if (equals < 1)
            {
                throw new ArgumentException("The search filter item is invalid: " + item);
            }
            var value = item.Substring(equals + 1);
            var operation = item[equals - 1];
            var attribute = OctetString(item.Substring(0, operation == '>' || operation == '<' || operation == '~' ? equals - 1 : equals));
            switch (operation)
            {
                case '>':
                    return Tlv(0xA5, attribute, Tlv(0x04, Unescape(value)));
                case '<':
                    return Tlv(0xA6, attribute, Tlv(0x04, Unescape(value)));
                case '~':
                    return Tlv(0xA8, attribute, Tlv(0x04, Unescape(value)));
            }
            if (value == "*")
            {
                return Tlv(0x87, Encoding.UTF8.GetBytes(item.Substring(0, equals)));
            }

            var parts = value.Split('*');
            if (parts.Length == 1)
            {
                return Tlv(0xA3, attribute, Tlv(0x04, Unescape(value)));
            }
            var substrings = new List<byte[]>();
            for (var i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length > 0)
                {
                    substrings.Add(Tlv(i == 0 ? 0x80 : i == parts.Length - 1 ? 0x82 : 0x81, Unescape(parts[i])));
                }
            }
            return Tlv(0xA4, attribute, Tlv(0x30, substrings.ToArray()));
        }

        /// <summary>A value with its \XX escapes turned back into bytes.</summary>
        private static byte[] Unescape(string value)
        {
            var bytes = new MemoryStream();
            var plain = new StringBuilder();
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] != '\\' || i + 2 >= value.Length)
                {
                    plain.Append(value[i]);
                    continue;
                }
                var encoded = Encoding.UTF8.GetBytes(plain.ToString());
                bytes.Write(encoded, 0, encoded.Length);
                plain.Clear();
                bytes.WriteByte(Convert.ToByte(value.Substring(i + 1, 2), 16));
                i += 2;
            }
            var rest = Encoding.UTF8.GetBytes(plain.ToString());
            bytes.Write(rest, 0, rest.Length);
            return bytes.ToArray();
        }

        private static void Expect(string filter, ref int position, char character)
        {
            if (position >= filter.Length || filter[position] != character)
            {
                throw new ArgumentException("The search filter is invalid: " + filter);
            }
            position++;
        }

        #endregion
    }
}
