// Stand-in for the C-CURE 9000 XML import: picks up each *.xml dropped into a folder, applies its Personnel records and writes "<file>.results".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace CCure9000
{
    /// <summary>
    /// One import folder and the personnel it holds, keyed by Int6. A record with ImportMode "Delete" removes the
    /// person; any other mode updates the person or inserts a new one. A record without Int6, or whose card
    /// number another person holds, is rejected and its reason written to a log under ImportLogs.
    /// </summary>
    public class ImportFolder : IDisposable
    {
        private readonly HashSet<string> _done = new HashSet<string>();
        private readonly object _lock = new object();
        private volatile bool _running;
        private Thread _thread;

        public ImportFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>Int6 to the person's fields as last imported.</summary>
        public Dictionary<string, Dictionary<string, string>> Personnel { get; } = new Dictionary<string, Dictionary<string, string>>();

        public void Start()
        {
            Directory.CreateDirectory(Path);
            _running = true;
            _thread = new Thread(Watch) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            _running = false;
            _thread?.Join();
        }

        private void Watch()
        {
            while (_running)
            {
                foreach (var file in Directory.GetFiles(Path).Where(f => f.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && !_done.Contains(f)))
                {
                    XDocument import;
                    try
                    {
                        import = XDocument.Load(file);
                    }
                    catch (Exception)
                    {
                        continue; // still being written: read it on the next pass
                    }
                    _done.Add(file);
                    WriteResults(file, Apply(import, System.IO.Path.GetFileName(file)));
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>Counts per outcome (Imported, Updated, Deleted, Rejected) and the error log, if any.</summary>
        private XElement Apply(XDocument import, string name)
        {
            var counts = new Dictionary<string, int> { { "Imported", 0 }, { "Updated", 0 }, { "Deleted", 0 }, { "Rejected", 0 } };
            var errors = new List<string>();
            lock (_lock)
            {
                foreach (var record in import.Root.Elements("Personnel"))
                {
                    var fields = record.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
                    fields.TryGetValue("Int6", out var key);
                    fields.TryGetValue("CardNumber", out var card);
                    if (string.IsNullOrEmpty(key))
                    {
                        errors.Add("Personnel record without Int6");
                        counts["Rejected"]++;
                    }
                    else if ((string)record.Attribute("ImportMode") == "Delete")
                    {
                        counts["Deleted"] += Personnel.Remove(key) ? 1 : 0;
                    }
                    else if (!string.IsNullOrEmpty(card) && Personnel.Any(p => p.Key != key && p.Value.TryGetValue("CardNumber", out var held) && held == card))
                    {
                        errors.Add("Card number " + card + " is in use");
                        counts["Rejected"]++;
                    }
                    else
                    {
                        counts[Personnel.ContainsKey(key) ? "Updated" : "Imported"]++;
                        if (!Personnel.ContainsKey(key))
                            Personnel[key] = new Dictionary<string, string>();
                        foreach (var field in fields)
                            Personnel[key][field.Key] = field.Value;
                    }
                }
            }

            var log = string.Empty;
            if (errors.Count > 0)
            {
                log = System.IO.Path.Combine(Path, "ImportLogs", name + ".log");
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(log));
                File.WriteAllLines(log, errors);
            }
            return new XElement("SoftwareHouse.CrossFire.Common.Objects.ImportResult",
                                counts.Select(c => new XElement("NoOfRecords" + c.Key, c.Value)), new XElement("ErrorLogFile", log));
        }

        /// <summary>Written under another name and then renamed, so the reader never sees half a file.</summary>
        private static void WriteResults(string file, XElement result)
        {
            var temp = file + ".results.tmp";
            new XDocument(new XElement("CrossFire", result)).Save(temp);
            File.Move(temp, file + ".results");
        }
    }
}
