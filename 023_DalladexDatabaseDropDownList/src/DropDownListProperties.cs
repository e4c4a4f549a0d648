/*
 * Holds one drop-down list's definition: its name, three option flags and the ordered entry
 * strings. ReadXmlNode fills an instance from an XML item, and the other methods read, sort, add,
 * clear or compare the entries. AssignObject copies every property from another instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SyneRa;

namespace Dalladex.Database.DropDownList
{
    public sealed class DropDownListProperties
    {
        /// <summary>
        /// Only returned by GetMaxListEntries; AddListEntry and ReadXmlNode add entries without
        /// checking it.
        /// </summary>
        private const int MaxListEntries = 100;

        public string Name { get; set; }
        public bool SortListAlphabetically { get; set; }
        public bool AllowNonListEntries { get; set; }
        public bool AddNonListEntriesBackCompatOnly { get; set; }
        public List<string> EntryList { get; set; }

        public DropDownListProperties()
        {
            EntryList = new List<string>();
        }

        internal void AssignObject(DropDownListProperties properties)
        {
            Name = properties.Name;
            // Assigns the reference, so both instances hold the same list and see each other's
            // adds and clears.
            EntryList = properties.EntryList;
            SortListAlphabetically = properties.SortListAlphabetically;
            AllowNonListEntries = properties.AllowNonListEntries;
            AddNonListEntriesBackCompatOnly = properties.AddNonListEntriesBackCompatOnly;
        }

        /// <summary>
        /// Expects an element whose DropDownListDesc child holds DropDownListName and a
        /// DropDownListProperties child with the flags and ListEntry elements. Each missing level
        /// returns early and leaves the remaining properties as they were.
        /// </summary>
        public void ReadXmlNode(XmlNode node)
        {
            var descNode = node.SelectSingleNode("DropDownListDesc");

            if (descNode == null)
                return;

            Name = descNode.GetInnerTextForNodeName("DropDownListName");
            var propertiessNode = descNode.SelectSingleNode("DropDownListProperties");

            if (propertiessNode == null)
                return;

            SortListAlphabetically = propertiessNode.GetBooleanForNodeName("SortListAlphabetically");
            AllowNonListEntries = propertiessNode.GetBooleanForNodeName("AllowNonListEntries");
            AddNonListEntriesBackCompatOnly = propertiessNode.GetBooleanForNodeName("AddNonListEntries");
            var entryNodeList = propertiessNode.SelectNodes("ListEntry");

            if (entryNodeList == null)
                return;

            // Entries are appended, so any entries already in the list stay ahead of the ones read
            // here.
            foreach (XmlNode entryNode in entryNodeList)
                EntryList.Add(entryNode.InnerText);
        }

        public int GetMaxListEntries()
        {
            return MaxListEntries;
        }

        internal string GetListEntry(int index)
        {
            // Out-of-range indexes give an empty string instead of throwing; with three entries,
            // index 3 returns "".
            return index < 0 || index >= EntryList.Count ? string.Empty : EntryList[index];
        }

        internal void SortList()
        {
            // Builds a new list, so an instance that shared the old list through AssignObject
            // keeps the unsorted one.
            EntryList = EntryList.OrderBy(p => p).Select(p => p).ToList();
        }

        public void ClearList()
        {
            EntryList.Clear();
        }

        public bool DoesListEntryExist(string entry)
        {
            return EntryList.Where(p => p == entry).FirstOrDefault() != null;
        }

        internal void AddListEntry(string rowData)
        {
            EntryList.Add(rowData);
        }

        /// <summary>
        /// Compares only the entries, position by position and case-sensitively, ignoring Name and
        /// the flags; ["a","b"] against ["b","a"] is false.
        /// </summary>
        public bool IsSameAs(DropDownListProperties properties)
        {
            if (properties == null || EntryList.Count != properties.EntryList.Count)
                return false;

            for (var i = 0; i < EntryList.Count; i++)
                if (string.Compare(EntryList[i], properties.EntryList[i], false) != 0)
                    return false;

            return true;
        }
    }
}
