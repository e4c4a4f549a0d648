/*
 * Declares a COM-visible contract under a fixed GUID with four string-returning methods. Each
 * takes a card source id and a VbReportFilterDate; the card-holder pair also take a card holder
 * key, and the group total-hours method also takes a TokenValueDictionary.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("C992CCCC-339D-4C02-B2E9-7B78EDBA114E")]
    [ComVisible(true)]
    public interface IVbAttendanceUtilities
    {
        #region METHODS
        string GetAttendanceQueryForCardHolderOverTime(int cardSourceId, string cardHolderPk, VbReportFilterDate dateFilter);
        string GetTotalHoursWorkedQueryForCardHolderOverTime(int cardSourceId, string cardHolderpk, VbReportFilterDate dateFilter);
        string GetAttendanceQueryForGroupOverTime(int cardSourceId, VbReportFilterDate dateFilter);
        string GetTotalHoursQueryForGroupOverTime(int cardSourceId, VbReportFilterDate dateFilter, SyneRa.TokenValueDictionary variableLogCaptionsList);
        #endregion
    }
}
