// Starts the S2 NetBox stand-in from the command line: S2NetBox.exe <port> <data file>.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace S2NetBox
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: login user password, accesslevel name,
        /// cardformat name; a line starting with # is a comment. Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: S2NetBox.exe <port> <data file>");
                return 1;
            }
            var items = File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var login = items.First(i => i[0] == "login");
            var server = new NetBoxServer(login[1], login[2]);
            server.AccessLevels.AddRange(items.Where(i => i[0] == "accesslevel").Select(i => i[1]));
            server.CardFormats.AddRange(items.Where(i => i[0] == "cardformat").Select(i => i[1]));
            server.Start(port);
            Console.WriteLine("S2 NetBox listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
