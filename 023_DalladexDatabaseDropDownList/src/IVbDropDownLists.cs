/*
 * Declares the COM-visible operations on a set of drop-down lists: string serialisation in both
 * directions, copy and comparison, lookup by name or index, and a configuration dialog for a
 * database table.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Database.DropDownList
{
    /// <summary>
    /// The COM face of VbDropDownLists.
    /// </summary>
    [ComVisible(true)]
    public interface IVbDropDownLists
    {
        string GetSaveTag();
        void AssignObject(IVbDropDownLists dropDownLists);
        void ReadObject(string buffer, bool useClassicRead);
        string WriteObject();
        VbDropDownListProperties GetDropDownList(string listName);
        VbDropDownListProperties GetDropDownListAtIndex(int index);
        int GetListCount();
        bool IsSameAs(IVbDropDownLists dropDownLists);
        bool ShowConfigurationDialog(int dbType, string connectionString, string selectedTable, string primaryField);
    }
}
