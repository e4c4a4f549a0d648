/*
 * Event data carrying database settings, column names, a primary key and a flag for binary
 * columns; the constructor starts with an empty list, an empty key and false.
 */
using System;
using System.Collections.Generic;

namespace Dalladex.Database
{
    public class ColumnsEventArgs : EventArgs
    {
        public DalladexDatabaseSettings DalladexDatabaseSettings { get; set; }

        public List<string> Columns { get; set; }
        public string PrimaryKey { get; set; }
        public bool RetrieveBinaryColumns { get; set; }

        public ColumnsEventArgs()
        {
            Columns = new List<string>();
            PrimaryKey = string.Empty;
            RetrieveBinaryColumns = false;
        }
    }
}
