using System.Collections.Generic;

namespace Dalladex.Database.FormEditor.Models
{
    /// <summary>
    /// A drop-down list of the layout: its name, entries and options.
    /// </summary>
    public class DropDownListData
    {
        public DropDownListData()
        {
            Items = new List<string>();
        }

        public string ListName { get; set; }

        public bool AllowNonListEntries { get; set; }

        public bool SortListAlphabetically { get; set; }

        public List<string> Items { get; set; }
    }
}
