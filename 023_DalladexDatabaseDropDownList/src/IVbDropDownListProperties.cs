using System.Runtime.InteropServices;

namespace Dalladex.Database.DropDownList
{
    /// <summary>
    /// The COM face of VbDropDownListProperties: read access to one drop-down list.
    /// </summary>
    [ComVisible(true)]
    public interface IVbDropDownListProperties
    {
        string GetName();
        void AssignObject(IVbDropDownListProperties dropDownProperties);
        bool GetAddNonListEntriesBackCompatOnly();
        bool GetAllowNonListEntries();
        bool GetSortListAlphabetically();
        int GetEntryCount();
        string[] GetListEntries();
        string GetListEntry(int index);
    }
}
