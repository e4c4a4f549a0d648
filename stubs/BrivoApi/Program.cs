// Starts the Brivo ACS XML-RPC API stand-in from the command line: BrivoApi.exe <port> <data file>.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace BrivoApi
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: login user password, account id, group id name,
        /// customfield id, card id value; a line starting with # is a comment. Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: BrivoApi.exe <port> <data file>");
                return 1;
            }
            var items = File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var login = items.First(i => i[0] == "login");
            var server = new BrivoApiServer(login[1], login[2], items.First(i => i[0] == "account")[1]);
            foreach (var group in items.Where(i => i[0] == "group"))
                server.Groups[group[1]] = group[2];
            server.CustomFieldIds.AddRange(items.Where(i => i[0] == "customfield").Select(i => i[1]));
            server.Cards.AddRange(items.Where(i => i[0] == "card").Select(i => new Card { Id = i[1], Value = i[2] }));
            server.Start(port);
            Console.WriteLine("Brivo ACS API listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
