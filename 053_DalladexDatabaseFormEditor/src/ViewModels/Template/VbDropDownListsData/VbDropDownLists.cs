using Dalladex.Database;

namespace Dalladex.Database.FormEditor.ViewModels.Template.VbDropDownListsData
{
    /// <summary>
    /// The layout's drop-down lists, keyed by list name, as the VB6 program stored them.
    /// </summary>
    public class VbDropDownLists
    {
        public NewDropDownLists NewDropDownLists { get; set; }
    }

    public class NewDropDownLists
    {
        public DropDownLists DropDownLists { get; set; }
    }

    public class DropDownLists
    {
        public SerializableDictionary<string, DropDownListProperties> Lists { get; set; }
    }

    public class DropDownListProperties
    {
        public string Name { get; set; }

        public bool AllowNonListEntries { get; set; }

        public bool SortListAlphabetically { get; set; }

        public string[] EntryList { get; set; }
    }
}
