/*
 * Lets the user edit a set of report field filters in a modal dialog and keeps the result only
 * when the user accepts it. The controller holds its own copy of the filters. The window model
 * makes a second copy when the dialog opens, so edits made in the dialog reach the controller only
 * after the user confirms and ReadValuesFromUi returns the new values. Cancelling the dialog or
 * any error leaves the stored filters as they were.
 */
using System;
using SyneRa.Exceptions;
using Dalladex.VeldaVio.Reports.Views;
using Dalladex.RecordLookup;

namespace Dalladex.VeldaVio.Reports
{
    class ReportFieldFiltersWindowController
    {
        public bool IsForHostBorrowerLookup { get; set; }
        public VbRecordLookupLogFields LogFieldsList { get; set; }
        private ReportFilterLookupSearchFields _fieldFilters;

        public ReportFilterLookupSearchFields FieldFilters
        {
            get
            {
                return _fieldFilters;
            }
            set
            {
                // Null is replaced with an empty filter set, and any other value is stored as a
                // deep clone rather than as the caller's instance.
                if (value == null)
                {
                    _fieldFilters = new ReportFilterLookupSearchFields();
                }
                else
                {
                    _fieldFilters = value.DeepClone();
                }
            }
        }

        public ReportFieldFiltersWindowController()
        {
            try
            {
                _fieldFilters = new ReportFilterLookupSearchFields();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public Boolean ShowReportFieldFiltersWindow()
        {
            try
            {
                ReportFieldFiltersWindow window = new ReportFieldFiltersWindow();
                ReportFieldFiltersWindowModel windowModel = new ReportFieldFiltersWindowModel
                {
                    FieldFilters = _fieldFilters,
                    IsForHostBorrower = IsForHostBorrowerLookup,
                    LogFieldList = LogFieldsList,
                    Title = Localization.GetReportFieldFilterWindowTitle(IsForHostBorrowerLookup),
                    Description = Localization.GetReportFieldFilterWindowDesc(IsForHostBorrowerLookup)
                };
                window.InitializeDialog(windowModel);
                window.ShowDialog();

                bool? dialogResult = window.DialogResult;
                // A null result (the dialog was closed) or false (cancelled) returns before
                // ReadValuesFromUi is called, so FieldFilters is left unchanged.
                if (dialogResult == null || !dialogResult.Value)
                {
                    return false;
                }
                
                windowModel = window.ReadValuesFromUi();

                FieldFilters = windowModel.FieldFilters;

                return true;
            }
            catch (Exception ex)
            {
                // Failures go to the shared exception handler and are reported to the caller the
                // same way as a cancelled edit.
                ex.HandleException();
                return false;
            }
        }
    }
}
