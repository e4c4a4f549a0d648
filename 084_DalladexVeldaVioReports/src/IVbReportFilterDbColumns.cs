/*
 * Declares a COM-visible column filter made of a LogChoiceColumns option and a VbStringList of
 * columns, with copy and string read/write methods.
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
    [Guid("025FF362-FF1E-4D60-9451-8C11DABDF514")]
    [ComVisible(true)]
    public interface IVbReportFilterDbColumns
    {
        #region PROPERTIES

        ReportFilterDbColumns.LogChoiceColumns ColumnOption { get; set; }

        SyneRa.VbStringList ColumnList { get; set; }

        #endregion

        void AssignObject(IVbReportFilterDbColumns columnFilter);
        void ReadObject(string buffer);
        string WriteObject();
        /// <summary>
        /// Takes a Utilities.ReportDisplayColumns value and returns a bool for that column.
        /// </summary>
        bool IsColumnSelected(Utilities.ReportDisplayColumns columnId);
    }
}
