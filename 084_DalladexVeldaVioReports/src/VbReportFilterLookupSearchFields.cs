using System;
using SyneRa.Exceptions;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Exposes a class that provides support to reading or writing an XML fragment containing the fields, or columns, that a filter will address.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("65FC57A3-8E6B-474C-A515-2A1012B6BD7D")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VbReportFilterLookupSearchFields : IVbReportFilterLookupSearchFields
    {
        /// <summary>
        /// Private: Field filters
        /// </summary>
        private ReportFilterLookupSearchFields _fieldFilters;

        /// <summary>
        /// Public: Class constructor
        /// </summary>
        public VbReportFilterLookupSearchFields()
        {
            // Starts with an empty field filter set so the wrapper always has one to read and
            // write.
            _fieldFilters = new ReportFilterLookupSearchFields();
        }

        /// <summary>
        /// Returns the field filter.
        /// </summary>
        /// <returns>Reference to staged field filter</returns>
        internal ReportFilterLookupSearchFields GetFilterFields()
        {
            return _fieldFilters;
        }

        /// <summary>
        /// Stages a field filter.
        /// </summary>
        /// <param name="filterFields">Field filter to stage</param>
        internal void SetFilterFields(ReportFilterLookupSearchFields filterFields)
        {
            if (filterFields == null)
            {
                _fieldFilters = new ReportFilterLookupSearchFields();
            }
            else
            {
                // Stores the caller's instance itself, so both sides share later changes.
                _fieldFilters = filterFields;
            }
        }

        /// <summary>
        /// Assigns this object to the specified object.
        /// </summary>
        /// <param name="fieldFilters">The object to which to assign this object.</param>
        public void AssignObject(IVbReportFilterLookupSearchFields fieldFilters)
        {
            try
            {
                // Only a VbReportFilterLookupSearchFields is accepted; any other implementation
                // makes the cast throw, which is handled and leaves the current filters unchanged.
                var vbReportFilterFields = (VbReportFilterLookupSearchFields)fieldFilters;
                // A null argument resets to an empty field filter set.
                if (vbReportFilterFields == null)
                {
                    _fieldFilters = new ReportFilterLookupSearchFields();
                    return;
                }
                // Copies the source's filters through XML, so each wrapper holds its own instance.
                var copy = new ReportFilterLookupSearchFields();
                copy.ReadXml(vbReportFilterFields._fieldFilters.WriteXml());
                _fieldFilters = copy;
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
                _fieldFilters.ReadXml(buffer);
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
                return _fieldFilters.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Clears all fields filters.
        /// </summary>
        public void ClearReportFieldFilters()
        {
            try
            {
                _fieldFilters.ClearFieldFilters();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Returns the number of filter criteria in filter criteria list.
        /// </summary>
        /// <returns>Count of filter criteria</returns>
        public int GetCriteriaCount()
        {
            try
            {
                // Counts the criteria in the list held by FieldFilters.
                return _fieldFilters.FieldFilters.FilterCriteriaList.Count;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // Returns -1 on failure so callers can tell it apart from a real count of zero.
                return -1;
            }
        }

        /// <summary>
        /// Adds a filter criteria object to the field filters.
        /// </summary>
        /// <param name="vbFilterCriteria">Dalladex filter criteria object to add to the collection</param>
        public void AddFieldFilterCriteria(VbFilterCriteria vbFilterCriteria)
        {
            try
            {
                // A null vbFilterCriteria throws here and is handled, so nothing is added.
                _fieldFilters.AddFieldFilterCriteria(vbFilterCriteria.GetFilterCriteria());
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Locates a FilterCriteria object by the entered column name.
        /// </summary>
        /// <param name="columnName">Column name for search</param>
        /// <returns>VbFilterCriteria wrapping the filter criteria found for the column name</returns>
        public VbFilterCriteria GetFilterCriteriaByName(string columnName)
        {
            try
            {
                var filterCriteria = _fieldFilters.GetFieldFilterCriteriaByColumnName(columnName);
                // Wraps whatever the lookup returns, including a result for a column that has no
                // criteria.
                return new VbFilterCriteria(filterCriteria);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // Returns null on failure, so scripting callers must check the result before using
                // it.
                return null;
            }
        }

        /// <summary>
        /// Returns the field filter criteria combined into a single SQL string.
        /// </summary>
        /// <param name="isforHostBorrowerFields">Is report filter for Host/Borrower Fields</param>
        /// <returns>Concatenated SQL string generated from the current filter criteria object</returns>
        public string GetSqlString(bool isforHostBorrowerFields)
        {
            try
            {
                return _fieldFilters.GetSqlString(isforHostBorrowerFields);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // Returns an empty string on failure, which a caller could take to mean no
                // conditions.
                return string.Empty;
            }
        }
    }
}
