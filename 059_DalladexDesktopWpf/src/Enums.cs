/*
 * Enumerations exposed to COM: the display modes of a date/time picker and the workstation task
 * codes, with ReturnToMenu set apart from the rest.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Wpf
{
    public class Enums
    {
        [ComVisible(true)]
        public enum DateTimeOption : int
        {
            /// <summary>
            /// None is -1, so DateTime, Date and Time take 0, 1 and 2.
            /// </summary>
            None = -1,
            DateTime,
            Date,
            Time
        }
        [ComVisible(true)]
        public enum WsTask : int {
            EnableEventSync,
            Audit,
            Adjust,
            Depreciation,
            PreRegistration,
            CheckOutAsset,
            Receive,
            LogsAndReports,
            SignOut,
            Issue,
            CheckOut,
            EnableMobileSync,
            SignIn,
            EvacuationReport,
            Return,
            RecordCenter,
            Print,
            CheckIn,
            RecordLookup,
            Registration,
            VisitList,
            /// <summary>
            /// ReturnToMenu is fixed at 99, away from the 0 to 20 that the tasks above take in
            /// order.
            /// </summary>
            ReturnToMenu = 99
        }
    }
}
