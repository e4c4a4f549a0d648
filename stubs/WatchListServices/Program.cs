// Starts the screening services' stand-ins from the command line: WatchListServices.exe <port> <data file> starts DataDiver, Amber Road, First Advantage and MK Denial on <port> to <port>+3.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace WatchListServices
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: login user password (of all four), amberroad
        /// orgcode partnerid, person firstname lastname dateofbirth country list (on all four); a line starting with # is a
        /// comment. Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: WatchListServices.exe <port> <data file>");
                return 1;
            }
            var items = File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var login = items.First(i => i[0] == "login");
            var amberRoad = items.First(i => i[0] == "amberroad");
            var people = items.Where(i => i[0] == "person").Select(i => new ListedPerson { FirstName = i[1], LastName = i[2], DateOfBirth = i[3], Country = i[4], List = i[5] }).ToList();
            foreach (var server in new ScreeningServer[] { new DataDiverServer(login[1], login[2]), new AmberRoadServer(login[1], login[2], amberRoad[1], amberRoad[2]),
                                                           new FirstAdvantageServer(login[1], login[2]), new MkDenialServer(login[1], login[2]) })
            {
                server.People.AddRange(people);
                server.Start(port++);
                Console.WriteLine(server.GetType().Name.Replace("Server", "") + " listening on 127.0.0.1:" + server.Port);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
