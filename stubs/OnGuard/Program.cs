// Starts the Lenel OnGuard stand-in from the command line: OnGuard.exe <port> <data file>.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace OnGuard
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: login user password, accesslevel id name,
        /// badgetype id name class (2 a visitor's); a line starting with # is a comment. Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: OnGuard.exe <port> <data file>");
                return 1;
            }
            var items = File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var login = items.First(i => i[0] == "login");
            var server = new OnGuardServer(login[1], login[2]);
            foreach (var level in items.Where(i => i[0] == "accesslevel"))
            {
                server.Put("__CLASS=Lnl_AccessLevel", "ID=" + level[1], "Name=" + level[2]);
            }
            foreach (var type in items.Where(i => i[0] == "badgetype"))
            {
                server.Put("__CLASS=Lnl_BadgeType", "ID=" + type[1], "Name=" + type[2], "BadgeTypeClass=" + type[3]);
            }
            server.Start(port);
            Console.WriteLine("Lenel OnGuard listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
