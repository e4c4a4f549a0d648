// Stand-in for SQL Server as the P2000 and AMAG multiMAXImport stand-ins are reached: TDS 7.4 on 127.0.0.1 (pre-login, a SQL log-in to one database, batches, sp_executesql and result sets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace P2000
{
    /// <summary>
    /// One SQL Server with one database and one SQL log-in: each connection is served on its own thread, and the
    /// batches and sp_executesql calls it sends go to the server's own Batch and Rpc, which answer with the tokens made here.
    /// </summary>
    public abstract class TdsServer : IDisposable
    {
        private TcpListener _listener;
        private readonly string _user, _password, _database, _name;

        protected TdsServer(string user, string password, string database, string name)
        {
            _user = user;
            _password = password;
            _database = database;
            _name = name;
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>Listens on 127.0.0.1 at the port given, else at a free one.</summary>
        public void Start(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = _listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        /// <summary>A batch: SQL text alone.</summary>
        protected abstract void Batch(NetworkStream stream, string sql);

        /// <summary>sp_executesql: the statement and its parameters by name, nvarchar as string, int as int, datetime as DateTime.</summary>
        protected abstract void Rpc(NetworkStream stream, string sql, Dictionary<string, object> parameters);

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var loggedIn = false;
                try
                {
                    byte type;
                    for (byte[] message; (message = ReadMessage(stream, out type)) != null; )
                    {
                        if (type == 0x12)
                            // Pre-login: version 15.0, encryption not supported, default instance.
                            Send(stream, new byte[] { 0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 2, 0, 23, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2, 0 });
                        else if (type == 0x10)
                            loggedIn = Login(stream, message);
                        else if (loggedIn && type == 1)
                            Batch(stream, Encoding.Unicode.GetString(message, AllHeaders(message), message.Length - AllHeaders(message)));
                        else if (loggedIn && type == 3)
                            Rpc(stream, message);
                        else
                            return;
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private static byte[] ReadMessage(NetworkStream stream, out byte type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            do
            {
                if (!ReadAll(stream, header))
                    return null;
                var body = new byte[(header[2] << 8) + header[3] - 8];
                if (!ReadAll(stream, body))
                    return null;
                type = header[0];
                message.Write(body, 0, body.Length);
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        private static bool ReadAll(NetworkStream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                    return false;
            return true;
        }

        protected static void Send(NetworkStream stream, params byte[][] tokens)
        {
            var body = tokens.SelectMany(t => t).ToArray();
            var length = body.Length + 8;
            stream.Write(new byte[] { 4, 1, (byte)(length >> 8), (byte)length, 0, 0, 1, 0 }, 0, 8);
            stream.Write(body, 0, body.Length);
        }

        /// <summary>LOGIN7: user name at offset 40, password at 44 (nibbles swapped, then xor 0xA5), database at 68.</summary>
        private bool Login(NetworkStream stream, byte[] login)
        {
            Func<int, byte[]> field = at => login.Skip(BitConverter.ToUInt16(login, at)).Take(2 * BitConverter.ToUInt16(login, at + 2)).ToArray();
            var user = Encoding.Unicode.GetString(field(40));
            var password = Encoding.Unicode.GetString(field(44).Select(b => (byte)(((b ^ 0xA5) << 4) | ((b ^ 0xA5) >> 4))).ToArray());
            var database = Encoding.Unicode.GetString(field(68));

            if (user != _user || password != _password)
            {
                Send(stream, Error(18456, "Login failed for user '" + user + "'.", false), DoneToken(0xFD, 2, 0, 0));
                return false;
            }
            if (!string.Equals(database, _database, StringComparison.OrdinalIgnoreCase))
            {
                Send(stream, Error(4060, "Cannot open database \"" + database + "\" requested by the login.", false), DoneToken(0xFD, 2, 0, 0));
                return false;
            }

            // The server collation (Latin1_General_CI_AS), then the login acknowledgement for TDS 7.4.
            var collation = new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 };
            var ack = new List<byte> { 1, 0x74, 0, 0, 4, (byte)_name.Length };
            ack.AddRange(Encoding.Unicode.GetBytes(_name));
            ack.AddRange(new byte[] { 15, 0, 0x07, 0xD0 });
            Send(stream, collation, Token(0xAD, ack), DoneToken(0xFD, 0, 0, 0));
            return true;
        }

        /// <summary>An RPC request: only sp_executesql (procedure id 10), its first parameter the statement, its second the declarations.</summary>
        private void Rpc(NetworkStream stream, byte[] message)
        {
            var reader = new BinaryReader(new MemoryStream(message));
            reader.ReadBytes(AllHeaders(message));
            if (reader.ReadUInt16() != 0xFFFF || reader.ReadUInt16() != 10)
                throw new IOException("only sp_executesql is answered");
            reader.ReadUInt16();

            var parameters = new List<KeyValuePair<string, object>>();
            while (reader.BaseStream.Position < message.Length)
                parameters.Add(ReadParameter(reader));
            Rpc(stream, (string)parameters[0].Value, parameters.Skip(2).ToDictionary(p => p.Key, p => p.Value));
        }

        private static KeyValuePair<string, object> ReadParameter(BinaryReader reader)
        {
            var name = Encoding.Unicode.GetString(reader.ReadBytes(2 * reader.ReadByte()));
            reader.ReadByte();
            var type = reader.ReadByte();
            if (type == 0x26 || type == 0x6F)
            {
                // intn and datetimen: the largest length, then the value's length (0 for NULL) and its bytes.
                reader.ReadByte();
                var value = reader.ReadBytes(reader.ReadByte());
                return new KeyValuePair<string, object>(name, value.Length == 0 ? null : type == 0x26 ? BitConverter.ToInt32(value, 0) : (object)ToDateTime(value));
            }
            if (type != 0xE7)
                throw new IOException("only int, datetime and nvarchar parameters are answered");
            var maxLength = reader.ReadUInt16();
            reader.ReadBytes(5);

            if (maxLength != 0xFFFF)
            {
                var length = reader.ReadUInt16();
                return new KeyValuePair<string, object>(name, length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length)));
            }

            // nvarchar(max): total length, then chunks up to a zero-length one.
            if (reader.ReadUInt64() == ulong.MaxValue)
                return new KeyValuePair<string, object>(name, null);
            var data = new MemoryStream();
            for (uint chunk; (chunk = reader.ReadUInt32()) != 0; )
                data.Write(reader.ReadBytes((int)chunk), 0, (int)chunk);
            return new KeyValuePair<string, object>(name, Encoding.Unicode.GetString(data.ToArray()));
        }

        /// <summary>datetime: days since 1900-01-01, then three hundredths of a second since midnight.</summary>
        private static DateTime ToDateTime(byte[] value)
        {
            return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(value, 0)).AddMilliseconds(BitConverter.ToUInt32(value, 4) * 10 / 3.0);
        }

        private static int AllHeaders(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        /// <summary>
        /// A result set: COLMETADATA for the columns (int, string as nvarchar(100), DateTime as datetime, decimal as
        /// numeric(38,0); the identity column, if named, not written), the rows, and DONE with their count. A
        /// table named answers browse mode (SET NO_BROWSETABLE ON) as well: the columns are that table's.
        /// </summary>
        protected static byte[] Rows(IList<KeyValuePair<string, Type>> columns, IEnumerable<object[]> rows, string identity = null, string table = null)
        {
            var tokens = new List<byte> { 0x81 };
            tokens.AddRange(BitConverter.GetBytes((ushort)columns.Count));
            foreach (var column in columns)
            {
                tokens.AddRange(new byte[] { 0, 0, 0, 0, (byte)(column.Key == identity ? 0x11 : 0x09), 0 });
                tokens.AddRange(column.Value == typeof(string) ? new byte[] { 0xE7, 200, 0, 0x09, 0x04, 0xD0, 0x00, 0x34 }
                                : column.Value == typeof(DateTime) ? new byte[] { 0x6F, 8 }
                                : column.Value == typeof(decimal) ? new byte[] { 0x6C, 17, 38, 0 } : new byte[] { 0x26, 4 });
                tokens.Add((byte)column.Key.Length);
                tokens.AddRange(Encoding.Unicode.GetBytes(column.Key));
            }
            if (table != null)
            {
                // TABNAME: one table of one part; COLINFO: each column from table 1, under its own name.
                var name = new List<byte> { 1 };
                name.AddRange(BitConverter.GetBytes((ushort)table.Length));
                name.AddRange(Encoding.Unicode.GetBytes(table));
                tokens.AddRange(Token(0xA4, name));
                tokens.AddRange(Token(0xA5, columns.SelectMany((c, i) => new byte[] { (byte)(i + 1), 1, 0 }).ToList()));
            }
            var count = 0;
            foreach (var row in rows)
            {
                tokens.Add(0xD1);
                for (var i = 0; i < columns.Count; i++)
                    tokens.AddRange(Value(row[i], columns[i].Value));
                count++;
            }
            tokens.AddRange(DoneToken(0xFD, 0x10, 0xC1, count));
            return tokens.ToArray();
        }

        private static byte[] Value(object value, Type type)
        {
            if (value == null)
                return type == typeof(string) ? new byte[] { 0xFF, 0xFF } : new byte[] { 0 };
            if (type == typeof(string))
                return BitConverter.GetBytes((ushort)(2 * ((string)value).Length)).Concat(Encoding.Unicode.GetBytes((string)value)).ToArray();
            if (type == typeof(DateTime))
            {
                var time = (DateTime)value - new DateTime(1900, 1, 1);
                return new byte[] { 8 }.Concat(BitConverter.GetBytes(time.Days)).Concat(BitConverter.GetBytes((uint)Math.Round((time - TimeSpan.FromDays(time.Days)).TotalMilliseconds * 0.3))).ToArray();
            }
            if (type == typeof(decimal))
                return new byte[] { 17, 1 }.Concat(BitConverter.GetBytes((long)(decimal)value)).Concat(new byte[8]).ToArray();
            return new byte[] { 4 }.Concat(BitConverter.GetBytes((int)value)).ToArray();
        }

        protected static byte[] Token(byte type, IList<byte> body)
        {
            return new[] { type }.Concat(BitConverter.GetBytes((ushort)body.Count)).Concat(body).ToArray();
        }

        /// <summary>Line numbers take four bytes once TDS 7.2 or later is acknowledged, two before.</summary>
        protected static byte[] Error(int number, string text, bool loggedIn)
        {
            var body = new List<byte>(BitConverter.GetBytes(number)) { 1, 16 };
            body.AddRange(BitConverter.GetBytes((ushort)text.Length));
            body.AddRange(Encoding.Unicode.GetBytes(text));
            body.AddRange(new byte[loggedIn ? 6 : 4]);
            return Token(0xAA, body);
        }

        protected static byte[] DoneToken(byte type, ushort status, ushort command, long rows)
        {
            return new[] { type }.Concat(BitConverter.GetBytes(status)).Concat(BitConverter.GetBytes(command))
                                 .Concat(BitConverter.GetBytes(rows)).ToArray();
        }
    }
}
