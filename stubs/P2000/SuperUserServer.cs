// Stand-in for the SQL Server database pegasys behind Johnson Controls P2000: answers its Super User interface (rows inserted into Super_User_Input, each request's Result read from Super_User_Output) over TDS on 127.0.0.1 and keeps what it is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace P2000
{
    /// <summary>
    /// One P2000 server: its database login and P2000 operator, the rows sent to Super_User_Input, the
    /// cardholders they made (by ID) and the Result each request got in Super_User_Output.
    /// </summary>
    public class SuperUserServer : TdsServer
    {
        /// <summary>The Results this stand-in writes: 1 for a done request, as the connector reads it.</summary>
        public const int Done = 1, OperatorRefused = 2;

        private readonly Dictionary<int, int> _output = new Dictionary<int, int>();
        private readonly object _lock = new object();
        private readonly string _operator, _operatorPassword;

        public SuperUserServer(string dbUser, string dbPassword, string loginName, string password) : base(dbUser, dbPassword, "pegasys", "P2000")
        {
            _operator = loginName;
            _operatorPassword = password;
        }

        /// <summary>False while the P2000 service that works through the input table is stopped: requests get no Result.</summary>
        public bool Processing { get; set; } = true;

        /// <summary>The next Super_User_Output query is chosen as a deadlock victim (error 1205), as when it meets the P2000 service's write.</summary>
        public bool DeadlockNextQuery { get; set; }

        public List<Dictionary<string, string>> Input { get; } = new List<Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> Cardholders { get; } = new Dictionary<string, Dictionary<string, string>>();

        protected override void Batch(NetworkStream stream, string sql)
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
            Send(stream, Rows(new[] { new KeyValuePair<string, Type>("Result", typeof(int)) }, found ? new[] { new object[] { result } } : new object[0][]));
        }

        /// <summary>sp_executesql of the INSERT into Super_User_Input, its values as parameters.</summary>
        protected override void Rpc(NetworkStream stream, string sql, Dictionary<string, object> parameters)
        {
            var insert = Regex.Match(sql, @"^INSERT INTO \[Super_User_Input\] \((.*)\) VALUES \((.*)\)$");
            if (!insert.Success)
            {
                Send(stream, Error(208, "The P2000 stand-in takes only inserts into Super_User_Input: " + sql, true), DoneToken(0xFD, 2, 0, 0));
                return;
            }

            var values = insert.Groups[2].Value.Split(',').Select(name => (string)parameters[name]).ToArray();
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
    }
}
