/*
 * Carries the table and view names for one database connection to event handlers. Both lists start
 * empty, so handlers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using Dalladex.Database.ConnectionInfo;

namespace Dalladex.Database
{
    public class TablesEventArgs : EventArgs
    {
        public DatabaseConnectionInfo DatabaseConnectionInfo { get; set; }
        public List<string> Tables { get; set; }
        public List<string> Views { get; set; }

        public TablesEventArgs()
        {
            Tables = new List<string>();
            Views = new List<string>();
        }
    }
}
