/*
 * Opens the report field filter window for a COM caller. Before showing the window it copies the
 * caller's filter fields, the host/borrower flag and the log field list into a
 * ReportFieldFiltersWindowController. The edited fields are written back into the caller's object
 * only when the window reports success. Nothing here catches exceptions, so a null filterFields
 * throws to the caller.
 */
using Dalladex.RecordLookup;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D61FC922-B6E1-4FD3-9EEE-9F07308B6E99")]
    [ComVisible(true)]
    public class VbReportFieldFiltersWindowController : IVbReportFieldFilterWindowController
    {
        private ReportFieldFiltersWindowController _controller;

        public VbReportFieldFiltersWindowController()
        {
            _controller = new ReportFieldFiltersWindowController();
        }

        public bool ShowReportFilterWindow(VbReportFilterLookupSearchFields filterFields, bool isForHostBorrowerLookup, VbRecordLookupLogFields logFieldsList)
        {
            _controller.FieldFilters = filterFields.GetFilterFields();
            _controller.IsForHostBorrowerLookup = isForHostBorrowerLookup;
            _controller.LogFieldsList = logFieldsList;
            // On a false result, filterFields is left exactly as it was passed in.
            if (!_controller.ShowReportFieldFiltersWindow())
            {
                return false;
            }
            filterFields.SetFilterFields(_controller.FieldFilters);
            return true;
        }
    }
}
