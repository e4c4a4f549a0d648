/*
 * Exposes one drop-down list's settings to COM clients through IVbDropDownListProperties getters.
 * It wraps a private DropDownListProperties, which SetDropDownListProperties or AssignObject fill
 * by copying fields from another instance. GetDropDownListProperties hands back that wrapped
 * object to .NET callers.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database.DropDownList;

namespace Dalladex.Database.DropDownList
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("05A8F18A-BE51-40B5-9028-4E65789D4CF1")]
    [ComVisible(true)]
    public class VbDropDownListProperties : IVbDropDownListProperties
    {
        private DropDownListProperties _dropDownListProperties;
        
        public VbDropDownListProperties()
        {
            _dropDownListProperties = new DropDownListProperties();
        }

        public string GetName()
        {
            return _dropDownListProperties.Name;
        }


        /// <summary>
        /// Not visible to COM. It copies the fields into the wrapped object, which then shares the
        /// caller's EntryList.
        /// </summary>
        [ComVisible(false)]
        public void SetDropDownListProperties(DropDownListProperties properties)
        {
            _dropDownListProperties.AssignObject(properties);
        }

        public DropDownListProperties GetDropDownListProperties()
        {
            return _dropDownListProperties;
        }

        public void AssignObject(IVbDropDownListProperties dropDownProperties)
        {
            // The cast throws InvalidCastException when the argument is any other
            // IVbDropDownListProperties implementation.
            var vbDDLProperties = (VbDropDownListProperties)dropDownProperties;
            _dropDownListProperties.AssignObject(vbDDLProperties.GetDropDownListProperties());
        }

        public bool GetAddNonListEntriesBackCompatOnly()
        {
            return _dropDownListProperties.AddNonListEntriesBackCompatOnly;
        }

        public bool GetAllowNonListEntries()
        {
            return _dropDownListProperties.AllowNonListEntries;
        }

        public bool GetSortListAlphabetically()
        {
            return _dropDownListProperties.SortListAlphabetically;
        }

        public int GetEntryCount()
        {
            return _dropDownListProperties.EntryList.Count;
        }

        public string[] GetListEntries()
        {
            // ToArray returns a new array, so COM callers cannot change the entries through it.
            return _dropDownListProperties.EntryList.ToArray();
        }

        public string GetListEntry(int index)
        {
            // Negative or too-large indexes give an empty string, the same as
            // DropDownListProperties.GetListEntry.
            return index < 0 || index >= _dropDownListProperties.EntryList.Count
                ? string.Empty
                : _dropDownListProperties.EntryList[index];
        }

    }
}
