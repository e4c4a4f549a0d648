// Stand-in for the SQL Server database pegasys behind Johnson Controls P2000: answers its Super User interface (rows inserted into Super_User_Input, each request's Result read from Super_User_Output) over TDS on 127.0.0.1 and keeps what it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace P2000
{
    /// <summary>
    /// One P2000 server: its database login and P2000 operator, the rows sent to Super_User_Input, the
    /// cardholders they made (by ID) and the Result each request got in Super_User_Output.
    /// </summary>
    public class SuperUserServer : IDisposable
    {
        /// <summary>The Results this stand-in writes: 1 for a done request, as the connector reads it.</summary>
        public const int Done = 1, OperatorRefused = 2;

        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Dictionary<int, int> _output = new Dictionary<int, int>();
        private readonly object _lock = new object();
        private readonly string _dbUser, _dbPassword, _operator, _operatorPassword;

        public SuperUserServer(string dbUser, string dbPassword, string loginName, string password)
        {
            _dbUser = dbUser;
            _dbPassword = dbPassword;
            _operator = loginName;
            _operatorPassword = password;
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>False while the P2000 service that works through the input table is stopped: requests get no Result.</summary>
        public bool Processing { get; set; } = true;

        /// <summary>The next Super_User_Output query is chosen as a deadlock victim (error 1205), as when it meets the P2000 service's write.</summary>
        public bool DeadlockNextQuery { get; set; }

        public List<Dictionary<string, string>> Input { get; } = new List<Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> Cardholders { get; } = new Dictionary<string, Dictionary<string, string>>();

        public void Start()
        {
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

        private static void Send(NetworkStream stream, params byte[][] tokens)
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

            if (user != _dbUser || password != _dbPassword)
            {
                Send(stream, Error(18456, "Login failed for user '" + user + "'.", false), DoneToken(0xFD, 2, 0, 0));
                return false;
            }
            if (!string.Equals(database, "pegasys", StringComparison.OrdinalIgnoreCase))
            {
                Send(stream, Error(4060, "Cannot open database \"" + database + "\" requested by the login.", false), DoneToken(0xFD, 2, 0, 0));
                return false;
            }

            // The server collation (Latin1_General_CI_AS), then the login acknowledgement for TDS 7.4.
            var collation = new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 };
            var ack = new List<byte> { 1, 0x74, 0, 0, 4, 5 };
            ack.AddRange(Encoding.Unicode.GetBytes("P2000"));
            ack.AddRange(new byte[] { 15, 0, 0x07, 0xD0 });
            Send(stream, collation, Token(0xAD, ack), DoneToken(0xFD, 0, 0, 0));
            return true;
        }

        private void Batch(NetworkStream stream, string sql)
        {
            var query = Regex.Match(sql, @"^\s*SELECT Result FROM Super_User_Output WHERE RequestID = (\d+)\s*$", RegexOptions.IgnoreCase);
            if (!query.Success)
            {
                Send(stream, Error(208, "The P2000 stand-in answers only the Super_User_Output query: " + sql, true), DoneToken(0xFD, 2, 0, 0));
                return;
            }

            int result;
            bool found, deadlock;
            lock (_lock)
            {
                deadlock = DeadlockNextQuery;
                DeadlockNextQuery = false;
                found = _output.TryGetValue(int.Parse(query.Groups[1].Value), out result);
            }
            if (deadlock)
            {
                Send(stream, Error(1205, "Transaction was deadlocked on lock resources with another process and has been chosen as the deadlock victim. Rerun the transaction.", true),
                     DoneToken(0xFD, 2, 0, 0));
                return;
            }

            // One int column named Result, with one row when the request has been answered.
            var metadata = new List<byte> { 0x81, 1, 0, 0, 0, 0, 0, 1, 0, 0x26, 4, 6 };
            metadata.AddRange(Encoding.Unicode.GetBytes("Result"));
            var row = new byte[] { 0xD1, 4 }.Concat(BitConverter.GetBytes(result)).ToArray();
            Send(stream, metadata.ToArray(), found ? row : new byte[0], DoneToken(0xFD, 0x10, 0xC1, found ? 1 : 0));
        }

        /// <summary>sp_executesql of the INSERT into Super_User_Input, its values as parameters.</summary>
        private void Rpc(NetworkStream stream, byte[] message)
        {
            var reader = new BinaryReader(new MemoryStream(message));
            reader.ReadBytes(AllHeaders(message));
            if (reader.ReadUInt16() != 0xFFFF || reader.ReadUInt16() != 10)
                throw new IOException("only sp_executesql is answered");
            reader.ReadUInt16();

            var parameters = new List<KeyValuePair<string, string>>();
            while (reader.BaseStream.Position < message.Length)
                parameters.Add(ReadParameter(reader));

            var insert = Regex.Match(parameters[0].Value, @"^INSERT INTO \[Super_User_Input\] \((.*)\) VALUES \((.*)\)$");
            if (!insert.Success)
            {
                Send(stream, Error(208, "The P2000 stand-in takes only inserts into Super_User_Input: " + parameters[0].Value, true), DoneToken(0xFD, 2, 0, 0));
                return;
            }

            var values = insert.Groups[2].Value.Split(',').Select(name => parameters.First(p => p.Key == name).Value).ToArray();
            var row = insert.Groups[1].Value.Split(',').Select((column, i) => new { column = column.Trim('[', ']'), value = values[i] })
                            .ToDictionary(c => c.column, c => c.value);
            lock (_lock)
            {
                Input.Add(row);
                if (Processing)
                    _output[int.Parse(row["RequestID"])] = Apply(row);
            }
            Send(stream, DoneToken(0xFD, 0x10, 0xC3, 1));
        }

        /// <summary>What the P2000 service does with an input row: commands 1-3 store the cardholder, 4 deletes it.</summary>
        private int Apply(Dictionary<string, string> row)
        {
            if (row["LoginName"] != _operator || row["Password"] != _operatorPassword)
                return OperatorRefused;
            if (row["Command"] == "4")
                Cardholders.Remove(row["ID"]);
            else
                Cardholders[row["ID"]] = row;
            return Done;
        }

        private static KeyValuePair<string, string> ReadParameter(BinaryReader reader)
        {
            var name = Encoding.Unicode.GetString(reader.ReadBytes(2 * reader.ReadByte()));
            reader.ReadByte();
            if (reader.ReadByte() != 0xE7)
                throw new IOException("only nvarchar parameters are answered");
            var maxLength = reader.ReadUInt16();
            reader.ReadBytes(5);

            if (maxLength != 0xFFFF)
            {
                var length = reader.ReadUInt16();
                return new KeyValuePair<string, string>(name, length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length)));
            }

            // nvarchar(max): total length, then chunks up to a zero-length one.
            if (reader.ReadUInt64() == ulong.MaxValue)
                return new KeyValuePair<string, string>(name, null);
            var data = new MemoryStream();
            for (uint chunk; (chunk = reader.ReadUInt32()) != 0; )
                data.Write(reader.ReadBytes((int)chunk), 0, (int)chunk);
            return new KeyValuePair<string, string>(name, Encoding.Unicode.GetString(data.ToArray()));
        }

        private static int AllHeaders(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        private static byte[] Token(byte type, IList<byte> body)
        {
            return new[] { type }.Concat(BitConverter.GetBytes((ushort)body.Count)).Concat(body).ToArray();
        }

        /// <summary>Line numbers take four bytes once TDS 7.2 or later is acknowledged, two before.</summary>
        private static byte[] Error(int number, string text, bool loggedIn)
        {
            var body = new List<byte>(BitConverter.GetBytes(number)) { 1, 16 };
            body.AddRange(BitConverter.GetBytes((ushort)text.Length));
            body.AddRange(Encoding.Unicode.GetBytes(text));
            body.AddRange(new byte[loggedIn ? 6 : 4]);
            return Token(0xAA, body);
        }

        private static byte[] DoneToken(byte type, ushort status, ushort command, long rows)
        {
            return new[] { type }.Concat(BitConverter.GetBytes(status)).Concat(BitConverter.GetBytes(command))
                                 .Concat(BitConverter.GetBytes(rows)).ToArray();
        }
    }
}
