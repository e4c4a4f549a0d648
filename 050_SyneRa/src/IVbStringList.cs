/*
 * COM-visible list of strings for VB6, with item access by index and lookup of an item's index;
 * changes report their outcome as a bool.
 */
using System.Runtime.InteropServices;

namespace SyneRa
{
    /// <summary>
    /// The COM face of VbStringList.
    /// </summary>
    [ComVisible(true)]
    public interface IVbStringList
    {
        bool Add(string item);
        int Count();
        string Item(int index);
        bool Remove(string item);
        bool RemoveAt(int index);
        bool Clear();
        bool Contains(string item);
        int GetItemIndex(string item);
    }
}
