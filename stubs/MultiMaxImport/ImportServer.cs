// Stand-in for the SQL Server database multiMAXImport behind AMAG multiMAX: answers its import tables (rows added to DataImportTable or VisitorDataImportTable, each imported at once and its RecordStatus read back with MessageTable's text) over TDS on 127.0.0.1 and keeps what it is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using P2000;

namespace MultiMaxImport
{
    /// <summary>
    /// One multiMAX import database: its SQL login, its tables (AccessCodeTable, MessageTable, DataImportTable for
    /// cardholders, VisitorDataImportTable for visitors) as rows of column values, and the cardholders and visitors that
    /// the import made, by card number.
    /// </summary>
    public class ImportServer : TdsServer
    {
        /// <summary>The RecordStatus values the import writes; MessageTable holds a text for each.</summary>
        public const int NotProcessed = 0, Imported = 1, NoCardNumber = 2, UnknownAccessCode = 3, RecordNotFound = 4, Delete = 42;

        private static readonly KeyValuePair<string, Type>[] Import = Columns("RecordCount", typeof(int), "CardNumber", typeof(string),
            "AccessCodeID", typeof(int), "EmployeeReference", typeof(string), "FirstName", typeof(string), "InitLet", typeof(string),
            "LastName", typeof(string), "ActiveDate", typeof(DateTime), "ExpiryDate", typeof(DateTime), "PIN", typeof(string),
            "RecordRequest", typeof(int), "ImportNow", typeof(int), "RecordStatus", typeof(int));

        /// <summary>Each table's columns; visitors have no employee reference.</summary>
        private static readonly Dictionary<string, KeyValuePair<string, Type>[]> Schema = new Dictionary<string, KeyValuePair<string, Type>[]>
        {
            { "AccessCodeTable", Columns("AccessCodeID", typeof(int), "AccessCodeName", typeof(string)) },
            { "MessageTable", Columns("RecordStatus", typeof(int), "Message", typeof(string)) },
            { "DataImportTable", Import },
            { "VisitorDataImportTable", Import.Where(c => c.Key != "EmployeeReference").ToArray() }
        };

        /// <summary>@@IDENTITY of the connection served on this thread.</summary>
        [ThreadStatic]
        private static int? _identity;

        private readonly object _lock = new object();

        public ImportServer(string user, string password) : base(user, password, "multiMAXImport", "multiMAX")
        {
            foreach (var table in Schema.Keys)
                Tables[table] = new List<Dictionary<string, object>>();
            foreach (var message in new[] { "Record not processed", "Record imported", "No card number", "Access code not found", "Record not found" })
                Tables["MessageTable"].Add(new Dictionary<string, object> { { "RecordStatus", Tables["MessageTable"].Count }, { "Message", message } });
        }

        public Dictionary<string, List<Dictionary<string, object>>> Tables { get; } = new Dictionary<string, List<Dictionary<string, object>>>();
        public Dictionary<string, Dictionary<string, object>> Cardholders { get; } = new Dictionary<string, Dictionary<string, object>>();
        public Dictionary<string, Dictionary<string, object>> Visitors { get; } = new Dictionary<string, Dictionary<string, object>>();

        public void AddAccessCode(int id, string name)
        {
            Tables["AccessCodeTable"].Add(new Dictionary<string, object> { { "AccessCodeID", id }, { "AccessCodeName", name } });
        }

        protected override void Batch(NetworkStream stream, string sql)
        {
            Rpc(stream, sql, new Dictionary<string, object>());
        }

