/*
 * Declares a COM-visible action filter holding a LogChoiceActions choice, a VbStringList of
 * selected actions and a LogChoiceResults value. It also has copy and string read/write methods
 * and a method that takes a chart action.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("5A2FB012-79EA-4512-A619-1840D2842F9B")]
    [ComVisible(true)]
    public interface IVbReportFilterActions
    {
        #region PROPERTIES

        ReportFilterActions.LogChoiceActions ActionChoice { get; set; }

        SyneRa.VbStringList SelectedActionList { get; set; }

        ReportFilterActions.LogChoiceResults ActionResult { get; set; }

        #endregion

        void AssignObject(IVbReportFilterActions actionFilter);
        void ReadObject(string buffer);
        string WriteObject();

        void GenerateActionListForChartAction(ChartFilters.ChartActions chartAction);
      }
}
