/*
 * Holds a list of strings behind a COM-visible interface, so callers that cannot use generic lists
 * can build and query one. Each operation works on the StringList property. It catches any
 * exception, hands it to HandleException, and then reports failure through its return value:
 * false, -1 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace SyneRa
{
    [Guid("80968123-B945-40AB-96F6-889E567ABD5E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbStringList : IVbStringList
    {
        #region IVbStringList Members

        public List<string> StringList { get; private set; }

        #endregion


        public VbStringList()
        {
            StringList = new List<string>();
        }

        public VbStringList(List<string> newList)
        {
            // ToList copies the passed list, so later changes by the caller do not affect this
            // instance; null starts an empty list.
            StringList = newList == null ? new List<string>() : newList.ToList();
        }


        #region IVbStringList Members

        public bool Add(string item)
        {
            try
            {
                StringList.Add(item);
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();

            }
            return false;
        }

        public int Count()
        {
            try
            {
                return StringList.Count;
            }
            catch (Exception ex)
            {
                ex.HandleException();

            }
            return -1;
        }

        public string Item(int index)
        {
            try
            {
                // An index out of range throws and ends in the empty-string return, the same value
                // a stored empty string would give.
                return StringList[index];
            }
            catch (Exception ex)
            {
                ex.HandleException();

            }
            return string.Empty;
        }

        public bool Remove(string item)
        {
            try
            {
                // List.Remove's found flag is discarded, so true is returned even when the item
                // was not present.
                StringList.Remove(item);
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();

            }
            return false;
        }

        public bool RemoveAt(int index)
        {
            try
            {
                StringList.RemoveAt(index);
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();

            }
            return false;
        }

        public bool Clear()
        {
            try
            {
                StringList.Clear();
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return false;
        }

        public bool Contains(string item)
        {
            try
            {
                // Contains uses the list's default case-sensitive equality, unlike GetItemIndex:
                // for a list holding "Apple", Contains("apple") is false while
                // GetItemIndex("apple") returns 0.
                return StringList.Contains(item);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return false;
        }

        public int GetItemIndex(string item)
        {
            try
            {
                if((StringList == null) || (StringList.Count < 0))
                    return -1;

                for(var index = 0; index < StringList.Count; index++)
                {
                    // The comparison is invariant-culture and case-insensitive, and the first
                    // match wins: with "a" then "A" stored, searching "A" returns 0.
                    if(string.Equals(item, StringList[index], StringComparison.InvariantCultureIgnoreCase))
                        return index;
                }
                return -1;
            }
            catch(Exception ex)
            {
                ex.HandleException();
            }
            return -1;
        }
        #endregion
    }
}
