/*
 * Exposes attendance query builders to COM callers. Each method converts the VbReportFilterDate
 * wrapper with GetDateFilter and forwards to the matching static Queries method, returning its
 * query string. Any exception is passed to the HandleException extension and the method returns an
 * empty string, so an empty result is how a COM caller sees a failure.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// ClassInterfaceType.None exposes no generated class interface, so COM clients reach these
    /// methods only through IVbAttendanceUtilities. The fixed Guid keeps the registered class
    /// identity the same across builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("EBF1010E-CEBB-41DA-9E66-054F1E3613CE")]    
    public class VbAttendanceUtilities : IVbAttendanceUtilities
    {
        public string GetAttendanceQueryForCardHolderOverTime(int cardSourceId, string cardHolderPk,
        VbReportFilterDate dateFilter)
        {
            try
            {
                return Queries.GetAttendanceQueryForCardHolderOverTime(cardSourceId, cardHolderPk,
                    dateFilter.GetDateFilter());
            }
            catch (Exception err)
            {
 	            err.HandleException();
 	            return string.Empty;
            }
        }
        
        public string GetTotalHoursWorkedQueryForCardHolderOverTime(int cardSourceId, string cardHolderpk,
            VbReportFilterDate dateFilter)
        {
            try
            {
                return Queries.GetTotalHoursWorkedQueryForCardHolderOverTime(cardSourceId, 
                    cardHolderpk, dateFilter.GetDateFilter());
            }
            catch (Exception err)
            {
 	            err.HandleException();
 	            return string.Empty;
            }
        }

        public string GetAttendanceQueryForGroupOverTime(int cardSourceId, VbReportFilterDate dateFilter)
        {
            try
            {
                return Queries.GetAttendanceQueryForGroupOverTime(cardSourceId, 
                    dateFilter.GetDateFilter());
            }
            catch (Exception err)
            {
 	            err.HandleException();
 	            return string.Empty;
            }
        }

        /// <summary>
        /// Only the group total-hours query also takes a TokenValueDictionary of log captions,
        /// which is passed straight on to Queries.
        /// </summary>
        public string GetTotalHoursQueryForGroupOverTime(int cardSourceId,
            VbReportFilterDate dateFilter, SyneRa.TokenValueDictionary variableLogCaptionsList)
        {
            try
            {
                return Queries.GetTotalHoursQueryForGroupOverTime(cardSourceId,
                    dateFilter.GetDateFilter(), variableLogCaptionsList);
            }
            catch (Exception err)
            {
 	            err.HandleException();
 	            return string.Empty;
            }
        }
    }
}
