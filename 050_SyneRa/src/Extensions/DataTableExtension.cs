using System;
using System.Collections;
using System.Data;
using SyneRa.Exceptions;

namespace SyneRa.Extensions {
    /// <summary>
    /// Duplicates are judged by one column only; the first row with each value is kept.
    /// </summary>
    public static class DataTableExtension
    {
        #region Remove Duplicate Rows
        /// <summary>
        /// Removes the duplicate rows, so long as all the rows in the column are unique.
        /// </summary>
        /// <param name="dataTable">The table to remove the rows from.</param>
        /// <param name="uniqueColumnName">Name of the unique column.</param>
        public static void RemoveDuplicateRows(this DataTable dataTable, string uniqueColumnName)
        {
            try
            {
                // Without a column name nothing is removed.
                if (string.IsNullOrEmpty(uniqueColumnName)) return;
                // Declare and instantiate a new Hashtable variable.
                var hTable = new Hashtable();
                // Rows are collected first and removed afterwards, because removing rows while
                // iterating Rows would break the enumeration.
                var duplicateList = new ArrayList();
                object uniqueColumnValue;
                // Add list of all the unique item value to hashtable, 
                // which stores combination of key, value pair, 
                // and add duplicate item value in arrayList.
                foreach (DataRow drow in dataTable.Rows)
                {
                    uniqueColumnValue = drow[uniqueColumnName];
                    // Keys use the value's own equality, so every DBNull counts as the same value
                    // and only the first null row survives.
                    if (hTable.Contains(uniqueColumnValue))
                        duplicateList.Add(drow);
                    else
                        hTable.Add(uniqueColumnValue, string.Empty);
                }
              #pragma warning disable 168
                // Removing a list of duplicate items from datatable.
                foreach (DataRow dRow in duplicateList)
              #pragma warning restore 168
                {
                    dataTable.Rows.Remove(dRow);
                }
            }
            catch (Exception ex)
            {
                // An unknown column throws on the first row, before anything is removed, so the
                // table stays unchanged.
                if (ex.HandleException()) throw;
            }
        }
        #endregion
    }
}
