// Starts the AMAG multiMAXImport database stand-in (over TDS) from the command line: MultiMaxImport.exe <port> <data file>.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace MultiMaxImport
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: login user password (the database login),
        /// accesscode id name (AccessCodeTable); a line starting with # is a comment. Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: MultiMaxImport.exe <port> <data file>");
                return 1;
            }
            var items = File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var login = items.First(i => i[0] == "login");
            var server = new ImportServer(login[1], login[2]);
            foreach (var code in items.Where(i => i[0] == "accesscode"))
                server.AddAccessCode(int.Parse(code[1]), code[2]);
            server.Start(port);
            Console.WriteLine("AMAG database multiMAXImport listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
