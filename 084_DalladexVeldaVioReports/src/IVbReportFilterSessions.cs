/*
 * Declares a COM-visible session filter made of a LogChoiceSession option and a VbStringList of
 * sessions, with copy and string read/write methods.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("557F636A-9E9F-4807-B61E-FDEAF088C0A4")]
    [ComVisible(true)]
    public interface IVbReportFilterSessions
    {
        #region PROPERTIES

        ReportFilterSessions.LogChoiceSession SessionOption { get; set; }

        SyneRa.VbStringList SessionList { get; set; }

        #endregion

        void AssignObject(IVbReportFilterSessions sessionFilter);
        void ReadObject(string buffer);
        string WriteObject();
    }
}
