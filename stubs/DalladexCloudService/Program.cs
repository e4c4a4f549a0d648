// Starts the online event service's desktop API stand-in from the command line: DalladexCloudService.exe <port> <data file>.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Dalladex.Cloud.Api.Models.Desktop;

namespace DalladexCloudService
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: organizer email password, event id organizer-email
        /// name startdate and its registration fields, attendee event-id and the values in the event's field order; a line
        /// starting with # is a comment. Runs until the process is ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: DalladexCloudService.exe <port> <data file>");
                return 1;
            }
            var server = new CloudServiceServer();
            foreach (var item in File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')))
            {
                if (item[0] == "organizer")
                    server.Organizers[item[1]] = item[2];
                else if (item[0] == "event")
                    server.AddEvent(item[2], new EventModel { EventId = int.Parse(item[1]), EventName = item[3], StartDate = item[4], RegistrationFields = item.Skip(5).ToList() });
                else if (item[0] == "attendee")
                    server.AddAttendee(int.Parse(item[1]), item.Skip(2).ToArray());
            }
            server.Start(port);
            Console.WriteLine("Online event service listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
