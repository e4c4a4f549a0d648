using System;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Exposes a class that provides support to reading or writing an XML fragment containing column identifiers that represent the columns a column filter will address.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("A02ED9C9-8D5A-45DC-A68E-993A7802F87E")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VbReportFilterDbColumns : IVbReportFilterDbColumns
    {
        /// <summary>
        /// Private: Column filter
        /// </summary>
        private ReportFilterDbColumns _columnFilter;

        /// <summary>
        /// Public: Class constructor
        /// </summary>
        public VbReportFilterDbColumns()
        {
            // Starts with a fresh column filter so the wrapper always has one to read and write.
            _columnFilter = new ReportFilterDbColumns();
        }

        /// <summary>
        /// Returns the column filter.
        /// </summary>
        /// <returns>Reference to staged column filter</returns>
        internal ReportFilterDbColumns GetColumnFilter()
        {
            return _columnFilter;
        }

        /// <summary>
        /// Stages a column filter.
        /// </summary>
        /// <param name="columnFilter">Column filter to stage</param>
        internal void SetColumnFilter(ReportFilterDbColumns columnFilter)
        {
            if (columnFilter == null)
            {
                _columnFilter = new ReportFilterDbColumns();
            }
            else
            {
                // Stores the caller's instance itself, so both sides share later changes.
                _columnFilter = columnFilter;
            }
        }

        /// <summary>
        /// Assigns this object to the specified object.
        /// </summary>
        /// <param name="columnFilter">The object to which to assign this object.</param>
        public void AssignObject(IVbReportFilterDbColumns columnFilter)
        {
            try
            {
                // Only a VbReportFilterDbColumns is accepted; any other implementation makes the
                // cast throw, which is handled and leaves the current filter unchanged.
                var vbReportFilterDbColumns = (VbReportFilterDbColumns)columnFilter;
                // A null argument resets to a default column filter.
                if (vbReportFilterDbColumns == null)
                {
                    _columnFilter = new ReportFilterDbColumns();
                    return;
                }
                // Deep clones the source, so this wrapper and the source then change
                // independently.
                _columnFilter = vbReportFilterDbColumns._columnFilter.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Reads the contents of the report object into this object using XML.
        /// </summary>
        /// <param name="buffer">The object XML</param>
        public void ReadObject(string buffer)
        {
            try
            {
                _columnFilter.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Writes the contents of the report object using XML.
        /// </summary>
        /// <returns>The object XML</returns>
        public string WriteObject()
        {
            try
            {
                return _columnFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the column option.
        /// </summary>
        /// <value>
        /// An index into the LogChoiceColumns enumeration.
        /// </value>
        public ReportFilterDbColumns.LogChoiceColumns ColumnOption
        {
            get
            {
                try
                {
                    return _columnFilter.ColumnOption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure the getter reports AllColumns rather than throwing.
                    return ReportFilterDbColumns.LogChoiceColumns.AllColumns;
                }
            }
            set
            {
                try
                {
                    _columnFilter.ColumnOption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the column list.
        /// </summary>
        /// <value>
        /// An SyneRa.VbStringList collection where each item in a collection is a column identifier.
        /// </value>
        public VbStringList ColumnList
        {
            get
            {
                try
                {
                    // Builds a new list on each read, so editing the returned list does not change
                    // the filter; set the property again to apply changes.
                    var vbColumnList = new VbStringList();
                    foreach (var column in _columnFilter.ColumnList)
                    {
                        // Each column is written as its integer enum value in invariant culture,
                        // e.g. a column with value 12 becomes "12".
                        vbColumnList.Add(((int)column).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    return vbColumnList;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return new VbStringList();
                }
            }
            set
            {
                try
                {
                    // The list is cleared before the null check, so assigning null empties the
                    // selection.
                    _columnFilter.ColumnList.Clear();

                    if (value == null)
                    {
                        return;
                    }

                    foreach (var column in value.StringList)
                    {
                        int columnInt;
                        // Entries that are not integers are skipped without notice, and parsed
                        // numbers are cast to the enum without a range check.
                        if (int.TryParse(column, out columnInt))
                        {
                            _columnFilter.ColumnList.Add((Utilities.ReportDisplayColumns)columnInt);                        
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }
        
        /// <summary>
        /// Determines if the specified column is selected for filtering.
        /// </summary>
        /// <param name="columnId">Column identifier</param>
        /// <returns>True if the column is included in the filter</returns>
        public bool IsColumnSelected(Utilities.ReportDisplayColumns columnId)
        {
            try
            {
                return _columnFilter.IsColumnSelected(columnId);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // On failure a column is reported as not selected.
                return false;
            }
        }
    }
}
