/*
 * Mutable event data naming a product, its display name and install location, with a Cancel flag a
 * handler can set.
 */
using System;


namespace SyneRa.SystemInfo
{
    public class InstallInfoEventArgs : EventArgs
    {
        public string ProductDisplayName { get; set; }

        public Product Product { get; set; }

        public string InstallLocation { get; set; }

        public bool Cancel { get; set; }

        public InstallInfoEventArgs() { }
    }
}
