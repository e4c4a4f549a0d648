/*
 * Declares a COM-visible controller with one method. It takes a lookup-search field filter set, an
 * isForHostBorrowerLookup flag and a VbRecordLookupLogFields list, and returns a bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Dalladex.Database;
using Dalladex.Desktop.Wpf;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Reports.Views;
using Dalladex.RecordLookup;
using Dalladex.UiLocalization;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("BDEB74A3-42F1-45A4-84C3-2C91856A3B98")]
    [ComVisible(true)]
    public interface IVbReportFieldFilterWindowController
    {
        #region METHODS

        bool ShowReportFilterWindow(VbReportFilterLookupSearchFields filterFields, bool isForHostBorrowerLookup, VbRecordLookupLogFields logFieldsList);

        #endregion

    }
}
