// Starts the P2000 database stand-in (pegasys over TDS) from the command line: P2000.exe <port> <data file>.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace P2000
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: login user password (the database login),
        /// operator name password (the P2000 operator that Super_User_Input rows name); a line starting with # is a comment.
        /// Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: P2000.exe <port> <data file>");
                return 1;
            }
            var items = File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var login = items.First(i => i[0] == "login");
            var op = items.First(i => i[0] == "operator");
            var server = new SuperUserServer(login[1], login[2], op[1], op[2]);
            server.Start(port);
            Console.WriteLine("P2000 database pegasys listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
