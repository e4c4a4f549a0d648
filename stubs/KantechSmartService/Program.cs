// Starts the Kantech EntraPass SmartService stand-in from the command line: KantechSmartService.exe <port> <data file>.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace KantechSmartService
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: login user password, accesslevel id description
        /// gatewaysiteid session, cardtype id description; a line starting with # is a comment. Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: KantechSmartService.exe <port> <data file>");
                return 1;
            }
            var items = File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var login = items.First(i => i[0] == "login");
            var server = new SmartServiceServer(login[1], login[2]);
            server.AccessLevels.AddRange(items.Where(i => i[0] == "accesslevel")
                                              .Select(i => new AccessLevel { Id = i[1], Description = i[2], GatewaySiteId = i[3], Session = i[4] }));
            foreach (var type in items.Where(i => i[0] == "cardtype"))
            {
                server.CardTypes[type[1]] = type[2];
            }
            server.Start(port);
            Console.WriteLine("Kantech SmartService listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
