/*
 * Declares a COM-visible set of VbFilterCriteria that can be cleared, counted, appended to and
 * searched by column name. GetSqlString turns the set into a string under an
 * isforHostBorrowerFields flag, and copy and string read/write methods are included.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa;
using Dalladex.Database;
using Dalladex.RecordLookup;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("95A4E705-9F4E-43F7-A99F-C2E99D807251")]
    [ComVisible(true)]
    public interface IVbReportFilterLookupSearchFields
    {
        #region METHODS

        void ClearReportFieldFilters();

        int GetCriteriaCount();

        void AddFieldFilterCriteria(VbFilterCriteria filterCriteria);

        VbFilterCriteria GetFilterCriteriaByName(string columnName);

        string GetSqlString(bool isforHostBorrowerFields);
        #endregion

        void AssignObject(IVbReportFilterLookupSearchFields fieldFilters);
        void ReadObject(string buffer);
        string WriteObject();
    }
}
