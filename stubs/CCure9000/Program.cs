// Starts the C-CURE 9000 XML import stand-in from the command line: CCure9000.exe <import folder> <data file>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace CCure9000
{
    internal static class Program
    {
        /// <summary>
        /// The data file holds one item a line, its fields tab-separated: personnel int6 firstname lastname cardnumber (the
        /// personnel C-CURE holds before the first import); a line starting with # is a comment. Runs until the process is
        /// ended.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !File.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: CCure9000.exe <import folder> <data file>");
                return 1;
            }
            var folder = new ImportFolder(Path.GetFullPath(args[0]));
            foreach (var item in File.ReadLines(args[1]).Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).Where(i => i[0] == "personnel"))
                folder.Personnel[item[1]] = new Dictionary<string, string> { { "Int6", item[1] }, { "FirstName", item[2] }, { "LastName", item[3] }, { "CardNumber", item[4] } };
            folder.Start();
            Console.WriteLine("C-CURE 9000 import watching " + folder.Path);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