        /// <summary>
        /// What the connector sends: a whole table (in browse mode with no rows when SqlCommandBuilder asks for its
        /// columns), an INSERT of the builder's, SELECT @@IDENTITY, and a row's RecordStatus joined with MessageTable.
        /// </summary>
        protected override void Rpc(NetworkStream stream, string sql, Dictionary<string, object> parameters)
        {
            Match match;
            lock (_lock)
            {
                if ((match = Regex.Match(sql, @"^(.*SET FMTONLY ON;)?\s*Select \* From (\w+)\s*(SET FMTONLY OFF;.*)?$", RegexOptions.IgnoreCase)).Success &&
                    Schema.ContainsKey(match.Groups[2].Value))
                {
                    var table = match.Groups[2].Value;
                    Send(stream, Rows(Schema[table], match.Groups[1].Success ? new object[0][] : Tables[table].Select(r => Values(table, r)).ToList(),
                                      "RecordCount", match.Groups[1].Success ? table : null));
                }
                else if ((match = Regex.Match(sql, @"^INSERT INTO \[(\w+)\] \((.*)\) VALUES \((.*)\)$")).Success && Schema.ContainsKey(match.Groups[1].Value))
                {
                    var table = match.Groups[1].Value;
                    var values = match.Groups[3].Value.Split(',').Select(name => parameters[name.Trim()]).ToArray();
                    var row = match.Groups[2].Value.Split(',').Select((column, i) => new { column = column.Trim(' ', '[', ']'), value = values[i] })
                                   .ToDictionary(c => c.column, c => c.value);
                    row["RecordCount"] = _identity = Tables[table].Count + 1;
                    row["RecordStatus"] = ImportRow(table, row);
                    Tables[table].Add(row);
                    Send(stream, DoneToken(0xFD, 0x10, 0xC3, 1));
                }
                else if (Regex.IsMatch(sql, @"^\s*SELECT @@IDENTITY\s*$", RegexOptions.IgnoreCase))
                    Send(stream, Rows(Columns("", typeof(decimal)), new[] { new object[] { (decimal?)_identity } }));
                else if ((match = Regex.Match(sql, @"^SELECT (\w+)\.RecordStatus, MessageTable\.Message FROM \1, MessageTable WHERE \1\.RecordCount = @recordCount AND \1\.RecordStatus = MessageTable\.RecordStatus\s*$")).Success &&
                         Schema.ContainsKey(match.Groups[1].Value))
                    Send(stream, Rows(Schema["MessageTable"], from row in Tables[match.Groups[1].Value]
                                                              where row["RecordCount"].ToString() == parameters["@recordCount"]?.ToString()
                                                              from message in Tables["MessageTable"]
                                                              where Equals(row["RecordStatus"], message["RecordStatus"])
                                                              select new[] { row["RecordStatus"], message["Message"] }));
                else
                    Send(stream, Error(208, "The multiMAXImport stand-in does not answer: " + sql, true), DoneToken(0xFD, 2, 0, 0));
            }
        }

        /// <summary>
        /// What the multiMAX import does with a row: one naming an access code that AccessCodeTable lacks is refused;
        /// a delete request (42) removes the record of its card number or, without one, the record its employee
        /// reference (a visitor's first name, initial and last name) names, refused when none does; any other request
        /// adds or replaces the record of its card number, refused without one.
        /// </summary>
        private int ImportRow(string table, Dictionary<string, object> row)
        {
            object card, accessCode;
            var visitor = table == "VisitorDataImportTable";
            var records = visitor ? Visitors : Cardholders;
            var names = visitor ? new[] { "FirstName", "InitLet", "LastName" } : new[] { "EmployeeReference" };
            var delete = Equals(row["RecordRequest"], Delete);
            if ((!row.TryGetValue("CardNumber", out card) || string.IsNullOrEmpty((string)card)) && delete)
                card = records.Keys.FirstOrDefault(k => names.All(n => Equals(Value(records[k], n), Value(row, n))));
            if (string.IsNullOrEmpty((string)card))
                return delete ? RecordNotFound : NoCardNumber;
            if (row.TryGetValue("AccessCodeID", out accessCode) && accessCode != null && Tables["AccessCodeTable"].All(c => !Equals(c["AccessCodeID"], accessCode)))
                return UnknownAccessCode;
            if (delete)
                records.Remove((string)card);
            else
                records[(string)card] = row;
            return Imported;
        }

        private static object[] Values(string table, Dictionary<string, object> row)
        {
            return Schema[table].Select(c => Value(row, c.Key)).ToArray();
        }

        private static object Value(Dictionary<string, object> row, string column)
        {
            return row.ContainsKey(column) ? row[column] : null;
        }

        private static KeyValuePair<string, Type>[] Columns(params object[] namesAndTypes)
        {
            return Enumerable.Range(0, namesAndTypes.Length / 2).Select(i => new KeyValuePair<string, Type>((string)namesAndTypes[2 * i], (Type)namesAndTypes[2 * i + 1])).ToArray();
        }
    }
}
